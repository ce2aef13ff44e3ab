using UnityEngine;

public class DLResourceData
{
	public int m_id;	// テーブルID
	public int m_type;	// 種別
	public int m_ver;	// バージョンID
	public int m_crc;	// CRC
	public string m_url;// URL
	public int m_dl = 1;// ダウンロード確認用
}
