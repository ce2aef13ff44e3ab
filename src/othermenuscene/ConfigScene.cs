/*
 * Runs the settings screen as a frame-driven state machine. Each frame, exec dispatches on m_phase
 * to one phase method, and that method advances its own integer sub-step counter, usually after
 * waiting for the current fade to finish. The select phase turns pressed button keys of the form
 * "name,value" into changes on the working settings record. It compares the result with a snapshot
 * to decide whether to update the display. The name-change phase opens the touch keyboard and
 * replaces unusable characters, then hands off to a communication phase that sends the new name
 * and resumes the phase stored by changeComPhase. On exit, settings are saved only if they differ
 * from the copy taken in init.
 */
using System;
using UnityEngine;

/*==============================================================================================*/
/* NAME :ConfigScene                                                                         */
/* DESC :設定シーン                                                                             */
/*==============================================================================================*/
public class ConfigScene : GameSceneBase {
	/* 演出管理 */
	private TaskManager m_taskMan;
	/* フェイズ管理 */
	public enum PHASE{  
		START = 0 ,			//!< 初期化
		SELECT,				//!< 選択
		NAME_CHANGE,		//!< 名前選択
		COM_SET_NAME,		//!< 通信：名前設定

		MAX
	};
	/// <summary>
	/// Starts as START because it is never assigned before the first exec.
	/// </summary>
	private PHASE m_phase;									//!< フェイズ
	/// <summary>
	/// Written only by changeComPhase; phaseComSetName restores m_phase from it after a successful
	/// request.
	/// </summary>
	private PHASE m_phaseReturn;							//!< 通信時のリターン用
	/// <summary>
	/// Each sub-step counter is reset to 0 when its phase hands off, so re-entering a phase starts
	/// from its first step.
	/// </summary>
	private int m_phaseStart = 0;							//!< 初期化
	private int m_phaseSelect = 0;							//!< 選択
	private int m_phaseNameChange = 0;						//!< 名前選択
	private int m_phaseComSetName = 0;						//!< 名前設定
	private string m_keyStr = "";
	private string m_changeName = "";
	private string m_beforeName = "";

