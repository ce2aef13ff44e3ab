/// <summary>
/// Plain reward data: ResultReward pairs an id with a count, while ResultRewardBox tags an entry
/// with a KIND and holds typed payload fields.
/// </summary>
public class ResultReward
{
	public int m_id;
	public int m_num;
}

public class ResultRewardBox
{
	public enum KIND
	{
		ETC,		//ゴールド、親愛度
		PORTER,	//運搬者
		RIDER,	//ライダー
		ITEM_NORMAL,	//通常アイテム
		ITEM_SP,	//特別アイテム
		MAX,
	}
	public int m_type;
	public KIND m_kind;

	public BoxDataPorter m_porter = null;
	public BoxDataRider m_rider = null;
	public BoxDataItem m_item = null;
	public BoxDataItemSp m_itemSp = null;
	/// <summary>
	/// The ETC ID and count both start at 0; the four payload references above start null.
	/// </summary>
	public int m_etcID = 0;
	public int m_etcCount = 0;
}
