/*
 * Keeps the pending login bonuses from the login reply as a queue. createList replaces the whole
 * queue. Callers read the front with getListTop and drop it with removeListTop until getBonusCount
 * reaches zero. debugBonus appends a synthetic entry.
 */
using System.Collections.Generic;

//--------------------------------------------
// ログインボーナスマネージャ
//--------------------------------------------
public class LoginDataManager
{
	static List<LoginBonus>	m_list = new List<LoginBonus>();

	//--------------------------------------------
	// loginCheck.php の "lbonus" からリスト生成
	//--------------------------------------------
	public static void createList(JSONObject jo)
	{
		// The list is replaced even when "lbonus" is missing, which leaves no bonuses.
		m_list = new List<LoginBonus>();
		JSONObject list = jo.GetField("lbonus");
		if(list == null)	return;

		for(int i = 0; i < list.Count; i++)
		{
			JSONObject d	= list[i];
			LoginBonus lb	= new LoginBonus();
			lb.m_day		= (int)d.GetField("day").n;
			lb.m_cday		= (int)d.GetField("cday").n;
			lb.m_item1		= (int)d.GetField("item1").n;
			lb.m_item1Num	= (int)d.GetField("item1a").n;
			lb.m_item2		= (int)d.GetField("item2").n;
			lb.m_item2Num	= (int)d.GetField("item2a").n;

			// Every entry needs a "map" array, and its items are added in order.
			JSONObject map = d.GetField("map");
			for(int j = 0; j < map.Count; j++)
			{
				LoginBonusMapSingle s	= new LoginBonusMapSingle();
				s.m_item1				= (int)map[j].GetField("item1").n;
				s.m_item2				= (int)map[j].GetField("item2").n;
				lb.m_bonusMap.Add(s);
			}
			m_list.Add(lb);
		}
	}

	public static int getBonusCount()			{ return m_list.Count; }
	/// <summary>
	/// Both need at least one entry in the list.
	/// </summary>
	public static LoginBonus getListTop()		{ return m_list[0]; }
	public static void removeListTop()			{ m_list.RemoveAt(0); }

	//--------------------------------------------
	// デバッグ : 次の日のボーナスを1件追加
	//--------------------------------------------
	public static void debugBonus()
	{
		LoginBonus lb	= new LoginBonus();
		lb.m_cday		= m_list.Count + 1;
		// With 12 entries, the new one gets cday 13 and day 12 % 10 + 1 = 3, so day cycles 1 to
		// 10; its items stay 0.
		lb.m_day		= (lb.m_cday - 1) % 10 + 1;
		m_list.Add(lb);
	}
}
