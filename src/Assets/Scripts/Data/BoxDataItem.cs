using UnityEngine;

/* BOXデータ */
public class BoxDataItem
{
	public ulong		m_boxID;	//<BOXのID */
	public int			m_kind;		//<種別　1:アイテム 2:ポーターアイテム 3:ライダーアイテム
	public int			m_id;		//アイテムのID
	public int			m_tou;
	public long			m_time;		//取得日時
	public ItemData		m_mdata;	//< マスターデータ
	
	public BoxDataItem()
	{
	}
}
