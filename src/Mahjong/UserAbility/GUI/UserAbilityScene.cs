/*
 * Runs the user ability screen as a per-frame state machine: exec dispatches on m_phase to one
 * phase method, each of which advances its own step counter, then runs and draws the tasks held by
 * the TaskManager. Touches and buttons in SELECT lead into SET (placing a listed ability on the
 * board), MOVE (dragging a placed one), OPEN (picking board cells to unlock), or into the
 * remove-all and reset flows. Server work goes through the COM_ phases: changeComPhase stores the
 * current phase, the COM method sends one StWWW request and polls it each frame, and on success it
 * returns to the stored phase, while a failure routes to SELECT step 100 to show the reply's
 * message. Board cells, opened cells and ability shapes are compared as integer bitmasks read from
 * UserAbilityManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;

/***
 * アビリティシーンクラス
 */
public class UserAbilityScene : GameSceneBase
{
	// シーン管理
	public enum PHASE
	{
		START = 0,
		SELECT,
		SET,
		MOVE,
		OPEN,
		COM_GETDATA,
		COM_SETFRAME,
		COM_SETPIECE,
		COM_DELETEPIECE,
		MAX
	};
	private TaskManager m_taskMan;
	private PHASE m_phase;
	/// <summary>
	/// Phase to resume after a COM_ phase succeeds; only changeComPhase writes it.
	/// </summary>
	private PHASE m_phaseReturn;
	/// <summary>
	/// One step counter per phase. Each COM phase resets its own counter to 0 before leaving, so
	/// its next request starts again at step 0.
	/// </summary>
	private int m_phaseStart;
	private int m_phaseSelect;
	private int m_phaseSet;
	private int m_phaseOpen;
	private int m_phaseMove;
	private int m_phaseComGetData;
	private int m_phaseComSetFrame;
	private int m_phaseComSetPiece;
	private int m_phaseComDeletePiece;
	
	// オブジェ
	private UAbilityListObj m_ualObj;
	private UAbilityBoardObj m_uabObj;
	private UAbilityGuide m_uagObj;
	
	// other
	private string m_returnStr;
	/// <summary>
	/// Second comma field of a touch result, compared with "HOLD" in SELECT, and with "TRIG" in
	/// OPEN.
	/// </summary>
	private string m_selectTouchType;
	/// <summary>
	/// Ability id used by SET, MOVE and both piece COM phases; the remove loops overwrite it with
	/// each id they delete, so it does not keep the chosen ability after them.
	/// </summary>
	private int m_selectUAID;
	/// <summary>
	/// Frame index parsed from a board touch in SELECT, SET and MOVE, but in OPEN a single-bit
	/// mask, 1 &lt;&lt; index.
	/// </summary>
	private int m_selectFrame;
	/// <summary>
	/// Placement sent as "pl": 9 minus the touched frame index, so frame 0 gives 9 and frame 4
	/// gives 5; the delete request sends 0 instead.
	/// </summary>
	private int m_setPiece;
	/// <summary>
	/// Entries deleted one request at a time. In the remove-all and reset flows it refers to
	/// UserAbilityManager.m_setData itself, not a copy, so the Clear at the end of those loops also
	/// empties that shared list.
	/// </summary>
	private List<UserAbilitySetData> m_removeList;
	private int m_removeCnt;
	private Vector2 m_releasePos = new Vector2();
	private string m_msg = string.Empty;
	/// <summary>
	/// Bit masks of the cells picked in OPEN, never more than UserAbilityManager.m_openNum entries;
	/// created in OPEN step 1.
	/// </summary>
	private List<int> m_selectOpenList;
	
	// 通信用
	private StWWW m_stWWW;
	/// <summary>
	/// Frame mask sent as "uafr" by COM_SETFRAME: 0 for a reset, or m_uafr with the picked bits
	/// added in OPEN.
	/// </summary>
	private int m_uaframe;

	/**
	 * セットアップ
	 */
	public override void init()
	{
		// Only fixed scenery is built here; the list, board, guide and window objects are created
		// over later frames by phaseStart once the fade has ended.
		SceneManager.setFade(0.0f, 0.0f, 0.0f, 1);
		ButtonManager.init();
		ScrollManager.init();
		
		// テスクマネージャの生成
		m_taskMan = new TaskManager(6, 6);

		// 背景
		TexObj bgObj = new TexObj();
		bgObj.load(PATH_TEX.MENU_BG(2));
		bgObj.setTransXYZ(0.0f, 0.0f, 50.0f);
		bgObj.setCentering(true);
		m_taskMan.addTail(bgObj, 0, 0);

		// タイトルバー
		TopBarObj topBar = new TopBarObj();
		topBar.setup();
		topBar.pageTitle(48);
		m_taskMan.addTail(topBar, 2, 2);
		
		// メニュー（サイド）
		MenuSideDummyObj menuSideObj = null;
		menuSideObj = new MenuSideDummyObj();
		menuSideObj.setup();
		m_taskMan.addTail(menuSideObj, 2, 2);
	}

	/**
	 * 実行
	 */
	public override void exec()
	{
		// Only one phase method runs per frame; a step that changes m_phase takes effect on the
		// next frame's call.
		GameMain.ortho();
		
		switch (m_phase) {
			case PHASE.START:
				phaseStart();
				break;
			case PHASE.SELECT:
				phaseSelect();
				break;
			case PHASE.SET:
				phaseSet();
				break;
			case PHASE.MOVE:
				phaseMove();
				break;
			case PHASE.OPEN:
				phaseOpen();
				break;
			case PHASE.COM_GETDATA:
				phaseComGetData();
				break;
			case PHASE.COM_SETFRAME:
				phaseComSetFrame();
				break;
			case PHASE.COM_SETPIECE:
				phaseComSetPiece();
				break;
			case PHASE.COM_DELETEPIECE:
				phaseComDeletePiece();
				break;
		}
		
		// タスクの実行
		m_taskMan.execTask();
	}

	/**
	 * 描画
	 */
	public override void draw()
	{
		m_taskMan.drawTask();
		// 表示順を変えない
		m_taskMan.removeKillFlagTask();
	}

