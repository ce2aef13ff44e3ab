/*
 * A Unity scene that lists pending and already-received post entries fetched from the server, lets
 * the user receive one entry or all of them, and moves the received entries into the local box
 * data. exec dispatches one phase method per frame on m_phase, and each phase method is a
 * step-counter state machine that advances over several frames. A network phase is entered through
 * changeComPhase, which remembers the calling phase; when its request finishes it resets its own
 * counter and restores m_phase, so the caller carries on at the step it had already moved to.
 * m_receiveBoxID and m_receiveOrderInfo carry the chosen order from the select phase into the
 * receive request. m_receivePostList and the four receive flags carry the server's answer back to
 * receiveAddBox and the box refetch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of the receivePost response. m_id is matched against ReceiveItem.m_boxID; m_pbID,
/// m_rbID and m_inbID become the box ids of the new porter, rider or item entries. A field whose
/// key is missing from the response stays 0.
/// </summary>
public class ReceiveData {
	public ulong m_id;
	public ulong m_pbID;
	public ulong m_rbID;
	public ulong m_inbID;
	public int m_isID;
};

public class ReceiveBoxScene : GameSceneBase
{
	/// <summary>
	/// Every value except MAX has a case in exec. START, SELECT and FINISH are user-facing flows,
	/// and the COM_ values are server requests entered through changeComPhase.
	/// </summary>
	public enum PHASE {
		START = 0,

		SELECT,

		FINISH,

		COM_GETPOST,
		COM_GETPOSTHIST,
		COM_RECEIVEPOST,
		COM_BOXDATA,
		COM_TESTPOST,

		MAX
	}


	private TaskManager m_taskMan;
	

	private ReceiveBoxScene.PHASE m_phase;
	/// <summary>
	/// Phase to return to when a COM_ phase ends. Only one level is kept, so a COM_ phase must not
	/// start another one through changeComPhase.
	/// </summary>
	private ReceiveBoxScene.PHASE m_phaseReturn;
	/// <summary>
	/// Each phase method has its own step counter, and each counter starts at 0. The COM_ phases
	/// reset their own counter to 0 on completion, so they can be entered again.
	/// </summary>
	private int	 m_phaseStart;
	private int	 m_phaseSelect;
	private int	 m_phaseFinish;
	private int	 m_phaseComGetPost;
	private int	 m_phaseComGetPostHist;
	private int	 m_phaseComReceivePost;
	private int m_phaseComBoxData;
	private int m_phaseComTestPost;

	/// <summary>
	/// 0 shows the pending list and 1 shows the history list. Pressing the tab that is already
	/// shown does nothing, which avoids a needless reload.
	/// </summary>
	private int m_mode;
	private bool m_updataBoxFlag;
	private string m_returnStr;

	private int m_selectTeamID;
	private int m_selectRunID;
	private int m_selectPR;
	private int m_selectTouchType;

	/// <summary>
	/// Comma-separated box ids of the current order. It is sent as the "ids" field and parsed again
	/// in receiveAddBox to remove those entries locally.
	/// </summary>
	private string m_receiveBoxID;
	private ReceiveItem m_selectData;
	private ReceiveOrderInfo m_receiveOrderInfo;

	private TopBarObj m_topBarObj;
	private ReceiveBoxObj m_rbObj;
	private ReceiveBoxChangeObj m_rbChangeObj;
	private ReceiveBoxAllButtonObj m_rbAllButtonObj;
	private ReceiveBoxConfirmWindowObj m_confirmWindowObj;
	private BoxOverWindowObj m_boxOverWindowObj;
	private CommonWindowObj m_cWindowObj;
	private SortWindowObj m_sortWindowObj;


	private StWWW m_stWWW;


	private TouchScreenKeyboard m_keyBoard;

	private string m_testReceiveID = string.Empty;
	private int m_testReceiveCount = 1;

	/// <summary>
	/// Set to null by a failed receive request, which is how step 30 of phaseSelect tells success
	/// from failure.
	/// </summary>
	private List<ReceiveData> m_receivePostList = new List<ReceiveData>();

	/// <summary>
	/// Set while parsing a receive response so that phaseComBoxData refetches only the box lists
	/// that gained entries. They are cleared at the start of every receive request.
	/// </summary>
	private bool m_receiveFlagP;
	private bool m_receiveFlagR;
	private bool m_receiveFlagIN;
	private bool m_receiveFlagIS;

	private int m_receiveCount;

	/// <summary>
	/// Builds the scene's persistent task objects: the background, the top bar with counter and
	/// sort button, the tab switcher and the all-receive button. The list object itself is created
	/// later, in phaseStart, once data has arrived.
	/// </summary>
	public override void init()  {
		SceneManager.setFade(0,0,0,1f);

		ButtonManager.init();
		ScrollManager.init();

		m_taskMan = new TaskManager(6,6);

		TexObj temp = new TexObj();
		temp.load(PATH_TEX.MENU_BG(2));
		temp.setTransXYZ(0,0,50);
		temp.setCentering(true);
		m_taskMan.addTail(temp,0,0);

		TopBarObj temp2 = new TopBarObj();
		temp2.setup();
		temp2.setupCounter(TopBarObj.COUNT_TYPE.NUMBER_B);
		temp2.pageTitle(71);
		m_taskMan.addTail(temp2,2,2);
		m_topBarObj = temp2;
		m_topBarObj.setSortButton(6);

		m_rbChangeObj = new ReceiveBoxChangeObj();
		m_rbChangeObj.setup();
		m_taskMan.addTail(m_rbChangeObj,1,1);

		m_rbAllButtonObj = new ReceiveBoxAllButtonObj();
		m_rbAllButtonObj.setTransTopXYZ(256f,-48,0);
		m_rbAllButtonObj.setup();
		m_taskMan.addTail(m_rbAllButtonObj,2,2);

		MenuSideController.create();
	}

	/// <summary>
	/// The phase logic runs before the tasks execute, so objects created or changed by a phase step
	/// are updated in the same frame.
	/// </summary>
	public override void exec() {
		GameMain.ortho();

		switch(m_phase) {
			case PHASE.START:
				phaseStart();
				break;
			case PHASE.SELECT:
				phaseSelect();
				break;
			case PHASE.FINISH:
				phaseFinish();
				break;
			case PHASE.COM_GETPOST:
				phaseComGetPost();
				break;
			case PHASE.COM_GETPOSTHIST:
				phaseComGetPostHist();
				break;
			case PHASE.COM_RECEIVEPOST:
				phaseComReceivePost();
				break;
			case PHASE.COM_BOXDATA:
				phaseComBoxData();
				break;
			case PHASE.COM_TESTPOST:
				phaseComTestPost();
				break;
		}


		m_taskMan.execTask ();
	}

	public override void draw() {

		// Tasks flagged by kill() are removed only after the draw pass of each frame.
		m_taskMan.drawTask ();
		m_taskMan.removeKillFlagTask ();
	}

	public override void exit() {
		
		m_taskMan = null;
		
		ResourceBinder.clearAll ();
		MenuSideController.delete();

		// The sort setting changed in the sort window is written to local config on leaving, and
		// only when UserInfo reports it needs saving.
		if (UserInfo.checkSortSave()) {
			LocalSaveData.save_config();
		}
	}






	/// <summary>
	/// Applies a successful receive to local data and returns true when the pending list must be
	/// reloaded from the server. It returns false at once if either list is null, including the
	/// null left by a failed request.
	/// </summary>
	public bool receiveAddBox() {

		List<ReceiveItem> list = ReceiveBoxManager.m_receiveList;
		if (list == null)
			return false;
		if (m_receivePostList == null)
			return false;


		ReceiveItem	item = null;
		ReceiveData data = null;

		// For each server result, the pending entry with the same box id is turned into a box
		// entry of its kind, and the new box id comes from the response. Special items keep the
		// ids of their dummy, and kinds not listed add nothing.
		for(int i = 0; i < m_receivePostList.Count; i++) {
			data = m_receivePostList[i];

			for(int j = 0; j < list.Count; j++) {
				item = list[j];
				if (data.m_id == item.m_boxID) {
					switch(item.m_kind) {
						case ITEM_KIND.PORTER:
							BoxDataPorter	porterData = item.getDummyBoxPorter();
							porterData.m_boxID = data.m_pbID;
							BoxManager.addPorter(porterData);
							break;
						case ITEM_KIND.RIDER:
							BoxDataRider	riderData = item.getDummyBoxRider();
							riderData.m_boxID = data.m_rbID;
							BoxManager.addRider(riderData);
							break;
						case ITEM_KIND.ITEMSPECIAL:
							BoxDataItemSp	spItemData = item.getDummyBoxItemSp();
							BoxManager.addItemSp(spItemData,true);
							break;
						case ITEM_KIND.ITEM:
						case ITEM_KIND.ITEMCATALYST:
						case ITEM_KIND.ITEMMATERIAL:
							BoxDataItem	itemData = item.getDummyBoxItem();
							itemData.m_boxID = data.m_inbID;
							BoxManager.addItem(itemData);
							break;
					}
				}
			}
		}

		// m_receiveBoxID must be decimal ids separated by commas; ulong.Parse throws on any other
		// segment. For "12,15", every pending entry with box id 12 or 15 is removed.
		string[] splitStr = m_receiveBoxID.Split(',');
		int	len = splitStr.Length;
		ulong id = 0;
		for(int i = 0; i < len; i++) {
			id = ulong.Parse(splitStr[i]);
			for(int j = 0; j < list.Count; j++) {
				item = list[j];
				if (id == item.m_boxID) {
					list.RemoveAt(j);
					// The step back re-checks index j, which now holds the element that shifted
					// into the removed slot.
					j--;
				}
			}
		}

		// The counter is refreshed against a cap of 200 after the received entries are removed.
		m_topBarObj.setNum(ReceiveBoxManager.getReceiveCount(),200);


		List<ReceiveItem>	listNow = ReceiveBoxManager.m_receiveList;
		List<ReceiveItem>	listKeep = ReceiveBoxManager.m_receiveKeepList;

		// Nothing was held back because the list was full, so there is nothing to refill.
		if (listKeep.Count <= 0)
			return false;

		// Moves held-back entries into the pending list until it reaches 200. For example, with
		// 198 pending and 5 kept, two are moved (i stays at 0 through i--), and the remaining 3
		// stay kept.
		for(int i = 0; i < listKeep.Count; i++) {
			if (listNow.Count < 200) {
				listNow.Add(listKeep[i]);
				listKeep.RemoveAt(i);
				i--;
			}
		}

		// True only when the refill emptied the keep list, which makes step 33 of phaseSelect
		// reload the list from the server.
		if (listKeep.Count <= 0)
			return true;

		// Reached only when some kept entries are still left.
		m_topBarObj.setNum(ReceiveBoxManager.getReceiveCount(),200);

		return false;
	}


	//----------------------------------
	// ボックス容量オーバー（１つの種類のみ）
	//----------------------------------
	public bool checkBoxOverSingleKind(int kind) {

		// Returns true when the box for the given kind is at or over its cap. Special items and
		// unknown kinds always give false.
		switch (kind) {
			case ITEM_KIND.PORTER:
				if (BoxManager.getPorterCount() >= UserInfo.BOX_PORTER_MAX)
					return true;
				break;
			case ITEM_KIND.RIDER:
				if (BoxManager.getRiderCount() >= UserInfo.BOX_RIDER_MAX)
					return true;
				break;
			case ITEM_KIND.ITEM:
			case ITEM_KIND.ITEMCATALYST:
			case ITEM_KIND.ITEMMATERIAL:
				if (BoxManager.getItemCount() >= UserInfo.BOX_ITEM_MAX)
					return true;
				break;
		}

		return false;
	}


	//基本関数
	public void changeComPhase(PHASE phase) {
		// Because phase methods call this from inside exec, the saved value is the calling phase.
		// For example, phaseStart step 1 calls it with COM_GETPOST and then sets its counter to 2,
		// so after the fetch, START resumes at step 2 with fresh data.
		m_phaseReturn = m_phase;
		m_phase = phase;
	}


	//----------------------------------
	// スタートフェーズ
	//----------------------------------
	public void phaseStart() {
		// Every step waits until any running fade has ended.
		if (!SceneManager.checkFadeEnd ())
			return;
		
		switch(m_phaseStart) {
			case 0:
				// Input stays asleep during the fade-in and the first fetch, and it is woken at
				// step 2.
				ButtonManager.sleepAll(true);
				ScrollManager.sleepAll(true);
				SceneManager.fade(SceneManager.FADE.NORMAL_IN,SceneManager.FADE_START_WHITE);
				m_phaseStart++;
				break;
			case 1:
				changeComPhase(PHASE.COM_GETPOST);
				m_phaseStart++;
				break;
			case 2:
				
				// The list object is built only after COM_GETPOST has filled ReceiveBoxManager.
				m_rbObj = new ReceiveBoxObj();
				m_rbObj.setup(0);
				m_taskMan.addTail(m_rbObj,1,1);
				m_rbAllButtonObj.change(0);
				
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);

				//受取り不能アイテムが存在していたら、告知
				if (ReceiveBoxManager.m_receiveKeepList != null && ReceiveBoxManager.m_receiveKeepList.Count > 0) {
					m_phaseStart = 10;
				}
				else {
					m_phase = PHASE.SELECT;
				}
				break;
			case 10:
				CommonWindowController.open(CommonWindowObj.TYPE.OK,"受取れないアイテムがあります。");
				m_phaseStart++;
				break;
			case 11:
				// Waits until the window has opened before it accepts the OK press.
				if (CommonWindowController.checkOpen()) {
					m_phaseStart++;
				}
				break;
			case 12:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					m_phase = PHASE.SELECT;
				}
				break;
		}
	}




	//----------------------------------
	// セレクトフェーズ
	//----------------------------------
	public void phaseSelect() {
		if (!SceneManager.checkFadeEnd())
			return;

		// Step 0 is the idle state. Its else-if chain handles at most one button per frame, in the
		// order written, and most branches put input to sleep until the chosen flow ends.
		switch(m_phaseSelect) {
			case 0:
				if (ButtonManager.checkPressKey("戻る",true)) {
					m_phaseSelect++;
				}
				else if (ButtonManager.checkPressKey("未受け取り",true)) {
					if (m_mode != 0) {
						m_mode = 0;
						m_phaseSelect = 50;
					}
				}
				else if (ButtonManager.checkPressKey("受け取り済み",true)) {
					if (m_mode != 1) {
						m_mode = 1;
						m_phaseSelect = 60;
					}
				}
				else if (ButtonManager.checkPressKey("ソート",true)) {
					m_phaseSelect = 200;
				}
				else if (ButtonManager.checkPressKey("テスト受信",true)) {
					m_phaseSelect = 100;
				}
				else if (ButtonManager.checkPressKey("一括受け取り",true)) {
					m_phaseSelect = 15;	//まとめて受け取りへジャンプ
					
					ButtonManager.sleepAll(true);
					ScrollManager.sleepAll(true);
				}

				else if (m_rbObj.checkTouchIcon()) {
					m_selectData = m_rbObj.getSelectData();
					m_phaseSelect = 70;
					
					ButtonManager.sleepAll(true);
					ScrollManager.sleepAll(true);
				}

				else if (m_rbObj.checkTrigList()) {
					m_selectData = m_rbObj.getSelectData();
					m_phaseSelect = 10;		//通常受け取りへジャンプ
					
					ButtonManager.sleepAll(true);
					ScrollManager.sleepAll(true);
				}
				break;

			case 1:
				m_phase = PHASE.FINISH;
				break;

				//--------------------------------------
				//通常受け取り
				//--------------------------------------
			case 10:
				// Single receive. If every ordered entry has expired, step 600 shows that. If
				// nothing can be executed and the box is over, step 500 shows the box-full window.
				// If nothing goes over, the receive runs at once without confirmation; otherwise
				// step 20 asks first.
				m_receiveOrderInfo = m_rbObj.getSingleReceiveOrderInfo();
				m_receiveBoxID = m_receiveOrderInfo.m_ids;

				if (m_receiveOrderInfo.m_orderCount == m_receiveOrderInfo.m_expiredCount) {
					m_phaseSelect = 600;
				}
				else {
					if (m_receiveOrderInfo.m_execCount == 0 && m_receiveOrderInfo.checkOverBox()) {
						m_phaseSelect = 500;
					}
					else {
						if (m_receiveOrderInfo.checkNotOver()) {
							changeComPhase(PHASE.COM_RECEIVEPOST);
							m_phaseSelect = 30;
						}
						else {
							m_phaseSelect = 20;
						}
					}
				}
				break;

				//--------------------------------------
				//まとめて受け取り
				//--------------------------------------
			case 15:
				// Bulk receive follows the same expired and box-full checks, but it always goes
				// through the confirmation window.
				m_receiveOrderInfo = m_rbObj.getAllReceiveOrderInfo();
				m_receiveBoxID = m_receiveOrderInfo.m_ids;

				if (m_receiveOrderInfo.m_orderCount == m_receiveOrderInfo.m_expiredCount) {
					m_phaseSelect = 600;
				}
				else {
					if (m_receiveOrderInfo.m_execCount == 0 && m_receiveOrderInfo.checkOverBox()) {
						m_phaseSelect = 500;
					}
					else {
						m_phaseSelect = 20;
					}
				}
				break;

				//--------------------------------------
				//すべて受け取る・確認ウィンドウ
				//--------------------------------------
			case 20:
				m_confirmWindowObj = new ReceiveBoxConfirmWindowObj();
				m_confirmWindowObj.open(m_receiveOrderInfo);
				m_taskMan.addTail(m_confirmWindowObj,2,2);
				m_phaseSelect++;
				break;
			case 21:
				// Both buttons close and kill the window and clear the reference so that it is not
				// reused. Only 決定 goes on to the receive request.
				if (ButtonManager.checkPressKey("キャンセル",true)) {
					m_confirmWindowObj.close();
					m_confirmWindowObj.kill();
					m_confirmWindowObj = null;
					m_phaseSelect = 0;
				}
				else if (ButtonManager.checkPressKey("決定",true)) {
					m_confirmWindowObj.close();
					m_confirmWindowObj.kill();
					m_confirmWindowObj = null;
					
					changeComPhase(PHASE.COM_RECEIVEPOST);
					m_phaseSelect = 30;
				}
				break;

				//--------------------------------------
				//受け取り実行
				//--------------------------------------
			case 30:
				// Null means the receive request failed and its error was already shown, so the
				// flow returns to idle with input awake.
				if (m_receivePostList == null) {
					m_phaseSelect = 0;	//やり直し
					ButtonManager.sleepAll(false);
					ScrollManager.sleepAll(false);
				}
				else {
					string	str = string.Empty;

					// Builds the result text. For example, with 5 ordered, 3 executed, 2 succeeded
					// and 1 expired, it reports 2 received, 5-3=2 not received because the box was
					// full, and 3-2+1=2 not received because they expired.
					if (m_receiveOrderInfo.m_resultCount > 0) {
						str += m_receiveOrderInfo.m_resultCount.ToString() + "件受取りました。";

						if (m_receiveOrderInfo.m_execCount != m_receiveOrderInfo.m_orderCount) {
							str += "\n\n" +("BOXがいっぱいのため、" + (m_receiveOrderInfo.m_orderCount - m_receiveOrderInfo.m_execCount).ToString() + "件受取れませんでした。");
						}

						if (m_receiveOrderInfo.m_execCount != m_receiveOrderInfo.m_resultCount) {
							str += "\n\n" +("受取り期限切れのため、" + (m_receiveOrderInfo.m_execCount - m_receiveOrderInfo.m_resultCount + m_receiveOrderInfo.m_expiredCount).ToString() + "件受取れませんでした。");
						}
					}
					else {
						str += "受取り期限切れのため、受取れませんでした。";
					}

					CommonWindowController.open(CommonWindowObj.TYPE.OK,str);
					m_phaseSelect++;
				}
				break;
			case 31:
				if (CommonWindowController.checkOpen()) {
					m_phaseSelect++;
				}
				break;
			case 32:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					m_phaseSelect++;
				}
				break;
			case 33:
				// receiveAddBox is always evaluated, because it comes first in the condition, and
				// it applies the result locally. A full reload from the server (step 50) follows
				// if it asks for one or if any entry expired or failed; otherwise the list is
				// rebuilt locally at step 34.
				if (receiveAddBox() || m_receiveOrderInfo.m_expiredCount > 0 || 
					m_receiveOrderInfo.m_execCount != m_receiveOrderInfo.m_resultCount) {
					m_phaseSelect = 50;
				}
				else {
					m_phaseSelect++;
				}
				break;
			case 34:
				m_rbObj.resetup(0);
				m_rbAllButtonObj.updata();
				m_phaseSelect = 0;
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);
				break;


				//未受け取りボタン
			case 50:
				// Switches to the pending tab. The list fades out, is refetched, is rebuilt in
				// mode 0 with the sort button restored, fades back in, and then input wakes. Steps
				// 33 and 601 also reuse this path as a reload.
				ButtonManager.sleepAll(true);
				ScrollManager.sleepAll(true);
				m_rbObj.fadeOut();
				m_phaseSelect++;
				break;
			case 51:
				if (!m_rbObj.isFadeMoveActive()) {
					m_phaseSelect++;
				}
				break;
			case 52:
				changeComPhase(PHASE.COM_GETPOST);
				m_phaseSelect++;
				break;
			case 53:
				m_rbObj.resetup(0);
				m_rbChangeObj.change(0);
				m_rbAllButtonObj.change(0);
				m_topBarObj.setSortButton(6);
				m_rbObj.fadeIn();
				m_phaseSelect++;
				break;
			case 54:
				if (!m_rbObj.isFadeMoveActive()) {
					m_phaseSelect = 0;
					ButtonManager.sleepAll(false);
					ScrollManager.sleepAll(false);
				}
				break;

				//受け取り済みボタン
			case 60:
				// Same sequence for the history tab. It uses the history request and removes the
				// sort button, because history has no sort here.
				ButtonManager.sleepAll(true);
				ScrollManager.sleepAll(true);
				m_rbObj.fadeOut();
				m_phaseSelect++;
				break;
			case 61:
				if (!m_rbObj.isFadeMoveActive()) {
					m_phaseSelect++;
				}
				break;
			case 62:
				changeComPhase(PHASE.COM_GETPOSTHIST);
				m_phaseSelect++;
				break;
			case 63:
				m_rbObj.resetup(1);
				m_rbChangeObj.change(1);
				m_rbAllButtonObj.change(1);
				m_topBarObj.deleteSort();
				m_rbObj.fadeIn();
				m_phaseSelect++;
				break;
			case 64:
				if (!m_rbObj.isFadeMoveActive()) {
					m_phaseSelect = 0;
					ButtonManager.sleepAll(false);
					ScrollManager.sleepAll(false);
				}
				break;

				//詳細へ飛ぶ
			case 70:
				// Opens the detail view for the touched entry. Kinds other than porter, rider and
				// special item fall through to the plain item view.
				DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.SCENE_TYPE.RECEIVEBOX);
				if (m_selectData.m_kind == ITEM_KIND.PORTER) {
					DetailSceneManager.changeDetailScene(m_selectData.getDummyBoxPorter());
				}
				else if (m_selectData.m_kind == ITEM_KIND.RIDER) {
					DetailSceneManager.changeDetailScene(m_selectData.getDummyBoxRider());
				}
				else if (m_selectData.m_kind == ITEM_KIND.ITEMSPECIAL) {
					DetailSceneManager.changeDetailScene(m_selectData.getDummyBoxItemSp());
				}
				else {
					DetailSceneManager.changeDetailScene(m_selectData.getDummyBoxItem());
				}
				m_phaseSelect++;
				break;
			case 71:
				// Restores this scene's state after the detail view and returns to idle with input
				// awake.
				DetailSceneManager.restoreScene();
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);
				m_phaseSelect = 0;
				break;
				
			case 100:
				ButtonManager.sleepAll(true);
				m_testReceiveID = string.Empty;
				// Arguments: initial text, keyboard type, no autocorrection, single line. The
				// keyboard is polled in step 101 until it closes.
				m_keyBoard = TouchScreenKeyboard.Open(m_testReceiveID,TouchScreenKeyboardType.Default,false,false);
				m_phaseSelect++;
				break;
			case 101:
				if (!m_keyBoard.active) {
					m_testReceiveID = m_keyBoard.text;
					m_phaseSelect++;
				}
				break;
			case 102:
				changeComPhase(PHASE.COM_TESTPOST);
				m_phaseSelect++;
				break;
			case 103:
				ButtonManager.sleepAll(false);
				// After the test request, the whole scene is replaced by a new instance so every
				// list is loaded again from scratch.
				SceneManager.changeScene(new ReceiveBoxScene());
				break;

				//-----------------------------
				//ソートウィンドウへ
				//-----------------------------
			case 200:
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open(6);
				m_taskMan.addTail(m_sortWindowObj,2,2);
				m_phaseSelect++;
				break;
			case 201:
				if (ButtonManager.checkPressKey("閉じる",true)) {
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if (ButtonManager.checkPressKey("決定",true)) {
					// Slot 6 of the sort arrays belongs to this list. The new order is stored
					// there, shown on the top bar and applied to the list, and exit saves it.
					UserInfo.SORT_LIST_CATEGORY[6] = m_sortWindowObj.getSort();
					UserInfo.SORT_LIST_UD[6] = m_sortWindowObj.getSortUD();
					m_topBarObj.setSortType(6);
					m_rbObj.sort();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		

				//-----------------------------
				//ボックスがいっぱいの表示
				//-----------------------------
			case 500:
				m_boxOverWindowObj = new BoxOverWindowObj();
				m_boxOverWindowObj.open(BoxOverWindowObj.TYPE_PORTER);
				m_taskMan.addTail(m_boxOverWindowObj,2,2);
				m_phaseSelect++;
				break;
			case 501:
				// The box-full window closes itself. This step only waits for it, kills it and
				// returns to idle.
				if (m_boxOverWindowObj.checkFinish()) {
					m_boxOverWindowObj.kill();
					m_boxOverWindowObj = null;
					m_phaseSelect = 0;
				}
				break;

				//-----------------------------
				//受け取り期限切れの表示
				//-----------------------------
			case 600:
				CommonWindowController.open(CommonWindowObj.TYPE.OK,"受取り期限切れのため、受取れませんでした。");
				m_phaseSelect++;
				break;
			case 601:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					// After the expired notice, the pending list is reloaded so the expired
					// entries disappear.
					m_phaseSelect = 50;
				}
				break;
		}
	}




	//----------------------------------
	// エンドフェーズ
	//----------------------------------
	public void phaseFinish() {
		// Like the other user-facing phases, each step waits for the current fade to end, so the
		// scene change happens only after the fade-out completes.
		if (!SceneManager.checkFadeEnd ())
			return;
		
		switch(m_phaseFinish) {
			case 0:
				// Spends one frame before starting the fade-out.
				m_phaseFinish++;
				break;
			case 1:
				SceneManager.fade(SceneManager.FADE.NORMAL_OUT,SceneManager.FADE_START_WHITE);
				m_phaseFinish++;
				break;
			case 2:
				SceneManager.changeScene(new MenuHomeScene());
				break;
		}
	}






	//----------------------------------
	// 受取り一覧のデータ取得
	//----------------------------------
	public void phaseComGetPost() {
		// Fetches the pending list. The request is queued once in step 0 and polled every frame in
		// step 1 until it completes.
		switch(m_phaseComGetPost) {
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("o",1.ToString());
				m_stWWW.addField("num",400.ToString());
				m_stWWW.setApiUrl("getPost.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetPost++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {

					int apiResultCode = m_stWWW.m_jsonSts;
					// A nonzero status takes the error path, which shows m_error, waits for OK and
					// the window closing, and then leaves for the home scene instead of returning.
					if (apiResultCode != 0) {
						m_phaseComGetPost = 100;
					} else {
						// The list is rebuilt from the response, and the counter shows its size
						// against a cap of 200.
						ReceiveBoxManager.createReceiveList(m_stWWW.m_json);
						m_topBarObj.setNum(ReceiveBoxManager.getReceiveCount(),200);
						m_phaseComGetPost++;
					}
				}
				break;
			case 2:
				// Resetting the counter lets the next entry to this phase start a new request.
				m_phaseComGetPost = 0;
				m_phase = m_phaseReturn;
				break;
			case 100:
				CommonWindowController.open(CommonWindowObj.TYPE.OK,m_stWWW.m_error);
				m_phaseComGetPost++;
				break;
			case 101:
				if (CommonWindowController.checkOpen()) {
					m_phaseComGetPost++;
				}
				break;
			case 102:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					m_phaseComGetPost++;
				}
				break;
			case 103:
				if (CommonWindowController.checkClose()) {
					m_phaseComGetPost = 0;
					SceneManager.changeScene(new MenuHomeScene());
				}
				break;
		}
	}






	//----------------------------------
	// 受取り済み一覧のデータ取得
	//----------------------------------
	public void phaseComGetPostHist() {
		// Same request-and-poll pattern for the history list. Its error path also leaves for the
		// home scene.
		switch(m_phaseComGetPostHist) {
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField("num",200.ToString());
				m_stWWW.setApiUrl("getPostHist.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetPostHist++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {

					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode != 0) {
						m_phaseComGetPostHist = 100;
					} else {
						ReceiveBoxManager.createReceiveHistList(m_stWWW.m_json);
						m_topBarObj.setNum(ReceiveBoxManager.getReceiveHistCount(),200);
						m_phaseComGetPostHist++;
					}
				}
				break;
			case 2:
				m_phaseComGetPostHist = 0;
				m_phase = m_phaseReturn;
				break;
			case 100:
				CommonWindowController.open(CommonWindowObj.TYPE.OK,m_stWWW.m_error);
				m_phaseComGetPostHist++;
				break;
			case 101:
				if (CommonWindowController.checkOpen()) {
					m_phaseComGetPostHist++;
				}
				break;
			case 102:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					m_phaseComGetPostHist++;
				}
				break;
			case 103:
				if (CommonWindowController.checkClose()) {
					m_phaseComGetPostHist = 0;
					SceneManager.changeScene(new MenuHomeScene());
				}
				break;
		}
	}


	

	//----------------------------------
	// 受取りメッセージ処理
	//----------------------------------
	public void phaseComReceivePost() {
		switch(m_phaseComReceivePost) {
			case 0:
				// The flags are cleared first, so after the request they describe only this
				// response.
				m_receiveFlagP = false;
				m_receiveFlagR = false;
				m_receiveFlagIN = false;
				m_receiveFlagIS = false;

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				// The whole order goes out in one request as the comma-separated id string.
				m_stWWW.addField("ids",m_receiveBoxID);
				m_stWWW.setApiUrl("receivePost.php");
				StWWWManager.add(m_stWWW);
				m_phaseComReceivePost++;
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode != 0) {
						//エラーが発生した場合
						m_phaseComReceivePost = 100;
					} else {
						//エラーが発生しなかった場合
						m_receivePostList = new List<ReceiveData>();
						JSONObject	json = m_stWWW.m_json;
						JSONObject jsonGet = json.GetField("data");

						if (jsonGet != null) {
							int	aryNum = jsonGet.Count;
							ReceiveData data;
							for(int i = 0; i < aryNum; i++) {
								data = new ReceiveData();

								// Every entry is read as having an id, and the other ids are read
								// only when present.
								data.m_id = (ulong)jsonGet[i].GetField("id").n;
								if (jsonGet[i].GetField("pb_id") != null) {
									data.m_pbID = (ulong)jsonGet[i].GetField("pb_id").n;
									m_receiveFlagP = true;
								}
								if (jsonGet[i].GetField("rb_id") != null) {
									data.m_rbID = (ulong)jsonGet[i].GetField("rb_id").n;
									m_receiveFlagR = true;
								}
								if (jsonGet[i].GetField("ib_id") != null) {
									data.m_inbID = (ulong)jsonGet[i].GetField("ib_id").n;
									// The item box id is split by its leading digit group. For
									// example, 30000012 / 10000000 = 3 sets the special-item flag,
									// while 10000005 / 10000000 = 1 sets the normal item flag.
									if (data.m_inbID / 10000000 == 3) {
										m_receiveFlagIS = true;
									}
									else {
										m_receiveFlagIN = true;
									}
								}
								if (jsonGet[i].GetField("is_id") != null) {
									data.m_isID = (int)jsonGet[i].GetField("is_id").n;
									m_receiveFlagIS = true;
								}
								
								m_receivePostList.Add(data);
							}

							//実際に受取った数を記録
							if (m_receiveOrderInfo != null) {
								// The number of entries returned counts as the number actually
								// received, and step 30 of phaseSelect compares it with the
								// executed count.
								m_receiveOrderInfo.m_resultCount = aryNum;
							}
						}

						//マネーとスフィアを更新
						if (json.GetField("money") != null) {
							UserInfo.MONEY = (int)json.GetField("money").n;
						}
						if (json.GetField("ticket_p") != null) {
							UserInfo.SPHERE_PAY = (int)json.GetField("ticket_p").n;
						}
						if (json.GetField("ticket_g") != null) {
							UserInfo.SPHERE_FREE = (int)json.GetField("ticket_g").n;
						}
						if (json.GetField("crys") != null) {
							UserInfo.CRYSTAL = (int)json.GetField("crys").n;
						}
						if (json.GetField("gachap") != null) {
							UserInfo.GACHA_POINT = (int)json.GetField("gachap").n;
						}
						if (json.GetField("pgachap") != null) {
							UserInfo.GACHA_POINT_PAIR = (int)json.GetField("pgachap").n;
						}
						if (json.GetField("water") != null) {
							UserInfo.WATER = (int)json.GetField("water").n;
						}
						
						m_phaseComReceivePost++;
					}
				}
				break;
			case 2:
				m_phaseComReceivePost = 0;
				m_phase = m_phaseReturn;
				break;
			case 100:
				CommonWindowController.open(CommonWindowObj.TYPE.OK,m_stWWW.m_error);
				m_phaseComReceivePost++;
				break;
			case 101:
				if (CommonWindowController.checkOpen()) {
					m_phaseComReceivePost++;
				}
				break;
			case 102:
				if (ButtonManager.checkPressKey("基本OK",true)) {
					CommonWindowController.close();
					m_phaseComReceivePost++;
				}
				break;
			case 103:
				if (CommonWindowController.checkClose()) {
					// Unlike the list fetches, a failed receive returns to the calling phase. The
					// null list makes it report nothing and reload nothing.
					m_receivePostList = null;	//nullにすると受け取りしない
					m_phaseComReceivePost = 0;
					m_phase = m_phaseReturn;
				}
				break;
		}
	}





	//----------------------------------
	// ボックス取得
	//----------------------------------
	public void phaseComBoxData() {
		// Refetches up to four box lists in a fixed order: porters, riders, item box and special
		// items. A list is skipped by jumping two steps when its receive flag is false.
		switch(m_phaseComBoxData) {
			case 0:
				if (!m_receiveFlagP) {
					m_phaseComBoxData = 2;
				}
				else {
					m_stWWW = new StWWW();
					m_stWWW.addFieldTUID();
					m_stWWW.setApiUrl("getPorter.php");
					StWWWManager.add(m_stWWW);
					m_phaseComBoxData++;
				}
				break;
			case 1:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					JSONObject	json = m_stWWW.m_json;
					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode == 0) {
						BoxManager.createPorter(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else {
						m_phaseComBoxData = 100;
					}
				}
				break;
			case 2:
				if (!m_receiveFlagR) {
					m_phaseComBoxData = 4;
				}
				else {
					m_stWWW = new StWWW();
					m_stWWW.addFieldTUID();
					m_stWWW.setApiUrl("getRider.php");
					StWWWManager.add(m_stWWW);
					m_phaseComBoxData++;
				}
				break;
			case 3:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					JSONObject	json = m_stWWW.m_json;
					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode == 0) {
						BoxManager.createRider(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else {
						m_phaseComBoxData = 100;
					}
				}
				break;
			case 4:
				if (!m_receiveFlagIN) {
					m_phaseComBoxData = 6;
				}
				else {
					m_stWWW = new StWWW();
					m_stWWW.addFieldTUID();
					m_stWWW.setApiUrl("getItemBox.php");
					StWWWManager.add(m_stWWW);
					m_phaseComBoxData++;
				}
				break;
			case 5:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode == 0) {
						BoxManager.createItem(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else {
						m_phaseComBoxData = 100;
					}
				}
				break;
			case 6:
				if (!m_receiveFlagIS) {
					m_phaseComBoxData = 8;
				}
				else {
					m_stWWW = new StWWW();
					m_stWWW.addFieldTUID();
					m_stWWW.setApiUrl("getItems.php");
					StWWWManager.add(m_stWWW);
					m_phaseComBoxData++;
				}
				break;
			case 7:
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					int apiResultCode = m_stWWW.m_jsonSts;
					if (apiResultCode == 0) {
						BoxManager.createItemSp(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else {
						m_phaseComBoxData = 100;
					}
				}
				break;
			case 8:
				m_phase = m_phaseReturn;
				break;
		}
	}





	//----------------------------------
	// テスト受信
	//----------------------------------
	public void phaseComTestPost() {
		switch(m_phaseComTestPost) {
			case 0:
				// An entered id that DatabaseManager does not recognise is dropped, so the request
				// is sent without iid and cnt. int.Parse throws if the keyboard text is not a
				// number.
				if (m_testReceiveID != string.Empty && !DatabaseManager.checkAllID(int.Parse(m_testReceiveID))) {
					m_testReceiveID = string.Empty;
				}

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();

				if (m_testReceiveID != string.Empty) {
					m_stWWW.addField("iid",m_testReceiveID);
					// Ids whose leading group is 3 are requested 10 at a time. All other ids use
					// m_testReceiveCount, which starts at 1.
					int	kind = int.Parse(m_testReceiveID) / 10000000;
					if (kind == 3) {
						m_stWWW.addField("cnt",10.ToString());
					}
					else {
						m_stWWW.addField("cnt",m_testReceiveCount.ToString());
					}
				}

				m_stWWW.setApiUrl("testPostbox.php");
				StWWWManager.add(m_stWWW);
				m_phaseComTestPost++;
				break;
			case 1:
				// The result code is not checked; any completed request moves on to step 2, which
				// returns to the select phase.
				if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
					int apiResultCode = m_stWWW.m_jsonSts;
					m_phaseComTestPost++;
				}
				break;
			case 2:
				m_phaseComTestPost = 0;
				m_phase = m_phaseReturn;
				break;
		}
	}

}
