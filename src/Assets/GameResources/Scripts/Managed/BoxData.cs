/*
 * RunResultParam turns the JSON result of a finished run into plain fields and reward lists, then
 * passes the boxed rewards to BoxManager. createData must run first. It fills currency totals and
 * their deltas, porter/rider experience entries, reward lists for each source, and m_rewardList.
 * The entries in m_rewardList are passed on later, either all at once by rewardAddBox or one at a
 * time through addBoxRewardItem and removeRewardItem. getResultItemNormalList merges several of
 * the source lists into one count per id. createDummyParamTutorial fills the same fields with
 * fixed values and reads no JSON.
 */
using System.Collections.Generic;


public class RunResultParam
{
	/// <summary>
	/// These currency and gacha-point fields start at -1. createData overwrites one only when it
	/// finds the matching key, so -1 remains wherever the response lacked that key.
	/// </summary>
	public int m_sphere_free    = -1;
	public int m_sphere_freeAdd = -1;
	public int m_money   = -1;
	public int m_moneyAdd = -1;
	public int m_crystal = -1;
	public int m_crystalAdd = -1;
	public int m_water   = -1;
	public int m_waterAdd = -1;
	public int m_gacha_npoint = -1;
	public int m_gacha_npoint_add = -1;
	public int m_gacha_ppoint = -1;
	public int m_gacha_ppoint_add = -1;
	public int m_gacha_npoint_helper_add = -1;
	public int m_gacha_ppoint_helper_add = -1;
	/// <summary>
	/// createData reads m_uexp and m_tdist without a presence check. m_rank through m_newRecord
	/// below are set only when their key exists, and otherwise keep their previous value (0 on a
	/// fresh object).
	/// </summary>
	public int m_uexp;
	public int m_tdist;
	public int m_rewardMoney;
	/// <summary>
	/// Each of these lists holds id/count pairs from one source. createData leaves a list null when
	/// its key is absent. Every list except the bonus list is also set back to null when its source
	/// yields no entries, so readers must null-check all of them.
	/// </summary>
	public List<ResultReward> m_rewardFSCList;
	public List<ResultReward> m_rewardFACList;
	public List<ResultReward> m_rewardDropList;
	public List<ResultReward> m_rewardTreasureList;
	public List<ResultReward> m_rewardGoalList;
	public List<ResultReward> m_rewardPrizeList;
	public List<ResultReward> m_rewardBonusList;
	public List<ResultReward> m_rewardFriendList;
	/// <summary>
	/// m_prExpList is recreated on every createData call. Afterwards it may be empty but is not
	/// null.
	/// </summary>
	public List<ResultPRExp> m_prExpList;
	/// <summary>
	/// Holds boxed rewards (porters, riders and items) waiting to be passed to BoxManager.
	/// rewardAddBox clears it after passing them on.
	/// </summary>
	public List<ResultRewardBox> m_rewardList;

	public int m_rank;
	public int m_stamina;
	public int m_staminaMax;
	public int m_friendMax;
	public int m_uablility;
	public int m_newRecord;
	public int m_runDist;
	public int m_runExp;
	/// <summary>
	/// m_friendLv keeps -1 unless the response has a friendlv key.
	/// </summary>
	public int m_friendLv = -1;

