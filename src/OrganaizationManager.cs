/*
 * Keeps all team formations in static arrays, along with a snapshot copy used to detect edits.
 * There are 10 teams of 4 pairs, and each pair holds a porter box number, a rider box number and
 * two item box numbers for each side, with 0 meaning empty. create loads the formations from JSON
 * and then copies them into the snapshot. The setters and adjust/reset methods edit only the
 * current data, and checkChangeOrg compares it against the snapshot. Other methods validate pairs,
 * drop items that no longer fit or exist in BoxManager, and search every team for a box number.
 */
using UnityEngine;
using System.Collections.Generic;

// 1ペイン
public class OrgPair
{
	public ulong 	m_pBoxNum;
	public ulong 	m_rBoxNum;
	/// <summary>
	/// Two item slots per side; the index matches itemIdx in setPairItemP/R and the slot counts
	/// compared in adjustTeamItem.
	/// </summary>
	public ulong[] 	m_pItemBoxNum = new ulong[2];
	public ulong[] 	m_rItemBoxNum = new ulong[2];
}

// 1チーム
public class OrgTeam
{
	/// <summary>
	/// The constructor leaves all four entries null; init fills them.
	/// </summary>
	public OrgPair[] m_orgPair = new OrgPair[4];//４ペイン分
}

// 編成管理クラス
public class OrganaizationManager
{
	public const int ORG_TEAM_MAX = 10;
	public class MODE
	{
		public const int BASE = 0;		// 編成画面 (1:出走準備)
	}
	public static int m_mode = 0;
	/// <summary>
	/// Current formations, edited by the setters. Elements stay null until init runs.
	/// </summary>
	public static OrgTeam[] 	m_orgTeam 		= new OrgTeam[ORG_TEAM_MAX];//10チーム分
	/// <summary>
	/// Snapshot compared by checkChangeOrg; refreshed only by updataKeepOrg.
	/// </summary>
	public static OrgTeam[] 	m_orgKeepTeam 	= new OrgTeam[ORG_TEAM_MAX];//10チーム分

