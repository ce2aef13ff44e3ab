/*
 * Runs the gacha screen as a per-frame phase machine. init builds the background, top bar,
 * user-parameter window and menu spacer into a TaskManager. Each frame, exec runs the handler for
 * m_phase and then all tasks, and draw renders the tasks and then removes the killed ones. Every
 * handler advances its own step counter, and detours (sphere purchase, master-data fetch) save the
 * phase to return to before switching. A draw flows SELECT → COM_GACHA, which parses the server
 * result into pending lists, → RESULT, which hands them to GachaSceneManager for the performance
 * scene and later adds them to BoxManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaScene : GameSceneBase
{
	/// <summary>
	/// Cast to int and passed to TaskManager.addTail as draw and exec priorities: BG gives 0 for
	/// the background and OBJ gives 1 for the gacha object, while windows and bars here pass the
	/// literal 2.
	/// </summary>
	private enum DRAW_ORDER
	{
		BG,
		OBJ,

		MAX,
	};
	private enum EXEC_ORDER
	{
		BG,
		OBJ,
		
		MAX,
	};
	
	/// <summary>
	/// exec dispatches on this value to one handler. Each handler reads its own step counter field
	/// below, so re-entering a phase resumes at whatever step that counter holds.
	/// </summary>
	private enum PHASE
	{
		START,
		SELECT,
		RESULT,
		BUY_SPHERE,
		COM_MASTERDATA,
		COM_GETPORTER,
		COM_GETRIDER,
		COM_BOXDATA,
		COM_GACHA,
		COM_SELL,
		
		MAX,
	};
	
	private TaskManager					m_taskMan;
	private PHASE						m_phase;
	/// <summary>
	/// Step counters for the START, SELECT and RESULT handlers; SELECT uses blocks of numbers (10s,
	/// 20s, 50s, 100s, 200s, 300s, 400s, 500s, 1000s) for separate sub-flows that each end by
	/// returning to 0.
	/// </summary>
	private int							m_phaseStart;
	private int							m_phaseSelect;
	private int							m_phaseResult;
	
	/// <summary>
	/// Phase restored when the sphere purchase detour finishes; written by shiftBuySphere.
	/// </summary>
	private PHASE						m_phaseReturnBuySpere;
	private int							m_phaseBuySphere;
	
	/// <summary>
	/// Phase restored after the master-data fetch succeeds; written by shiftComGetMaster, so the
	/// same fetch can serve both START and the SELECT period-change flow.
	/// </summary>
	private PHASE						m_phaseReturnComGetMaster;
	private int							m_phaseComMasterData;
	private int							m_phaseComGetPorter;
	private int							m_phaseComGetRiedr;
	private int							m_phaseComBoxData;
	private int							m_phaseComGacha;
	private int							m_phaseComSell;
	/// <summary>
	/// Set when a draw request fails: the text shown in the OK window and the server status, where
	/// 205 returns to selection and any other status reloads the scene.
	/// </summary>
	private string						m_errorMag					= string.Empty;
	private int							m_errorSts;

	/// <summary>
	/// Gacha chosen with the gacha button in SELECT step 0; read by the box-full check, the
	/// confirmation window and the execGacha request.
	/// </summary>
	private GachaData					m_gachaData;
	private GachaGroupData				m_gachaGroupData;

	private TopBarObj					m_topBarObj;
	private CommonWindowObj				m_cWindowObj;
	private WebviewWindowObj			m_webWindowObj;
	private GachaObj					m_gachaObj;
	private GachaConfirmWindowObj		m_gachaConfirmWindowObj;
	private BoxOverWindowObj			m_boxOverWindowObj;

	/// <summary>
	/// Number of gacha groups open at the last check, or -1 when no baseline has been taken yet.
	/// </summary>
	private int							m_openGachaGroupCount		= -1;
	private int							m_closeGachaGroupCount		= -1;

	/// <summary>
	/// Box lists captured in phaseComBoxData before refetching, so listup can tell which box IDs
	/// are new.
	/// </summary>
	private List<BoxDataPorter>			m_keepBoxDataPorter;
	private List<BoxDataRider>			m_keepBoxDataRider;
	private List<string>				m_gachaResultList;

	/// <summary>
	/// m_categoryNum is -1 until a category is shown, so the first changeCategory call is never
	/// skipped; m_categoryChangeNum is the target for SELECT steps 10-12.
	/// </summary>
	private int							m_categoryNum				= -1;
	private int							m_categoryChangeNum			= 1;
	
	/// <summary>
	/// Results of the last draw waiting to be shown and boxed; the pair porter and rider come from
	/// the friend's side and carry box ID 0, and the sell lists hold box IDs as decimal strings.
	/// </summary>
	private List<BoxDataPorter>			m_getPorterList;
	private List<BoxDataRider>			m_getRiderList;
	private BoxDataPorter				m_getPairPorter;
	private BoxDataRider				m_getPairRider;
	private List<string>				m_sellPorterList;
	private List<string>				m_sellRiderList;		

	/// <summary>
	/// change_gid from the draw response; any value above 0 makes RESULT reload the whole scene
	/// after the performance.
	/// </summary>
	private int							m_changeGachaID				= -1;


	//---------------------------------------------------------------------------
	// フォントオブジェクト
	//---------------------------------------------------------------------------
	private FontObj						m_pointFontObj;
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	private StWWW						m_stWWW;



	//---------------------------------------------------------------------------
	// 初期化処理
	//---------------------------------------------------------------------------
	public override void init()
	{
		
		m_sceneKey = "ガチャ";
		
		// フェードの設定
		SceneManager.setFade(0.0f, 0.0f, 0.0f, 1.0f);
		
		// ボタンマネージャー初期化
		ButtonManager.init();
		
		// スクロールマネージャー初期化
		ScrollManager.init();

		// タスクマネージャ－のインスタンスを生成
		m_taskMan = new TaskManager(6, 6);

		// 背景オブジェクト
		TexObj texObj = new TexObj();
		// Drawn at z 50 and centered, registered with the BG priorities so it sits under
		// everything else.
		texObj.load(PATH_TEX.MENU_BG(2));
		texObj.setTransXYZ(0.0f, 0.0f, 50.0f);
		texObj.setCentering(true);
		
		// タスクマネージャーに登録
		m_taskMan.addTail(texObj,	(int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);
		
		// ゲーム上背景のオブジェクト
		TopBarObj topBarObj  = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle(1);

		// タスクマネージャーに登録
		m_taskMan.addTail(topBarObj,	2, 2);
		// Kept because category changes and result returns rewrite its title and counter.
		m_topBarObj = topBarObj;

		// ユーザパラメータ
		UserParamWindowObj userParamWindowObj = new UserParamWindowObj();
		userParamWindowObj.setTransTopXYZ(128, -42, 0);
		userParamWindowObj.setup(1);
		// タスクマネージャーに登録
		m_taskMan.addTail(userParamWindowObj, 2, 2);
		
		// メニュー
		MenuSideController.create(null);
		// メニュー分調整
		MenuSideDummyObj menuSideDummyObj = null;
		menuSideDummyObj = new MenuSideDummyObj();
		menuSideDummyObj.setup();
		m_taskMan.addTail(menuSideDummyObj, 2, 2);

		// All buttons and scrolls stay asleep through loading and fade-in until phaseStart step 5
		// wakes them; during the main tutorial this call does nothing.
		buttonScrollSleep(true);
	}
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public override void exec()
	{
		// Sets the orthographic projection before any phase logic or task runs this frame.
		GameMain.ortho();
		
		//フェーズ管理
		switch (m_phase) {
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.RESULT:
			phaseResult();
			break;
		case PHASE.BUY_SPHERE:
			phaseBuySphere();
			break;
		case PHASE.COM_MASTERDATA:
			phaseComMasterData();
			break;
		case PHASE.COM_BOXDATA:
			phaseComBoxData();
			break;
		case PHASE.COM_GACHA:
			phaseComGacha();
			break;
		case PHASE.COM_SELL:
			phaseComSell();
			break;
		}

		// 全タスク実行
		m_taskMan.execTask();
	}


	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public override void draw()
	{
		// カリングOFF
		StRenderer.setCullingFlag(false);
		// Zバッファオフ
		StRenderer.setDepthFlag(false);
		
		// 全タスク描画
		m_taskMan.drawTask();
		
		// 消去フラグが建っているタスクを除外
		m_taskMan.removeKillFlagTask();
	}
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public override void exit()
	{
		// タスクマネージャー開放
		m_taskMan = null;

		// リソースの全解放
		ResourceBinder.clearAll();

		// メニュー抹殺
		MenuSideController.delete();
		// 内部情報抹殺
		GachaSceneManager.exitReset();
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void createGachaObj()
	{
		// Called once from phaseStart step 3, after master data has arrived, because the object
		// and category setup read the gacha database.
		m_gachaObj = new GachaObj();
		m_gachaObj.setup();
		m_taskMan.addTail(m_gachaObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);

		// During the main tutorial with the gacha tutorial pending, gacha 9 is shown in tutorial
		// mode with title 0 and no counter, and the method returns with m_categoryNum still -1. If
		// the gacha tutorial is not pending, the tutorial is finished instead.
		if (TutorialManager.checkExecMain()) {
			if (DatabaseManager.checkGachaTutorial()) {
				m_gachaObj.setGacha(9);
				m_gachaObj.setupTutorial();
				m_topBarObj.pageTitle(0);
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				return;
			}
			else {
				TutorialManager.finish();
			}
		}
		// A pair friend already stored in GachaSceneManager opens the pair category 3; otherwise
		// the porter category 1 is shown.
		if (GachaSceneManager.m_pairGachaFriendData != null) {
			changeCategory(3);
		}
		else {
			changeCategory(1);
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void changeCategory(int category)
	{
		// Re-selecting the shown category is a no-op; SELECT step 1002 sets m_categoryNum to -1 to
		// force a full reapply.
		if (m_categoryNum == category) {
			return;
		}

		// カテゴリ
		m_categoryNum = category;
		m_gachaObj.changeCategory(category);
		m_gachaObj.setGacha(category);

		// Resets the counter number to white before the category-specific setup.
		m_topBarObj.setNumColor(1, 1, 1, 1);

		// 1 shows porter box count against BOX_PORTER_MAX, 2 rider count against BOX_RIDER_MAX, 4
		// the gacha points and 3 the pair gacha points, both with -1 as the second argument. Any
		// other value changes the gacha object but leaves the title and counter as they were.
		switch (m_categoryNum) {
		case 1:
			m_topBarObj.pageTitle(31);
			m_topBarObj.setOverColorType(2);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
			m_topBarObj.setNum(BoxManager.getPorterCount(), UserInfo.BOX_PORTER_MAX);
			break;
		case 2:
			m_topBarObj.pageTitle(32);
			m_topBarObj.setOverColorType(2);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
			m_topBarObj.setNum(BoxManager.getRiderCount(), UserInfo.BOX_RIDER_MAX);
			break;
		case 4:
			m_topBarObj.pageTitle(33);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.GACHAPOINT);
			m_topBarObj.setNum(UserInfo.GACHA_POINT, -1);
			break;
		case 3:
			m_topBarObj.pageTitle(34);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.PAIRGACHAPOINT);
			m_topBarObj.setNum(UserInfo.GACHA_POINT_PAIR, -1);
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void updataCategory()
	{
		// Same title and counter mapping as changeCategory but without touching the gacha object
		// or the number color; RESULT step 4 calls it so counts and points shown after a draw
		// reflect the new box contents and server values.
		switch (m_categoryNum) {
		case 1:
			m_topBarObj.pageTitle(31);
			m_topBarObj.setOverColorType(2);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
			m_topBarObj.setNum(BoxManager.getPorterCount(), UserInfo.BOX_PORTER_MAX);
			break;
		case 2:
			m_topBarObj.pageTitle(32);
			m_topBarObj.setOverColorType(2);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
			m_topBarObj.setNum(BoxManager.getRiderCount(), UserInfo.BOX_RIDER_MAX);
			break;
		case 4:
			m_topBarObj.pageTitle(33);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.GACHAPOINT);
			m_topBarObj.setNum(UserInfo.GACHA_POINT, -1);
			break;
		case 3:
			m_topBarObj.pageTitle(34);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.PAIRGACHAPOINT);
			m_topBarObj.setNum(UserInfo.GACHA_POINT_PAIR, -1);
			break;
		}
	}
	
	//---------------------------------------------------------------------------
	// ボタンスクロールを全部眠らせる
	// 操作する必要のないチュートリアルの場合を考慮する
	//---------------------------------------------------------------------------
	public void buttonScrollSleep(bool flag)
	{
		// The main tutorial keeps its own control over input, so the sleep state is left
		// untouched.
		if (TutorialManager.checkExecMain()) {
			return;
		}
		ButtonManager.sleepAll(flag);
		ScrollManager.sleepAll(flag);
	}


	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void saveButtonScroll()
	{
		// Stores the current buttons and scrolls under the key "ガチャ初期" and clears the managers so
		// overlay windows register on an empty set. loadButtonScroll must follow before the stored
		// set is needed again: SELECT steps 5 and 101, COM_GACHA step 10 and RESULT step 1 do
		// this.
		ButtonManager.activeAll(false);
		ButtonManager.keepList("ガチャ初期");
		ButtonManager.reset();
		
		ScrollManager.activeAll(false);
		ScrollManager.keepList("ガチャ初期");
		ScrollManager.reset();
	}
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void loadButtonScroll()
	{
		// Reverses saveButtonScroll: restores the stored lists, reactivates them and deletes the
		// stored copy, so a second call has nothing left under the key.
		ButtonManager.restoreList("ガチャ初期", false);
		ButtonManager.activeAll(true);
		ButtonManager.deleteList("ガチャ初期");
		
		ScrollManager.restoreList("ガチャ初期");
		ScrollManager.activeAll(true);
		ScrollManager.deleteList("ガチャ初期");
	}

	//---------------------------------------------------------------------------
	// ガチャ地帯が変更がされているかのチェック
	//---------------------------------------------------------------------------
	public bool checkGachaChange()
	{
		// チュートリアル中は何もしない
		if (TutorialManager.checkExecMain()) {
			// Period changes are ignored during the main tutorial and while the side menu is open.
			return false;
		}
		//メニューが開いているなら何もしない
		if (!MenuSideController.checkClose()) {
			return false;
		}

		List<GachaGroupData> gachaGroupDataList;
		gachaGroupDataList = DatabaseManager.getGachaGropuData(-1);
		if (gachaGroupDataList == null) {
			return false;
		}

		// A group counts as open when open_date ≤ now < close_date, so a group closing exactly now
		// is already excluded.
		long nowTime = UserInfo.getUnixUtcTimeNowCS();
		int openCount = 0;

		for (int i = 0; i < gachaGroupDataList.Count; i++) {
			if (gachaGroupDataList[i].m_open_date <= nowTime && nowTime < gachaGroupDataList[i].m_close_date) {
				openCount++;
			}
		}

		// The first call only records the baseline. A later different count, for example 3 open
		// groups then 2, returns true and clears the baseline back to -1, so the following call
		// takes a fresh baseline rather than reporting the same change again.
		if (m_openGachaGroupCount == -1) {
			m_openGachaGroupCount = openCount;
		}
		else {
			if (m_openGachaGroupCount != openCount) {
				// ここで開始に戻すとループするのでしない
				m_openGachaGroupCount = -1;
				return true;
			}
		}

		return false;
	}
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void resultPREnterBox()
	{
		// Adds the pending draw results to BoxManager and then clears them, so calling it twice
		// adds nothing the second time; null lists are skipped.
		if (m_getPorterList != null) {
			for (int i = 0; i < m_getPorterList.Count; i++) {
				BoxManager.addPorter(m_getPorterList[i]);
			}
		}
		if (m_getRiderList != null) {
			for (int i = 0; i < m_getRiderList.Count; i++) {
				BoxManager.addRider(m_getRiderList[i]);
			}
		}
		m_getPorterList = null;
		m_getRiderList = null;
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void listup()
	{
		// Builds display lines for box entries whose box ID is not in the snapshot from
		// phaseComBoxData, prefixed "P : " or "R : " with the master-data name. The check is a
		// nested scan, so cost grows with box size times snapshot size, and both snapshots must be
		// set first.
		bool flag = false;

		m_gachaResultList = new List<string>();

		List<BoxDataPorter> porter = BoxManager.m_porter;

		for (int i = 0; i < porter.Count; i++) {
			flag = false;
			for (int j = 0; j < m_keepBoxDataPorter.Count; j++) {
				if (porter[i].m_boxID == m_keepBoxDataPorter[j].m_boxID) {
					flag = true;
					break;
				}
			}
			if (!flag) {
				m_gachaResultList.Add("P : " + DatabaseManager.getPorter(porter[i].m_id).m_name);
			}
		}

		List<BoxDataRider> rider = BoxManager.m_rider;

		for (int i = 0; i < rider.Count; i++) {
			flag = false;
			for (int j = 0; j < m_keepBoxDataRider.Count; j++) {
				if (rider[i].m_boxID == m_keepBoxDataRider[j].m_boxID) {
					flag = true;
					break;
				}
			}
			if (!flag) {
				m_gachaResultList.Add("R : " + DatabaseManager.getRider(rider[i].m_id).m_name);
			}
		}

	}

	public void makeSellList()
	{
		List<BoxDataPorter> porter = BoxManager.m_porter;
		List<BoxDataRider> rider = BoxManager.m_rider;

		m_sellPorterList = new List<string>();
		m_sellRiderList = new List<string>();

		// Collects the box numbers placed in the 5 teams × 4 pairs, 20 for porters and 20 for
		// riders. Any owned box not among them becomes a sell candidate: with owned porters 11, 12
		// and 13 and only 12 placed in a team, m_sellPorterList becomes "11", "13".
		List<ulong> org_porter = new List<ulong>();
		List<ulong> org_rider = new List<ulong>();
		for (int i = 0; i < 5; i++) {
			org_porter.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[0].m_pBoxNum);
			org_porter.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[1].m_pBoxNum);
			org_porter.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[2].m_pBoxNum);
			org_porter.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[3].m_pBoxNum);

			org_rider.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[0].m_rBoxNum);
			org_rider.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[1].m_rBoxNum);
			org_rider.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[2].m_rBoxNum);
			org_rider.Add(OrganaizationManager.m_orgTeam[i].m_orgPair[3].m_rBoxNum);
		}

		bool flag = false;

		for (int i = 0; i < porter.Count; i++) {
			flag = true;
			for (int j = 0; j < org_porter.Count; j++) {
				if (org_porter[j] == porter[i].m_boxID) {
					flag = false;
					break;
				}
			}
			if (flag) {
				m_sellPorterList.Add(porter[i].m_boxID.ToString());
			}
		}

		for (int i = 0; i < rider.Count; i++) {
			flag = true;
			for (int j = 0; j < org_rider.Count; j++) {
				if (org_rider[j] == rider[i].m_boxID) {
					flag = false;
					break;
				}
			}
			if (flag) {
				m_sellRiderList.Add(rider[i].m_boxID.ToString());
			}
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void shiftBuySphere()
	{
		// Remembers the current phase so phaseBuySphere can return to it once the purchase scene
		// comes back.
		m_phaseReturnBuySpere = m_phase;
		m_phase = PHASE.BUY_SPHERE;
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void setGachaPR()
	{
		// Needs GachaSceneManager's result lists, which RESULT step 1 assigns just before calling
		// this. Rarity starts at 0, so empty or null lists behave like rarity 0.
		byte	rarity = 0;
		int		id = 0;

		// ポーターの最高レアリティを検索
		if (GachaSceneManager.m_getPorterList != null) {
			for (int i = 0; i < GachaSceneManager.m_getPorterList.Count; i++) {
				id = GachaSceneManager.m_getPorterList[i].m_id;
				rarity = (byte)System.Math.Max(rarity, DatabaseManager.getPorter(id).m_rarity);
			}
		}

		// ライダーの最高レアリティを検索
		if (GachaSceneManager.m_getRiderList != null) {
			for (int i = 0; i < GachaSceneManager.m_getRiderList.Count; i++) {
				id = GachaSceneManager.m_getRiderList[i].m_id;
				rarity = (byte)System.Math.Max(rarity, DatabaseManager.getRider(id).m_rarity);
			}
		}

		// Rarity 2 or lower picks the first ID pair. Higher rarity defaults to the second pair,
		// then rolls Random.Range(0, 4), an integer in 0..3, where any value but 0 wins. Rarity 5
		// gets the fourth pair with chance 3/4; failing that, it and rarity 4 roll again for the
		// third pair with chance 3/4. So rarity 5 ends on the fourth pair 12/16, the third 3/16
		// and the second 1/16.
		if (rarity <= 2) {
			GachaSceneManager.m_performancePorterID = 10000102;
			GachaSceneManager.m_performanceRiderID = 20000102;
		}
		else {
			GachaSceneManager.m_performancePorterID = 10000203;
			GachaSceneManager.m_performanceRiderID = 20000203;
			if (rarity == 5) {
				if (Random.Range(0, 4) != 0) {
					GachaSceneManager.m_performancePorterID = 10000405;
					GachaSceneManager.m_performanceRiderID = 20000405;
					return;
				}
			}
			if (rarity > 3) {
				if (Random.Range(0, 4) != 0) {
					GachaSceneManager.m_performancePorterID = 10000304;
					GachaSceneManager.m_performanceRiderID = 20000304;
					return;
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void shiftComGetMaster()
	{
		// COM_MASTERDATA returns to the phase saved here, and the caller's step counter is left as
		// set, so the caller resumes at its next step after the fetch.
		m_phaseReturnComGetMaster = m_phase;
		m_phase = PHASE.COM_MASTERDATA;
	}


	//---------------------------------------------------------------------------
	// 通信
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	// 開始フェーズ
	//---------------------------------------------------------------------------
	public void phaseStart()
	{
		// Every step waits for any running fade to end first.
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		switch (m_phaseStart) {
		case 0:
			// Steps 0-1 start the resource check and poll until it reports finished.
			SceneManager.startCheckResource();
			m_phaseStart++;
			break;
		case 1:
			if (SceneManager.checkFinishCheckResource()) {
				m_phaseStart++;
			}
			break;
		case 2:
			// Detours to COM_MASTERDATA with the counter already moved to 3, so createGachaObj
			// runs only after the gacha database exists.
			shiftComGetMaster();
			m_phaseStart++;
			break;
		case 3:
			createGachaObj();
			m_phaseStart++;
			break;
		case 4:
			SceneManager.fade(1, 8);
			m_phaseStart++;
			break;
		case 5:
			// Wakes the input put to sleep in init and hands control to SELECT.
			buttonScrollSleep(false);
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		switch (m_phaseSelect) {
		case 0:
			//ガチャ地帯が変更されたら
			if (checkGachaChange() && MenuSideController.checkClose()) {
				m_phaseSelect = 1000;
				break;
			}

			// Only the first matching button in this chain is handled in a frame, in the order
			// written.
			if (ButtonManager.checkPressKey("スフィア購入", true) || ButtonManager.checkPressKey("有償スフィア購入1", true) || ButtonManager.checkPressKey("有償スフィア購入10", true)) {
				shiftBuySphere();
			}
			else if (ButtonManager.checkPressKey("戻る", true)) {
				m_phaseSelect = 200;
			}
			else if (ButtonManager.checkPressKey("ポーターガチャ", true)) {
				m_categoryChangeNum = 1;
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("ライダーガチャ", true)) {
				m_categoryChangeNum = 2;
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("ペアガチャ", true)) {
				m_categoryChangeNum = 3;
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("無料ガチャ", true)) {
				m_categoryChangeNum = 4;
				m_phaseSelect = 10;
			}
			else if (m_gachaObj.checkButtonGacha()) {
				m_gachaData = m_gachaObj.getSelectGachaData();
				m_phaseSelect++;
			}
			else if (m_gachaObj.checkButtonLineup()) {
				m_gachaGroupData = m_gachaObj.getSelectGachaGroupData();
				m_phaseSelect = 50;
			}
			else if (m_gachaObj.checkButtonUser()) {
				m_phaseSelect = 20;
			}
			else if (ButtonManager.checkPressKey("ガチャ履歴", true)) {
				m_phaseSelect = 500;
			}
			else if (ButtonManager.checkPressKey("特定商取引", true)) {
				m_phaseSelect = 300;
			}
			else if (ButtonManager.checkPressKey("資金決済法", true)) {
				m_phaseSelect = 400;
			}
			break;
		// 開始
		case 1:
			// The counter moves to 2 (confirmation) by default and is overridden to 100 when the
			// draw would overflow the box.
			saveButtonScroll();

			m_phaseSelect++;
		
			//回す前のボックスオーバーチェック
			if (m_gachaData.m_kind == 1) {
				//無料スフィアが使えるか
				if (m_gachaData.m_sphere_free > 0) {
					if (BoxManager.getPorterCount() >= UserInfo.BOX_PORTER_MAX) {
						m_phaseSelect = 100;
					}
				}
				else {
					if (BoxManager.checkOverMaxPorter(m_gachaData.m_charaCount)) {
						m_phaseSelect = 100;
					}
				}
			}
			else if (m_gachaData.m_kind == 2) {
				//無料スフィアが使えるか
				if (m_gachaData.m_sphere_free > 0) {
					if (BoxManager.getRiderCount() >= UserInfo.BOX_RIDER_MAX) {
						m_phaseSelect = 100;
					}
				}
				else {
					if (BoxManager.checkOverMaxRider(m_gachaData.m_charaCount)) {
						m_phaseSelect = 100;
					}
				}
			}
			else if (m_gachaData.m_kind == 3) {
				if (BoxManager.checkOverMaxPorter(m_gachaData.m_charaCount)) {
					m_phaseSelect = 100;
				}
				if (BoxManager.checkOverMaxRider(m_gachaData.m_charaCount)) {
					m_phaseSelect = 100;
				}
			}
			else if (m_gachaData.m_kind == 4) {
				if (BoxManager.getPorterCount() >= UserInfo.BOX_PORTER_MAX
				    || BoxManager.getRiderCount() >= UserInfo.BOX_RIDER_MAX) {
					m_phaseSelect = 100;
				}
			}
			break;
		case 2:
			m_gachaConfirmWindowObj = new GachaConfirmWindowObj();
			// Only the pair gacha (kind 3) passes the chosen friend to the confirmation window.
			if (m_gachaData.m_kind == 3) {
				m_gachaConfirmWindowObj.setup(m_gachaData, GachaSceneManager.m_pairGachaFriendData);
			} else {
				m_gachaConfirmWindowObj.setup(m_gachaData, null);
			}
			m_taskMan.addTail(m_gachaConfirmWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 3:
			if (ButtonManager.checkPressKey("まわす", true)) {
				m_phaseSelect++;
			}
			else if (ButtonManager.checkPressKey("閉じる", true)) {
				m_phaseSelect = 5;
			}
			break;
		case 4:
			// The saved buttons are not restored here; COM_GACHA error handling or RESULT step 1
			// restores them later.
			m_gachaConfirmWindowObj.kill();
			m_gachaConfirmWindowObj = null;
			m_phaseSelect = 0;
			m_phase = PHASE.COM_GACHA;
			break;
		case 5:
			m_gachaConfirmWindowObj.kill();
			m_gachaConfirmWindowObj = null;
			loadButtonScroll();
			m_phaseSelect = 0;
			break;
		// ボタンマネージャがすでに飛んでいるので想定しないボタンが入ってくる
		case 10:
			// Pressing the category already shown returns straight to waiting. Otherwise input
			// sleeps while the gacha object fades out in step 10, the category changes and fades
			// in at step 11, and input wakes at step 12.
			if (m_categoryNum == m_categoryChangeNum) {
				m_phaseSelect = 0;
			}
			else {
				buttonScrollSleep(true);
				m_gachaObj.fadeOut();
				m_phaseSelect++;
			}
			break;
		case 11:
			if (!m_gachaObj.isFadeMoveActive()) {
				changeCategory(m_categoryChangeNum);
				m_gachaObj.fadeIn();
				m_phaseSelect++;
			}
			break;
		case 12:
			if (!m_gachaObj.isFadeMoveActive()) {
				buttonScrollSleep(false);
				m_phaseSelect = 0;
			}
			break;
		case 20:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 21:
			// Opens the support list to pick a pair friend. The friend it returns becomes the pair
			// gacha partner, and the gacha object is set up again with it in step 23.
			SupportListSceneManager.changeSupportListScene(SupportListSceneManager.MODE.PAIRGACHA);
			m_phaseSelect++;
			break;
		case 22:
			SupportListSceneManager.restoreScene();
			m_phaseSelect++;
			break;
		case 23:
			GachaSceneManager.m_pairGachaFriendData = SupportListSceneManager.m_friendData;
			m_gachaObj.resetup();
			SceneManager.fade(1, 8);
			m_phaseSelect++;
			break;
		case 24:
			m_phaseSelect = 0;
			break;
		case 50:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 51:
			// Shows the lineup of the group picked with the lineup button and fades back in
			// afterwards.
			GachaLineupSceneManager.changeGachaLineupScene(m_gachaGroupData);
			m_phaseSelect++;
			break;
		case 52:
			GachaLineupSceneManager.restoreScene();
			m_phaseSelect++;
			break;
		case 53:
			SceneManager.fade(1, 8);
			m_phaseSelect++;
			break;
		case 54:
			m_phaseSelect = 0;
			break;
		// ボックスオーバー
		case 100:
			// Closes any common window still open before showing the box-full window; after it
			// finishes, the buttons saved in step 1 are restored.
			if (m_cWindowObj != null) {
				m_cWindowObj.close();
				m_cWindowObj.kill();
				m_cWindowObj = null;
			}
			m_boxOverWindowObj = new BoxOverWindowObj();
			m_boxOverWindowObj.open(2);
			m_taskMan.addTail(m_boxOverWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 101:
			if (m_boxOverWindowObj.checkFinish()) {
				m_boxOverWindowObj.kill();
				m_boxOverWindowObj = null;
				loadButtonScroll();
				m_phaseSelect = 0;
			}
			break;
		// 戻る
		case 200:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 201:
			// Leaves for the home scene after the fade-out started in step 200.
			SceneManager.changeScene(new MenuHomeScene());
			break;
		// 特定商取引
		case 300:
			m_webWindowObj = new WebviewWindowObj();
			// Step 300 opens a web view, step 301 closes it on the close button, Escape or a CLOSE
			// order from the page, and step 302 waits for the close to end before killing it.
			m_webWindowObj.open("https://www.game.example/webview/ibostl.html", 4);
			m_taskMan.addTail(m_webWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 301:
			if (ButtonManager.checkPressKey("閉じる", true) || Input.GetKeyDown(KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE")) {
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 302:
			if (m_webWindowObj.checkCloseEnd()) {
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		// 資金決済法
		case 400:
			m_webWindowObj = new WebviewWindowObj();
			// Same open, close and wait sequence as steps 300-302, with a different page and open
			// argument.
			m_webWindowObj.open("https://www.game.example/webview/nbotfsm.html", 3);
			m_taskMan.addTail(m_webWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 401:
			if (ButtonManager.checkPressKey("閉じる", true) || Input.GetKeyDown(KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE")) {
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 402:
			if (m_webWindowObj.checkCloseEnd()) {
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		// ガチャ履歴
		case 500:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 501:
			// Shows the gacha history between a fade-out and a fade-in, then returns to step 0.
			GachaHistorySceneManager.changeGachaHistoryScene();
			m_phaseSelect++;
			break;
		case 502:
			GachaHistorySceneManager.restoreScene();
			m_phaseSelect++;
			break;
		case 503:
			SceneManager.fade(1, 8);
			m_phaseSelect++;
			break;
		case 504:
			m_phaseSelect = 0;
			break;
		// ガチャ地帯が終了していたらもう一度はじめから
		case 1000:
			// Input sleeps and the gacha object fades out before master data is refetched.
			buttonScrollSleep(true);
			m_gachaObj.fadeOut();
			m_phaseSelect++;
			break;
		case 1001:
			if (!m_gachaObj.isFadeMoveActive()) {
				// COM_MASTERDATA saves SELECT as the return phase, and the counter then moves to
				// 1002, so that step runs once the fetch succeeds.
				shiftComGetMaster();
				m_phaseSelect++;
			}
			break;
		case 1002:
			// Clearing the category forces changeCategory in step 11 to reapply it to the
			// refreshed data, and step 11 then fades the object back in.
			m_categoryNum = -1;
			m_phaseSelect = 11;
			break;
		}
				
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseResult()
	{
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		switch (m_phaseResult) {
		case 0:
			SceneManager.fade(2, 8);
			m_phaseResult++;
			break;
		case 1:			// 演出シーンの準備
			// Restores the buttons saved in SELECT step 1 before entering the performance scene.
			loadButtonScroll();

			GachaSceneManager.resetPerformanceSendData();

			GachaSceneManager.m_getPorterList = m_getPorterList;
			GachaSceneManager.m_getRiderList = m_getRiderList;
			GachaSceneManager.m_gachaKind = m_gachaData.m_kind;
			// Relies on both pending lists being non-null, which a successful COM_GACHA response
			// guarantees.
			GachaSceneManager.m_getCount = m_getPorterList.Count + m_getRiderList.Count;
			// The pair gacha shows the player's home porter and rider next to the friend's pair,
			// along with the pair characters from the draw; other kinds choose their IDs by rarity
			// in setGachaPR.
			if (GachaSceneManager.m_gachaKind == 3) {
				GachaSceneManager.m_performancePorterID = UserInfo.getHomePorterID();
				GachaSceneManager.m_performanceRiderID = UserInfo.getHomeRiderID();
				GachaSceneManager.m_performancePorterPairID = GachaSceneManager.m_pairGachaFriendData.m_pID;
				GachaSceneManager.m_performanceRiderPairID = GachaSceneManager.m_pairGachaFriendData.m_rID;
				GachaSceneManager.m_getPairPorter = m_getPairPorter;
				GachaSceneManager.m_getPairRider = m_getPairRider;
			}
			else {
				setGachaPR();
			}

			// 演出シーン以降は戻ってこない
			GachaSceneManager.changePerformanceScene();
			m_phaseResult++;
			break;
		case 2:			// 復帰後
			GachaSceneManager.restoreScene();
			// チュートリアルはここでカテゴリ変更が入るとおかしなことになるので
			if (TutorialManager.checkExecMain()) {
			}
			else {
				// Outside the main tutorial, the gacha list for the current category is set again
				// after the performance.
				m_gachaObj.setGacha(m_categoryNum);
			}
			SceneManager.fade(1, 8);
			m_phaseResult++;
			break;
		case 3:
			// The counter is advanced before boxing the results, so the usual next step is 4
			// unless a period change redirects to 10.
			m_phaseResult++;
			resultPREnterBox();
			// ガチャ地帯が変更した場合はここでそこに飛ばす
			if (m_changeGachaID > 0) {
				// A gacha period changed on the server, so the scene is rebuilt from scratch
				// through steps 10-11.
				m_phaseResult = 10;
			}
			break;
		case 4:
			updataCategory();
			m_phaseResult = 0;
			// Back to selection with refreshed title and counters; m_phaseResult is reset for the
			// next draw.
			m_phase = PHASE.SELECT;
			break;
		case 10:
			SceneManager.fade(2, 8);
			m_phaseResult++;
			break;
		case 11:
			SceneManager.changeScene(new GachaScene());
			break;
		}	//end switch

	}
	
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseBuySphere()
	{
		// Unlike most handlers, this one does not wait for a fade.
		switch (m_phaseBuySphere) {
		case 0:
			BuySphereSceneManager.changeScene();
			m_phaseBuySphere++;
			break;
		case 1:
			BuySphereSceneManager.restoreScene();
			m_phaseBuySphere = 0;
			m_phase = m_phaseReturnBuySpere;
			// Sets the gacha list for the current category again after returning to the saved
			// phase.
			m_gachaObj.setGacha(m_categoryNum);
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseComMasterData()
	{
		switch (m_phaseComMasterData) {
		case 0:
			m_stWWW = new StWWW();
			// Sends only the TUID field; the step below polls until the request state is COMPLETE.
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getGachaMaster.php");
			StWWWManager.add(m_stWWW);
			m_phaseComMasterData++;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					DatabaseManager.createGachaDB(jsonObj);
					// The server time is updated only when the response includes servertime.
					if (m_stWWW.m_json.GetField("servertime") != null) {
						UserInfo.setServerTime((long)m_stWWW.m_json.GetField("servertime").n);
					}
					m_phaseComMasterData++;
				}
				else {
					m_phaseComMasterData = 100;
				}
			}
			break;
		case 2:
			m_phaseComMasterData = 0;
			m_phase = m_phaseReturnComGetMaster;
			break;
		case 100:
			// On failure, shows the request's error in an OK window; after OK the counter returns
			// to 0, so the fetch is retried until it succeeds.
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComMasterData++;
			break;
		case 101:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				m_phaseComMasterData = 0;
			}
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseComGacha()
	{
		// Waits for any fade before sending or polling.
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		
		switch (m_phaseComGacha) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("gid", m_gachaData.m_id.ToString());
			// The pair friend's open ID is sent only for a pair gacha with a chosen friend, and
			// the count only for kind 4.
			if (m_gachaData.m_kind == 3 && GachaSceneManager.m_pairGachaFriendData != null) {
				m_stWWW.addField("pairouid", GachaSceneManager.m_pairGachaFriendData.m_openID.ToString());
			}
			if (m_gachaData.m_kind == 4) {
				m_stWWW.addField("count", m_gachaData.m_charaCount.ToString());
			}
			m_stWWW.setApiUrl("execGacha.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGacha++;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {

					// ガチャ地帯が変更された
					if (jsonObj.GetField("change_gid") != null) {
						m_changeGachaID = (int)jsonObj.GetField("change_gid").n;
					}

					// Sphere and point totals are replaced only by the fields present in the
					// response; missing fields keep their previous values.
					JSONObject wjson = null;
					wjson = jsonObj.GetField("ticket_g");
					if (wjson != null) {
					    UserInfo.SPHERE_FREE = (int)wjson.n;
					}
					wjson = jsonObj.GetField("ticket_p");
					if (wjson != null) {
					    UserInfo.SPHERE_PAY = (int)wjson.n;
					}
					wjson = jsonObj.GetField("gachap");
					if (wjson != null) {
					    UserInfo.GACHA_POINT = (int)wjson.n;
					}
					wjson = jsonObj.GetField("pgachap");
					if (wjson != null) {
					    UserInfo.GACHA_POINT_PAIR = (int)wjson.n;
					}
					
					// Fresh lists for each draw, so earlier results are never merged in.
					m_getPorterList = new List<BoxDataPorter>();
					m_getRiderList = new List<BoxDataRider>();
					m_getPairPorter = null;
					m_getPairRider = null;

					JSONObject resultObj = jsonObj.GetField("result");
					BoxDataPorter porterData = null;
					BoxDataRider riderData = null;
					// Each result entry is classified by the first key present in the order pbid,
					// rbid, p_poid, p_riid. Owned porters and riders go into the lists, while the
					// pair versions get box ID 0, lock 0 and a single slot where a later entry
					// replaces an earlier one.
					for (int r = 0; r < resultObj.Count; r++) {
						if (resultObj[r].GetField("pbid") != null) {
							porterData = new BoxDataPorter();
							porterData.m_boxID = (ulong)resultObj[r].GetField("pbid").n;
							porterData.m_id = (int)resultObj[r].GetField("poid").n;
							porterData.m_lv = (int)resultObj[r].GetField("level").n;
							porterData.m_exp = (int)resultObj[r].GetField("exp").n;
							porterData.m_plusKP = (int)resultObj[r].GetField("kpadd").n;
							porterData.m_plusSpeed = (int)resultObj[r].GetField("speedadd").n;
							porterData.m_ability = (int)resultObj[r].GetField("ability").n;
							porterData.m_itemSlot = (int)resultObj[r].GetField("item").n;
							porterData.m_lock = (int)resultObj[r].GetField("lock").n;
							porterData.m_mdata = DatabaseManager.getPorter(porterData.m_id);
							m_getPorterList.Add(porterData);
						}
						else if (resultObj[r].GetField("rbid") != null) {
							riderData = new BoxDataRider();
							riderData.m_boxID = (ulong)resultObj[r].GetField("rbid").n;
							riderData.m_id = (int)resultObj[r].GetField("riid").n;
							riderData.m_lv = (int)resultObj[r].GetField("level").n;
							riderData.m_exp = (int)resultObj[r].GetField("exp").n;
							riderData.m_plusKP = (int)resultObj[r].GetField("kpadd").n;
							riderData.m_ability = (int)resultObj[r].GetField("ability").n;
							riderData.m_skillLv = (int)resultObj[r].GetField("skilllv").n;
							riderData.m_itemSlot = (int)resultObj[r].GetField("item").n;
							riderData.m_lock = (int)resultObj[r].GetField("lock").n;
							riderData.m_mdata = DatabaseManager.getRider(riderData.m_id);
							m_getRiderList.Add(riderData);
						}
						else if (resultObj[r].GetField("p_poid") != null) {
							porterData = new BoxDataPorter();
							porterData.m_boxID = 0;
							porterData.m_id = (int)resultObj[r].GetField("p_poid").n;
							porterData.m_lv = (int)resultObj[r].GetField("p_level").n;
							porterData.m_exp = (int)resultObj[r].GetField("p_exp").n;
							porterData.m_plusKP = (int)resultObj[r].GetField("p_kpadd").n;
							porterData.m_plusSpeed = (int)resultObj[r].GetField("p_speedadd").n;
							porterData.m_ability = (int)resultObj[r].GetField("p_ability").n;
							porterData.m_itemSlot = (int)resultObj[r].GetField("p_item").n;
							porterData.m_lock = 0;
							porterData.m_mdata = DatabaseManager.getPorter(porterData.m_id);
							m_getPairPorter = porterData;
						}
						else if (resultObj[r].GetField("p_riid") != null) {
							riderData = new BoxDataRider();
							riderData.m_boxID = 0;
							riderData.m_id = (int)resultObj[r].GetField("p_riid").n;
							riderData.m_lv = (int)resultObj[r].GetField("p_level").n;
							riderData.m_exp = (int)resultObj[r].GetField("p_exp").n;
							riderData.m_plusKP = (int)resultObj[r].GetField("p_kpadd").n;
							riderData.m_ability = (int)resultObj[r].GetField("p_ability").n;
							riderData.m_skillLv = (int)resultObj[r].GetField("p_skilllv").n;
							riderData.m_itemSlot = (int)resultObj[r].GetField("p_item").n;
							riderData.m_lock = 0;
							riderData.m_mdata = DatabaseManager.getRider(riderData.m_id);
							m_getPairRider = riderData;
						}
					}
					m_phaseComGacha++;
				}
				else {
					m_errorSts = sts;
					// Status 201 shows a fixed text saying the gacha period has ended; any other
					// status shows the server's msg field.
					switch (m_errorSts) {
					case 201:
						m_errorMag = "すでにこのガチャの公開期間が終了しているため、\nまわすことができません。";
						break;
					default:
						m_errorMag = jsonObj.GetField("msg").str;
						break;
					}
					m_phaseComGacha = 100;
				}
			}
			break;
		case 2:
			m_phaseComGacha = 0;
			m_phase = PHASE.RESULT;
			break;
		// OK
		case 10:
			// Reached only for status 205: closes the error window, restores the saved buttons and
			// returns to selection.
			m_cWindowObj.close();
			m_cWindowObj.kill();
			m_cWindowObj = null;
			m_phaseComGacha = 0;
			loadButtonScroll();
			m_phase = PHASE.SELECT;
			break;
		case 100:
			m_cWindowObj = new CommonWindowObj();
			m_cWindowObj.openOK(m_errorMag, null);
			m_taskMan.addTail(m_cWindowObj, 2, 2);
			m_phaseComGacha++;
			break;
		case 101:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				m_phaseComGacha++;
			}
			break;
		case 102:
			switch (m_errorSts) {
			case 205:
				m_phaseComGacha = 10;
				break;
			default:
				// Any status but 205 fades out and reloads the gacha scene in step 103.
				SceneManager.fade(2, 8);
				m_phaseComGacha++;
				break;
			}
			break;
		case 103:
			SceneManager.changeScene(new GachaScene());
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseComBoxData()
	{
		switch (m_phaseComBoxData) {
		case 0:
			// Keeps the current box lists for listup before both boxes are fetched again.
			m_keepBoxDataPorter = BoxManager.m_porter;
			m_keepBoxDataRider = BoxManager.m_rider;

			// ポーターの取得
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getPorter.php");
			StWWWManager.add(m_stWWW);
			m_phaseComBoxData++;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					// The porter box is rebuilt from the response, then the rider box is fetched
					// the same way; a failed status moves the counter to 100.
					BoxManager.createPorter(jsonObj);
					m_phaseComBoxData++;
				}
				else {
					m_phaseComBoxData = 100;
				}
			}
			break;
		case 2:
			// ライダーの取得
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getRider.php");
			StWWWManager.add(m_stWWW);
			m_phaseComBoxData++;
			break;
		case 3:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					BoxManager.createRider(jsonObj);
					m_phaseComBoxData++;
				}
				else {
					m_phaseComBoxData = 100;
				}
			}
			break;
		case 4:
			// Both boxes are refreshed, so the flow goes on to the result phase.
			m_phase = PHASE.RESULT;
			break;
		}
	}

	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public void phaseComSell()
	{
		switch (m_phaseComSell) {
		case 0:
			// Sells every porter and then every rider not placed in a team, skipping an empty
			// list, and then refetches both boxes before returning to selection.
			makeSellList();
			if (m_sellPorterList == null || m_sellPorterList.Count == 0) {
				m_phaseComSell = 10;
				break;
			}
			// IDs are joined with commas, so "11" and "13" become "11,13"; k is 1 for porters and
			// 2 for riders.
			string boxidPorter = string.Empty;
			for (int i = 0; i < m_sellPorterList.Count; i++) {
				if (i == 0) {
					boxidPorter = m_sellPorterList[i];
				}
				else {
					boxidPorter = boxidPorter + "," + m_sellPorterList[i];
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "1");
			m_stWWW.addField("bids", boxidPorter);
			m_stWWW.setApiUrl("chrSell.php");
			StWWWManager.add(m_stWWW);
			m_phaseComSell++;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					m_phaseComSell = 10;
				}
				else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 10:
			if (m_sellRiderList == null || m_sellRiderList.Count == 0) {
				// With no riders to sell, the flow jumps straight to the box refetch at step 50.
				m_phaseComSell = 50;
				break;
			}
			string boxidRider = string.Empty;
			for (int i = 0; i < m_sellRiderList.Count; i++) {
				if (i == 0) {
					boxidRider = m_sellRiderList[i];
				}
				else {
					boxidRider = boxidRider + "," + m_sellRiderList[i];
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "2");
			m_stWWW.addField("bids", boxidRider);
			m_stWWW.setApiUrl("chrSell.php");
			StWWWManager.add(m_stWWW);
			m_phaseComSell++;
			break;
		case 11:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					m_phaseComSell = 50;
				}
				else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 50:
			// Both boxes are fetched again after selling so BoxManager matches the server.
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getPorter.php");
			StWWWManager.add(m_stWWW);
			m_phaseComSell++;
			break;
		case 51:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					BoxManager.createPorter(jsonObj);
					m_phaseComSell++;
				}
				else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 52:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getRider.php");
			StWWWManager.add(m_stWWW);
			m_phaseComSell++;
			break;
		case 53:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject jsonObj = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if (sts == 0) {
					BoxManager.createRider(jsonObj);
					m_phaseComSell++;
				}
				else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 54:
			// The step counter is reset here so the next sell starts from building the lists.
			m_phase = PHASE.SELECT;
			m_phaseComSell = 0;
			break;
		}
	}
}