	//***********************************************************
	// ResultRewardの制作
	//**********************************************************
	public void createData(JSONObject jo)
	{
		// Every value is read from the JSON number field n and truncated to int or ulong. Optional
		// keys are checked against null before reading, while the required ones are read directly.
		JSONObject jsonObj = jo;
		JSONObject tmpObj  = null;

		ResultPRExp		resultPR = null;
		ResultReward	reward   = null;

		ResultRewardBox resultReward = null;

		// お金
		if (jsonObj.GetField("addmoney") != null) {
			// A key prefixed with add fills the *Add field, and the plain key fills the matching
			// total. The same pairing repeats below for tickets, water, crystals and both kinds of
			// gacha points.
			m_moneyAdd = (int)jsonObj.GetField("addmoney").n;
		}
		if (jsonObj.GetField("money") != null) {
			m_money = (int)jsonObj.GetField("money").n;
		}

		// フリー
		if (jsonObj.GetField("addticketg") != null) {
			m_sphere_freeAdd = (int)jsonObj.GetField("addticketg").n;
		}
		if (jsonObj.GetField("ticket_g") != null) {
			m_sphere_free = (int)jsonObj.GetField("ticket_g").n;
		}

		// 水
		if (jsonObj.GetField("addwater") != null) {
			m_waterAdd = (int)jsonObj.GetField("addwater").n;
		}
		if (jsonObj.GetField("water") != null) {
			m_water = (int)jsonObj.GetField("water").n;
		}

		// ルチア
		if (jsonObj.GetField("addcrys") != null) {
			m_crystalAdd = (int)jsonObj.GetField("addcrys").n;
		}
		if (jsonObj.GetField("crys") != null) {
			m_crystal = (int)jsonObj.GetField("crys").n;
		}

		// 通常ガチャポイント
		if (jsonObj.GetField("addgachap") != null) {
			m_gacha_npoint_add = (int)jsonObj.GetField("addgachap").n;
		}
		if (jsonObj.GetField("gachap") != null) {
			m_gacha_npoint = (int)jsonObj.GetField("gachap").n;
		}

		// 有料ガチャポイント
		if (jsonObj.GetField("addpgachap") != null) {
			m_gacha_ppoint_add = (int)jsonObj.GetField("addpgachap").n;
		}
		if (jsonObj.GetField("pgachap") != null) {
			m_gacha_ppoint = (int)jsonObj.GetField("pgachap").n;
		}

		// ヘルパー通常ガチャポイント
		tmpObj = jsonObj.GetField("myhgp");
		if (tmpObj != null) {
			m_gacha_npoint_helper_add = (int)tmpObj.n;
		}
		// ヘルパー有料ガチャポイント
		tmpObj = jsonObj.GetField("myhpgp");
		if (tmpObj != null) {
			m_gacha_ppoint_helper_add = (int)tmpObj.n;
		}

		// pbid
		m_prExpList = new List<ResultPRExp>();
		// A top-level pbid means the root object carries one porter/rider pair in flat form. All
		// its companion keys are then read, and only p_ability is optional.
		tmpObj = jsonObj.GetField("pbid");
		if (tmpObj != null) {

			resultPR		 = new ResultPRExp();

			resultPR.m_pbID			 = (ulong)jsonObj.GetField("pbid"	).n;
			resultPR.m_pblv			 = (int)jsonObj.GetField("p_blv"	).n;
			resultPR.m_plv			 = (int)jsonObj.GetField("p_lv"		).n;
			resultPR.m_pbexp		 = (int)jsonObj.GetField("p_bexp"	).n;
			resultPR.m_pexp			 = (int)jsonObj.GetField("p_exp"	).n;
			if (jsonObj.GetField("p_ability") != null) {
				resultPR.m_pAbility = (int)jsonObj.GetField("p_ability").n;
			}

			resultPR.m_rbID			 = (ulong)jsonObj.GetField("rbid"	).n;
			resultPR.m_rblv			 = (int)jsonObj.GetField("r_blv"	).n;
			resultPR.m_rlv			 = (int)jsonObj.GetField("r_lv"		).n;
			resultPR.m_rbexp		 = (int)jsonObj.GetField("r_bexp"	).n;
			resultPR.m_rexp			 = (int)jsonObj.GetField("r_exp"	).n;

			m_prExpList.Add(resultPR);
		}

		// chrs is an array whose entries use the same keys as the flat form. They are appended
		// after the flat pair, so when both exist the flat pair sits at index 0.
		tmpObj = jsonObj.GetField("chrs");
		if (tmpObj != null) {
			for (int i = 0; i < tmpObj.Count; i++) {

				resultPR		 = new ResultPRExp();

				resultPR.m_pbID			 = (ulong)tmpObj[i].GetField("pbid"		).n;
				resultPR.m_pblv			 = (int)tmpObj[i].GetField("p_blv"		).n;
				resultPR.m_plv			 = (int)tmpObj[i].GetField("p_lv"		).n;
				resultPR.m_pbexp		 = (int)tmpObj[i].GetField("p_bexp"		).n;
				resultPR.m_pexp			 = (int)tmpObj[i].GetField("p_exp"		).n;
				if (tmpObj[i].GetField("p_ability") != null) {
					resultPR.m_pAbility  = (int)tmpObj[i].GetField("p_ability").n;
				}

				resultPR.m_rbID			 = (ulong)tmpObj[i].GetField("rbid"		).n;
				resultPR.m_rblv			 = (int)tmpObj[i].GetField("r_blv"		).n;
				resultPR.m_rlv			 = (int)tmpObj[i].GetField("r_lv"		).n;
				resultPR.m_rbexp		 = (int)tmpObj[i].GetField("r_bexp"		).n;
				resultPR.m_rexp			 = (int)tmpObj[i].GetField("r_exp"		).n;

				m_prExpList.Add(resultPR);
			}

		}
		// uexp and tdist are read without a presence check, so createData expects them in every
		// response.
		m_uexp		= (int)jsonObj.GetField("uexp"	).n;
		m_tdist		= (int)jsonObj.GetField("tdist"	).n;
		tmpObj      = jsonObj.GetField("rank");
		if (tmpObj != null) {
			m_rank		= (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("stamax");
		if (tmpObj != null) {
			m_staminaMax = (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("sta");
		if (tmpObj != null) {
			m_stamina = (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("friendmax");
		if (tmpObj != null) {
			m_friendMax = (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("userabi");
		if (tmpObj != null) {
			m_uablility = (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("newrec");
		if (tmpObj != null) {
			m_newRecord = (int)tmpObj.n;
		}

		tmpObj      = jsonObj.GetField("friendlv");
		if (tmpObj != null)
		{
			m_friendLv = (int)tmpObj.n;
		}


		// m_rewardList is rebuilt on each call. It is non-null afterwards even when getitems is
		// missing.
		m_rewardList = new List<ResultRewardBox>();

		// 初クリ報酬
		JSONObject fscObj = jsonObj.GetField("firstclear");
		if (fscObj != null) {
			m_rewardFSCList = new List<ResultReward>();

			tmpObj = fscObj.GetField("reward1");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)fscObj.GetField("reward1" ).n;
				reward.m_num	= (int)fscObj.GetField("reward1a").n;
				m_rewardFSCList.Add(reward);
			}
			tmpObj = fscObj.GetField("reward2");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)fscObj.GetField("reward2" ).n;
				reward.m_num	= (int)fscObj.GetField("reward2a").n;
				m_rewardFSCList.Add(reward);
			}
			tmpObj = fscObj.GetField("reward3");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)fscObj.GetField("reward3" ).n;
				reward.m_num	= (int)fscObj.GetField("reward3a").n;
				m_rewardFSCList.Add(reward);
			}

			if (m_rewardFSCList.Count == 0) {
				m_rewardFSCList = null;
			}

		}



		// 初コ報酬
		JSONObject facObj = jsonObj.GetField("courseclear");
		if (facObj != null) {
			m_rewardFACList = new List<ResultReward>();

			tmpObj = facObj.GetField("reward1");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)facObj.GetField("reward1" ).n;
				reward.m_num	= (int)facObj.GetField("reward1a").n;
				m_rewardFACList.Add(reward);
			}
			tmpObj = facObj.GetField("reward2");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)facObj.GetField("reward2" ).n;
				reward.m_num	= (int)facObj.GetField("reward2a").n;
				m_rewardFACList.Add(reward);
			}
			tmpObj = facObj.GetField("reward3");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)facObj.GetField("reward3" ).n;
				reward.m_num	= (int)facObj.GetField("reward3a").n;
				m_rewardFACList.Add(reward);
			}

