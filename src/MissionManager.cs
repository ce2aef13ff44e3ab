/*
 * Holds static mission state shared with the list screens: normal and daily missions split into
 * achieved and unachieved lists, a completed list, the mode flags, and the IDs of missions not yet
 * recorded locally. createMissionList and createCompleMission fill this state from JSON, and
 * receiveMissionReward applies a reward response to the boxes and to UserInfo. The check methods
 * decide whether a reward would push boxes or currencies past their caps. Reward IDs are read in
 * digit groups: ID / 10000000 gives the category and, for category 7, ID / 100 % 10 gives the
 * currency kind. For example, 70000612 gives category 7 and kind 6.
 */
using System;
using System.Collections.Generic;

public class MissionManager
{
	//--------------------------------------------------------------------
	//ミッションデータ.

	public static List<MissionData> m_normalData = new List<MissionData> ();
	public static List<MissionData> m_dailyData  = new List<MissionData> ();
	public static List<MissionData> m_normalAchvData = new List<MissionData> ();
	public static List<MissionData> m_dailyAchvData = new List<MissionData> ();
	/// <summary>
	/// Stays null until createCompleMission first runs; the list screen reads it when
	/// m_completeFlag is true.
	/// </summary>
	public static List<MissionData> m_completeData = null;

	//--------------------------------------------------------------------
	//その他.
	public static int m_rewardCount = 0;
	/// <summary>
	/// True while the completed list is shown; it selects which list the rows come from and whether
	/// rows get receive buttons.
	/// </summary>
	public static bool m_completeFlag = false;
	/// <summary>
	/// 0 selects normal missions and 1 selects daily ones, both here and in the list objects.
	/// </summary>
	public static int m_missionType = 0;

	//--------------------------------------------------------------------
	//判別.

	//ミッションリスト.
	public static List<int> m_unsavedIdList = new List<int> ();
	/// <summary>
	/// IDs of normal and completed missions not yet found in LocalSaveData, used for the new mark.
	/// Nothing here removes entries, and init does not clear these lists.
	/// </summary>
	public static List<int> m_unsaveCompleteIdList = new List<int> ();
	/// <summary>
	/// Week of the most recent daily mission read.
	/// </summary>
	public static int m_saveWeek = 0;

	public static void init(int type)
	{
		// Only the lists for the given type are cleared; any other type value leaves all lists
		// unchanged.
		if (type == 0)
		{
			m_normalData.Clear ();
			m_normalAchvData.Clear ();
		}
		else if (type == 1)
		{
			m_dailyData.Clear ();
			m_dailyAchvData.Clear ();
		}
	}

	//--------------------------------------------------------------------
	//データ取得.

	public static void createMissionList(JSONObject jo, int type)
	{
		//通常　ミッションかデイリーミッション以外の時は終わる.
		if (type != 1 && type != 0)
			return;

		//念のため初期化.
		init(type);

		//変数LOAD.
		JSONObject saveObj = jo;
		MissionData saveData = null;
		JSONObject listInstObj = saveObj.GetField ("mission");
		JSONObject listObj = null;
		// A response with no mission field leaves this type's lists empty, because init has
		// already cleared them.
		if ( (object)listInstObj == null )	 return;//データなしは終了.

		for (int i = 0; i < listInstObj.Count; i ++)
		{
			listObj = listInstObj[i];
			saveData = new MissionData();
			saveData.m_missionID = (int)listObj.GetField("id").n;
			saveData.m_inst      = listObj.GetField("inst").str;
			//新規追加項目.
			saveData.m_kind      = (int)listObj.GetField("kind").n;
			saveData.m_week      = (int)listObj.GetField("week").n;
			saveData.m_pre       = (int)listObj.GetField("pre").n;//前提条件.

			saveData.m_prog      = (int)listObj.GetField("prog").n;//進捗.
			saveData.m_goal      = (int)listObj.GetField("goal").n;//目標進捗.
			saveData.m_achieve   = (int)listObj.GetField("achieve").n;//達成度合い.
			// createMissionReward returns null when the entry has no reward field.
			saveData.m_rewardList = createMissionReward (listObj);
			// Entries with m_achieve 0 go to the unachieved list and all others to the achieved
			// list.
			if(type == 0)
			{
				//通常ミッションの時.
				if (saveData.m_achieve == 0)
					m_normalData.Add (saveData);
				else m_normalAchvData.Add (saveData);

				// IDs that are already saved locally or already queued are skipped, so each ID
				// appears in the unsaved list at most once.
				if(LocalSaveData.checkMissionId(saveData.m_missionID) == false && checkUnsaveList(saveData.m_missionID) == false )
				{
					//保存前のリスト.
					m_unsavedIdList.Add (saveData.m_missionID);
				}
			}
			else if(type == 1)
			{
				//デイリーミッション.
				if (saveData.m_achieve == 0)
					m_dailyData.Add (saveData);
				else m_dailyAchvData.Add (saveData);

				// Each daily entry overwrites m_saveWeek, so the last entry's week is the one
				// kept.
				if (m_saveWeek != saveData.m_week)
					m_saveWeek = saveData.m_week;
			}
		}
	}

