/*
 * Drives a crystal-currency shop screen as a per-frame state machine: exec runs the handler for
 * the current PHASE, then runs the task manager, and draw renders and purges tasks. Each phase
 * keeps its own step counter, so a handler advances one step per frame and waits by leaving its
 * counter unchanged. Server calls are separate phases entered through changeComPhase, which saves
 * the calling phase so the request handler can hand control back when done; on failure they
 * instead send selection to its error-window step. Start-up fetches shop and merchandise data,
 * builds the shop list object, fades in and hands over to selection, which handles browsing,
 * purchase, web pages, the detail view and the box-full notice.
 */
using System;
using UnityEngine;

/*==============================================================================================*/
/* NAME : CrystalShopScene                                                                       */
/* DESC : クリスタルショップシーン                                                               */
/*==============================================================================================*/
public class CrystalShopScene : GameSceneBase {
	//* 演出管理 */
	private TaskManager m_taskMan;
	//* フェイズ管理 */
	public enum PHASE{  
		START = 0 ,			//!< 初期化
		SELECT,				//!< 選択
		COM_GETSHOP,			//!< 通信：所持ショップ情報取得
		COM_MERCHDATA,		//!< 通信：商品リスト取得
		COM_BUYITEM,			//!< 通信：アイテム購入
		COM_BOXDATA,          //!< 通信：配送BOX情報取得

		MAX
	};
	/// <summary>
	/// The phase exec dispatches on; it begins at START because START is 0 and the field defaults
	/// to zero.
	/// </summary>
	private PHASE m_phase;									//!< フェイズ
	/// <summary>
	/// Set only by changeComPhase; each request phase copies it back into m_phase when it succeeds.
	/// </summary>
	private PHASE m_phaseReturn;							//!< 通信時のリターン用
	/// <summary>
	/// Step counters, one per phase handler; the request handlers reset theirs to 0 on every exit,
	/// so the next request starts from its first step.
	/// </summary>
	private int m_phaseStart;								//!< 初期化
	private int m_phaseSelect;								//!< 選択
	private int m_phaseListDetelte;
	private int m_phaseComGetShop;							//!< 通信
	private int m_phaseComMerchData;						//!< 通信
	private int m_phaseComBuyItem;						//!< 通信
	private int m_phaseComBoxData;                        //!< 通信


	/* オブジェクト管理 */
	private CrystalShopObj m_csObj;

	/// <summary>
	/// Item picked from the list at selection step 0; later steps read its name, item ID, price and
	/// m_marchID.
	/// </summary>
	private MerchantData m_selectData;	//!< クリスタルショップの商品データ

	/// <summary>
	/// Text shared by selection and the request phases: the purchase result or error text that the
	/// OK window at step 24 or the error window at step 30 shows.
	/// </summary>
	private string m_msg = "";
	/// <summary>
	/// Comma-separated result of an icon touch, parsed at selection step 50.
	/// </summary>
	private string m_returnStr;
	private int m_selectIconID;
	private int m_selectIconKind;
	/// <summary>
	/// String form of the selected m_marchID, sent as the mdid field by the buy request.
	/// </summary>
	private string m_receiveMerchID;	//購入情報

	/* Webview関連 */
	private WebviewWindowObj m_webWindowObj;			//!< WebViewオブジェクト
	/// <summary>
	/// Set together with m_webviewType by the legal-page buttons, just before selection step 100
	/// opens the web view.
	/// </summary>
	private string m_webviewUrl = "";						//!< WebViewのURL
	private int m_webviewType;							//!< WebViewのタイプ

	/// <summary>
	/// Box-full notice, created at selection step 120 and killed and cleared once it reports
	/// finished.
	/// </summary>
	private BoxOverWindowObj m_boxOverWindowObj;

	/* 通信 */
	private StWWW m_stWWW;

