/*
 * Loads a binary resource through Unity's Resources.Load and reads an eight-byte header of two
 * Int32 values: the record size, then the record count. load does not fill m_dataArray. Derived
 * classes implement init and fill the array, and getInfo and getData return items only after that.
 */
using System;
using UnityEngine;
using System.IO;

#pragma warning disable 0168
#pragma warning disable 0219

/*	データベース読み込みクラス
	@brief
	派生クラスで init を実装し、load で読み込んだデータを m_dataArray に格納する。
*/

public abstract class StDbAccess<Type>
{
	#region member variables
	protected byte[] m_byteArray;
	protected int m_fileSize;
	
	protected Type[] m_dataArray;
	
	protected int m_offset;
	protected int m_structSize;
	protected int m_dataCount;
	#endregion
	
	public abstract void init (string filename);
	protected StDbAccess(){}
	
	

	/*--------------------------------
	Method   ：load
	Content  ：ファイルのロード
	Date     ：2010/10/20
	Arguments: (filename)	
	Returns  ：ロードできたか
	--------------------------------*/
	public bool load(string filename)
	{
		// Resources.Load takes paths without an extension, so "db/item.bytes" becomes "db/item".
		UnityEngine.TextAsset bytesAsset =(UnityEngine.Resources.Load(System.IO.Path.ChangeExtension(filename,null),typeof(UnityEngine.TextAsset))) as UnityEngine.TextAsset;
		if (bytesAsset == null) {
			 return false;
		}
		m_byteArray = bytesAsset.bytes;
		m_fileSize = bytesAsset.bytes.Length;
		
		m_offset = 0;
		
		m_structSize = System.BitConverter.ToInt32(m_byteArray,m_offset);		//pos 0           構造体サイズ
		m_offset += 4;	//4byte分足す
		m_dataCount = System.BitConverter.ToInt32(m_byteArray,m_offset);	//pos 4           レコードの数
		// m_offset is now 8, where the records start for derived code to parse.
		m_offset += 4;	//4byte分足す
		
		UnityEngine.Debug.Log("fsize = " + m_fileSize);
		return true;
	}
	
	/*--------------------------------
	Method   ：getInfo
	Content  ：データを取得
	Date     ：2010/10/20
	Arguments: (num)	
	Returns  ：データ
	--------------------------------*/
	public Type getInfo ( int num )
	{
		// This is null until a derived class fills it; num is not range-checked.
		if(m_dataArray == null)
		{
			return default(Type);
		}
		
		return m_dataArray[num];
	}
	
	public Type getData(int num)
	{
		if(m_dataArray == null)
		{
			return default(Type);
		}
		
		return m_dataArray[num];
	}
	
	public int getDataCount()
	{
		// This is the count from the header, not the array length.
		return m_dataCount;
	}
}
