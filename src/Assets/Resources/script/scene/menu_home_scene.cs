/*
 * Runs the home menu scene as a per-frame state machine. exec calls one phase method chosen by
 * m_phase, and each phase method advances its own step counter. After that, exec runs the
 * TaskManager tasks; draw then draws them and removes the flagged ones. On the normal path startup
 * goes from START to COM_LOGINCHECK, where the server login check fills the UserInfo counters and
 * the login bonus list. It then returns to START for the login bonus scene, resource check, object
 * creation and fade-in, optionally passes through HELPER_BONUS, and ends in SELECT. SELECT waits
 * for a menu button, then either fades out and changes scene or opens an in-scene window and
 * returns to waiting.
 */
using UnityEngine;

//============================================================
//
// トップメニューシーン
//
//============================================================
public class MenuHomeScene : GameSceneBase {

    //------------------------------
	// 定数

	enum DRAW_ORDER {

		/// <summary>
		/// MAX sizes the TaskManager draw layers in init. DEPTH (4) is the only layer for which
		/// drawCallBack turns depth testing on.
		/// </summary>
		BG = 0,
		OBJ = 1,
		LIST = 2,
		WINDOW = 3,
		DEPTH = 4,
		FRONT = 5,
		MAX,
	};

	enum EXEC_ORDER {

		/// <summary>
		/// Same values as DRAW_ORDER; every addTail in this class passes the matching member of
		/// both enums.
		/// </summary>
		BG = 0,
		OBJ = 1,
		LIST = 2,
		WINDOW = 3,
		DEPTH = 4,
		FRONT = 5,
		MAX,
	};

	public enum PHASE {

        /// <summary>
        /// exec dispatches on this each frame. Each phase keeps its own step counter below, and
        /// nothing resets a counter when m_phase changes, so returning to a phase resumes it at its
        /// saved step.
        /// </summary>
        START = 0,              // 制御開始
        SELECT,                 // 選択待ち
        LOGIN_BONUS,            // ログインボーナス
        HELPER_BONUS,           // ヘルパーボーナス
		COM_LOGINCHECK,         // 通信：ログインチェック

		MAX,
    }


	//------------------------------
	// 変数

	// タスクマネージャー
    TaskManager m_taskMan;

    /// <summary>
    /// Uninitialised, so the scene begins in START (0) with every step counter at 0.
    /// </summary>
    PHASE m_phase;
	int m_phaseStart;
	int m_phaseSelect;
    int m_phaseLoginBonus;
    int m_phaseHelperBonus;
	int m_phaseComLoginCheck;


	// 所持数表示
	int m_receiveBoxNum;
	int m_rankingNum;
    int m_friendNum;

    
    // ランボタンオブジェクト
    SsaObj m_runButtonObj;

	// 確認ウィンドウ
	CommonWindowObj m_cwindowObj;

	// WEBview
	WebviewWindowObj m_webWindowObj;

	// 拡張表示
	ExtensionWindowObj m_exWindowObj;

	// コスト回収
	CostRecoveryWindowObj m_crWindowObj;

	// ログインボーナスオブジェクト
	LoginBonusObj m_loginBonusObj;
	LoginBonusItemWindowObj m_loginBonusItemWindowObj;

	// 装備ボックスオーバーウィンドウ
	BoxOverWindowObj m_boxOverWindowObj;

	// メインメニューオブジェクト
	HomeMenuObj m_homeMenuObj;

	// 背景
	HomeMenuBgObj m_bgObj;

	// 詳細テクスチャ
	TexObj m_porterDetObj;
	TexObj m_riderDetObj;


	// WWWスレッド
	StWWW m_stWWW;


	// テスト詳細テクスチャID
	int m_testDetIndexP = 10000000;
	int m_testDetIndexR = 20000000;