	/**
	 * 終了処理
	 */
	public override void exit()
	{
		// The side menu created in START step 4 is deleted here together with the bound resources.
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();
	}
	
	/****************************************
	 * ユーザー関数
	 ***************************************/

	/**
	 * UARECOM画面シーン移行
	 */
	public void changeComPhase(PHASE phase)
	{
		// Callers advance their own step counter in the same step, so on return they continue with
		// the following step instead of sending the request again.
		m_phaseReturn = m_phase;
		m_phase = phase;
	}
	
	/**
	 * スクロール情報を退避
	 */
	public void saveScroll()
	{
		// Stores all scroll areas under "UAScene" and loadScroll restores and deletes that key, so
		// the two are used in pairs: around SET, SELECT's hold preview (steps 43-46) and OPEN.
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("UAScene");
		ScrollManager.reset();
	}
	
	/**
	 * スクロール情報を復元
	 */
	public void loadScroll()
	{
		ScrollManager.restoreList("UAScene");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("UAScene");
	}
	
	/**
	 * モード変更
	 */
	public void changeMode(UserAbilityManager.MODE mode)
	{
		if (UserAbilityManager.m_mode == mode) {
			return;
		}
		
		UserAbilityManager.m_mode = mode;
	}

	/**
	 * 初期化状態
	 */
	public void phaseStart()
	{
		// Each case runs once per frame, so setup is spread across frames and only starts after
		// the current fade ends.
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		
		switch (m_phaseStart) {
		case 0:
			changeMode(UserAbilityManager.MODE.NORMAL);
			// Data is loaded before the list and board exist: changeComPhase records START as the
			// return phase, so steps 1 onward run after COM_GETDATA has filled UserAbilityManager.
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseStart;
			break;
		case 1:
			m_ualObj = new UAbilityListObj();
			m_ualObj.setup();
			m_taskMan.addTail(m_ualObj, 1, 1);
			++m_phaseStart;
			break;
		case 2:
			m_uabObj = new UAbilityBoardObj();
			m_uabObj.setup();
			m_taskMan.addTail(m_uabObj, 1, 1);
			++m_phaseStart;
			break;
		case 3:
			m_uagObj = new UAbilityGuide();
			m_uagObj.setup();
			m_uagObj.setTransTopXYZ(136, -48, 0);
			m_taskMan.addTail(m_uagObj, 2, 2);
			++m_phaseStart;
			break;
		case 4:
			// ウィンドウ
			UAbilityWindowObj winObj = new UAbilityWindowObj();
			m_taskMan.addTail(winObj, 2, 2);
			UAbilityWindowController.m_UAbilityWindowObj = winObj;
			MenuSideController.create(null);
			
			// シーンのフェード開始
			SceneManager.fade(1, 8);
			++m_phaseStart;
			break;
		case 5:
			// Reached only after the fade started in step 4 ends, because the guard above blocks
			// until then; m_phaseStart stays 5 from here on.
			m_phase = PHASE.SELECT;
			break;
		}
	}

