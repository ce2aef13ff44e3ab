/// <summary>
/// Single-stage record with fixed reward arrays (three m_reward slots and two m_greward slots). Its
/// open and close dates are kept as strings that start empty.
/// </summary>
public class StageDataM {
	public int m_stageID;
	public string m_name=string.Empty;
	public int m_sort;
	public int m_cost;
	public int m_geo;
	public int m_weather;
	public int m_time;
	public int m_distance;
	public int m_gold;
	public int[] m_reward=new int[3];
	public int[] m_rewardNum=new int[3];
	public int[] m_greward=new int[2];
	public int[] m_grewardNum=new int[2];
	public int m_bg;
	public int m_bgm;
	public int m_pre;
	public int m_recordDist;
	public string m_open_date=string.Empty;
	public string m_close_date=string.Empty;
}
