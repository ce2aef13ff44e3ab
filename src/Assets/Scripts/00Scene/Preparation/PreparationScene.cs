//----------------------------------------
// 出発準備シーン
// チームとサポート(ゲリラはゲスト走者)を選んでレースへ
//----------------------------------------
public class PreparationScene : GameSceneBase
{
	public enum PHASE
	{
		/// <summary>
		/// START lasts one frame: exec starts the fade and moves to SELECT.
		/// </summary>
		START = 0,
		SELECT,
		MAX,
	}

	private TaskManager m_taskMan;
	private PHASE m_phase;
	private int m_phaseSelect;

	private OrganaizationObj m_orgObj;
	private PreparationRunnerWindowObj m_runnerWindowObj;
	private StWWW m_stWWW;

	public override void init()
	{
		m_sceneKey = "出発準備";
		SceneManager.setFade(0, 0, 0, 1);
		ButtonManager.init();
		ScrollManager.init();
		GameGlobal.initPreparation();
		// The guest runner is cleared on every entry, so a guest chosen on an earlier visit does
		// not carry over.
		MapData.resetGuestRunner();
		OrganaizationManager.m_mode = 1;

		m_taskMan = new TaskManager(6, 6);

		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0, 0, 50);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle(3);
		m_taskMan.addTail(topBarObj, 2, 2);

		PreparationInfoObj infoObj = new PreparationInfoObj();
		infoObj.setup();
		m_taskMan.addTail(infoObj, 1, 1);

		m_orgObj = new OrganaizationObj();
		m_orgObj.setup();
		m_taskMan.addTail(m_orgObj, 1, 1);

