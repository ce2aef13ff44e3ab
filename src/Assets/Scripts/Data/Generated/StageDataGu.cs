/*
 * StageDataGu is an area with a cost, conditions, rewards, date strings, three open and close time
 * slots, and a list of StageDataGuSingle stages. Each stage carries four m_distAlone values and
 * five drop table ids.
 */
using System.Collections.Generic;

public class StageDataGuSingle {
	public int m_stageID;
	public string m_name=string.Empty;
	public int m_areaID;
	public int m_distance;
	public int m_geo;
	public int m_weather;
	public int m_storm;
	public int[] m_distAlone=new int[4];
	public int m_bonustime;
	public int m_bonusreword;
	public int m_gold;
	public int m_itemTable;
	public int[] m_droptable=new int[5];
	public int m_bg;
	public int m_bgm;
	public int m_recordTime;
}

public class StageDataGu {
	public int m_areaID;
	public string m_name=string.Empty;
	public int m_sort;
	public int m_cost;
	public int m_geo;
	public int m_weather;
	public int m_storm;
	public int[] m_reward=new int[3];
	public int[] m_rewardNum=new int[3];
	public string m_open_date=string.Empty;
	public string m_close_date=string.Empty;
	public long[] m_open_time=new long[3];
	public long[] m_close_time=new long[3];
	public int m_gold;
	public int m_pre;
	public int m_banner;
	/// <summary>
	/// Unlike the arrays, this list starts null and must be assigned before use.
	/// </summary>
	public List<StageDataGuSingle> m_stage;
}