	// 初期化
	public static void init()
	{
		// Only m_orgTeam gets a new array; m_orgKeepTeam keeps its array, but every element is
		// replaced with a fresh zeroed team.
		m_orgTeam = new OrgTeam[ORG_TEAM_MAX];
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			m_orgTeam[i] = new OrgTeam();
			m_orgKeepTeam[i] = new OrgTeam();
			for(int j = 0;j < 4;j ++)
			{
				m_orgTeam[i].m_orgPair[j] = new OrgPair();
				m_orgTeam[i].m_orgPair[j].m_pBoxNum 		= 0;
				m_orgTeam[i].m_orgPair[j].m_rBoxNum 		= 0;
				m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0] 	= 0;
				m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1] 	= 0;
				m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0] 	= 0;
				m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1] 	= 0;
			
				m_orgKeepTeam[i].m_orgPair[j] = new OrgPair();
				m_orgKeepTeam[i].m_orgPair[j].m_pBoxNum 		= 0;
				m_orgKeepTeam[i].m_orgPair[j].m_rBoxNum 		= 0;
				m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[0] 	= 0;
				m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[1] 	= 0;
				m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[0] 	= 0;
				m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[1] 	= 0;
			}
		}
	}

	// 生成
	public static void create(JSONObject jo)
	{
		// 初期化
		init();

		// Expects a "teams" array whose entries each carry six arrays (porter, rider, pitem1,
		// pitem2, ritem1, ritem2) of at least 4 numbers. teams.Count must not exceed ORG_TEAM_MAX.
		// Teams absent from the JSON stay zeroed from init.
		JSONObject json = jo;
		JSONObject teams = json.GetField("teams");
		JSONObject porter, rider, pitem1, pitem2, ritem1, ritem2 = null;

		// 全チーム
		for(int i = 0,max = teams.Count; i < max; i ++)
		{
			porter = teams[i].GetField("porter");
			rider  = teams[i].GetField("rider");
			pitem1 = teams[i].GetField("pitem1");
			pitem2 = teams[i].GetField("pitem2");
			ritem1 = teams[i].GetField("ritem1");
			ritem2 = teams[i].GetField("ritem2");
			for(int j = 0;j < 4;j ++)
			{
				// 仮格納
				m_orgTeam[i].m_orgPair[j].m_pBoxNum 	   = (ulong)porter[j].n;
				m_orgTeam[i].m_orgPair[j].m_rBoxNum 	   = (ulong)rider[j].n;
				m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0] = (ulong)pitem1[j].n;
				m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1] = (ulong)pitem2[j].n;
				m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0] = (ulong)ritem1[j].n;
				m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1] = (ulong)ritem2[j].n;

			}
		}

		// 比較用のキープデータを更新しておく
		updataKeepOrg();

	}
	// チーム単位で取得
	public static OrgTeam getTeam(int idx)
	{
		return m_orgTeam[idx];
	}
	// ペア単位で取得
	public static OrgPair getPair(int team,int idx)
	{
		return m_orgTeam[team].m_orgPair[idx];
	}
	// ボックスデータを取得（ポーター）
	public static BoxDataPorter getBoxPorter(int team,int idx)
	{
		return BoxManager.getPorterBoxID(m_orgTeam[team].m_orgPair[idx].m_pBoxNum);
	}
	// ボックスデータを取得（ライダー）
	public static BoxDataRider getBoxRider(int team,int idx)
	{
		return BoxManager.getRiderBoxID(m_orgTeam[team].m_orgPair[idx].m_rBoxNum);
	}
	/// <summary>
	/// Setters write only the current data, leaving the snapshot untouched so checkChangeOrg can
	/// see the edit.
	/// </summary>
	public static void setPairP(int team,int idx,ulong boxNum)
	{
		m_orgTeam[team].m_orgPair[idx].m_pBoxNum = boxNum;
	}
	public static void setPairR(int team,int idx,ulong boxNum)
	{
		m_orgTeam[team].m_orgPair[idx].m_rBoxNum = boxNum;
	}
	public static void setPairItemP(int team,int idx,int itemIdx,ulong boxNum)
	{
		m_orgTeam[team].m_orgPair[idx].m_pItemBoxNum[itemIdx] = boxNum;
	}
	public static void setPairItemR(int team,int idx,int itemIdx,ulong boxNum)
	{
		m_orgTeam[team].m_orgPair[idx].m_rItemBoxNum[itemIdx] = boxNum;
	}

	// 現在のデータをキープに更新する
	public static void updataKeepOrg()
	{
		// 全チーム
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				// Copies values field by field, so the snapshot never shares OrgPair objects or
				// item arrays with the current data, and later edits cannot leak into it.
				m_orgKeepTeam[i].m_orgPair[j].m_pBoxNum = m_orgTeam[i].m_orgPair[j].m_pBoxNum;
				m_orgKeepTeam[i].m_orgPair[j].m_rBoxNum = m_orgTeam[i].m_orgPair[j].m_rBoxNum;
				m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[0] = m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0];
				m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[1] = m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1];
				m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[0] = m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0];
				m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[1] = m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1];
			}
		}
	}

	// キープデータと比較して変更があるかどうか
	public static bool checkChangeOrg()
	{
		// 全チーム
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				// Returns at the first differing field. All 40 pairs are compared only when
				// nothing changed.
				if(m_orgKeepTeam[i].m_orgPair[j].m_pBoxNum != m_orgTeam[i].m_orgPair[j].m_pBoxNum){return true;}
				if(m_orgKeepTeam[i].m_orgPair[j].m_rBoxNum != m_orgTeam[i].m_orgPair[j].m_rBoxNum){return true;}
				if(m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[0] != m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0]){return true;}
				if(m_orgKeepTeam[i].m_orgPair[j].m_pItemBoxNum[1] != m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1]){return true;}
				if(m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[0] != m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0]){return true;}
				if(m_orgKeepTeam[i].m_orgPair[j].m_rItemBoxNum[1] != m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1]){return true;}
			}
		}
		return false;
	}

	// 編成シーンに入った時チェックして予約可能かどうか
	public static bool checkSetTeamPare(int team,int run)
	{
		// ポーター
		if(m_orgTeam[team].m_orgPair[run].m_pBoxNum == 0)
		{
			return false;
		}
		// ライダー
		if(m_orgTeam[team].m_orgPair[run].m_rBoxNum == 0)
		{
			return false;
		}
		return true;
	}

	// 存在しないいがいボックスチェック
	public static bool checkMissingTeam()
	{
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				// True only when exactly one of porter and rider is set. For example, porter 5
				// with rider 0 gives true, while both 0 or both set give false.
				if(m_orgTeam[i].m_orgPair[j].m_pBoxNum == 0)
				{
					 // 片方だけが無いのはNG　ライダーだけしか無い状態
					if(m_orgTeam[i].m_orgPair[j].m_rBoxNum != 0)
					{
						return true;
					}
				}
				else
				{
					// 片方だけ無いのはNG　ライダーが無くポーターがある状態
					if(m_orgTeam[i].m_orgPair[j].m_rBoxNum == 0 && m_orgTeam[i].m_orgPair[j].m_pBoxNum != 0)
					{
						return true;
					}
				}
				
			}
		}
		return false;
	}
	// 存在しないいがいボックスをリセットする
	public static void resetMissingTeam()
	{
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				// ポーター無し
				if(m_orgTeam[i].m_orgPair[j].m_pBoxNum == 0)
				{
					 // 片方だけが無いのはNG　ライダーだけしか無い状態
					if(m_orgTeam[i].m_orgPair[j].m_rBoxNum != 0)
					{
						// With only a rider present, the rider and all four items are cleared,
						// leaving the pair fully empty.
						m_orgTeam[i].m_orgPair[j].m_rBoxNum = 0;
						m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0] = 0;
						m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1] = 0;
						m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0] = 0;
						m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1] = 0;
					}
				}
				else
				{
					// ライダー無し
					// 片方だけ無いのはNG　ライダーが無くポーターがある状態
					if(m_orgTeam[i].m_orgPair[j].m_rBoxNum == 0 && m_orgTeam[i].m_orgPair[j].m_pBoxNum != 0)
					{
						// With only a porter present, the porter and all four items are cleared,
						// again leaving the pair fully empty.
						m_orgTeam[i].m_orgPair[j].m_pBoxNum = 0;
						m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0] = 0;
						m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1] = 0;
						m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0] = 0;
						m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1] = 0;
					}
				}
				
			}
		}
	}

	// 選択したポーター・ライダーの存在に合わせてペアを強制的に解除する
	public static void adjustTeamItem(int team,int run)
	{
		// 選択したポーター・ライダーの存在を取得
		BoxDataPorter pBox = BoxManager.getPorterBoxID(m_orgTeam[team].m_orgPair[run].m_pBoxNum);
		BoxDataRider  rBox = BoxManager.getRiderBoxID(m_orgTeam[team].m_orgPair[run].m_rBoxNum);

		int pSlot = 0;
		int rSlot = 0;
		// ポーターが存在した場合ボックスの装着数を取得
		if(pBox != null)
		{
			pSlot = pBox.m_itemSlot;
		}
		if(rBox != null)
		{
			rSlot = rBox.m_itemSlot;
		}
		// 現在、装着している数を超えている場合は超えている部分のアイテのペアを強制的に解除する
		for(int i = pSlot;i < 2;i ++)
		{
			m_orgTeam[team].m_orgPair[run].m_pItemBoxNum[i] = 0;
		}
		for(int i = rSlot;i < 2;i ++)
		{
			m_orgTeam[team].m_orgPair[run].m_rItemBoxNum[i] = 0;
		}
	}

	// 全アイテムを少し変更後のポーター・ライダーにあわせて調整する
	public static void adjustTeamItem()
	{
		// Applies the per-pair slot adjustment to all 10 × 4 pairs.
		for(int j = 0;j < ORG_TEAM_MAX;j ++)
		{
			for(int i = 0;i < 4;i ++)
			{
				adjustTeamItem(j,i);
			}
		}
	}

	// ポーター・ライダーのためにあるアイテムボックスがある場合再度チェックして
	// なければ解除する
	public static void resetupTeamItem()
	{
		OrgPair op = null;
		for(int j = 0;j < ORG_TEAM_MAX;j ++)
		{
			for(int i = 0;i < 4;i ++)
			{
				op = OrganaizationManager.getPair(j,i);
				// Each nonzero item number is looked up again and set to 0 if BoxManager no longer
				// returns it; empty slots are skipped.
				if(op.m_pItemBoxNum[0] != 0)
				{
					if(BoxManager.getItemBoxID(op.m_pItemBoxNum[0]) == null)
					{
						 op.m_pItemBoxNum[0] = 0;
					}
				}
				if(op.m_pItemBoxNum[1] != 0)
				{
					if(BoxManager.getItemBoxID(op.m_pItemBoxNum[1]) == null)
					{
						 op.m_pItemBoxNum[1] = 0;
					}			
				}
				if(op.m_rItemBoxNum[0] != 0)
				{
					if(BoxManager.getItemBoxID(op.m_rItemBoxNum[0]) == null)
					{
						 op.m_rItemBoxNum[0] = 0;
					}
				}
				if(op.m_rItemBoxNum[1] != 0)
				{
					if(BoxManager.getItemBoxID(op.m_rItemBoxNum[1]) == null)
					{
						 op.m_rItemBoxNum[1] = 0;
					}			
				}
			}
		}
	}
	// ペア解除
	public static void resetTeamItemP(int team,int run)
	{
		// Clears only the porter's two items and leaves the porter itself in place.
		for(int i = 0;i < 2;i ++)
		{
			m_orgTeam[team].m_orgPair[run].m_pItemBoxNum[i] = 0;
		}
	}
	// ペア解除
	public static void resetTeamItemR(int team,int run)
	{
		// Clears only the rider's two items and leaves the rider itself in place.
		for(int i = 0;i < 2;i ++)
		{
			m_orgTeam[team].m_orgPair[run].m_rItemBoxNum[i] = 0;
		}
	}

	// チームのアイテム番号リストを取得
	public static List<ulong> getTeamUsedItemBoxList(int team)
	{
		// Lists items in the order porter 0, porter 1, rider 0, rider 1 for each pair. Zeros are
		// skipped and repeated numbers are kept.
		List<ulong> list = new List<ulong>();
		for(int i = 0;i < 4;i ++)
		{
			if(m_orgTeam[team].m_orgPair[i].m_pItemBoxNum[0] != 0)
			{
				list.Add(m_orgTeam[team].m_orgPair[i].m_pItemBoxNum[0]);
			}
			if(m_orgTeam[team].m_orgPair[i].m_pItemBoxNum[1] != 0)
			{
				list.Add(m_orgTeam[team].m_orgPair[i].m_pItemBoxNum[1]);
			}
			if(m_orgTeam[team].m_orgPair[i].m_rItemBoxNum[0] != 0)
			{
				list.Add(m_orgTeam[team].m_orgPair[i].m_rItemBoxNum[0]);
			}
			if(m_orgTeam[team].m_orgPair[i].m_rItemBoxNum[1] != 0)
			{
				list.Add(m_orgTeam[team].m_orgPair[i].m_rItemBoxNum[1]);
			}
		}
		return list;
	}

	// ペアを入れ替える
	public static void changeTeamPair(int team,int p1,int p2)
	{
		// Swaps OrgPair references within the team. The snapshot holds separate objects, so
		// checkChangeOrg reports a change whenever the swapped pairs differ in content.
		OrgPair op = m_orgTeam[team].m_orgPair[p2];
		m_orgTeam[team].m_orgPair[p2] = m_orgTeam[team].m_orgPair[p1];
		m_orgTeam[team].m_orgPair[p1] = op;
	}
	// 指定したポーターが、いずれかに編成されているか
	public static bool checkOrgP(ulong boxID)
	{
		// Passing 0 returns true as soon as any pair has no porter, since 0 marks an empty slot.
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				if(m_orgTeam[i].m_orgPair[j].m_pBoxNum == boxID)
				{
					return true;
				}
			}
		}
		return false;
	}
	// 指定したライダーが、いずれかに編成されているか
	public static bool checkOrgR(ulong boxID)
	{
		// Passing 0 returns true as soon as any pair has no rider, since 0 marks an empty slot.
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				if(m_orgTeam[i].m_orgPair[j].m_rBoxNum == boxID)
				{
					return true;
				}
			}
		}
		return false;
	}
	// 指定したアイテムが、いずれかに編成されているか
	public static bool checkOrgI(ulong boxID)
	{
		for(int i = 0;i < ORG_TEAM_MAX;i ++)
		{
			for(int j = 0;j < 4;j ++)
			{
				// Item numbers are checked in both the porter and rider slots, so a match on
				// either side counts. As with the other searches, 0 matches any empty slot.
				if(m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[0] == boxID)
				{
					return true;
				}
				if(m_orgTeam[i].m_orgPair[j].m_pItemBoxNum[1] == boxID)
				{
					return true;
				}
				if(m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[0] == boxID)
				{
					return true;
				}
				if(m_orgTeam[i].m_orgPair[j].m_rItemBoxNum[1] == boxID)
				{
					return true;
				}
			}
		}
		return false;
	}
}
