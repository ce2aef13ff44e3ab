/// <summary>
/// Stackable item entry: item id, held count, time and master item data.
/// </summary>
public class BoxDataItemSp
{
	public int			m_id;		/* アイテムのID */
	public int			m_num;		/* 持ってる個数 */
	public long			m_time;
	public ItemData		m_mdata;	/* < マスターデータ */
	
	public BoxDataItemSp()
	{
	}
}
