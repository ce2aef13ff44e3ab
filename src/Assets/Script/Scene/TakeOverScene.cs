/*
 * Shows the account transfer screen. It fetches the current transfer code and its expiry from
 * getTransCode.php into the static m_takeOverCode and m_issueTime, then lets the user issue a new
 * code, mail their account details, copy their IDs to the clipboard or go back to OtherMenuScene.
 * Each frame, exec runs the step for m_phase before the TaskManager. START hands off to
 * COM_GET_CODE, which returns to START to build the screen and fade in; SELECT then handles input
 * through m_phaseSelect sub-steps. If the expiry time passes while the screen is open, a notice is
 * shown and the scene is replaced by a new TakeOverScene, which fetches again.
 */
using UnityEngine;

/// <summary>
/// 引き継ぎシーン.
/// </summary>
public class TakeOverScene : GameSceneBase {
	private TaskManager m_taskMan;
	
	public enum PHASE {
		START = 0,
		SELECT = 1,
		COM_GET_CODE = 2,
		MAX,
	}
	private PHASE m_phase;
	private int m_phaseStart;
	private int m_phaseSelect;
	private int m_phaseComGetCode;
	
	private TakeOverObj m_toObj;
	private TakeOverWindowObj m_toWindowObj;
	private ClipboardWindowObj m_cbwindowObj;

	private FontObj m_takeOverLimitObj;
	
