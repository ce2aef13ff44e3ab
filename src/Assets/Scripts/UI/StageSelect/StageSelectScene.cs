/*
 * Runs the stage select screen as a two-phase machine. START requests the tournament stage data
 * once, then builds either the mode menu or one mode's stage list from StageSelectManager.m_mode,
 * and fades in. SELECT reads button presses each frame and picks a next scene. A mode switch
 * stores the new mode and rebuilds this same scene, so the static field carries the mode over. Any
 * chosen next scene leads to a fade out and then changeScene.
 */
using System.Collections.Generic;

//----------------------------------------
// ステージ選択シーン
// StageSelectManager.m_mode のモード選択 / ステージ一覧を表示する
//----------------------------------------
public class StageSelectScene : GameSceneBase
{
	public enum PHASE
	{
		START = 0,
		SELECT,
		MAX,
	}

	/// <summary>
	/// Objects go in with 0 for the background, 1 for mode content, and 2 for the top bar and side
	/// base.
	/// </summary>
	private TaskManager m_taskMan;
	private PHASE m_phase;
	/// <summary>
	/// Step counters inside each phase; both start at 0 from field defaults.
	/// </summary>
	private int m_phaseStart;
	private int m_phaseSelect;

	/// <summary>
	/// At most one of these three is created, matching m_mode; the rest stay null, which
	/// phaseSelect uses to tell the modes apart.
	/// </summary>
	private StageSelectGhostObj m_ghostObj;			// 大会
	private StageSelectSurvivalObj m_survivalObj;	// サバイバル
	private StageSelectGuerrillaObj m_guerrillaObj;	// ゲリラ
	/// <summary>
	/// Non-null means a transition is pending; once it is set, phaseSelect stops reading input.
	/// </summary>
	private GameSceneBase m_nextScene;				// 遷移先
	private StWWW m_stWWW;

	public override void init()
	{
		m_sceneKey = "ステージ選択";
		StSound.playBgm(2, true);
		SceneManager.setFade(0, 0, 0, 1);
		ButtonManager.init();
		ScrollManager.init();

		m_taskMan = new TaskManager(6, 6);

		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0, 0, 50);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle(2);
		m_taskMan.addTail(topBarObj, 2, 2);

