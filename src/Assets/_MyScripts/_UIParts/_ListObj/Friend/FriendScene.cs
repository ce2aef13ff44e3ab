/*
 * Runs the friend screen as a per-frame state machine: exec dispatches on m_phase, and each phase
 * steps its own counter (m_phaseStart, m_phaseSelect, m_phaseCom). The start phase triggers a list
 * fetch. Every request runs in the COM phase, which sorts a fetched list into FriendManager's
 * three lists, rebuilds the current tab and hands control back to START, and START fades in once
 * and then moves on to SELECT. SELECT polls buttons by key. Actions on friends go through a
 * confirm window that stores m_api and m_ouid, and COM sends that request and fetches the list
 * again on success.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------
// フレンドシーン
//--------------------------------------------
public class FriendScene : GameSceneBase
{
	public enum PHASE
	{
		START,
		SELECT,
		COM,		// 通信処理：一覧取得 / 承認・拒否・取り消し・解除
	}

	// タブ別のリスト( フレンド / 申請中 / 申請者 )
	private static readonly FriendListSingleObj.TYPE[] LIST_TYPE = { FriendListSingleObj.TYPE.F_LIST, FriendListSingleObj.TYPE.F_LIST_SEND, FriendListSingleObj.TYPE.F_LIST_RECIVE };

	private TaskManager			m_taskMan;
	private PHASE				m_phase;
	private int					m_phaseStart;
	private int					m_phaseSelect;
	private int					m_phaseCom;
	private int					m_tab;			// 0:フレンド 1:申請中 2:申請者 3:ID検索
	private TopBarObj			m_topBarObj;	// フレンド数 / 上限
	private FriendListTBObj		m_tbObj;
	private FriendListObj		m_listObj;
	private FriendSearchObj		m_searchObj;
	private SortWindowObj		m_sortWindowObj;
	private TouchScreenKeyboard	m_keyBoard;
	private string				m_api;			// 通信API
	private string				m_ouid;			// 対象の公開ID( カンマ区切り ) 一覧取得ならnull
	private StWWW				m_stWWW;

	//----------------------------------------
	// 初期化
	public override void init()
	{
		m_sceneKey = "フレンド";
		SceneManager.setFade( 0.0F, 0.0F, 0.0F, 1.0F );
		ButtonManager.init();
		ScrollManager.init();
		m_taskMan = new TaskManager( 6, 6 );

		TexObj bg = new TexObj();
		bg.load( PATH_TEX.MENU_BG( 2 ) );
		bg.setTransXYZ( 0.0F, 0.0F, 50.0F );
		bg.setCentering( true );
		m_taskMan.addTail( bg, 0, 0 );

		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle( 40 );
		m_topBarObj.setupCounter( TopBarObj.COUNT_TYPE.FRIEND_B );
		// Sort slot 4 is the same index used below for the sort window and for
		// UserInfo.SORT_LIST_CATEGORY and SORT_LIST_UD, so all of them must agree.
		m_topBarObj.setSortButton( 4 );
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		m_tbObj = new FriendListTBObj();
		m_tbObj.setup();
		m_taskMan.addTail( m_tbObj, 2, 2 );

		MenuSideController.create();
		MenuSideDummyObj msdo = new MenuSideDummyObj();
		msdo.setup();
		m_taskMan.addTail( msdo, 2, 2 );
	}

	public override void exec()
	{
		GameMain.ortho();
		switch( m_phase ) {
		case PHASE.START:	phaseStart();	break;
		case PHASE.SELECT:	phaseSelect();	break;
		case PHASE.COM:		phaseCom();		break;
		}
		m_taskMan.execTask();
	}

	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();

		// 見たフレンドはNEW表示を消す
		if( FriendManager.m_friendList != null ) {
			List<uint> idList = new List<uint>();
			foreach( FriendData f in FriendManager.m_friendList ) idList.Add( f.m_openID );
			LocalSaveData.setTstampFriendOpenIDList( idList );
			LocalSaveData.save_timestamp();
		}
	}

	//----------------------------------------
	// タブ切り替え( リスト / ID検索を作り直す )
	public void changeTab( int tab )
	{
		m_tab = tab;
		// Both views are killed and cleared first, so afterwards at most one of m_listObj and
		// m_searchObj is non-null.
		if( m_listObj != null ) m_listObj.kill();
		if( m_searchObj != null ) m_searchObj.kill();
		m_listObj = null;
		m_searchObj = null;

		m_tbObj.change( tab );
		if( tab < 3 ) {
			m_listObj = new FriendListObj();
			// LIST_TYPE is indexed by m_tab, which is 0 to 2 on this branch; tab 3 never reaches
			// it.
			m_listObj.setup( LIST_TYPE[ tab ], true );
			m_taskMan.addTail( m_listObj, 1, 1 );
		} else {
			m_searchObj = new FriendSearchObj();
			m_searchObj.setup();
			m_taskMan.addTail( m_searchObj, 1, 1 );
		}
	}

	// フレンド一覧を取り直す
	public void comList()
	{
		// A null m_ouid is how phaseCom tells a list fetch from an action, and resetting
		// m_phaseCom makes the request start again from state 0.
		m_api = "getFriend.php";
		m_ouid = null;
		m_phaseCom = 0;
		m_phase = PHASE.COM;
	}

	// 選択中のフレンドへの操作を確認
	public void confirm( string api, string msg )
	{
		FriendData data = m_listObj.getSelectData();
		confirm( api, new List<FriendData>{ data }, data.m_name + msg );
	}

	// 確認ウィンドウを開く
	public void confirm( string api, List<FriendData> list, string msg )
	{
		m_api = api;
		// The open IDs are joined with commas, so IDs 12 and 34 give "12,34". An empty list leaves
		// "", which is still non-null, so the reply is handled as an action and not as a list.
		m_ouid = "";
		for( int i = 0; i < list.Count; i++ ) {
			if( i > 0 ) m_ouid += ",";
			m_ouid += list[ i ].m_openID;
		}
		// Buttons sleep while the window is up, and state 50 of phaseSelect wakes them on either
		// answer.
		ButtonManager.sleepAll( true );
		CommonWindowController.open( CommonWindowObj.TYPE.DC, msg, null );
		m_phaseSelect = 50;
	}

	//----------------------------------------
	// フェーズ：開始
	public void phaseStart()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseStart ) {
		case 0:
			// The counter moves past 0 before comList is called. So when the fetch ends and COM
			// returns to START, the scene resumes at the fade-in step, and later fetches find the
			// counter at 2 and go straight to SELECT.
			m_phaseStart++;
			comList();
			break;
		case 1:
			SceneManager.fade( SceneManager.FADE_TYPE.IN, 8 );
			m_phaseStart++;
			break;
		case 2:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//----------------------------------------
	// フェーズ：選択
	public void phaseSelect()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseSelect ) {
//	待機
		case 0:
			if( ButtonManager.checkPressKey( "戻る", true ) == true ) {
				// On the ID search tab, back returns to the friend list instead of leaving the
				// screen.
				if( m_tab == 3 ) {
					changeTab( 0 );
				} else {
					m_phaseSelect = 10;
				}
			} else if( ButtonManager.checkPressKey( "フレンドリスト", true ) == true ) {
				changeTab( 0 );
			} else if( ButtonManager.checkPressKey( "申請中", true ) == true ) {
				changeTab( 1 );
			} else if( ButtonManager.checkPressKey( "申請者", true ) == true ) {
				changeTab( 2 );
			} else if( ButtonManager.checkPressKey( "ID検索", true ) == true ) {
				changeTab( 3 );
			} else if( ButtonManager.checkPressKey( "一括取り消し", true ) == true ) {
				confirm( "friendCancel.php", FriendManager.m_sendList, "すべての申請を取り消しますか?" );
			} else if( ButtonManager.checkPressKey( "一括拒否", true ) == true ) {
				confirm( "friendDecline.php", FriendManager.m_reciveList, "すべての申請を拒否しますか?" );
			} else if( m_tab == 3 ) {
				// ID入力
				if( m_searchObj.checkCodeEnter() == true ) {
					// Screen rotation stays fixed while the keyboard is open and is released in
					// state 30.
					SceneManager.screenRotateFixEnable();
					m_keyBoard = TouchScreenKeyboard.Open( m_searchObj.getCode(), TouchScreenKeyboardType.NumberPad, false, false );
					m_phaseSelect = 30;
				} else if( ButtonManager.checkPressKey( "コードOK", true ) == true && m_searchObj.getCode() != string.Empty ) {
					GuestHomeSceneManager.changeGuestHomeScene( m_searchObj.getCode() );
					m_phaseSelect = 20;
				}
			} else if( ButtonManager.checkPressKey( "ソート", true ) == true ) {
				m_phaseSelect = 200;
			} else if( m_listObj.checkDecide() == true ) {
				confirm( "friendAccept.php", "さんからの\n申請を承認しますか?" );
			} else if( m_listObj.checkCancel() == true ) {
				// 申請者なら拒否、申請中なら取り消し
				if( m_tab == 2 ) {
					confirm( "friendDecline.php", "さんからの\n申請を拒否しますか?" );
				} else {
					confirm( "friendCancel.php", "さんへの\n申請を取り消しますか?" );
				}
			} else if( m_listObj.checkRegistOut() == true ) {
				confirm( "friendRelease.php", "さんとの\nフレンド登録を解除しますか?" );
			} else if( m_listObj.checkTrigList() == true ) {
				// フレンドのホームへ
				GuestHomeSceneManager.changeGuestHomeScene( m_listObj.getSelectData() );
				m_phaseSelect = 20;
			}
			break;
//	ホームへ戻る
		case 10:
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, 8 );
			m_phaseSelect++;
			break;
		case 11:
			SceneManager.changeScene( new MenuHomeScene() );
			break;
//	ゲストホームから復帰( 申請などで状態が変わるので取り直す )
		case 20:
			GuestHomeSceneManager.restoreScene();
			m_phaseSelect = 0;
			comList();
			break;
//	キーボード入力待ち
		case 30:
			// Polled every frame until the keyboard closes, and its text is copied into the search
			// view however it was closed.
			if( m_keyBoard.active == false ) {
				m_searchObj.setCode( m_keyBoard.text );
				SceneManager.screenRotateFixDisable();
				m_phaseSelect = 0;
			}
			break;
//	確認
		case 50:
			if( ButtonManager.checkPressKey( "基本決定", true ) == true ) {
				CommonWindowController.close();
				ButtonManager.sleepAll( false );
				m_phaseSelect = 0;
				// Resetting m_phaseCom makes phaseCom send the stored m_api and m_ouid, starting
				// from state 0.
				m_phaseCom = 0;
				m_phase = PHASE.COM;
			} else if( ButtonManager.checkPressKey( "基本キャンセル", true ) == true ) {
				CommonWindowController.close();
				ButtonManager.sleepAll( false );
				m_phaseSelect = 0;
			}
			break;
//	ソート
		case 200:
			// State 200 builds the window once and moves to 201, which polls its buttons until the
			// window is closed or a sort is chosen.
			m_sortWindowObj = new SortWindowObj();
			m_sortWindowObj.open( 4 );
			m_taskMan.addTail( m_sortWindowObj, 2, 2 );
			m_phaseSelect++;
			break;
		case 201:
			if( ButtonManager.checkPressKey( "閉じる", true ) == true ) {
				m_sortWindowObj.close();
				m_sortWindowObj.kill();
				m_sortWindowObj = null;
				m_phaseSelect = 0;
			} else if( ButtonManager.checkPressKey( "決定", true ) == true ) {
				// The chosen order is stored in UserInfo's shared arrays at slot 4, and the top
				// bar icon and the current list are then updated from it.
				UserInfo.SORT_LIST_CATEGORY[ 4 ] = m_sortWindowObj.getSort();
				UserInfo.SORT_LIST_UD[ 4 ] = m_sortWindowObj.getSortUD();
				m_topBarObj.setSortType( 4 );
				m_listObj.sort();
				m_sortWindowObj.close();
				m_sortWindowObj.kill();
				m_sortWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		}
	}

	//----------------------------------------
	// フェーズ：通信処理
	public void phaseCom()
	{
		switch( m_phaseCom ) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			// Only actions carry "ouid"; a list fetch sends just the TUID field.
			if( m_ouid != null ) m_stWWW.addField( "ouid", m_ouid );
			m_stWWW.setApiUrl( m_api );
			StWWWManager.add( m_stWWW );
			m_phaseCom++;
			break;
		case 1:
			// Stays in state 1 until the request reports COMPLETE.
			if( m_stWWW.getState() != StWWW.STATE.COMPLETE ) break;
			if( m_ouid == null ) {
				// 一覧 : stat 1:フレンド 2:申請中 3:申請者 に振り分け
				List<FriendData> list = FriendManager.createList( m_stWWW.m_json );
				FriendManager.m_friendList = new List<FriendData>();
				FriendManager.m_sendList = new List<FriendData>();
				FriendManager.m_reciveList = new List<FriendData>();
				foreach( FriendData f in list ) {
					// Entries with a status other than 1, 2 or 3 go into none of the lists.
					if( f.m_frend == 1 ) FriendManager.m_friendList.Add( f );
					if( f.m_frend == 2 ) FriendManager.m_sendList.Add( f );
					if( f.m_frend == 3 ) FriendManager.m_reciveList.Add( f );
				}
				// The pending-request count is the number of received applications.
				UserInfo.NUM_FRIEND_REQUEST = FriendManager.m_reciveList.Count;
				m_topBarObj.setNum( FriendManager.m_friendList.Count, UserInfo.getFriendMax() );
				// Rebuilding the current tab makes its view show the new lists.
				changeTab( m_tab );
				m_phase = PHASE.START;
			} else if( m_stWWW.m_jsonSts == 0 ) {
				comList();
			} else {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, m_stWWW.m_error, null );
				m_phaseCom = 100;
			}
			break;
//	エラー
		case 100:
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ) {
				CommonWindowController.close();
				// Once the error is acknowledged, the screen returns to SELECT without fetching
				// again.
				m_phase = PHASE.SELECT;
			}
			break;
		}
	}
}
