//	Scene : リストシーン
//-- include -----------------------------------
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a list screen for boxes, power-up and evolution materials, team slots, selling and the
/// collection as a per-frame state machine. init reads ListSceneManager.m_listType and builds the
/// background, top bar and title numbers. phaseStart waits for the fade, runs the two album
/// requests first for the collection, then builds the icon list and tabs, fades in and fixes one
/// select phase for the rest of the scene. Each select phase steps m_phaseSelect: 0 reads input,
/// the 10s fade out and return, the 20s–50s swap category, the 100s handle a touched icon, 110–120
/// run a count window and 200–201 sort. Results go out through ListSceneManager and
/// OrganaizationManager statics, and exit saves timestamps, sort settings and collection views.
/// </summary>
public class ListScene : GameSceneBase
{
	/// <summary>
	/// exec dispatches one handler per value each frame; MAX has no handler.
	/// </summary>
	public enum PHASE
	{
		START,				//!<スタート
		SELECT,				//!<通常選択
		SELECT_MATERIAL,	//!<素材選択
		SELECT_MATERIAL_EVOL,	//!<進化素材選択
		SELECT_ORG,			//!<編成選択
		SELECT_ORG_ITEM,	//!<編成アイテム選択
		SELECT_SELL,		//!<売却選択
		COM_GETALBAM,		//!< アルバムデータ
		MAX
	};
	
	/// <summary>
	/// Holds every drawable object of the scene; exec runs it after the phase step, and draw draws
	/// it and then drops the tasks flagged by kill().
	/// </summary>
	private TaskManager				m_taskMan;				//!<タスク管理
	/// <summary>
	/// Copied once from ListSceneManager.m_listType in init; it picks the titles, the list builder
	/// in createList and the select phase in phaseStart.
	/// </summary>
	private ListSceneManager.TYPE	m_listType;				//!<リスト種別

	/// <summary>
	/// A field's default is the first enum value, START, so the scene begins in phaseStart; the
	/// collection switches to COM_GETALBAM and back before a select phase is set.
	/// </summary>
	private PHASE					m_phase;				//!<フェーズ
	/// <summary>
	/// Sub-step of phaseStart, 0 to 3; step 3 repeats until the icon list's fade-in ends.
	/// </summary>
	private int						m_phaseStart;			//!<フェーズ：開始
	/// <summary>
	/// Sub-step shared by whichever select phase runs, grouped in ranges: 0 input, 10–13 leave,
	/// 20–52 category swap, 100–102 icon touch, 110–120 count window, 150–154 notice, 200–201 sort,
	/// 500–521 box extension.
	/// </summary>
	private int						m_phaseSelect;			//!<フェーズ：選択
	/// <summary>
	/// Sub-step of the album fetch: 0–1 first request, 2–3 second request, 4 done, 100 failed.
	/// </summary>
	private int						m_phaseComGetAlbam;		//!<フェーズ：アルバム取得
	
	/// <summary>
	/// Set once the fade-out after a back or a choice has ended; exec then calls
	/// SceneManager.returnScene after the tasks have run.
	/// </summary>
	private bool 					m_returnSceneFlag;		//!<戻りフラグ
	/// <summary>
	/// Comma-separated touch result from checkTouchIcon; step 100 parses the first part as the icon
	/// id and compares the second with "TRIG".
	/// </summary>
	private string					m_returnStr;			//!<戻り文字
		
	private int						m_selectPR;				//!<選択中Porter/Rider
	/// <summary>
	/// Icon id parsed from m_returnStr in step 100 and reused by steps 101–112.
	/// </summary>
	private int						m_selectIconID;			//!<選択中アイコンID
	private int						m_selectBoxID;			//!<選択中ボックスID
	/// <summary>
	/// 0 when the touch string's second part is "TRIG" (pick or toggle), 1 otherwise (open the
	/// detail screen).
	/// </summary>
	private int						m_selectTouchType;		//!<選択中タッチ種別
	
	/// <summary>
	/// Title numbers passed to pageTitle when the user switches to that category; init sets 15–18
	/// and overrides them for some list types.
	/// </summary>
	private int						m_pageTitleP;			//!<ポーターリストの時のタイトル
	private int						m_pageTitleR;			//!<ライダーリストの時のタイトル
	private int						m_pageTitleIN;			//!<通常アイテムリストの時のタイトル
	private int						m_pageTitleIS;			//!<特殊アイテムリストの時のタイトル
	private int						m_sortType;				//!<ソート種別

	/// <summary>
	/// Set to 1 by addPossessionInfo when the collection shows porters (this field) or riders (the
	/// next one); exit saves the matching obtained-id list only when it is 1.
	/// </summary>
	private int						m_checkCollectionPorterFlag;	//!<ポーター図鑑の一度閲覧フラグ
	private int						m_checkCollectionRiderFlag;	//!<ライダー図鑑の一度閲覧フラグ
	/// <summary>
	/// Read from LocalSaveData in init; exit writes the timestamp file only when one of the four
	/// current stamps differs from these.
	/// </summary>
	private long					m_keepTimeStampP;		//!<ポーターボックスのタイムスタンプ保存
	private long					m_keepTimeStampR;		//!<ライダーボックスのタイムスタンプ保存
	private long					m_keepTimeStampIN;		//!<通常アイテムボックスのタイムスタンプ保存
	private long					m_keepTimeStampIS;		//!<特殊アイテムボックスのタイムスタンプ保存
	
	/// <summary>
	/// Box maximum held before the extension window opens; a different maximum after it closes
	/// makes the select phase rebuild that list.
	/// </summary>
	private int						m_keepBoxCount;			//!<ボックスの数保存
	/// <summary>
	/// Check-detail count at scene start; exit saves the collection only when the count has changed
	/// since then.
	/// </summary>
	private int						m_checkDetailCount;		//!<図鑑で見た詳細数
	/// <summary>
	/// Last seen total of chosen materials; step 0 refreshes the icon marks when the live total
	/// differs.
	/// </summary>
	private int						m_keepMaterialCount;	//!<素材選択時の数保存
	/// <summary>
	/// Last seen sell list size; step 0 refreshes the icons and the sell buttons when the live
	/// count differs.
	/// </summary>
	private int						m_keepSellCount;		//!<売却選択時の数保存
	
	/// <summary>
	/// Filled in init for the collection only, one dummy box per database entry, and shared through
	/// ListSceneManager so the album fetch sets m_gValue on these same objects.
	/// </summary>
	private List<BoxDataPorter>		m_collectionPList;		//!<ポーターリスト
	private List<BoxDataRider>		m_collectionRList;		//!<ライダーリスト
	/// <summary>
	/// Ids whose m_gValue is not 0 after the album fetch; stays null when the request fails before
	/// the list is built, which exit checks for.
	/// </summary>
	private List<int>				m_collectionRegistPIDList;	//!<獲得済みポーターリスト
	private List<int>				m_collectionRegistRIDList;	//!<獲得済みライダーリスト

	private TopBarObj				m_topBarObj;			//!<トップバー
	private BottomBarDummyObj		m_buttomBarDummyObj;	//!<ボトムバーダミー
	private BottomBarMaterialObj	m_bottomBarMaterialObj;	//!<ボトムバー素材
	private BottomBarSellSelectObj	m_bottomBarSellSelectObj;	//!<ボトムバー売却素材
	private IconListObj				m_iconListObj;			//!<アイコンリスト
	private IconSingleObj			m_selectIconObj;		//!<選択中アイコン
	private SortWindowObj			m_sortWindowObj;		//!<ソートウインドウ
	private CountWindowObj			m_countWindowObj;		//!<個数ウインドウ
	private ExtensionWindowObj		m_exWindowObj;			//!<拡張ウインドウ
	
	/// <summary>
	/// Category tabs of the current list; the order they are added in gives the index
	/// changeBoxButton expects.
	/// </summary>
	private List<ListTypeButtonObj>	m_listTypeButtonList;	//!<リストタイプ：ボタンリスト
	protected NumObj				m_possCNumObj;			//!<所持数小数
	protected NumObj				m_possPNumObj;			//!<所持数分数
	protected SS5AnimeObj			m_possSlashObj;			//!<所持数スラッシュ
	protected FontObj				m_posseNumFontObj;		//!<所持数文字列
	private StWWW m_stWWW;