		// Guerrilla mode shows bonus time and a required runner count. Other modes call firstOnly
		// and add a support button instead.
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA) {
			// 報酬増加時間と走者数 (ゲスト走者を選べる)
			PreparationBonusTimeObj btObj = new PreparationBonusTimeObj();
			btObj.setTransTopXYZ(440, -72, 0);
			btObj.setup(MapData.m_dataGu.m_bonustime);
			m_taskMan.addTail(btObj, 1, 1);
			m_orgObj.setNeedRunner(MapData.m_needRunner);
			m_orgObj.setupGuerrilla();
		} else {
			m_orgObj.firstOnly();
			addButton("サポート選択", 4, 0);
		}
		// Bottom buttons sit at x -400 and 400, with the support button at 0 only outside
		// guerrilla mode.
		addButton("走者確認", 3, -400);
		addButton("出発", 1, 400);

		MenuSideController.create();
		MenuSideDummyObj msdo = new MenuSideDummyObj();
		msdo.setup();
		m_taskMan.addTail(msdo, 2, 2);
	}

	public override void exec()
	{
		GameMain.ortho();
		switch (m_phase) {
		case PHASE.START:
			SceneManager.fade(1, 8);
			m_phase = PHASE.SELECT;
			break;
		case PHASE.SELECT: phaseSelect(); break;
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
	}

	// 下段のボタン
	public void addButton(string key, int seq, float x)
	{
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/preparation.bytes");
		button.setTransBottomXYZ(x, 56, 0);
		button.changeSeq(seq);
		button.setSize(240, 80);
		// The key registered here is the string phaseSelect polls with
		// ButtonManager.checkPressKey.
		button.regist(key);
		m_taskMan.addTail(button, 1, 1);
	}

	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd()) return;

		switch (m_phaseSelect) {
		case 0:
			if (ButtonManager.checkPressKey("戻る", true)) {
				SceneManager.fade(2, 8);
				// Step 1 runs once this fade ends, because the guard at the top returns until
				// then.
				m_phaseSelect = 1;
			} else if (ButtonManager.checkPressKey("出発", true)) {
				m_phaseSelect = 10;
			} else if (ButtonManager.checkPressKey("走者確認", true)) {
				m_runnerWindowObj = new PreparationRunnerWindowObj();
				m_runnerWindowObj.setTeam(UserInfo.TEAM_USE - 1);
				m_runnerWindowObj.open();
				m_taskMan.addTail(m_runnerWindowObj, 2, 2);
				m_phaseSelect = 20;
			} else if (ButtonManager.checkPressKey("サポート選択", true) || m_orgObj.checkTouchGuestSelect()) {
				SceneManager.fade(2, 8);
				m_phaseSelect = 30;
			} else if (m_orgObj.checkTouchGuestRemove()) {
				m_orgObj.removeGuest();
				// Removing a guest clears both the team slot and MapData's guest runner.
				MapData.resetGuestRunner();
			}
			break;
		case 1:
			SceneManager.changeScene(new StageSelectScene());
			break;

		// 出発
		case 10:
			// Guerrilla mode needs m_needRunner runners and other modes need at least 1. A failure
			// shows a message and waits at step 50.
			if (!m_orgObj.checkValidNeedRunner(MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA ? MapData.m_needRunner : 1)) {
				CommonWindowController.open(CommonWindowObj.TYPE.OK, "走者が揃っていません。", null);
				m_phaseSelect = 50;
				break;
			}
			// 別のチームに入れたゲストは走らない
			if (!m_orgObj.checkGuestInTeam()) MapData.resetGuestRunner();
			// A guest runner takes precedence over the support helper. With neither, ouid is sent
			// as "0".
			FriendData helper = MapData.m_guestRunData != null ? MapData.m_guestRunData : GameGlobal.m_helperData;

			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("stid", MapData.m_stageID.ToString());
			m_stWWW.addField("mode", ((int)MapData.m_mode).ToString());
			m_stWWW.addField("team", UserInfo.TEAM_USE.ToString());
			m_stWWW.addField("ouid", helper == null ? "0" : helper.m_openID.ToString());
			m_stWWW.setApiUrl("runStart.php");
			StWWWManager.add(m_stWWW);
			m_phaseSelect++;
			break;
		case 11:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) break;
			if (m_stWWW.m_jsonSts != 0) {
				// コスト不足・プレイ回数切れなど
				CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
				// Both this and the runner check share step 50, which returns to idle on OK.
				m_phaseSelect = 50;
				break;
			}
			JSONObject json = m_stWWW.m_json;
			MapData.m_startKey = (uint)json.GetField("skey").n;
			UserInfo.STAMINA_NOW = (int)json.GetField("sta").n;
			UserInfo.SERVER_CONNECT_TIME = (long)json.GetField("servertime").n;
			UserInfo.SERVER_STAMINAMAX_TIME = (long)json.GetField("cmt").n;
			// calcLocalStamina runs after stamina and both server times have been stored from the
			// response.
			UserInfo.calcLocalStamina();
			UserInfo.SURVIVAL_PLAY_NUM_NORMAL = (int)json.GetField("randomplay").n;
			UserInfo.SURVIVAL_PLAY_NUM_ADD = (int)json.GetField("rppadd").n;
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 12:
			SceneManager.changeScene(new RunGameScene());
			break;

		// 走者確認
		case 20:
			if (ButtonManager.checkPressKey("閉じる", true)) {
				m_runnerWindowObj.close();
				// kill flags the window for removeKillFlagTask in draw, and the field is cleared
				// so the next open creates a new one.
				m_runnerWindowObj.kill();
				m_runnerWindowObj = null;
				m_phaseSelect = 0;
			}
			break;

		// サポート / ゲスト走者選択
		case 30:
			// Step 30 runs only after the fade-out ends. Step 31 then restores this scene and
			// reads the chosen friend, where null means nothing was chosen.
			SupportListSceneManager.changeSupportListScene(SupportListSceneManager.MODE.SUPPORT);
			m_phaseSelect++;
			break;
		case 31:
			SupportListSceneManager.restoreScene();
			FriendData fdata = SupportListSceneManager.m_friendData;
			if (fdata != null) {
				if (MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA) {
					m_orgObj.removeGuest();
					// In guerrilla mode the old guest is replaced in the same team and run slot
					// using the friend's dummy porter and rider. Otherwise the friend becomes the
					// support helper.
					m_orgObj.setupGuest(m_orgObj.getGuestTeam(), m_orgObj.getGuestRun(), fdata.getDummyBoxPorter(), fdata.getDummyBoxRider());
					MapData.m_guestRunNum = m_orgObj.getGuestRun();
					MapData.m_guestRunData = fdata;
				} else {
					GameGlobal.m_helperData = fdata;
				}
			}
			// The scene fades back in whether or not a friend was chosen.
			SceneManager.fade(1, 8);
			m_phaseSelect = 0;
			break;

		// メッセージ
		case 50:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				m_phaseSelect = 0;
			}
			break;
		}
	}
}
