/*
 * Plain data holders for ranking results: one entry per ranked user, the reward items attached to
 * a rank, and a container that groups the player's own entry, the ranked list, yesterday's own
 * entry and the reward state.
 */
using UnityEngine;
using System.Collections.Generic;

// ランキング情報
public class RankingSingleData
{
	// 固有データ
	public uint						m_openID;

	public int						m_rank;
	public string					m_name = "ダミー";
	public int						m_myFlag;
	public int						m_ranking;
	public int						m_record;
	public int						m_pID;
	public int						m_rID;
	public int						m_friend;

	// 追加データ
	public long						m_date;
}

// 報酬情報
public class RankingRewardData
{
	public int						m_rank;
	/// <summary>
	/// Starts at -1, while m_rank starts at 0.
	/// </summary>
	public int						m_rank_b = -1;

	public List<int>				m_id = new List<int>();
	public List<int>				m_num = new List<int>();
}

// =========================================================================
//
public class RankingData
{
	// ====================================================
	// データ群
	public RankingSingleData			m_myRanking;
	/// <summary>
	/// Not initialized here, so it stays null until assigned.
	/// </summary>
	public List<RankingSingleData>		m_rankingList;
	public RankingSingleData			m_myRankingYesterday;
	public int							m_rewardFlag;
	public RankingRewardData			m_reward;
}
