/*
 * Plain data holders for a mission and the rewards on its m_rewardList. They have no behaviour,
 * and each field starts at zero or empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionData
{
	public int m_missionID = 0;
	public int m_kind = 0;
	public int m_week = 0;
	public int m_pre = 0;
	public string m_inst = string.Empty;
	public List<MissionRewardData> m_rewardList = new List<MissionRewardData>();
	public int m_prog = 0;
	public int m_goal = 0;
	public int m_achieve = 0;
	public long m_limit = 0;
}

public class MissionRewardData
{
	public int m_id = 0;
	public int m_num = 0;
}
