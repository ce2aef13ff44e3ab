/*
 * Parses the "data" array of a server reply into FriendData lists and keeps them in static fields
 * that other screens share. createList does all the parsing. The helper loader and the pair-gacha
 * loader both store its result in m_supportList, so whichever runs later replaces the other's
 * list. The friend, sent and received lists are filled by the friend screen, which splits one full
 * list by status.
 */
using System.Collections.Generic;

//--------------------------------------------
// フレンドマネージャ
//--------------------------------------------
public class FriendManager
{
	/// <summary>
	/// These three stay null until the friend screen splits a fetched list into them.
	/// </summary>
	public static List<FriendData>	m_friendList;		// フレンド
	public static List<FriendData>	m_reciveList;		// 申請者( 受信 )
	public static List<FriendData>	m_sendList;			// 申請中( 送信 )
	public static List<FriendData>	m_supportList;		// ヘルパー / ペアガチャ相手

	//--------------------------------------------
	// ヘルパーリスト( getHelper.php )
	//--------------------------------------------
	public static void createSupportList(JSONObject jo)
	{
		m_supportList = createList(jo);
	}

	//--------------------------------------------
	// ペアガチャ相手リスト( getPair.php )
	//--------------------------------------------
	public static void createPairGachaList(JSONObject jo)
	{
		m_supportList = createList(jo);
	}

	//--------------------------------------------
	// 通信結果の "data" からリスト生成
	//--------------------------------------------
	public static List<FriendData> createList(JSONObject jo)
	{
		List<FriendData> list = new List<FriendData>();
		// A reply without "data" yields an empty list rather than null.
		JSONObject data = jo.GetField("data");
		if(data == null)	return list;

		for(int i = 0; i < data.Count; i++)
		{
			JSONObject d	= data[i];
			FriendData f	= new FriendData();
			// The open ID arrives as a string, and uint.Parse throws on text that is not a plain
			// unsigned number.
			f.m_openID		= uint.Parse(d.GetField("openuid").str);
			f.m_name		= d.GetField("name").str;
			f.m_rank		= (int)d.GetField("rank").n;
			// "stat" goes into m_frend, which the friend screen reads as 1 friend, 2 sent and 3
			// received.
			f.m_frend		= (int)d.GetField("stat").n;
			f.m_fLevel		= (int)d.GetField("friendlv").n;
			f.m_fExp		= (int)d.GetField("friendexp").n;
			f.m_pointFlag	= (int)d.GetField("pflag").n;
			f.m_registNum	= (int)d.GetField("regnum").n;
			f.m_date		= (long)d.GetField("lastlogin").n;
			f.m_dateSend	= (long)d.GetField("created").n;

			f.m_pID			= (int)d.GetField("p_id").n;
			f.m_pLevel		= (int)d.GetField("p_level").n;
			f.m_pAbility	= (int)d.GetField("p_abi").n;
			f.m_pSpdAdd		= (int)d.GetField("p_spa").n;
			f.m_pKpAdd		= (int)d.GetField("p_kpa").n;
			f.m_pItemSlot	= (int)d.GetField("p_item").n;

			f.m_rID			= (int)d.GetField("r_id").n;
			f.m_rLevel		= (int)d.GetField("r_level").n;
			f.m_rAbility	= (int)d.GetField("r_abi").n;
			f.m_rSkillLevel	= (int)d.GetField("r_sklv").n;
			f.m_rKpAdd		= (int)d.GetField("r_kpa").n;
			f.m_rItemSlot	= (int)d.GetField("r_item").n;

			// ユーザーアビリティ( ID : 場所 )
			JSONObject ua = d.GetField("ua");
			// "ua" is an object whose keys are ability IDs as text and whose values are places,
			// and each key becomes one UserAbilitySetData, in key order.
			for(int j = 0; j < ua.Count; j++)
			{
				UserAbilitySetData s = new UserAbilitySetData();
				s.m_id		= int.Parse(ua.keys[j]);
				s.m_place	= (int)ua.GetField(ua.keys[j]).n;
				f.m_uaSetData.Add(s);
			}
			list.Add(f);
		}
		return list;
	}
}