	public static List<MissionRewardData> createMissionReward(JSONObject jo)
	{
		//項目作成.
		List<MissionRewardData> res = new List<MissionRewardData> ();

		//変数LOAD.
		JSONObject saveObj = jo;
		MissionRewardData saveData = null;
		JSONObject listInstObj = saveObj.GetField ("reward");
		JSONObject listObj = null;
		if ( (object)listInstObj == null )	 return null;//データなしは終了.
		
		for (int i = 0; i < listInstObj.Count; i ++)
		{
			listObj = listInstObj[i];
			saveData = new MissionRewardData();
			saveData.m_id  = (int)listObj.GetField("iid").n;
			saveData.m_num = (int)listObj.GetField("num").n;
			res.Add(saveData);
		}

		return res;
	}

	//--------------------------------------------------------------------
	//ミッション受け取り.

	public static void receiveMissionReward(JSONObject jo)
	{
		//受け取った報酬を格納.
		JSONObject saveObj = jo;
		// m_rewardCount is reset and then sums the num of every reward entry; entries of 3 and 5
		// give 8.
		m_rewardCount = 0;
		MissionRewardData saveData = null;
		JSONObject listInstObj = saveObj.GetField ("reward");
		JSONObject listObj = null;
		if ( (object)listInstObj == null )	 return;//データなしは終了.
		for (int i = 0; i < listInstObj.Count; i ++)
		{
			listObj = listInstObj[i];
			saveData = new MissionRewardData();
			saveData.m_id = (int)listObj.GetField("iid").n;
			saveData.m_num = (int)listObj.GetField("num").n;
			m_rewardCount += saveData.m_num;//報酬のカウントを増加.
		}

		//取得物を格納.
		JSONObject listObj2 = saveObj.GetField ("getitems");
		JSONObject listObj3 = null;
		if ((object)listObj2 != null)
		{
			for (int i = 0; i < listObj2.Count; i++)
			{
				listObj3 = listObj2 [i];

				int id = (int)listObj3.GetField ("iid").n;
				// The item kind is parsed from a string field and picks the box that receives the
				// item; kinds 0 and 7 and any unlisted kind add nothing.
				int kind = int.Parse (listObj3.GetField ("kind").str);
				switch (kind)
				{
					case 0: 
						break;//なし.
					case 1://ポーター.
						BoxDataPorter bPorter = new BoxDataPorter ();
						bPorter.m_boxID = (ulong)listObj3.GetField ("pb_id").n;
						bPorter.m_id = id;
						bPorter.m_lv = (int)listObj3.GetField ("level").n;
						bPorter.m_exp = (int)listObj3.GetField ("exp").n;
						bPorter.m_plusKP = (int)listObj3.GetField ("kpadd").n;
						bPorter.m_plusSpeed = (int)listObj3.GetField ("speedadd").n;
						bPorter.m_ability = (int)listObj3.GetField ("ability").n;
						bPorter.m_itemSlot = (int)listObj3.GetField ("item").n;
						BoxManager.addPorter (bPorter);
						break;
					case 2://ライダー.
						BoxDataRider bRider = new BoxDataRider ();
						bRider.m_boxID = (ulong)listObj3.GetField ("rb_id").n;
						bRider.m_id = id;
						bRider.m_lv = (int)listObj3.GetField ("level").n;
						bRider.m_exp = (int)listObj3.GetField ("exp").n;
						bRider.m_plusKP = (int)listObj3.GetField ("kpadd").n;
						bRider.m_ability = (int)listObj3.GetField ("ability").n;
						bRider.m_itemSlot = (int)listObj3.GetField ("item").n;
						bRider.m_skillLv = (int)listObj3.GetField ("skilllv").n;
						BoxManager.addRider (bRider);
						break;
					case 3://スペシャルアイテム.
						int isNum = (int)listObj3.GetField("is_num").n;
						// For special items whose is_num is not 1, 100000 times is_num is
						// subtracted from the ID. ID 30300012 with is_num 3 becomes 30000012, and
						// is_num is passed on as the count.
						if (isNum != 1) 
							id -= 100000 * isNum;
						BoxManager.addItemSp (id, isNum, true);
						break;
					case 4: 
					case 5:
					case 6: 
						BoxDataItem item=new BoxDataItem();
						item.m_boxID = (ulong)listObj3.GetField("ib_id").n;
						item.m_kind=kind;
						item.m_id = id;
						item.m_tou = (int)listObj3.GetField ("tou").n;
						BoxManager.addItem(item);
						break;
					case 7://予備定義.
						break;
					default: break;
				}
			}
		}
		//パラメーター全般情報.
		if((object)saveObj.GetField("crys")!=null)
			UserInfo.CRYSTAL = (int)saveObj.GetField("crys").n;
		// Each currency field present in the response replaces the UserInfo value outright instead
		// of being added to it; fields that are absent leave their value unchanged.
		if((object)saveObj.GetField("money")!=null)
			UserInfo.MONEY = (int)saveObj.GetField("money").n;
		if((object)saveObj.GetField("ticket_g")!=null)
			UserInfo.SPHERE_FREE = (int)saveObj.GetField("ticket_g").n;
		if((object)saveObj.GetField("ticket_p")!=null)
			UserInfo.SPHERE_PAY = (int)saveObj.GetField("ticket_p").n;
		if((object)saveObj.GetField("water")!=null)
			UserInfo.WATER = (int)saveObj.GetField("water").n;
		if((object)saveObj.GetField("gachap")!=null)
			UserInfo.GACHA_POINT = (int)saveObj.GetField("gachap").n;
		if((object)saveObj.GetField("pgachap")!=null)
			UserInfo.GACHA_POINT_PAIR = (int)saveObj.GetField("pgachap").n;
	}

