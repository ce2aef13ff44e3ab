/*
 * Builds a shop screen from task objects (background, top bar, extension list, bottom buttons,
 * user stats, side-menu dummy), then drives it with a two-level state machine. Each exec call
 * picks a handler by m_phase, then runs every task. The start phase fades in and hands over to the
 * select phase. The select phase polls named buttons through m_phaseSelect sub-steps: a choice
 * stores its parameters in shared fields, jumps to a block that opens a window, and returns to
 * step 0 when that window finishes. exit drops the task manager, clears bound resources and
 * releases the side-menu lock.
 */
using UnityEngine;

public class ExtensionShopScene : GameSceneBase
{
	public enum PHASE
	{
		START,
		SELECT,
		MAX
	}

	//	タスクマネージャー
	private TaskManager			m_taskMan			= null;
	//	フェーズ管理
	private PHASE				m_phase				= PHASE.START;
	//	フェーズカウント
	private int					m_phaseStart		= 0;
	/// <summary>
	/// Sub-step blocks for phaseSelect: 0 is the menu, 1-2 leave the shop, 10-11 show the extension
	/// window, 100-102 show a web view, and 110-111 switch to sphere purchase.
	/// </summary>
	private int					m_phaseSelect		= 0;

//	インスタンス
	private ExtensionShopObj	m_esObj				= null;
	private BottomShopButtonObj	m_bsbObj			= null;
	private ExtensionWindowObj	m_exWindowObj		= null;

//	共通
	private int					m_comExtension		= 0;
	/// <summary>
	/// Set in step 100 and released in step 102; null outside that range.
	/// </summary>
	private WebviewWindowObj	m_webWindowObj		= null;
	/// <summary>
	/// The type and the URL below are written together by one button in step 0 and read in step
	/// 100.
	/// </summary>
	private int					m_webviewType		= 0;
	private string				m_msg				= string.Empty;
	private string				m_webviewUrl		= string.Empty;

	//	初期化
	public override void init()
	{
		//	BGMを再生(先に鳴っていなかったら再生)
		StSound.playBgm( 2, true );

		//	フェードイン
		SceneManager.setFade( 0.0F, 0.0F, 0.0F, 1.0F );
//	ボタンマネージャー初期化
		ButtonManager.init();
//	スクロールマネージャー初期化
		ScrollManager.init();
		//	タスク生成
		m_taskMan = new TaskManager( 6, 6 );
//	BGテクスチャ生成
		TexObj	cTexMenuBg = new TexObj();
		cTexMenuBg.load( PATH_TEX.MENU_BG( 2 ) );
		cTexMenuBg.setTransXYZ( 0.0F, 0.0F, 50.0F );
		cTexMenuBg.setCentering( true );
		m_taskMan.addTail( cTexMenuBg, 0, 0 );
//	トップバー
		//	インスタンス
		TopBarObj	topbarObj	= new TopBarObj();
		//	セットアップ
		topbarObj.setup();
		//	トップバー情報切り替え
		topbarObj.pageTitle( 54 );
		//	登録
		m_taskMan.addTail( topbarObj, 2, 2 );
//	拡張選択
		m_esObj		= new ExtensionShopObj();
		m_esObj.setup();
 		m_taskMan.addTail( m_esObj, 1, 1 );
//	閉じる＆アイテムボタン
		m_bsbObj = new BottomShopButtonObj();
		m_bsbObj.setup();
		//	Y座標はトップバー下端に当たる座標
		m_bsbObj.setTransBottomY( 48.0F );
 		m_taskMan.addTail( m_bsbObj, 1, 1 );
//	ユーザーコスト
		//	インスタンス
		UserParamWindowObj userParamObj = new UserParamWindowObj();
		//	座標値セット
		userParamObj.setTransTopXYZ( 128.0F, -42.0F, 0.0F );
		//	セットアップ
		userParamObj.setup( 1 );
		//	登録
		m_taskMan.addTail( userParamObj, 2, 2 );

	//	画面固定
		MenuSideController.create( null );

	//	サイドメニュダミー
		MenuSideDummyObj cMenuSideDummyObj = null;	
		cMenuSideDummyObj = new MenuSideDummyObj();
		cMenuSideDummyObj.setup();
		m_taskMan.addTail( cMenuSideDummyObj, 2, 2 );

	}
	
	

    // メイン処理
    public override void exec()
	{
		// Runs before the phase logic, so it applies to every frame whatever the phase.
		GameMain.ortho();

		//	フェーズによる場合分け
		switch( m_phase ) {
			case PHASE.START:	phaseStart();	break;
			case PHASE.SELECT:	phaseSelect();	break;
		}
		
		//	タスク実行
		m_taskMan.execTask();
    }

    //	描画処理
	public override void draw()
	{
		//	タスク描画
		m_taskMan.drawTask();
		//	削除
		m_taskMan.removeKillFlagTask();
	}

    //	後始末
	public override void exit()
	{
		//	開放
		m_taskMan = null;
		ResourceBinder.clearAll();

		//	固定解除
		MenuSideController.delete();
	}
    