			if (m_rewardFACList.Count == 0) {
				m_rewardFACList = null;
			}

		}


		// dropitem
		JSONObject dropItemObj = jsonObj.GetField("dropitem");
		if (dropItemObj != null) {
			m_rewardDropList = new List<ResultReward>();

			for (int i = 0; i < dropItemObj.Count; i++) {
				reward = new ResultReward();
				reward.m_id		= (int)dropItemObj[i].n;
				reward.m_num	= 1;
				m_rewardDropList.Add(reward);
			}

			if (m_rewardDropList.Count == 0) {
				m_rewardDropList = null;
			}

		}

		// treasure
		m_rewardTreasureList = new List<ResultReward>();
		JSONObject treasureObj = jsonObj.GetField("treasure");
		if (treasureObj != null) {
			for (int i = 0; i < treasureObj.Count; i++)
			{
				reward			= new ResultReward();
				// Unlike dropitem's bare ids, treasure entries are objects with iid and num
				// fields.
				reward.m_id		= (int)treasureObj[i].GetField("iid").n;
				reward.m_num	= (int)treasureObj[i].GetField("num").n;
				m_rewardTreasureList.Add(reward);
			}
		}

		// treasureN
		string	tmpTreName = string.Empty;
		for (int i = 1; i < 11; i++) {

			tmpTreName	= "treasure" + i.ToString();
			treasureObj = jsonObj.GetField(tmpTreName);
			if (treasureObj != null) {
				for (int j = 0; j < treasureObj.Count; j++)
				{
					reward			= new ResultReward();
					reward.m_id		= (int)treasureObj[j].GetField("iid").n;
					reward.m_num	= (int)treasureObj[j].GetField("num").n;
					m_rewardTreasureList.Add(reward);
				}
			}
		}

		if (m_rewardTreasureList.Count == 0) {
			m_rewardTreasureList = null;
		}

		// goalreward
		JSONObject goalObj = jsonObj.GetField("goalreward");
		// goalreward has two fixed slots, greward1 and greward2, each with an a-suffixed count
		// key.
		if (goalObj != null) {
			m_rewardGoalList = new List<ResultReward>();

			tmpObj = goalObj.GetField("greward1");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)goalObj.GetField("greward1" ).n;
				reward.m_num	= (int)goalObj.GetField("greward1a").n;
				m_rewardGoalList.Add(reward);
			}
			tmpObj = goalObj.GetField("greward2");
			if (tmpObj != null) {
				reward = new ResultReward();
				reward.m_id		= (int)goalObj.GetField("greward2" ).n;
				reward.m_num	= (int)goalObj.GetField("greward2a").n;
				m_rewardGoalList.Add(reward);
			}

			if (m_rewardGoalList.Count == 0) {
				m_rewardGoalList = null;
			}

		}

		// prize
		JSONObject prizeObj = jsonObj.GetField("prize");
		if (prizeObj != null) {
			m_rewardPrizeList = new List<ResultReward>();

			for (int i = 0; i < prizeObj.Count; i++) {
				reward			= new ResultReward();
				reward.m_id		= (int)prizeObj[i].GetField("iid").n;
				reward.m_num	= (int)prizeObj[i].GetField("num").n;
				m_rewardPrizeList.Add(reward);
			}

			if (m_rewardPrizeList.Count == 0) {
				m_rewardPrizeList = null;
			}

		}

		// bonus
		JSONObject bonusObj = jsonObj.GetField("bonus");
		// bonus is a single number, not an array, and yields exactly one entry with count 1. This
		// list is never reset to null.
		if (bonusObj != null) {
			m_rewardBonusList = new List<ResultReward>();

			reward			= new ResultReward();
			reward.m_id		= (int)bonusObj.n;
			reward.m_num	= 1;
			m_rewardBonusList.Add(reward);

		}

		// 友情度上昇報酬
		JSONObject friendLvUpObj = jsonObj.GetField("friendlvup");
		// friendlvup entries use iid/num like prize, and the list is nulled when it has no
		// entries.
		if (friendLvUpObj != null)
		{
			m_rewardFriendList = new List<ResultReward>();
			for( int i = 0; i <  friendLvUpObj.Count; ++i )
			{
				reward          = new ResultReward();
				reward.m_id     = (int)friendLvUpObj[i].GetField("iid").n;
				reward.m_num    = (int)friendLvUpObj[i].GetField("num").n;
				m_rewardFriendList.Add(reward);
			}

			if (m_rewardFriendList.Count == 0)
			{
				m_rewardFriendList = null;
			}
		}

		// getitems
		JSONObject getItemsObj = jsonObj.GetField("getitems");
		if (getItemsObj != null) {
			int		count  = getItemsObj.Count;
			int		tmpNum = 0;
			int		target = 0;
			for( int i = 0; i < count; ++i ) {
				tmpNum   = (int)getItemsObj[i].GetField("iid").n;
				// Integer division by 10000000 picks the box kind. For example, 20000102 /
				// 10000000 = 2 gives a rider, a quotient of 1 a porter, 4 to 6 a normal item, and
				// any other quotient a special item.
				target   = tmpNum / 10000000;

				if( target == 1 ) {
					// Porter
					resultReward			  = new ResultRewardBox();
					resultReward.m_type		  = 1;
					resultReward.m_kind		  = ResultRewardBox.KIND.PORTER;
					resultReward.m_porter	  = new BoxDataPorter();
					resultReward.m_porter.m_id    		 = tmpNum;
					resultReward.m_porter.m_boxID 		 = (ulong)getItemsObj[i].GetField("pb_id").n;
					resultReward.m_porter.m_lv    		 = (int)getItemsObj[i].GetField("level").n;
					resultReward.m_porter.m_exp   		 = (int)getItemsObj[i].GetField("exp").n;
					resultReward.m_porter.m_itemSlot 	 = (int)getItemsObj[i].GetField("item").n;
					resultReward.m_porter.m_ability  	 = (int)getItemsObj[i].GetField("ability").n;
					resultReward.m_porter.m_plusKP   	 = (int)getItemsObj[i].GetField("kpadd").n;
					resultReward.m_porter.m_plusSpeed	 = (int)getItemsObj[i].GetField("speedadd").n;
					// Master data is looked up by the full id. The time is stamped when the
					// response is parsed, not taken from the response.
					resultReward.m_porter.m_mdata 		 = DatabaseManager.getPorter(tmpNum);
					resultReward.m_porter.m_time		 = UserInfo.getUnixUtcTimeNow();

					m_rewardList.Add(resultReward);
				}
				else if( target == 2 ) {
					// Rider
					resultReward			 = new ResultRewardBox();
					resultReward.m_type		 = 1;
					resultReward.m_kind		 = ResultRewardBox.KIND.RIDER;
					resultReward.m_rider	 = new BoxDataRider();
					resultReward.m_rider.m_id     		  = tmpNum;
					resultReward.m_rider.m_boxID  		  = (ulong)getItemsObj[i].GetField("rb_id").n;
					resultReward.m_rider.m_lv     		  = (int)getItemsObj[i].GetField("level").n;
					resultReward.m_rider.m_exp    		  = (int)getItemsObj[i].GetField("exp").n;
					resultReward.m_rider.m_itemSlot       = (int)getItemsObj[i].GetField("item").n;
					resultReward.m_rider.m_ability        = (int)getItemsObj[i].GetField("ability").n;
					resultReward.m_rider.m_skillLv        = (int)getItemsObj[i].GetField("skilllv").n;
					resultReward.m_rider.m_plusKP 		  = (int)getItemsObj[i].GetField("kpadd").n;
					resultReward.m_rider.m_mdata          = DatabaseManager.getRider(tmpNum);
					resultReward.m_rider.m_time		 	  = UserInfo.getUnixUtcTimeNow();

					m_rewardList.Add(resultReward);
				}
				else if ((target == 4) || (target == 5) || (target == 6)) {
					// ItemNormal
					resultReward			 = new ResultRewardBox();
					resultReward.m_type		 = 1;
					resultReward.m_kind		 = ResultRewardBox.KIND.ITEM_NORMAL;
					// Normal items carry their own box id from ib_id plus a tou value. Special
					// items below have no box id and always count 1.
					resultReward.m_item		 = new BoxDataItem();
					resultReward.m_item.m_id     = tmpNum;
					resultReward.m_item.m_boxID  = (ulong)getItemsObj[i].GetField("ib_id").n;
					resultReward.m_item.m_tou    = (int)getItemsObj[i].GetField("tou").n;
					resultReward.m_item.m_mdata  = DatabaseManager.getItem(tmpNum);
					resultReward.m_item.m_time   = UserInfo.getUnixUtcTimeNow();

					m_rewardList.Add(resultReward);
				}
				else {
					// ItemSpecial
					resultReward			 = new ResultRewardBox();
					resultReward.m_type		 = 1;
					resultReward.m_kind		 = ResultRewardBox.KIND.ITEM_SP;
					resultReward.m_itemSp	 = new BoxDataItemSp();
					resultReward.m_itemSp.m_id     = tmpNum;
					resultReward.m_itemSp.m_num    = 1;
					resultReward.m_itemSp.m_mdata  = DatabaseManager.getItem(tmpNum);

					m_rewardList.Add(resultReward);
				}

			}
		}
		// Run distance comes from GameGlobal.m_retireDist rather than the response, and run
		// experience is set equal to that distance.
		m_runDist = GameGlobal.m_retireDist;
		m_runExp  = m_runDist; 
	}

	//**********************************************************
	/// <summary>
	/// BoxManagerに対してレンダリングセット＋リストマネージャに対する保存
	/// </summary>
	//**********************************************************
	public void rewardAddBox() {
		// Does nothing for a null or empty list. Otherwise it passes each entry to the BoxManager
		// call for its kind, skipping ETC entries. It then clears the list, so a second call adds
		// nothing and later index-based calls find no entries.
		if (m_rewardList == null) {
			return;
		}
		if (m_rewardList.Count == 0) {
			return;
		}

		for (int i = 0; i < m_rewardList.Count; i++) {
			switch (m_rewardList[i].m_kind) {
			case ResultRewardBox.KIND.ETC:
				break;
			case ResultRewardBox.KIND.PORTER:
				BoxManager.addPorter(m_rewardList[i].m_porter);
				break;
			case ResultRewardBox.KIND.RIDER:
				BoxManager.addRider(m_rewardList[i].m_rider);
				break;
			case ResultRewardBox.KIND.ITEM_NORMAL:
				BoxManager.addItem(m_rewardList[i].m_item);
				break;
			case ResultRewardBox.KIND.ITEM_SP:
				BoxManager.addItemSp(m_rewardList[i].m_itemSp, true);
				break;
			}
		}

		m_rewardList.Clear();
	}

	//***********************************************************
	// 報酬キャラを一体リストに追加する
    // 引数		num	:	追加するキャラを選択
    // 戻り値		対象が無ければfalse
    //***********************************************************
	public bool   addBoxRewardItem( int num = 0) {
		// Passes only the entry at num and leaves it in the list, because removal is done
		// separately by removeRewardItem. Returns false when num is at or past the end, for
		// example num 3 on a three-entry list. m_rewardList must already be built by createData or
		// createDummyParamTutorial.
		if (m_rewardList.Count <= num) {
			return false;
		}

		ResultRewardBox target = m_rewardList[num];
		switch (target.m_kind) {
		case ResultRewardBox.KIND.ETC:
			break;
		case ResultRewardBox.KIND.PORTER:
			BoxManager.addPorter(target.m_porter);
			break;
		case ResultRewardBox.KIND.RIDER:
			BoxManager.addRider(target.m_rider);
			break;
		case ResultRewardBox.KIND.ITEM_NORMAL:
			BoxManager.addItem(target.m_item);
			break;
		case ResultRewardBox.KIND.ITEM_SP:
			BoxManager.addItemSp(target.m_itemSp, true);
			break;

		}

		return true;
	}

	public bool	removeRewardItem(int num = 0) {
		// Returns false when num is at or past Count. Otherwise it removes the entry and shifts
		// later entries down one index, so repeated calls with num 0 walk the list from the front.
		if (m_rewardList.Count <= num) {
			return false;
		}

		m_rewardList.RemoveAt(num);

		return true;
	}

	// アイテムの場合にリストを作る
	public List<ResultReward> getResultItemNormalList() {

		// Builds a new list merging drop, treasure, prize and goal rewards in that order, summing
		// counts for equal ids. First-clear, course-clear, bonus and friend rewards are not
		// included, and null source lists are skipped.
		List<ResultReward> list = new List<ResultReward>();

		if (m_rewardDropList != null) {
			for (int i = 0; i < m_rewardDropList.Count; i++) {
				addResultRewardList(list, m_rewardDropList[i]);
			}
		}
		if (m_rewardTreasureList != null) {
			for (int i = 0; i < m_rewardTreasureList.Count; i++) {
				addResultRewardList(list, m_rewardTreasureList[i]);
			}
		}
		if (m_rewardPrizeList != null) {
			for (int i = 0; i < m_rewardPrizeList.Count; i++) {
				addResultRewardList(list, m_rewardPrizeList[i]);
			}
		}
		if (m_rewardGoalList != null) {
			for (int i = 0; i < m_rewardGoalList.Count; i++) {
				addResultRewardList(list, m_rewardGoalList[i]);
			}
		}

		return list;
	}

	public void addResultRewardList(List<ResultReward> list, ResultReward reward) {

		// Searches linearly by id. A match gets the count added; otherwise a copy is appended, so
		// the source ResultReward objects are never modified. For example, two drops of id
		// 10000102 with count 1 end as one entry with count 2.
		for (int i = 0; i < list.Count; i++) {
			if (list[i].m_id == reward.m_id) {
				list[i].m_num += reward.m_num;
				return;
			}
		}

		ResultReward newReward = new ResultReward();
		newReward.m_id = reward.m_id;
		newReward.m_num = reward.m_num;
		list.Add(newReward);
	}

	// リザルトパラメータダミーチュートリアルファイナル用
	public void createDummyParamTutorial()
	{
		// Sets fixed tutorial values in place of createData. No JSON is read, m_prExpList stays
		// empty, and only the drop list and box list get entries.
		m_moneyAdd =  1500;
		m_money = 1500;

		m_prExpList = new List<ResultPRExp>();
		m_uexp		=  200;
		m_tdist		=  200;

		m_rewardDropList = new List<ResultReward>();
		ResultReward tmp = null;
		tmp = new ResultReward();
		tmp.m_id = 10000102;
		tmp.m_num  = 1;
		m_rewardDropList.Add(tmp);
		tmp = new ResultReward();
		tmp.m_id = 10000102;
		tmp.m_num  = 1;
		m_rewardDropList.Add(tmp);
		tmp = new ResultReward();
		tmp.m_id = 20000102;
		tmp.m_num  = 1;
		m_rewardDropList.Add(tmp);

		m_rewardList = new List<ResultRewardBox>();
		ResultRewardBox	box					= null;

		//サシェ(通常)追加
		box					= new ResultRewardBox();
		box.m_kind			= ResultRewardBox.KIND.PORTER;
		box.m_porter		= new BoxDataPorter();
		box.m_porter.m_id 	= 10000102;
		// Box ids 11, 12 and 13 are fixed, and the two porters share one master id, matching the
		// repeated drop entry above.
		box.m_porter.m_boxID= 11;
		box.m_porter.m_lv 	= 1;
		box.m_porter.m_mdata= DatabaseManager.getPorter(10000102);
		box.m_porter.m_time = UserInfo.getUnixUtcTimeNow();
		m_rewardList.Add(box);

		//サシェ(通常)追加
		box					= new ResultRewardBox();
		box.m_kind			= ResultRewardBox.KIND.PORTER;
		box.m_porter		= new BoxDataPorter();
		box.m_porter.m_id 	= 10000102;
		box.m_porter.m_boxID= 12;
		box.m_porter.m_lv 	= 1;
		box.m_porter.m_mdata= DatabaseManager.getPorter(10000102);
		box.m_porter.m_time = UserInfo.getUnixUtcTimeNow();
		m_rewardList.Add(box);

		//ドラウプニル(通常)追加
		box					= new ResultRewardBox();
		box.m_kind			= ResultRewardBox.KIND.RIDER;
		box.m_rider		= new BoxDataRider();
		box.m_rider.m_id 	= 20000102;
		box.m_rider.m_boxID= 13;
		box.m_rider.m_lv 	= 1;
		box.m_rider.m_mdata= DatabaseManager.getRider(20000102);
		box.m_rider.m_time = UserInfo.getUnixUtcTimeNow();
		m_rewardList.Add(box);


		// Distance and experience are fixed at 200 instead of coming from GameGlobal.m_retireDist.
		m_runDist = 200;
		m_runExp  = 200; 
	}
}