	//--------------------------------------------------------------------
	//受け取りデータ.

	//idからミッションデータ取得.
	public static List<MissionRewardData> getMisRewDataFromAchieve(int id)
	{
		// Searches the achieved normal missions and then the achieved daily ones, returning the
		// first matching reward list, or null if the ID is in neither.
		for(int i=0;i<m_normalAchvData.Count;i++)
		{
			if(m_normalAchvData[i].m_missionID == id)
				return m_normalAchvData[i].m_rewardList;
		}
		for(int i=0;i<m_dailyAchvData.Count;i++)
		{
			if(m_dailyAchvData[i].m_missionID == id)
				return m_dailyAchvData[i].m_rewardList;
		}
		return null;//idがなければミスってるので考えない.
	}

	//------------------------------------------
	//完了リスト.

	public static void createCompleMission(JSONObject jo)
	{
		//念のため初期化.
		if (m_completeData != null)
			m_completeData.Clear ();
		m_completeData = new List<MissionData> ();

		//変数LOAD.
		JSONObject saveObj = jo;
		MissionData saveData = null;
		JSONObject listInstObj = saveObj.GetField ("mission");
		JSONObject listObj = null;
		if ( (object)listInstObj == null )	 return;//データなしは終了.
		
		for (int i = 0; i < listInstObj.Count; i ++)
		{
			listObj = listInstObj[i];
			saveData = new MissionData();
			saveData.m_missionID = (int)listObj.GetField("id").n;
			saveData.m_inst      = listObj.GetField("inst").str;
			//新規追加項目.
			saveData.m_week      = (int)listObj.GetField("week").n;
			saveData.m_pre       = (int)listObj.GetField("pre").n;//前提条件.
			
			saveData.m_achieve   = 1;//達成度合い.
			saveData.m_rewardList = createMissionReward (listObj);
			
			m_completeData.Add (saveData);
			if(LocalSaveData.checkCompleteMissionId(saveData.m_missionID) == false 
			   && checkUnsaveCompleteList(saveData.m_missionID) == false)
			{
				//保存前のリストに存在しなければ追加しておく.
				m_unsaveCompleteIdList.Add (saveData.m_missionID);
			}
		}
	}

