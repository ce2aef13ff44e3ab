/*
 * Runs the ranking screen as a per-frame state machine: exec calls one phase method chosen by
 * m_phase, and that method moves its own int sub-step counter forward and passes control on by
 * setting m_phase. Startup fetches stage data and reward counts from the server. It then shows a
 * mode panel (daily or period), a ghost stage list, and finally a ranking panel for the chosen
 * stage. Each refresh or receive on the ranking panel goes through a COM_ phase that posts an
 * StWWW request, polls it every frame until COMPLETE, parses the JSON into fields such as
 * m_rankingData and m_periodRankingRewardData, and sets m_phase back to RANKING. When
 * checkUpdataRanking sees a day change or a passed period deadline, it sends control to
 * RELOAD_SCENE, which builds the scene again.
 */
using System.Collections.Generic;

public class RankingStageSelectScene : GameSceneBase
{
	//タスクマネージャ
	private TaskManager m_taskMan;

	//フェーズ
	private PHASE m_phase;

	/// <summary>
	/// Top-level phases. exec casts m_phase to int and switches on it, with one case for each of
	/// START through RELOAD_SCENE and for the COM_ phases that fetch or receive ranking data.
	/// </summary>
	public enum PHASE
	{
		START = 0,
		MODE,
		SELECT_G,
		RANKING,

		RELOAD_SCENE,

		BUY_SPHERE, //スフィア購入

		COM_STAGEDATA, //エリアステージ情報取得通信
		COM_RANKING_REWARD_NUM, //ランキング報酬数取得通信
		COM_GET_DAILY_RANKING, //デイリーランキング取得通信
		COM_GET_DAILY_RANKING_REWARD, //デイリーランキング報酬一覧通信
		COM_RECEIVE_DAILY_RANKING_REWARD, //デイリーランキング報酬受取通信
		COM_GET_PERIOD_RANKING, //期間ランキング取得通信
		COM_GET_PERIOD_RANKING_REWARD, //期間ランキング報酬一覧通信
		COM_RECEIVE_PERIOD_RANKING_REWARD, //期間ランキング報酬受取通信
		MAX,
	}
	/// <summary>
	/// Each phase has its own sub-step counter. Values such as 10, 20, 100 and 300 start separate
	/// branches inside the same phase rather than continuing a count. Most counters return to 0
	/// when their phase hands control back, so the next entry starts at the first step.
	/// </summary>
	private int m_phaseStart;
	private int m_phaseMode;
	private int m_phaseSelectG;
	private int m_phaseRanking;
	private int m_phaseReloadScene;
	/// <summary>
	/// Holds the phase that shiftBuySphere saved before it switched to BUY_SPHERE.
	/// </summary>
	private PHASE m_phaseReturnBuySpere;
	private int m_phaseBuySphere;
	private int m_phaseComStageData;
	private int m_phaseComGetDailyRanking;
	private int m_phaseComGetDailyRankingReward;
	private int m_phaseComReceiveDailyRankingReward;
	private int m_phaseComGetPeriodRanking;
	private int m_phaseComGetPeriodRankingReward;
	private int m_phaseComGetReceivePeriodRankingReward;

	/// <summary>
	/// RANKING step 11 sets this from the ranking panel's selected record button. The period
	/// ranking request sends it as mode and the period reward requests send it as kind; the period
	/// receive also uses it to pick a slot in the reward map.
	/// </summary>
	private int m_recordMode; //最速記録 / 1位獲得回数
	/// <summary>
	/// Set to 0 when a stage is chosen, and passed with m_rewardModeFlag to the ranking panel's
	/// updataButton.
	/// </summary>
	private int m_dailyYesterday; //ランキング0：今日 1：昨日
	/// <summary>
	/// RANKING step 11 uses this to choose between the ranking request and the reward-list request,
	/// and step 12 uses it to choose between setupRanking and setupReward for the panel.
	/// </summary>
	private int m_rewardModeFlag; //0：ランキング 1：報酬

	/// <summary>
	/// Icon ID touched on the ranking panel. A positive value opens a detail scene at RANKING step
	/// 100, where the leading digit (id / 10000000) chooses the lookup.
	/// </summary>
	private int m_detailID;

	/// <summary>
	/// Day of the month captured in init. checkUpdataRanking compares it with the current day, so
	/// crossing into a new day forces a reload.
	/// </summary>
	private int m_sceneInDay;
	/// <summary>
	/// Remains 0 when no period ranking stage is open, or when the current time is at or past that
	/// stage's finish date. setupPeriodRanking is the only place that sets 1 or 2.
	/// </summary>
	private int m_periodOpenFlag; //0: viewなし 1: viewアリ 2: 集計中
	/// <summary>
	/// Unix UTC close time of the open period ranking. checkUpdataRanking compares against it while
	/// m_periodOpenFlag is 1.
	/// </summary>
	private long m_periodFinishTime;
	/// <summary>
	/// Unix UTC finish time, used while m_periodOpenFlag is 2, which is the window between close
	/// and finish.
	/// </summary>
	private long m_periodOverTime;

	/// <summary>
	/// Area record of the chosen stage. Its m_stage array holds three stages at indexes 0, 1 and 2,
	/// which the ショート, ミドル and ロング buttons switch between.
	/// </summary>
	private StageDataG m_stageSelectAreaData;
	/// <summary>
	/// The single stage currently chosen. Every ranking request sends its m_stageID as stid, so it
	/// must be set before any COM_ phase other than COM_STAGEDATA runs.
	/// </summary>
	private StageDataGSingle m_stageSelectData;
	/// <summary>
	/// Filled by the daily or period ranking request, and cleared at RANKING step 11 before each
	/// fetch. Step 12 passes it to the panel.
	/// </summary>
	private RankingData m_rankingData;
	/// <summary>
	/// Reward tiers from getDRReward. Every reward-list fetch replaces this list.
	/// </summary>
	private List<RankingRewardData> m_dailyRankingRewardData;
	/// <summary>
	/// Reward tiers from getPRReward. Each entry's m_rank_b is set from the rank of the entry after
	/// it.
	/// </summary>
	private List<RankingRewardData> m_periodRankingRewardData;

	//オブジェクト
	private StageSelectGhostObj m_ssgObj;
	/// <summary>
	/// The mode choice panel. It is created at START or when returning from SELECT_G, and killed
	/// when a category is picked.
	/// </summary>
	private RankingModeObj m_rankingModeObj;
	/// <summary>
	/// The ranking list panel, built at SELECT_G step 10. RANKING reads its touched icon, selected
	/// record button, reward ID list and touched ranker.
	/// </summary>
	private RankingObj m_rankingObj;
	/// <summary>
	/// Stage header above the ranking list. It holds the stage buttons, the category display and
	/// the reward limit state.
	/// </summary>
	private RankingTopObj m_rankingTopObj;
	private SSelectPlayLimitObj m_ssPlayLimitObj;
	/// <summary>
	/// Only one exists at a time, because openCWindowOK closes and kills any existing window before
	/// it creates a new one.
	/// </summary>
	private CommonWindowObj m_cwindowObj; //共通ウィンドウ

	/// <summary>
	/// Kept so that every panel change can set the page title.
	/// </summary>
	private TopBarObj m_topBarObj;
	/// <summary>
	/// Shown at RANKING step 30 when ReceiveOrderInfo reports a box overflow, and killed once it
	/// reports finish.
	/// </summary>
	private BoxOverWindowObj m_boxOverWindowObj;

	//報酬関係
	private ReceiveOrderInfo m_recieveInfo;
	/// <summary>
	/// Confirmation window opened at RANKING step 21 before a receive when checkOverItem returns
	/// true.
	/// </summary>
	private ReceiveBoxConfirmWindowObj m_confirmWindowObj;

	//サーバー関係
	private StWWW m_stWWW;

	//--------------------------------
	// 共通系
	//--------------------------------
	public override void init()
	{
		//BGM再生
		StSound.playBgm(2, true);

		SceneManager.setFade(0f, 0f, 0f, 1f);
		// Both managers are initialised before any panel below registers buttons or scrolls.
		ButtonManager.init();
		ScrollManager.init();

		// Every panel in this scene is added to this task manager. exec runs it and draw draws it
		// every frame, and exit releases it.
		m_taskMan = new TaskManager(6, 6);

		//------------------------------
		//配置オブジェクト
		//------------------------------
		//背景
		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0f, 0f, 50f);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		//共通部分
		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle(61);
		m_taskMan.addTail(topBarObj, 2, 2);
		m_topBarObj = topBarObj;

