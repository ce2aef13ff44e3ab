/*
 * Drives the post-race flow as two nested phase machines stepped once per frame from exec. The
 * start steps take a result from the tutorial or post race data to runResult.php. They then build
 * the pages, the achievement queue and the special reward list, and fade in. The result steps
 * slide each page in and play the number effect on the result page. They then apply level and
 * durability to the box and show rank-up, achievements and special rewards in turn. Pages advance
 * on 次へ, the helper's friend request is offered, and finally the user totals are written and the
 * scene switches to home. Friend requests branch to step 20 and return to a saved step.
 */
using System.Collections.Generic;

//----------------------------------------
// レース結果シーン
// 結果を送って報酬を受け取り、ページ(順位 / 結果 / 獲得アイテム)と演出を見せてホームへ
//----------------------------------------
public class RunResultScene : GameSceneBase
{
	public enum PHASE
	{
		START = 0,
		RESULT,
		MAX,
	}

	private TaskManager m_taskMan;
	private PHASE m_phase;
	/// <summary>
	/// Sub-steps 0 to 2 of START.
	/// </summary>
	private int m_phaseStart;
	/// <summary>
	/// Sub-step of RESULT: 0 to 14 for the main flow, 20 and 21 for a friend request.
	/// </summary>
	private int m_phaseResult;
	private int m_phaseReturn;		// フレンド申請後の戻り先

	private RunResultParam m_param;
	private List<FadeMoveObj> m_pageList = new List<FadeMoveObj>();
	private int m_page;
	private RunResultObj m_resultObj;
	private RunResultRankingObj m_rankingObj;
	private RunResultRankUpObj m_rankUpObj;
	private RunResultAchieveEffectObj m_achieveObj;
	private RunResultItemWindowObj m_itemWindowObj;
	private RunResultFriendWindowObj m_friendWindowObj;
	private MenuButtonObj m_nextButtonObj;
	private List<int> m_achieveList = new List<int>();				// 達成演出 1:新記録 2:初クリア 3:コースクリア
	private List<ResultReward> m_spRewardList = new List<ResultReward>();	// 特殊獲得報酬
	private FriendData m_helper;			// 応援ユーザー / ゲスト走者
	private GhostUserData m_applyGhost;		// フレンド申請した対戦相手
	private uint m_applyID;
	private StWWW m_stWWW;

	public override void init()
	{
		m_sceneKey = "リザルト";
		StSound.playBgm(2, true);
		SceneManager.setFade(0, 0, 0, 1);
		ButtonManager.init();
		ScrollManager.init();

		m_taskMan = new TaskManager(6, 6);

		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0, 0, 50);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.deleteBack();
		topBarObj.pageTitle(4);
		m_taskMan.addTail(topBarObj, 2, 2);