	//------------------------------------------
	//保存済みで無くて保存前のリストを格納.

	public static bool checkUnsaveList(int id)
	{
		//保存前のリストを探す.
		if ((object)m_unsavedIdList == null)
			return false;
		for (int i = 0; i < m_unsavedIdList.Count; i++) {
			if (id == m_unsavedIdList [i])
				return true;
		}
		return false;
	}
	public static bool checkUnsaveCompleteList(int id)
	{
		if ((object)m_unsaveCompleteIdList == null)
			return false;
		//保存前のリストを探す.
		for (int i = 0; i < m_unsaveCompleteIdList.Count; i++) {
			if (id == m_unsaveCompleteIdList [i])
				return true;
		}
		return false;
	}

	//------------------------------------------
	//BOXの数がオーバーしてるかを確認.

	//id指定したら報酬がオーバーしてるかをチェック.
	public static bool checkBoxOver( int id )
	{
		// Only achieved missions are looked up, so an unknown or unachieved ID gives false.
		List<MissionRewardData> data = getMisRewDataFromAchieve (id);
		//エラー防止.
		if ((object)data == null) {
			return false;
		}
		int type = 0;
		for (int i=0;i<data.Count;i++)
		{
			// The method returns true as soon as a reward's category box is already over its
			// limit; category 3 and 7 rewards are not checked here.
			type = data[i].m_id / 10000000;
			switch (type)
			{
			case 1://ポーターBOX.
				if (BoxManager.checkOverPorter ())
					return true;
				break;
			case 2://ライダーBOX.
				if (BoxManager.checkOverRider ())
					return true;
				break;
			case 3: //スペシャルアイテム.
				break;
			case 4: 
			case 5:
			case 6: 
				if (BoxManager.checkOverItem ())
					return true;
				break;
			case 7://予備定義.
				break;
			default: break;
			}
		}

		//オーバーしてない.
		return false;
	}

	//オーバーしてたら真.
	public static bool checkRewWaterOver( int id )
	{
		List<MissionRewardData> data = getMisRewDataFromAchieve (id);
		if ((object)data == null)
		{
			return false;
		}
		for (int i=0;i<data.Count;i++)
		{
			//水以外はチェックしない.
			if ( data[i].m_id / 10000000 != 7 || data[i].m_id / 100 % 10 != 6 ) continue;
			//水DataのValueをチェックするのは非効率的だけど、どうしようもないので.
			if (DatabaseManager.getItem(data[i].m_id).m_value * data[i].m_num + UserInfo.WATER > UserInfo.WATER_MAX)
				return true;
		}
		//オーバーしてない.
		return false;
	}

	//重複してたもの(idList)も含めて計算.
	//IDからそのアイテムがお金系のものかを特定してreturn.
	public static bool checkMoneyOver( List<int> idList )
	{
		// Each occurrence in idList adds the item's value again, so an ID listed twice counts
		// twice. Category 7, kind 3 items are summed with MONEY against 999999999.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 3) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.MONEY + numRes > 999999999;
	}
	
	//IDからそのアイテムがガチャ（無料）系のものかを特定してreturn.
	public static bool checkGachaFreeOver( List<int> idList )
	{
		// The same summing for kind 4, against GACHA_POINT with a cap of 999999.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 4) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.GACHA_POINT + numRes > 999999;
	}
	
