/// <summary>
/// Stage record with drop tables, twenty-entry m_dist and m_speed arrays, dates kept as strings,
/// and a block of previous-day best-record fields.
/// </summary>
public class StageDataR {
	/// <summary>
	/// Sizes both m_droptable and m_droptableDist, so changing it keeps the two arrays equal in
	/// length.
	/// </summary>
	public const int DROP_TABLE_MAX = 10;

	public int m_stageID;
	public string m_name=string.Empty;
	public int m_geo;
	public int m_weather;
	public int m_storm;
	public int m_bg;
	public int m_bgm;
	public int m_riderNum;
	public int[] m_droptable=new int[DROP_TABLE_MAX];
	public int[] m_droptableDist=new int[DROP_TABLE_MAX];
	public int[] m_dist=new int[20];
	public int[] m_speed=new int[20];
	public int m_en_id;
	public int m_en_hp;
	public string m_open_date=string.Empty;
	public string m_close_date=string.Empty;
	public int m_gold;
	public int m_itemTable;
	public int m_pre;
	public int m_recordDist;
	public int m_yesterdayOtherBestRecord;
	/// <summary>
	/// Starts as "-----" rather than empty.
	/// </summary>
	public string m_yesterdayOtherBestName = "-----";
	public int m_yesterdayOtherBestP;
	public int m_yesterdayOtherBestR;
	public int m_yesterdayInterimFlag;
	public int m_yesterdayTopFlag;
	public int m_yesterdayRewardFlag;
}
