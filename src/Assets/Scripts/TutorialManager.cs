/*
 * Keeps static tutorial state and swaps the player's real data for scripted data while the
 * tutorial runs. setupDummyData snapshots box lists, team organisation and UserInfo values into a
 * TutorialKeepData, then installs a minimal starter set. restoreMainData writes the snapshot back,
 * and finish calls it before marking the main tutorial done locally and on the server.
 * getRunResultParam and getPowerUpResult return fixed results whose numbers line up with the id 1
 * and id 2 dummy states, so screens can show a consistent outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager{

	/// <summary>
	/// Progress value saved in TutorialMain and sent to the server once the main tutorial ends;
	/// SEQ_DATA.FINISH aliases it.
	/// </summary>
	public	const	int		MAIN_FINISH_FLAG			= 4;

	// チュートリアルの進行フラグ (UserInfo.TUTORIAL)
	public class SEQ_DATA{
		public const int TUTORIAL_1_ON = 0;
		public const int FINISH = MAIN_FINISH_FLAG;
	}

	public static bool checkWaitRunFlag(){

		return m_waitRunFlag;
	}

	/// <summary>
	/// finish resets this to false; checkWaitRunFlag reads it.
	/// </summary>
	public	static	bool		m_waitRunFlag		= false;

	/// <summary>
	/// True from startMain until finish; read through checkExecMain.
	/// </summary>
	public	static	bool				m_mainFlag		= false;
	public	static	bool		checkExecMain(){
		return	m_mainFlag;
	}

	/// <summary>
	/// Guards both setup and restore, so a second setupDummyData call cannot overwrite the saved
	/// snapshot with dummy values.
	/// </summary>
	public	static	bool		m_useDummuDataFlag	= false;
	public	static	TutorialKeepData	m_keepData		= null;

	//テスト実行用にダミーデータを作る
	public static void setupDummyData(int id = 0){

		if(m_useDummuDataFlag == true){ return; }

		m_useDummuDataFlag = true;
		m_keepData = new TutorialKeepData();
		// The snapshot holds references to the current lists. The lines below assign new lists
		// rather than clearing these, so the originals stay as they were until restore.
		m_keepData.m_porter = BoxManager.m_porter;
		m_keepData.m_rider =  BoxManager.m_rider;
		m_keepData.m_item = BoxManager.m_item;
		m_keepData.m_itemSp = BoxManager.m_itemSp;

		m_keepData.m_useTeam = 	UserInfo.TEAM_USE;
		m_keepData.m_orgTeam =	OrganaizationManager.m_orgTeam;
		m_keepData.m_orgKeepTeam = OrganaizationManager.m_orgKeepTeam;

		m_keepData.m_rank = UserInfo.RANK;
		m_keepData.m_exp = UserInfo.EXP;
		m_keepData.m_stamina = UserInfo.STAMINA_NOW;
		m_keepData.m_staminaMax = UserInfo.STAMINA_MAX;
		m_keepData.m_money = UserInfo.MONEY;
		m_keepData.m_sphere_free = UserInfo.SPHERE_FREE;
		m_keepData.m_sphere_pay = UserInfo.SPHERE_PAY;
		m_keepData.m_crystal = UserInfo.CRYSTAL;
		m_keepData.m_gacha_point = UserInfo.GACHA_POINT;
		m_keepData.m_gacha_point_pair = UserInfo.GACHA_POINT_PAIR;


		BoxManager.m_porter = new List<BoxDataPorter>();
		BoxManager.m_rider = new List<BoxDataRider>();
		BoxManager.m_item = new List<BoxDataItem>();
		BoxManager.m_itemSp = new List<BoxDataItemSp>();

		BoxManager.m_porter.Add(DatabaseManager.getDummyPorter(10000001));
		BoxManager.m_rider.Add(DatabaseManager.getDummyRider(20000001));
		BoxManager.m_porter[0].m_boxID = 1;
		BoxManager.m_rider[0].m_boxID = 1;

		UserInfo.TEAM_USE = 1;
		// Each of the ten teams gets its first pair pointed at porter box 1 and rider box 1, the
		// only boxes that exist at this point. After init, m_orgTeam must hold at least ten teams
		// with at least one pair each.
		OrganaizationManager.init();
		for(int i = 0; i < 10; i++){
			for(int j = 0; j < 1; j++){
				OrganaizationManager.m_orgTeam[i].m_orgPair[j].m_pBoxNum = 1;
				OrganaizationManager.m_orgTeam[i].m_orgPair[j].m_rBoxNum = 1;
			}
		}


		UserInfo.RANK = 1;
		UserInfo.EXP = 0;
		UserInfo.STAMINA_NOW = 20;
		UserInfo.STAMINA_MAX = 20;
		UserInfo.MONEY = 0;

		UserInfo.SPHERE_FREE = 0;
		UserInfo.SPHERE_PAY = 0;
		UserInfo.CRYSTAL = 0;
		UserInfo.GACHA_POINT = 0;
		UserInfo.GACHA_POINT_PAIR = 0;

		MapData.setStageDataTutorial();

		// id 1 adds the two porters and one rider that getRunResultParam reports as drops. It also
		// sets EXP 200, money 2000, and the first pair to level 3 with 50 experience, matching
		// that result.
		if(id == 1){
			BoxManager.m_porter.Add(DatabaseManager.getDummyPorter(10000102));
			BoxManager.m_porter.Add(DatabaseManager.getDummyPorter(10000102));
			BoxManager.m_rider.Add(DatabaseManager.getDummyRider(20000102));
			BoxManager.m_porter[1].m_boxID = 2;
			BoxManager.m_porter[2].m_boxID = 3;
			BoxManager.m_rider[1].m_boxID = 2;

			UserInfo.EXP = 200;
			UserInfo.MONEY = 2000;

			BoxManager.m_porter[0].m_lv = 3;
			BoxManager.m_porter[0].m_exp = 50;
			BoxManager.m_rider[0].m_lv = 3;
			BoxManager.m_rider[0].m_exp = 50;
		}
		else if(id == 2){
			// id 2 adds one extra porter and rider, leaves money at 200 and puts the first porter
			// at level 14 with 650 experience, matching what getPowerUpResult reports.
			BoxManager.m_porter.Add(DatabaseManager.getDummyPorter(10000102));
			BoxManager.m_rider.Add(DatabaseManager.getDummyRider(20000102));
			BoxManager.m_porter[1].m_boxID = 2;
			BoxManager.m_rider[1].m_boxID = 2;

			UserInfo.EXP = 200;
			UserInfo.MONEY = 200;

			BoxManager.m_porter[0].m_lv = 14;
			BoxManager.m_porter[0].m_exp = 650;
			BoxManager.m_rider[0].m_lv = 3;
			BoxManager.m_rider[0].m_exp = 50;

		}



	}

	//保持していたユーザーデータを戻す
	public static void restoreMainData(){

		if(m_useDummuDataFlag == false){ return; }

		// The flag is cleared before the null check, so dummy mode ends even when no snapshot
		// exists.
		m_useDummuDataFlag = false;

		if(m_keepData == null){ return; }


		BoxManager.m_porter = m_keepData.m_porter;
		BoxManager.m_rider = m_keepData.m_rider;
		BoxManager.m_item = m_keepData.m_item;
		BoxManager.m_itemSp = m_keepData.m_itemSp;

		UserInfo.TEAM_USE = 	m_keepData.m_useTeam;
		OrganaizationManager.m_orgTeam = 	m_keepData.m_orgTeam;
		OrganaizationManager.m_orgKeepTeam = m_keepData.m_orgKeepTeam;
		
		UserInfo.RANK = m_keepData.m_rank;
		UserInfo.EXP = m_keepData.m_exp;
		UserInfo.STAMINA_NOW = m_keepData.m_stamina;
		UserInfo.STAMINA_MAX = m_keepData.m_staminaMax;
		UserInfo.MONEY = m_keepData.m_money;
		UserInfo.SPHERE_FREE = m_keepData.m_sphere_free;
		UserInfo.SPHERE_PAY = m_keepData.m_sphere_pay;
		UserInfo.CRYSTAL = m_keepData.m_crystal;
		UserInfo.GACHA_POINT = m_keepData.m_gacha_point;
		UserInfo.GACHA_POINT_PAIR = m_keepData.m_gacha_point_pair;
		
		// Dropping the snapshot lets a later setupDummyData take a fresh one.
		m_keepData = null;
	}

	public static void startMain(){

		// Set before the scene event is queued, so checkExecMain already reports true when it
		// fires.
		m_mainFlag = true;

		//最初にシーンにTutorialが呼ばれるときに
		//起動してもらうようにしておく
		SceneManager.eventStartTutorial(PATH_SCRIPT.TUTORIAL(1));
	}

	public static	void	finish(){

		// Real data is back in place before the finish event fires, so listeners see the player's
		// own data.
		restoreMainData();

		//チュートリアルの終了を知らせる
		SceneManager.eventFinishTutorial();

		m_mainFlag = false;
		m_waitRunFlag = false;

		// Saved locally before the request is queued, so the local record does not depend on the
		// request's outcome.
		LocalSaveData.SAVE_DATA_USER.TutorialMain = MAIN_FINISH_FLAG;
		LocalSaveData.save_user();
		comSetTutorial(MAIN_FINISH_FLAG);
	}

	//インサートメインチュートリアルの状態を送る
	public	static	void 	comSetTutorial(int	flag)
	{
		// The request is only queued on StWWWManager; UserInfo.TUTORIAL is updated right away
		// without waiting for a reply.
		StWWW apiStr = null;
		apiStr = new StWWW();
		apiStr.addFieldTUID();
		apiStr.setApiUrl("setTutorialFlag.php");
		apiStr.addField("tf",flag.ToString());
		apiStr.m_errorContinue = true;
		StWWWManager.add(apiStr);
		UserInfo.TUTORIAL = flag;
	}

	public static	RunResultParam		getRunResultParam(){
		// Fixed result: 2000 money, one pair going from level 1 to 3 with 50 experience each, 200
		// user experience and distance, and three drops.
		RunResultParam	ret = new RunResultParam();
		
		ret.m_moneyAdd = 2000;
		ret.m_money = 2000;
		
		ret.m_prExpList = new List<ResultPRExp>();
		
		ResultPRExp		rpr = null;
		
		rpr = new ResultPRExp();
		rpr.m_pbID = 1;
		rpr.m_pblv = 1;
		rpr.m_plv = 3;
		rpr.m_pbexp = 0;
		rpr.m_pexp = 50;
		
		rpr.m_rbID = 1;
		rpr.m_rblv = 1;
		rpr.m_rlv = 3;
		rpr.m_rbexp = 0;
		rpr.m_rexp = 50;
		
		ret.m_prExpList.Add(rpr);
		
		ret.m_uexp = 200;
		
		ret.m_tdist = 200;
		
		ret.m_rewardDropList = new List<ResultReward>();
		
		ResultReward	rr = null;
		
		rr = new ResultReward();
		rr.m_id = 10000102;
		rr.m_num = 1;
		ret.m_rewardDropList.Add(rr);
		
		rr = new ResultReward();
		rr.m_id = 10000102;
		rr.m_num = 1;
		ret.m_rewardDropList.Add(rr);
		
		rr = new ResultReward();
		rr.m_id = 20000102;
		rr.m_num = 1;
		ret.m_rewardDropList.Add(rr);
		
		ret.m_rewardList = new List<ResultRewardBox>();
		
		ResultRewardBox	rrb = null;
		
		// The same drops also appear as box entries with box IDs 11, 12 and 13, each at level 1
		// and stamped with the current UTC Unix time.
		rrb = new ResultRewardBox();
		rrb.m_kind = ResultRewardBox.KIND.PORTER;
		rrb.m_porter = new BoxDataPorter();
		rrb.m_porter.m_id = 10000102;
		rrb.m_porter.m_boxID = 11;
		rrb.m_porter.m_lv = 1;
		rrb.m_porter.m_mdata = DatabaseManager.getPorter(10000102);
		rrb.m_porter.m_time = UserInfo.getUnixUtcTimeNow();
		
		ret.m_rewardList.Add(rrb);
		
		rrb = new ResultRewardBox();
		rrb.m_kind = ResultRewardBox.KIND.PORTER;
		rrb.m_porter = new BoxDataPorter();
		rrb.m_porter.m_id = 10000102;
		rrb.m_porter.m_boxID = 12;
		rrb.m_porter.m_lv = 1;
		rrb.m_porter.m_mdata = DatabaseManager.getPorter(10000102);
		rrb.m_porter.m_time = UserInfo.getUnixUtcTimeNow();
		
		ret.m_rewardList.Add(rrb);
		
		rrb = new ResultRewardBox();
		rrb.m_kind = ResultRewardBox.KIND.RIDER;
		rrb.m_rider = new BoxDataRider();
		rrb.m_rider.m_id = 20000102;
		rrb.m_rider.m_boxID = 13;
		rrb.m_rider.m_lv = 1;
		rrb.m_rider.m_mdata = DatabaseManager.getRider(20000102);
		rrb.m_rider.m_time = UserInfo.getUnixUtcTimeNow();
		ret.m_rewardList.Add(rrb);
		

		ret.m_runDist = 200;
		ret.m_runExp = 200;
		
		return ret;	
	}


	public static	PowerUpResult getPowerUpResult(){
		
		PowerUpResult	ret = null;
		
		ret = new PowerUpResult();
		
		ret.m_id = 10000001;
		// The name comes from porter master data for id 10000001, the same porter the dummy data
		// starts with.
		ret.m_name = DatabaseManager.getPorter((int)ret.m_id).m_name;
		
		ret.m_success = (int)SuccessUpData.ResultSituation.NORMAL;

		// Before and after values: money 2000 to 200 (1800 spent), level 3 to 14, experience 50 to
		// 650.
		ret.m_bGold = 2000;
		ret.m_Gold = 200;

		ret.m_bLevel = 3;
		ret.m_Level = 14;
		
		ret.m_bExp = 50;
		ret.m_Exp = 650;

		// Side effect: UserInfo.MONEY is set to the after-value, so callers see the reduced money
		// immediately.
		UserInfo.MONEY = ret.m_Gold;

		return	ret;
	}
}
