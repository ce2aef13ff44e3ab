//--------------------------------------------
// 売却リストの1件
//--------------------------------------------
public class SellData
{
	/// <summary>
	/// m_type tells which of the four box references below to read for this entry.
	/// </summary>
	public int				m_type;		// 1:ポーター 2:ライダー 3:アイテム 4:一括アイテム
	public BoxDataPorter	m_porter;
	public BoxDataRider		m_rider;
	public BoxDataItem		m_item;
	public BoxDataItemSp	m_itemSp;
}
