/*
 * Base for tables read from CSV text. load takes the bytes from local storage, a FilePackerManager
 * pack or a Resources TextAsset, optionally AES-decrypts them, removes quotes and carriage
 * returns, and splits the text into one flat cell list, m_data, with the header cells removed.
 * Subclasses implement init to call load and build m_dataArray from m_data. getInfo and getData
 * index that array, and checkLoad reports whether it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/*	CSV読み込みクラス
	@brief
	派生クラスで init を実装し、load で読み込んだデータを m_dataArray に格納する。
*/

public abstract class StCsvDbAccess<Type>
{
	#region member variables
	protected byte[] m_byteArray;
	protected int m_fileSize;
	
	protected Type[] m_dataArray;
	protected List<string> m_data;
	
	protected int m_offset;
	protected int m_structSize;
	protected int m_dataCount;
	protected int m_itemCount;
	
	#endregion
	
	public abstract void init (string filename, bool AesDecFlag = true);
	
	protected StCsvDbAccess()
	{
	}
	
	
	public bool load(string filename, bool AesDecFlag = true)
	{
		#region variable
	    string csv = null;
		#endregion
		
		// ResourceBinder.m_localFlag wins over m_outsideFlag, and the Resources folder is used
		// only when neither is set.
		if(ResourceBinder.m_localFlag)
		{
			byte[] fbytes = null;
			byte[] bytes = null;
			
			fbytes = ResourceManager.getLocalByteData(filename);
			if(fbytes == null)
			{
				DebugLog.Log("no read : " + filename);
				return false;
			}
			
			if(AesDecFlag)
			{
				bytes = FileManager.AesDecrypt( fbytes );
			}
			else
			{
				bytes = fbytes;
			}
			
	        csv = System.Text.Encoding.UTF8.GetString( bytes );
		}
		else if(ResourceBinder.m_outsideFlag)
		{
			byte[] fbytes = null;
			byte[] bytes = null;
			
			fbytes = FilePackerManager.getBytes(filename);
			if( fbytes == null )
			{
				DebugLog.Log("no read : " + filename);
				return false;
			}
			
			if(AesDecFlag)
			{
				bytes = FileManager.AesDecrypt( fbytes );
			}
			else
			{
				bytes = fbytes;
			}
			
	        csv = System.Text.Encoding.UTF8.GetString( bytes );
		}
		else
		{
			UnityEngine.TextAsset bytesAsset =(UnityEngine.Resources.Load(System.IO.Path.ChangeExtension(filename,null),typeof(UnityEngine.TextAsset))) as UnityEngine.TextAsset;
			if (bytesAsset == null) {
				 DebugLog.Log("no read : " + filename);
				 return false;
			}
			
			if(AesDecFlag)
			{
				byte[]	bytes = FileManager.AesDecrypt(bytesAsset.bytes);
	        	csv = System.Text.Encoding.UTF8.GetString(bytes);
			}
			else
			{
				csv = System.Text.Encoding.UTF8.GetString(bytesAsset.bytes);
			}
		}

		// 引用符と改行文字を削る
		csv = csv.Replace("\"", string.Empty);
	    // With quotes removed, a quoted field that holds a comma splits into two cells.
	    csv = csv.Replace("\r", string.Empty);

		//データの分割
	    m_data = new List<string>(csv.Split(',', '\n'));		//分割方法は , と 改行文字で行なう

		//行ごとに分割
		string[] lines = csv.Split( '\n' );
		
		//列数は一行目のヘッダーの数を取得すれば良い
		string[] header = lines[0].Split(',');
		// For example, "id,name\n1,a\n2,b\n" splits into four lines. The final empty line has one
		// item instead of two, so the count is 3, and 2 after the header is removed.
		m_dataCount = lines.Length;
		m_itemCount = header.Length;

		int countEmptyLine = 0;

		for( int i = 0; i < m_dataCount; ++i ) {
			string[] items = lines[i].Split(',');
			if ( items.Length != m_itemCount ) {
				countEmptyLine++;
			}
		}
		m_dataCount -= countEmptyLine;

		// m_data is one flat list, so the header is removed as its first m_itemCount cells. In the
		// example above, m_data ends as 1, a, 2, b and a trailing empty cell.
		for ( int i = 0; i < m_itemCount; ++i ) {	//ヘッダー行の文字列を削除
			m_data.RemoveAt(0);
		}
		m_dataCount--;		//ヘッダー分

		return true;
	}
	
	public bool load (byte[] byteArray)
	{
	    // Same parsing as load(string), with no file lookup and no decryption.
	    string csv = System.Text.Encoding.UTF8.GetString(byteArray);

		// 引用符と改行文字を削る
		csv = csv.Replace("\"", string.Empty);
	    csv = csv.Replace("\r", string.Empty);

		//データの分割
	    m_data = new List<string>(csv.Split(',', '\n'));		//分割方法は , と 改行文字で行なう

		//行ごとに分割
		string[] lines = csv.Split( '\n' );
		
		//列数は一行目のヘッダーの数を取得すれば良い
		string[] header = lines[0].Split(',');
		m_dataCount = lines.Length;
		m_itemCount = header.Length;

		int countEmptyLine = 0;

		for( int i = 0; i < m_dataCount; ++i ) {
			string[] items = lines[i].Split(',');
			if ( items.Length != m_itemCount ) {
				countEmptyLine++;
			}
		}

		m_dataCount -= countEmptyLine;

		for ( int i = 0; i < m_itemCount; ++i ) {	//ヘッダー行の文字列を削除
			m_data.RemoveAt(0);
		}
		m_dataCount--;		//ヘッダー分

		return true;
	}
	
	public void release ()
	{
		// Only the cell list is dropped; m_dataArray stays, so checkLoad still reports true.
		m_data = null;
	}
	
	public Type getInfo ( int num )
	{
		// Returns default until a subclass builds m_dataArray. num is not range-checked here.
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
		return m_dataCount;
	}
	
	//ロードが行われているか確認
	public bool checkLoad()
	{
		if(m_dataArray == null)
		{
			return false;
		}
		return true;
	}
}
