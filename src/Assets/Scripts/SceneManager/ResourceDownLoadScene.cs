/*
 * Runs a loading scene that brings master data and resource packages up to date, then returns to
 * the scene it came from. init reads the check result held by ResourceDownloadSceneManager and
 * decides what must be updated. exec then dispatches each frame on m_phase to one phase method.
 * Each phase method is a small state machine driven by its own step counter. The counters are
 * never reset, so phaseStart acts as a hub: the other phases hand control back to it, and it
 * resumes at the step after the one that left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ResourceDownLoadScene : GameSceneBase {

	//============================================================
	//列挙
	//============================================================
	private enum DRAW_ORDER : int{
		/// <summary>
		/// The values are layer indices given to TaskManager, and MAX sets how many layers it
		/// allocates.
		/// </summary>
		BG,
		OBJ,
		WINDOW,
		MAX
	}
	
	private enum EXEC_ORDER : int{
		BG,
		OBJ,
		WINDOW,
		MAX
	}


	/// <summary>
	/// Selects which phase method exec calls. It starts at START because the field is left at its
	/// default.
	/// </summary>
	public enum PHASE : int{
		START,
		LOAD_RESOURCE,
		COM_GETMASTER,
		COM_DOWNLOAD,
		ERROR,
		MAX
	}


	//============================================================
	//メンバ変数
	//============================================================
	private TaskManager			m_taskMan;
	private ResourceDownLoadScene.PHASE m_phase;
	/// <summary>
	/// Step counters, one per phase. They keep their value across phase switches, so a phase
	/// re-entered later continues where it stopped.
	/// </summary>
	private int					m_phaseStart;
	private int					m_phaseLoadResource;
	private int					m_phaseComGetMaster;
	private int					m_phaseComDownload;
	private int					m_phaseError;
	
	private UpdataWindowObj		m_updataWindowObj;
	private DownloadWindowObj	m_dlWindowObj;

	private bool				m_returnSceneFlag;
	
	private bool				m_updataMasterFlag;
	private string				m_masterUrl;
	private bool				m_updataResourceFlag;
	/// <summary>
	/// Both lists are created only when the check status is 1, and they are created together.
	/// </summary>
	private List<DLResourceData>		m_resData;				//ダウンロードするリソース
	private List<DLResourceData>		m_resAssetBundleData;	//ダウンロードするアセットバンドル
	/// <summary>
	/// Filled in download step 1 with the ids still to fetch, then registered as packs in
	/// phaseLoadResource.
	/// </summary>
	private List<int>					m_resID;				//バインドするリソースID

	private StThread			m_stThread;						//マスターデータ構築用のスレッド
	private StWWW				m_stWWW;						//通信
	/// <summary>
	/// Raw master text, kept here so the worker thread can read it in funcMasterDataCreate.
	/// </summary>
	private string				m_masterStr;

	public ResourceDownLoadScene(){
	}


	//========================================
	//初期化
	//========================================
	//処理を登録
	public override void init(){


		//========================================
		//フェード時間を設定
		//========================================
		SceneManager.setFade(0,0,0,1);


		//========================================
		//リソースグループを登録
		//========================================
		ResourceBinder.setResourceGroup("ResourceDownloadScene");


		//========================================
		//メンバ変数の初期化
		//========================================
		m_taskMan = new TaskManager((int)DRAW_ORDER.MAX,(int)EXEC_ORDER.MAX);

		//========================================
		//オブジェクトの生成
		//========================================
		TexObj texObj = new TexObj();
		// The background is added on the BG layer so windows added later on the WINDOW layer draw
		// above it.
		texObj.load(PATH_TEX.MENU_BG(2));
		texObj.setTransXYZ(0,0,50);
		texObj.setCentering(true);
		m_taskMan.addTail(texObj,(int)DRAW_ORDER.BG,(int)EXEC_ORDER.BG);



		// With no check result, neither update is flagged, and the scene only fades in and out
		// before returning.
		if(ResourceDownloadSceneManager.m_checkResourceJson != null){

			JSONObject json = ResourceDownloadSceneManager.m_checkResourceJson;
			//============================================================
			//リソースステータスを取得
			//============================================================
			int resourceSts	= (int)json.GetField("sts").n;
			
			//アップデートが必要な時
			if(resourceSts == 1){

				//初期化
				m_resData = new List<DLResourceData>();
				m_resAssetBundleData = new List<DLResourceData>();
				DLResourceData dlRes = null;

				//リソースID
				JSONObject resultList = json.GetField("ress");
				//URL
				JSONObject urlList	 = json.GetField("resUrl");
				//リソースタイプ
				JSONObject typesList = json.GetField("types");
				//ver
				JSONObject verList = json.GetField("vers");
				//crc
				JSONObject crcList = json.GetField("crcs");


				//リソースリストを解析
				for(int i=0;i<resultList.Count;i++) {
					// ress, types, vers and crcs are read as parallel arrays by index, while the
					// URL is looked up by the id as a string key.
					dlRes = new DLResourceData();
					dlRes.m_id 		= (int)resultList[i].n;
					dlRes.m_type	= (int)typesList[i].n;
					dlRes.m_ver		= (int)verList[i].n;
					dlRes.m_crc		= (int)crcList[i].n;
					dlRes.m_url 	= urlList.GetField(dlRes.m_id.ToString()).str;

					//通常のリソースの場合
					if(dlRes.m_type < 100) {
						// Types below 100 are plain resources; types of 100 or more go to the
						// asset bundle list.
						m_resData.Add(dlRes);
					//アセットバンドルの場合
					} else {
						m_resAssetBundleData.Add(dlRes);
					}
				}
			}
			
			//マスターデータのバージョンを取得
			string masterVer	= json.GetField("masv").str;
			//バージョンが異なればマスターデータを更新
			if(UserInfo.MASTER_DATA_VERSION != masterVer){
				// Any difference between the versions counts, not only a newer one.
				m_updataMasterFlag = true;
			}

		}
	}
	
	//毎フレームの実行処理
	public override void exec(){
		
		//直行にセット
		GameMain.ortho();
		
		//フェーズで処理を分岐
		switch(m_phase){
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.LOAD_RESOURCE:
			phaseLoadResource();
			break;
		case PHASE.COM_GETMASTER:
			phaseComGetMaster();
			break;
		case PHASE.COM_DOWNLOAD:
			phaseComDownload();
			break;
		case PHASE.ERROR:
			phaseError();
			break;
		}
		
		//管理するタスクを実行
		m_taskMan.execTask();
		
		//終了するフラグが有効であれば
		if(m_returnSceneFlag == true){
			//指定したシーンに戻る
			SceneManager.returnScene();
			// Runs every frame while the flag stays set.
			ResourceDownloadSceneManager.restoreScene();
		}

	}

	//毎フレームの画面を描画
	public override void draw(){
		//管理するタスクを描画
		m_taskMan.drawTask();
		//削除するフラグを持っているタスクを削除
		m_taskMan.removeKillFlagTask();
	}
	
	//終了処理
	public override void exit(){
		//インスタンスを破棄
		m_taskMan 						= null;

		// Unregisters this scene's resource group and drops cached resources.
		DetailSceneManager.resetNoUseFlag();
		//リソースグループを削除
		ResourceBinder.deleteResourceGroup("ResourceDownloadScene");
		//キャッシュを開放
		ResourceBinder.clearCache();
	}

	//マスターデータを更新するかを取得
	public bool checkUpdataMasterData(){
		return m_updataMasterFlag;
	}

	//リソースデータを更新するかを取得
	public bool checkUpdataResourceData(){
		// This tests that the lists exist, not that they hold items, so a status-1 check with
		// empty lists still leads to the download phase.
		if(m_resData != null || m_resAssetBundleData != null){
			return true;
		}
		return false;
	}

	//マスターデータをメモリ上に構築
	public void funcMasterDataCreate(){
		// Runs on the worker thread, so it must not touch the Unity API directly.
		DatabaseManager.createData(m_masterStr);
		BoxManager.updataMasterData ();
	}
	


	//フェードイン終了待ち
	public void phaseStart(){

		// Nothing advances while a fade is running, so each fade step finishes before the next
		// decision.
		if(SceneManager.checkFadeEnd() == false){
			return;
		}


		// Steps 0-2 handle master data, 10-11 handle resources and 100-101 fade out and return.
		// Steps 2 and 11 are reached when another phase hands control back here.
		switch(m_phaseStart){
		case 0:
			//黒→クリアフェードを開始
			SceneManager.fade(1,8);
			m_phaseStart++;
			break;
		case 1:
			//マスタデータの更新があるかを確認
			if(checkUpdataMasterData() == true){
				m_updataWindowObj = new UpdataWindowObj();
				m_updataWindowObj.setup();
				m_taskMan.addTail(m_updataWindowObj,(int)DRAW_ORDER.WINDOW,(int)EXEC_ORDER.WINDOW);
				
				// The counter moves to 2 here, so the update window is killed when COM_GETMASTER
				// returns to START.
				m_phase = PHASE.COM_GETMASTER;
				m_phaseStart++;
			}else{
				m_phaseStart = 10;
			}
			break;
		case 2:
			//更新ウィンドウを削除
			if(m_updataWindowObj != null){
				m_updataWindowObj.kill();
				m_updataWindowObj = null;
			}
			m_phaseStart = 10;
			break;
		case 10:
			//リソースデータの更新があるかを確認
			if(checkUpdataResourceData() == true){
				m_phase = PHASE.COM_DOWNLOAD;
				m_phaseStart++;
			}else{
				m_phaseStart = 100;
			}
			break;
		case 11:
			m_phaseStart = 100;
			break;
		case 100:
			//クリア→黒フェードを開始
			SceneManager.fade(2,8);
			m_phaseStart++;
			break;
		case 101:
			//元のシーンに戻るフラグを有効
			m_returnSceneFlag = true;	
			break;
		}		
		
	}

	
	//プリロード処理
	public void phaseLoadResource(){
		// Reached only from download step 2, after m_resID has been filled in download step 1.
		switch(m_phaseLoadResource){
		case 0:
			//リソースIDを追加
			for(int i=0;i<m_resID.Count;i++){
				DebugLog.Log(m_resID[i]);
				FilePackerManager.addPack(PATH_PACKAGE.RESOURCE(m_resID[i]));
			}
			m_phaseLoadResource++;
			break;
		case 1:
			// phaseStart is at step 11 by now, so control moves straight on to the fade-out.
			m_phase = PHASE.START;
			break;
		}
	}
		
	//マスターデータを取得
	public void phaseComGetMaster(){
		switch(m_phaseComGetMaster){
		case 0:
			// The first request asks the API for the current master version and the URL of the
			// master file.
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getMasterVer.php");
			StWWWManager.add(m_stWWW);		
			m_phaseComGetMaster++;
			break;
		case 1:
			//通信が完了したか
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE){
				//通信結果を取得
				JSONObject json 		= m_stWWW.m_json;

				//取得した時の処理
				UserInfo.MASTER_DATA_VERSION= json.GetField("masv").str;
				// The stored version is updated before the master data has been built.
				m_masterUrl					= json.GetField("mas_url").str;
				m_phaseComGetMaster++;
			}
			break;
		case 2:
			m_stWWW = new StWWW();
			// Turning the JSON flag off makes the request return the body raw, so it can be read
			// as text in step 3.
			m_stWWW.m_jsonDataFlag = false;
			m_stWWW.setUrl(m_masterUrl);
			StWWWManager.add(m_stWWW);		
			m_phaseComGetMaster++;
			break;
		case 3:
			//通信が完了したか
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE){
				//通信結果を取得
				m_masterStr = m_stWWW.m_www.text;

				// The master data is built off the main thread; step 4 polls for the end each
				// frame.
				m_stThread = new StThread ();
				m_stThread.start(funcMasterDataCreate);
				m_phaseComGetMaster++;
				LCViewController.m_connecting = true;
			}
			break;	
		case 4:
			// Returning to START resumes phaseStart at step 2.
			if(m_stThread.checkFinish()){
				m_stThread = null;
				m_phase = PHASE.START;
				LCViewController.m_connecting = false;
			}
			break;	
		// Step 100 hands off to the error phase, which shows m_stWWW.m_error.
		case 100:
			m_phase = PHASE.ERROR;
			break;
		}
	}
		
	//ダウンロード処理
	public void phaseComDownload(){
		switch(m_phaseComDownload){

		case 0:

			//フォルダが存在するかを確認
			if(FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER) == true){
				
				//既に保存されているリソースはダウンロード対象から外す
				string[] filePathList 	= FileManager.getFileListDirectryCaches(FilePackerManager.RESOURCE_FOLDER);
				
				// A cached file matches when its path contains the zero-padded id; for example, id
				// 42 matches Package00042.dat. A matched entry gets m_dl set to 0.
				for(int i=0;i<filePathList.Length;i++){
					for(int j=0;j<m_resData.Count;j++){
						if(filePathList[i].Contains(string.Format("Package{0:00000}.dat",m_resData[j].m_id))){
							m_resData[j].m_dl = 0;
							break;
						}
					}					
				}
			}
			
			m_phaseComDownload++;
			break;

		case 1:
			m_resID = new List<int>();

			//ダウンロードフラグを立てていないリソースを削除
			if(m_resData != null){
				for(int i=0;i<m_resData.Count;i++){
					if(m_resData[i].m_dl == 0){
						// The index steps back after RemoveAt so the item that slides into slot i
						// is still checked.
						m_resData.RemoveAt(i);
						i--;
					}else{
						m_resID.Add(m_resData[i].m_id);
					}
				}
			}
			
			//ダウンロードウィンドウを生成
			if(m_resData.Count > 0 && m_dlWindowObj == null){
				m_dlWindowObj = new DownloadWindowObj();
				m_dlWindowObj.setup();
				m_taskMan.addTail(m_dlWindowObj,(int)DRAW_ORDER.WINDOW,(int)EXEC_ORDER.WINDOW);
				m_dlWindowObj.setMaxDL(m_resData.Count);
			}
			m_phaseComDownload++;
			break;


		case 2:

			//ダウンロードするリソースがなくなったら終了
			if(m_resData == null || m_resData.Count == 0){

				//ダウンロードウィンドウを削除
				if(m_dlWindowObj != null){
					m_dlWindowObj.kill();
					m_dlWindowObj = null;
				}

				//データファイル読み込みのフェーズへ
				m_phase = PHASE.LOAD_RESOURCE;
				// Screen sleep is restored to the system setting only after the last file is done.
				Screen.sleepTimeout = SleepTimeout.SystemSetting;

			}else{
				m_phaseComDownload++;
				// The screen is kept awake for the whole download loop.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}

			break;

		//ダウンロード実行処理
		case 3:
			//ダウンロード中表記を有効に
			LCViewController.m_progressNum = true;

			//URLを指定
			m_stWWW = new StWWW();
			// Package files are binary, so the body is kept raw, with a 600-second timeout for
			// large files.
			m_stWWW.m_jsonDataFlag = false;
			//600秒
			m_stWWW.m_timeOutSecond = 600;
			m_stWWW.setUrl(m_resData[0].m_url);
			StWWWManager.add(m_stWWW);		
			
			m_phaseComDownload++;
			break;

		case 4:
			
			//処理が完了したか
			m_dlWindowObj.setProgress(m_stWWW.m_www.progress);
			// Progress is pushed to the window each frame until the request completes.
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE){
				

				//ダウンロード中表記を削除
				LCViewController.m_progressNum = false;

				//フォルダが存在しなかったら作成
				if(FileManager.createDirectryCaches(FilePackerManager.RESOURCE_FOLDER) == false){
					m_phaseComDownload = 100;
					break;
				}
				
				//ファイルを保存
				if(FileManager.saveByteDataCaches(PATH_PACKAGE.RESOURCE(m_resData[0].m_id),m_stWWW.m_www.bytes) == false){
					// If the directory cannot be created or the save fails, the flow jumps to the
					// storage-space error at step 100.
					m_phaseComDownload = 100;
					break;
				}

				m_phaseComDownload++;
			}
			break;

		case 5:
			//WWWを破棄
			m_stWWW.dispose();
			
			//すぐに解放したい時はGC.Collect()を実行
			GC.Collect();
			
			// Each pass handles the head of the list; after RemoveAt(0) the loop goes back to step
			// 2 until the list is empty.
			m_dlWindowObj.addNowDL(1);
			
			//ダウンロードしたリソースを配列から削除
			m_resData.RemoveAt(0);
			m_phaseComDownload = 2;
			break;
		



		case 100:
			// The file that failed to save is deleted first, so a partial package is not later
			// taken for a cached one in step 0.
			FileManager.deleteFileCaches(PATH_PACKAGE.RESOURCE(m_resData[0].m_id));
			CommonWindowController.open(CommonWindowObj.TYPE.OK,"本体ストレージの空き容量が不足しています。",null);
			m_phaseComDownload++;
			break;

		case 101:
			// The message window stays up until the OK key is pressed.
			if(ButtonManager.checkPressKey("基本OK",true)){
				CommonWindowController.close();
				m_phaseComDownload++;
			}
			break;
			
		case 102:
			if(CommonWindowController.checkClose() == true){
				// A storage failure ends the application instead of returning to a scene.
				Application.Quit();
			}
			break;
		}
	}
		
	
	//エラー処理(何かのエラー表示)
	public void phaseError(){
		
		//フェード中か
		if(SceneManager.checkFadeEnd() == false){
			return;
		}
		
		// Shows the error text from the last request, then walks through open, press OK, close,
		// fade to black and a switch to TitleScene.
		switch(m_phaseError){
		case 0:
			//エラーウィンドウを開く
			CommonWindowController.open(CommonWindowObj.TYPE.OK,m_stWWW.m_error,null);
			m_phaseError++;
			break;
		case 1:
			//開いたか
			if(CommonWindowController.checkOpen()){
				m_phaseError++;
			}
			break;

		case 2:
			if(ButtonManager.checkPressKey("基本OK",true)){
				CommonWindowController.close();
				m_phaseError++;
			}
			break;

		case 3:
			//閉じたかチェック
			if(CommonWindowController.checkClose()){
				m_phaseError++;
			}
			break;
			
		case 4:
			//クリア→黒フェードを開始
			SceneManager.fade(2,8);
			m_phaseError++;
			break;
		// This switch replaces returnScene, so after an error the user does not go back to the
		// calling scene.
		case 5:
			//タイトルシーンに切り替え
			SceneManager.changeScene(new TitleScene());
			break;
		}
	}
}