	//IDからそのアイテムがガチャ（ペア）系のものかを特定してreturn.
	public static bool checkGachaPairOver( List<int> idList )
	{
		// The same summing for kind 5, against GACHA_POINT_PAIR with a cap of 999999.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 5) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.GACHA_POINT_PAIR + numRes > 999999;
	}
	
	//IDからそのアイテムが水系のものかを特定してreturn.
	public static bool checkWaterOver( List<int> idList )
	{
		// The same summing for kind 6, against WATER with a fixed cap of 100000000, not the
		// WATER_MAX used by checkRewWaterOver.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 6) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.WATER + numRes > 100000000;
	}
	
	//IDからそのアイテムがクリスタル系のものかを特定してreturn.
	public static bool checkCrystalOver( List<int> idList )
	{
		// The same summing for kind 7, against CRYSTAL with a cap of 999999999.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 7) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.CRYSTAL + numRes > 999999999;
	}
	
	//IDからそのアイテムが魔石（無料）系のものかを特定してreturn.
	public static bool checkShpereFreeOver( List<int> idList )
	{
		// Kind 1 is summed against SPHERE_FREE and kind 2 against SPHERE_PAY, both capped at
		// 999999. checkRewSpOver calls the money, both gacha, crystal and water checks, but
		// neither of these two.
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 1) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.SPHERE_FREE + numRes > 999999;
	}
	
	//IDからそのアイテムが魔石（有料）系のものかを特定してreturn.
	public static bool checkShperePayOver( List<int> idList )
	{
		int numRes = 0;
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 == 7
			   && idList [i] / 100 % 10 == 2) {
				numRes += DatabaseManager.getItem (idList [i]).m_value;
			}
		}
		return UserInfo.SPHERE_PAY + numRes > 999999;
	}

	//スペシャルアイテムの所持数がオーバーするかを確認.
	public static bool checkItemSpOver( List<int> idList )
	{
		// Collects each distinct category 3 ID once, then starts from the owned count and adds one
		// for each occurrence. Owning 9998 and receiving the ID twice gives 10000, which is over
		// 9999.
		List<int> chkRes = new List<int> ();//同種アイテムチェック用.
		List<MissionRewardData> rewOverList = new List<MissionRewardData> ();
		MissionRewardData temp = null;
		// チェックしたアイテムを詰める.
		for (int i = 0; i < idList.Count; i++) {
			if (idList [i] / 10000000 != 3)
				continue;
			if (chkRes.Contains (idList [i]) == false) {
				chkRes.Add (idList [i]);
				temp = new MissionRewardData ();
				temp.m_id = idList[i];
				rewOverList.Add (temp);
			}
		}
		// 所持しているアイテム数を取得して、もらうアイテム数を足していく.
		for (int i = 0; i < rewOverList.Count; i++) {
			// The owned count comes from BoxManager for each distinct ID and is then raised once
			// per matching entry in idList.
			rewOverList [i].m_num = BoxManager.getItemSpID (rewOverList [i].m_id).m_num;
			for (int k = 0; k < idList.Count; k++) {
				if (idList [k] == rewOverList [i].m_id)
					rewOverList [i].m_num++;
			}
		}
		// オーバーしてたら終了.
		for (int i = 0; i < rewOverList.Count; i++) {
			if (rewOverList [i].m_num > 9999)
				return true;
		}
		return false;
	}

	//オーバーしてたら真
	public static bool checkRewSpOver( List<int> idList )
	{
		//お金
		if(MissionManager.checkMoneyOver(idList)) return true;
		//ガチャ(無料).
		if(MissionManager.checkGachaFreeOver(idList)) return true;
		//ガチャ(ペア).
		if(MissionManager.checkGachaPairOver(idList)) return true;
		//クリスタル.
		if(MissionManager.checkCrystalOver(idList)) return true;
		//水.
		if(MissionManager.checkWaterOver(idList)) return true;
		//魔石のシステムはここでは取得しないので考えない.

		return false;
	}
}