	//---------------------------------------------------------------
	/*
	 * 初期化
	 */
	public override void init()
	{
		m_sceneKey			= "リスト";
		// The four box timestamps are captured before anything can change them, so exit can tell
		// whether the timestamp file needs a save.
		m_keepTimeStampP	= LocalSaveData.SAVE_DATA_TIMESTAMP.ListPorter;
		m_keepTimeStampR	= LocalSaveData.SAVE_DATA_TIMESTAMP.ListRider;
		m_keepTimeStampIN	= LocalSaveData.SAVE_DATA_TIMESTAMP.ListItem;
		m_keepTimeStampIS	= LocalSaveData.SAVE_DATA_TIMESTAMP.ListItemSp;

		// リソースバインドを変更
		ResourceBinder.setResourceGroup( "ListScene" );

		// Later code compares against this copy, though setupOrg and setupMaterialSelect read the
		// static field again.
		m_listType = ListSceneManager.m_listType;
		
		// タスクの登録
		m_taskMan = new TaskManager( 6, 6 );

		// 時間を含んだ背景
		TexObj knowledgeBgTexObj = new TexObj();
		knowledgeBgTexObj.load( PATH_TEX.MENU_BG( 2 ) );
		knowledgeBgTexObj.setTransXYZ( 0.0f, 0.0f, 50.0f );
		knowledgeBgTexObj.setCentering( true );
		m_taskMan.addTail( knowledgeBgTexObj, 0, 0 );

		// Default titles per category, used by the tab-switch steps; the switch below gives
		// special list types one shared number, so for example a SELL list shows 23 on every tab.
		m_pageTitleP	= 15;
		m_pageTitleR	= 16;
		m_pageTitleIN	= 17;
		m_pageTitleIS	= 18;
		
		// Types with no case here, such as the BOX_* lists, keep the defaults 15–18.
		switch(m_listType)
		{
			case ListSceneManager.TYPE.PU_P:
			case ListSceneManager.TYPE.PU_R:
			case ListSceneManager.TYPE.EVOL_P:
			case ListSceneManager.TYPE.EVOL_R:
				m_pageTitleP = 22;
				m_pageTitleR = 22;
				break;
			case ListSceneManager.TYPE.MATERIAL_P:
				m_pageTitleP  = 25;
				m_pageTitleIN = 25;
				m_pageTitleIS = 25;
				break;
			case ListSceneManager.TYPE.MATERIAL_R:
				m_pageTitleR  = 25;
				m_pageTitleIN = 25;
				m_pageTitleIS = 25;
				break;
			case ListSceneManager.TYPE.SELL:
				m_pageTitleP  = 23;
				m_pageTitleR  = 23;
				m_pageTitleIN = 23;
				m_pageTitleIS = 23;
				break;
			case ListSceneManager.TYPE.COLLECTION:
				m_pageTitleP = 27;
				m_pageTitleR = 27;
				break;
		}
		
		// 図鑑だけの条件
		if(m_listType == ListSceneManager.TYPE.COLLECTION)
		{
			// Every porter and rider in the database gets a max dummy box; the album requests
			// later decide through m_gValue which ones count as obtained.
			m_collectionPList = new List<BoxDataPorter>();
			m_collectionRList = new List<BoxDataRider>();
			List<PorterData> porterDataList = DatabaseManager.getPorter();
			List<RiderData> riderDataList   = DatabaseManager.getRider();
			for(int i = 0; i < porterDataList.Count; i++)
			{
				m_collectionPList.Add( DatabaseManager.getDummyPorterMax( porterDataList[i] ) );
			}
			
			for(int i = 0; i < riderDataList.Count; i++)
			{
				m_collectionRList.Add( DatabaseManager.getDummyRiderMax( riderDataList[i] ) );
			}

			// Published before phaseStart runs, so phaseComGetAlbam, which reads
			// ListSceneManager.m_collectionP and m_collectionR, updates the same boxes the icon
			// list later shows.
			ListSceneManager.m_collectionP = m_collectionPList;
			ListSceneManager.m_collectionR = m_collectionRList;
		}

		// トップバー
		m_topBarObj = new TopBarObj();
		// The counter starts hidden; addPossessionInfo turns it on for list types that show a
		// possession count.
		m_topBarObj.setup();
		m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
		// The first title matches the first tab shown; BOX_* lists use 15–18, the same numbers as
		// the m_pageTitle defaults.
		switch(m_listType)
		{
			case ListSceneManager.TYPE.BOX_P:				//!< ポーターボックス
				m_topBarObj.pageTitle( 15 );
				break;
			case ListSceneManager.TYPE.BOX_R:				//!< ライダーボックス
				m_topBarObj.pageTitle( 16 );
				break;
			case ListSceneManager.TYPE.BOX_NI:				//!< 通常アイテムボックス
				m_topBarObj.pageTitle( 17 );
				break;
			case ListSceneManager.TYPE.BOX_SI:				//!< 特殊アイテムボックス
				m_topBarObj.pageTitle( 18 );
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				break;
			case ListSceneManager.TYPE.PU_P:				//!< ポーター強化
				m_topBarObj.pageTitle( 22 );
				break;
			case ListSceneManager.TYPE.PU_R:				//!< ライダー強化
				m_topBarObj.pageTitle( 22 );
				break;
			case ListSceneManager.TYPE.EVOL_P:				//!< ポーター進化
			case ListSceneManager.TYPE.EVOL_R:				//!< ライダー進化
			case ListSceneManager.TYPE.MATERIAL_EVOL_P:
			case ListSceneManager.TYPE.MATERIAL_EVOL_R:
				m_topBarObj.pageTitle( 22 );
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				break;
			case ListSceneManager.TYPE.MATERIAL_P:			//!< ポーター素材
				m_topBarObj.pageTitle( 25 );
				break;
			case ListSceneManager.TYPE.MATERIAL_R:			//!< ライダー素材
				m_topBarObj.pageTitle( 25 );
				break;
			case ListSceneManager.TYPE.SELECT_ORG_P:		//!< ポーター選択編成
				m_topBarObj.pageTitle( 19 );
				break;
			case ListSceneManager.TYPE.SELECT_ORG_R:		//!< ライダー選択編成
				m_topBarObj.pageTitle( 20 );
				break;
			case ListSceneManager.TYPE.SELECT_ORG_ITEM_P:	//!< アイテム選択編成
			case ListSceneManager.TYPE.SELECT_ORG_ITEM_R:	//!< アイテム選択編成
				m_topBarObj.pageTitle( 21 );
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				break;
			case ListSceneManager.TYPE.SELL:				//!< 売却
				m_topBarObj.pageTitle( 23 );
				break;
			case ListSceneManager.TYPE.COLLECTION:			//!< 図鑑
				m_topBarObj.pageTitle( 27 );
				break;
		}
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		// ボトムバーダミー
		switch(m_listType)
		{
			// Only the SELL type gets the dummy bottom bar here; the material and sell setups add
			// their own bottom bars later.
			case ListSceneManager.TYPE.SELL:
				m_buttomBarDummyObj = new BottomBarDummyObj();
				m_buttomBarDummyObj.setup();
				m_taskMan.addTail( m_buttomBarDummyObj, 2, 2 );
				break;
		}
		
		// Kept for the comparison in exit. Buttons and scrolling are put to sleep just below and
		// stay asleep until phaseStart step 3 sees the icon list's fade-in end.
		m_checkDetailCount = LocalSaveData.getCollectionCheckDetailCount();

		// サイドボタンコントローラ作成
		MenuSideController.create( null );

		// ボタン・スクロール停止
		buttonScrollSleep( true );
	}
	//---------------------------------------------------------------
	/*
	 * 実行
	 */
	public override void exec()
	{
		// Each frame runs one phase step and then the tasks; the return flag is checked last, so
		// the frame that sets it still runs its tasks before the scene returns.
		GameMain.ortho();
		
		// フェーズ更新
		switch( m_phase )
		{
			case PHASE.START:					// 開始
			phaseStart();
			break;
			case PHASE.SELECT:					// 通常選択
			phaseSelect();
			break;
			case PHASE.SELECT_MATERIAL:					// 素材選択
			phaseSelectMaterial();
			break;
			case PHASE.SELECT_MATERIAL_EVOL:					// 素材選択
			phaseSelectMaterialEvol();
			break;
			case PHASE.SELECT_ORG:					// 編成選択
			phaseSelectOrg();
			break;
			case PHASE.SELECT_ORG_ITEM:				// 編成アイテム選択
			phaseSelectOrgItem();
			break;
			case PHASE.SELECT_SELL:				// 売却選択
			phaseSelectSell();
			break;
			case PHASE.COM_GETALBAM:
			phaseComGetAlbam();
			break;
		}
		
		// タスク実行
		m_taskMan.execTask();
		
		if( m_returnSceneFlag == true )
		{
			SceneManager.returnScene();
		}
	}
	//---------------------------------------------------------------
	/*
	 * 描画
	 */
	public override void draw()
	{
		// Tasks flagged by kill() during exec are removed here, after the draw pass.
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}
	//---------------------------------------------------------------
	/*
	 * 終了
	 */
	public override void exit()
	{
		// Drops the task list, releases the scene's resource group and cache, and clears the
		// shared selection state in ListSceneManager.
		m_taskMan = null;
		ResourceBinder.deleteResourceGroup( "ListScene" );
		ResourceBinder.clearCache();

		MenuSideController.delete();
		
		// The static set in createList is cleared together with the scene.
		ListSceneManager.m_iconListObj = null;
		ListSceneManager.resetNoSelectBoxIDList();
		ListSceneManager.resetNoSelectMaterialIDList();
		
		// 各ボックス閲覧フラグチェック
		if( ListSceneManager.m_openFlagP == true )
		{
			// A box whose open flag ListSceneManager set gets the current UTC time as its stamp,
			// so the comparison below sees a change and writes the file.
			LocalSaveData.SAVE_DATA_TIMESTAMP.ListPorter = UserInfo.getUnixUtcTimeNow();
		}
		if( ListSceneManager.m_openFlagR == true )
		{
			LocalSaveData.SAVE_DATA_TIMESTAMP.ListRider = UserInfo.getUnixUtcTimeNow();
		}
		if( ListSceneManager.m_openFlagIN == true )
		{
			LocalSaveData.SAVE_DATA_TIMESTAMP.ListItem = UserInfo.getUnixUtcTimeNow();
		}
		if( ListSceneManager.m_openFlagIS == true )
		{
			LocalSaveData.SAVE_DATA_TIMESTAMP.ListItemSp = UserInfo.getUnixUtcTimeNow();
		}
		
		// One save covers all four stamps; if none moved from the values kept in init, nothing is
		// written.
		if( m_keepTimeStampP != LocalSaveData.SAVE_DATA_TIMESTAMP.ListPorter ||
			m_keepTimeStampR != LocalSaveData.SAVE_DATA_TIMESTAMP.ListRider ||
			m_keepTimeStampIN != LocalSaveData.SAVE_DATA_TIMESTAMP.ListItem || 
			m_keepTimeStampIS != LocalSaveData.SAVE_DATA_TIMESTAMP.ListItemSp )
		{
			LocalSaveData.save_timestamp();
		}

		// Config is written only when UserInfo reports a sort setting to keep.
		if( UserInfo.checkSortSave() == true )
		{
			LocalSaveData.save_config();
		}
		// Both conditions are needed: the flag shows that side of the collection was displayed,
		// and the list is null when the album fetch failed.
		if(m_checkCollectionPorterFlag == 1 && m_collectionRegistPIDList != null)
		{
			LocalSaveData.setCollectionCheckDetailListP(m_collectionRegistPIDList);
		}
		if(m_checkCollectionRiderFlag == 1 && m_collectionRegistRIDList != null)
		{
			LocalSaveData.setCollectionCheckDetailListR(m_collectionRegistRIDList);
		}
		
		// Detail views recorded in phaseSelect step 101 raise this count; the collection is
		// written only when the count changed.
		if(m_checkDetailCount != LocalSaveData.getCollectionCheckDetailCount())
		{
			LocalSaveData.save_collection();
		}
	}
	//---------------------------------------------------------------
	/*
	 * リストア対応
	 */
	public override void restoreProc()
	{
		// リソースバインドを変更
		ResourceBinder.setResourceGroup( "ListScene" );
	}
	//---------------------------------------------------------------
	/*
	 * ボタン・スクロール停止
	 */
	public void buttonScrollSleep( bool flag )
	{
		// While the main tutorial runs, the call returns at once and the current sleep state is
		// left as it is.
		if( TutorialManager.checkExecMain() == true )
		{
			return;
		}
		
		ButtonManager.sleepAll( flag );
		ScrollManager.sleepAll( flag );
	}
	//---------------------------------------------------------------
	/*
	 * 売却ボタン更新
	 */
	public void updataButtonSell()
	{
		if( TutorialManager.checkExecMain() == true )
		{
			return;
		}
		
		// 決定 and リセット are enabled only while at least one entry waits in the sell list; with an
		// empty list both are disabled.
		if( ListSceneManager.m_sellList.Count > 0 )
		{
			ButtonManager.active( "決定", true );
			ButtonManager.active( "リセット", true );
		}
		else
		{
			ButtonManager.active( "決定", false );
			ButtonManager.active( "リセット", false );
		}
	}
	//---------------------------------------------------------------
	/*
	 * リスト作成
	 */
	public void createList()
	{
		// Builds the icon list and tabs for the scene's type; SELL starts on the category kept in
		// ListSceneManager.m_sellCategory and the collection starts on porters.
		switch( m_listType )
		{
			case ListSceneManager.TYPE.BOX_P:				//!< ポーターボックス
				setupPRBox( 0 );
				break;
			case ListSceneManager.TYPE.BOX_R:				//!< ライダーボックス
				setupPRBox( 1 );
				break;
			case ListSceneManager.TYPE.BOX_NI:				//!< 通常アイテムボックス
				setupPRBox( 2 );
				break;
			case ListSceneManager.TYPE.BOX_SI:				//!< 特殊アイテムボックス
				setupPRBox( 3 );
				break;
			case ListSceneManager.TYPE.PU_P:				//!< ポーター強化
				setupStrength( 0 );
				break;
			case ListSceneManager.TYPE.PU_R:				//!< ライダー強化
				setupStrength( 1 );
				break;
			case ListSceneManager.TYPE.EVOL_P:				//!< ポーター進化
				setupEvol( 0 );
				break;
			case ListSceneManager.TYPE.EVOL_R:				//!< ライダー進化
				setupEvol( 1 );
				break;
			case ListSceneManager.TYPE.MATERIAL_EVOL_P:			//!< ポーター素材
				setupEvolMaterial( 0 );
				break;
			case ListSceneManager.TYPE.MATERIAL_EVOL_R:			//!< ライダー素材
				setupEvolMaterial( 1 );
				break;
			case ListSceneManager.TYPE.MATERIAL_P:			//!< ポーター素材
				setupMaterialSelect( 0 );
				break;
			case ListSceneManager.TYPE.MATERIAL_R:			//!< ライダー素材
				setupMaterialSelect( 1 );
				break;
			case ListSceneManager.TYPE.SELECT_ORG_P:		//!< ポーター選択編成
			case ListSceneManager.TYPE.SELECT_ORG_R:		//!< ライダー選択編成
				setupOrg();
				break;
			case ListSceneManager.TYPE.SELECT_ORG_ITEM_P:	//!< アイテム選択編成
			case ListSceneManager.TYPE.SELECT_ORG_ITEM_R:	//!< アイテム選択編成
				setupOrgItem();
				break;
			case ListSceneManager.TYPE.SELL:				//!< 売却
				setupSell( ListSceneManager.m_sellCategory );
				break;
			case ListSceneManager.TYPE.COLLECTION:			//!< 図鑑
				setupCollection( 0 );
				break;
		}

		// Every list type that reaches this point must have set m_iconListObj in its setup, since
		// it is published and dereferenced right after.
		ListSceneManager.m_iconListObj = m_iconListObj;

		// ソートボタンの更新
		m_topBarObj.setSortButton(m_iconListObj.getSortCategory());
		updataSortButton();

		// ボタン・スクロール停止
		buttonScrollSleep( true );
	}
	//---------------------------------------------------------------
	/*
	 * 所持数設定
	 */
	public void addPossessionInfo(int type)
	{
		int i = 0;
		// Chooses whether the top bar shows an owned/max count and with which maximum; type is the
		// category 0–3, or -1 for none.
		switch(m_listType)
		{
			case ListSceneManager.TYPE.EVOL_P:
			case ListSceneManager.TYPE.EVOL_R:
			case ListSceneManager.TYPE.MATERIAL_EVOL_P:
			case ListSceneManager.TYPE.MATERIAL_EVOL_R:
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				break;
			// The collection never shows a count; it only records which side was shown, for the
			// saves in exit.
			case ListSceneManager.TYPE.COLLECTION:
				m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				if( type == 0 )
				{
					m_checkCollectionPorterFlag = 1;
				}
				else if( type == 1 )
				{
					m_checkCollectionRiderFlag = 1;
				}
				
				break;
			default:
				i = 0;
				// The count stays 0 if the icon list has not been built yet.
				if(m_iconListObj != null)
				{
					i = m_iconListObj.getIconCount();
				}

				switch(m_listType)
				{
					case ListSceneManager.TYPE.SELECT_ORG_P://!< ポーター選択編成
					case ListSceneManager.TYPE.SELECT_ORG_R://!< ライダー選択編成
					case ListSceneManager.TYPE.SELECT_ORG_ITEM_P://!< アイテム選択編成
					case ListSceneManager.TYPE.SELECT_ORG_ITEM_R://!< アイテム選択編成
						// For example, 6 icons in a team selection list show 5 as owned; a count
						// of 0 stays 0.
						if( i > 0 )
						{
							--i; // 一つ空白があるためマイナスをしました。
						}
						break;
				}

				// Only categories 0–2 have a box maximum; 3 and any other value hide the counter.
				if(type == -1)
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				}
				else if(type == 0)
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
					addPossessionInfo(i, UserInfo.BOX_PORTER_MAX);
				}
				else if(type == 1)
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
					addPossessionInfo(i, UserInfo.BOX_RIDER_MAX);
				}
				else if(type == 2)
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_B);
					addPossessionInfo(i, UserInfo.BOX_ITEM_MAX);
				}
				else
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				}
				break;
		}
	}

	/// <summary>
	/// Forwards the numbers to the top bar counter.
	/// </summary>
	public void addPossessionInfo(int now, int max)
	{
		m_topBarObj.setNum(now, max);
	}
	
	/**
	 * ポーター／ライダーボックス
	 *
	 * @param idx	0(ポーター)／1(ライダー)／2(通常アイテム)／3(特殊アイテム)
	 */
	public void setupPRBox( int idx )
	{
		// A fresh tab list is made on each call; each tab uses the listsystem animation, and base
		// sequence 0, 2, 4 or 6 picks the category face, placed at x 144 or 256.
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		
		ListTypeButtonObj listTypeButtonPObj = null;
		if( idx == 0 || idx == 1 )
		{
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(0);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ポーターリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(2);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ライダーリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			// For idx 0 or 1 the value is the tab index itself.
			changeBoxButton(idx);
		}
		else if( idx == 2 || idx == 3 )
		{
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(4);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "通常アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(6);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "特殊アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			// With two tabs, 2 % 2 = 0 lights the normal-item tab and 3 % 2 = 1 lights the
			// special-item tab.
			changeBoxButton(idx);
		}
		
		// The same setup call is repeated with another category when a tab is pressed in
		// phaseSelect.
		m_iconListObj = new IconListObj();
		m_iconListObj.setup( idx, false );
		m_taskMan.addTail( m_iconListObj, 1, 1 );
		
		// Sets the counter for this category using the icon count just built.
		addPossessionInfo( idx );
	}

	/**
	 * ボックスの種類変更
	 *
	 * @param id	0(ポーター)／1(ライダー)／2(通常アイテム)／3(特殊アイテム)
	 */
	public void changeBoxButton(int id)
	{
		// Clears every tab, then lights one; the modulo maps category numbers onto shorter tab
		// rows. The list must hold at least one tab, because a count of 0 makes the modulo throw.
		for(int i = 0; i < m_listTypeButtonList.Count; i++)
		{
			m_listTypeButtonList[i].selectOff();
		}
		m_listTypeButtonList[id % m_listTypeButtonList.Count].selectOn();
	}
	
	/**
	 * 初期化：進化
	 *
	 * @param idx	0(ポーター)／1(ライダー)
	 */
	public void setupEvol( int idx )
	{
		// The same porter/rider tab pair as the box list, but the icons come from setupEvol.
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		
		ListTypeButtonObj listTypeButtonPObj = null;
		
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(0);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ポーターリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );
		
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(2);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ライダーリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );
		
		changeBoxButton(idx);
		
		m_iconListObj = new IconListObj();
		m_iconListObj.setupEvol( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		addPossessionInfo( idx );
	}

	/**
	 * 初期化：進化素材選択
	 *
	 * @param idx	0(ポーター)／1(ライダー)
	 */
	public void setupEvolMaterial( int idx )
	{
		// No tabs are built for choosing an evolution material, and phaseSelectMaterialEvol has no
		// tab handling that would index this empty list.
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		
		m_iconListObj = new IconListObj();
		m_iconListObj.setupEvolMaterial( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		addPossessionInfo( idx );
	}

	/**
	 * 初期化：編成
	 */
	public void setupOrg()
	{
		// idx comes from the static list type: 0 for SELECT_ORG_P and 1 for anything else.
		int idx = 0;
		if( ListSceneManager.m_listType == ListSceneManager.TYPE.SELECT_ORG_P )
		{
			idx = 0;
		}
		else
		{
			idx = 1;
		}

		// No tab list is created here, and phaseSelectOrg never calls changeBoxButton.
		m_iconListObj = new IconListObj();
		m_iconListObj.setupOrg( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		addPossessionInfo( idx );
	}

	/**
	 * 初期化：強化
	 *
	 * @param idx	0(ポーター)／1(ライダー)
	 */
	public void setupStrength( int idx )
	{
		// Tabs exist only for idx 0 or 1; any other value leaves the tab list empty.
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		
		ListTypeButtonObj listTypeButtonPObj = null;
		if( idx == 0 || idx == 1 )
		{
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(0);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ポーターリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(2);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ライダーリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
			
			changeBoxButton(idx);
		}
		
		m_iconListObj = new IconListObj();
		m_iconListObj.setupStrength( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );
		
		addPossessionInfo( idx );
	}

	/**
	 * 初期化：素材選択
	 *
	 * @param idx	0(ポーター)／1(ライダー)
	 */
	public void setupMaterialSelect( int idx )
	{
		// type mirrors idx but is read from the static list type.
		int type = 0;
		if( ListSceneManager.m_listType == ListSceneManager.TYPE.MATERIAL_P )
		{
			type = 0;
		}
		else
		{
			type = 1;
		}

		m_iconListObj = new IconListObj();
		// ListSceneManager.m_powerUpTarget must hold the porter for MATERIAL_P, or the rider
		// otherwise; setSpecifyID receives its id, plus the rider's skill, before setupMaterial
		// runs.
		if( ListSceneManager.m_listType == ListSceneManager.TYPE.MATERIAL_P )
		{
			m_iconListObj.setSpecifyID( ListSceneManager.m_powerUpTarget.m_porter.m_id, 0 );
		}
		else
		{
			m_iconListObj.setSpecifyID( ListSceneManager.m_powerUpTarget.m_rider.m_id, ListSceneManager.m_powerUpTarget.m_rider.m_mdata.m_skill );
		}
		m_iconListObj.setupMaterial( type );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		// ボトムバー
		m_bottomBarMaterialObj = new BottomBarMaterialObj();
		m_bottomBarMaterialObj.setup();
		m_taskMan.addTail( m_bottomBarMaterialObj, 2, 2 );
		
		// ボタン
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		ListTypeButtonObj listTypeButtonPObj = null;
		if( idx == 0 )
		{
			// ポーター素材
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(0);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 32, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ポーターリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
	
			// 通常アイテム
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(4);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "通常アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );

			// 特殊アイテム
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(6);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "特殊アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
				
			// The first tab, the character category, is lit at start.
			changeBoxButton(0);
		}
		else if( idx == 1 )
		{
			// ライダー素材
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(2);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 32, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "ライダーリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );
	
			// 通常アイテム
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(4);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "通常アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );

			// 特殊アイテム
			listTypeButtonPObj = new ListTypeButtonObj();
			listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
			listTypeButtonPObj.changeSeq(2);
			listTypeButtonPObj.setBaseSeq(6);
			listTypeButtonPObj.setSize(80, 64);
			listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
			m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
			listTypeButtonPObj.regist( "特殊アイテムリスト" );
			m_listTypeButtonList.Add( listTypeButtonPObj );

			changeBoxButton(0);
		}
		
		// The counter shows the box count of category idx.
		addPossessionInfo( idx );
	}
	/**
	 * 素材用編成アイテム
	 */
	public void setupOrgItem()
	{
		// Item list for team equipment with argument 2; no tabs are built and no counter is set
		// here.
		m_iconListObj = new IconListObj();
		m_iconListObj.setupItemEquip( 2 );
		m_taskMan.addTail( m_iconListObj, 1, 1 );
	}
	/**
	 * 初期化：売却
	 *
	 * @param idx	0(ポーター)／1(ライダー)／2(通常アイテム)／3(特殊アイテム)
	 */
	public void setupSell( int idx )
	{
		// setupSelll builds the sale list of category idx.
		m_iconListObj = new IconListObj();
		m_iconListObj.setupSelll( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		// ボトムバー
		if( m_bottomBarSellSelectObj != null )
		{
			m_bottomBarSellSelectObj.kill();
			m_bottomBarSellSelectObj = null;
		}

		m_bottomBarSellSelectObj = new BottomBarSellSelectObj();
		m_bottomBarSellSelectObj.setup();
		m_taskMan.addTail( m_bottomBarSellSelectObj, 2, 2 );

		// ボタン
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		ListTypeButtonObj listTypeButtonPObj = null;
			
		// ポーター素材
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(0);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( -80, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ポーターリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );

		// ライダー素材
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(2);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 32, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ライダーリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );
	
		// 通常アイテム
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(4);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "通常アイテムリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );

		// 特殊アイテム
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(6);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "特殊アイテムリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );

		changeBoxButton( idx );
		
		addPossessionInfo( idx );
	}
	/**
	 * 初期化：図鑑
	 *
	 * @param idx	0(ポーター)／1(ライダー)
	 */
	public void setupCollection( int idx )
	{
		m_iconListObj = new IconListObj();
		m_iconListObj.setupCollection( idx );
		m_taskMan.addTail( m_iconListObj, 1, 1 );

		// Porter and rider tabs only; the collection has no item categories.
		m_listTypeButtonList = new List<ListTypeButtonObj>();
		ListTypeButtonObj listTypeButtonPObj = null;
			
		// ポーター素材
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(0);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 144, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ポーターリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );
	
		// ライダー素材
		listTypeButtonPObj = new ListTypeButtonObj();
		listTypeButtonPObj.load("Graphics/UI/anim/listsystem.bytes");
		listTypeButtonPObj.changeSeq(2);
		listTypeButtonPObj.setBaseSeq(2);
		listTypeButtonPObj.setSize(80, 64);
		listTypeButtonPObj.setTransTopXYZ( 256, -48, 0 );
		m_taskMan.addTail( listTypeButtonPObj, 2, 2 );
		listTypeButtonPObj.regist( "ライダーリスト" );
		m_listTypeButtonList.Add( listTypeButtonPObj );

		changeBoxButton( idx );
		
		addPossessionInfo( idx );
	}
	
	/**
	 * ソートボタンの更新
	 */
	public void updataSortButton()
	{
		// The top bar's sort display follows the icon list's current sort category; it is called
		// after every rebuild and sort.
		m_topBarObj.setSortType(m_iconListObj.getSortCategory());
	}
	
	//---------------------------------------------------------------
	/*
	 * 開始
	 */
	public void phaseStart()
	{
		// Nothing advances while a scene fade runs.
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseStart )
		{
			// For the collection the album phase runs first; m_phaseStart is still raised to 1, so
			// when phaseComGetAlbam sets PHASE.START again this method resumes at list creation.
			case 0:
				if( m_listType == ListSceneManager.TYPE.COLLECTION )
				{
					m_phase = PHASE.COM_GETALBAM;
				}
				++m_phaseStart;
				break;
			case 1:
				// The list is built only now, after the album data has set m_gValue on the shared
				// collection boxes.
				createList();
				++m_phaseStart;
				break;
			case 2:
				m_iconListObj.fadeIn();
				++m_phaseStart;
				break;
			case 3:
				// Step 3 repeats until the fade-in ends, then wakes input and sets the select
				// phase for the rest of the scene; m_phaseStart is not raised again.
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );

					switch( m_listType )
					{
						case ListSceneManager.TYPE.BOX_P:				//!< ポーター
						case ListSceneManager.TYPE.BOX_R:				//!< ライダー
						case ListSceneManager.TYPE.BOX_NI:				//!< 通常アイテム
						case ListSceneManager.TYPE.BOX_SI:				//!< 特殊アイテム
						case ListSceneManager.TYPE.PU_P:				//!< ポーター強化
						case ListSceneManager.TYPE.PU_R:				//!< ライダー強化
						case ListSceneManager.TYPE.EVOL_P:				//!< ポーター進化
						case ListSceneManager.TYPE.EVOL_R:				//!< ライダー進化
						case ListSceneManager.TYPE.COLLECTION:			//!< 図鑑
							m_phase = PHASE.SELECT;
							break;
						case ListSceneManager.TYPE.MATERIAL_P:			//!< ポーター素材
						case ListSceneManager.TYPE.MATERIAL_R:			//!< ライダー素材
							m_phase = PHASE.SELECT_MATERIAL;
							break;
						case ListSceneManager.TYPE.MATERIAL_EVOL_P:			//!< ポーター素材
						case ListSceneManager.TYPE.MATERIAL_EVOL_R:			//!< ライダー素材
							m_phase = PHASE.SELECT_MATERIAL_EVOL;
							break;
						case ListSceneManager.TYPE.SELECT_ORG_P:		//!< ポーター選択編成
						case ListSceneManager.TYPE.SELECT_ORG_R:		//!< ライダー選択編成
							m_phase = PHASE.SELECT_ORG;
							break;
						case ListSceneManager.TYPE.SELECT_ORG_ITEM_P:	//!< アイテム選択編成
						case ListSceneManager.TYPE.SELECT_ORG_ITEM_R:	//!< アイテム選択編成
							m_phase = PHASE.SELECT_ORG_ITEM;
							break;
						case ListSceneManager.TYPE.SELL:				//!< 売却
							m_phase = PHASE.SELECT_SELL;
							// SELL also sets 決定 and リセット at once, so the buttons match the sell
							// list's current size from the first frame.
							updataButtonSell();
							break;
					}
				}
				break;
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択
	 */
	public void phaseSelect()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}

		// Step 0 checks inputs in a fixed order of priority each frame and acts on the first hit
		// only.
		switch( m_phaseSelect )
		{
			case 0:
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					// Back hands RETURN_TYPE.BACK to the calling scene and leaves through the
					// fade-out in steps 10–11.
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( ButtonManager.checkPressKey("ポーターリスト") == true )
				{
					// Each tab press lights its tab at once and starts a fade-out; the next step
					// rebuilds the list for that category once the fade ends, and the one after
					// wakes input once the fade-in ends.
					m_phaseSelect = 20;
					changeBoxButton( 0 );
				}
				else if( ButtonManager.checkPressKey("ライダーリスト") == true )
				{
					m_phaseSelect = 30;
					changeBoxButton( 1 );
				}
				else if( ButtonManager.checkPressKey("通常アイテムリスト") == true )
				{
					m_phaseSelect = 40;
					changeBoxButton( 2 );
				}
				else if( ButtonManager.checkPressKey("特殊アイテムリスト") == true )
				{
					m_phaseSelect = 50;
					changeBoxButton( 3 );
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					// checkTouchIcon is queried again for the string; the condition above only
					// tested it for null.
					m_returnStr = m_iconListObj.checkTouchIcon();
					DebugLog.Log( m_returnStr );
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				// BOX拡張ここから
				else if(ButtonManager.checkPressKey("ポーターBOX拡張") == true)
				{
					// Box extension buttons open an ExtensionWindowObj: step 500 for porters, 510
					// for riders, 520 for items.
					m_phaseSelect = 500;
				}
				else if(ButtonManager.checkPressKey("ライダーBOX拡張") == true)
				{
					m_phaseSelect = 510;
				}
				else if(ButtonManager.checkPressKey("アイテムBOX拡張") == true)
				{
					m_phaseSelect = 520;
				}
				// BOX拡張ここまで
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				// Input is put to sleep first, so nothing can be pressed during the fade-out.
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				// Step 11 is repeated every frame until the list's fade-out ends.
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_returnSceneFlag = true;
				}
				break;
			case 20:			// ポーターリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 21:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					// The list is rebuilt in place while hidden: title, icons, sort display and
					// counter, then it fades back in.
					m_topBarObj.pageTitle( m_pageTitleP );
					m_iconListObj.setup( 0, false );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 0 );
					++m_phaseSelect;
				}
				break;
			case 22:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 30:			// ライダーリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 31:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleR );
					m_iconListObj.setup( 1, false );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 1 );
					++m_phaseSelect;
				}
				break;
			case 32:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 40:			// 通常アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 41:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIN );
					m_iconListObj.setup( 2, false );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 2 );
					++m_phaseSelect;
				}
				break;
			case 42:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 50:			// 特殊アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 51:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIS );
					m_iconListObj.setup( 3, false );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 3 );
					++m_phaseSelect;
				}
				break;
			case 52:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 100:			// ボックスアイコン選択中
				// For example "12,TRIG" gives icon 12 and touch type 0, and any other second part
				// gives 1. The string must contain a comma and start with a number, or Split
				// indexing or int.Parse throws.
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				++m_phaseSelect;

				if( m_listType == ListSceneManager.TYPE.BOX_P || m_listType == ListSceneManager.TYPE.BOX_R || 
					m_listType == ListSceneManager.TYPE.BOX_NI || m_listType == ListSceneManager.TYPE.BOX_SI )
				{
					// In box lists every touch opens the detail screen instead of picking.
					m_selectTouchType = 1;
				}
				// 図鑑の場合の処理
				if(m_listType == ListSceneManager.TYPE.COLLECTION )
				{
					// In the collection every touch opens detail too, but an entry whose m_gValue
					// is 0 sends the machine back to step 0 and shows nothing.
					m_selectTouchType = 1;
					if(m_iconListObj.getType() == 0)
					{
						if(m_iconListObj.getPorterBox( m_selectIconID ).m_gValue == 0)
						{
							m_phaseSelect = 0;
						}
					}
					else if(m_iconListObj.getType() == 1)
					{
						if(m_iconListObj.getRiderBox( m_selectIconID ).m_gValue == 0)
						{
							m_phaseSelect = 0;
						}
					}
				}
				break;
			case 101:
				// Touch type 0 picks: a porter or rider box is stored in ListSceneManager with
				// SELECT_P or SELECT_R and the scene fades out through step 10; item types just go
				// back to idle.
				if( m_selectTouchType == 0 )
				{
					if( m_iconListObj.getType() == 0 )
					{
						ListSceneManager.m_selectBoxPorter = m_iconListObj.getPorterBox( m_selectIconID );
						ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.SELECT_P;
						m_phaseSelect = 10;
					}
					else if( m_iconListObj.getType() == 1 )
					{
						ListSceneManager.m_selectBoxRider = m_iconListObj.getRiderBox( m_selectIconID );
						ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.SELECT_R;
						m_phaseSelect = 10;
					}
					else
					{
						m_phaseSelect = 0;
					}
				}
				else
				{

					// 図鑑の場合の処理
					if(m_listType == ListSceneManager.TYPE.COLLECTION)
					{
						// Collection details use the COLLECTION template; entries with m_gValue 2
						// are shown with the detail colour lowered to 0.3, and every viewed id is
						// added to LocalSaveData's check list, which exit compares by count.
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.COLLECTION);
						if(m_iconListObj.getType() == 0)
						{
							if(m_iconListObj.getPorterBox( m_selectIconID ).m_gValue == 2)
							{
								DetailSceneManager.m_detailColor.r = 0.3f;
								DetailSceneManager.m_detailColor.g = 0.3f;
								DetailSceneManager.m_detailColor.b = 0.3f;
							}
							LocalSaveData.addCollectionCheckDetailId(m_iconListObj.getPorterBox( m_selectIconID ).m_id);
						}
						else if(m_iconListObj.getType() == 1)
						{
							if(m_iconListObj.getRiderBox( m_selectIconID ).m_gValue == 2)
							{
								DetailSceneManager.m_detailColor.r = 0.3f;
								DetailSceneManager.m_detailColor.g = 0.3f;
								DetailSceneManager.m_detailColor.b = 0.3f;
							}
							LocalSaveData.addCollectionCheckDetailId(m_iconListObj.getRiderBox( m_selectIconID ).m_id);
						}
					}
					// Power-up and evolution lists use the NO_LOCK template.
					if(m_listType == ListSceneManager.TYPE.PU_P || m_listType == ListSceneManager.TYPE.PU_R
						|| m_listType == ListSceneManager.TYPE.EVOL_R || m_listType == ListSceneManager.TYPE.EVOL_P)
					{
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.NO_LOCK);
					}
					// 詳細画面へ
					if( m_iconListObj.getType() == 0 )
					{
						// changeDetailScene hands control to the detail screen; step 102 runs when
						// this scene executes again and restores it.
						DetailSceneManager.changeDetailScene( m_iconListObj.getPorterBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 1 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getRiderBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 2 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 3 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemSpBox( m_selectIconID ) );
					}
					else
					{
						m_phaseSelect = 0;
						break;
					}

					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				// The touched icon is refreshed for any change made on the detail screen; in the
				// collection its new mark is also removed.
				m_iconListObj.updataIconObj( m_selectIconID );
				if(m_listType == ListSceneManager.TYPE.COLLECTION)
				{
					m_iconListObj.removeNewIcon( m_selectIconID );
				}
				// The detail scene is restored after the icon refresh, then input is woken.
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				// The sort window opens on the list's current sort category; step 201 waits for
				// 閉じる (close with no change) or 決定 (apply the sort and update the top bar).
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open(m_iconListObj.getSortCategory());
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					// The sort is applied before the window is closed and killed, because the
					// chosen order is read from the window.
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
			//BOX拡張ここから
			case 500:		//ポーター拡張
				// The maximum is stored before the window opens, so step 501 can tell whether it
				// grew.
				m_keepBoxCount = UserInfo.BOX_PORTER_MAX;
				m_exWindowObj = new ExtensionWindowObj();
				m_exWindowObj.open(1);
				m_taskMan.addTail(m_exWindowObj, 2, 2);
				++m_phaseSelect;
				break;
			case 501:
				if(m_exWindowObj.checkFinish() == true)
				{
					m_exWindowObj.kill();
					m_exWindowObj = null;
					// An unchanged maximum returns to idle; a new one, for example 100 becoming
					// 110, goes to step 20 to rebuild the porter list and its counter.
					if(m_keepBoxCount == UserInfo.BOX_PORTER_MAX)
					{
						m_phaseSelect = 0;
					}
					else
					{
						m_phaseSelect = 20;
					}
				}
				break;
			case 510:		//ライダー拡張
				m_keepBoxCount = UserInfo.BOX_RIDER_MAX;
				m_exWindowObj = new ExtensionWindowObj();
				m_exWindowObj.open(2);
				m_taskMan.addTail(m_exWindowObj, 2, 2);
				++m_phaseSelect;
				break;
			case 511:
				if(m_exWindowObj.checkFinish() == true)
				{
					m_exWindowObj.kill();
					m_exWindowObj = null;
					if(m_keepBoxCount == UserInfo.BOX_RIDER_MAX)
					{
						m_phaseSelect = 0;
					}
					else
					{
						m_phaseSelect = 30;
					}
				}
				break;
			case 520:		//アイテム拡張
				m_keepBoxCount = UserInfo.BOX_ITEM_MAX;
				m_exWindowObj = new ExtensionWindowObj();
				m_exWindowObj.open(3);
				m_taskMan.addTail(m_exWindowObj, 2, 2);
				++m_phaseSelect;
				break;
			case 521:
				if(m_exWindowObj.checkFinish() == true)
				{
					m_exWindowObj.kill();
					m_exWindowObj = null;
					if(m_keepBoxCount == UserInfo.BOX_ITEM_MAX)
					{
						m_phaseSelect = 0;
					}
					else
					{
						// The item extension rebuilds the normal item list (step 40) when the
						// maximum changed.
						m_phaseSelect = 40;
					}
				}
				break;
			//BOX拡張ここまで
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択（素材）
	 */
	public void phaseSelectMaterial()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseSelect )
		{
			case 0:
				// A change of the material total, such as the toggle in step 101, refreshes the
				// material marks on all icons before input is read.
				if( m_keepMaterialCount != ListSceneManager.getPowerUpMaterialTotalCount() )
				{
					m_keepMaterialCount = ListSceneManager.getPowerUpMaterialTotalCount();
					if( m_iconListObj != null )
					{
						m_iconListObj.updataIconObjMaterial();
					}
				}
				
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					// 決定 also returns with BACK; the chosen materials stay in ListSceneManager for
					// the calling scene.
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( ButtonManager.checkPressKey("リセット") == true )
				{
					// リセット empties the chosen materials and redraws every icon; step 0 notices the
					// total change on the next frame.
					ListSceneManager.resetPowerUpMaterial();
					m_iconListObj.updataIconObj();
				}
				else if( ButtonManager.checkPressKey("ポーターリスト") == true )
				{
					// Tab indices here are positions in the three-tab row built by
					// setupMaterialSelect: the porter or rider tab is 0, normal items 1 and
					// special items 2.
					m_phaseSelect = 20;
					changeBoxButton( 0 );
				}
				else if( ButtonManager.checkPressKey("ライダーリスト") == true )
				{
					m_phaseSelect = 30;
					changeBoxButton( 0 );
				}
				else if( ButtonManager.checkPressKey("通常アイテムリスト") == true )
				{
					m_phaseSelect = 40;
					changeBoxButton( 1 );
				}
				else if( ButtonManager.checkPressKey("特殊アイテムリスト") == true )
				{
					m_phaseSelect = 50;
					changeBoxButton( 2 );
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					m_returnStr = m_iconListObj.checkTouchIcon();
					DebugLog.Log( m_returnStr );
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_returnSceneFlag = true;
				}
				break;
			case 20:			// ポーターリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 21:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleP );
					// The list is rebuilt for category 0, then material marks are reapplied before
					// the fade-in.
					m_iconListObj.setupMaterial( 0 );
					m_iconListObj.updataIconObjMaterial();
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 0 );
					++m_phaseSelect;
				}
				break;
			case 22:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 30:			// ライダーリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 31:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleR );
					m_iconListObj.setupMaterial( 1 );
					m_iconListObj.updataIconObjMaterial();
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 1 );
					++m_phaseSelect;
				}
				break;
			case 32:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 40:			// 通常アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 41:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIN );
					m_iconListObj.setupMaterial( 2 );
					m_iconListObj.updataIconObjMaterial();
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 2 );
					++m_phaseSelect;
				}
				break;
			case 42:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 50:			// 特殊アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 51:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIS );
					m_iconListObj.setupMaterial( 3 );
					m_iconListObj.updataIconObjMaterial();
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 3 );
					++m_phaseSelect;
				}
				break;
			case 52:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					m_phaseSelect = 0;
				}
				break;
			case 100:			// ボックスアイコン選択中
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				// The icon object is kept because steps 101–112 read its box directly.
				m_selectIconObj = m_iconListObj.getIconObj( m_selectIconID );
				++m_phaseSelect;
				break;
			case 101:
				if( m_selectTouchType == 0 )
				{
					if( m_iconListObj.getType() == 0 )
					{
						// Touch type 0 toggles: a box already among the materials is removed,
						// otherwise it is added.
						if( ListSceneManager.checkInPowerUpMaterial( m_selectIconObj.getPorterBox() ) == false )
						{
							ListSceneManager.addPowerUpMaterial( m_selectIconObj.getPorterBox() );
						}
						else
						{
							ListSceneManager.removePowerUpMaterial( m_selectIconObj.getPorterBox() );
						}
					}
					else if( m_iconListObj.getType() == 1 )
					{
						if( ListSceneManager.checkInPowerUpMaterial( m_selectIconObj.getRiderBox() ) == false )
						{
							ListSceneManager.addPowerUpMaterial( m_selectIconObj.getRiderBox() );
						}
						else
						{
							ListSceneManager.removePowerUpMaterial( m_selectIconObj.getRiderBox() );
						}
					}
					else if( m_iconListObj.getType() == 2 )
					{
						if( ListSceneManager.checkInPowerUpMaterial( m_selectIconObj.getItemBox() ) == false )
						{
							ListSceneManager.addPowerUpMaterial( m_selectIconObj.getItemBox() );
						}
						else
						{
							ListSceneManager.removePowerUpMaterial( m_selectIconObj.getItemBox() );
						}
					}
					else
					{
						// 特殊アイテムの場合は個数選択
						m_phaseSelect = 110;
						// Special items skip the toggle and the refresh below; their count is
						// chosen in step 110.
						break;
					}
					// m_keepMaterialCount still holds the old total here, so only a toggle that
					// changed the total redraws the icon; step 0 then updates the kept value.
					if( m_keepMaterialCount != ListSceneManager.getPowerUpMaterialTotalCount() )
					{
						m_iconListObj.updataIconObj( m_selectIconID );
					}
					m_phaseSelect = 0;
				}
				else
				{
					// Touch type 1 opens the detail screen with the NO_LOCK template.
					DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.NO_LOCK);

					// 詳細画面へ
					if( m_iconListObj.getType() == 0 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getPorterBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 1 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getRiderBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 2 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 3 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemSpBox( m_selectIconID ) );
					}
					else
					{
						m_phaseSelect = 0;
						break;
					}

					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				// After the detail screen, a porter or rider that is now locked (m_lock 1) is
				// dropped from the materials; item types are not checked.
				if( m_iconListObj.getType() == 0 )
				{
					if( m_selectIconObj.getPorterBox().m_lock == 1 )
					{
						ListSceneManager.removePowerUpMaterial( m_selectIconObj.getPorterBox() );
					}
				}
				else if( m_iconListObj.getType() == 1 )
				{
					if( m_selectIconObj.getRiderBox().m_lock == 1 )
					{
						ListSceneManager.removePowerUpMaterial( m_selectIconObj.getRiderBox() );
					}
				}
				
				m_iconListObj.updataIconObj( m_selectIconID );
				// The touched icon and then every material mark are refreshed.
				m_iconListObj.updataIconObjMaterial();
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 110:			// 特殊アイテム個数選択
				// A new special item is refused once 10 kinds are chosen; changing the count of
				// one already chosen is still allowed.
				if( ListSceneManager.getPowerUpMaterialTotalKindCount() >= 10 &&
					ListSceneManager.checkInPowerUpMaterial( m_selectIconObj.getItemSpBox() ) == false )
				{
					m_phaseSelect = 0;
					break;
				}
				
				// Current buttons and scrolls are put to sleep and saved under "個数選択待機", then
				// reset before the count window adds its own; step 120 restores them in reverse.
				ButtonManager.sleepAll( true );
				ButtonManager.keepList( "個数選択待機" );
				ButtonManager.reset();
				ScrollManager.sleepAll( true );
				ScrollManager.keepList( "個数選択待機" );
				ScrollManager.reset();
				
				m_countWindowObj = new CountWindowObj();
				m_countWindowObj.setType(1);
				// The window starts at the count already chosen for this item.
				m_countWindowObj.setup( m_selectIconObj.getItemSpBox(),
										ListSceneManager.getInPowerUpMaterialCount( m_selectIconObj.getItemSpBox() ) );
				m_taskMan.addTail( m_countWindowObj, 2, 2 );

				PowerUpTarget powerUpTarget = ListSceneManager.m_powerUpTarget;
				
				// Two item ids cap the count at 50 minus the target's current bonus: 30090601 uses
				// m_plusKP of the porter or rider, 30090101 uses a porter's m_plusSpeed. For
				// example, m_plusKP 38 allows at most 12.
				if( m_selectIconObj.getItemSpBox().m_id == 30090601 )
				{
					if( powerUpTarget.m_porter != null )
					{
						m_countWindowObj.setLimitMax( 50 - powerUpTarget.m_porter.m_plusKP );
					}
					else if( powerUpTarget.m_rider != null )
					{
						m_countWindowObj.setLimitMax( 50 - powerUpTarget.m_rider.m_plusKP );
					}
				}
				else if( m_selectIconObj.getItemSpBox().m_id == 30090101 )
				{
					if( powerUpTarget.m_porter != null )
					{
						m_countWindowObj.setLimitMax( 50 - powerUpTarget.m_porter.m_plusSpeed );
					}
				}
				
				++m_phaseSelect;
			break;
			case 111:
				// Step 111 waits for 決定 or キャンセル; cancel skips straight to the cleanup in step
				// 120.
				if( ButtonManager.checkPressKey("決定") == true )
				{
					++m_phaseSelect;
				}
				else if( ButtonManager.checkPressKey("キャンセル") == true )
				{
					m_phaseSelect = 120;
				}
				break;
			case 112:
				// The old entry is removed and, unless the window's count is zero, re-added with
				// the chosen data, so the material holds the new count instead of adding to the
				// old one.
				ListSceneManager.removePowerUpMaterial( m_selectIconObj.getItemSpBox() );
				if( m_countWindowObj.checkZeroCount() == false )
				{
					ListSceneManager.addPowerUpMaterial( m_countWindowObj.getSelectData() );
				}
				m_iconListObj.updataIconObj( m_selectIconID );
				m_phaseSelect = 120;
				break;
			case 120:
				// Cleanup kills the window, restores the saved button and scroll lists, wakes
				// them, then deletes the saved copies.
				m_countWindowObj.kill();
				m_countWindowObj = null;
				
				ButtonManager.restoreList( "個数選択待機", false );
				ButtonManager.sleepAll( false );
				ButtonManager.deleteList( "個数選択待機" );
				ScrollManager.restoreList( "個数選択待機" );
				ScrollManager.sleepAll( false );
				ScrollManager.deleteList( "個数選択待機" );
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				m_sortWindowObj = new SortWindowObj();
				// Here the window is opened with the icon list type rather than its sort category.
				m_sortWindowObj.open( m_iconListObj.getType() );
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択（進化素材）
	 */
	public void phaseSelectMaterialEvol()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseSelect )
		{
			case 0:
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					// Back empties the slot at m_evolMaterialIdx in both the porter and the rider
					// arrays, so leaving drops any earlier pick for that slot.
					ListSceneManager.m_evolMaterialPorter[ ListSceneManager.m_evolMaterialIdx ] = null;
					ListSceneManager.m_evolMaterialRider[ ListSceneManager.m_evolMaterialIdx ] = null;
					
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					m_returnStr = m_iconListObj.checkTouchIcon();
					DebugLog.Log( m_returnStr );
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_returnSceneFlag = true;
				}
				break;
			case 100:			// ボックスアイコン選択中
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				m_selectIconObj = m_iconListObj.getIconObj( m_selectIconID );
				++m_phaseSelect;
				break;
			case 101:
				if( m_selectTouchType == 0 )
				{
					if( m_iconListObj.getType() == 0 )
					{
						// A pick writes the box into the slot at m_evolMaterialIdx for the list's
						// type and fades out through step 10.
						ListSceneManager.m_evolMaterialPorter[ ListSceneManager.m_evolMaterialIdx ] = m_iconListObj.getPorterBox( m_selectIconID );
					}
					else if( m_iconListObj.getType() == 1 )
					{
						ListSceneManager.m_evolMaterialRider[ ListSceneManager.m_evolMaterialIdx ] = m_iconListObj.getRiderBox( m_selectIconID );
					}
					m_phaseSelect = 10;
				}
				else
				{
					// Details cover porters and riders only; other types go back to idle.
					DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.NO_LOCK);

					// 詳細画面へ
					if( m_iconListObj.getType() == 0 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getPorterBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 1 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getRiderBox( m_selectIconID ) );
					}
					else
					{
						m_phaseSelect = 0;
						break;
					}

					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				m_iconListObj.updataIconObj( m_selectIconID );
				
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open( m_iconListObj.getSortCategory() );
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択（編成）
	 */
	public void phaseSelectOrg()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseSelect )
		{
			case 0:
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					m_returnStr = m_iconListObj.checkTouchIcon();
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_returnSceneFlag = true;
				}
				break;
			case 100:			// ボックスアイコン選択中
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				++m_phaseSelect;
				break;
			case 101:
				if( m_selectTouchType == 0 )
				{
					if( m_iconListObj.getType() == 0 )
					{
						// A null box stores 0 as the pair for m_orgTeamNum and m_orgRunNum;
						// otherwise the box's m_boxID is stored.
						if( m_iconListObj.getPorterBox( m_selectIconID ) == null )
						{
							OrganaizationManager.setPairP( ListSceneManager.m_orgTeamNum,
														   ListSceneManager.m_orgRunNum,
														   0 );
						}
						else
						{
							OrganaizationManager.setPairP( ListSceneManager.m_orgTeamNum,
														   ListSceneManager.m_orgRunNum,
														   m_iconListObj.getPorterBox( m_selectIconID ).m_boxID );
						}
						// The pair's team items are reset after any change of the pair.
						OrganaizationManager.resetTeamItemP( ListSceneManager.m_orgTeamNum,
															 ListSceneManager.m_orgRunNum );
					}
					else
					{
						if( m_iconListObj.getRiderBox( m_selectIconID ) == null )
						{
							OrganaizationManager.setPairR( ListSceneManager.m_orgTeamNum,
														   ListSceneManager.m_orgRunNum,
														   0 );
						}
						else
						{
							OrganaizationManager.setPairR( ListSceneManager.m_orgTeamNum,
														   ListSceneManager.m_orgRunNum,
														   m_iconListObj.getRiderBox( m_selectIconID ).m_boxID );
						}
						OrganaizationManager.resetTeamItemR( ListSceneManager.m_orgTeamNum,
															 ListSceneManager.m_orgRunNum );
					}
					m_phaseSelect = 10;
				}
				else
				{
					// Details here use the COLOSSEUM template.
					DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.COLOSSEUM);
					// 詳細画面へ
					if( m_iconListObj.getType() == 0 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getPorterBox( m_selectIconID ) );
					}
					else
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getRiderBox( m_selectIconID ) );
					}

					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				m_iconListObj.updataIconObj( m_selectIconID );
				
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open( m_iconListObj.getSortCategory() );
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択（編成アイテム）
	 */
	public void phaseSelectOrgItem()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseSelect )
		{
			case 0:
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					m_returnStr = m_iconListObj.checkTouchIcon();
					DebugLog.Log( m_returnStr );
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_returnSceneFlag = true;
				}
				break;
			case 100:			// ボックスアイコン選択中
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				m_selectIconObj = m_iconListObj.getIconObj( m_selectIconID );
				++m_phaseSelect;
				break;
			case 101:
				if( m_selectTouchType == 0 )
				{
					// m_orgItemPR picks the porter (0) or rider (any other value) item slot; a
					// null item stores 0, otherwise its m_boxID, at slot m_orgItemNum.
					if( m_iconListObj.getItemBox( m_selectIconID ) == null )
					{
						if( ListSceneManager.m_orgItemPR == 0 )
						{
							OrganaizationManager.setPairItemP( ListSceneManager.m_orgTeamNum,
															   ListSceneManager.m_orgRunNum,
															   ListSceneManager.m_orgItemNum,
															   0 );
						}
						else
						{
							OrganaizationManager.setPairItemR( ListSceneManager.m_orgTeamNum,
															   ListSceneManager.m_orgRunNum,
															   ListSceneManager.m_orgItemNum,
															   0 );
						}
					}
					else
					{
						if( ListSceneManager.m_orgItemPR == 0 )
						{
							OrganaizationManager.setPairItemP( ListSceneManager.m_orgTeamNum,
															   ListSceneManager.m_orgRunNum,
															   ListSceneManager.m_orgItemNum,
															   m_iconListObj.getItemBox( m_selectIconID ).m_boxID );
						}
						else 
						{
							OrganaizationManager.setPairItemR( ListSceneManager.m_orgTeamNum,
															   ListSceneManager.m_orgRunNum,
															   ListSceneManager.m_orgItemNum,
															   m_iconListObj.getItemBox( m_selectIconID ).m_boxID );
						}
					}
					m_phaseSelect = 10;
				}
				else
				{
					// Only type 2 lists open a detail, but step 102 still runs and calls
					// restoreScene either way.
					if( m_iconListObj.getType() == 2 )
					{
						// 詳細画面へ
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemBox( m_selectIconID ) );
					}
					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open( m_iconListObj.getSortCategory() );
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		}
	}
	//---------------------------------------------------------------
	/*
	 * 選択（売却）
	 */
	public void phaseSelectSell()
	{
		if( SceneManager.checkFadeEnd() == false )
		{
			return;
		}
		
		switch( m_phaseSelect )
		{
			case 0:
				// A change in the sell list size refreshes the sell marks and the 決定/リセット buttons
				// before input is read.
				if( m_keepSellCount != ListSceneManager.m_sellList.Count )
				{
					m_keepSellCount = ListSceneManager.m_sellList.Count;
					if( m_iconListObj != null )
					{
						m_iconListObj.updataIconObjSell();
					}
					updataButtonSell();
				}
				
				if( ButtonManager.checkPressKey("戻る") == true )
				{
					ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.BACK;
					m_phaseSelect = 10;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					// 決定 is acted on only with at least one entry, and returns DECIDE.
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						ListSceneManager.m_returnType = ListSceneManager.RETURN_TYPE.DECIDE;
						m_phaseSelect = 10;
					}
				}
				else if( ButtonManager.checkPressKey("リセット") == true )
				{
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						ListSceneManager.resetSellList();
						m_iconListObj.updataIconObj();
					}
				}
				else if( ButtonManager.checkPressKey("ポーターリスト") == true )
				{
					// Category tabs are refused while anything is in the sell list, and step 150
					// shows a notice instead; with an empty list the tab is lit and m_sellCategory
					// is stored, which createList reads for SELL.
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						m_phaseSelect = 150;
					}
					else
					{
						m_phaseSelect = 20;
						changeBoxButton( 0 );
						ListSceneManager.m_sellCategory = 0;
					}
				}
				else if( ButtonManager.checkPressKey("ライダーリスト") == true )
				{
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						m_phaseSelect = 150;
					}
					else
					{
						m_phaseSelect = 30;
						changeBoxButton( 1 );
						ListSceneManager.m_sellCategory = 1;
					}
				}
				else if( ButtonManager.checkPressKey("通常アイテムリスト") == true )
				{
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						m_phaseSelect = 150;
					}
					else
					{
						m_phaseSelect = 40;
						changeBoxButton( 2 );
						ListSceneManager.m_sellCategory = 2;
					}
				}
				else if( ButtonManager.checkPressKey("特殊アイテムリスト") == true )
				{
					if( ListSceneManager.m_sellList.Count > 0 )
					{
						m_phaseSelect = 150;
					}
					else
					{
						m_phaseSelect = 50;
						changeBoxButton( 3 );
						ListSceneManager.m_sellCategory = 3;
					}
				}
				else if( m_iconListObj.checkTouchIcon() != null )
				{
					m_returnStr = m_iconListObj.checkTouchIcon();
					DebugLog.Log( m_returnStr );
					m_phaseSelect = 100;
				}
				else if( ButtonManager.checkPressKey("ソート") == true )
				{
					m_phaseSelect = 200;
				}
				break;
			case 1:
				// スキップ
				break;
			case 10:			// 戻る（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 11:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					// Back from selling does not return to the previous scene: steps 12–13 fade
					// and change to PRMenuScene, while DECIDE returns normally.
					if( ListSceneManager.m_returnType == ListSceneManager.RETURN_TYPE.BACK )
					{
						++m_phaseSelect;
					}
					else
					{
						m_returnSceneFlag = true;
					}
				}
				break;
			case 12:
					// The fade is started once; step 13 then requests the scene change.
					SceneManager.fade( 2, 8 );
					++m_phaseSelect;
					break;
			case 13:
				SceneManager.changeScene( new PRMenuScene() );
				break;
			case 20:			// ポーターリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 21:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleP );
					m_iconListObj.setupSelll( 0 );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 0 );
					++m_phaseSelect;
				}
				break;
			case 22:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					// The sell buttons are re-evaluated after a tab switch as well.
					updataButtonSell();
					m_phaseSelect = 0;
				}
				break;
			case 30:			// ライダーリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 31:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleR );
					m_iconListObj.setupSelll( 1 );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 1 );
					++m_phaseSelect;
				}
				break;
			case 32:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					updataButtonSell();
					m_phaseSelect = 0;
				}
				break;
			case 40:			// 通常アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 41:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIN );
					m_iconListObj.setupSelll( 2 );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 2 );
					++m_phaseSelect;
				}
				break;
			case 42:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					updataButtonSell();
					m_phaseSelect = 0;
				}
				break;
			case 50:			// 特殊アイテムリスト（フェードアウト）
				buttonScrollSleep( true );
				m_iconListObj.fadeOut();
				++m_phaseSelect;
				break;
			case 51:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					m_topBarObj.pageTitle( m_pageTitleIS );
					m_iconListObj.setupSelll( 3 );
					m_iconListObj.fadeIn();
					updataSortButton();
					addPossessionInfo( 3 );
					++m_phaseSelect;
				}
				break;
			case 52:
				if( m_iconListObj.isFadeMoveActive() == false )
				{
					buttonScrollSleep( false );
					updataButtonSell();
					m_phaseSelect = 0;
				}
				break;
			case 100:			// ボックスアイコン選択中
				string[] str = m_returnStr.Split( new char[]{','} );
				m_selectIconID  = int.Parse( str[0] );
				m_selectTouchType = (str[1] == "TRIG")?0:1;
				m_selectIconObj = m_iconListObj.getIconObj( m_selectIconID );
				++m_phaseSelect;
				break;
			case 101:
				if( m_selectTouchType == 0 )
				{
					if( m_iconListObj.getType() == 0 )
					{
						if( ListSceneManager.checkInSellList( m_selectIconObj.getPorterBox() ) == false )
						{
							ListSceneManager.addSellList( m_selectIconObj.getPorterBox() );
						}
						else
						{
							ListSceneManager.removeSellList( m_selectIconObj.getPorterBox() );
						}
					}
					else if( m_iconListObj.getType() == 1 )
					{
						if( ListSceneManager.checkInSellList( m_selectIconObj.getRiderBox() ) == false )
						{
							ListSceneManager.addSellList( m_selectIconObj.getRiderBox() );
						}
						else
						{
							ListSceneManager.removeSellList( m_selectIconObj.getRiderBox() );
						}
					}
					else if( m_iconListObj.getType() == 2 )
					{
						if( ListSceneManager.checkInSellList( m_selectIconObj.getItemBox() ) == false )
						{
							ListSceneManager.addSellList( m_selectIconObj.getItemBox() );
						}
						else
						{
							ListSceneManager.removeSellList( m_selectIconObj.getItemBox() );
						}
					}
					else
					{
						// 特殊アイテムの場合は個数選択
						m_phaseSelect = 110;
						break;
					}
					// Same refresh rule as for materials: the icon is redrawn only if the size
					// moved from the value kept at step 0.
					if( m_keepSellCount != ListSceneManager.m_sellList.Count )
					{
						m_iconListObj.updataIconObj( m_selectIconID );
					}
					m_phaseSelect = 0;
				}
				else
				{
					// 詳細画面へ
					DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_TEMPLATE.NO_LOCK);
					
					if( m_iconListObj.getType() == 0 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getPorterBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 1 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getRiderBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 2 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemBox( m_selectIconID ) );
					}
					else if( m_iconListObj.getType() == 3 )
					{
						DetailSceneManager.changeDetailScene( m_iconListObj.getItemSpBox( m_selectIconID ) );
					}
					else
					{
						m_phaseSelect = 0;
						break;
					}

					++m_phaseSelect;
				}
				break;
			case 102:			// ボックスアイコン選択状態から戻る
				// A porter or rider locked on the detail screen is taken out of the sell list if
				// it was in it.
				if( m_iconListObj.getType() == 0 )
				{
					if( m_selectIconObj.getPorterBox().m_lock == 1 )
					{
						if(ListSceneManager.checkInSellList(m_selectIconObj.getPorterBox()))
						{
							ListSceneManager.removeSellList( m_selectIconObj.getPorterBox() );
						}
					}
				}
				else if( m_iconListObj.getType() == 1 )
				{
					if( m_selectIconObj.getRiderBox().m_lock == 1 )
					{
						if(ListSceneManager.checkInSellList(m_selectIconObj.getRiderBox()))
						{
							ListSceneManager.removeSellList( m_selectIconObj.getRiderBox() );
						}
					}
				}
				
				m_iconListObj.updataIconObj( m_selectIconID );
				m_iconListObj.updataIconObjSell();
				DetailSceneManager.restoreScene();
				
				buttonScrollSleep( false );
				m_phaseSelect = 0;
				break;
			case 110:			// 特殊アイテム個数選択
				
				// Up to 35 kinds can be queued for sale; a new special item beyond that returns to
				// idle.
				if( ListSceneManager.getSellTotalKindCount() >= 35 &&
					ListSceneManager.checkInSellList( m_selectIconObj.getItemSpBox() ) == false )
				{
					m_phaseSelect = 0;
					break;
				}

				ButtonManager.sleepAll( true );
				ButtonManager.keepList( "個数選択待機" );
				ButtonManager.reset();
				ScrollManager.sleepAll( true );
				ScrollManager.keepList( "個数選択待機" );
				ScrollManager.reset();
				
				m_countWindowObj = new CountWindowObj();
				// Unlike the material window, no type or limit is set; it starts at the count
				// already queued.
				m_countWindowObj.setup( m_selectIconObj.getItemSpBox(),
										ListSceneManager.getInSellListCount( m_selectIconObj.getItemSpBox() ) );
				m_taskMan.addTail( m_countWindowObj, 2, 2 );
				
				++m_phaseSelect;
				break;
			case 111:
				if( ButtonManager.checkPressKey("決定") == true )
				{
					++m_phaseSelect;
				}
				else if( ButtonManager.checkPressKey("キャンセル") == true )
				{
					m_phaseSelect = 120;
				}
				break;
			case 112:
				// The item is queued again with the chosen count, and the bottom bar totals are
				// recalculated.
				ListSceneManager.removeSellList( m_selectIconObj.getItemSpBox() );
				if( m_countWindowObj.checkZeroCount() == false )
				{
					ListSceneManager.addSellList( m_countWindowObj.getSelectData() );
				}
				m_iconListObj.updataIconObj( m_selectIconID );
				if( m_bottomBarSellSelectObj != null )
				{
					m_bottomBarSellSelectObj.updataCalc();
				}
				m_phaseSelect = 120;
				break;
			case 120:
				m_countWindowObj.kill();
				m_countWindowObj = null;
				
				ButtonManager.restoreList( "個数選択待機", false );
				ButtonManager.sleepAll( false );
				ButtonManager.deleteList( "個数選択待機" );
				ScrollManager.restoreList( "個数選択待機" );
				ScrollManager.sleepAll( false );
				ScrollManager.deleteList( "個数選択待機" );
				m_phaseSelect = 0;
				break;
			case 150:			// 不正カテゴリ表示切替（注意窓）
				// Steps 150–154 show a one-button notice: open, wait until open, wait for 基本OK,
				// close, wait until closed, then go back to idle.
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "売却しているものを選択している状態で\nカテゴリーを変更することはできません。", null );
				m_phaseSelect++;
				break;
			case 151:
				if( CommonWindowController.checkOpen() == true )
				{
					m_phaseSelect++;
				}
				break;
			case 152:
				if( ButtonManager.checkPressKey("基本OK") == true )
				{
					CommonWindowController.close();
					m_phaseSelect++;
				}
				break;
			case 153:
				if( CommonWindowController.checkClose() == true )
				{
					m_phaseSelect++;
				}
				break;
			case 154:
				m_phaseSelect = 0;
				break;
			case 200:			// ソートウインドウを開く
				m_sortWindowObj = new SortWindowObj();
				m_sortWindowObj.open( m_iconListObj.getType() );
				m_taskMan.addTail( m_sortWindowObj, 2, 2 );
				++m_phaseSelect;
				break;
			case 201:
				if( ButtonManager.checkPressKey("閉じる") == true )
				{
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				else if( ButtonManager.checkPressKey("決定") == true )
				{
					m_iconListObj.sort( m_sortWindowObj.getSort(), m_sortWindowObj.getSortUD() );
					updataSortButton();
					m_sortWindowObj.close();
					m_sortWindowObj.kill();
					m_sortWindowObj = null;
					m_phaseSelect = 0;
				}
				break;
		}
	}

	public void phaseComGetAlbam()
	{
		// Not gated on the fade. Two getAlbum.php requests, k 1 for porters and k 2 for riders,
		// are each sent and then polled until COMPLETE.
		switch( m_phaseComGetAlbam )
		{
			case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "1");
			m_stWWW.setApiUrl( "getAlbum.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComGetAlbam++;
			break;
			case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				// A non-zero status jumps to 100, which only returns to START; obtained-id lists
				// not built yet stay null, and exit skips saving them.
				int sts = (int)m_stWWW.m_jsonSts;
				if( sts != 0 )
				{
					m_phaseComGetAlbam = 100;
					break;
				}
				
				
				JSONObject albumDataArray = m_stWWW.m_json.GetField("data");
				m_collectionRegistPIDList = new List<int>();
				for( int i = 0; i < ListSceneManager.m_collectionP.Count; i++ )
				{
					// m_gValue is the number stored under the entry's id in data, which must have
					// a field for every id; for example an id with 0 there that
					// LocalSaveData.collectionInP holds becomes 2. Each id left non-zero goes into
					// the obtained list.
					ListSceneManager.m_collectionP[i].m_gValue = (int)albumDataArray.GetField( ListSceneManager.m_collectionP[i].m_id.ToString() ).n;
					if(ListSceneManager.m_collectionP[i].m_gValue == 0)
					{
						if(LocalSaveData.collectionInP(ListSceneManager.m_collectionP[i].m_id))
						{
							ListSceneManager.m_collectionP[i].m_gValue = 2;
						}
					}
					if(ListSceneManager.m_collectionP[i].m_gValue != 0)
					{
						m_collectionRegistPIDList.Add(ListSceneManager.m_collectionP[i].m_id);
					}
				}
				
				m_phaseComGetAlbam++;
			}
			break;
			case 2:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "2");
			m_stWWW.setApiUrl( "getAlbum.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComGetAlbam++;
			break;
			case 3:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				int sts = (int)m_stWWW.m_jsonSts;
				if( sts != 0 )
				{
					m_phaseComGetAlbam = 100;
					break;
				}

				JSONObject albumDataArray = m_stWWW.m_json.GetField("data");
				m_collectionRegistRIDList = new List<int>();
				for( int i = 0; i < ListSceneManager.m_collectionR.Count; i++ )
				{
					ListSceneManager.m_collectionR[i].m_gValue = (int)albumDataArray.GetField( ListSceneManager.m_collectionR[i].m_id.ToString() ).n;
					if(ListSceneManager.m_collectionR[i].m_gValue == 0)
					{
						if(LocalSaveData.collectionInR(ListSceneManager.m_collectionR[i].m_id))
						{
							ListSceneManager.m_collectionR[i].m_gValue = 2;
						}
					}
					if(ListSceneManager.m_collectionR[i].m_gValue != 0)
					{
						m_collectionRegistRIDList.Add(ListSceneManager.m_collectionR[i].m_id);
					}
				}

				m_phaseComGetAlbam++;
			}
			break;
			case 4:
				// Returning to START resumes phaseStart at step 1, since step 0 already raised
				// m_phaseStart.
				m_phase = PHASE.START;
			break;
			case 100:
				m_phase = PHASE.START;
			break;
		}
	}
}