		// The side menu controller created here is deleted in exit.
		MenuSideController.create(null);
		MenuSideDummyObj sideDummyObj = null;
		sideDummyObj = new MenuSideDummyObj();
		sideDummyObj.setup();
		m_taskMan.addTail(sideDummyObj, 2, 2);

		// Captured once at scene start. Because RELOAD_SCENE builds a new scene instance, each
		// reload takes a fresh value.
		m_sceneInDay = UserInfo.getNowDateTimeCS().Day;
	}

	public override void exec()
	{
		GameMain.ortho();

		// Only one phase method runs per frame. After it, every task runs, whatever the phase.
		switch ((int)m_phase)
		{
			case (int)PHASE.START:
				phaseStart(); break;
			case (int)PHASE.MODE:
				phaseMode(); break;
			case (int)PHASE.SELECT_G:
				phaseSelectG(); break;
			case (int)PHASE.RANKING:
				phaseRanking(); break;
			case (int)PHASE.RELOAD_SCENE:
				phaseReloadScene(); break;
			
			case (int)PHASE.COM_STAGEDATA:
				phaseComStageData(); break;
			case (int)PHASE.COM_GET_DAILY_RANKING:
				phaseComGetDailyRanking(); break;
			case (int)PHASE.COM_GET_DAILY_RANKING_REWARD:
				phaseComGetDailyRankingReward(); break;
			case (int)PHASE.COM_RECEIVE_DAILY_RANKING_REWARD:
				phaseComReceiveDailyRankingReward(); break;
			case (int)PHASE.COM_GET_PERIOD_RANKING:
				phaseComGetPeriodRanking(); break;
			case (int)PHASE.COM_GET_PERIOD_RANKING_REWARD:
				phaseComGetPeriodRankingReward(); break;
			case (int)PHASE.COM_RECEIVE_PERIOD_RANKING_REWARD:
				phaseComReceivePeriodRankingReward(); break;
		}

		m_taskMan.execTask();
	}

	public override void draw()
	{
		// Culling and depth testing are switched off before the tasks draw. Tasks marked by kill()
		// are then removed after drawing, once per frame.
		StRenderer.setCullingFlag(false);
		StRenderer.setDepthFlag(false);
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		// Releases the task manager and global resources, removes the side menu, and calls
		// resetShiftSS on RankingSceneManager.
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();
		RankingSceneManager.resetShiftSS();
	}

	public override void applicationPause()
	{
	}

	public override void applicationResume()
	{
	}

	/// <summary>
	/// Classifies the open period ranking stage by the current Unix UTC time. Before
	/// m_close_date_ranking the flag is 1 and the close time is kept; before m_finish_date_ranking
	/// the flag is 2 and the finish time is kept. Otherwise the flag is left unchanged. Example
	/// with close 1000 and finish 2000: now 500 gives 1, now 1500 gives 2, and now 2500 leaves the
	/// flag at its default of 0.
	/// </summary>
	public void setupPeriodRanking()
	{
		StageDataG sdg = DatabaseManager.getOpnePeriodRankingStage();
		long unixUTC = UserInfo.getUnixUtcTimeNowCS();
		if (sdg != null)
		{
			if (unixUTC < sdg.m_close_date_ranking)
			{
				m_periodOpenFlag = 1;
				m_periodFinishTime = sdg.m_close_date_ranking;
			}
			else if (unixUTC < sdg.m_finish_date_ranking)
			{
				m_periodOpenFlag = 2;
				m_periodOverTime = sdg.m_finish_date_ranking;
			}
		}
	}

	/// <summary>
	/// Called at the top of the idle step of MODE, SELECT_G and RANKING. It returns true after
	/// switching to RELOAD_SCENE and putting input to sleep if the day of the month has changed or
	/// the saved period deadline has passed. Callers break immediately on true, so no button is
	/// handled in that frame. The deadline tests use &gt;, so the deadline second itself still
	/// counts as open.
	/// </summary>
	public bool checkUpdataRanking()
	{
		int nowDay = UserInfo.getNowDateTimeCS().Day;
		if (m_sceneInDay != nowDay)
		{
			m_phase = PHASE.RELOAD_SCENE;
			buttonScrollSleep(true);
			return true;
		}

		if (m_periodOpenFlag == 1)
		{
			long unixUTC = UserInfo.getUnixUtcTimeNowCS();
			if (unixUTC > m_periodFinishTime)
			{
				m_phase = PHASE.RELOAD_SCENE;
				buttonScrollSleep(true);
				return true;
			}
		}
		else if (m_periodOpenFlag == 2)
		{
			long unixUTC = UserInfo.getUnixUtcTimeNowCS();
			if (unixUTC > m_periodOverTime)
			{
				m_phase = PHASE.RELOAD_SCENE;
				buttonScrollSleep(true);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Type 0 starts RELOAD_SCENE at step 0, which shows an update notice and builds this scene
	/// again. Any other type jumps to step 10, which fades out to MenuHomeScene. The startup fetch
	/// passes 1 on a server error; every other COM_ phase passes 0.
	/// </summary>
	public void shiftSceneReload(int type = 0)
	{
		if (type == 0) {
			m_phaseReloadScene = 0;
		} else {
			m_phaseReloadScene = 10;
		}
		m_phase = PHASE.RELOAD_SCENE;
	}

	/// <summary>
	/// Builds a ghost stage list panel in MODE.GAME. The phase methods build theirs in
	/// MODE.RANKING.
	/// </summary>
	public void createObjct()
	{
		List<StageDataG> sdLists = DatabaseManager.getStageDataG();

		//ゴーストステージ一覧パネル
		m_ssgObj = new StageSelectGhostObj();
		m_ssgObj.setup(StageSelectSingleObj.MODE.GAME);
		m_taskMan.addTail(m_ssgObj, 1, 1);
	}

	//共通ウィンドウOK
	public void openCWindowOK(string text)
	{
		// Input is put to sleep, the current buttons and scrolls are saved under the KEEP_SS list,
		// and the managers are reset, so only the new window's buttons respond. closeCWindow
		// restores the same list.
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("KEEP_SS");
		ButtonManager.reset();

		ScrollManager.sleepAll(true);
		ScrollManager.keepList("KEEP_SS");
		ScrollManager.reset();

		//すでに共通ウィンドウOKがある場合
		if (m_cwindowObj != null)
		{
			m_cwindowObj.close();
			m_cwindowObj.kill();
			m_cwindowObj = null;
		}

		m_cwindowObj = new CommonWindowObj();
		m_cwindowObj.setTransXYZ(0f, 0f, -1f);
		m_taskMan.addTail(m_cwindowObj, 1, 1);
		// The callback is null; the caller polls the 基本OK key itself, as SELECT_G step 101 does.
		m_cwindowObj.openOK(text, null);
	}

	public void closeCWindow()
	{
		// Undoes openCWindowOK in order: the saved list is restored, sleep is lifted, and then the
		// saved list is deleted.
		ButtonManager.restoreList("KEEP_SS", false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList("KEEP_SS");
		ScrollManager.restoreList("KEEP_SS");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("KEEP_SS");

		if (m_cwindowObj != null)
		{
			m_cwindowObj.close();
			m_cwindowObj.kill();
			m_cwindowObj = null;
		}
	}

	public bool checkExistTmx(int id)
	{
		// The map path is the stage ID zero-padded to six digits; for example, 42 gives
		// MapData/000042.bytes. RANKING step 200 does not start a race when this returns false.
		string path = string.Format("MapData/{0:000000}.bytes", id);
		return FilePackerManager.checkExist(path);
	}

	/// <summary>
	/// Finds the chosen stage's slot in its area by reference comparison with m_stage[0..2].
	/// Returns 0 when either field is null or no slot matches, so a result of 0 does not prove slot
	/// 0 matched.
	/// </summary>
	public int getSelectStageIndexSML()
	{
		if (m_stageSelectAreaData == null || m_stageSelectData == null)
		{
			return 0;
		}

		if (m_stageSelectAreaData.m_stage[0] == m_stageSelectData)
		{
			return 0;
		}	
		else if (m_stageSelectAreaData.m_stage[1] == m_stageSelectData)
		{
			return 1;
		}
		else if (m_stageSelectAreaData.m_stage[2] == m_stageSelectData)
		{
			return 2;
		}

		return 0;
	}

	/// <summary>
	/// Returns the sibling stage at idx inside the chosen area, or null while no area or stage is
	/// chosen. Callers in this file pass only 0, 1 or 2.
	/// </summary>
	public StageDataGSingle getSelectStageDataSML(int idx)
	{
		if (m_stageSelectAreaData == null || m_stageSelectData == null)
		{
			return null;
		}

		return m_stageSelectAreaData.m_stage[idx];
	}

	/// <summary>
	/// Scans every area for an ID equal to the area's own m_id, which maps to its first stage, or
	/// to one of its three stage IDs. The first area that matches decides the result, and null
	/// means no match.
	/// </summary>
	public StageDataGSingle getSelectStageData(int id)
	{
		List<StageDataG> sdLists = DatabaseManager.getStageDataG();
		for (int i = 0; i < sdLists.Count; i++)
		{
			if (sdLists[i].m_id == id)
			{
				return sdLists[i].m_stage[0];
			}
			else if (sdLists[i].m_stage[0].m_stageID == id)
			{
				return sdLists[i].m_stage[0];
			}
			else if (sdLists[i].m_stage[1].m_stageID == id)
			{
				return sdLists[i].m_stage[1];
			}
			else if (sdLists[i].m_stage[2].m_stageID == id)
			{
				return sdLists[i].m_stage[2];
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same matching as getSelectStageData but returns the whole area. phaseStart calls
	/// both with the same ID, so the area and the stage come from the same match.
	/// </summary>
	public StageDataG getSelectStageAreaData(int id)
	{
		List<StageDataG> sdLists = DatabaseManager.getStageDataG();
		for (int i = 0; i < sdLists.Count; i++)
		{
			if (sdLists[i].m_id == id ||
				sdLists[i].m_stage[0].m_stageID == id ||
				sdLists[i].m_stage[1].m_stageID == id ||
				sdLists[i].m_stage[2].m_stageID == id)
			{
				return sdLists[i];
			}
		}
		return null;
	}

	/// <summary>
	/// true puts every button and scroll to sleep and false wakes them. Phases sleep input around
	/// fades, requests and windows so that no button fires during a transition.
	/// </summary>
	public void buttonScrollSleep(bool flag)
	{
		ButtonManager.sleepAll(flag);
		ScrollManager.sleepAll(flag);
	}

	public void shiftBuySphere()
	{
		m_phaseReturnBuySpere = m_phase;
		m_phase = PHASE.BUY_SPHERE;
	}

	/// <summary>
	/// Applies a reward-receive response. Each getitems entry is classified by iid / 10000000 and
	/// added to the matching box, then every currency field present replaces the stored UserInfo
	/// value. For example, iid 20000015 gives 2 and becomes a BoxDataRider whose box ID comes from
	/// rb_id. Any category other than 1, 2 or 3 is stored as a plain item using ib_id and tou.
	/// </summary>
	public void receiveRankingReward(JSONObject json)
	{
		BoxDataPorter dataP = null;
		BoxDataRider dataR = null;
		BoxDataItem dataI = null;
		BoxDataItemSp dataIS = null;

		//アイテム確認(BOXデータ追加)
		int iid = 0;
		// When getitems is absent the boxes stay unchanged, but the currencies below are still
		// updated.
		JSONObject jsonItems = json.GetField("getitems");
		if (jsonItems != null)
		{
			for (int i = 0; i < jsonItems.Count; i++)
			{
				iid = (int)jsonItems[i].GetField("iid").n / 10000000;
				if (iid == 1)
				{
					dataP = new BoxDataPorter();
					dataP.m_id = (int)jsonItems[i].GetField("iid").n;
					dataP.m_boxID = (ulong)jsonItems[i].GetField("pb_id").n;
					dataP.m_lv = (int)jsonItems[i].GetField("level").n;
					dataP.m_exp = (int)jsonItems[i].GetField("exp").n;
					dataP.m_itemSlot = (int)jsonItems[i].GetField("item").n;
					dataP.m_ability = (int)jsonItems[i].GetField("ability").n;
					dataP.m_plusSpeed = (int)jsonItems[i].GetField("speedadd").n;
					dataP.m_plusKP = (int)jsonItems[i].GetField("kpadd").n;
					BoxManager.addPorter(dataP);
				}
				else if (iid == 2)
				{
					dataR = new BoxDataRider();
					dataR.m_id = (int)jsonItems[i].GetField("iid").n;
					dataR.m_boxID = (ulong)jsonItems[i].GetField("rb_id").n;
					dataR.m_lv = (int)jsonItems[i].GetField("level").n;
					dataR.m_exp = (int)jsonItems[i].GetField("exp").n;
					dataR.m_itemSlot = (int)jsonItems[i].GetField("item").n;
					dataR.m_ability = (int)jsonItems[i].GetField("ability").n;
					dataR.m_skillLv = (int)jsonItems[i].GetField("skilllv").n;
					dataR.m_plusKP = (int)jsonItems[i].GetField("kpadd").n;
					BoxManager.addRider(dataR);
				}
				else if (iid == 3) {
					dataIS = new BoxDataItemSp();
					dataIS.m_id = (int)jsonItems[i].GetField("iid").n;
					// Each special-item entry counts as exactly one, and no box ID is read for it.
					dataIS.m_num = 1;
					BoxManager.addItemSp(dataIS, true);
				}
				else
				{
					dataI = new BoxDataItem();
					dataI.m_id = (int)jsonItems[i].GetField("iid").n;
					dataI.m_boxID = (ulong)jsonItems[i].GetField("ib_id").n;
					dataI.m_tou = (int)jsonItems[i].GetField("tou").n;
					BoxManager.addItem(dataI);
				}
			}
		}

		//現在のデータから変動があるものは更新
		if (json.GetField("money") != null)
		{
			UserInfo.MONEY = (int)json.GetField("money").n;
		}
		if (json.GetField("ticket_g") != null)
		{
			UserInfo.SPHERE_FREE = (int)json.GetField("ticket_g").n;
		}
		if (json.GetField("ticket_p") != null)
		{
			UserInfo.SPHERE_PAY = (int)json.GetField("ticket_p").n;
		}
		if (json.GetField("water") != null)
		{
			UserInfo.WATER = (int)json.GetField("water").n;
		}
		if (json.GetField("gachap") != null)
		{
			UserInfo.GACHA_POINT = (int)json.GetField("gachap").n;
		}
		if (json.GetField("pgachap") != null)
		{
			UserInfo.GACHA_POINT_PAIR = (int)json.GetField("pgachap").n;
		}
	}

	//受取予定のIDリストからBOX OVERが必要かチェック
	public bool checkBoxOverRewardList(List<int> list)
	{
		// Returns true as soon as one listed ID's category (id / 10000000) has a box that
		// BoxManager reports as over: 1 checks porters, 2 checks riders, and 4 to 6 check items.
		// Other categories never trigger. A null or empty list gives false.
		if (list == null)
		{
			return false;
		}
		
		int setType = 0;
		for (int i = 0; i < list.Count; i++)
		{
			setType = list[i] / 10000000;
			if (setType == 1)
			{
				if (BoxManager.checkOverPorter())
				{
					return true;
				}
			}
			else if (setType == 2)
			{
				if (BoxManager.checkOverRider())
				{
					return true;
				}
			}
			else if (setType == 4 || setType == 5 || setType == 6)
			{
				if (BoxManager.checkOverItem())
				{
					return true;
				}
			}
		}
		return false;
	}

	//--------------------------------
	// フェーズ
	//--------------------------------
	public void phaseStart()
	{
		// Waits for any fade to finish. On first entry, step 0 hands off to COM_STAGEDATA, which
		// returns here with this counter already at 1.
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch (m_phaseStart)
		{
			case 0:
				m_phase = PHASE.COM_STAGEDATA; m_phaseStart++; break;
			case 1:
				// The period state must be known before the shift check below, because a period
				// shift with no open period falls through to the mode panel.
				setupPeriodRanking();
				//ゴーストステージ一覧遷移
				if (RankingSceneManager.m_shifSSFlag == 1) {
					RankingSceneManager.m_shifSSFlag = 0;
					if (RankingSceneManager.m_shifSSMode == 1 && m_periodOpenFlag == 0) {
						//期間ランキングが無い場合は行わない
					} else {
						m_phaseStart = 10;
						break;
					}
				}
				m_topBarObj.pageTitle(61);
				m_rankingModeObj = new RankingModeObj();
				m_rankingModeObj.setup();
				m_taskMan.addTail(m_rankingModeObj, 1, 1);
				m_phaseStart++;
				break;

			case 2:
				SceneManager.fade(1, 8);
				m_phaseStart++;
				break;
			case 3:
				m_phase = PHASE.MODE;
				break;

			//ゴーストステージ一覧遷移
			case 10:
				SceneManager.fade(1, 8);
				m_phaseStart++;
				break;
			case 11:
				// Shift mode 0 selects the daily category; any other value selects period.
				if (RankingSceneManager.m_shifSSMode == 0) {
					RankingSceneManager.m_category = RankingSceneManager.CATEGORY.DAILY;
				} else {
					RankingSceneManager.m_category = RankingSceneManager.CATEGORY.PERIOD;
				}
				m_stageSelectAreaData = getSelectStageAreaData(RankingSceneManager.m_shitSSID);
				m_stageSelectData = getSelectStageData(RankingSceneManager.m_shitSSID);		
				m_phase = PHASE.SELECT_G;
				// SELECT_G entered at step 10 skips the stage list and builds the ranking panel at
				// once, which is why that step checks for a missing list.
				m_phaseSelectG = 10;
				break;
		}
	}

	public void phaseMode()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		// Step 0 polls the three buttons. Back fades out through steps 1 and 2 to MenuHomeScene;
		// either category button records the category and goes to step 10.
		switch (m_phaseMode)
		{
			case 0:
				if (checkUpdataRanking())
				{
					break;
				}

				if (ButtonManager.checkPressKey("戻る", true))
				{
					m_phaseMode++;
				}
				else if (ButtonManager.checkPressKey("デイリーランキング", true))
				{
					RankingSceneManager.m_category = RankingSceneManager.CATEGORY.DAILY;
					m_phaseMode = 10;
				}
				else if (ButtonManager.checkPressKey("期間ランキング", true))
				{
					RankingSceneManager.m_category = RankingSceneManager.CATEGORY.PERIOD;
					m_phaseMode = 10;
				}
				break;
			case 1:
				SceneManager.fade(2, 8);
				m_phaseMode++;
				break;
			case 2:
				SceneManager.changeScene(new MenuHomeScene());
				break;

			case 10:
				// Replaces the mode panel with a RANKING-mode stage list. The counter is reset so
				// a later return to MODE starts idle.
				m_rankingModeObj.kill();
				m_rankingModeObj = null;
				m_topBarObj.pageTitle(60);
				//ゴーストステージ一覧パネル
				m_ssgObj = new StageSelectGhostObj();
				m_ssgObj.setup(StageSelectSingleObj.MODE.RANKING);
				m_taskMan.addTail(m_ssgObj, 1, 1);
				m_phaseMode = 0;
				m_phase = PHASE.SELECT_G;
				break;
		}
	}

	public void phaseSelectG()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		// Step 0 waits for back or a stage pick, step 1 returns to the mode panel, and step 10
		// builds the ranking view for m_stageSelectData. Steps 100 and 101 show an error window
		// and then return to step 0.
		switch (m_phaseSelectG)
		{
			//選択状態
			case 0:
				if (checkUpdataRanking())
				{
					break;
				}

				if (ButtonManager.checkPressKey("戻る", true))
				{
					m_phaseSelectG++;
					if (checkUpdataRanking())
					{
						break;
					}
				}
				else if (m_ssgObj.checkButton())
				{
					// The area and stage are read from the list before step 10 kills the list.
					m_stageSelectAreaData = m_ssgObj.getSelectStageAreaData();
					m_stageSelectData = m_ssgObj.getSelectStageData();
					m_phaseSelectG = 10;
				}
				break;
			case 1:
				m_ssgObj.releaseButtonScroll();
				m_ssgObj.kill();
				m_ssgObj = null;
				m_topBarObj.pageTitle(61);
				m_rankingModeObj = new RankingModeObj();
				m_rankingModeObj.setup();
				m_taskMan.addTail(m_rankingModeObj, 1, 1);
				m_phaseSelectG = 0;
				m_phase = PHASE.MODE;
				break;

			//ステージ決定
			case 10:
				//ゴーストステージ一覧パネル破棄
				if (m_ssgObj != null)
				{
					m_ssgObj.releaseButtonScroll();
					m_ssgObj.kill();
					m_ssgObj = null;
				}
				//TOPBAR 単日ランキング情報
				if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
				{
					m_topBarObj.pageTitle(63);
				}
				else
				{
					m_topBarObj.pageTitle(62);
				}
				//ランキング一覧パネル
				m_rankingObj = new RankingObj();
				m_rankingObj.setup();
				// The panel starts with no ranking data and with record button 0; the real data
				// arrives through the request at RANKING step 11.
				m_rankingObj.setupRanking(0, null);
				m_rankingObj.changeRecordButton(0);
				m_taskMan.addTail(m_rankingObj, 1, 1);
				//ランキングステージ情報
				m_rankingTopObj = new RankingTopObj();
				m_rankingTopObj.setup(0, m_stageSelectData);
				m_taskMan.addTail(m_rankingTopObj, 2, 2);
				m_rankingTopObj.changeButtonSML(getSelectStageIndexSML());

				m_phaseSelectG = 0;
				m_phase = PHASE.RANKING;
				m_dailyYesterday = 0;
				m_rewardModeFlag = 0;

				// RANKING resumes at step 11, skipping step 10's fade-out of a panel that was just
				// built, so the request starts at once. Both mode fields were reset above, so
				// every newly chosen stage opens on the ranking view.
				m_phaseRanking = 11;
				break;
			case 100:
				openCWindowOK("存在しないIDが指定されています!!"); m_phaseSelectG++; break;
			case 101:
				if (ButtonManager.checkPressKey("基本OK", true))
				{
					closeCWindow();
					m_phaseSelectG = 0;
				}
				break;
		}
	}

	public void phaseRanking()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		// Nothing happens while the ranking panel is fading. As a result, any step that follows
		// fadeOut or fadeIn runs only after the animation ends.
		if (m_rankingObj != null && m_rankingObj.isFadeMoveActive())
		{
			return;
		}

		// Sub-steps: 0 is idle input, 1–2 return to the stage list, 10–13 refetch and redraw,
		// 20–31 receive rewards, 100–101 show an item detail, 200–201 start a ghost race, and
		// 300–302 visit another player's home.
		switch (m_phaseRanking)
		{
			case 0:
				if (checkUpdataRanking())
				{
					break;
				}

				// A positive touched-icon ID takes priority over every button in this frame.
				m_detailID = m_rankingObj.getTouchIconID();
				if (m_detailID > 0)
				{
					m_phaseRanking = 100;
					break;
				}

				if (ButtonManager.checkPressKey("戻る", true))
				{
					m_phaseRanking++;
				}
				//ショート選択＋ミドル選択＋ロング選択
				else if (ButtonManager.checkPressKey("ショート", true))
				{
					// Pressing the button of the stage already shown does nothing. Otherwise the
					// sibling stage in the same area becomes current and step 10 refetches.
					if (getSelectStageIndexSML() == 0)
					{
						break;
					}
					m_stageSelectData = getSelectStageDataSML(0);
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("ミドル", true))
				{
					if (getSelectStageIndexSML() == 1)
					{
						break;
					}
					m_stageSelectData = getSelectStageDataSML(1);
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("ロング", true))
				{
					if (getSelectStageIndexSML() == 2)
					{
						break;
					}
					m_stageSelectData = getSelectStageDataSML(2);
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("最速記録", true))
				{
					// Switching between 最速記録 (index 0) and 1位獲得回数 (index 1) changes the panel's
					// record button, which step 11 then copies into m_recordMode.
					if (m_rankingObj.getSelectButtonRecordIndex() == 0)
					{
						break;
					}
					m_rankingObj.changeRecordButton(0);
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("1位獲得回数", true))
				{
					if (m_rankingObj.getSelectButtonRecordIndex() == 1)
					{
						break;
					}
					m_rankingObj.changeRecordButton(1);
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("1位獲得回数", true))
				{
					if (m_rankingObj.getSelectButtonRecordIndex() == 1)
					{
						break;
					}
					m_rankingObj.changeRecordButton(1);
					m_phaseRanking = 10;
				}
				//報酬確認＋ランキング確認＋報酬受け取り
				else if (ButtonManager.checkPressKey("報酬確認", true))
				{
					// 報酬確認 and ランキング確認 only switch m_rewardModeFlag and refetch. 報酬受け取り starts the
					// receive flow at step 20 and leaves the view in ranking mode.
					m_rewardModeFlag = 1;
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("ランキング確認", true))
				{
					m_rewardModeFlag = 0;
					m_phaseRanking = 10;
				}
				else if (ButtonManager.checkPressKey("報酬受け取り", true))
				{
					m_rewardModeFlag = 0;
					m_phaseRanking = 20;
				}
				//プレイヤー決定
				else if (m_rankingObj != null && m_rankingObj.checkTriggerReleaseRanker())
				{
					// Releasing a ranker row opens that player's home through step 300; レースへ
					// starts a ghost race on the current stage through step 200.
					m_phaseRanking = 300;
				}
				else if (ButtonManager.checkPressKey("レースへ", true))
				{
					m_phaseRanking = 200;
				}
				break;
			case 1:
				// The panel fades out first. Step 2 runs only after the fade, because the guard at
				// the top waits for isFadeMoveActive to clear.
				m_rankingObj.fadeOut();
				m_phaseRanking++;
				break;
			case 2:
				m_rankingObj.kill();
				m_rankingObj = null;
				m_rankingTopObj.kill();
				m_rankingTopObj = null;
				m_topBarObj.pageTitle(60);
				//ゴーストステージ一覧パネル
				m_ssgObj = new StageSelectGhostObj();
				m_ssgObj.setup(StageSelectSingleObj.MODE.RANKING);
				m_taskMan.addTail(m_ssgObj, 1, 1);
				m_phaseRanking = 0;
				m_phase = PHASE.SELECT_G;
				break;

			case 10:
				// Input stays asleep until step 13, so no button fires while the request is in
				// progress.
				buttonScrollSleep(true);
				m_rankingObj.fadeOut();
				m_phaseRanking++;
				break;
			case 11:
				m_rankingData = null;
				// The record mode is taken here, so the period requests send the button that was
				// selected when the refresh began.
				m_recordMode = m_rankingObj.getSelectButtonRecordIndex();

				if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
				{
					if (m_rewardModeFlag == 0)
					{
						// Once the COM_ phase completes it sets m_phase back to RANKING, and this
						// counter, already advanced to 12, continues with the panel rebuild.
						m_phase = PHASE.COM_GET_DAILY_RANKING;
					}
					else
					{
						m_phase = PHASE.COM_GET_DAILY_RANKING_REWARD;
					}
				}
				else if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.PERIOD)
				{
					if (m_rewardModeFlag == 0)
					{
						m_phase = PHASE.COM_GET_PERIOD_RANKING;
					}
					else
					{
						m_phase = PHASE.COM_GET_PERIOD_RANKING_REWARD;
					}
				}
				m_phaseRanking++;
				break;
			// Rebuilds the panel from whatever the last request stored. rewardLimit is cleared
			// first and turned on again only for a period ranking view.
			case 12:
				//開催中の期間マラソンの場合は上位報酬ゲージのみ表示 通常は報酬確認ボタンを表示
				m_rankingTopObj.rewardLimit(false);
				//ランキング一覧パネル
				if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
				{
					if (m_rewardModeFlag == 0)
					{
						m_rankingObj.setupRanking(m_rankingObj.getSelectButtonRecordIndex(), m_rankingData);						
					}
					else
					{
						m_rankingObj.setupReward(m_rankingObj.getSelectButtonRecordIndex(), m_dailyRankingRewardData, null);						
					}
				}
				else if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.PERIOD)
				{
					if (m_rewardModeFlag == 0)
					{
						m_rankingObj.setupRanking(m_rankingObj.getSelectButtonRecordIndex(), m_rankingData);
						m_rankingTopObj.rewardLimit(true);
					}
					else
					{
						m_rankingObj.setupReward(m_rankingObj.getSelectButtonRecordIndex(), m_periodRankingRewardData, null);						
					}
				}
				
				// The buttons, the stage selector and the category header are refreshed after the
				// data, so they match the new view.
				m_rankingObj.updataButton(m_dailyYesterday, m_rewardModeFlag);
				m_rankingObj.fadeIn();

				m_rankingTopObj.changeButtonSML(getSelectStageIndexSML());
				m_rankingTopObj.changeCategory(m_rankingObj.getSelectButtonRecordIndex());

				m_phaseRanking++;
				break;
			case 13:
				// Input wakes up only after the fade-in ends, because the top-level guard holds
				// this step back until then.
				buttonScrollSleep(false);
				m_phaseRanking = 0;
				break;

			case 20:
				// The reward IDs come from the panel's list for this player. ReceiveOrderInfo
				// decides whether the box would overflow (step 30) or whether a confirmation is
				// needed (step 21).
				buttonScrollSleep(true);
				m_recieveInfo = new ReceiveOrderInfo();
				m_recieveInfo.setIDList(m_rankingObj.getMyRewardIDList(), true);
				if (m_recieveInfo.checkOverBox())
				{
					m_phaseRanking = 30;
				}
				else
				{
					m_phaseRanking++;
				}
				break;
			case 21:
				// When checkOverItem returns false, the confirmation is skipped and the request
				// starts at step 23.
				if (!m_recieveInfo.checkOverItem())
				{
					m_phaseRanking = 23;
				}
				else
				{
					//受け取り確認
					m_confirmWindowObj = new ReceiveBoxConfirmWindowObj();
					m_confirmWindowObj.open(m_recieveInfo);
					m_taskMan.addTail(m_confirmWindowObj, 2, 2);
					m_phaseRanking++;
				}
				break;
			case 22:
				if (ButtonManager.checkPressKey("キャンセル", true))
				{
					m_confirmWindowObj.close();
					m_confirmWindowObj.kill();
					m_confirmWindowObj = null;
					m_phaseRanking = 0;
					buttonScrollSleep(false);
				}
				else if (ButtonManager.checkPressKey("決定", true))
				{
					m_confirmWindowObj.close();
					m_confirmWindowObj.kill();
					m_confirmWindowObj = null;
					m_phaseRanking++;
					buttonScrollSleep(true);
				}
				break;
			
			case 23:
				if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
				{
					// The receive phase returns to RANKING with this counter at 24. That step
					// shows the done window, and after 基本OK, step 25 refetches through step 10 so
					// the panel shows the received state.
					m_phase = PHASE.COM_RECEIVE_DAILY_RANKING_REWARD;
				}
				else
				{
					m_phase = PHASE.COM_RECEIVE_PERIOD_RANKING_REWARD;
				}
				m_phaseRanking++;
				break;
			case 24:
				CommonWindowController.open(CommonWindowObj.TYPE.OK, "報酬を受取りました。", null);
				m_phaseRanking++;
				break;
			case 25:
				if (ButtonManager.checkPressKey("基本OK", true))
				{
					CommonWindowController.close();
					m_phaseRanking = 10;
				}
				break;

			case 30:
				// On overflow the receive request is never sent; after the window finishes,
				// control returns to idle.
				m_boxOverWindowObj = new BoxOverWindowObj();
				m_boxOverWindowObj.open(2);
				m_taskMan.addTail(m_boxOverWindowObj, 2, 2);
				m_phaseRanking++;
				break;
			case 31:
				if (m_boxOverWindowObj.checkFinish())
				{
					m_boxOverWindowObj.kill();
					m_boxOverWindowObj = null;
					buttonScrollSleep(false);
					m_phaseRanking = 0;
				}
				break;

			case 100:
				// The category comes from the ID's leading digit. For example, 30000005 / 10000000
				// = 3 opens an item detail, while 7 passes the raw ID. Any other category returns
				// to idle without changing the scene.
				int id = m_detailID;
				int setType = id / 10000000;
				DetailSceneManager.setNoUseFlagTemplate(4);
				if (setType == 1)
				{
					DetailSceneManager.changeDetailScene(DatabaseManager.getDummyPorter(id));
				}
				else if (setType == 2)
				{
					DetailSceneManager.changeDetailScene(DatabaseManager.getDummyRider(id));
				}
				else if (setType == 3)
				{
					DetailSceneManager.changeDetailScene(DatabaseManager.getDummyItem(id));
				}
				else if (setType == 4 || setType == 5 || setType == 6)
				{
					DetailSceneManager.changeDetailScene(DatabaseManager.getDummyItemSp(id));
				}
				else if (setType == 7)
				{
					DetailSceneManager.changeDetailScene(m_detailID);
				}
				else
				{
					m_phaseRanking = 0;
					break;
				}
				m_phaseRanking++;
				break;
			case 101:
				DetailSceneManager.restoreScene();
				m_phaseRanking = 0;
				break;

			case 200:
				// The stage is handed to MapData before the map check. If the map file is missing,
				// the phase returns to idle without fading.
				MapData.setStageDataG(m_stageSelectData);
				if (!checkExistTmx(m_stageSelectData.m_stageID))
				{
					m_phaseRanking = 0;
				}
				else
				{
					SceneManager.fade(2, 8);
					buttonScrollSleep(true);
					m_phaseRanking++;
				}
				break;
			case 201:
				// Ghost mode is set after the fade-out has finished, immediately before the switch
				// to RunLoadScene.
				StageSelectManager.m_mode = StageSelectManager.MODE.GHOST;
				SceneManager.changeScene(new RunLoadScene());
				break;
			
			case 300:
				// Tapping your own row is ignored: the ranker's open ID, converted to a string, is
				// compared with UserInfo.OPEN_ID.
				string openCode = m_rankingObj.getTouchRankerData().m_openID.ToString();
				if (openCode == UserInfo.OPEN_ID)
				{
					m_phaseRanking = 0;
				}
				else
				{
					buttonScrollSleep(true);
					SceneManager.fade(2, 8);
					m_phaseRanking++;
				}
				break;
			case 301:
				GuestHomeSceneManager.changeGuestHomeScene(m_rankingObj.getTouchRankerData().m_openID.ToString());
				m_phaseRanking++;
				break;
			case 302:
				GuestHomeSceneManager.restoreScene();
				// The friend state returned from the guest home is copied into the touched row, so
				// the list updates without a refetch.
				RankingSingleData rdata = m_rankingObj.getTouchRankerData();
				if (rdata != null)
				{
					rdata.m_friend = GuestHomeSceneManager.m_returnFriend;
					m_rankingObj.updataTouchRankerFriend();
				}
				buttonScrollSleep(false);
				m_phaseRanking = 0;
				break;
		}
	}

	public void phaseReloadScene()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		// Steps 0 to 4 show a notice, wait for it to open and for 基本OK, then fade out and build a
		// new RankingStageSelectScene. Steps 10 and 11 fade straight to MenuHomeScene.
		switch (m_phaseReloadScene)
		{
			case 0:
				CommonWindowController.open(CommonWindowObj.TYPE.OK, "ランキングデータの更新があります。", null);
				m_phaseReloadScene++;
				break;
			case 1:
				// 基本OK is polled only after the window reports that it is open.
				if (CommonWindowController.checkOpen())
				{
					m_phaseReloadScene++;
				}
				break;
			case 2:
				if (ButtonManager.checkPressKey("基本OK", true))
				{
					CommonWindowController.close();
					buttonScrollSleep(true);
					m_phaseReloadScene++;
				}
				break;

			case 3:
				SceneManager.fade(2, 8);
				m_phaseReloadScene++;
				break;
			case 4:
				// The new instance runs init and the startup fetch again, so m_sceneInDay and the
				// period state are recalculated.
				SceneManager.changeScene(new RankingStageSelectScene());
				break;

			case 10:
				SceneManager.fade(2, 8);
				m_phaseReloadScene++;
				break;
			case 11:
				SceneManager.changeScene(new MenuHomeScene());
				break;
		}
	}


	//--------------------------------
	// 通信系
	//--------------------------------

	//エリアステージ情報/ランキング情報取得
	public void phaseComStageData()
	{
		// Runs two requests in order: getMAG.php builds the stage database, then from step 10
		// getRankingRewardNum.php refreshes the reward counts. Any nonzero status goes to step
		// 100, which leaves for the home menu.
		switch (m_phaseComStageData)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getMAG.php");
				StWWWManager.add(m_stWWW);
				m_phaseComStageData++;
				break;
			case 1:
				// Polled every frame until the request reports COMPLETE; in any other state this
				// step waits.
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComStageData = 100;
						break;
					}
					// Stage data must exist before phaseStart step 1, which reads the open period
					// stage from DatabaseManager.
					DatabaseManager.createStageDataG(json);
					m_phaseComStageData++;
				}
				break;
			case 2:
				m_phaseComStageData = 10; break;

			//ランキング報酬受取関係
			case 10:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getRankingRewardNum.php");
				StWWWManager.add(m_stWWW);
				m_phaseComStageData++;
				break;
			case 11:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComStageData = 100;
						break;
					}

					// The counts are zeroed first, so a missing field means no pending rewards.
					// The total is their sum; for example, 2 daily and 1 period give 3.
					UserInfo.NUM_RANKING_REWARD_DAILY = 0;
					UserInfo.NUM_RANKING_REWARD_PERIOD = 0;
					if (json.GetField("drrewc") != null)
					{
						UserInfo.NUM_RANKING_REWARD_DAILY = (int)json.GetField("drrewc").n;
					}
					if (json.GetField("prrewc") != null)
					{
						UserInfo.NUM_RANKING_REWARD_PERIOD = (int)json.GetField("prrewc").n;
					}
					UserInfo.NUM_RANKING_REWARD = UserInfo.NUM_RANKING_REWARD_DAILY + UserInfo.NUM_RANKING_REWARD_PERIOD;

					List<int> drrewstIDList = new List<int>();
					if (json.GetField("drrewstid") != null)
					{
						JSONObject jsonS = json.GetField("drrewstid");
						for (int i = 0; i < jsonS.Count; i++)
						{
							drrewstIDList.Add((int)jsonS[i].n);
						}
					}
					// Stage IDs that still have an unreceived daily reward. The daily receive
					// phase removes the current stage from this list.
					UserInfo.RANKING_DAILY_REWARD_STAGE_LIST = drrewstIDList;

					// The period map starts as 6 zeros, and the response fills it from index 0 in
					// order. The period receive phase clears one slot chosen by stage and record
					// mode.
					List<int> prrewpList = new List<int>();
					for (int i = 0; i < 6; i++)
					{
						prrewpList.Add(0);
					}
					if (json.GetField("prrewp") != null)
					{
						JSONObject jsonP = json.GetField("prrewp");
						for (int i = 0; i < jsonP.Count; i++)
						{
							prrewpList[i] = (int)jsonP[i].n;
						}
					}
					UserInfo.RANKING_PERIOD_REWARD_MAP = prrewpList;
					m_phaseComStageData++;
				}
				break;
			case 12:
				// Hands control back to START, whose counter was advanced to 1 before this fetch
				// began.
				m_phase = PHASE.START;
				m_phaseComStageData = 0;
				break;
			case 100:
				shiftSceneReload(1);
				break;
		}
	}

	//デイリーランキング取得
	public void phaseComGetDailyRanking()
	{
		// Fetches today's ranking in steps 0 and 1, then yesterday's with y=1 in steps 2 and 3,
		// both into the same m_rankingData. Step 4 returns to RANKING.
		switch (m_phaseComGetDailyRanking)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				m_stWWW.setApiUrl("getDailyRanking.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetDailyRanking++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetDailyRanking = 100;
						break;
					}

					m_rankingData = new RankingData();
					// A new empty list is created before data is checked, so even with no data the
					// panel receives an empty ranking, and the request for yesterday still runs.
					m_rankingData.m_rankingList = new List<RankingSingleData>();

					JSONObject jsonData = json.GetField("data");
					if (jsonData == null)
					{
						m_phaseComGetDailyRanking++;
						break;
					}

					RankingSingleData rdata = null;
					int myRanking = 0;
					for (int i = 0; i < jsonData.Count; i++)
					{
						rdata = new RankingSingleData();
						rdata.m_name = jsonData[i].GetField("name").str;
						rdata.m_openID = (uint)jsonData[i].GetField("open_uid").n;
						rdata.m_rank = (int)jsonData[i].GetField("rank").n;
						rdata.m_friend = (int)jsonData[i].GetField("frnd").n;
						rdata.m_pID = (int)jsonData[i].GetField("poid").n;
						rdata.m_rID = (int)jsonData[i].GetField("riid").n;
						rdata.m_record = (int)jsonData[i].GetField("fr").n;
						// The position comes from array order, so the first entry is 1st.
						rdata.m_ranking = i + 1;
						if (jsonData[i].GetField("modified") != null)
						{
							rdata.m_date = (long)jsonData[i].GetField("modified").n;
						}
						m_rankingData.m_rankingList.Add(rdata);
						
						// The player's own row is found by open ID and flagged, and its position
						// is kept for the summary built below.
						if (rdata.m_openID == uint.Parse(UserInfo.OPEN_ID))
						{
							myRanking = rdata.m_ranking;
							rdata.m_myFlag = 1;
						}
					}

					// A top-level fr of 0 means the player has no record, and m_myRanking stays
					// unset. myRanking stays 0 when the player is not among the returned rows.
					int myRecord = (int)json.GetField("fr").n;
					if (myRecord != 0)
					{
						m_rankingData.m_myRanking = new RankingSingleData();
						m_rankingData.m_myRanking.m_name = UserInfo.NAME;
						m_rankingData.m_myRanking.m_rank = UserInfo.RANK;
						m_rankingData.m_myRanking.m_record = myRecord;
						m_rankingData.m_myRanking.m_pID = (int)json.GetField("poid").n;
						m_rankingData.m_myRanking.m_rID = (int)json.GetField("riid").n;
						m_rankingData.m_myRanking.m_ranking = myRanking;
						m_rankingData.m_myRanking.m_myFlag = 1;
					}

					if (json.GetField("rewflg") != null)
					{
						m_rankingData.m_rewardFlag = (int)json.GetField("rewflg").n;
					}
					if (json.GetField("reward") != null)
					{
						JSONObject jsonData2 = json.GetField("reward");
						m_rankingData.m_reward = new RankingRewardData();
						int tempID = 0;
						int tempNum = 0;
						// Reward slots iid1 to iid6 hold IDs and iid1n to iid6n hold counts. Only
						// positive IDs are kept, so iid1=500 with iid2=0 gives one entry.
						for (int i = 0; i < 6; i++)
						{
							tempID = (int)(jsonData2.GetField("iid" + (i + 1).ToString()).n);
							tempNum = (int)(jsonData2.GetField("iid" + (i + 1).ToString() + "n").n);
							if (tempID > 0)
							{
								m_rankingData.m_reward.m_id.Add(tempID);
								m_rankingData.m_reward.m_num.Add(tempNum);
							}
						}
					}

					m_phaseComGetDailyRanking++;
				}
				break;
			case 2:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				// y=1 asks for yesterday's daily ranking for the same stage.
				m_stWWW.addField("y", "1");
				m_stWWW.setApiUrl("getDailyRanking.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetDailyRanking++;
				break;
			case 3:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetDailyRanking = 100;
						break;
					}

					JSONObject jsonData = json.GetField("data");
					if (jsonData == null)
					{
						m_phaseComGetDailyRanking++;
						break;
					}

					RankingSingleData rdata = null;
					int myRanking = 0;
					// Yesterday's rows are parsed to find the player's position for
					// m_myRankingYesterday. m_rankingList keeps today's rows.
					for (int i = 0; i < jsonData.Count; i++)
					{
						rdata = new RankingSingleData();
						rdata.m_name = jsonData[i].GetField("name").str;
						rdata.m_openID = (uint)jsonData[i].GetField("open_uid").n;
						rdata.m_rank = (int)jsonData[i].GetField("rank").n;
						rdata.m_friend = (int)jsonData[i].GetField("frnd").n;
						rdata.m_pID = (int)jsonData[i].GetField("poid").n;
						rdata.m_rID = (int)jsonData[i].GetField("riid").n;
						rdata.m_record = (int)jsonData[i].GetField("fr").n;
						rdata.m_ranking = i + 1;
						if (jsonData[i].GetField("modified") != null)
						{
							rdata.m_date = (long)jsonData[i].GetField("modified").n;
						}
						
						if (rdata.m_openID == uint.Parse(UserInfo.OPEN_ID))
						{
							myRanking = rdata.m_ranking;
							rdata.m_myFlag = 1;
						}
					}

					int myRecord = (int)json.GetField("fr").n;
					if (myRecord != 0)
					{
						m_rankingData.m_myRankingYesterday = new RankingSingleData();
						m_rankingData.m_myRankingYesterday.m_name = UserInfo.NAME;
						m_rankingData.m_myRankingYesterday.m_rank = UserInfo.RANK;
						m_rankingData.m_myRankingYesterday.m_record = myRecord;
						m_rankingData.m_myRankingYesterday.m_pID = (int)json.GetField("poid").n;
						m_rankingData.m_myRankingYesterday.m_rID = (int)json.GetField("riid").n;
						m_rankingData.m_myRankingYesterday.m_ranking = myRanking;
						m_rankingData.m_myRankingYesterday.m_myFlag = 1;
					}

					// rewflg and reward from yesterday's response overwrite the values stored from
					// today's.
					if (json.GetField("rewflg") != null)
					{
						m_rankingData.m_rewardFlag = (int)json.GetField("rewflg").n;
					}
					if (json.GetField("reward") != null)
					{
						JSONObject jsonData2 = json.GetField("reward");
						m_rankingData.m_reward = new RankingRewardData();
						int tempID = 0;
						int tempNum = 0;
						for (int i = 0; i < 6; i++)
						{
							tempID = (int)(jsonData2.GetField("iid" + (i + 1).ToString()).n);
							tempNum = (int)(jsonData2.GetField("iid" + (i + 1).ToString() + "n").n);
							if (tempID > 0)
							{
								m_rankingData.m_reward.m_id.Add(tempID);
								m_rankingData.m_reward.m_num.Add(tempNum);
							}
						}
					}

					m_phaseComGetDailyRanking++;
				}
				break;
			case 4:
				m_phase = PHASE.RANKING; m_phaseComGetDailyRanking = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}

	//デイリーランキング報酬一覧取得
	public void phaseComGetDailyRankingReward()
	{
		switch (m_phaseComGetDailyRankingReward)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				m_stWWW.setApiUrl("getDRReward.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetDailyRankingReward++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetDailyRankingReward = 100;
						break;
					}

					m_dailyRankingRewardData = new List<RankingRewardData>();

					JSONObject jsonData = m_stWWW.m_json.GetField("reward");
					if (jsonData == null)
					{
						m_phaseComGetDailyRankingReward++;
						break;
					}
					
					// Tiers are keyed by rank in the JSON object. Each key is parsed as the rank
					// of its tier, pairing keys[i] with the i-th value.
					List<string> keyLists = jsonData.keys;
					RankingRewardData rdata = null;
					int tempID = 0;
					int tempNum = 0;
					for (int i = 0; i < jsonData.Count; i++)
					{
						rdata = new RankingRewardData();
						rdata.m_rank = int.Parse(keyLists[i]);
						for (int j = 0; j < 6; j++)
						{
							tempID = (int)(jsonData[i].GetField("iid" + (j + 1).ToString()).n);
							tempNum = (int)(jsonData[i].GetField("iid" + (j + 1).ToString() + "n").n);
							// Here any nonzero ID is kept, whereas the ranking fetch keeps only
							// positive ones.
							if (tempID != 0)
							{
								rdata.m_id.Add(tempID);
								rdata.m_num.Add(tempNum);
							}
						}
						m_dailyRankingRewardData.Add(rdata);						
					}

					m_phaseComGetDailyRankingReward++;
				}
				break;
			case 2:
				m_phase = PHASE.RANKING; m_phaseComGetDailyRankingReward = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}

	//デイリーランキング報酬受領
	public void phaseComReceiveDailyRankingReward()
	{
		switch (m_phaseComReceiveDailyRankingReward)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				// Sends the current Unix UTC time together with the stage ID.
				m_stWWW.addField("utc", UserInfo.getUnixUtcTimeNowCS().ToString());
				m_stWWW.setApiUrl("receiveDRReward.php");
				StWWWManager.add(m_stWWW);
				m_phaseComReceiveDailyRankingReward++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComReceiveDailyRankingReward = 100;
						break;
					}

					receiveRankingReward(json);
					m_phaseComReceiveDailyRankingReward++;
					// The local counters are decremented only while the total is positive, and the
					// current stage is removed from the daily pending list.
					if (UserInfo.NUM_RANKING_REWARD > 0)
					{
						UserInfo.NUM_RANKING_REWARD--;
						UserInfo.NUM_RANKING_REWARD_DAILY--;
						UserInfo.RANKING_DAILY_REWARD_STAGE_LIST.Remove(m_stageSelectData.m_stageID);
					}
				}
				break;
			case 2:
				m_phase = PHASE.RANKING; m_phaseComReceiveDailyRankingReward = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}

	//期間ランキング取得
	public void phaseComGetPeriodRanking()
	{
		switch (m_phaseComGetPeriodRanking)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				// mode carries the record button index that step 11 stored.
				m_stWWW.addField("mode", m_recordMode.ToString());
				m_stWWW.setApiUrl("getPeriodRanking.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetPeriodRanking++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetPeriodRanking = 100;
						break;
					}

					m_rankingData = new RankingData();
					m_rankingData.m_rankingList = new List<RankingSingleData>();

					JSONObject jsonData = json.GetField("data");

					RankingSingleData rdata = null;

					int myRanking = 0;
					// The player's own position comes from myrank, not from the list; a value of 0
					// or a missing field leaves m_myRanking unset.
					if (json.GetField("myrank") != null)
					{					
						myRanking = (int)json.GetField("myrank").n;
					}
					
					if (myRanking != 0)
					{
						m_rankingData.m_myRanking = new RankingSingleData();
						m_rankingData.m_myRanking.m_name = UserInfo.NAME;
						m_rankingData.m_myRanking.m_rank = UserInfo.RANK;
						m_rankingData.m_myRanking.m_record = (int)json.GetField("myrec").n;
						m_rankingData.m_myRanking.m_pID = (int)json.GetField("mypoid").n;
						m_rankingData.m_myRanking.m_rID = (int)json.GetField("myriid").n;
						m_rankingData.m_myRanking.m_ranking = myRanking;
						m_rankingData.m_myRanking.m_myFlag = 1;
					}

					if (jsonData == null)
					{
						m_phaseComGetPeriodRanking++;
						break;
					}
					
					for (int i = 0; i < jsonData.Count; i++)
					{
						rdata = new RankingSingleData();
						rdata.m_name = jsonData[i].GetField("name").str;
						rdata.m_openID = (uint)jsonData[i].GetField("open_uid").n;
						rdata.m_rank = (int)jsonData[i].GetField("rank").n;
						rdata.m_friend = (int)jsonData[i].GetField("frnd").n;
						rdata.m_pID = (int)jsonData[i].GetField("poid").n;
						rdata.m_rID = (int)jsonData[i].GetField("riid").n;
   						// A row carries either fr or top as its record, checked in that order.
   						// With neither, m_record keeps its default.
   						if (jsonData[i].GetField("fr") != null)
						{
							rdata.m_record = (int)jsonData[i].GetField("fr").n;
						}
						else if (jsonData[i].GetField("top") != null)
						{
							rdata.m_record = (int)jsonData[i].GetField("top").n;
						}
						
						// The position is the server's order field, not the array index. Rows
						// whose order equals myrank are flagged as the player's.
						rdata.m_ranking = (int)jsonData[i].GetField("order").n;

						if (jsonData[i].GetField("modified") != null)
						{
							rdata.m_date = (long)jsonData[i].GetField("modified").n;
						}
						
						if (myRanking == rdata.m_ranking)
						{
							rdata.m_myFlag = 1;
						}
						m_rankingData.m_rankingList.Add(rdata);
					}

					if (json.GetField("rewflg") != null)
					{
						m_rankingData.m_rewardFlag = (int)json.GetField("rewflg").n;
					}
					if (json.GetField("reward") != null)
					{
						JSONObject jsonData2 = json.GetField("reward");
						m_rankingData.m_reward = new RankingRewardData();
						int tempID = 0;
						int tempNum = 0;
						for (int i = 0; i < 6; i++)
						{
							tempID = (int)(jsonData2.GetField("iid" + (i + 1).ToString()).n);
							tempNum = (int)(jsonData2.GetField("iid" + (i + 1).ToString() + "n").n);
							if (tempID > 0)
							{
								m_rankingData.m_reward.m_id.Add(tempID);
								m_rankingData.m_reward.m_num.Add(tempNum);
							}
						}

						// A response that carries reward data marks the period stage as finished
						// aggregating in DatabaseManager.
						DatabaseManager.periodRankingAggregatingFinish(m_stageSelectData);
					}

					m_phaseComGetPeriodRanking++;
				}
				break;
			case 2:
				m_phase = PHASE.RANKING; m_phaseComGetPeriodRanking = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}

	//期間ランキング報酬一覧取得
	public void phaseComGetPeriodRankingReward()
	{
		switch (m_phaseComGetPeriodRankingReward)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				m_stWWW.addField("kind", m_recordMode.ToString());
				m_stWWW.setApiUrl("getPRReward.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetPeriodRankingReward++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetPeriodRankingReward = 100;
						break;
					}

					m_periodRankingRewardData = new List<RankingRewardData>();

					JSONObject jsonData = m_stWWW.m_json.GetField("reward");
					if (jsonData == null)
					{
						m_phaseComGetPeriodRankingReward++;
						break;
					}
					
					List<string> keyLists = jsonData.keys;
					RankingRewardData rdata = null;
					int tempID = 0;
					int tempNum = 0;
					for (int i = 0; i < jsonData.Count; i++)
					{
						rdata = new RankingRewardData();
						// Each tier starts at its rank, and m_rank_b, the last rank it covers, is
						// set when the next tier arrives. For example, ranks 1, 4 and 11 give
						// m_rank_b values of 3, 10 and 0.
						rdata.m_rank = (int)jsonData[i].GetField("rank").n;
						rdata.m_rank_b = 0;
						for (int j = 0; j < 6; j++)
						{
							tempID = (int)(jsonData[i].GetField("iid" + (j + 1).ToString()).n);
							tempNum = (int)(jsonData[i].GetField("iid" + (j + 1).ToString() + "n").n);
							if (tempID != 0)
							{
								rdata.m_id.Add(tempID);
								rdata.m_num.Add(tempNum);
							}
						}

						if (i > 0)
						{
							m_periodRankingRewardData[i - 1].m_rank_b = rdata.m_rank - 1;
						}
						
						m_periodRankingRewardData.Add(rdata);
					}

					m_phaseComGetPeriodRankingReward++;
				}
				break;
			case 2:
				m_phase = PHASE.RANKING; m_phaseComGetPeriodRankingReward = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}

	//期間ランキング報酬受領
	public void phaseComReceivePeriodRankingReward()
	{
		// This is the only COM_ phase that waits for fades before it sends its request.
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		
		switch (m_phaseComGetReceivePeriodRankingReward)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("stid", m_stageSelectData.m_stageID.ToString());
				m_stWWW.addField("kind", m_recordMode.ToString());
				m_stWWW.setApiUrl("receivePRReward.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetReceivePeriodRankingReward++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject json = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;

					if (sts != 0)
					{
						m_phaseComGetReceivePeriodRankingReward = 100;
						break;
					}

					receiveRankingReward(json);
					m_phaseComGetReceivePeriodRankingReward++;
					if (UserInfo.NUM_RANKING_REWARD > 0)
					{
						UserInfo.NUM_RANKING_REWARD--;
						UserInfo.NUM_RANKING_REWARD_PERIOD--;
						// The map slot comes from the stage ID's last digit and the record mode.
						// Stage ID 1002 in record mode 0 gives 2 - 1 = 1, and a nonzero record
						// mode adds 3, giving 4. Slots 6 and above are left unchanged.
						int idx = m_stageSelectData.m_stageID % 10 - 1;
						if (m_recordMode != 0)
						{
							idx += 3;
						}
						if (idx < 6)
						{
							UserInfo.RANKING_PERIOD_REWARD_MAP[idx] = 0;
						}
					}
				}
				break;
			case 2:
				m_phase = PHASE.RANKING; m_phaseComGetReceivePeriodRankingReward = 0; break;

			case 100:
				shiftSceneReload(0); break;
		}
	}
}
