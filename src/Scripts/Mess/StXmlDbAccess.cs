/*
 * Loads an XML table of Row and Data elements, either from packed external bytes or from a Unity
 * TextAsset, with optional AES decryption before parsing as UTF-8. It then copies every Data
 * element's inner text into one flat list, drops the first row's cells, and records row, cell and
 * per-row item counts. Subclasses implement init to turn these cells into m_dataArray, which
 * getInfo and getData index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

public abstract class StXmlDbAccess<Type>
{
	protected byte[] m_byteArray;
	protected XmlDocument m_xmlDoc;
	protected XmlNodeList m_cellNodeList;
	protected int m_fileSize;
	protected Type[] m_dataArray;
	protected List<Type> m_dataList;
	protected List<string> m_cellItem;
	protected int m_offset;
	protected int m_structSize;
	protected int m_dataCount;
	protected int m_cellCount;
	protected int m_itemCount;
	protected int m_rowCount;
	public abstract void init(string filename);
	public bool load(string filename, bool AesDecFlag = true)
	{
		if (ResourceBinder.m_outsideFlag)
		{
			byte[] array = null;
			byte[] bytes = null;
			array = FilePackerManager.getBytes(filename);
			if (array == null)
			{
				return false;
			}
			if (AesDecFlag)
			{
				bytes = FileManager.AesDecrypt(array);
			}
			else
			{
				bytes = array;
			}
			string @string = Encoding.UTF8.GetString(bytes);
			this.m_xmlDoc = new XmlDocument();
			// With no resolver, the parser does not fetch external entities or DTDs named in the
			// document.
			this.m_xmlDoc.XmlResolver = null;
			this.m_xmlDoc.LoadXml(@string);
		}
		else
		{
			// Resources.Load takes a path without extension, so passing null to ChangeExtension
			// strips it.
			TextAsset textAsset = Resources.Load(Path.ChangeExtension(filename, null), typeof(TextAsset)) as TextAsset;
			if (textAsset == null)
			{
				return false;
			}
			if (AesDecFlag)
			{
				byte[] bytes2 = FileManager.AesDecrypt(textAsset.bytes);
				string string2 = Encoding.UTF8.GetString(bytes2);
				this.m_xmlDoc = new XmlDocument();
				this.m_xmlDoc.XmlResolver = null;
				this.m_xmlDoc.LoadXml(string2);
			}
			else
			{
				this.m_xmlDoc = new XmlDocument();
				this.m_xmlDoc.XmlResolver = null;
				this.m_xmlDoc.LoadXml(textAsset.text);
			}
		}
		XmlNodeList elementsByTagName = this.m_xmlDoc.GetElementsByTagName("Row");
		this.m_dataCount = elementsByTagName.Count;
		this.m_cellNodeList = this.m_xmlDoc.GetElementsByTagName("Data");
		this.m_cellCount = this.m_cellNodeList.Count;
		// Items per row assume every row has the same cell count; for example, 4 rows and 12 Data
		// cells give 3.
		this.m_itemCount = this.m_cellCount / this.m_dataCount;
		this.m_cellItem = new List<string>();
		foreach (XmlNode xmlNode in this.m_cellNodeList)
		{
			this.m_cellItem.Add(xmlNode.InnerText);
		}
		// Removing index 0 itemCount times drops the first row's cells; in the 4-row example, 9
		// cells remain.
		for (int i = 0; i < this.m_itemCount; i++)
		{
			this.m_cellItem.RemoveAt(0);
		}
		// The counts now exclude that first row: 3 rows and 9 cells in the example.
		this.m_dataCount--;
		this.m_cellCount -= this.m_itemCount;
		return true;
	}
	/// <summary>
	/// After this, m_cellItem is null, so any code reading cells must run first; m_dataArray is
	/// kept, so lookups still work.
	/// </summary>
	public void release()
	{
		this.m_cellNodeList = null;
		this.m_cellItem = null;
	}
	/// <summary>
	/// Returns default before m_dataArray is built; an index outside the array throws.
	/// </summary>
	public Type getInfo(int num)
	{
		if (this.m_dataArray == null)
		{
			return default(Type);
		}
		return this.m_dataArray[num];
	}
	public Type getData(int num)
	{
		if (this.m_dataArray == null)
		{
			return default(Type);
		}
		return this.m_dataArray[num];
	}
	public int getDataCount()
	{
		return this.m_dataCount;
	}
}
