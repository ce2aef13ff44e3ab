//--------------------------------------------
// 受取りBOXの1件
//--------------------------------------------
public class ReceiveItem
{
	public ulong	m_boxID;			// 受取りID
	public int		m_id;				// アイテムID
	public int		m_kind;				// ITEM_KIND
	public int		m_index;			// 受信順( 古い順 )
	public string	m_name = string.Empty;
	public string	m_info = string.Empty;
	public long		m_date;				// 受信日時
	public long		m_dateLimit;		// 受取り期限
	/// <summary>
	/// Stays 0 unless the reply carried "received".
	/// </summary>
	public long		m_dateRe;			// 受取り日時( 履歴のみ )

	//--------------------------------------------
	// 詳細・BOX追加用のダミーBOX
	//--------------------------------------------
	public BoxDataPorter getDummyBoxPorter()	{ return DatabaseManager.getDummyPorter(m_id); }
	public BoxDataRider getDummyBoxRider()		{ return DatabaseManager.getDummyRider(m_id); }
	public BoxDataItem getDummyBoxItem()		{ return DatabaseManager.getDummyItem(m_id); }

	/// <summary>
	/// Sets the count to 1 on the box that DatabaseManager.getDummyItemSp returns before handing it
	/// back, whereas the three getters above pass their boxes through unchanged.
	/// </summary>
	public BoxDataItemSp getDummyBoxItemSp()
	{
		BoxDataItemSp box = DatabaseManager.getDummyItemSp(m_id);
		box.m_num = 1;
		return box;
	}
}