	public CrystalShopScene() {
	}
	/*==========================================================================================*/
	/* FUNC : init																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 開始処理																			*/
	/*==========================================================================================*/
	override public void init() {			
		
		// ボタン管理初期化
		ButtonManager.init();

		// スクロール管理初期化
		ScrollManager.init();

		/** タスク管理 */
		m_taskMan = new TaskManager(6,6);

		//---背景
		TexObj back = new TexObj();
		back.load(PATH_TEX.MENU_BG(2));							//待合室
		back.setTransXYZ( 0.0f, 0.0f, 0.0f );
		back.setCentering(true);								//画像の中央を中心に拡大縮小を行う
		m_taskMan.addTail(back, 0, 0);

		TopBarObj topBar = new TopBarObj();
		topBar.setup();
		topBar.pageTitle(50);
		m_taskMan.addTail( topBar, 2, 2 );

		UserParamWindowObj userParam = new UserParamWindowObj();
		userParam.setTransTopXYZ(128.0f,-42.0f,0.0f);
		userParam.setup(1);
		m_taskMan.addTail( userParam, 2, 2 );

		// メニューサイドを作成する
		MenuSideController.create( null );

		// メニューサイドの下層に入るタッチダミーを作成する
		MenuSideDummyObj menuSideDummy = null;
		menuSideDummy = new MenuSideDummyObj();
		menuSideDummy.setup();
		m_taskMan.addTail( menuSideDummy, 2, 2 );
	}
	/*==========================================================================================*/
	/* FUNC : exec																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 定常処理																			*/
	/*==========================================================================================*/
	override public void exec() {

		GameMain.ortho();			/* 平行投影モードON */

		// Exactly one phase handler runs per frame; a handler that changes m_phase takes effect
		// only on the next frame.
		switch( m_phase ){
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.COM_GETSHOP:
			phaseComGetShop();
			break;
		case PHASE.COM_MERCHDATA:
			phaseComMerchData();
			break;
		case PHASE.COM_BUYITEM:
			phaseComBuyItem();
			break;
		case PHASE.COM_BOXDATA:
			phaseComBoxData();
			break;
		}


		// Tasks run after the phase logic has had its turn for the frame.
		m_taskMan.execTask();										/* タスク実行						 */
	}
	/*==========================================================================================*/
	/* FUNC : draw																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 描画処理																			*/
	/*==========================================================================================*/
	override public void draw() {
		m_taskMan.drawTask();										/* タスク全表示						 */
		m_taskMan.removeKillFlagTask();								/* KillFlagがたっているタスクのみ削除*/
	}
	/*==========================================================================================*/
	/* FUNC : exit																		        */
	/* ARGS :なし																				*/
	/* RET  :なし																				*/
	/* DESC :終了処理																			*/
	/*==========================================================================================*/
	override public void exit() {
		/* システムリソース削除 */
		m_taskMan = null;
		// Clears bound resources and tears down the menu side created in init; the task manager is
		// dropped rather than having its tasks killed one by one.
		ResourceBinder.clearAll();
		MenuSideController.delete();
	}
/*==============================================================================================*/
/* FUNC : AI																		        	*/
/*==============================================================================================*/
	//フェイズ設定
	public void changeComPhase( PHASE phase ){
		// Remembers the caller's phase so the request handler can restore it; a caller that bumps
		// its own step counter after this call resumes at the following step when control returns.
		m_phaseReturn = m_phase;
		m_phase = phase;
	}

/*==============================================================================================*/
/* FUNC : PHASE																		        	*/
/*==============================================================================================*/
	//フェイズ：始め
	public void phaseStart(){
		// Nothing advances while a fade is running, which is also what makes step 5 wait for the
		// fade-in started at step 4.
		if(SceneManager.checkFadeEnd() == false)return;
		switch(m_phaseStart){
		case 0:
			// Steps 0 and 1 each hand off to a request phase. Example: step 0 switches to
			// COM_GETSHOP and sets the counter to 1, so once the shop request returns, START
			// resumes at step 1 and asks for the merchandise list.
			changeComPhase(PHASE.COM_GETSHOP);
			m_phaseStart++;
			break;
		case 1:
			changeComPhase(PHASE.COM_MERCHDATA);
			m_phaseStart++;
			break;
		case 2:
			// The list object is built after both request phases have returned.
			m_csObj = new CrystalShopObj();
			m_csObj.setup();
			m_taskMan.addTail(m_csObj, 1, 1 );
			m_phaseStart++;
			break;
		case 3:
			// If checkEndMerch is true, the list is rebuilt once before the fade-in; selection
			// step 0 repeats this check every frame.
			if( m_csObj.checkEndMerch() ){
				m_csObj.resetup();		//作成し直す
			}
			m_phaseStart++;
			break;
		case 4:
			SceneManager.fade( 1, 8 );				// フェードを使用する
			m_phaseStart++;
			
			break;
		case 5:
			m_phase = PHASE.SELECT;
			m_phaseStart = 0;
			break;
		}
	}
	//フェイズ：選択
	public void phaseSelect(){
		if(SceneManager.checkFadeEnd() == false)return;
		switch(m_phaseSelect){
		case 0:
			if( m_csObj.checkEndMerch() ){
				m_csObj.resetup();		//作成し直す
			}
			// 終了ボタン
			if( ButtonManager.checkPressKey( "戻る", true ) == true ){
				m_phaseSelect++;
			}else if( ButtonManager.checkPressKey( "SH特定商取引法", true ) == true ){
				// Both legal-page buttons store a URL and a web view type, then jump to step 100,
				// which opens the page.
				m_webviewUrl = "https://www.game-portal.example/webview/ibostl.html";
				m_webviewType = 4;
				m_phaseSelect = 100;
			}else if( ButtonManager.checkPressKey( "SH資金決済法", true ) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/nbotfsm.html";
				m_webviewType = 3;
				m_phaseSelect = 100;
			}else if( ButtonManager.checkPressKey( "スフィア購入", true ) == true ){
				m_phaseSelect = 110;
			}else {
				
				//タッチ判定を行う
				
				if(StTouch.getTriggerPos(0).y > DisplayPos.TOP -95.0f){
					// Touches whose trigger y is above DisplayPos.TOP - 95 are ignored, leaving a
					// 95-unit band at the top untouched; for example, with TOP at 480 any touch
					// with y over 385 is skipped.
					break;
				}else
				
				if( m_csObj.checkTrigList() == true ) {
					m_selectData = m_csObj.getSelectData();
					//メニュー選択サウンド
					StSound.playSe( 3 );				/* 決定音 再生 */
					
					m_phaseSelect = 10;
				}else if( m_csObj.checkTouchIcon() != null ){
					m_returnStr = m_csObj.checkTouchIcon();
					m_phaseSelect = 50;
				}
				
			}
			break;
		case 1:
			SceneManager.fade( 2, 8 );														/* フェードアウトを使用する */
			m_phaseSelect++;
			break;
		case 2:
			// The back button fades out at step 1 and switches to ShopMenuScene here, once the
			// fade-out has ended.
			SceneManager.changeScene(new ShopMenuScene());
			break;
		case 10:
			//購入可能かチェック
			if( m_csObj.getSelectSale() == false ){
				m_msg = m_selectData.m_name + "\nの販売は終了しました。";
				m_phaseSelect = 30;
			}else if( ShopManager.checkOverSelectData( m_selectData.m_itemID ) == true ){			//アイテム別に所持数を取得して、一番大きい数で判定する
				//購入できない
				m_phaseSelect = 120;

			}else if( m_selectData.m_price > UserInfo.CRYSTAL ){
				m_msg = "クリスタルが不足しているため\n購入できません。";
				m_phaseSelect = 30;
			}else {
				m_phaseSelect++;
			}
			break;
		case 11:
			ShopWindowController.open(ShopWindowObj.TYPE.CRYSTAL,m_selectData);
			m_phaseSelect++;
			break;		
		case 12:
			// Steps 12, 25 and 31 wait for the window's open animation before accepting buttons;
			// steps 14, 27 and 33 wait for it to close before returning to step 0.
			if( ShopWindowController.checkOpen() == true ){
				m_phaseSelect++;
			}
			break;
		case 13:
			//選択
			if( ButtonManager.checkPressKey( "閉じる", true ) == true ){
				ShopWindowController.close();
				m_phaseSelect++;
			}else if( ButtonManager.checkPressKey( "クリスタルで購入", true ) == true ){
				ShopWindowController.close();
				MenuSideController.sleep(true);//スリープON
				m_phaseSelect = 20;		//次の工程へ
			}
			break;
		case 14:
			if( ShopWindowController.checkClose() == true ){
				m_phaseSelect = 0;
			}
			break;
		case 20:
			//販売中かチェック
			if( m_csObj.getSelectSale() == false ){
				m_msg = m_selectData.m_name + "\nの販売は終了しました。";
				m_phaseSelect = 30;
			}else {
				m_msg = m_selectData.m_name + "\nを購入しました。";
				m_phaseSelect++;
			}
			break;
		case 21:
			m_receiveMerchID = ""+m_selectData.m_marchID;		//アイテム注文情報を取得
			// The counter is bumped after changeComPhase, so when COM_BUYITEM returns, selection
			// resumes at 22 to refresh the merchandise list, then at 23 for the box data, before
			// the result is shown.
			changeComPhase(PHASE.COM_BUYITEM);
			m_phaseSelect++;
			break;
		case 22:
			changeComPhase(PHASE.COM_MERCHDATA);
			m_phaseSelect++;
			break;
		case 23:
			//更新
			changeComPhase(PHASE.COM_BOXDATA);
			m_phaseSelect++;
			break;
		case 24:
			//win
			ShopWindowController.open( ShopWindowObj.TYPE.OK, m_msg );
			m_phaseSelect++;
			break;
		case 25:
			if( ShopWindowController.checkOpen() == true ){
				m_phaseSelect++;
			}
			break;
		case 26:
			//選択
			if( ButtonManager.checkPressKey( "購入OK", true ) == true ){
				ShopWindowController.close();
				m_phaseSelect++;
			}
			break;
		case 27:
			if( ShopWindowController.checkClose() == true ){
				m_phaseSelect = 0;
			}
			break;


		case 30:
			//エラー表示
			ShopWindowController.open( ShopWindowObj.TYPE.CLOSE, m_msg );
			m_phaseSelect++;
			break;
		case 31:
			if( ShopWindowController.checkOpen() == true ){
				m_phaseSelect++;
			}
			break;
		case 32:
			if( ButtonManager.checkPressKey( "閉じる", true ) == true ){
				ShopWindowController.close();
				m_phaseSelect++;
			}
			break;
		case 33:
			if( ShopWindowController.checkClose() == true ){
				m_phaseSelect = 0;
			}
			break;
		case 50:
			//アイコンタッチ：詳細シーンへ移行
			string[] strs = m_returnStr.Split(new char[]{','});
			m_selectIconID = int.Parse(strs[0]);
			m_selectIconKind = int.Parse(strs[1]);

			if( strs[2] == "TRIG" ){		//決定ならさよなら
				m_phaseSelect = 0;
				break;
			}
			m_phaseSelect++;
			break;
		case 51:
			// The detail view runs one step per frame: set the template flag, switch to the detail
			// scene, then restore this scene and go back to step 0.
			DetailSceneManager.setNoUseFlagTemplate(3);
			m_phaseSelect++;
			break;
		case 52:
			DetailSceneManager.changeDetailScene(m_selectIconID);
			m_phaseSelect++;
			break;
		case 53:
			DetailSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;

		/* Webview */
		case 100:
			m_webWindowObj = new WebviewWindowObj();
			m_webWindowObj.open(m_webviewUrl,m_webviewType);
			m_taskMan.addTail( m_webWindowObj, 2, 2 );
			m_phaseSelect++;
			break;
		case 101:
			// The web view closes on the close button, the Escape key, or a CLOSE order received
			// through WebviewMsgReciver.
			if( ButtonManager.checkPressKey("閉じる", true ) == true ||
				Input.GetKeyDown( KeyCode.Escape ) == true ||
				WebviewMsgReciver.checkOrder( "CLOSE" ) == true )
			{	
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 102:
			// The window is killed and released only after its close animation ends; then
			// selection returns to step 0.
			if( m_webWindowObj.checkCloseEnd() ) {
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;

		case 110:
			//---スフィア購入のシーンへ
			BuySphereSceneManager.changeScene();
			m_phaseSelect++;
			break;
		case 111:
			BuySphereSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;
		case 120:
			//ウィンドウ（BOX満）
			m_boxOverWindowObj = new BoxOverWindowObj();
			m_boxOverWindowObj.open(1);		//SHOP
			m_taskMan.addTail( m_boxOverWindowObj, 2, 2 );
			m_phaseSelect++;
			break;
		case 121:
			if( m_boxOverWindowObj.checkFinish() == true ) {
				m_boxOverWindowObj.kill();
				m_boxOverWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		}
	}
	//フェイズ：通信ー所持ショップ情報取得
	public void phaseComGetShop(){
		switch(m_phaseComGetShop){
		case 0:
			// Every request handler follows the same pattern: build an StWWW with the TUID field,
			// set the API script, enqueue it, then poll getState each frame until COMPLETE. An
			// m_jsonSts of 0 means success.
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("kind","1");
			m_stWWW.setApiUrl("getShop.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGetShop++;
			break;
		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				int ret = m_stWWW.m_jsonSts;
				if( ret != 0 ){
					m_phaseComGetShop = 100;			//エラー
					break;
				}
				ShopManager.createShop(m_stWWW.m_json);
				m_phaseComGetShop++;
			}
			break;
		case 2:
			m_phaseComGetShop = 0;
			m_phase = m_phaseReturn;
			break;

		case 100:
			// The server's msg text is kept. During start-up, before the list object exists,
			// control simply returns to START, which goes on to its next step; otherwise the error
			// window at selection step 30 shows the text.
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComGetShop = 0;
			if( m_csObj == null ){
				m_phase = m_phaseReturn;
				break;
			}
			m_phase = PHASE.SELECT;
			m_phaseSelect = 30;
			break;
		}
	}
	//商品リスト取得
	public void phaseComMerchData(){
		// Merchandise is requested only for the shop whose m_id equals iconType, which is 1.
		int iconType = 1;
		switch(m_phaseComMerchData){
		case 0:
			// Looks in ShopManager.m_shop for that shop with m_errer false. The early return skips
			// the fall-through to step 200; without a match, no request is sent.
			for( int i=0; i< ShopManager.m_shop.Count; i++ ){
				if( iconType == ShopManager.m_shop[i].m_id && ShopManager.m_shop[i].m_errer == false ) {
					//このデータで大丈夫　終わり
					m_phaseComMerchData++;
					return;
				}
			}
			//ダメだった
			m_phaseComMerchData = 200;		//正常終了だがエラー
			break;
		case 1:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("shopid",""+iconType);
			m_stWWW.setApiUrl("getMerch.php");
			StWWWManager.add(m_stWWW);
			m_phaseComMerchData++;
			break;
		case 2:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				JSONObject jsonObject = m_stWWW.m_json;
				int ret = m_stWWW.m_jsonSts;
				if( ret != 0 ){
					m_phaseComMerchData = 100;			//エラー
					break;
				}
				ShopManager.createMerch(m_stWWW.m_json);
				m_phaseComMerchData++;
			}
			break;
		case 3:
			m_phaseComMerchData = 0;
			m_phase = m_phaseReturn;
			break;

		//エラー
		case 100:
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComMerchData = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 30;
			break;

		case 200:
			//自動販売機なしにしておく
			ShopManager.m_merch.Clear();
			m_phaseComMerchData = 0;
			m_phase = m_phaseReturn;
			break;

		}
	}
	//アイテム購入
	public void phaseComBuyItem(){
		switch(m_phaseComBuyItem){
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("mdid",m_receiveMerchID);			//クリスタル購入のみ
			m_stWWW.setApiUrl("buyItem.php");
			StWWWManager.add(m_stWWW);
			m_phaseComBuyItem++;
			break;
		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				int ret = m_stWWW.m_jsonSts;
				if( ret != 0 ){
					// Statuses 402, 404 and 406 get fixed client texts (outside the sale period,
					// not buyable with crystals, not enough crystals); any other nonzero status
					// uses the server's msg field.
					if( ret == 402 ){
						m_msg = "販売期間外の商品です。";
					}else if( ret == 404 ){
						m_msg = "クリスタル購入できない商品です。";
					}else if( ret == 406 ){
						m_msg = "クリスタルが不足しているため、\n購入できません。";
					}else {
						m_msg = m_stWWW.m_json.GetField("msg").str;
					}
					m_phaseComBuyItem = 100;			//エラー
					break;
				}
				//OKとする
				ShopManager.createBuyItem(m_stWWW.m_json);
				m_phaseComBuyItem++;
			}
			break;
		case 2:
			m_phaseComBuyItem = 0;
			m_phase = m_phaseReturn;
			break;

		//エラー
		case 100:
			// m_msg was already set in step 1, so this step only routes to the error window.
			m_phaseComBuyItem = 0;
			m_phase = PHASE.SELECT;
			m_phaseSelect = 30;
			break;
		}
	}
	//配送BOX情報取得
	public void phaseComBoxData(){
		switch(m_phaseComBoxData){
		case 0:
			// Up to four box requests run in order, each only when its ShopManager receive flag is
			// set; a cleared flag jumps two steps to the next check. Example: with only
			// m_receiveFlagIN set, the steps go 0 to 2 to 4, the item box request runs at 4 and 5,
			// then 6 jumps to 8.
			if( ShopManager.m_receiveFlagP == false ){
				m_phaseComBoxData = 2;			//スキップ
			}else {
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getPorter.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;
			}
			break;
		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				JSONObject jsonObject = m_stWWW.m_json;
				int ret = m_stWWW.m_jsonSts;
				if( ret == 0 ){
					BoxManager.createPorter(m_stWWW.m_json);
					m_phaseComBoxData++;
				}else {
					m_phaseComBoxData = 100;			//エラー
				}
			}
			break;
		case 2:
			if( ShopManager.m_receiveFlagR == false ){
				m_phaseComBoxData = 4;			//スキップ
			}else {
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getRider.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;
			}
			break;
		case 3:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				JSONObject jsonObject2 = m_stWWW.m_json;
				int ret2 = m_stWWW.m_jsonSts;
				if( ret2 == 0 ){
					BoxManager.createRider(m_stWWW.m_json);
					m_phaseComBoxData++;
				}else {
					m_phaseComBoxData = 100;			//エラー
				}
			}
			break;
		case 4:
			if( ShopManager.m_receiveFlagIN == false ){
				m_phaseComBoxData = 6;			//スキップ
			}else {
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getItemBox.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;
			}
			break;
		case 5:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				int ret3 = m_stWWW.m_jsonSts;
				if( ret3 == 0 ){
					BoxManager.createItem(m_stWWW.m_json);
					m_phaseComBoxData++;
				}else {
					m_phaseComBoxData = 100;			//エラー
				}
			}
			break;
		case 6:
			if( ShopManager.m_receiveFlagIS == false ){
				m_phaseComBoxData = 8;			//スキップ
			}else {
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getItems.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;
			}
			break;
		case 7:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				int ret4 = m_stWWW.m_jsonSts;
				if( ret4 == 0 ){
					BoxManager.createItemSp(m_stWWW.m_json);
					m_phaseComBoxData++;
				}else {
					m_phaseComBoxData = 100;			//エラー
				}
			}
			break;
		case 8:
			// Reached only when every box request that was sent has succeeded; control returns to
			// the caller, which is selection step 24.
			m_phase = m_phaseReturn;
			m_phaseComBoxData = 0;
			break;

		case 100:
			// The first failed box request stops the remaining ones and shows the server's msg in
			// the error window.
			m_msg = m_stWWW.m_json.GetField("msg").str;
			m_phaseComBoxData = 0;
			m_phase = CrystalShopScene.PHASE.SELECT;
			m_phaseSelect = 30;
			break;

		}
	}

}