	private StWWW m_stWWW;
	/// <summary>
	/// Static, so the last fetched code and expiry stay readable by the mail text and by a new
	/// instance; 0 means no code or no expiry.
	/// </summary>
	public static long m_takeOverCode = 0L;
	public static long m_issueTime = 0L;
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void init() {
		SceneManager.setFade(0f, 0f, 0f, 1f);
		
		// ボタンマネージャ初期化
		ButtonManager.init();
		
		// スクロールマネージャ初期化
		ScrollManager.init();
		
		// タスク作成
		m_taskMan = new TaskManager(6, 6);
		
		// 背景.
		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0f, 0f, 50f);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);
		
		// トップバー
		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle(69);
		m_taskMan.addTail(topBarObj, 2, 2);
	}

	/// <summary>
	/// Exec this instance.
	/// </summary>
	public override void exec() {
		// ゲームメインのシーンから呼ばれる１フレームに１回呼び出される処理
		// 直交投影開始
		GameMain.ortho();
		
		switch(m_phase) {
		case PHASE.START:			phaseStart();		break;
		case PHASE.SELECT:			phaseSelect();		break;
		case PHASE.COM_GET_CODE:	phaseComGetCode();	break;
		}
		
		// 規定タスク実行
		m_taskMan.execTask();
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
		
		ResourceBinder.clearAll();
		
		// サイドメニュー削除
		MenuSideController.delete();
	}

	/// <summary>
	/// Always removes the current expiry label first, then recreates it only when show is true and
	/// m_issueTime is non-zero, with the time formatted by UserInfo.convertUtcUnixToJstStr.
	/// </summary>
	public void takeOverLimit(bool show) {

		if(m_takeOverLimitObj != null) {
			m_takeOverLimitObj.kill();
			m_takeOverLimitObj = null;
		}

		if(!show) return;
		if(m_issueTime == 0) return;

		string str = UserInfo.convertUtcUnixToJstStr(m_issueTime);

		m_takeOverLimitObj = new FontObj();
		m_takeOverLimitObj.setTransTopXYZ(-464f, -76f, 0f);
		m_takeOverLimitObj.setPlacement(FontObj.PLACE.LEFT);
		m_takeOverLimitObj.setSize(22);
		m_takeOverLimitObj.setColor(1f, 1f, 0f, 1f);
		m_takeOverLimitObj.text("引継コード有効期限 : "+str);
		m_taskMan.addTail(m_takeOverLimitObj, 2, 2);
	}

	/// <summary>
	/// Step 0 starts the code request and sets m_phaseStart to 1. When the request phase returns to
	/// START, step 1 builds the code panel and expiry label, step 2 adds the side menu and fades
	/// in, and step 3 enters SELECT. Each step waits for any running fade to end.
	/// </summary>
	public void phaseStart() {
		if(!SceneManager.checkFadeEnd()) return;
		
		switch(m_phaseStart) {
		case 0:
			m_phase = PHASE.COM_GET_CODE;
			m_phaseStart += 1;
			break;
		case 1:
			m_toObj = new TakeOverObj();
			m_toObj.setTransTopXYZ(0f, -1368f+1000f, 0f);
			m_toObj.setup();
			m_taskMan.addTail(m_toObj, 1, 1);
			takeOverLimit(true);
			
			m_phaseStart += 1;
			break;
		case 2:
			// サイドメニュー作成
			MenuSideController.create(null);
			
			SceneManager.fade(1, 8);
			m_phaseStart += 1;
			break;
		case 3:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect() {
		if(!SceneManager.checkFadeEnd()) return;
		
		switch(m_phaseSelect) {
		case 0:
			if(ButtonManager.checkPressKey("戻る", true)) {
				m_phaseSelect += 1;

			} else if(ButtonManager.checkPressKey("引継コード発行", true)) {
				m_phaseSelect = 10;

			} else if(ButtonManager.checkPressKey("メール送信", true)) {
				m_phaseSelect = 20;
				
			}

			// A non-null m_returnStr overrides any button chosen above: "1" copies OPEN_ID and "2"
			// copies CLOSE_ID into a quick clipboard window placed at the touch hold position. Any
			// other value ends this frame's step without the expiry check.
			if(m_toObj.m_returnStr != null) {
				string copyStr = null;
				if(m_toObj.m_returnStr == "1") {
					copyStr = UserInfo.OPEN_ID;
				} else if(m_toObj.m_returnStr == "2") {
					copyStr = UserInfo.CLOSE_ID;
				} else {
					break;
				}
				m_cbwindowObj = new ClipboardWindowObj();
				m_cbwindowObj.open(ClipboardWindowObj.TYPE.QUICK, copyStr);
				m_cbwindowObj.setTransXYZ(StTouch.getHoldPos().x, StTouch.getHoldPos().y, 0f);
				m_taskMan.addTail(m_cbwindowObj, 2, 2);
				
				m_phaseSelect = 30;

			} else if(m_issueTime < UserInfo.getUnixUtcTimeNowCS() && m_issueTime != 0
				&& !MenuSideController.isActive()) {

				// Reached when no copy request is pending, the stored expiry is non-zero and
				// earlier than getUnixUtcTimeNowCS, and the side menu is closed. The label is
				// removed, and steps 50 to 53 show a notice and reload the scene.
				takeOverLimit(false);
				m_phaseSelect = 50;
			}
			break;
		
		case 1:
			SceneManager.fade(2, 8);
			m_phaseSelect += 1;
			break;
			
		case 2:
			SceneManager.changeScene(new OtherMenuScene());
			break;
		
		case 10:
			m_toWindowObj = new TakeOverWindowObj();
			m_toWindowObj.open();
			m_taskMan.addTail(m_toWindowObj, 2, 2);
			m_phaseSelect += 1;
			break;
		
		case 11:
			if(m_toWindowObj.checkWindowOpen()) {
				// The code on the panel is reset only once the issue window reports open; step 12
				// waits for the window to finish.
				m_toObj.resetCode();
				m_phaseSelect += 1;
			}
			break;
			
		case 12:
			if(m_toWindowObj.checkFinish()) {
				m_toWindowObj.kill();
				m_toWindowObj = null;
				// Redraws the expiry label from the current m_issueTime after the issue window
				// closes.
				takeOverLimit(true);

				m_phaseSelect = 0;
			}
			break;
		
		case 20:
			// Builds a mail with the user name, the code or a not-issued text, and both IDs; the
			// expiry sentence is added only when a code exists.
			string to = string.Empty;
			string subject = "【バディランナー】ユーザー情報について";
			
			string body = string.Empty;
			body += "「バディランナー」よりお知らせです。\nあなたのユーザー情報は以下の通りです。";
			body += "\n" + "\n";
			body += "ユーザー名 : " + UserInfo.NAME + "\n";
			body += "引継コード : ";
			body += TakeOverScene.m_takeOverCode != 0 ? TakeOverScene.m_takeOverCode.ToString() : "発行されていません";
			body += "\n" + "ユーザーID : " + UserInfo.OPEN_ID;
			body += "\n" + "サポートID : " + UserInfo.CLOSE_ID;
			body += "\n" + "\n";
			body += "これらのユーザー情報は、ログインやお問い合わせなどで必要な情報です。";
			body += "\n" + "絶対に忘れたり、他人に教えたりしないようにお願い致します。";

			if(TakeOverScene.m_takeOverCode != 0) {
				body += "\n" + "\n";
				body += "引継コードの有効期限は、" + UserInfo.convertUtcUnixToJstStr(TakeOverScene.m_issueTime) + "までです。";
				body += "\n" + "有効期限の過ぎた引継コード、または最新でない引継コードは無効となり、ログインできないのでご注意ください。";
			}

			// Opens a mailto link with an empty recipient and returns to step 0 in the same frame.
			Application.OpenURL("mailto:" + to + "?subject=" + subject + "&body=" + body);
			
			m_phaseSelect = 0;
			break;
		
		case 30:
			// The copy window stays open while the main buttons still work; it is removed only
			// when it reports finished.
			if(m_cbwindowObj.checkFinish()) {
				m_cbwindowObj.kill();
				m_cbwindowObj = null;
				
				m_phaseSelect = 0;
				
			} else if(ButtonManager.checkPressKey("戻る", true)) {
				m_phaseSelect = 1;
				
			} else if(ButtonManager.checkPressKey("引継コード発行", true)) {
				m_phaseSelect = 10;
				
			} else if(ButtonManager.checkPressKey("メール送信", true)) {
				m_phaseSelect = 20;
				
			}
			break;

		case 50:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "引継コードの期限が切れました。\n更新します。");
			m_phaseSelect += 1;
			break;
		case 51:
			if(CommonWindowController.checkOpen()) {
				m_phaseSelect += 1;
			}
			break;
		case 52:
			if(ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				m_phaseSelect += 1;
			}
			break;
		case 53:
			if(CommonWindowController.checkClose()) {
				// A fresh instance starts again from the code request, so the expired code is
				// replaced by whatever the server now returns.
				SceneManager.changeScene(new TakeOverScene());
			}
			break;
		}
	}

	/// <summary>
	/// Step 0 queues the getTransCode.php request. Step 1 waits for COMPLETE, and step 2 resets the
	/// counter and returns to START. Steps 100 and 101 show the server error and retry.
	/// </summary>
	public void phaseComGetCode() {

		switch(m_phaseComGetCode) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getTransCode.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGetCode+=1;
			break;
		case 1:
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {

				JSONObject json = m_stWWW.m_json;

				int iSts = m_stWWW.m_jsonSts;
				// A non-zero JSON status skips parsing and shows m_stWWW.m_error in an OK window.
				if(iSts != 0) {
					m_phaseComGetCode = 100;
					break;
				}

				if(json.GetField("transcode") != null) {
					m_takeOverCode = (long)json.GetField("transcode").n;
				} else {
					m_takeOverCode = 0;
				}
				if(json.GetField("expire") != null) {
					m_issueTime = (long)json.GetField("expire").n;
				} else {
					m_issueTime = 0;
				}

				// An expiry already in the past is stored as 0, so no label is shown and
				// phaseSelect never runs the expiry check.
				if(m_issueTime < UserInfo.getUnixUtcTimeNow()) {
					m_issueTime = 0;
				}
				
				m_phaseComGetCode+=1;
			}
			break;
		case 2:
			m_phaseComGetCode = 0;
			m_phase = PHASE.START;
			break;

		case 100:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error);
			m_phaseComGetCode+=1;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				
				m_phaseComGetCode = 0;
				m_phase = PHASE.START;
				// Resetting m_phaseStart to 0 makes phaseStart step 0 send the request again, so
				// errors repeat the fetch until it succeeds.
				m_phaseStart = 0;
			}
			break;
		}
	}
}
