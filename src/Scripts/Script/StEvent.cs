/// <summary>
/// Holds a byte-code buffer and reads typed values from it in order through the program counter
/// m_pc. start fills m_codeBuf from FilePackerManager when ResourceBinder.m_outsideFlag is set, or
/// from a Resources TextAsset otherwise, then resets m_pc to 0. Each fetch reads at m_pc and
/// advances it, and wider values are built from narrower fetches in little-endian order.
/// checkCodeOver tells when m_pc has reached the end of the buffer.
/// </summary>
public class StBaseEvent
{
	//CodeBufSizeType
	public enum EventCodeBufType{
		//コードバッファはFixedサイズと可変サイズとがある
		//----------->コードバッファをFIXEDサイズにしたとき
		//<DefaultCodeBuf >
		//EVENT_DEFAULTCODE_SIZE
		FIXED,
		//----------->コードバッファをREALLOCサイズにしたとき
		//<DefaultCodeBuf>
		//EVENT_DEFAULTCODE_SIZE
		//<ReallocBuf>
		//codeBufSize_mReallocSize
		REALLOC,
		//----------->コードバッファをSTATICサイズにしたとき
		//<DefaultCodeBuf>
		//EVENT_DEFAULTCODE_SIZE
		//<ReallocBuf>
		//codeBufSize_mReallocSize
		//<UserBuf>
		//codeBufSize_uBufSize
		STATIC,
		//バッファタイプ総数
		MAX,
		
	};
	
	
	//event code buffer type
	protected EventCodeBufType m_codeBufType;
	
	//コードバッファサイズ
	protected int	m_codeBufSize;
	
	//コードバッファ
	protected byte[]	m_codeBuf;
	
	//プログラムカウンタ
	protected int	m_pc;
	
	public StBaseEvent()
	{
		
	}
	
	/// <summary>
	/// If no data is found it returns early and keeps the previous buffer and m_pc.
	/// </summary>
	public void start(string path)
	{
		if(ResourceBinder.m_outsideFlag)
		{
	        var data = FilePackerManager.getBytes(path);
			if(data == null)
			{
				return;
			}
	        var csv = System.Text.Encoding.UTF8.GetString(data);
	
			m_codeBufSize = data.Length;
			m_codeBuf = data;
		}
		else
		{
			// Resources.Load wants the path without its extension, so "event/e01.bytes" becomes
			// "event/e01".
			UnityEngine.TextAsset bytesAsset =(UnityEngine.Resources.Load(System.IO.Path.ChangeExtension(path,null),typeof(UnityEngine.TextAsset))) as UnityEngine.TextAsset;
			if (bytesAsset == null) {
				 return;
			}
			
			m_codeBufSize = bytesAsset.bytes.Length;
			m_codeBuf = bytesAsset.bytes;	
		}
		m_pc = 0;
	}
	
	public byte fetchU8()
	{
	    //コードバッファからU8型の情報をフェッチ
		byte u8;
	    // No bounds check here; reading past the end throws IndexOutOfRangeException, so callers
	    // rely on checkCodeOver.
	    u8 = m_codeBuf[m_pc];
		m_pc++;
	    return u8;
	}
	
	public ushort fetchU16()
	{
	    //コードバッファからU16型の情報をフェッチ
		ushort  u16,u8;
	    u16 = fetchU8();
	    u8 = fetchU8();
	    
	    // Low byte first, so bytes 34 12 give 0x1234.
	    return  (ushort)((u8 << 8) | u16);
	}
	
	public uint fetchU32()
	{
	    //コードバッファからU32型の情報をフェッチ
		uint u32,u8;
	    u32 = fetchU16();
	    u8 = fetchU16();
	    // Low half first, so bytes 78 56 34 12 give 0x12345678.
	    return (uint)(((u8 << 16)) | u32);
	}
	
	
	public short fetchS16()
	{
	    //コードバッファからS16型の情報をフェッチ
	    return (short)fetchU16();
	}
	
	public int fetchS32()
	{
	    //コードバッファからS32型の情報をフェッチ
	    return (int)fetchU32();
	}
	
	/// <summary>
	/// A signed 32-bit integer converted by value, not by bits, so bytes 03 00 00 00 give 3.0f.
	/// </summary>
	public float fetchF32()
	{
	    //コードバッファから浮動小数点型の情報をフェッチ
	    return fetchS32();
	}
	
	public byte fetchZO()
	{
	    //コードバッファからオンオフ(ZeroOne)型の情報をフェッチ
	    return fetchU8();
	}
	
	/// <summary>
	/// The offset is an absolute position in the buffer; with pcFlag false it is only returned.
	/// </summary>
	public int jumpOffset(int offset, bool pcFlag)
	{
		DebugLog.ScriptLog("m_pc   : " + m_pc);
		DebugLog.ScriptLog("offset : " + offset);

	    int newPC = offset;
	    
		if ( pcFlag == true ) {
		    m_pc = newPC;
		}
		
	    return newPC;
	}
	
	public string fetchString()
	{
	    //コードバッファから文字列情報をフェッチ
		uint undecSZ = fetchU16();  //まずエンコードされる前の状態での文字列の大きさを取得
		
		//エンコードされる前の文字列をコードバッファから取得
		byte[] und = new byte[undecSZ];
		for(int i=0;i<undecSZ;i++)
		{
			und[i]=fetchU8();
		}
		
		//文字列を返す
		return StString.convertByteToUTF8(und);
	}

	// コードがオーバーしたか
	public bool checkCodeOver()
	{
		// codeオーバーに注意
		if ( m_codeBufSize <= m_pc ) {
			UnityEngine.Debug.Log( "code over : " + m_codeBufSize + " <= " + m_pc);	// WARNING
			return true;
		}
		UnityEngine.Debug.Log("pc : " + m_pc);
		return false;
	}
}
