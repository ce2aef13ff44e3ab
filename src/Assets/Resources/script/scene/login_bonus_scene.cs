/*
 * Runs the login-bonus scene as a per-frame state machine: exec dispatches on m_phase to one phase
 * method, then runs the task manager, and draw renders the tasks. phaseStart drives the sequence.
 * It fades in, shows any pending login bonuses, fetches user data, telop data and campaign data
 * from the server, fades out, and returns to the previous scene. Each phase method advances its
 * own step counter and hands control back by setting m_phase. The resource-check and download
 * phases compare the server's resource list with the cached package files and download the missing
 * ones one at a time. The communication phases share one StWWW field, so each request finishes
 * before the next is created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//============================================================
//
// ログインボーナスシーン
//
//============================================================
public class LoginBonusScene : GameSceneBase {

    //------------------------------
	// 定数

	enum DRAW_ORDER {
		
		/// <summary>
		/// Draw layers for TaskManager; MAX is 3 here and sizes the layer table in init, so any new
		/// layer must be declared before MAX.
		/// </summary>
		BG = 0,
		OBJ = 1,
        WINDOW = 2,
		MAX,
	};

	enum EXEC_ORDER {
		
		/// <summary>
		/// Execution slots mirroring DRAW_ORDER; MAX likewise gives the slot count passed to the
		/// TaskManager constructor.
		/// </summary>
		BG = 0,
		OBJ = 1,
		WINDOW = 2,
        MAX,
	};

    public enum PHASE {

        /// <summary>
        /// m_phase has no initializer, so it starts at START (0); every phase below except
        /// COM_CHECKRESOURCE hands control back to START, and COM_CHECKRESOURCE hands it to
        /// COM_DOWNLOAD.
        /// </summary>
        START = 0,              // 制御開始

        LOGIN_BONUS,            // ログインボーナス

        LOAD_RESOURCE,          // リソースロード

		COM_USERDATA,           // 通信：ユーザデータ取得
		COM_GETTELOP,           // 通信：テロップ情報取得
        COM_GETCAMPAIGN,        // 通信：キャンペーン情報取得
		COM_CHECKRESOURCE,      // 通信：リソースチェック通信
		COM_DOWNLOAD,           // 通信：ダウンロード

		MAX,
    }


	//------------------------------
	// 変数

	// タスクマネージャー
    TaskManager m_taskMan;

    /// <summary>
    /// Each phase method owns one step counter below; m_phaseStart is never reset, so after a
    /// sub-phase sets m_phase back to START, phaseStart resumes at its next step.
    /// </summary>
    PHASE m_phase;
	int m_phaseStart;
	int m_phaseSelect;
    int m_phaseLoginBonus;
    int m_phaseLoadResource;
	int m_phaseComGetUserData;
	int m_phaseComGetTelop;
	int m_phaseComGetCampaign;
	int m_phaseComCheckResource;
	int m_phaseComDownload;

    /// <summary>
    /// Set in the last step of phaseStart; from then on exec calls SceneManager.returnScene after
    /// running the tasks of each frame.
    /// </summary>
    bool m_returnSceneFlag;

    /// <summary>
    /// m_resData holds resources with type below 100 and is consumed front to back by the download
    /// steps; m_resAssetBundleData gets type 100 and above; m_resID collects the ids that still
    /// need downloading so phaseLoadResource can register them.
    /// </summary>
    List<DLResourceData> m_resData;
    List<DLResourceData> m_resAssetBundleData;
    List<int> m_resID;

	// ログインボーナスオブジェクト
	LoginBonusObj m_loginBonusObj;
	/// <summary>
	/// Opened after the first tap in phaseLoginBonus and killed together with m_loginBonusObj.
	/// </summary>
	LoginBonusItemWindowObj m_loginBonusItemWindowObj;

	// ダウンロードウィンドウオブジェクト
	DownloadWindowObj m_dlWindowObj;

	// WWWスレッド
	StWWW m_stWWW;


    //------------------------------
    // コンストラクタ

	public LoginBonusScene () {
	}


    //------------------------------
    // メソッド


    // 初期化
    public override void init () {
		// フェード初期設定
		SceneManager.setFade( 0.0f, 0.0f, 0.0f, 1.0f );

		// リソースグループの設定
		ResourceBinder.setResourceGroup( "LoginBonusScene" );

		// タスクマネージャー
		m_taskMan = new TaskManager( (int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX );


		// ゲーム画面の背景テクスチャ
		TexObj bgObj = new TexObj();
		// The full-screen background sits at z 50 in the BG layer, so the login-bonus objects and
		// the download window are drawn in later layers.
		bgObj.load( "Graphics/bg_menu/tex/login_bg.png" );
		bgObj.setTransXYZ( 0.0f, 0.0f, 50.0f );
		bgObj.setCentering( true );
		m_taskMan.addTail( bgObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG );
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

			// ログインボーナス
        case PHASE.LOGIN_BONUS:
            phaseLoginBonus();
            break;

			// リソースロード
        case PHASE.LOAD_RESOURCE:
            phaseLoadResource();
            break;

			// 通信：ユーザデータ取得
		case PHASE.COM_USERDATA:
			phaseComUserData();
			break;

			// 通信：テロップ情報取得
		case PHASE.COM_GETTELOP:
			phaseComGetTerop();
			break;

			// 通信：キャンペーン情報取得
		case PHASE.COM_GETCAMPAIGN:
			phaseComGetCampaign();
			break;

			// 通信：リソースチェック通信
		case PHASE.COM_CHECKRESOURCE:
			phaseComCheckResource();
			break;

			// 通信：DLチェック
		case PHASE.COM_DOWNLOAD:
			phaseComDownload();
			break;
		}

        m_taskMan.execTask();

		if(m_returnSceneFlag){
			SceneManager.returnScene();
		}

    }


	// 描画
    public override void draw () {
		// Tasks marked with kill() in the phase methods are removed here, after they have been
		// drawn for the frame.
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
    }


	// 終了通知
	public override void exit () {
		// タスクマネージャー解放
		m_taskMan = null;

        // 未使用詳細シーンに破棄フラグ設定
        DetailSceneManager.resetNoUseFlag();

		// リソースグループの削除
		ResourceBinder.deleteResourceGroup( "LoginBonusScene" );

		// リソースキャッシュの解放
		ResourceBinder.clearCache();
    }



	// 制御開始
	public void phaseStart(){
		// フェードが終了していない場合は抜ける
		if( !SceneManager.checkFadeEnd() ){
			// Every step waits for the current fade. The fade-in from step 0 must therefore finish
			// before the login bonus appears, and the fade-out from step 5 must finish before the
			// return flag is set.
			return;
		}


		switch(m_phaseStart){
			// ++++++++++++++++++++
			// 初期フェードイン開始
		case 0:
			SceneManager.fade( SceneManager.FADE_TYPE.IN, SceneManager.FADE_MODE.BLACK8 );
			m_phaseStart++;
			break;


			// ++++++++++++++++++++
			// ログインボーナス
		case 1:
			// The counter is advanced before control is handed over, so when phaseLoginBonus sets
			// m_phase back to START, the sequence continues at step 2.
			m_phase = PHASE.LOGIN_BONUS;
			m_phaseStart++;
			break;

			// ++++++++++++++++++++
			// 通信チェック
		case 2:
			m_phase = PHASE.COM_USERDATA;
			m_phaseStart++;
			break;


			// ++++++++++++++++++++
			// テロップ情報通信
		case 3:
			m_phase = PHASE.COM_GETTELOP;
			m_phaseStart++;
			break;

			// ++++++++++++++++++++
			// キャンペーン情報通信
        case 4:
			m_phase = PHASE.COM_GETCAMPAIGN;
			m_phaseStart++;
			break;

			// ++++++++++++++++++++
			// フェードアウト開始
        case 5:
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, SceneManager.FADE_MODE.BLACK8 );
			m_phaseStart++;
            break;

			// ++++++++++++++++++++
			// 元のシーンへ戻る
        case 6:
			// The counter stays at 6, so the flag is set again on every later frame until the
			// scene is left.
			m_returnSceneFlag = true;
			break;
 		}
	}


	// ログインボーナス
    public void phaseLoginBonus(){
        switch (m_phaseLoginBonus) {
        case 0:
			// With no pending bonus this goes straight back to START; otherwise the side menu is
			// removed before the bonus window is built.
			if(LoginDataManager.getBonusCount() > 0){
                // サイドメニューを削除
                MenuSideController.delete();
                m_phaseLoginBonus++;
            }else{
                m_phase = PHASE.START;
            }
            break;

        case 1:
			// ウィンドウ生成
            m_loginBonusObj = new LoginBonusObj();
            // Both windows are set up from the same list head, which is removed only in step 5.
            m_loginBonusObj.setup( LoginDataManager.getListTop() );
            m_taskMan.addTail(m_loginBonusObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
            StSound.playSe(10);
            m_phaseLoginBonus++;
            break;

        case 2:
            // タップ待ち
            if (StTouch.getTrigger(-1))
            {
                m_phaseLoginBonus++;
                StSound.playSe(3);
            }
            break;


        case 3:
            // アイテムウィンドウオープン
            m_loginBonusItemWindowObj = new LoginBonusItemWindowObj();
            m_loginBonusItemWindowObj.setup(LoginDataManager.getListTop());
            m_taskMan.addTail(m_loginBonusItemWindowObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
            m_phaseLoginBonus++;
            break;


        case 4:
            // タップ待ち
            if (StTouch.getTrigger(-1))
            {
                m_phaseLoginBonus++;
                StSound.playSe(3);
            }
            break;


        case 5:
            // ウィンドウクローズ
            m_loginBonusObj.kill();
            m_loginBonusObj = null;

            m_loginBonusItemWindowObj.kill();
            m_loginBonusItemWindowObj = null;

			// Dropping the shown entry and resetting the counter to 0 makes step 0 check
			// getBonusCount again, so bonuses are shown one at a time until it reports zero.
			LoginDataManager.removeListTop();

            m_phaseLoginBonus = 0;
            break;

        }
    }

    // リソースロード
    public void phaseLoadResource()
	{
        switch (m_phaseLoadResource)
        {
            case 0:
                // m_resID is filled in step 1 of phaseComDownload with the ids of packages that
                // were not yet cached; each one is registered as a package through
                // FilePackerManager.
                for (int i = 0; i < m_resID.Count; i++)
                {
                    DebugLog.Log(m_resID[i]);
                    FilePackerManager.addPack(PATH_PACKAGE.RESOURCE(m_resID[i]));
                }
                m_phaseLoadResource++;
                break;

            case 1:
                m_phase = PHASE.START;
                break;

        }
    }

	// 通信：ユーザデータ取得
	public void phaseComUserData(){
		switch(m_phaseComGetUserData){
			// ++++++++++++++++++++
			// 通信のリクエスト
		case 0:
			// A new request replaces m_stWWW. This phase polls it every frame until COMPLETE
			// before returning to START, so only one request is held at a time.
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl( "getUserData.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComGetUserData++;
			break;


			// ++++++++++++++++++++
			// 通信の完了待ち
		case 1:
			// 完了してるかどうか
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				// リスポンス取得
				JSONObject json = m_stWWW.m_json;

				// ステータス取得
				int sts = m_stWWW.m_jsonSts;


				// ・・・・・・・・・・
				if( sts == 0 ){
					// ユーザーデータ関連を作成
                    UserInfo.createData( m_stWWW.m_json );

                    OrganaizationManager.create( m_stWWW.m_json);



					// 次のフェーズへ
					m_phaseComGetUserData++;

				}else{
					// A nonzero status skips creating the user data but still ends at START, so
					// the scene carries on with whatever data it already had.
					m_phaseComGetUserData = 2;
				}
			}
			break;


			// ++++++++++++++++++++
			// 終了
		case 2:
			m_phase = PHASE.START;
			break;
		}
	}


	// 通信：テロップ情報取得
	public void phaseComGetTerop(){
		switch(m_phaseComGetTelop){
			// ++++++++++++++++++++
			// 通信のリクエスト
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl( "getTelop.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComGetTelop++;
			break;


			// ++++++++++++++++++++
			// 通信の完了待ち
		case 1:
			// 完了してるかどうか
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				// ステータス取得
				int sts = m_stWWW.m_jsonSts;

				// On status 0 TelopManager is initialised before create receives the response; any
				// other status goes straight to the end step without touching telop data.
				if( sts == 0 ){
					// テロップ情報の初期化
					TelopManager.init();

					// テロップ情報を更新
					TelopManager.create( m_stWWW.m_json );

					// 次のフェーズへ
					m_phaseComGetTelop++;

				}else{
					m_phaseComGetTelop = 2;
				}
			}
			break;


			// ++++++++++++++++++++
			// 終了
		case 2:
			m_phase = PHASE.START;
			break;
		}
	}


    // 通信：キャンペーン情報取得
    public void phaseComGetCampaign()
    {
        switch (m_phaseComGetCampaign)
        {
            // ++++++++++++++++++++
            // 通信のリクエスト
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                m_stWWW.setApiUrl("getCampaign.php");
                StWWWManager.add(m_stWWW);
                m_phaseComGetCampaign++;
                break;

                // ++++++++++++++++++++
                // 通信の完了待ち
            case 1:
                // 完了してるかどうか
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // ステータス取得
                    int sts = m_stWWW.m_jsonSts;

                    // Only a zero status builds the campaign database from the response; otherwise
                    // the phase ends without it.
                    if (sts == 0){
                        DatabaseManager.createCampaignDB(m_stWWW.m_json);

                        // 次のフェーズへ
                        m_phaseComGetCampaign++;

                    }else{
                        m_phaseComGetCampaign = 2;
                    }
                }
                break;


                // ++++++++++++++++++++
                // 終了
            case 2:
                m_phase = PHASE.START;
                break;
        }
    }

    // 通信：リソースチェック通信
	public void phaseComCheckResource(){
		switch(m_phaseComCheckResource){
			// ++++++++++++++++++++
			// 通信のリクエスト
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addFieldPID();
			m_stWWW.addFieldAPPV();
			m_stWWW.addField( "resv", "00" );
			m_stWWW.setApiUrl( "checkResource.php" );
			StWWWManager.add( m_stWWW );
			m_phaseComCheckResource++;
			break;


			// ++++++++++++++++++++
			// 通信の完了待ち
		case 1:

            
			// 完了してるかどうか
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){

				// リスポンス取得
				JSONObject json = m_stWWW.m_json;

				// ステータス取得
				int sts = m_stWWW.m_jsonSts;


				// ・・・・・・・・・・
				if( sts == 0 ){
					// 差分ダウンロードがなければ次のフェーズへ
					m_phaseComCheckResource++;

				}else{

                    // Both lists are rebuilt from the response. ress, types, vers and crcs are
                    // parallel arrays read at the same index, while resUrl is an object keyed by
                    // the id as a string.
                    m_resData = new List<DLResourceData>();
                    m_resAssetBundleData = new List<DLResourceData>();
					DLResourceData resData = null;


                    // ++++++++++
                    //全てのリソースのバージョン
                    UserInfo.RESOURCE_DATA_VERSION = json.GetField("res_ver").str;


                    // ++++++++++
                    // ダウンロードが必要なリソースのリストを取得
                    JSONObject jBoxRess = json.GetField( "ress" );
                    JSONObject jBoxUrl  = json.GetField( "resUrl" );
                    JSONObject jBoxType = json.GetField("types");
                    JSONObject jBoxVer  = json.GetField("vers");
                    JSONObject jBoxCRC  = json.GetField("crcs");


                    for (int i = 0; i < jBoxRess.Count; i++)
                    {

                        resData = new DLResourceData();

                        resData.m_id = (int)jBoxRess[i].n;
                        resData.m_type = (int)jBoxType[i].n;
                        resData.m_ver = (int)jBoxVer[i].n;
                        resData.m_crc = (int)jBoxCRC[i].n;
                        // For example, ress[i] = 12 with types[i] = 3 takes its URL from
                        // resUrl["12"] and goes into m_resData; a type of 100 or more would put it
                        // in m_resAssetBundleData instead.
                        resData.m_url = jBoxUrl.GetField(resData.m_id.ToString()).str;

                        if (resData.m_type < 100)
                        {
                            m_resData.Add(resData);
                        }
                        else
                        {
                            m_resAssetBundleData.Add(resData);
                        }
                    }

					// 次のフェーズへ
					m_phaseComCheckResource++;
				}
			}
			break;


			// ++++++++++++++++++++
			// 終了
		case 2:

            
			// Both outcomes lead here; on status 0 no resource list is built in this pass.
			m_phase = PHASE.COM_DOWNLOAD;
			break;
		}
	}


	// 通信：DLチェック
	public void phaseComDownload(){


		switch(m_phaseComDownload){


			// ++++++++++++++++++++
			// ローカルにあるファイルで使わないリソースを削除
		case 0:

			// リソースフォルダに何かファイルがあるかどうか
			if( FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER) == false ){
                m_phaseComDownload++;
            }
            else{

				// リソースフォルダにあるファイル一覧を取得
				string[] files = FileManager.getFileListDirectryCaches(FilePackerManager.RESOURCE_FOLDER);
				bool f = false;

				for( int i = 0; i < files.Length; i ++ ){
					f = true;

                    for (int j = 0; j < m_resData.Count; j++)
                    {
						// For id 42 the pattern is Package00042.dat, a five-digit zero-padded id.
						// A cached file whose name contains it marks that entry with m_dl = 0, so
						// it is not downloaded again.
						if( files[i].Contains( string.Format( "Package{0:00000}.dat", m_resData[j].m_id ) ) ){
							f = false;

                            // このファイルをDLは必要ない
                            m_resData[j].m_dl = 0;

							break;
						}
					}
				}


                m_phaseComDownload++;
            }
            break;

            // DLが必要なリソースのみを抜き出す
        case 1:
            m_resID = new List<int>();

            if(m_resData != null){
                for (int i = 0; i < m_resData.Count; i++)
                {
                    if (m_resData[i].m_dl == 0)
                    {
                        // Decrementing i keeps the index on the element that slid into the removed
                        // slot, so no entry is skipped.
                        m_resData.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        m_resID.Add(m_resData[i].m_id);
                    }
                }
            }

            // The window is created only once, with its total set to the entries left after
            // filtering. For example, three listed resources with one already cached give a total
            // of 2.
            if(m_resData.Count > 0 && m_dlWindowObj == null){
                m_dlWindowObj = new DownloadWindowObj();
                m_dlWindowObj.setup();
                m_taskMan.addTail(m_dlWindowObj, (int)DRAW_ORDER.WINDOW, (int)EXEC_ORDER.WINDOW);

                // ダウンロードウィンドウにダウンロード総数を設定
                m_dlWindowObj.setMaxDL(m_resData.Count);
            }
            m_phaseComDownload++;
            break;

        // ダウンロード開始
		case 2:

            // This step is the head of the download loop: steps 3 to 5 handle one entry and return
            // here until the list is empty.
            if (m_resData == null || m_resData.Count == 0)
            {
                if (m_dlWindowObj != null)
                {
                    m_dlWindowObj.kill();
                    m_dlWindowObj = null;
                }

                m_phase = PHASE.START;

                // Restores the normal sleep timeout that was switched to NeverSleep while
                // downloads were running.
                Screen.sleepTimeout = SleepTimeout.SystemSetting;

            }
            else
            {

                
                // ++++++++++
                // スリープ無効
                Screen.sleepTimeout = SleepTimeout.NeverSleep;


                m_phaseComDownload++;
            }
            break;


			// ++++++++++++++++++++
			// DL開始
		case 3:
				m_stWWW = new StWWW();
				// Package downloads are raw bytes rather than JSON and get a 600-second timeout.
				m_stWWW.m_jsonDataFlag = false;
				m_stWWW.m_timeOutSecond = 600.0f;
				m_stWWW.setUrl( m_resData[0].m_url );
				StWWWManager.add( m_stWWW );

				m_phaseComDownload++;
			break;


			// ++++++++++++++++++++
			// DL完了待ち
		case 4:

			// ウィンドウのプログレス更新
			m_dlWindowObj.setProgress(m_stWWW.m_www.progress);

			// 完了してるかどうか
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
				// The resource folder is created before each save, and the bytes are written under
				// the same PATH_PACKAGE.RESOURCE path that phaseLoadResource later registers.
				FileManager.createDirectryCaches( FilePackerManager.RESOURCE_FOLDER );
				FileManager.saveByteDataCaches( PATH_PACKAGE.RESOURCE( m_resData[0].m_id ), m_stWWW.m_www.bytes );


				// 次のフェーズへ
				m_phaseComDownload++;
			}
			break;


			// ++++++++++++++++++++
			// 次に移行
		case 5:
			// Counts one finished file in the window, then drops the head entry so the next loop
			// pass downloads the following one.
			m_dlWindowObj.addNowDL(1);

			// データを削除
			m_resData.RemoveAt(0);

			// Jumps back to step 2, which either starts the next download or ends the phase once
			// the list is empty.
			m_phaseComDownload = 2;
			break;
		}
	}


}
