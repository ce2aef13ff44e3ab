/*
 * RunResultParamGhost parses the result JSON of a ghost run into one porter/rider pair, some
 * totals and a list of boxed rewards. Those rewards can be passed to BoxManager one at a time.
 * createData must run before addBoxRewardItem or removeRewardItem, since both index m_rewardList.
 * Compared with RunResultParam, it keeps a single pair in flat fields and has no per-source reward
 * lists or bulk add. It also reads helper gacha points from hgp and hpgp. Its fields default to 0
 * rather than -1, so an absent optional key leaves 0 on a fresh object.
 */
using System.Collections.Generic;
//ゴースト用リザルトパラメータ
public class RunResultParamGhost
{
	public int m_sphere_pay;
	public int m_sphere_free;
	public int m_money;

	public ulong m_pbID;	// 左側のサシェのint
	public int m_pblv;		// サシェのLockLV
	public int m_plv;		// サシェのLV
	public int m_pbexp;		// サシェのExp Max
	public int m_pexp;		// サシェのExp 現在値
	public ulong m_rbID;	// 右側のドラウのint
	public int m_rblv;		// ドラウのLockLV
	public int m_rlv;		// ドラウのLV
	public int m_rbexp;		// ドラウのExp Max
	public int m_rexp;		// ドラウのExp 現在値

	public int m_uexp;		// プレイヤー加算経験値
	public int m_tdist;		// トータル距離
	public List<ResultRewardBox> m_rewardList;	// 報酬

	public int m_rank;
	public int m_stamina;
	public int m_staminaMax;
	public int m_friendMax;
	public int m_uablility;
	public int m_newRecord;

	public int m_gacha_npoint;
	public int m_gacha_npoint_add;
	public int m_gacha_ppoint;
	public int m_gacha_ppoint_add;
	public int m_gacha_npoint_helper_add;
	public int m_gacha_ppoint_helper_add;

	//***********************************************************
	//***********************************************************
	public void createData(JSONObject jo)
	{
		JSONObject jsonObj = jo;
		JSONObject tmpObj  = null;

		ResultRewardBox resultReward = null;

		// The pair's keys, plus uexp and tdist, are read without presence checks, so createData
		// expects them in every response. The remaining keys are optional and leave their field
		// untouched when absent.
		m_pbID			 = (ulong)jsonObj.GetField("pbid"	).n;
		m_pblv			 = (int)jsonObj.GetField("p_blv"	).n;
		m_plv			 = (int)jsonObj.GetField("p_lv"		).n;
		m_pbexp			 = (int)jsonObj.GetField("p_bexp"	).n;
		m_pexp			 = (int)jsonObj.GetField("p_exp"	).n;

		m_rbID			 = (ulong)jsonObj.GetField("rbid"	).n;
		m_rblv			 = (int)jsonObj.GetField("r_blv"	).n;
		m_rlv			 = (int)jsonObj.GetField("r_lv"		).n;
		m_rbexp			 = (int)jsonObj.GetField("r_bexp"	).n;
		m_rexp			 = (int)jsonObj.GetField("r_exp"	).n;

		m_uexp			 = (int)jsonObj.GetField("uexp"		).n;
		m_tdist			 = (int)jsonObj.GetField("tdist"	).n;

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

		// 通常ガチャポイント
		tmpObj = jsonObj.GetField("addgachap");
		if (tmpObj != null) {
			m_gacha_npoint_add = (int)tmpObj.n;
		}
		tmpObj = jsonObj.GetField("gachap");
		if (tmpObj != null) {
			m_gacha_npoint = (int)tmpObj.n;
		}
		// 有料ガチャポイント
		tmpObj = jsonObj.GetField("addpgachap");
		if (tmpObj != null) {
			m_gacha_ppoint_add = (int)tmpObj.n;
		}
		tmpObj = jsonObj.GetField("pgachap");
		if (tmpObj != null) {
			m_gacha_ppoint = (int)tmpObj.n;
		}
		// ヘルパー通常ガチャポイント
		tmpObj = jsonObj.GetField("hgp");
		if (tmpObj != null) {
			m_gacha_npoint_helper_add = (int)tmpObj.n;
		}
		// ヘルパー有料ガチャポイント
		tmpObj = jsonObj.GetField("hpgp");
		if (tmpObj != null) {
			m_gacha_ppoint_helper_add = (int)tmpObj.n;
		}

		// 初クリ報酬
		JSONObject fscObj = jsonObj.GetField("firstclear");
		if (fscObj != null) {
		}

		// m_rewardList is rebuilt on each call, so it is non-null afterwards even without
		// getitems.
		m_rewardList = new List<ResultRewardBox>();
		// getitems
		JSONObject getItemsObj = jsonObj.GetField("getitems");
		if (getItemsObj != null) {
			int		count  = getItemsObj.Count;
			int		tmpNum = 0;
			int		target = 0;
			for( int i = 0; i < count; ++i ) {
				tmpNum   = (int)getItemsObj[i].GetField("iid").n;
				// The id-to-kind rule matches RunResultParam: the quotient of iid / 10000000 picks
				// porter (1), rider (2), normal item (4 to 6) or special item (anything else). For
				// example, 40000001 / 10000000 = 4 gives a normal item.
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
					// Master data comes from DatabaseManager by the full id, the same value stored
					// in m_id.
					resultReward.m_porter.m_mdata 		 = DatabaseManager.getPorter(tmpNum);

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

					m_rewardList.Add(resultReward);
				}
				else if ((target == 4) || (target == 5) || (target == 6)) {
					// ItemNormal
					resultReward			 = new ResultRewardBox();
					resultReward.m_type		 = 1;
					resultReward.m_kind		 = ResultRewardBox.KIND.ITEM_NORMAL;
					resultReward.m_item		 = new BoxDataItem();
					resultReward.m_item.m_id     = tmpNum;
					resultReward.m_item.m_boxID  = (ulong)getItemsObj[i].GetField("ib_id").n;
					resultReward.m_item.m_tou    = (int)getItemsObj[i].GetField("tou").n;
					resultReward.m_item.m_mdata  = DatabaseManager.getItem(tmpNum);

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
	}

	//***********************************************************
	// 報酬キャラを一体リストに追加する
    // 引数		num	:	追加するキャラを選択
    // 戻り値		対象が無ければfalse
    //***********************************************************
	public bool   addBoxRewardItem( int num = 0) {
		// Passes only the entry at num to BoxManager and leaves it in the list. Returns false when
		// num is at or past Count. ETC entries go nowhere but still return true.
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

		// Removes the entry at num and shifts later ones down one index. Returns false instead
		// when num is at or past Count.
		if (m_rewardList.Count <= num) {
			return false;
		}

		m_rewardList.RemoveAt(num);

		return true;
	}
}