	/**
	 * 選択状態
	 */
	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd()) {
			return;
		}
		
		// Steps are grouped by tens: 0 waits for input, 1-2 leave the scene, 10s remove all, 20s
		// open cells, 30s reset, 40s list touch, 50s board touch, 60s sphere purchase prompt, and
		// 100s a one-button message window that ends back at 0.
		switch (m_phaseSelect) {
		case 0:
			if (ButtonManager.checkPressKey("戻る", true)) {
				++m_phaseSelect;
				
			} else if (ButtonManager.checkPressKey("UA全解除", true)) {
				m_phaseSelect = 10;
				
			} else if (ButtonManager.checkPressKey("UA枠開放", true)) {
				m_phaseSelect = 20;
				
			} else if (ButtonManager.checkPressKey("UAリセット", true)) {
				m_phaseSelect = 30;
				
			} else if (StTouch.getTriggerPos(0).y <= DisplayPos.TOP - 95) {
				if (m_ualObj.checkTouchColumn() != null) {
					m_returnStr = m_ualObj.checkTouchColumn();
					// タッチ位置がリストだったら
					m_phaseSelect = 40;
	
				} else if (m_uabObj.checkTouchframe() != null) {
					m_returnStr = m_uabObj.checkTouchframe();
					// タッチ位置が枠だったら
					m_phaseSelect = 50;
				}
			}
			break;
		case 1:
			SceneManager.fade(2, 8);
			++m_phaseSelect;
			break;
		case 2:
			SceneManager.changeScene(new PRMenuScene());
			break;
		case 10:
			// With nothing placed a message is shown instead of an empty confirmation.
			if (UserAbilityManager.m_setData.Count == 0) {
				m_msg = "セットされているアビリティはありません。";
				m_phaseSelect = 100;
			}
			else {
				++m_phaseSelect;
			}
			break;
		case 11:
			m_msg = "ユーザーアビリティを全て外しますか？";
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.NO_YES, m_msg);
			++m_phaseSelect;
			break;
		case 12:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseSelect;
			}
			break;
		case 13:
			if (ButtonManager.checkPressKey("UAはい", true)) {
				UAbilityWindowController.close();
				MenuSideController.sleep(true);
				m_ualObj.fadeOut();
				++m_phaseSelect;
			} else if (ButtonManager.checkPressKey("UAいいえ", true)) {
				UAbilityWindowController.close();
				m_phaseSelect = 0;
			}
			break;
		case 14:
			if (UAbilityWindowController.checkClose()) {
				// m_removeList is the same object as m_setData, so clearing it in step 15 empties
				// the set data before COM_GETDATA in step 16 reloads it.
				m_removeList = UserAbilityManager.m_setData;
				m_removeCnt = 0;
				++m_phaseSelect;
			}
			break;
		case 15:
			// Each pass queues one delete request; when COM_DELETEPIECE returns here this step
			// runs again with the next index. With three placed abilities it runs for counts 0, 1
			// and 2, and the third pass clears the list and moves to 16. Step 10 ensures the list
			// is not empty.
			m_selectUAID = m_removeList[m_removeCnt].m_id;
			changeComPhase(PHASE.COM_DELETEPIECE);
			++m_removeCnt;
			if (m_removeCnt >= m_removeList.Count) {
				m_removeList.Clear();
				++m_phaseSelect;
			}
			break;
		case 16:
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseSelect;
			break;
		case 17:
			// Rebuilds list and board from the freshly loaded data before fading the list back in.
			m_ualObj.setup();
			m_uabObj.resetup();
			m_ualObj.fadeIn();
			m_phaseSelect = 0;
			break;
		case 20:
			// m_openNum caps how many cells OPEN lets the player pick, so 0 leaves nothing to
			// choose.
			if (UserAbilityManager.m_openNum == 0) {
				m_msg = "これ以上開放できません。";
				m_phaseSelect = 100;
			}
			else {
				++m_phaseSelect;
			}
			break;
		case 21:
			m_phase = PHASE.OPEN;
			m_phaseSelect = 0;
			break;
		case 30:
			if (UserAbilityManager.m_openNum == UserAbilityManager.m_openMax) {
				m_msg = "これ以上リセットできません。";
				m_phaseSelect = 100;
			}
			else {
				UAbilityWindowController.open(UAbilityWindowObj.TYPE.RESET);
				++m_phaseSelect;
			}
			break;
		case 31:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseSelect;
			}
			break;
		case 32:
			if (ButtonManager.checkPressKey("UAリセット", true)) {
				// With neither free nor paid spheres the reset window is closed and the purchase
				// prompt at step 60 is shown instead.
				if(UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0) {
					UAbilityWindowController.close();
					m_phaseSelect = 60;
					break;
				}
				
				UAbilityWindowController.close();
				MenuSideController.sleep(true);
				++m_phaseSelect;
			}
			else if (ButtonManager.checkPressKey("UA閉じる", true)) {
				UAbilityWindowController.close();
				m_phaseSelect = 0;
			}
			break;
		case 33:
			if (!UAbilityWindowController.checkClose()) {
				break;
			}
			// Placed abilities are deleted one by one first (steps 34-35); with none placed the
			// flow jumps to 36 and only resets the frames.
			if (UserAbilityManager.m_setData.Count != 0) {
				m_ualObj.fadeOut();
				m_removeList = UserAbilityManager.m_setData;
				m_removeCnt = 0;
				++m_phaseSelect;
			}
			else {
				m_phaseSelect = 36;
			}
			break;
		case 34:
			// Same loop as step 15; m_removeList is again m_setData, so the final Clear empties
			// it.
			m_selectUAID = m_removeList[m_removeCnt].m_id;
			changeComPhase(PHASE.COM_DELETEPIECE);
			++m_removeCnt;
			if (m_removeCnt >= m_removeList.Count) {
				m_removeList.Clear();
				++m_phaseSelect;
			}
			break;
		case 35:
			// Waits for the list fadeOut begun in step 33 before fading it back in.
			if (!m_ualObj.isFadeMoveActive()) {
				m_ualObj.fadeIn();
				++m_phaseSelect;
			}
			break;
		case 36:
			// A mask of 0 is sent for the reset; COM_SETFRAME then replaces m_uafr and the sphere
			// counts with the values in the reply.
			m_uaframe = 0;
			changeComPhase(PHASE.COM_SETFRAME);
			++m_phaseSelect;
			break;
		case 37:
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseSelect;
			break;
		case 38:
			m_ualObj.setup();
			m_uabObj.resetup();
			++m_phaseSelect;
			break;
		case 39:
			if (UAbilityWindowController.checkClose()) {
				// Ends the reset by showing its completion message through step 100.
				m_msg = "ボードの開放をリセットしました。";
				m_phaseSelect = 100;
			}
			break;
		case 40:
			// リストタッチの処理
			string[] aryStrList = m_returnStr.Split(',');
			// The touch result has the form "id,TYPE"; for example "12,HOLD" gives id 12 and type
			// HOLD. Only HOLD continues past step 41.
			m_selectUAID = int.Parse(aryStrList[0]);
			m_selectTouchType = aryStrList[1];
			++m_phaseSelect;
			break;
		case 41:
			if (m_selectTouchType != "HOLD") {
				m_phaseSelect = 0;
				break;
			}
			++m_phaseSelect;
			break;
		case 42:
			// セットされてないアビリティはシーン移行
			List<UserAbilityData> uaData = UserAbilityManager.m_data;
			// An id found in m_data starts SET with the side menu asleep; otherwise step 43 looks
			// for it among the placed abilities.
			for (int i = 0; i < uaData.Count; ++i) {
				if (uaData[i].m_id == m_selectUAID) {
					StSound.playSe(3);
					m_phaseSelect = 0;
					m_phase = PHASE.SET;
					MenuSideController.sleep(true);
					return;
				}
			}
			++m_phaseSelect;
			break;
		case 43:
			// セットボード上のアビリティをカーソルがあるマス移動
			List<UserAbilitySetData> usd = UserAbilityManager.m_setData;
			
			// ボードにセットされているブロックが１つだったらなんもしない
			if (usd.Count <= 1) {
				m_phaseSelect = 0;
				break;
			}
			for (int i = 0; i < usd.Count; ++i) {
				// Holding a placed ability saves scroll state and starts the preview in step 45;
				// steps 45 and 46 restore it as soon as the hold ends.
				if (usd[i].m_id == m_selectUAID) {
					StSound.playSe(3);
					m_phaseSelect = 45;
					saveScroll();
					return;
				}
			}
			m_phaseSelect = 0;
			break;
		case 45:
			if (!StTouch.getHold(-1)) {
				loadScroll();
				m_phaseSelect = 0;
				break;
			}
			
			// 場所表示
			m_uabObj.changePieceShadow(true, m_selectUAID);
			
			++m_phaseSelect;
			break;
		case 46:
			// Stays on step 46 while the hold lasts, keeping the shadow shown; release hides it
			// and restores scroll.
			if (!StTouch.getHold(-1)) {
				loadScroll();
				m_uabObj.changePieceShadow(false, -1);
				m_phaseSelect = 0;
				break;
			}
			
			break;
		case 50:
			// フレームタッチの処理
			string[] aryStrFrame = m_returnStr.Split(',');
			// Same "index,TYPE" format, here the index of a board frame.
			m_selectFrame = int.Parse(aryStrFrame[0]);
			m_selectTouchType = aryStrFrame[1];
			++m_phaseSelect;
			break;
		case 51:
			if (m_selectTouchType != "HOLD") {
				m_phaseSelect = 0;
				break;
			}
			++m_phaseSelect;
			break;
		case 52:
			// セットボード上のアビリティの判別
			List<UserAbilitySetData> uasd = UserAbilityManager.m_setData;
			for (int i = 0; i < uasd.Count; ++i) {
				// Shift binds tighter than &, so this tests bit m_selectFrame of the shape shifted
				// right by place - 1. Example: shape 0b1100 at place 3 shifts by 2 to 0b11,
				// covering frames 0 and 1. The first piece covering the frame starts MOVE;
				// m_phaseSelect returns to 0 either way.
				if ((UserAbilityManager.getUAShape(uasd[i].m_id) >> (uasd[i].m_place - 1) & (1 << m_selectFrame)) == 0) {
					continue;
				}
				m_selectUAID = uasd[i].m_id;
				StSound.playSe(3);
				m_phase = PHASE.MOVE;
				MenuSideController.sleep(true);
				break;
			}
			m_phaseSelect = 0;
			break;
		case 60:
			ShopWindowController.open(ShopWindowObj.TYPE.BUY_SPHERE, "スフィアが不足しているため\nリセットできません。");
			++m_phaseSelect;
			break;
		case 61:
			if (ShopWindowController.checkOpen()) {
				++m_phaseSelect;
			}
			break;
		case 62:
			if (ButtonManager.checkPressKey("スフィア購入へ", true)) {
				ShopWindowController.close();
				++m_phaseSelect;
			} else if (ButtonManager.checkPressKey("閉じる", true)) {
				ShopWindowController.close();
				m_phaseSelect = 0;
			}
			break;
		case 63:
			BuySphereSceneManager.changeScene();
			++m_phaseSelect;
			break;
		case 64:
			BuySphereSceneManager.restoreScene();
			// Still no spheres after the purchase screen returns to waiting at step 0; otherwise
			// the reset check at step 30 runs again.
			if(UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0) {
				m_phaseSelect = 0;
				break;
			}
			
			m_phaseSelect = 30;
			break;
		case 100:
			// Also the landing step for every COM error, which sets m_msg to the reply's msg
			// before jumping here.
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.CLOSE, m_msg);
			++m_phaseSelect;
			break;
		case 101:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseSelect;
			}
			break;
		case 102:
			if (ButtonManager.checkPressKey("UA閉じる", true)) {
				UAbilityWindowController.close();
				++m_phaseSelect;
			}
			break;
		case 103:
			if (UAbilityWindowController.checkClose()) {
				++m_phaseSelect;
			}
			break;
		case 104:
			// Each message path ends here in NORMAL mode, waiting at step 0.
			changeMode(UserAbilityManager.MODE.NORMAL);
			m_phaseSelect = 0;
			break;
		}
	}

	/**
	 * セット状態
	 */
	public void phaseSet()
	{
		// Runs without a fade guard. Entered from SELECT step 42 with m_selectUAID set; step 2
		// waits for release, and step 3 checks whether the release was over a board frame,
		// otherwise the drop is cancelled through step 55.
		switch (m_phaseSet) {
		case 0:
			// UAセットのモードに変更
			changeMode(UserAbilityManager.MODE.SET);
			++m_phaseSet;
			// ただし ガイドのセットはする。
			m_uagObj.setup();
			break;
		case 1:
			saveScroll();
			// 選択状態のレンダーを生成
			m_uabObj.createSelectPiece(m_selectUAID);
			++m_phaseSet;
			break;
		case 2:
			// リリースするまで待ち続ける
			if (StTouch.getHold(0)) {
				break;
			}
			StSound.playSe(3);
			++m_phaseSet;
			break;
		case 3:
			// 枠に重なってるかチェック
			if (m_uabObj.checkTouchframe() != null) {
				m_returnStr = m_uabObj.checkTouchframe();
				// タッチ位置が枠だったら
				m_phaseSet = 10;
			}
			else {
				// 箱に重なってるかチェック
				m_phaseSet = 55;
			}
			break;
		case 4:
			// もとに戻すための呪文
			loadScroll();
			// Selectのモードに変更
			changeMode(UserAbilityManager.MODE.NORMAL);
			m_uagObj.setup();
			m_uabObj.resetup();
			m_phaseSet = 0;
			m_phase = PHASE.SELECT;
			break;
		case 10:
			// 枠タッチの処理
			string[] aryStr = m_returnStr.Split(',');
			m_selectFrame = int.Parse(aryStr[0]);
			m_selectTouchType = aryStr[1];
			++m_phaseSet;
			// Frame index becomes a placement, e.g. frame 4 gives 5, and m_setPiece - 1 is the
			// shift applied to shapes in steps 12 and 13.
			m_setPiece = 9-m_selectFrame;
			break;
		case 11:
			// Column (m_setPiece - 1) % 3 and row (m_setPiece - 1) / 3 are checked against limits
			// from the selected piece's base position. Example: m_setPiece 5 gives column 1 and
			// row 1; with base x 0 the column limit is 2, so it passes. Failing either check
			// cancels through step 55.
			if ((m_setPiece - 1) % 3 > 2 - (m_uabObj.getSelectPiece().getBasePos().x / 56)) {
				m_phaseSet = 55;
				break;
			}
			
			if ((m_setPiece - 1) / 3 > 2 + (m_uabObj.getSelectPiece().getBasePos().y / 56)) {
				m_phaseSet = 55;
				break;
			}
			
			++m_phaseSet;
			break;
		case 12:
			// 枠は開放されてるか
			if ((~UserAbilityManager.m_uafr & (UserAbilityManager.getUAShape(m_selectUAID) >> (m_setPiece - 1))) != 0) {
				m_phaseSet = 20;
				break;
			}
			
			++m_phaseSet;
			break;
		case 13:
			m_removeList = new List<UserAbilitySetData>();
			// 枠にすでにセットされていないか
			List<UserAbilitySetData> uasd = UserAbilityManager.m_setData;
			for (int i = 0; i < uasd.Count; ++i) {
				// Every placed piece whose shifted shape overlaps the new one is collected; the
				// loop runs to the end so all overlapping pieces are listed before the replace
				// question in step 30.
				if ((UserAbilityManager.getUAShape(uasd[i].m_id) >> (uasd[i].m_place - 1) & (UserAbilityManager.getUAShape(m_selectUAID) >> (m_setPiece - 1))) != 0) {
					m_removeList.Add(uasd[i]);
					m_phaseSet = 30;
				}
			}
			if (m_phaseSet == 30) {
					break;
			}
			
			// もし同じのがセットされてたら消す消す
			m_uabObj.deletePiece(m_selectUAID);
			m_uabObj.deleteSelectPiece();
			
			++m_phaseSet;
			break;
		case 14:
			// タッチした場所にピースを生成
			m_uabObj.createPiece(m_selectUAID, m_setPiece);
			// The list fades out while requests run; step 51 rebuilds it and step 52 fades it back
			// in.
			m_ualObj.fadeOut();
			++m_phaseSet;
			break;
		case 15:
			// WWWを流して保存
			changeComPhase(PHASE.COM_SETPIECE);
			// When COM_SETPIECE returns, SET continues at step 50 to reload data.
			m_phaseSet = 50;
			break;
		case 20:
			m_msg = "開放されていないマスにはセットできません。";
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.CLOSE, m_msg);
			++m_phaseSet;
			break;
		case 21:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseSet;
			}
			break;
		case 22:
			if (ButtonManager.checkPressKey("UA閉じる", true)) {
				UAbilityWindowController.close();
				++m_phaseSet;
			}
			break;
		case 23:
			if (UAbilityWindowController.checkClose()) {
				m_phaseSet = 55;
			}
			break;
		case 30:
			m_msg = "別のブロックがセットされています。\n置き替えますか？";
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.NO_YES, m_msg);
			++m_phaseSet;
			break;
		case 31:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseSet;
			}
			break;
		case 32:
			if (ButtonManager.checkPressKey("UAはい", true)) {
				UAbilityWindowController.close();
				// Replaced pieces leave the board locally now; the server is told in steps 37-38,
				// after the new placement is saved in step 36.
				for (int i = 0; i < m_removeList.Count; ++i) {
					m_uabObj.deletePiece(m_removeList[i].m_id);
				}
				// もし同じのがセットされてたら消す消す
				m_uabObj.deletePiece(m_selectUAID);
				m_uabObj.deleteSelectPiece();
				m_phaseSet = 35;
			}
			else if (ButtonManager.checkPressKey("UAいいえ", true)) {
				UAbilityWindowController.close();
				++m_phaseSet;
			}
			break;
		case 33:
			if (UAbilityWindowController.checkClose()) {
				m_phaseSet = 55;
			}
			break;
		case 35:
			if (!UAbilityWindowController.checkClose()) {
				break;
			}
			// タッチした場所にピースを生成
			m_uabObj.createPiece(m_selectUAID, m_setPiece);
			m_ualObj.fadeOut();
			++m_phaseSet;
			break;
		case 36:
			// WWWを流して保存
			changeComPhase(PHASE.COM_SETPIECE);
			++m_phaseSet;
			break;
		case 37:
			m_removeCnt = 0;
			++m_phaseSet;
			break;
		case 38:
			// Each replaced entry is removed from m_setData as its delete is queued; m_removeList
			// is a separate list from step 13 here. m_selectUAID is overwritten after step 36's
			// request has already used it.
			m_selectUAID = m_removeList[m_removeCnt].m_id;
			changeComPhase(PHASE.COM_DELETEPIECE);
			UserAbilityManager.m_setData.Remove(m_removeList[m_removeCnt]);
			++m_removeCnt;
			if (m_removeCnt >= m_removeList.Count) {
				m_removeList.Clear();
				m_phaseSet = 50;
			}
			break;
		case 50:
			// 最新の情報を取得
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseSet;
			break;
		case 51:
			loadScroll();
			// Selectのモードに変更
			changeMode(UserAbilityManager.MODE.NORMAL);
			m_uagObj.setup();
			m_ualObj.setup();
			m_uabObj.resetup();
			++m_phaseSet;
			break;
		case 52:
			m_ualObj.fadeIn();
			m_phase = PHASE.SELECT;
			m_phaseSet = 0;
			break;
		case 55:
			// Cancel path: no request is sent; the drag piece is removed and scroll, side menu and
			// mode are restored.
			m_uabObj.deleteSelectPiece();
			++m_phaseSet;
			break;
		case 56:
			MenuSideController.sleep(false);
			loadScroll();
			// Selectのモードに変更
			changeMode(UserAbilityManager.MODE.NORMAL);
			m_uagObj.setup();
			m_phaseSet = 0;
			m_phase = PHASE.SELECT;
			break;
		}
	}

	/**
	 * 移動状態
	 */
	public void phaseMove()
	{
		// Counterpart of phaseSet for a piece already on the board, entered from SELECT step 52
		// with that piece's id: release off the board removes it, release on a frame moves it.
		switch (m_phaseMove) {
		case 0:
			// UAセットのモードに変更
			changeMode(UserAbilityManager.MODE.MOVE);
			// ただし ガイドのセットはする。
			m_uagObj.setup();
			m_ualObj.setSelect(m_selectUAID);
			++m_phaseMove;
			break;
		case 1:
			// 選択状態のレンダーを生成
			m_uabObj.createSelectPiece(m_selectUAID);
			m_phaseMove = 5;
			break;
		case 5:
			// リリースするまで待ち続ける
			if (StTouch.getHold(0)) {
				break;
			}
			StSound.playSe(3);
			// Release position kept for step 7's board check.
			m_releasePos = StTouch.getReleasePos(0);
			++m_phaseMove;
			break;
		case 6:
			// 枠に重なってるかチェック
			if (m_uabObj.checkTouchframe() != null) {
				m_returnStr = m_uabObj.checkTouchframe();
				// タッチ位置が枠だったら
				m_phaseMove = 10;
			}
			else {
				++m_phaseMove;
			}
			break;
		case 7:
			// Release over the board, or while the side menu is active, cancels; anywhere else one
			// COM_DELETEPIECE for m_selectUAID removes the piece and step 50 reloads data.
			if (m_uabObj.checkBoard(m_releasePos) || MenuSideController.isActive()) {
				// ボードの上だったら今まで通り
				m_phaseMove = 55;
			}
			else {
				// ボードの外だったら外す
				m_ualObj.fadeOut();
				changeComPhase(PHASE.COM_DELETEPIECE);
				m_phaseMove = 50;
			}
			break;
		case 10:
			// 枠タッチの処理
			string[] aryStr = m_returnStr.Split(',');
			m_selectFrame = int.Parse(aryStr[0]);
			m_selectTouchType = aryStr[1];
			m_setPiece = 9-m_selectFrame;
			++m_phaseMove;
			break;
		case 11:
			// Advances first, so the loop only overrides it when the piece is dropped on its
			// current place, which cancels.
			++m_phaseMove;
			// 同じ位置に置いた時は何もしない
			for (int i = 0; i < UserAbilityManager.m_setData.Count; ++i) {
				if (UserAbilityManager.m_setData[i].m_id == m_selectUAID && UserAbilityManager.m_setData[i].m_place == m_setPiece) {
					m_phaseMove = 55;
					break;
				}
			}
			break;
		case 12:
			if ((m_setPiece - 1) % 3 > 2 - (m_uabObj.getSelectPiece().getBasePos().x / 56)) {
				m_phaseMove = 55;
				break;
			}
			
			if ((m_setPiece - 1) / 3 > 2 + (m_uabObj.getSelectPiece().getBasePos().y / 56)) {
				m_phaseMove = 55;
				break;
			}
			
			++m_phaseMove;
			break;
		case 13:
			// 枠は開放されてるか
			if ((~UserAbilityManager.m_uafr & (UserAbilityManager.getUAShape(m_selectUAID) >> (m_setPiece - 1))) != 0) {
				m_phaseMove = 20;
				break;
			}
			++m_phaseMove;
			break;
		case 14:
			m_removeList = new List<UserAbilitySetData>();
			// 枠にすでにセットされていないか
			List<UserAbilitySetData> uasd = UserAbilityManager.m_setData;
			for (int i = 0; i < uasd.Count; ++i) {
				// Same overlap test as SET, except that the moved piece's own entry is skipped,
				// since its old place may overlap the new one.
				if ((UserAbilityManager.getUAShape(uasd[i].m_id) >> (uasd[i].m_place - 1) & (UserAbilityManager.getUAShape(m_selectUAID) >> (m_setPiece - 1))) != 0) {
					// 移動しようとしているのが同じだったらスルー
					if (uasd[i].m_id == m_selectUAID) {
						continue;
					}
					m_removeList.Add(uasd[i]);
					m_phaseMove = 30;
				}
			}
			if (m_phaseMove == 30) {
					break;
			}
			
			// もし同じのがセットされてたら消す消す
			m_uabObj.deletePiece(m_selectUAID);
			m_uabObj.deleteSelectPiece();
			
			++m_phaseMove;
			break;
		case 15:
			// タッチした場所にピースを生成
			m_uabObj.createPiece(m_selectUAID, m_setPiece);
			++m_phaseMove;
			break;
		case 16:
			// 元の位置から外す
			changeComPhase(PHASE.COM_DELETEPIECE);
			++m_phaseMove;
			break;
		case 17:
			// WWWを流して別のところに保存
			changeComPhase(PHASE.COM_SETPIECE);
			++m_phaseMove;
			break;
		case 18:
			// 最新の情報を取得
			changeComPhase(PHASE.COM_GETDATA);
			// Continues at 55, so the drag piece is cleared and selection restored without
			// rebuilding the list.
			m_phaseMove = 55;
			break;
		case 20:
			m_msg = "開放されていないマスにはセットできません。";
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.CLOSE, m_msg);
			++m_phaseMove;
			break;
		case 21:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseMove;
			}
			break;
		case 22:
			if (ButtonManager.checkPressKey("UA閉じる", true)) {
				UAbilityWindowController.close();
				++m_phaseMove;
			}
			break;
		case 23:
			if (UAbilityWindowController.checkClose()) {
				m_phaseMove = 55;
			}
			break;
		case 30:
			m_msg = "別のブロックがセットされています。\n置き替えますか？";
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.NO_YES, m_msg);
			++m_phaseMove;
			break;
		case 31:
			if (UAbilityWindowController.checkOpen()) {
				++m_phaseMove;
			}
			break;
		case 32:
			if (ButtonManager.checkPressKey("UAはい", true)) {
				UAbilityWindowController.close();
				for (int i = 0; i < m_removeList.Count; ++i) {
					m_uabObj.deletePiece(m_removeList[i].m_id);
				}
				// もし同じのがセットされてたら消す消す
				m_uabObj.deletePiece(m_selectUAID);
				m_uabObj.deleteSelectPiece();
				m_phaseMove = 40;
			}
			else if (ButtonManager.checkPressKey("UAいいえ", true)) {
				UAbilityWindowController.close();
				++m_phaseMove;
			}
			break;
		case 33:
			if (UAbilityWindowController.checkClose()) {
				m_phaseMove = 55;
			}
			break;
		case 40:
			if (!UAbilityWindowController.checkClose()) {
				break;
			}
			// タッチした場所にピースを生成
			m_uabObj.createPiece(m_selectUAID, m_setPiece);
			m_ualObj.fadeOut();
			++m_phaseMove;
			break;
		case 41:
			// 元の位置から外す
			changeComPhase(PHASE.COM_DELETEPIECE);
			++m_phaseMove;
			break;
		case 42:
			// WWWを流して別のところに保存
			changeComPhase(PHASE.COM_SETPIECE);
			++m_phaseMove;
			break;
		case 43:
			m_removeCnt = 0;
			++m_phaseMove;
			break;
		case 44:
			// Same removal loop as SET step 38, run after the moved piece has been saved in steps
			// 41-42.
			m_selectUAID = m_removeList[m_removeCnt].m_id;
			changeComPhase(PHASE.COM_DELETEPIECE);
			UserAbilityManager.m_setData.Remove(m_removeList[m_removeCnt]);
			++m_removeCnt;
			if (m_removeCnt >= m_removeList.Count) {
				m_removeList.Clear();
				m_phaseMove = 50;
			}
			break;
		case 50:
			// 最新の情報を取得
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseMove;
			break;
		case 51:
			// Selectのモードに変更
			changeMode(UserAbilityManager.MODE.NORMAL);
			// ただし ガイドのセットはする。
			m_uagObj.setup();
			m_ualObj.setup();
			m_uabObj.resetup();
			++m_phaseMove;
			break;
		case 52:
			m_ualObj.fadeIn();
			m_phase = PHASE.SELECT;
			m_phaseMove = 0;
			break;
		case 55:
			m_uabObj.deleteSelectPiece();
			++m_phaseMove;
			break;
		case 56:
			// Waits until the side menu is inactive before returning the list's scroll position.
			if (MenuSideController.isActive()) {
				break;
			}
			m_ualObj.returnScrollPos();
			++m_phaseMove;
			break;
		case 57:
			MenuSideController.sleep(false);
			// Selectのモードに変更
			changeMode(UserAbilityManager.MODE.NORMAL);
			// ただし ガイドのセットはする。
			m_uagObj.setup();
			m_phase = PHASE.SELECT;
			m_phaseMove = 0;
			break;
		}
	}

	/**
	 * オープン状態
	 */
	public void phaseOpen()
	{
		// While the side menu is active, any step from 10 to 30 is abandoned back to 5; if the
		// confirmation was about to open (30), the cell in m_selectFrame is first unpicked and the
		// count updated.
		if (MenuSideController.isActive() && m_phaseOpen >= 10 && m_phaseOpen <= 30) {
			if (m_phaseOpen == 30) {
				m_selectOpenList.Remove(m_selectFrame);
				m_uabObj.changeTouchState(m_selectFrame, TouchLightObj.STATE.ANIME);
				m_uabObj.changeOpenNum(m_selectOpenList.Count);
			}
			m_phaseOpen = 5;
		}
		
		switch (m_phaseOpen) {
		case 0:
			// UAセットのモードに変更
			changeMode(UserAbilityManager.MODE.OPEN);
			m_uabObj.changePieceShadow(true, -1);
			saveScroll();
			++m_phaseOpen;
			break;
		case 1:
			// ただし ガイドのセットはする。
			m_uagObj.setup();
			m_selectOpenList = new List<int>();
			m_phaseOpen = 5;
			break;
		case 5:
			// 枠に重なってるかチェック
			if (m_uabObj.checkTouchframe() != null) {
				m_returnStr = m_uabObj.checkTouchframe();
				// タッチ位置が枠だったら
				m_phaseOpen = 10;
			}
			else if (ButtonManager.checkPressKey("UA枠開放", true)) {
				m_phaseOpen = 20;
			}
			else if (ButtonManager.checkPressKey("戻る", true)) {
				m_phaseOpen = 40;
			}
			break;
		case 10:
			// 枠タッチの処理
			string[] aryStr = m_returnStr.Split(',');
			// Here m_selectFrame becomes a bit mask, e.g. index 3 gives 8, so it can be tested
			// against m_uafr and toggled in the pick list.
			m_selectFrame = 1 << int.Parse(aryStr[0]);
			m_selectTouchType = aryStr[1];
			++m_phaseOpen;
			break;
		case 11:
			// Only TRIG touches pick cells.
			if (m_selectTouchType != "TRIG") {
				m_phaseOpen = 5;
				break;
			}
			++m_phaseOpen;
			break;
		case 12:
			// Only cells not yet open react. A cell already picked is unpicked (state ANIME);
			// otherwise it is added with state ON while fewer than m_openNum are picked.
			if ((m_selectFrame & UserAbilityManager.m_uafr) == 0) {
				bool isEntry = true;
				if (m_selectOpenList.Count != 0) {
					for (int i = 0; i < m_selectOpenList.Count; ++i) {
						if (m_selectOpenList[i] == m_selectFrame) {
							m_selectOpenList.Remove(m_selectFrame);
							m_uabObj.changeTouchState(m_selectFrame, TouchLightObj.STATE.ANIME);
							m_uabObj.changeOpenNum(m_selectOpenList.Count);
							isEntry = false;
							break;
						}
					}
				}
				if (isEntry && m_selectOpenList.Count < UserAbilityManager.m_openNum) {
					m_selectOpenList.Add(m_selectFrame);
					m_uabObj.changeTouchState(m_selectFrame, TouchLightObj.STATE.ON);
					m_uabObj.changeOpenNum(m_selectOpenList.Count);
				}
				StSound.playSe(3);
			}
			
			// Reaching the cap opens the confirmation at once; with m_openNum 2 the second pick
			// goes to step 30.
			if (m_selectOpenList.Count >= UserAbilityManager.m_openNum) {
				m_phaseOpen = 30;
			}
			else {
				m_phaseOpen = 5;
			}
			break;
		case 20:
			// The open button confirms only when at least one cell is picked, otherwise it leaves
			// like the back button.
			if (m_selectOpenList.Count != 0) {
				m_phaseOpen = 30;
			}
			else {
				m_phaseOpen = 40;
			}
			break;
		case 30:
			UAbilityWindowController.open(UAbilityWindowObj.TYPE.NO_YES, "選択中のボードのマスを開放しますか？", new Vector2(198, -32));
			++m_phaseOpen;
			break;
		case 31:
			if (UAbilityWindowController.checkOpen()) {
				m_uabObj.stopTouchAnime();
				++m_phaseOpen;
			}
			break;
		case 32:
			if (ButtonManager.checkPressKey("UAはい", true)) {
				UAbilityWindowController.close();
				MenuSideController.sleep(true);
				m_phaseOpen = 35;
			}
			else if (ButtonManager.checkPressKey("UAいいえ", true)) {
				UAbilityWindowController.close();
				// On No with a full list the cell in m_selectFrame is unpicked so another can be
				// chosen.
				if (m_selectOpenList.Count >= UserAbilityManager.m_openNum) {
					m_selectOpenList.Remove(m_selectFrame);
					m_uabObj.changeTouchState(m_selectFrame, TouchLightObj.STATE.ANIME);
				}
				m_uabObj.changeOpenNum(m_selectOpenList.Count);
				m_uabObj.startTouchAnime();
				++m_phaseOpen;
			}
			break;
		case 33:
			if (UAbilityWindowController.checkClose()) {
				m_phaseOpen = 5;
			}
			break;
		case 35:
			if (UAbilityWindowController.checkClose()) {
				++m_phaseOpen;
			}
			break;
		case 36:
			// 開放する枠を反映
			m_uaframe = UserAbilityManager.m_uafr;
			// XOR sets each picked bit, since step 12 only adds cells whose bit is absent from
			// m_uafr. Example: m_uafr 0b0011 with picks 4 and 8 gives 0b1111.
			for (int i = 0; i < m_selectOpenList.Count; ++i) {
				m_uaframe ^= m_selectOpenList[i];
			}
			++m_phaseOpen;
			break;
		case 37:
			// 枠の開放を保存
			changeComPhase(PHASE.COM_SETFRAME);
			++m_phaseOpen;
			break;
		case 38:
			// 最新の情報を取得
			changeComPhase(PHASE.COM_GETDATA);
			++m_phaseOpen;
			break;
		case 39:
			m_msg = "選択されたボードのマスが開放されました。";
			// The message is shown by SELECT step 100 once this phase hands back at step 42.
			m_phaseSelect = 100;
			m_phaseOpen = 40;
			break;
		case 40:
			changeMode(UserAbilityManager.MODE.NORMAL);
			m_uabObj.changePieceShadow(false, -1);
			loadScroll();
			++m_phaseOpen;
			break;
		case 41:
			m_uagObj.setup();
			m_uabObj.setup();
			
			m_selectOpenList.Clear();
			++m_phaseOpen;
			break;
		case 42:
			if (UAbilityWindowController.checkClose()) {
				m_phase = PHASE.SELECT;
				m_phaseOpen = 0;
			}
			break;
		}
	}
	
	/**
	 * 通信状態（データ取得）
	 */
	public void phaseComGetData()
	{
		// Request with only the field from addFieldTUID; StWWWManager runs it and step 1 polls its
		// state once per frame.
		switch (m_phaseComGetData) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getUserAbility.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComGetData;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) {
				break;
			}
			// A non-zero m_jsonSts counts as an error, and step 100 shows the reply's msg field.
			if (m_stWWW.m_jsonSts != 0) {
				m_phaseComGetData = 100;
				break;
			}
			
			// データを生成
			UserAbilityManager.createUserAbility(m_stWWW.m_json);
			++m_phaseComGetData;
			break;
		case 2:
			m_phaseComGetData = 0;
			// Returns to the phase saved by changeComPhase, whose step counter was already
			// advanced.
			m_phase = m_phaseReturn;
			break;
		
		// エラー
		case 100:
			// On error control goes to SELECT's message step rather than m_phaseReturn, and the
			// interrupted phase keeps its own step counter.
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComGetData = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 100;
			break;
		}
	}
	
	/**
	 * 通信状態（フレーム解放）
	 */
	public void phaseComSetFrame()
	{
		switch (m_phaseComSetFrame) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			// m_uaframe is sent as decimal text.
			m_stWWW.addField("uafr", m_uaframe.ToString());
			m_stWWW.setApiUrl("setUAFr.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSetFrame;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) {
				break;
			}
			if (m_stWWW.m_jsonSts != 0) {
				m_phaseComSetFrame = 100;
				break;
			}
			
			// 情報の更新
			JSONObject json = m_stWWW.m_json;
			// The reply's uafr replaces the local mask; sphere counts change only for the ticket
			// fields present in the reply.
			UserAbilityManager.m_uafr = (int)json.GetField("uafr").n;
			
			if(json.GetField("ticket_g") != null)
			{
				UserInfo.SPHERE_FREE = (int)json.GetField("ticket_g").n;
			}
			if(json.GetField("ticket_p") != null)
			{
				UserInfo.SPHERE_PAY = (int)json.GetField("ticket_p").n;
			}
			++m_phaseComSetFrame;
			break;
		case 2:
			m_phaseComSetFrame = 0;
			m_phase = m_phaseReturn;
			break;
		
		// エラー
		case 100:
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComSetFrame = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 100;
			break;
		}
	}
	
	/**
	 * 通信状態（セット処理）
	 */
	public void phaseComSetPiece()
	{
		switch (m_phaseComSetPiece) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			// ua is the ability id and pl the placement from m_setPiece.
			m_stWWW.addField("ua", m_selectUAID.ToString());
			m_stWWW.addField("pl", m_setPiece.ToString());
			m_stWWW.setApiUrl("setUA.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSetPiece;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) {
				break;
			}
			if (m_stWWW.m_jsonSts != 0) {
				Debug.Log(m_stWWW.m_jsonSts);
				m_phaseComSetPiece = 100;
				break;
			}
			++m_phaseComSetPiece;
			break;
		case 2:
			m_phaseComSetPiece = 0;
			m_phase = m_phaseReturn;
			break;
		
		// エラー
		case 100:
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComSetPiece = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 100;
			break;
		}
	}
	
	/**
	 * 通信状態（削除処理）
	 */
	public void phaseComDeletePiece()
	{
		switch (m_phaseComDeletePiece) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("ua", m_selectUAID.ToString());
			// Deletion uses the same setUA.php call with pl 0.
			m_stWWW.addField("pl", 0.ToString());
			m_stWWW.setApiUrl("setUA.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComDeletePiece;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) {
				break;
			}
			if (m_stWWW.m_jsonSts != 0) {
				Debug.Log(m_stWWW.m_jsonSts);
				m_phaseComDeletePiece = 100;
				break;
			}
			++m_phaseComDeletePiece;
			break;
		case 2:
			m_phaseComDeletePiece = 0;
			m_phase = m_phaseReturn;
			break;
		
		// エラー
		case 100:
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComDeletePiece = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 100;
			break;
		}
	}
}
