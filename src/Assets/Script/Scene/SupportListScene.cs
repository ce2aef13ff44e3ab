/*
 * Shows a list of friends to pick either as a support or as a pair-gacha partner, as set by
 * SupportListSceneManager.m_mode, and hands the pick back through
 * SupportListSceneManager.m_friendData before returning to the previous scene. Each frame, exec
 * runs the step for m_phase, then the TaskManager, and returns the scene once m_returnSceneFlag is
 * set. The flow begins in START, which jumps to a server request phase (getHelper.php or
 * getPair.php) that fills FriendManager and then comes back to START. Only after that is the
 * FriendListObj built and the screen faded in. SELECT then handles back, sort, detail and UA
 * windows through m_phaseSelect sub-steps; each window is added to the task manager and killed
 * when it closes.
 */
using UnityEngine;

/// <summary>
/// サポート選択シーン.
/// </summary>
public class SupportListScene : GameSceneBase {
	private TaskManager m_taskMan;

	private ListSceneManager.TYPE m_listType;			// リスト種類
	public enum PHASE {
		START = 0,
		SELECT = 1,
		COM_GETHELPER = 2,
		COM_GETPAIR = 3,
		MAX,
	};
	/// <summary>
	/// Top-level state dispatched by exec; each value has its own sub-step counter below, which
	/// starts at 0 and is advanced by that phase's method.
	/// </summary>
	private PHASE m_phase;
	private int m_phaseStart;
	private int m_phaseSelect;
	private int m_phaseComGetHelper;
	private int m_phaseComGetPair;
	
	/// <summary>
	/// Set only after the fade-out in phaseSelect step 11; from then on exec calls
	/// SceneManager.returnScene.
	/// </summary>
	private bool m_returnSceneFlag;
	
	private string m_returnStr;
	/// <summary>
	/// m_returnStr split on commas: index 0 names the tapped part (P, R, BASE or UA), and index 2
	/// is compared with TRIG.
	/// </summary>
	private string[] m_returnStrSplit;

	private FriendData m_selectFriendData;

	private int m_selectPR = 0;
	private int m_selectIconID;
	private int m_selectBoxID;
	private int m_selectTouchType;
	
	private TopBarObj m_topBarObj;
	private FriendListObj m_friendListObj;
	private UASimpleWindowObj m_uaSimpleWindowObj;
	private SortWindowObj m_sortWindowObj;

