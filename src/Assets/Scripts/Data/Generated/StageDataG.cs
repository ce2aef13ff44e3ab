/*
 * StageDataG is a stage group with a cost, a prerequisite, three reward slots, open and close
 * dates, ranking dates and a list of StageDataGSingle. Each StageDataGSingle is one stage's
 * distance, conditions, rewards, drops and record.
 */
using System.Collections.Generic;

public class StageDataGSingle {
	public int m_stageID;
	public string m_name=string.Empty;
	public int m_areaID;
	public int m_distance;
	public int m_geo;
	public int m_weather;
	public int m_storm;
	public int m_gold;
	public int m_itemTable;
	public int[] m_reward=new int[3];
	public int[] m_rewardNum=new int[3];
	public int[] m_drop=new int[3];
	public int m_bg;
	public int m_bgm;
	public int m_recordTime;
	public int m_recordRank;
}

public class StageDataG {
	public int m_id;
	public string m_name=string.Empty;
	public int m_sort;
	public int m_cost;
	public int m_pre;
	public int[] m_reward=new int[3];
	public int[] m_rewardNum=new int[3];
	public long m_open_date;
	public long m_close_date;
	public long m_open_date_ranking;
	public long m_close_date_ranking;
	public long m_finish_date_ranking;
	public int m_aggregate_ranking;
	public int m_weather;
	public int m_geo;
	/// <summary>
	/// This list has no initializer, so it stays null until assigned.
	/// </summary>
	public List<StageDataGSingle> m_stage;
}