		// A guest run's data takes priority over the helper chosen before the race.
		m_helper = MapData.m_guestRunData != null ? MapData.m_guestRunData : GameGlobal.m_helperData;
	}

	public override void exec()
	{
		GameMain.ortho();
		switch (m_phase) {
		case PHASE.START: phaseStart(); break;
		case PHASE.RESULT: phaseResult(); break;
		}
		m_taskMan.execTask();
	}

	public override void draw()
	{
		m_taskMan.drawTask();
		// Killed objects are removed after drawing, so they are gone from the next frame.
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
		ResourceBinder.clearAll();
	}

	public void addPage(FadeMoveObj obj)
	{
		m_pageList.Add(obj);
		// Pages go in task slot 1, while windows and buttons use slot 2.
		m_taskMan.addTail(obj, 1, 1);
	}

	public void friendApply(uint openID, int phaseReturn)
	{
		m_applyID = openID;
		m_phaseReturn = phaseReturn;
		// Jumps straight to the request step. phaseReturn is where step 21 resumes.
		m_phaseResult = 20;
	}

	// レベル・経験値と装備アイテムの耐久をBOXへ
	public void updataBox()
	{
		for (int i = 0; i < m_param.m_prExpList.Count; i++) {
			ResultPRExp e = m_param.m_prExpList[i];
			// Each porter box ID and rider box ID in the reply must exist in BoxManager.
			BoxDataPorter p = BoxManager.getPorterBoxID(e.m_pbID);
			p.m_lv = e.m_plv;
			p.m_exp = e.m_pexp;
			// A negative ability leaves the current value in place.
			if (e.m_pAbility >= 0) p.m_ability = e.m_pAbility;
			BoxDataRider r = BoxManager.getRiderBoxID(e.m_rbID);
			r.m_lv = e.m_rlv;
			r.m_exp = e.m_rexp;
		}
		if (GameGlobal.m_useEquipItemList == null) return;
		foreach (ulong boxID in GameGlobal.m_useEquipItemList) {
			BoxDataItem item = BoxManager.getItemBoxID(boxID);
			// Each equipped item used loses one durability and is removed at 0 or below. Example:
			// durability 1 becomes 0 and the item is removed.
			if (item != null && --item.m_tou <= 0) BoxManager.removeItem(item);
		}
	}

	// 所持数・ランクなど
	public void updataUserInfo()
	{
		// A negative value means no change. Rank, friend max and stamina max use a value of 0 or
		// less for that instead, while experience and distance are always written.
		if (m_param.m_money >= 0) UserInfo.MONEY = m_param.m_money;
		if (m_param.m_sphere_free >= 0) UserInfo.SPHERE_FREE = m_param.m_sphere_free;
		if (m_param.m_crystal >= 0) UserInfo.CRYSTAL = m_param.m_crystal;
		if (m_param.m_water >= 0) UserInfo.WATER = m_param.m_water;
		if (m_param.m_gacha_npoint >= 0) UserInfo.GACHA_POINT = m_param.m_gacha_npoint;
		if (m_param.m_gacha_ppoint >= 0) UserInfo.GACHA_POINT_PAIR = m_param.m_gacha_ppoint;
		UserInfo.EXP = m_param.m_uexp;
		UserInfo.DISTANCE_TOTAL = m_param.m_tdist;
		if (m_param.m_rank > 0) UserInfo.RANK = m_param.m_rank;
		if (m_param.m_friendMax > 0) UserInfo.FRIEND_MAX = m_param.m_friendMax;
		// The current stamina is written only together with a positive maximum.
		if (m_param.m_staminaMax > 0) {
			UserInfo.STAMINA_MAX = m_param.m_staminaMax;
			UserInfo.STAMINA_NOW = m_param.m_stamina;
		}
	}

	public void phaseStart()
	{
		switch (m_phaseStart) {
		case 0:
			if (TutorialManager.checkExecMain()) {
				// The tutorial supplies the result and skips the request, jumping to page setup.
				m_param = TutorialManager.getRunResultParam();
				m_phaseStart = 2;
				break;
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("stid", MapData.m_stageID.ToString());
			m_stWWW.addField("skey", MapData.m_startKey.ToString());
			m_stWWW.addField("goal", GameGlobal.m_goalFlag.ToString());
			m_stWWW.addField("grank", GameGlobal.m_goalRank.ToString());
			m_stWWW.addField("time", GameGlobal.m_ghostData == null ? "0" : GameGlobal.m_ghostData.time.ToString());
			m_stWWW.addField("dist", GameGlobal.m_retireDist.ToString());
			m_stWWW.addField("crys", GameGlobal.m_crystalCount.ToString());
			// Joins the counts with commas, for example 1,0,2.
			m_stWWW.addField("tre", string.Join(",", GameGlobal.m_treasureCount));
			m_stWWW.addField("item", GameGlobal.m_useEquipItemList == null ? "" : string.Join(",", GameGlobal.m_useEquipItemList));
			// The log is sent only with ghost data. Without it, time is sent as 0.
			if (GameGlobal.m_ghostData != null) m_stWWW.addField("log", GhostFileManager.encord_Base64(GameGlobal.m_ghostData));
			m_stWWW.setApiUrl("runResult.php");
			StWWWManager.add(m_stWWW);
			m_phaseStart++;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) break;
			m_param = new RunResultParam();
			m_param.createData(m_stWWW.m_json);
			m_phaseStart++;
			break;
		case 2:
			// ページ: 順位(大会のみ、最初から表示) / 結果 / 通常獲得報酬
			if (MapData.m_mode == RUNGAME_STRUCT.MODE.GHOST) {
				m_rankingObj = new RunResultRankingObj();
				m_rankingObj.setup();
				addPage(m_rankingObj);
			}
			m_resultObj = new RunResultObj();
			m_resultObj.setup(m_param);
			addPage(m_resultObj);
			List<ResultReward> itemList = m_param.getResultItemNormalList();
			if (itemList.Count > 0) {
				RunResultItemNormalListObj itemListObj = new RunResultItemNormalListObj();
				itemListObj.setup(itemList);
				addPage(itemListObj);
			}

			// Achievement codes are queued in the order new record, first clear, course clear.
			// Their reward lists feed one combined special list, with the bonus rewards last.
			if (m_param.m_newRecord != 0) m_achieveList.Add(1);
			if (m_param.m_rewardFSCList != null) {
				m_achieveList.Add(2);
				m_spRewardList.AddRange(m_param.m_rewardFSCList);
			}
			if (m_param.m_rewardFACList != null) {
				m_achieveList.Add(3);
				m_spRewardList.AddRange(m_param.m_rewardFACList);
			}
			if (m_param.m_rewardBonusList != null) m_spRewardList.AddRange(m_param.m_rewardBonusList);

			// 獲得したキャラ・アイテム
			m_param.rewardAddBox();

			// The fade-in starts after the pages are built, and phaseResult waits for it to end.
			SceneManager.fade(1, 8);
			m_phase = PHASE.RESULT;
			break;
		}
	}

	public void phaseResult()
	{
		// Every result step waits for the fade to end. This also holds the final scene change
		// until the fade-out completes.
		if (!SceneManager.checkFadeEnd()) return;

		switch (m_phaseResult) {
		// ページ切り替え
		case 0:
			// The previous page slides out while the new one slides in.
			if (m_page > 0) m_pageList[m_page - 1].fadeOut();
			m_pageList[m_page].fadeIn();
			m_phaseResult++;
			break;
		case 1:
			if (m_pageList[m_page].isFadeMoveActive()) break;
			if (m_pageList[m_page] == m_resultObj) {
				m_resultObj.start();
				m_phaseResult++;
			} else {
				// Pages other than the result page skip the effects and go straight to the next
				// button.
				m_phaseResult = 9;
			}
			break;

		// 数値演出 (タッチでスキップ)
		case 2:
			if (StTouch.getTrigger()) m_resultObj.skip();
			if (!m_resultObj.checkFinishEffect()) break;
			// The box and team data are updated only after the number effect ends or is skipped.
			updataBox();
			m_resultObj.updataRunner();
			OrganaizationManager.resetupTeamItem();
			// Compared before updataUserInfo writes the new rank, so UserInfo.RANK still holds the
			// old value here.
			if (m_param.m_rank > UserInfo.RANK) {
				m_rankUpObj = new RunResultRankUpObj();
				m_rankUpObj.setup(m_param);
				m_taskMan.addTail(m_rankUpObj, 2, 2);
				m_phaseResult = 3;
			} else {
				m_phaseResult = 4;
			}
			break;
		case 3:
			if (m_rankUpObj.checkTouch()) {
				m_rankUpObj.kill();
				m_phaseResult++;
			}
			break;

		// 達成演出
		case 4:
			// Steps 4 and 5 loop once for each queued achievement, taking the front entry each
			// time.
			if (m_achieveList.Count == 0) {
				m_phaseResult = 6;
				break;
			}
			m_achieveObj = new RunResultAchieveEffectObj();
			m_achieveObj.setup(m_achieveList[0]);
			m_achieveList.RemoveAt(0);
			m_taskMan.addTail(m_achieveObj, 2, 2);
			m_phaseResult++;
			break;
		case 5:
			if (m_achieveObj.checkTouch()) {
				m_achieveObj.kill();
				m_phaseResult = 4;
			}
			break;

		// 特殊獲得報酬
		case 6:
			if (m_spRewardList.Count == 0) {
				m_phaseResult = 9;
				break;
			}
			m_itemWindowObj = new RunResultItemWindowObj();
			// All special rewards are shown together in a single window.
			m_itemWindowObj.setup(m_spRewardList);
			m_taskMan.addTail(m_itemWindowObj, 2, 2);
			m_phaseResult++;
			break;
		case 7:
			if (m_itemWindowObj.checkTouchOutWindow()) {
				m_itemWindowObj.kill();
				m_phaseResult = 9;
			}
			break;

		// 次へ
		case 9:
			// Created once. Later visits to step 9 reuse the same button.
			if (m_nextButtonObj == null) {
				m_nextButtonObj = new MenuButtonObj();
				m_nextButtonObj.load("Graphics/UI/anim/result.bytes");
				m_nextButtonObj.setTransBottomXYZ(440, 56, 0);
				m_nextButtonObj.changeSeq(22);
				m_nextButtonObj.setSize(240, 80);
				m_nextButtonObj.regist("次へ");
				m_taskMan.addTail(m_nextButtonObj, 2, 2);
			}
			m_phaseResult++;
			break;
		case 10:
			// A friend-send press on the ranking page starts a request that resumes at step 10.
			if (m_rankingObj != null && m_rankingObj.checkTouchFriendSend()) {
				m_applyGhost = m_rankingObj.getGhostUserData();
				friendApply(m_applyGhost.m_openID, 10);
			} else if (ButtonManager.checkPressKey("次へ", true)) {
				m_page++;
				// Going past the last page moves to the helper step. Example: with 3 pages, m_page
				// 3 gives step 11.
				m_phaseResult = m_page < m_pageList.Count ? 0 : 11;
			}
			break;

		// 応援ユーザー
		case 11:
			if (m_helper == null) {
				m_phaseResult = 13;
				break;
			}
			m_friendWindowObj = new RunResultFriendWindowObj();
			m_friendWindowObj.open(m_helper, m_param);
			m_taskMan.addTail(m_friendWindowObj, 2, 2);
			m_phaseResult++;
			break;
		case 12:
			if (ButtonManager.checkPressKey("フレンド申請", true)) {
				// A request for the helper resumes at step 13. The window is closed and killed on
				// either press.
				friendApply(m_helper.m_openID, 13);
			} else if (ButtonManager.checkPressKey("閉じる", true)) {
				m_phaseResult = 13;
			} else {
				break;
			}
			// Reached only after one of the two presses, since every other frame breaks out above.
			m_friendWindowObj.close();
			m_friendWindowObj.kill();
			break;

		// ホームへ
		case 13:
			updataUserInfo();
			SceneManager.fade(2, 8);
			m_phaseResult++;
			break;
		case 14:
			SceneManager.changeScene(new MenuHomeScene());
			break;

		// フレンド申請
		case 20:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_applyID.ToString());
			m_stWWW.setApiUrl("friendApply.php");
			StWWWManager.add(m_stWWW);
			m_phaseResult++;
			break;
		case 21:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) break;
			// Only requests from the ranking page set m_applyGhost. Its m_friend is set to 2 and
			// the ranking page is refreshed.
			if (m_applyGhost != null) {
				m_applyGhost.m_friend = 2;
				m_rankingObj.updataSelectData();
				m_applyGhost = null;
			}
			// Returns to the step saved by friendApply once the reply is complete.
			m_phaseResult = m_phaseReturn;
			break;
		}
	}
}