		// The side buttons are created outside this task manager, so exit must delete them.
		MenuSideController.create();
		MenuSideDummyObj msdo = new MenuSideDummyObj();
		msdo.setup();
		m_taskMan.addTail(msdo, 2, 2);
	}

	public override void exec()
	{
		GameMain.ortho();
		switch (m_phase) {
		case PHASE.START: phaseStart(); break;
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

	// モードを切り替えてシーンを作り直す
	public void changeMode(StageSelectManager.MODE mode)
	{
		StageSelectManager.m_mode = mode;
		m_nextScene = new StageSelectScene();
	}

	// ランキング画面へ (mode 0:デイリー 1:期間)
	public bool shiftRanking(StageDataG data, int mode)
	{
		if (data == null) return false;
		RankingSceneManager.m_shifSSFlag = 1;
		RankingSceneManager.m_shifSSMode = mode;
		RankingSceneManager.m_shitSSID = data.m_id;
		m_nextScene = new RankingStageSelectScene();
		return true;
	}

	public void phaseStart()
	{
		switch (m_phaseStart) {
		case 0:
			// 大会ステージと記録の取得
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("getMAG.php");
			StWWWManager.add(m_stWWW);
			m_phaseStart++;
			break;
		case 1:
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE) break;
			if (m_stWWW.m_jsonSts == 0) DatabaseManager.createStageDataG(m_stWWW.m_json);

			switch (StageSelectManager.m_mode) {
			case StageSelectManager.MODE.GHOST:
				m_ghostObj = new StageSelectGhostObj();
				m_ghostObj.setup();
				m_taskMan.addTail(m_ghostObj, 1, 1);
				break;
			case StageSelectManager.MODE.SURVIVAL:
				m_survivalObj = new StageSelectSurvivalObj();
				m_survivalObj.setup();
				m_taskMan.addTail(m_survivalObj, 1, 1);
				break;
			case StageSelectManager.MODE.GUERRILLA:
				m_guerrillaObj = new StageSelectGuerrillaObj();
				m_guerrillaObj.setup();
				m_taskMan.addTail(m_guerrillaObj, 1, 1);
				break;
			// HOME and any other mode show the mode selection menu.
			default:
				StageModeSelectObj modeObj = new StageModeSelectObj();
				modeObj.setup();
				m_taskMan.addTail(modeObj, 1, 1);
				break;
			}
			// The fade in starts only once the content exists; phaseSelect waits for it to end
			// before reading input.
			SceneManager.fade(1, 8);
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect()
	{
		// No input is read during fades, which covers both the opening fade in and the closing
		// fade out.
		if (!SceneManager.checkFadeEnd()) return;

		switch (m_phaseSelect) {
		case 0:
			if (ButtonManager.checkPressKey("戻る", true)) {
				// Back leaves to home from the mode menu; from inside a mode it returns to the
				// mode menu.
				if (StageSelectManager.m_mode == StageSelectManager.MODE.HOME) m_nextScene = new MenuHomeScene();
				else changeMode(StageSelectManager.MODE.HOME);
			} else if (ButtonManager.checkPressKey("大会モード", true)) {
				changeMode(StageSelectManager.MODE.GHOST);
			} else if (ButtonManager.checkPressKey("メダルモード", true)) {
				// 開催中のメダルステージへ
				List<StageDataM> listM = DatabaseManager.getStageDataM();
				// The first medal stage with open <= now < close is taken: with open 100 and close
				// 200, now 150 matches and now 200 does not. long.Parse throws on a non-numeric
				// date, and if no stage is open the scene stays.
				long now = UserInfo.getUnixUtcTimeNowCS();
				for (int i = 0; i < listM.Count; i++) {
					if (long.Parse(listM[i].m_open_date) <= now && now < long.Parse(listM[i].m_close_date)) {
						MapData.setStageDataM(listM[i]);
						m_nextScene = new RunLoadScene();
						break;
					}
				}
			} else if (ButtonManager.checkPressKey("サバイバルモード", true)) {
				changeMode(StageSelectManager.MODE.SURVIVAL);
			} else if (ButtonManager.checkPressKey("ゲリラモード", true)) {
				changeMode(StageSelectManager.MODE.GUERRILLA);
			} else if (m_ghostObj != null) {
				if (m_ghostObj.checkButton()) {
					MapData.setStageDataG(m_ghostObj.getSelectStageData());
					m_nextScene = new RunLoadScene();
				} else if (!shiftRanking(m_ghostObj.checkPressDaily(), 0)) {
					shiftRanking(m_ghostObj.checkPressPeriod(), 1);
				}
			} else if (m_survivalObj != null && m_survivalObj.checkButton()) {
				MapData.setStageDataR(m_survivalObj.getSelectStageData());
				m_nextScene = new RunLoadScene();
			} else if (m_guerrillaObj != null) {
				if (m_guerrillaObj.checkButton()) {
					MapData.setStageDataGu(m_guerrillaObj.getSelectStageData());
					m_nextScene = new RunLoadScene();
				} else if (m_guerrillaObj.checkStageCount() || m_guerrillaObj.checkTimeOver()) {
					// 開催ステージが変わったら作り直す
					m_nextScene = new StageSelectScene();
				}
			}
			// Any branch that set m_nextScene moves on; otherwise this step repeats next frame.
			if (m_nextScene != null) m_phaseSelect++;
			break;
		case 1:
			// Fade out here; step 2 runs only after the fade ends, through the check at the top.
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;
		case 2:
			SceneManager.changeScene(m_nextScene);
			break;
		}
	}
}