	public ConfigScene() {}
	/*==========================================================================================*/
	/* FUNC : init																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 開始処理																			*/
	/*==========================================================================================*/
	override public void init() {

		// フェードを使用する変数
		SceneManager.setFade( 0.0f, 0.0f, 0.0f, 1.0f );			// 最初は真っ黒から
		
		// ボタン管理初期化
		ButtonManager.init();

		// スクロール管理初期化
		ScrollManager.init();


		m_taskMan = new TaskManager(6,6);

		TexObj back = new TexObj();							//---背景
		back.load(PATH_TEX.MENU_BG(2));						//待合室
		back.setTransXYZ( 0.0f, 0.0f, 50.0f );
		back.setCentering(true);							//画像の中央を中心に拡大縮小を行う
		m_taskMan.addTail(back, 0, 0);

		// セーブデータを読み込む
		m_saveData = LocalSaveData.SAVE_DATA_CONFIG;
		// m_initSaveData decides in exit whether to save; m_preSaveData holds the last applied
		// settings, which the select phase uses to detect real changes and the previous BGM value.
		m_initSaveData = LocalSaveData.SAVE_DATA_CONFIG.Clone();
		m_preSaveData = LocalSaveData.SAVE_DATA_CONFIG.Clone();
	}
	/*==========================================================================================*/
	/* FUNC : exec																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 定常処理																			*/
	/*==========================================================================================*/
	override public void exec() {

		GameMain.ortho();			/* 平行投影モードON */

		switch( m_phase ){
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.NAME_CHANGE:
			phaseNameChange();
			break;
		case PHASE.COM_SET_NAME:
			phaseComSetName();
			break;
		}

		// Tasks run after the phase logic, so objects added by a phase this frame also execute
		// this frame.
		m_taskMan.execTask();										/* タスク実行					     */
	}
	/*==========================================================================================*/
	/* FUNC : draw																		        */
	/* ARGS : なし																				*/
	/* RET  : なし																				*/
	/* DESC : 描画処理																			*/
	/*==========================================================================================*/
	override public void draw() {
		m_taskMan.drawTask();										/* タスク全表示						 */
		// Removal comes after drawing, so objects killed by deleteObj are still drawn this frame
		// and dropped afterwards.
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
		ResourceBinder.clearAll();
		MenuSideController.delete();

		//セーブデータを保存する
		if( equalSaveData(m_initSaveData) == false ){
			// Only the four fields checked by equalSaveData count; if none changed since init,
			// nothing is written.
			LocalSaveData.save_config();			
		}
	}
/*==============================================================================================*/
/* FUNC : AI																		        	*/
/*==============================================================================================*/
	//フェイズ設定
	public void changeComPhase( PHASE phase ){
		// Called from name-change step 25 after that counter has already been advanced, so
		// returning here resumes the name change at step 26.
		m_phaseReturn = m_phase;
		m_phase = phase;
	}
	//オブジェクトを作成する
	public void createObject(){
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle( 70 );
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		//設定オブジェクト
		m_cfgObj = new ConfigObj();
		m_cfgObj.setTransTopXYZ(0.0f,-368.0f,0.0f);
		m_cfgObj.setup();
		m_taskMan.addTail( m_cfgObj, 1, 1 );

		// メニューサイドを作成する
		MenuSideController.create( null );
	}
	//オブジェクトを作成する
	public void createNameChangeObj(){
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle( 39 );
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		//設定オブジェクト
		m_nameChangeObj = new NameChangeObj();
		m_nameChangeObj.setup();
		m_taskMan.addTail( m_nameChangeObj, 1, 1 );
	}
	//オブジェクトを削除する
	public void deleteObj(){
		// Each object is killed and cleared only if present, so this works after either
		// createObject or createNameChangeObj.
		if( m_topBarObj != null ){
			m_topBarObj.kill();
			m_topBarObj = null;
		}
		if( m_cfgObj != null ){
			m_cfgObj.kill();
			m_cfgObj = null;
		}
		if( m_nameChangeObj != null ){
			m_nameChangeObj.kill();
			m_nameChangeObj = null;
		}
		// メニューサイドを削除する
		MenuSideController.delete();
	}
	//設定値が引数のセーブデータと同じかチェック
	public bool equalSaveData( BRSaveDataB save ){
		// Compares m_saveData against the given record field by field; any other fields of the
		// record are ignored.
		if( m_saveData.Config_bgm != save.Config_bgm ){
			return false;
		}
		if( m_saveData.Config_se != save.Config_se ){
			return false;
		}
		if( m_saveData.Config_gName != save.Config_gName ){
			return false;
		}
		if( m_saveData.Config_gShadow != save.Config_gShadow ){
			return false;
		}
		return true;
	}

/*==============================================================================================*/
/* FUNC : PHASE																		        	*/
/*==============================================================================================*/
	//フェイズ：始め
	public void phaseStart(){

		// Step 0 builds the screen while it is still dark, step 1 starts the fade-in, and step 2
		// runs only once that fade has ended.
		if(SceneManager.checkFadeEnd() == false)return;

		switch(m_phaseStart){
		case 0:
			createObject();
			m_phaseStart++;
			break;
		case 1:
			SceneManager.fade( 1, 8 );													/* フェードインを使用する */
			m_phaseStart++;
			break;
		case 2:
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
			// 終了ボタン
			if( ButtonManager.checkPressKey( "戻る", true ) == true ){
				m_phaseSelect++;
			}else if( ButtonManager.checkPressKey( "名前変更", true ) == true ){
				m_phaseSelect = 20;
			}else{
				for(int i=0;i<ButtonManager.m_buttonList.Count;i++){
					if(ButtonManager.m_buttonList[i].press()==true){
						m_keyStr = ButtonManager.m_buttonList[i].m_key;
						m_phaseSelect = 10;
					}
				}
			}
			break;
		case 1:
			SceneManager.fade( 2, 8 );														/* フェードアウトを使用する */
			m_phaseSelect++;
			break;
		case 2:
			SceneManager.changeScene(new OtherMenuScene());
			break;
		case 10:
			// スプリットする
			string[] strs = m_keyStr.Split(new char[] { ',' });
			if( strs.Length != 2 ){
				m_phaseSelect = 0;
				break;
			}
			m_selectBtn = strs[0];
			m_selectNum = int.Parse(strs[1]);
			m_phaseSelect++;
			break;
		case 11:
			// 保存して終了確認へ
			if(m_selectBtn == "BGM"){
				m_saveData.Config_bgm = m_selectNum;
				// BGMがナシではないのにオン状態で、前のステートがナシならＢＧＭを流す
				if( m_selectNum == 0 ){
					StSound.stopBgm(0);							//ボリュームでなく、止める
				}else if( m_preSaveData.Config_bgm == 0 ){
					StSound.playBgm(2, true);	//!< BGM ロビー
				}
			}else if(m_selectBtn == "SE"){
				m_saveData.Config_se = m_selectNum;
			}else if(m_selectBtn == "名前表示"){
				m_saveData.Config_gName = m_selectNum;
			}else if(m_selectBtn == "シャドー化"){
				m_saveData.Config_gShadow = m_selectNum;
			}
			// Choosing the value that is already applied skips the redraw and the sound.
			if( equalSaveData(m_preSaveData)==true ){
				m_phaseSelect = 0;
			}else{
				m_phaseSelect++;
			}
			break;
		case 12:
			m_cfgObj.change(m_selectBtn,m_selectNum);		//切り替え
			// The snapshot is refreshed after applying, so the next press is compared with what is
			// now shown.
			m_preSaveData = m_saveData.Clone();						//情報を記録
			//メニュー選択サウンド
			StSound.playSe(3);		/* 決定音 再生 */
			m_phaseSelect = 0;
			break;
		case 20:
			// Fades out, then destroys the config objects and switches to NAME_CHANGE, whose step
			// 0 builds its own objects and fades in.
			SceneManager.fade( 2, 8 );														/* フェードアウトを使用する */
			m_phaseSelect++;
			break;
		case 21:
			deleteObj();
			m_phaseSelect = 0;
			m_phase = PHASE.NAME_CHANGE;
			break;
		}
	}
	//フェイズ：名前選択
	public void phaseNameChange(){

		if(SceneManager.checkFadeEnd() == false)return;

		switch(m_phaseNameChange){
		case 0:
			//オブジェクト
			createNameChangeObj();
			SceneManager.fade( 1, 8 );				// フェードを使用する
			m_phaseNameChange++;
			break;
		case 1:
			//ＯＫ待ち
			if( ButtonManager.checkPressKey( "戻る", true ) == true ){
				m_phaseNameChange++;
			}else if( ButtonManager.checkPressKey( "決定", true ) == true ){
				m_phaseNameChange = 20;
			}else if( m_nameChangeObj.checkTouchName() == true ){
				m_phaseNameChange = 10;
			}
			break;
		case 2:
			SceneManager.fade( 2, 8 );				// フェードを使用する
			m_phaseNameChange++;
			break;
		case 3:
			deleteObj();
			m_phaseNameChange = 0;
			m_phase = PHASE.START;
			break;
		case 10:
			//キーボード対策
			if( Screen.orientation == ScreenOrientation.LandscapeLeft )			Screen.orientation = ScreenOrientation.LandscapeLeft;
			else if( Screen.orientation == ScreenOrientation.LandscapeRight )	Screen.orientation = ScreenOrientation.LandscapeRight;
			m_phaseNameChange++;
			break;
		case 11:
			// Opens pre-filled with the displayed name, with autocorrection and multiline both
			// off.
			m_keyBoard = TouchScreenKeyboard.Open( m_nameChangeObj.getName(), TouchScreenKeyboardType.Default, false, false );
			m_phaseNameChange++;
			break;
		case 12:
			// Polled every frame; once the keyboard is no longer active, its text replaces the
			// displayed name and control returns to waiting at step 1.
			if( m_keyBoard.active == false ){
				m_nameChangeObj.setName( m_keyBoard.text );
				m_phaseNameChange = 1;
				//キーボード対策
				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
			}
			break;
		case 20:
			//使用できない文字チェック
			m_beforeName = UserInfo.NAME;
			m_changeName = m_nameChangeObj.getName();
			string checkName = FontManager.checkFontStr( m_changeName );		//使用できない文字を？に変換
			// If checking changed the name, the user must accept the replaced version first;
			// otherwise the request is sent directly.
			if( m_changeName != checkName ){
				m_changeName = checkName;
				m_phaseNameChange++;
			}else{
				m_phaseNameChange = 25;		//次の工程へ
			}
			break;
		case 21:
			//チェンジ
			CommonWindowController.open(CommonWindowObj.TYPE.DC,"使用できない文字が含まれていました。\n次の名前で変更しますか？\n\n  変更名："+m_changeName, null);
			m_phaseNameChange++;
			break;
		case 22:
			//選択
			if( ButtonManager.checkPressKey( "基本決定", true ) == true ){
				CommonWindowController.close();
				m_phaseNameChange = 25;		//次の工程へ
			}else if( ButtonManager.checkPressKey( "基本キャンセル", true ) == true ){
				CommonWindowController.close();
				// Cancelling returns to waiting for input without sending anything.
				m_phaseNameChange = 1;
			}
			break;
		case 25:
			// Advancing the counter now means that, on success, this phase resumes at step 26 with
			// the result dialog.
			changeComPhase(PHASE.COM_SET_NAME);
			m_phaseNameChange++;
			break;
		case 26:
			CommonWindowController.open(CommonWindowObj.TYPE.OK,"ユーザー名が変更されました。\n\n   変更前："+m_beforeName +"\n   変更後："+m_changeName, null );
			m_phaseNameChange++;
			break;
		case 27:
			//選択
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ){
				CommonWindowController.close();
				m_phaseNameChange++;
			}
			break;
		case 28:
			SceneManager.fade( 2, 8 );				// フェードを使用する
			m_phaseNameChange++;
			break;
		case 29:
			// After success, returns to START, which rebuilds the config screen.
			deleteObj();
			m_phaseNameChange = 0;
			m_phase = PHASE.START;
			break;
		}
	}
	//フェイズ：通信-名前設定
	public void phaseComSetName(){
		// Unlike the other phases, this one does not wait for a fade.
		switch(m_phaseComSetName){
		case 0:
			m_stWWW = new StWWW();
			// The request carries the TUID field and the new name.
			m_stWWW.addFieldTUID();
			m_stWWW.addField( "name", m_changeName );
			m_stWWW.setApiUrl("setUserName.php");
			StWWWManager.add(m_stWWW);
			m_phaseComSetName++;
			break;
		case 1:
			// Checked every frame until the request completes; a nonzero JSON status leads to the
			// error steps.
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				int ret = m_stWWW.m_jsonSts;
				if( ret != 0 ){
					m_phaseComSetName = 100;			//エラー
					break;
				}
				// UserInfo.NAME changes only after the server reports success.
				UserInfo.NAME = m_changeName;
				m_phaseComSetName++;					//正常終了
			}
			break;
		case 2:
			m_phaseComSetName = 0;
			m_phase = m_phaseReturn;
			break;
		case 100:
			// エラー処理
			CommonWindowController.open(CommonWindowObj.TYPE.OK,m_stWWW.m_error, null);
			m_phaseComSetName++;
			break;
		case 101:
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ){	//選択
				CommonWindowController.close();
				m_phaseComSetName = 0;
				// Returns to name-change step 1 so the user can edit or retry, which skips the
				// success dialog at step 26.
				m_phaseNameChange = 1;
				m_phase = PHASE.NAME_CHANGE;
			}
			break;
		}
	}

/*==============================================================================================*/
/* MEMBER : 各変数                                                                             	*/
/*==============================================================================================*/
	/* オブジェクト管理 */
	private TopBarObj m_topBarObj;
	/// <summary>
	/// Exists only while the config screen is built.
	/// </summary>
	private ConfigObj m_cfgObj;
	/// <summary>
	/// Exists only during the name-change phase.
	/// </summary>
	private NameChangeObj m_nameChangeObj;
	private TouchScreenKeyboard m_keyBoard;
	/* セーブデータ */
	private BRSaveDataB m_saveData;
	private BRSaveDataB m_initSaveData;
	private BRSaveDataB m_preSaveData;
	private string m_selectBtn;
	/// <summary>
	/// Stays -1 until the first parsed selection.
	/// </summary>
	private int m_selectNum = -1;
	/* 通信 */
	private StWWW m_stWWW;
	

}