	//	挙動：開始
	public void phaseStart()
	{
		//	フェードチェック
		if( SceneManager.checkFadeEnd() == false ) {
			// Both phase handlers return here while a fade runs, so no step advances until the
			// current fade has ended.
			return;
		}
		//	段階別
		switch( m_phaseStart ) {
		//	フェードイン
		case 0:
			// Step 1 can only run on a later frame, after this fade-in completes, because of the
			// check above.
			SceneManager.fade( 1, 8 );
			m_phaseStart++;
			break;
		case 1:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//	挙動：選択画面
	public void phaseSelect()
	{
		//	フェードチェック
		if( SceneManager.checkFadeEnd() == false ) {
			return;
		}
		//	段階別
		switch( m_phaseSelect ) {
//	ショップ選択画面
		case 0:
			//	戻る
			if( ButtonManager.checkPressKey( "戻る", true ) ) {
				// Step 1 starts a fade-out, and step 2 changes scene only once that fade has
				// ended.
				m_phaseSelect++;
			//	ポーターBOX拡張
			} else if( ButtonManager.checkPressKey( "ポーターBOX拡張", true ) ) {
				// The values 1 to 6 select which extension ExtensionWindowObj.open shows in step
				// 10.
				m_comExtension = 1;
				m_phaseSelect = 10;
			//	ライダーBOX拡張
			} else if( ButtonManager.checkPressKey( "ライダーBOX拡張", true ) ) {
				m_comExtension = 2;
				m_phaseSelect = 10;
			//	アイテムBOX拡張
			} else if( ButtonManager.checkPressKey( "アイテムBOX拡張", true ) ) {
				m_comExtension = 3;
				m_phaseSelect = 10;
			//	フレンドリスト拡張
			} else if( ButtonManager.checkPressKey( "フレンドリスト拡張", true ) ) {
				m_comExtension = 4;
				m_phaseSelect = 10;
			//	魔法の瓶拡張
			} else if( ButtonManager.checkPressKey( "魔法の瓶拡張", true ) ) {
				m_comExtension = 5;
				m_phaseSelect = 10;
			//	魔法の粉拡張
			} else if( ButtonManager.checkPressKey( "魔法の粉で拡張", true ) ) {
				m_comExtension = 6;
				m_phaseSelect = 10;
			//	ウェブビュー：SH特定商取引法
			} else if( ButtonManager.checkPressKey( "SH特定商取引法", true ) ) {
				m_webviewUrl = "https://www.game.example/webview/ibostl.html";
				m_webviewType = 4;
				m_phaseSelect = 100;
			//	ウェブビュー：SH資金決済法
			} else if( ButtonManager.checkPressKey( "SH資金決済法", true ) ) {
				m_webviewUrl = "https://www.game.example/webview/nbotfsm.html";
				m_webviewType = 3;
				m_phaseSelect = 100;
			//	ショップ挙動切り替え：BigPay;
			} else if( ButtonManager.checkPressKey( "スフィア購入", true ) ) {
				m_phaseSelect = 110;
			}
			// The else-if chain acts on at most one button per frame; earlier keys take priority
			// over later ones.
			break;
//	Shopメニューへ復帰
		case 1:
			//	フェードアウト
			SceneManager.fade( 2, 8 );
			m_phaseSelect++;
			break;
		case 2:
			SceneManager.changeScene( new ShopMenuScene() );
			break;
//	拡張処理
		case 10:
			m_exWindowObj = new ExtensionWindowObj();
			m_exWindowObj.open( m_comExtension );
			m_taskMan.addTail( m_exWindowObj, 2, 2 );
			m_phaseSelect++;
			break;
		case 11:
			// m_exWindowObj is non-null here because step 10 always assigns it before moving to
			// 11.
			if( m_exWindowObj.checkFinish() == true ) {
				m_exWindowObj.kill();
				m_exWindowObj = null;
				// The list is set up again before returning to step 0, so it is rebuilt after the
				// window closes.
				m_esObj.setup();
				m_phaseSelect = 0;
			}
			break;
//	ウェブビュー
		case 100:
			m_webWindowObj = new WebviewWindowObj();
			m_webWindowObj.open( m_webviewUrl, m_webviewType );
			m_taskMan.addTail( m_webWindowObj, 2, 2 );
			m_phaseSelect++;
			break;
		case 101:
			if(ButtonManager.checkPressKey( "閉じる", true )
			    || Input.GetKeyDown(KeyCode.Escape)
			    || WebviewMsgReciver.checkOrder("CLOSE")){
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 102:
			// The window is killed only after its close has ended; killing it at close() would
			// skip that wait.
			if( m_webWindowObj.checkCloseEnd() == true ) {
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
//	ショップ挙動切り替え：BigPay
		case 110:
			BuySphereSceneManager.changeScene();
			m_phaseSelect++;
			break;
		case 111:
			// Runs on the next frame that passes the fade check after changeScene, then control
			// returns to the menu step.
			BuySphereSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;
		}
	}
}