	private StWWW m_stWWW;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void init() {
		// Cleared first so the caller sees null unless a friend is confirmed in phaseSelect step
		// 50; backing out leaves it null.
		SupportListSceneManager.m_friendData = null;
		
		// リソースグループの設定
		ResourceBinder.setResourceGroup("SupportListScene");
		
		// リスト種類取得
		m_listType = ListSceneManager.m_listType;
		
		// タスク作成
		m_taskMan = new TaskManager(6, 6);
		
		// 背景.
		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0f, 0f, 50f);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);
		
		// トップバー
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle (0);
		m_taskMan.addTail(m_topBarObj, 2, 2);
		m_topBarObj.setSortButton(ListSceneManager.SORT_BTN_TYPE.FRIEND);
		m_topBarObj.setSortType(ListSceneManager.SORT_BTN_TYPE.FRIEND);

		// Replaces the title set above according to the mode: 47 for support, 45 otherwise.
		if(SupportListSceneManager.m_mode == SupportListSceneManager.MODE.SUPPORT) {
			m_topBarObj.pageTitle(47);
		} else {
			m_topBarObj.pageTitle(45);
		}
		
		// サイドメニュー作成
		MenuSideController.create(null);
	}

	/// <summary>
	/// Exec this instance.
	/// </summary>
	public override void exec() {
		// ゲームメインのシーンから呼ばれる１フレームに１回呼び出される処理
		// 直交投影開始
		GameMain.ortho();
		
		switch(m_phase) {
		case PHASE.START:			phaseStart();			break;
		case PHASE.SELECT:			phaseSelect();			break;
		case PHASE.COM_GETHELPER:	phaseComGetHelper();	break;
		case PHASE.COM_GETPAIR:		phaseComGetPair();		break;
		}
		
		// 規定タスク実行
		m_taskMan.execTask();
		
		// 戻る処理
		if(m_returnSceneFlag) {
			SceneManager.returnScene();
		}
	}

	/// <summary>
	/// Draw this instance.
	/// </summary>
	public override void draw() {
		// 規定タスク描画
		m_taskMan.drawTask();
		
		// キルフラグが立ったタスクの除去
		m_taskMan.removeKillFlagTask();
	}

	/// <summary>
	/// Exit this instance.
	/// </summary>
	public override void exit() {
		// 管理オブジェクト削除
		m_taskMan = null;
		
		// リソースグループの削除
		ResourceBinder.deleteResourceGroup("SupportListScene");	// デフォルトのリソースが削除対象
		
		// リソースキャッシュのクリア
		ResourceBinder.clearCache();
		
		// サイドメニュー削除
		MenuSideController.delete();
		
		// Writes the local config only when UserInfo.checkSortSave returns true.
		if(UserInfo.checkSortSave()) {
			LocalSaveData.save_config();
		}	
	}

	public override void restoreProc() {
		// リソースグループの再設定
		ResourceBinder.setResourceGroup("SupportListScene");
	}

	/// <summary>
	/// Called from phaseStart step 1, only after the request phase has passed the server JSON to
	/// FriendManager; the list type follows the mode.
	/// </summary>
	public void createFriendList() {

		m_friendListObj = new FriendListObj();
			
		if(SupportListSceneManager.m_mode == SupportListSceneManager.MODE.SUPPORT) {
			m_friendListObj.setup(FriendListSingleObj.TYPE.F_LIST_SUPPORT, false);
		} else {
			m_friendListObj.setup(FriendListSingleObj.TYPE.F_LIST_PAIR, false);
		}
		m_taskMan.addTail(m_friendListObj, 1, 1);

	}

	/// <summary>
	/// Step 0 switches to the request phase and sets m_phaseStart to 1. When that phase resets
	/// m_phase to START, step 1 builds the list and fades in, and step 2 moves to SELECT once the
	/// fade has ended. Every step waits for any running fade to finish.
	/// </summary>
	public void phaseStart() {
		if(!SceneManager.checkFadeEnd()) return;
		
		switch(m_phaseStart) {
			
		case 0:
			// 通信開始
			if(SupportListSceneManager.m_mode == SupportListSceneManager.MODE.SUPPORT
			) {
				m_phase = PHASE.COM_GETHELPER;
			} else {
				m_phase = PHASE.COM_GETPAIR;
			}
			
			m_phaseStart += 1;
			break;
		case 1:

			createFriendList();
			
			SceneManager.fade(1, 8);
			m_phaseStart += 1;
			break;
		
		case 2:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect() {
		if(!SceneManager.checkFadeEnd()) return;
		
		// Sub-steps: 0 waits for input, 10 and 11 fade out and return, 50 acts on the tapped part,
		// 51 restores after a detail scene, 60 and 61 run the UA window, and 200 and 201 run the
		// sort window.
		switch(m_phaseSelect) {
		case 0:
			if(ButtonManager.checkPressKey("戻る", true)) {
				m_phaseSelect = 10;
				
			} else if(m_friendListObj.checkTouchList()) {
				// The tapped friend is kept for the detail scenes of step 50, which read its
				// porter or rider dummy box.
				m_selectFriendData = m_friendListObj.getSelectData();
				
				m_returnStr = m_friendListObj.getReturnStr();
				m_phaseSelect = 50;
		
			} else if(ButtonManager.checkPressKey("ソート", true)) {
				m_phaseSelect = 200;
			}

			break;
			
		case 10:
			SceneManager.fade(2, 8);
			m_phaseSelect += 1;
			break;
			
		case 11:
			m_returnSceneFlag = true;
			break;
		
		case 50:
			// For a return string such as BASE,x,TRIG, the split gives [0]=BASE and [2]=TRIG, so
			// the friend is stored and step 10 fades out. With any other third field, the step
			// goes back to 0 and the list stays open.
			m_returnStrSplit = m_returnStr.Split(',');
			if(SupportListSceneManager.m_mode == SupportListSceneManager.MODE.PAIRGACHA) {
				if(m_returnStrSplit[2] == "TRIG") {
					SupportListSceneManager.m_friendData = m_friendListObj.getSelectData();
					m_phaseSelect = 10;
				} else {
					m_phaseSelect = 0;
				}
			} else {
				// P and R open the detail scene for the friend's porter or rider dummy box; the
				// next step, 51, calls DetailSceneManager.restoreScene and returns to input.
				if(m_returnStrSplit[0] == "P") {
					DetailSceneManager.setNoUseFlagTemplate(2);
					DetailSceneManager.changeDetailScene(m_selectFriendData.getDummyBoxPorter());
					m_phaseSelect += 1;
				} else if(m_returnStrSplit[0] == "R") {
					DetailSceneManager.setNoUseFlagTemplate(2);
					DetailSceneManager.changeDetailScene(m_selectFriendData.getDummyBoxRider());
					m_phaseSelect += 1;
				} else if(m_returnStrSplit[0] == "BASE") {
					if(m_returnStrSplit[2] == "TRIG") {
						SupportListSceneManager.m_friendData = m_friendListObj.getSelectData();
						m_phaseSelect = 10;
					} else {
						m_phaseSelect = 0;
					}
				} else if(m_returnStrSplit[0] == "UA") {	//UAエキスパート
					
					m_phaseSelect = 60;
				}	//if(m_returnStrSplit[0] == "UA")
				break;
			}	//if(SupportListSceneManager.m_mode == SupportListSceneManager.MODE.PAIRGACHA) else
			break;
			
		case 51:
			DetailSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;
			
		/// UAエキスパート
		/**
		 * サポート詳細を開く（簡易）
		 */
		case 60:
			m_uaSimpleWindowObj = new UASimpleWindowObj();
			// Opens the simple UA window with the selected friend's m_uaSetData; step 61 waits for
			// the close button, then closes, kills and drops it.
			m_uaSimpleWindowObj.open(m_friendListObj.getSelectData().m_uaSetData, UASimpleWindowObj.OPEN_TYPE.LIST_VIEW);
			m_taskMan.addTail(m_uaSimpleWindowObj, 2, 2);
			m_phaseSelect += 1;
			break;
			
		/**
		 * サポート詳細を閉じる（簡易）
		 */
		case 61:
			if(ButtonManager.checkPressKey("閉じる", true)) {
				m_uaSimpleWindowObj.close();
				m_uaSimpleWindowObj.kill();
				m_uaSimpleWindowObj = null;
				
				m_phaseSelect = 0;
			}
			break;
		
		case 200:
			m_sortWindowObj = new SortWindowObj();
			m_sortWindowObj.open(ListSceneManager.SORT_BTN_TYPE.FRIEND);
			m_taskMan.addTail(m_sortWindowObj, 2, 2);
			m_phaseSelect += 1;
			break;
		
		case 201:
			if(ButtonManager.checkPressKey("閉じる", true)) {
				m_sortWindowObj.close();
				m_sortWindowObj.kill();
				m_sortWindowObj = null;
				
				m_phaseSelect = 0;
			} else if(ButtonManager.checkPressKey("決定", true)) {
				// Stores the chosen category and direction at the FRIEND slot of the UserInfo sort
				// arrays, then refreshes the top bar's sort display and re-sorts the list before
				// killing the window.
				UserInfo.SORT_LIST_CATEGORY[(int)ListSceneManager.SORT_BTN_TYPE.FRIEND] = m_sortWindowObj.getSort();
				UserInfo.SORT_LIST_UD[(int)ListSceneManager.SORT_BTN_TYPE.FRIEND] = m_sortWindowObj.getSortUD();
				m_topBarObj.setSortType(ListSceneManager.SORT_BTN_TYPE.FRIEND);
				
				m_friendListObj.sortHelper();

				m_sortWindowObj.close();
				m_sortWindowObj.kill();
				m_sortWindowObj = null;

				m_phaseSelect = 0;
			}
			break;
		}
	}

	/// <summary>
	/// Runs once per frame. Step 0 queues a getHelper.php request with the TUID field, num 30 and
	/// nfnum 5. Step 1 waits for COMPLETE and passes the JSON to FriendManager.createSupportList.
	/// Step 2 resets the counter and returns to START.
	/// </summary>
	public void phaseComGetHelper() {
		switch(m_phaseComGetHelper) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("num","30");
			m_stWWW.addField("nfnum", "5");
			m_stWWW.setApiUrl("getHelper.php"); 
			StWWWManager.add(m_stWWW);
			m_phaseComGetHelper+=1;
			break;
		case 1:
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				FriendManager.createSupportList(m_stWWW.m_json);
				m_phaseComGetHelper+=1;
			}
			break;
		case 2:
			m_phaseComGetHelper = 0;
			m_phase = PHASE.START;
			break;
		}
	}

	/// <summary>
	/// Same pattern as phaseComGetHelper, but it sends only the TUID field and num 30 to
	/// getPair.php and builds the pair-gacha list from the reply.
	/// </summary>
	public void phaseComGetPair() {
		switch(m_phaseComGetPair) {
		case 0:

			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("num","30");
			m_stWWW.setApiUrl("getPair.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGetPair+=1;
			break;
		case 1:
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {

				FriendManager.createPairGachaList(m_stWWW.m_json);
				m_phaseComGetPair+=1;
			}
			break;
		case 2:
			m_phaseComGetPair = 0;
			m_phase = PHASE.START;
			break;
		}
	}

}