	/// <summary>
	/// Hold the index from before the latest getNextPorter or getNextRider call; init overwrites
	/// all four initial values from UserInfo.
	/// </summary>
	int m_testDetIndexP_old = 10000000;
	int m_testDetIndexR_old = 20000000;

    //------------------------------
    // コンストラクタ

	public MenuHomeScene () {
	}



    //------------------------------
    // メソッド

    // 初期化
    public override void init () {
        m_sceneKey = "ホーム";

		// BGM再生
		StSound.playBgm( 2, true );

		// フェード初期設定
		SceneManager.setFade( 0.0f, 0.0f, 0.0f, 1.0f );

		// ボタン初期化
		ButtonManager.init();
		// スクロールバー初期化
		ScrollManager.init();


		// タスクマネージャー
		m_taskMan = new TaskManager((int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX);

		// 描画一時的なコールバック設定
		m_taskMan.m_drawCallBack = drawCallBack;


		// ポーターとライダーのIDをホームシーン用に設定し直し
		m_testDetIndexP = UserInfo.getHomePorterID();
		m_testDetIndexR = UserInfo.getHomeRiderID();

		// The old copies start equal to the current ids, so the two pairs match until a getNext
		// call moves one.
		m_testDetIndexP_old = m_testDetIndexP;
		m_testDetIndexR_old = m_testDetIndexR;
    }


    // 実行
    public override void exec () {
		GameMain.ortho();

		// フェーズ制御
		switch(m_phase){
			// 制御開始
		case PHASE.START:
			phaseStart();
			break;

			// 選択待ち
		case PHASE.SELECT:
			phaseSelect();
			break;

			// ログインボーナス
		case PHASE.LOGIN_BONUS:
			phaseLoginBonus();
			break;

			// ヘルパーボーナス
		case PHASE.HELPER_BONUS:
			phaseHelperBonus();
			break;

			// 通信：ログインチェック
		case PHASE.COM_LOGINCHECK:
			phaseComLoginCheck();
			break;
		}


		// The phase step runs first, so any task it just added with addTail is already in the
		// manager when execTask runs.
		m_taskMan.execTask();
    }


	// 描画
    public override void draw () {

		m_taskMan.drawTask();
		// Removal runs after drawTask, so a task is taken out only once the frame has been drawn.
		m_taskMan.removeKillFlagTask();

    }


	// 終了通知
	public override void exit () {
		// タスクマネージャー解放
		m_taskMan = null;

		// リソースキャッシュの解放
		ResourceBinder.clearAll();


		// サイドメニューを削除
		MenuSideController.delete();
	}



	// ウィンドウOff通知
	public override void applicationPause () {
	}


	// ウィンドウOn通知
	public override void applicationResume () {
	}

    // 描画一時的なコールバック
    public void drawCallBack (int order) {

		// Culling is off in every case; only order 4, DRAW_ORDER.DEPTH, enables depth, and every
		// other order disables it again.
		switch(order){
		case 4:
			StRenderer.setCullingFlag( false );

			StRenderer.setDepthFlag( true );
			break;

		default:
			StRenderer.setCullingFlag( false );

			StRenderer.setDepthFlag( false );
			break;
		}

	}


	// ホームの描画物を作成
	public void createObject () {

        // 背景
		m_bgObj = new HomeMenuBgObj();
        m_bgObj.setup();
		m_taskMan.addTail( m_bgObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG );

		// ポーター & ライダーのGIFアニメ
		int pid = UserInfo.getHomePorterID();
		int rid = UserInfo.getHomeRiderID();


        // Uses the same pid and rid as the two detail textures below, so the animation and the
        // textures show the same pair.
        MenuPRObj tPRObj = new MenuPRObj();
		tPRObj.setTransXYZ( 448.0f,-164.0f, 0.0f );				// 窓の配置位置
		tPRObj.setScaleXYZ( 0.7f, 0.7f, 1.0f );					// 縮小
		tPRObj.setup( pid, rid, true );
		m_taskMan.addTail( tPRObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );

		// ライダーの詳細テクスチャ
		m_riderDetObj = new TexObj();
		// PATH_TEX.DETAIL_RIDER builds the same path that getNextRider tests for existence.
		m_riderDetObj.load( PATH_TEX.DETAIL_RIDER( rid ) );
		m_riderDetObj.setTransXYZ( 114.0f, 24.0f, 0.0f );			// 位置
		m_riderDetObj.setScaleXYZ( 0.64f, 0.64f, 1.0f );			// 縮小
		m_riderDetObj.setCentering( true );
		m_taskMan.addTail( m_riderDetObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );

		// ポーターの詳細テクスチャ
		m_porterDetObj = new TexObj();
		m_porterDetObj.load( PATH_TEX.DETAIL_PORTER( pid ) );
		m_porterDetObj.setTransXYZ( -256.0f, 24.0f, 0.0f );			// 位置
		m_porterDetObj.setScaleXYZ( 0.64f, 0.64f, 1.0f );			// 縮小
		m_porterDetObj.setCentering( true );
		m_taskMan.addTail( m_porterDetObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );



		// ユーザーが所持しているコストのウィンドウ
		UserParamWindowObj costObj = new UserParamWindowObj();
		costObj.setTransTopXYZ( 0.0f, -83.0f , 0.0f);
		costObj.setup( (int)UPWTYPE.HOME );
		m_taskMan.addTail( costObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );


		// メニューウィンドウオブジェクト
		HomeMenuObj hmObj = new HomeMenuObj();
		hmObj.setup();
		m_taskMan.addTail( hmObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );

		// Kept so phaseStart case 10 can set the badge counts right after this method returns.
		m_homeMenuObj = hmObj;



		// ガイダンスバー
		GuidanceBarObj gbObj = new GuidanceBarObj();
		gbObj.setTransTopXYZ( 0.0f, -19.0f, 0.0f );
		gbObj.setup();
		m_taskMan.addTail( gbObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );



		// サイドメニューボタン
		MenuSideController.create( null );


		// サイドメニューを操作禁止にする
		MenuSideController.sleep( true );  // 初回起動ロード画面で表示しない為にスリープState設定



		// サイドメニューを補完するダミーオブジェクト
		MenuSideDummyObj msdObj = null;

		// Added while the side menu is asleep; phaseStart case 11 wakes it once the fade-in has
		// finished.
		msdObj = new MenuSideDummyObj();
		msdObj.setup();
		m_taskMan.addTail( msdObj, (int)DRAW_ORDER.LIST, (int)EXEC_ORDER.LIST );

	}



	// 制御開始
	public void phaseStart(){
		// フェードが終了していない場合は抜ける
		if( !SceneManager.checkFadeEnd() ){
			// Every step below waits on this check, so a fade started in one step is finished
			// before the next step runs.
			return;
		}


		switch(m_phaseStart){
			// ++++++++++++++++++++
			// 初期フェードイン開始
		case 0:
			// The tutorial path skips the login check, login bonus and resource check, and jumps
			// straight to object creation with the loading display on.
			if( TutorialManager.checkExecMain() ){
				// ホーム画面以降のチュートリアルが開始されていた場合
				m_phaseStart = 10;

				LCViewController.m_loading = true;


			}else{
				// 通常開始
				m_phase = PHASE.COM_LOGINCHECK;
				// Leaves the step at 1, so when phaseComLoginCheck sets m_phase back to START this
				// method resumes at the login bonus check.
				m_phaseStart++;
			}
			break;



			// ++++++++++++++++++++
			// ログインボーナスチェック
		case 1:
			// ログインボーナスがあるかどうか
			if(LoginDataManager.getBonusCount() > 0){
				// あれば遷移
				m_phaseStart++;

			}else{
				// なければスキップ
				m_phaseStart = 5;
			}
			break;

			// 遷移前のボーナスシーン一時保存
		case 2:
			// changeScene and restoreScene run on consecutive frames, then the step skips to 5 for
			// the resource check.
			LoginBonusSceneManager.changeScene();
			m_phaseStart++;
			break;

			// 遷移
		case 3:
			LoginBonusSceneManager.restoreScene();
			m_phaseStart = 5;
			break;



			// ++++++++++++++++++++
			// リソースDLチェック開始
		case 5:
			SceneManager.startCheckResource();
			m_phaseStart++;
			break;
			// DL完了待ち
		case 6:
			// 完了してるかどうか
			if( SceneManager.checkFinishCheckResource() ){
				// ローディング表示開始
				LCViewController.m_loading = true;

				// Steps 7 to 9 are unused; both this path and the tutorial path land on 10.
				m_phaseStart = 10;
			}
			break;



			// ++++++++++++++++++++
			// ホームシーン初期化
		case 10:
			// Must run before the setup calls below, which use m_homeMenuObj created inside
			// createObject.
			createObject();


			// お知らせ数を設定
			m_homeMenuObj.setupNewsNum( UserInfo.NUM_NEWS );

			// 受け取りボックス数を設定
			m_homeMenuObj.setupReceiveBoxNum(UserInfo.NUM_RECEIVE_BOX);
			// フレンド申請数を設定
			m_homeMenuObj.setupFriendNum( UserInfo.NUM_FRIEND_REQUEST );
			// ランキング報酬数を設定
			m_homeMenuObj.setupRankingNum( UserInfo.NUM_RANKING_REWARD );
			// ミッション報酬数を設定
			m_homeMenuObj.setupMissionNum( UserInfo.NUM_MISSION_REWARD );


			// Fade-in starts here; case 11 runs only once it ends, because of the check at the
			// top.
			SceneManager.fade( SceneManager.FADE_TYPE.IN, SceneManager.FADE_MODE.BLACK8 );
            m_phaseStart++;
			break;

			// ++++++++++++++++++++
			// シーンフェード画像とサイドメニューを切り替え
		case 11:
			// ローディング表示終了
			LCViewController.m_loading = false;


			// サイドメニューSleep状態を解除
			MenuSideController.sleep( false );


			// ヘルパーボーナスチェック
			if(FriendHelpBonusManager.getHelpCount() > 0 && !TutorialManager.checkExecMain() ){
				// 見つかったら遷移
				m_phase = PHASE.HELPER_BONUS;
			}

            // The step advances even when switching to HELPER_BONUS, so when that phase sets START
            // again this lands on case 12 and moves to SELECT.
            m_phaseStart++;
			break;



			// ++++++++++++++++++++
			// 終了
		case 12:
			// 選択待ち
			m_phase = PHASE.SELECT;
			break;
		}
	}


	// 選択待ち
	public void phaseSelect(){
		// フェードが終了していない場合は抜ける
		if( !SceneManager.checkFadeEnd() ){
			return;
		}


		// Step 0 waits for input. Most destinations use a base step that starts a fade-out and the
		// base plus one, which changes scene after the fade ends; for example, P&R goes 10 then
		// 11. Steps 100, 200 and 300 run in-scene flows and return to 0.
		switch(m_phaseSelect){
			// ++++++++++++++++++++
			// ステージ選択シーンへ
		case 0:
            
			// 日付変更チェック
			if(SceneManager.checkNextDay()){
				// 無効メッセージ表示中の時は処理を行わない
                

				// 日付変更中です
				break;
			}



			// ----------
			// スフィア購入
			if ( ButtonManager.checkPressKey( "スフィア購入", true ) ){
				// The if/else chain handles at most one button per frame, taking the first match
				// in this order.
				m_phaseSelect = 100;
			}




			// ----------
			// ラン
			else if ( ButtonManager.checkPressKey( "ラン", true ) ){
				// Run goes to step 1, which checks equipment box capacity before the fade-out.
				m_phaseSelect++;
			}



			// ----------
			// P&R
			else if ( ButtonManager.checkPressKey( "P&R", true ) ){
				m_phaseSelect = 10;
			}



			// ----------
			// ミッション
			else if ( ButtonManager.checkPressKey( "ミッション", true ) ){
				m_phaseSelect = 70;
			}



			// ----------
			// ガチャ
			else if ( ButtonManager.checkPressKey( "ガチャ", true ) ){
				m_phaseSelect = 20;
			}



			// ----------
			// ショップ
			else if ( ButtonManager.checkPressKey( "ショップ", true ) ){
				m_phaseSelect = 30;
			}



			// ----------
			// フレンド
			else if ( ButtonManager.checkPressKey( "フレンド", true ) ){
				m_phaseSelect = 40;
			}


			// ----------
			// 受け取り
			else if ( ButtonManager.checkPressKey( "受け取り", true ) ){
				m_phaseSelect = 50;
			}



			// ----------
			// お知らせ
			else if ( ButtonManager.checkPressKey( "お知らせ", true ) ){
				m_phaseSelect = 200;
			}



			// ----------
			// ランキング
			else if ( ButtonManager.checkPressKey( "ランキング", true ) ){
				m_phaseSelect = 60;
			}
			break;




			// ++++++++++++++++++++
			// 装備ボックスの数チェック
		case 1:
			// Any TYPE other than NONE opens the box-over window instead of leaving, and the flow
			// comes back to step 0 afterwards.
			if(BoxManager.checkBoxOver() != BoxOverWindowObj.TYPE.NONE){
				// ボックスオーバーウィンドウのオープンシーケンスへ移行
				m_phaseSelect = 300;


			}else{
				// フェードアウト開始
				SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

				m_phaseSelect++;
				break;
			}
            break;


			// ++++++++++++++++++++
			// ステージ選択シーンへ
		case 2:

			// ステージ選択の条件を設定
			StageSelectManager.m_mode = StageSelectManager.MODE.HOME;

			// The mode is set before the scene change so StageSelectScene is created with HOME
			// already in place.
			SceneManager.changeScene( new StageSelectScene() );
			break;




			// ++++++++++++++++++++
			// P＆Rメニューシーンへ
		case 10:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 11:
			SceneManager.changeScene( new PRMenuScene() );
			break;




			// ++++++++++++++++++++
			// ガチャシーンへ
		case 20:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 21:
			SceneManager.changeScene( new GachaScene() );
			break;




			// ++++++++++++++++++++
			// ショップシーンへ
		case 30:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 31:
			SceneManager.changeScene( new ShopMenuScene() );
			break;




			// ++++++++++++++++++++
			// フレンドシーンへ
		case 40:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 41:
			SceneManager.changeScene( new FriendScene() );
			break;




			// ++++++++++++++++++++
			// 受け取りボックスシーンへ
		case 50:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 51:
			SceneManager.changeScene( new ReceiveBoxScene() );
			break;




			// ++++++++++++++++++++
			// ランキングへ
		case 60:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 61:
			SceneManager.changeScene( new RankingStageSelectScene() );
			break;




			// ++++++++++++++++++++
			// ミッションへ
		case 70:
			// フェードアウト開始
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );

			m_phaseSelect++;
			break;

			// シーン遷移
		case 71:
			SceneManager.changeScene( new MissionScene() );
			break;





			// ++++++++++++++++++++
			// スフィア購入シーンへ
		case 100:
			// 遷移前のボーナスシーン一時保存
			BuySphereSceneManager.changeScene();

			m_phaseSelect++;
			break;

			// 遷移
		case 101:
			BuySphereSceneManager.restoreScene();
			// Returns to waiting without any fade; the home objects stay in place.
			m_phaseSelect = 0;
			break;




			// ----------
			// ログインボーナスデバック用テスト
		case 150:
			LoginDataManager.debugBonus();
			m_phaseSelect = 0;
			break;

		case 151:
			break;





			// ++++++++++++++++++++
			// お知らせの確認
		case 200:

			// 既読にする
			UserInfo.updataReadNewsList();


			// WEBビューオープン
			m_webWindowObj = new WebviewWindowObj ();
			// The window is added to the LIST layer like the other pop-ups in this scene and is
			// kept in m_webWindowObj for steps 201 and 202.
			m_webWindowObj.open( StWWW.NEWS_SERVER_ADDRESS, WebviewWindowObj.TYPE.NEWS );
			m_taskMan.addTail( m_webWindowObj, (int)DRAW_ORDER.LIST, (int)EXEC_ORDER.LIST );

			m_phaseSelect++;
			break;


		// The window can be closed by the close button, the Escape key, or a "CLOSE" order from
		// WebviewMsgReciver; any one of them is enough.
		case 201:

			// ----------
			// WEBビュークローズ
			if( 
				ButtonManager.checkPressKey( "閉じる", true ) ||
				Input.GetKeyDown(KeyCode.Escape) ||
				WebviewMsgReciver.checkOrder( "CLOSE" )
			){
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;

		case 202:

			// WEBビュークローズ終了待ち
			if( m_webWindowObj.checkCloseEnd() ){
				// ウィンドウ削除
				m_webWindowObj.kill();
				m_webWindowObj = null;

				// The reference is cleared after kill, so step 200 creates a fresh window each
				// time.
				m_phaseSelect = 0;
			}
			break;


			// ++++++++++++++++++++
			// ボックスオーバーウィンドウのオープン
		case 300:

			m_boxOverWindowObj = new BoxOverWindowObj ();
			m_boxOverWindowObj.open( 0 );
			m_taskMan.addTail( m_boxOverWindowObj, (int)DRAW_ORDER.LIST, (int)EXEC_ORDER.LIST );

			m_phaseSelect++;
			break;

			// ++++++++++++++++++++
			// ウィンドウ終了待ち
		case 301:
			// Polled every frame; the window is killed and the scene goes back to waiting only
			// after checkFinish reports true.
			if (m_boxOverWindowObj.checkFinish()){
				// ウィンドウ削除
				m_boxOverWindowObj.kill();
				m_boxOverWindowObj = null;

				m_phaseSelect = 0;
			}
			break;
		}
	}


	// ログインボーナス
	public void phaseLoginBonus(){
        // Runs one round per login bonus list entry. Step 5 removes the top entry and resets to 0,
        // so with two entries there are two rounds, and then the count is zero, the side menu is
        // recreated and m_phase returns to START.
        switch( m_phaseLoginBonus ){
        case 0:
			if(LoginDataManager.getBonusCount() > 0){
                //  サイドメニューを削除
                MenuSideController.delete();
                m_phaseLoginBonus++;

            }else{
                // サイドメニューを作成
                MenuSideController.create( null );
                m_phase = PHASE.START;
            }
            break;
        	// サイドメニューが消えてから表示

        case 1:
			// ウィンドウ生成
			m_loginBonusObj = new LoginBonusObj();
			// Both windows read the same list top, which stays in place until removeListTop in
			// step 5.
			m_loginBonusObj.setup( LoginDataManager.getListTop() );
			m_taskMan.addTail( m_loginBonusObj, (int)DRAW_ORDER.LIST, (int)EXEC_ORDER.LIST );
			m_phaseLoginBonus++;
			break;

		case 2:
			// タップ待ち
			if( StTouch.getTrigger( -1 ) ){
				m_phaseLoginBonus++;
			}
			break;



		case 3:
			// アイテムウィンドウオープン
			m_loginBonusItemWindowObj = new LoginBonusItemWindowObj();
			m_loginBonusItemWindowObj.setup( LoginDataManager.getListTop() );
			m_taskMan.addTail( m_loginBonusItemWindowObj, (int)DRAW_ORDER.LIST, (int)EXEC_ORDER.LIST );
			m_phaseLoginBonus++;
			break;


		case 4:
			// タップ待ち
			if( StTouch.getTrigger( -1 ) ){
				m_phaseLoginBonus++;
			}
			break;


		case 5:
			// ウィンドウクローズ
			m_loginBonusObj.kill();
			m_loginBonusObj = null;

			m_loginBonusItemWindowObj.kill();
			m_loginBonusItemWindowObj = null;

			// Removing the top entry lets the next round's getBonusCount and getListTop see the
			// following entry.
			LoginDataManager.removeListTop();

			m_phaseLoginBonus = 0;
			break;

		}
	}


	// ヘルパーボーナス
	public void phaseHelperBonus(){
        switch( m_phaseHelperBonus ){

			// ++++++++++++++++++++
			// ボーナスチェック
        case 0:
			// Reached again after step 4 resets to 0; once getBonusCount returns zero the phase
			// goes back to START.
			if(FriendHelpBonusManager.getBonusCount() > 0){
                m_phaseHelperBonus++;
            }else{
                m_phase = PHASE.START;
            }
            break;



			// ++++++++++++++++++++
			// ウィンドウオープン
        case 1:
			// Builds the dialog text from the gacha points and the help count, each on its own
			// line.
			string str = "フレンドヘルプボーナス\n";
			str += "\n";

			str += "獲得したフリーガチャポイント : " + FriendHelpBonusManager.getGachaPoint(). ToString() + "\n";
			str += "獲得したバディガチャポイント : " + FriendHelpBonusManager.getPairGachaPoint().ToString() + "\n";

			str += "\n";

			str += FriendHelpBonusManager.getHelpCount().ToString() + "回使用されました。\n";

			// テキスト設定
			CommonWindowController.open( CommonWindowObj.TYPE.OK, str, null );
			m_phaseHelperBonus++;
			break;


		case 2:
			// オープン待ち
			if( CommonWindowController.checkOpen() ){
				m_phaseHelperBonus++;
			}
			break;


		case 3:
			// タップ待ち
			if( ButtonManager.checkPressKey( "基本OK", true ) ){
				CommonWindowController.close();
				m_phaseHelperBonus++;
			}
			break;


		case 4:
			// クローズ待ち
			if( CommonWindowController.checkClose() ){
				// Reset runs only after the window has fully closed, just before the step returns
				// to 0 for the count check.
				FriendHelpBonusManager.reset();

				m_phaseHelperBonus = 0;
			}
			break;


		}
	}


	// 通信：ログインチェック通信
	public void phaseComLoginCheck(){
		switch(m_phaseComLoginCheck){
			// ++++++++++++++++++++
			// 通信のリクエスト
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			// Sends the stored last-check timestamp; a successful reply returns a new "lastc" that
			// is saved below for the next request.
			m_stWWW.addField( "lastc", LocalSaveData.SAVE_DATA_TIMESTAMP.LastLoginCheck.ToString() );
			m_stWWW.setApiUrl( "loginCheck.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComLoginCheck++;
			break;


			// ++++++++++++++++++++
			// 通信の完了待ち
		case 1:
			// 完了してるかどうか
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				// ステータス取得
				int sts = m_stWWW.m_jsonSts;


				// Only status 0 is handled; any other status parks the step at 100.
				if( sts == 0 ){
					// リスポンスでログインボーナス作成
					LoginDataManager.createList( m_stWWW.m_json );

					// 未受け取り件数をクリア
					UserInfo.NUM_RECEIVE_BOX = 0;
                    // Counters are zeroed first, so a field missing from the reply leaves its
                    // count at 0 instead of a stale value.
                    UserInfo.NUM_FRIEND_REQUEST = 0;
					UserInfo.NUM_MISSION_REWARD = 0;                                // ミッション報酬

					// 未受け取り件数設定
					if( m_stWWW.m_json.GetField( "pn" ) != null ){
						UserInfo.NUM_RECEIVE_BOX = (int)m_stWWW.m_json.GetField( "pn" ).n;


					}

					// フレンド件数設定
					if( m_stWWW.m_json.GetField( "farnum" ) != null ){
						UserInfo.NUM_FRIEND_REQUEST = (int)m_stWWW.m_json.GetField("farnum").n;


					}

                   

					// ミッション報酬
					if( m_stWWW.m_json.GetField( "dmrw" ) != null ){
						// Mission rewards are the sum of two fields; for example, dmrw 2 and mmrw
						// 3 give NUM_MISSION_REWARD 5.
						UserInfo.NUM_MISSION_REWARD += (int)m_stWWW.m_json.GetField("dmrw").n;
					}

					if( m_stWWW.m_json.GetField( "mmrw" ) != null ){
						UserInfo.NUM_MISSION_REWARD += (int)m_stWWW.m_json.GetField("mmrw").n;
					}



					// 最終ログイン時間（サーバー時間）
					if( m_stWWW.m_json.GetField( "servertime" ) != null ){
						// + 最終ログインチェック
						long t = (long)m_stWWW.m_json.GetField("servertime").n;
						UserInfo.setLastLoginTime( t );
						// The server time is stored first as the last login time and then copied
						// from LAST_LOGIN_TIME into the server time.
						UserInfo.setServerTime( UserInfo.LAST_LOGIN_TIME );
						
					}



					if( m_stWWW.m_json.GetField( "newsids" ) != null ){
						UserInfo.createNewsList( m_stWWW.m_json.GetField( "newsids" ) );
					}


					// ログインチェック時間をローカル保存
					if( m_stWWW.m_json.GetField( "lastc" ) != null ){
						LocalSaveData.SAVE_DATA_TIMESTAMP.LastLoginCheck = (ulong)m_stWWW.m_json.GetField("lastc").n;
						// Saved right away so the next request sends this value.
						LocalSaveData.save_timestamp();
					}


					// お知らせを件数を更新
					UserInfo.updataNewsNum();



					// 次のフェーズへ
					m_phaseComLoginCheck++;

				}else{
					m_phaseComLoginCheck = 100;
				}
			}
			break;


		// Returns to START, where m_phaseStart is already 1 from phaseStart case 0.
		case 2:
			m_phase = PHASE.START;
			break;

			
		// Does nothing, so the scene stays in COM_LOGINCHECK.
		case 100:
			break;
		}
	}


	// 次のポーターを取得
	public int getNextPorter(){
		// Searches upward from the current id for the next id whose detail texture exists in
		// FilePackerManager.
		m_testDetIndexP_old = m_testDetIndexP;

		while( true ){

			m_testDetIndexP++;
			if( FilePackerManager.checkExist( PATH_TEX.DETAIL_PORTER( m_testDetIndexP ) ) ){
				break;
			}
			// Wraps the search: from 10015000 the loop tries 10015001, finds nothing, resets to
			// 10000000, and the next id checked is 10000001.
			if( m_testDetIndexP > 10015000 ){
				m_testDetIndexP = 10000000;
			}
		}

		return m_testDetIndexP;
	}


	// 次のライダーを取得
	public int getNextRider(){
		// Same search as getNextPorter, using rider paths and wrapping from above 20015000 back to
		// 20000000.
		m_testDetIndexR_old = m_testDetIndexR;

		while( true ){
			m_testDetIndexR++;
			if( FilePackerManager.checkExist( PATH_TEX.DETAIL_RIDER( m_testDetIndexR ) ) ){
				break;
			}
			if( m_testDetIndexR > 20015000 ){
				m_testDetIndexR = 20000000;
			}
		}

		return m_testDetIndexR;
	}
}
