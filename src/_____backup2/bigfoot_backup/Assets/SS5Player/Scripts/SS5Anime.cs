/*
 * Parses an SS5 animation binary into nested objects and hands them out by index. load(string)
 * fetches a TextAsset from Resources and passes its bytes to load(byte[]), which replaces the
 * single m_header field. Every getter reads m_header, so load must run first or the getters throw
 * on a null header. The bytes are read strictly in order with one running offset: a 28-byte count
 * header, file names, cells, the nested sequences with their parts, then the TRS, vertex,
 * UV-scroll and user-data tables. Missing or empty input yields a placeholder header with no parts
 * instead of an error.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Debug=UnityEngine.Debug;

/// <summary>
/// SS5 アニメ情報参照構造(ss_animファイルの情報を保持する構造体)
/// </summary>

public class SrcFileInfoSS5
{
	// 元ファイル名 ANSIで１つずつ格納
	public byte[] filename;
}

/// <summary>
/// Filled from one 24-byte cell record: a uint texID, four int16 values for position and size, then
/// three floats for pivot and rotation, in that order.
/// </summary>
public class CellInfoSS5
{
	public uint texID;
	public short x;
	public short y;
	public short width;
	public short height;
	public float pivotX;
	public float pivotY;
	public float rot;
}

public class FrameInfoSS5
{
	// セルインデックスNo
	public short cell;
	// 座標・スケール・回転(PARTS_TRS)
	public ushort trs;
	// 四隅座標(PARTS_VERT)
	public ushort vert;
	// UVスクロール(PARTS_UVT)
	public ushort uvT;
	
	// フラグ(PARTS_FLAG)
	public byte flag;
	// 合成モード(PARTS_BLEND)
	public byte blend;
	// 色(PART_COLOR)
	public uint color;
	// 不透明度(PART_ALPHA)
	public float alpha;
	// 表示順(PARTS_PRIO)
	public short prio;
	// ユーザーデータ(PARTS_UDATA)
	public short userdata;
}

/// <summary>
/// Built once per part of a sequence. Each per-frame array has numFrame entries when its PARTS_*
/// bit is set in useFlag, and stays null otherwise.
/// </summary>
public class PartInfoSS5
{
	// パーツ名
	public string name;
	// 親パーツのインデックス番号 (-1 = ルート、 0~ パーツ No)
	public short parentIndex;
	// パーツ種別
	public byte type;
	// 0:子持ち 1:子無し(ひとつだけある)
	public byte noChild;
	// 親の状態継承設定 継承させない(KEEP) / 置き換え(SET) / 親の変化量を乗算(MUL) / 親の変化量を加算(ADD)
	public ushort inheritType;
	// 親の状態継承率
	public ushort inheritFlag;
	// フレームあたりに使われる配列
	public ushort useFlag;
	// セルインデックスNo
	public short[] cell;
	// 座標・スケール・回転(PARTS_TRS)
	public ushort[] trsIdx;
	// 四隅座標(PARTS_VERT)
	public ushort[] vertIdx;
	// UVスクロール(PARTS_UVT)
	public ushort[] uvTIdx;
	// フラグ(PARTS_FLAG)
	public byte[] flag;
	// 合成モード(PARTS_BLEND)
	public byte[] blend;
	// 色(PART_COLOR)
	public uint[] color;
	// 不透明度(PART_ALPHA)
	public float[] alpha;
	// 表示順(PARTS_PRIO)
	public short[] prio;
	// ユーザーデータ(PARTS_UDATA)
	public short[] userdataIdx;

	/// <summary>
	/// Sets every per-frame array to null so that streams absent from useFlag read as null, not as
	/// zero-filled arrays. load calls this right after construction and before the flag-driven
	/// reads.
	/// </summary>
	public void init()
	{
		cell = null;	// クリア　0はバリューがセットしない
		trsIdx = null;
		vertIdx = null;
		uvTIdx = null;
		flag = null;
		blend = null;
		color = null;
		alpha = null;
		prio = null;
		userdataIdx = null;
	}
}

/// <summary>
/// After parsing, numPart equals partPtr's length and each part array in the sequence is sized by
/// numFrame. The placeholder built for empty input differs: numPart is 0 but partPtr holds one
/// empty part.
/// </summary>
public class SeqInfoSS5
{
	//パーツ数
	public uint numPart;
	// フレーム数
	public uint numFrame;
	// ループ設定
	public uint loopType;
	// パーツリスト
	public PartInfoSS5[] partPtr;
}

// 拡張を考慮した２段配列を考慮
public class BigSeqInfoSS5
{
	// シーケンス数
	public uint numSeq;
	// シーケンスリスト
	public SeqInfoSS5[] seqPtr;
}

/// <summary>
/// One 28-byte record of seven floats, read in the declared field order.
/// </summary>
public class TRSInfoSS5
{
	public float transX;
	public float transY;
	public float rotZ;
	public float scaleX;
	public float scaleY;
	public float pivotX;
	public float pivotY;
}

/// <summary>
/// One 16-byte record of eight int16 corner values, read in declared order (top-left, top-right,
/// bottom-left, bottom-right), X before Y.
/// </summary>
public class VertInfoSS5
{
	// 左上
	public short lt_x;
	public short lt_y;
	// 右上
	public short rt_x;
	public short rt_y;
	// 左下
	public short lb_x;
	public short lb_y;
	// 右下
	public short rb_x;
	public short rb_y;
}

/// <summary>
/// One 8-byte record of two floats, X then Y.
/// </summary>
public class UVTInfoSS5
{
	public float uvTX;
	public float uvTY;
}

/// <summary>
/// One 96-byte record: eight int32 fields, then a 64-byte ASCII string. All fields are read
/// whatever the type value says; type uses the same bit values as the UDATA_TYPE_* constants.
/// </summary>
public class UserDataInfoSS5
{
	// 1:整数 2:矩形 4:座標 8:文字列
	public int type;
	// 整数
	public int integer;
	// 矩形
	public int left;
	public int top;
	public int right;
	public int bottom;
	// 座標
	public int pointX;
	public int pointY;
	// 文字列
	public string str;
}


// SS5アニメ情報構造体
public class AnimHeaderSS5
{
	// 参照しているソース画像ファイルの数
	public uint numFile;
	// 参照しているセルの数
	public uint numCell;
	// シーケンスの数
	public uint numSeq;
	/// <summary>
	/// These four counts size trsPtr, vertPtr, uvTPtr and udataPtr. In the file header they come in
	/// the order trs, vert, uvt, udata, not the order declared here.
	/// </summary>
	public uint numVert;
	public uint numTrs;
	public uint numUVT;
	public uint numUdata;
	public SrcFileInfoSS5[] filePtr;
	public CellInfoSS5[] cellPtr;
	public BigSeqInfoSS5[] bseqPtr;
	
	public TRSInfoSS5[] trsPtr;
	
	public VertInfoSS5[] vertPtr;
	
	public UVTInfoSS5[] uvTPtr;
	
	/// <summary>
	/// Left null when numUdata is 0, while the other tables become zero-length arrays. In the
	/// empty-input placeholder, cellPtr and all four tables stay null.
	/// </summary>
	public UserDataInfoSS5[] udataPtr;
}


/// <summary>
/// SS5アニメクラス クラス化し　アクセス関数を全てクラスメンバにする
/// </summary>

public class SS5Anime {

	public const int TYPE_PARTS	= 1;
	public const int TYPE_ALPHABLEND = 2;

	/// <summary>
	/// Single-bit masks, so several can be set at once; test them with &amp; rather than ==.
	/// </summary>
	public const int FLAG_FLIPH = (1 << 0);
	public const int FLAG_FLIPV = (1 << 1);
	public const int FLAG_HIDE = (1 << 2);
	public const int FLAG_COLOR_BLEND_ADD = (1 << 3);

	public const int INHERIT_ALPHA = (1 << 0);
	public const int INHERIT_FLIPH = (1 << 1);
	public const int INHERIT_FLIPV = (1 << 2);
	public const int INHERIT_HIDE = (1<< 3);

	/// <summary>
	/// Plain values 0 to 3, not bit masks, so compare them with ==.
	/// </summary>
	public const int BLEND_NONE = 0;
	public const int BLEND_MIX = 1;
	public const int BLEND_MUL = 2;
	public const int BLEND_ADD = 3;

	// ユーザーデータ
	public const int UDATA_TYPE_INT = 1;
	public const int UDATA_TYPE_RECT = 2;
	public const int UDATA_TYPE_POS = 4;
	public const int UDATA_TYPE_STR = 8;
		
	/// <summary>
	/// load tests each part's useFlag against these bits in this order, which is also the order the
	/// per-frame streams appear in the file. load also reuses PARTS_COLOR (64) and PARTS_BLEND (32)
	/// as the byte lengths of file names and user-data strings and of part names. Changing either
	/// value therefore changes how files are parsed.
	/// </summary>
	public const int PARTS_CELL = (1 << 0);
	public const int PARTS_TRS = (1 << 1);
	public const int PARTS_VERT = (1 << 2);
	public const int PARTS_UVT = (1 << 3);
	public const int PARTS_FLAG = (1 << 4);
	public const int PARTS_BLEND = (1 << 5);
	public const int PARTS_COLOR = (1 << 6);
	public const int PARTS_ALPHA = (1 << 7);
	public const int PARTS_PRIO = (1 << 8);
	public const int PARTS_UDATA = (1 << 9);

	// アニメクラス "ss5_anim"ファイルに対応
	private AnimHeaderSS5	m_header;

	//!コンストラクタ
	public SS5Anime()
	{
	}
	
	// Resources下にあるファイルを指定して
	public void load(string filename)
	{
		// Path.ChangeExtension with null removes the extension and its dot, because Resources
		// paths omit it; for example "anim/foo.bytes" becomes "anim/foo".
		TextAsset textAsset = Resources.Load(Path.ChangeExtension(filename, null),typeof(TextAsset)) as TextAsset;
		
		if( textAsset == null )
		{
			Debug.Log(" not file : " + filename);
			// A missing asset is logged, then replaced by the same placeholder used for empty
			// bytes, so m_header is still set afterwards.
			load((byte[])null);
			return;
		}

		byte[] bytes = textAsset.bytes;

		load(bytes);
	}

	// byte arrayを受け取って
	public void load(byte[] byteArray)
	{
		if( byteArray == null || byteArray.Length == 0 )
		{
			// 絵のないアニメ (空のファイルも): どのシーケンスもパーツを描かず１フレームで終わる (テクスチャ枠は差し替えられる最大数)
			SeqInfoSS5 seq = new SeqInfoSS5();
			seq.numFrame = 1;
			seq.loopType = 1;
			// The one part has all arrays null, but numPart stays 0, so loops bounded by numPart
			// see no parts.
			seq.partPtr = new PartInfoSS5[1];
			seq.partPtr[0] = new PartInfoSS5();
			BigSeqInfoSS5 bseq = new BigSeqInfoSS5();
			// One SeqInfoSS5 instance fills all 256 inner slots and one BigSeqInfoSS5 fills all
			// 256 outer slots. Any index below 256 therefore reaches the same shared objects, and
			// changing one changes every slot.
			bseq.numSeq = 256;
			bseq.seqPtr = new SeqInfoSS5[256];
			for (int i = 0; i < bseq.seqPtr.Length; i++) bseq.seqPtr[i] = seq;
			SrcFileInfoSS5 file = new SrcFileInfoSS5();
			file.filename = new byte[0];
			m_header = new AnimHeaderSS5();
			// Every file slot shares one zero-length filename array, sized by the player's texture
			// limit.
			m_header.numFile = SS5AnimePlayer.TEXTUER_MAX;
			m_header.filePtr = new SrcFileInfoSS5[SS5AnimePlayer.TEXTUER_MAX];
			for (int i = 0; i < m_header.filePtr.Length; i++) m_header.filePtr[i] = file;
			m_header.numSeq = 256;
			m_header.bseqPtr = new BigSeqInfoSS5[256];
			for (int i = 0; i < m_header.bseqPtr.Length; i++) m_header.bseqPtr[i] = bseq;
			return;
		}
		// idx is the only read cursor. Each field below advances it by exactly the bytes it reads,
		// so the sections must be parsed in this order; one wrong size shifts every later field.
		// BitConverter reads in the machine's byte order.
		int idx = 0;
		
		m_header = new AnimHeaderSS5();

		// The header is seven uint32 counts, 28 bytes, in the order file, cell, seq, trs, vert,
		// uvt, udata.
		m_header.numFile = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;
		
		m_header.numCell = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;
		
		m_header.numSeq = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;

		m_header.numTrs = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;

		m_header.numVert = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;

		m_header.numUVT = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;
		
		m_header.numUdata = BitConverter.ToUInt32(byteArray, idx);
		idx += 4;

		m_header.filePtr = new SrcFileInfoSS5[m_header.numFile];
		m_header.cellPtr = new CellInfoSS5[m_header.numCell];
		m_header.trsPtr = new TRSInfoSS5[m_header.numTrs];
		m_header.vertPtr = new VertInfoSS5[m_header.numVert];
		m_header.uvTPtr = new UVTInfoSS5[m_header.numUVT];

		m_header.bseqPtr = new BigSeqInfoSS5[m_header.numSeq];
		
		if(m_header.numUdata != 0)
		{
			m_header.udataPtr = new UserDataInfoSS5[m_header.numUdata];
		}
		
		// ソースファイル名取得
		for(int fileIdx = 0; fileIdx < m_header.numFile; fileIdx++)
		{
			m_header.filePtr[fileIdx] = new SrcFileInfoSS5();
			// Each file name takes 64 bytes, the value of PARTS_COLOR.
			m_header.filePtr[fileIdx].filename = new byte[PARTS_COLOR];			
			for(int bytei=0; bytei < PARTS_COLOR; bytei++)
			{
				// ToChar reads two bytes, but the cast keeps only the low byte and idx moves by
				// one, so on a little-endian machine each step copies byteArray[idx]. For example,
				// bytes 0x61,0x62 give char 0x6261, which the cast reduces to 0x61.
				m_header.filePtr[fileIdx].filename[bytei] = (byte)BitConverter.ToChar(byteArray, idx);
				idx++;
			}
		}
		
		// セル情報取得
		for(int cellIdx = 0; cellIdx < m_header.numCell; cellIdx++)
		{
			// Each cell record is 24 bytes: 4 + 2 + 2 + 2 + 2 + 4 + 4 + 4.
			m_header.cellPtr[cellIdx] = new CellInfoSS5();
			// テクスチャインデックス
			m_header.cellPtr[cellIdx].texID = BitConverter.ToUInt32(byteArray, idx);
			idx += 4;
			
			// セル位置座標 X
			m_header.cellPtr[cellIdx].x = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// セル位置座標 Y
			m_header.cellPtr[cellIdx].y = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// セルサイズ 幅
			m_header.cellPtr[cellIdx].width = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// セルサイズ 高さ
			m_header.cellPtr[cellIdx].height = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// セルの原点オフセット X
			m_header.cellPtr[cellIdx].pivotX = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			// セルの原点オフセット Y
			m_header.cellPtr[cellIdx].pivotY = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			// 回転
			m_header.cellPtr[cellIdx].rot = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
		}

		byte[] tmpByte = null;
		
		// シーケンスデータ取得
		for(int seqIdx = 0; seqIdx < m_header.numSeq; seqIdx++)
		{
			m_header.bseqPtr[seqIdx] = new BigSeqInfoSS5();
			
			// Each outer entry starts with a uint32 count of inner sequences. Each inner sequence
			// then has a 12-byte header (numPart, numFrame, loopType) followed directly by its
			// parts.
			m_header.bseqPtr[seqIdx].numSeq = BitConverter.ToUInt32(byteArray, idx);
			idx += 4;
			
			// シーケンス配列作成
			m_header.bseqPtr[seqIdx].seqPtr = new SeqInfoSS5[m_header.bseqPtr[seqIdx].numSeq];
			
			for(int seqIdx2 = 0; seqIdx2 < m_header.bseqPtr[seqIdx].numSeq; seqIdx2++)
			{
				m_header.bseqPtr[seqIdx].seqPtr[seqIdx2] = new SeqInfoSS5();
				
				// パーツ数
				m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numPart = BitConverter.ToUInt32(byteArray, idx);
				idx += 4;
				// シーケンスを構成するフレーム数
				m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame = BitConverter.ToUInt32(byteArray, idx);
				idx += 4;
				// シーケンスのループ設定
				m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].loopType = BitConverter.ToUInt32(byteArray, idx);
				idx += 4;

				// パーツ配列
				m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr = new PartInfoSS5[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numPart];
				
				for(int partIdx = 0; partIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numPart; partIdx++)
				{
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx] = new PartInfoSS5();
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].init();

					// パーツ名  ANSI32文字
					tmpByte = new byte[PARTS_BLEND]; // 一時配列用意
					for(int i=0; i < PARTS_BLEND; i++)
					{
						tmpByte[i] = byteArray[idx];
						idx++;
					}

					// 配列をコピーしたものを文字列化　"null文字削除"
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].name = System.Text.Encoding.ASCII.GetString(tmpByte).TrimEnd('\0');
					
					// 親パーツのインデックス番号("ルート"の場合は-1)
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].parentIndex = BitConverter.ToInt16(byteArray, idx);
					idx += 2;
					// パーツ種別
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].type = (byte)BitConverter.ToChar(byteArray, idx);
					idx++;
					// "0:子持ち、1:子無し"
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].noChild = (byte)BitConverter.ToChar(byteArray, idx);
					idx++;
					// 親の状態継承設定	継承させない（KEEP）、置き換え（SET）、親の変化量を乗算(MUL)、親の変化量を加算（ADD）
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].inheritType = (byte)BitConverter.ToChar(byteArray, idx);
					idx += 2;
					
					// 親の状態継承率
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].inheritFlag = (byte)BitConverter.ToChar(byteArray, idx);
					idx += 2;
					// パーツが惰報を持つかどうかのビットフラグ(1フレームあたりに使われる配列)
					m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag = BitConverter.ToUInt16(byteArray, idx);
					idx += 2;
					
					// Each set bit is followed by numFrame values of its type, in PARTS_* bit
					// order. For example, useFlag 0x41 (CELL|COLOR) with numFrame 10 reads 10
					// int16 cells (20 bytes) and then 10 uint32 colors (40 bytes), 60 bytes in
					// all. The other arrays stay null from init.
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_CELL) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].cell = new short[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int cellIdx = 0; cellIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; cellIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].cell[cellIdx] = BitConverter.ToInt16(byteArray, idx);
							idx += 2;
						}
					}

					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_TRS) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].trsIdx = new ushort[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int trsIdx = 0; trsIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; trsIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].trsIdx[trsIdx] = BitConverter.ToUInt16(byteArray, idx);
							idx += 2;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_VERT) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].vertIdx = new ushort[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int vertIdx = 0; vertIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; vertIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].vertIdx[vertIdx] = BitConverter.ToUInt16(byteArray, idx);
							idx += 2;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_UVT) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].uvTIdx = new ushort[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int uvtIdx = 0; uvtIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; uvtIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].uvTIdx[uvtIdx] = BitConverter.ToUInt16(byteArray, idx);
							idx += 2;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_FLAG) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].flag = new byte[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int flagIdx = 0; flagIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; flagIdx++)
						{
							// flag and blend take one byte per frame, through the same low-byte
							// ToChar step.
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].flag[flagIdx] = (byte)BitConverter.ToChar(byteArray, idx);
							idx++;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_BLEND) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].blend = new byte[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int blendIdx = 0; blendIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; blendIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].blend[blendIdx] = (byte)BitConverter.ToChar(byteArray, idx);
							idx++;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_COLOR) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].color = new uint[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int colorIdx = 0; colorIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; colorIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].color[colorIdx] = BitConverter.ToUInt32(byteArray, idx);
							idx += 4;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_ALPHA) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].alpha = new float[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int alphaIdx = 0; alphaIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; alphaIdx++)
						{
							// alpha and color take 4 bytes per frame; prio and userdataIdx take 2.
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].alpha[alphaIdx] = BitConverter.ToSingle(byteArray, idx);
							idx += 4;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_PRIO) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].prio = new short[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int prioIdx = 0; prioIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; prioIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].prio[prioIdx] = BitConverter.ToInt16(byteArray, idx);
							idx += 2;
						}
					}
					if((m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].useFlag & PARTS_UDATA) != 0)
					{
						m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].userdataIdx = new short[m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame];
						for(int udataIdx = 0; udataIdx < m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].numFrame; udataIdx++)
						{
							m_header.bseqPtr[seqIdx].seqPtr[seqIdx2].partPtr[partIdx].userdataIdx[udataIdx] = BitConverter.ToInt16(byteArray, idx);
							idx += 2;
						}
					}
				}
			}
		}

		// 位置・スケール・回転変化量の取得
		for(int trsIdx = 0; trsIdx < m_header.numTrs; trsIdx++)
		{
			// These tables follow the last sequence in the stream. Each TRS record is 28 bytes.
			m_header.trsPtr[trsIdx] = new TRSInfoSS5();
			
			m_header.trsPtr[trsIdx].transX = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].transY = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].rotZ = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].scaleX = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].scaleY = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].pivotX = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.trsPtr[trsIdx].pivotY = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
		}

		// 四隅変化量の取得
		for(int vertIdx = 0; vertIdx < m_header.numVert; vertIdx++)
		{
			// Each vertex record is 16 bytes.
			m_header.vertPtr[vertIdx] = new VertInfoSS5();
			
			// 左上X
			m_header.vertPtr[vertIdx].lt_x = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 左上Y
			m_header.vertPtr[vertIdx].lt_y = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 右上X
			m_header.vertPtr[vertIdx].rt_x = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 右上Y
			m_header.vertPtr[vertIdx].rt_y = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 左下X
			m_header.vertPtr[vertIdx].lb_x = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 左下Y
			m_header.vertPtr[vertIdx].lb_y = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 右下X
			m_header.vertPtr[vertIdx].rb_x = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
			// 右下Y
			m_header.vertPtr[vertIdx].rb_y = BitConverter.ToInt16(byteArray, idx);
			idx += 2;
		}

		// UV座標スクロール移動量列
		for(int uvtIdx = 0; uvtIdx < m_header.numUVT; uvtIdx++)
		{
			// Each UV-scroll record is 8 bytes.
			m_header.uvTPtr[uvtIdx] = new UVTInfoSS5();

			m_header.uvTPtr[uvtIdx].uvTX = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
			m_header.uvTPtr[uvtIdx].uvTY = BitConverter.ToSingle(byteArray, idx);
			idx += 4;
		}

		// ユーザーデータ領域
		for(int udataIdx = 0; udataIdx < m_header.numUdata; udataIdx++)
		{
			// This loop runs only when numUdata is above 0, the same case in which udataPtr was
			// allocated. Each record is 96 bytes and is read in full whatever its type.
			m_header.udataPtr[udataIdx] = new UserDataInfoSS5();
			
			m_header.udataPtr[udataIdx].type = BitConverter.ToInt32(byteArray, idx);  // 取得したデータのタイプ: 1 整数, 2 矩形, 4 座標, 8 文字列
			idx += 4;
			m_header.udataPtr[udataIdx].integer = BitConverter.ToInt32(byteArray, idx);  // 整数値が入っている
			idx += 4;
			m_header.udataPtr[udataIdx].left = BitConverter.ToInt32(byteArray, idx);  // L
			idx += 4;
			m_header.udataPtr[udataIdx].top = BitConverter.ToInt32(byteArray, idx);  // T
			idx += 4;
			m_header.udataPtr[udataIdx].right = BitConverter.ToInt32(byteArray, idx);  // R
			idx += 4;
			m_header.udataPtr[udataIdx].bottom = BitConverter.ToInt32(byteArray, idx);  // B
			idx += 4;
			m_header.udataPtr[udataIdx].pointX = BitConverter.ToInt32(byteArray, idx);  // X
			idx += 4;
			m_header.udataPtr[udataIdx].pointY = BitConverter.ToInt32(byteArray, idx);  // Y
			idx += 4;
			
			// 文字列 ANSI64文字
			byte[] strByte = new byte[PARTS_COLOR]; // 一時配列用意
			// The 64-byte string is decoded as ASCII and its trailing NULs are trimmed, the same
			// way as part names.
			for(int i=0; i < PARTS_COLOR; i++)
			{
				strByte[i] = byteArray[idx];
				idx++;
			}
			
			// 配列をコピーしたものを文字列化　"null文字削除"
			m_header.udataPtr[udataIdx].str = System.Text.Encoding.ASCII.GetString(strByte).TrimEnd('\0');
		}
	}
	
	/// <summary>
	/// ソースファイル数を取得
	/// </summary>
	/// <returns>
	/// ソースファイル数
	/// </returns>
	public uint getNumSrcFile()
	{
		// The count getters return the header values unchanged; before any load, m_header is null
		// and they throw NullReferenceException.
		return m_header.numFile;
	}

	/// <summary>
	/// セル数を取得
	/// </summary>
	/// <returns>
	/// セル数
	/// </returns>
	public uint getNumCell()
	{
		return m_header.numCell;
	}
	
	/// <summary>
	/// シーケンス数を取得
	/// </summary>
	/// <returns>
	/// シーケンス数
	/// </returns>
	public uint getNumSeq()
	{
		return m_header.numSeq;
	}

	public uint getNumTRS()
	{
		return m_header.numTrs;
	}

	public uint getNumVert()
	{
		return m_header.numVert;
	}

	public uint getNumUVT()
	{
		return m_header.numUVT;
	}

	public uint getNumUdata()
	{
		return m_header.numUdata;
	}
	
	/// <summary>
	/// シーケンス数を取得(シーケンス毎)
	/// </summary>
	/// <param name="idx">
	/// シーケンスインデックス
	/// </param>
	/// <returns>
	/// シーケンス数
	/// </returns>
	public uint getNumSeq2(int idx)
	{
		// An index at or past numSeq returns 0 instead of throwing. With the placeholder, any
		// index below 256 returns 256.
		if(m_header.numSeq <= idx)
			return 0;
		
		return m_header.bseqPtr[idx].numSeq;
	}

	/// <summary>
	/// ソースファイル情報を取得
	/// </summary>
	/// <param name="idx">
	/// ファイルインデックス
	/// </param>
	/// <returns>
	/// 元ファイル情報構造体
	/// </returns>
	public SrcFileInfoSS5 getSrcFile(int idx)
	{
		// The indexed getters do no bounds check, so an index out of range throws
		// IndexOutOfRangeException.
		return m_header.filePtr[idx];
	}
	
	/// <summary>
	/// セル情報を取得
	/// </summary>
	/// <param name="idx">
	/// セルインデックス
	/// </param>
	/// <returns>
	/// セル情報構造体
	/// </returns>
	public CellInfoSS5 getCell(int idx)
	{
		return m_header.cellPtr[idx];
	}
	
	/// <summary>
	/// シーケンス情報を取得
	/// </summary>
	/// <param name="idx">
	/// シーケンスインデックス
	/// </param>
	/// <returns>
	/// シーケンス情報構造体
	/// </returns>
	public BigSeqInfoSS5 getBigSeq(int idx)
	{
		return m_header.bseqPtr[idx];
	}

	public TRSInfoSS5 getTRS(int idx)
	{
		return m_header.trsPtr[idx];
	}

	public VertInfoSS5 getVert(int idx)
	{
		return m_header.vertPtr[idx];
	}

	public UVTInfoSS5 getUVT(int idx)
	{
		return m_header.uvTPtr[idx];
	}

	public UserDataInfoSS5 getUdata(int idx)
	{
		// When numUdata was 0, udataPtr is null, so any call throws NullReferenceException.
		return m_header.udataPtr[idx];
	}

	public SeqInfoSS5 getSeq(int idx, int idx2 = 0)
	{
		// idx2 defaults to 0, the first inner sequence of outer entry idx.
		return m_header.bseqPtr[idx].seqPtr[idx2];
	}
	
	/// <summary>
	/// ソース画像ファイル名取得
	/// </summary>
	/// <param name="idx">
	/// ソースファイルのインデックス
	/// </param>
	/// <returns>
	/// テクスチャのパス(末尾のnull文字を除いたもの)
	/// </returns>
	public string getSrcFileName(uint idx)
	{
		// ASCII変換
		string ascii = System.Text.Encoding.ASCII.GetString(m_header.filePtr[idx].filename).TrimEnd('\0');
		// All 64 stored bytes are decoded and trailing NULs trimmed, so a shorter name comes back
		// without its padding.
		return ascii;
	}
}
