/*
 * Runs one race: init builds the task manager, the backgrounds, the map and gimmicks for the
 * current mode, the player runner (after any ghosts) and the UI, and exec then steps a phase
 * machine and a following camera on each pass. Phases go from START (ghost mode detours through
 * TEX_ATLAS) to RACE_READY and RACE_PLAY, then to RACE_GOAL, RACE_GAMEOVER or RACE_PAUSE; each
 * phase keeps its own sub-step counter, and pause stores the phase to return to. State is shared
 * through the static MapData and GameGlobal: map bounds, start and goal positions, runner list,
 * race time, and the results the next scene reads. m_runnerList holds ghosts first and the player
 * last, and m_indGimLists uses the same indices. Survival mode keeps appending random map chunks,
 * medal mode holds back distant gimmicks until the player nears them, and guerrilla mode swaps the
 * player's porter and rider data at distance marks.
 */
using System.Collections.Generic;
using UnityEngine;
using static RUNGAME_STRUCT;

public class RunGameScene :GameSceneBase
{
	//========================================================
	//MARK:定数
	//========================================================
	// フェーズ
	public enum PHASE
	{
		/// <summary>
		/// exec dispatches on these values each pass; the switch has no case for MAX.
		/// </summary>
		START = 0,
		TEX_ATLAS,	// テクスチャアトラス(読み込みから)
		RACE_READY,
		RACE_PLAY,
		RACE_GOAL,
		RACE_GAMEOVER,
		RACE_PAUSE,

		MAX
	};
	/// <summary>
	/// Mask passed to m_taskMan.setExecSkipFlag when pause(true) opens the pause screen;
	/// pause(false) sets the skip flag back to 0.
	/// </summary>
	public const uint DEFAULT_PAUSE_TASK = 2557;	//(1 << 0) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 9) | (1 << 11)

	//========================================================
	//MARK:変数
	//========================================================
	// ゲーム状態
	private TaskManager			m_taskMan;		// タスクマネージャ
	/// <summary>
	/// The phase that exec dispatches on each pass; pause(true) moves it to RACE_PAUSE after saving
	/// it in m_phasePauseReturn.
	/// </summary>
	private PHASE				m_phase;		// フェーズ
	/// <summary>
	/// Phase saved by pause(true) and restored by pause(false); phaseRacePause also reads it to
	/// tell a resume during the countdown (RACE_READY) from a resume during the race.
	/// </summary>
	private PHASE				m_phasePauseReturn;
	/// <summary>
	/// Sub-step counters, one per phase. Each phase method switches on its own counter, so
	/// re-entering a phase resumes at the step it had reached rather than at 0.
	/// </summary>
	private int					m_phaseStart;
	private int					m_phaseTexAtlas;
	private int					m_phaseRaceReady;
	private int					m_phaseRacePlay;
	private int					m_phaseRaceGoal;
	private int					m_phaseRaceGameOver;
	private int					m_phaseRacePause;
	/// <summary>
	/// Index of the next runner in m_runnerList to receive a texture atlas in phaseTexAtlas; it
	/// only counts up.
	/// </summary>
	private int					m_texAtlasIndex;
	private TextureAtlas		m_texAtlas;
	/// <summary>
	/// Track id last chosen by bgmRunControl and that method's two-step counter: step 0 picks the
	/// track, step 1 plays it.
	/// </summary>
	private int					m_bgmRun;
	private int					m_bgmRunPhase;
	/// <summary>
	/// Set to 1 by placementGimmick or createGimmick when a rain, snow or wind event is placed;
	/// init reads these flags after the mode setup to preload the matching weather animations.
	/// </summary>
	private int					m_resLoadWeatherRain;	// 天候リソース読み込みフラグ
	private int					m_resLoadWeatherSnow;
	private int					m_resLoadWeatherWind;

	// タイムとか
	private int				m_waitTime;							// タイマー
	/// <summary>
	/// Idle timer for the gate-in wait at step 0 of phaseRacePlay, five seconds converted to
	/// frames; when it reaches 0 the dash starts without a touch.
	/// </summary>
	private int				m_startTimer = RaceDefine.convertSecondToFrame(5);		// 放置タイマー
	/// <summary>
	/// Interval value passed to MapData.updataFrameParam. phaseRacePlay picks it from the runner's
	/// state, and the goal and game-over phases keep passing the last value picked.
	/// </summary>
	private int				m_ghostUpdataFrame;					// ゴースト記録更新フレーム

	/// <summary>
	/// Camera target before shake is added; exec moves it toward the runner and clamps it to the
	/// map bounds.
	/// </summary>
	private Vector3			m_cameraPos = new	Vector3();		// カメラ位置

	/// <summary>
	/// Number of runners including the player: the ghost count plus 1 in ghost mode, 1 in the other
	/// modes. placementGimmick creates this many per-runner gimmick lists.
	/// </summary>
	private int				m_runnerCount;				// ランナー数
	/// <summary>
	/// All runners in the race. Ghost mode adds the ghosts first and init appends the player last,
	/// so index Count-1 is the player and the lower indices line up with RunGhostManager's ghost
	/// list and MapData.m_ghostFrameParamList.
	/// </summary>
	private List<PorterBaseObj>	m_runnerList = new List<PorterBaseObj>();			// ランナー
	private PorterBaseObj	m_runnerObj;					// プレイヤーランナー
	/// <summary>
	/// One gimmick list per runner, in the same index order as m_runnerList; the linked floor
	/// gimmicks register a separate instance in each list.
	/// </summary>
	private List<List<RunGimmickBaseObj>>	m_indGimLists = new List<List<RunGimmickBaseObj>>();		// 個人ギミック
	/// <summary>
	/// Medal mode only: map objects of deferrable categories beyond x 12800. stageCrystalExec
	/// creates them once the player comes within 2880 of them.
	/// </summary>
	private List<TiledMapObjData>	m_laterCreateGimmickList = new List<TiledMapObjData>();	// 後々生成するギミックリスト

	/// <summary>
	/// Survival mode: the x position the player must pass before stageRandamAdd appends the next
	/// map chunk.
	/// </summary>
	private float			m_randamNextX;
	/// <summary>
	/// Shared counter. In survival mode it is the next checkpoint (stageRandamCheckPoint); in
	/// guerrilla mode it is the active runner slot (stageGuerrillaExec). A scene runs only one
	/// mode.
	/// </summary>
	private int				m_checkPointIndex;
	/// <summary>
	/// Guerrilla mode: the summed length of the swap intervals already passed. The next swap fires
	/// at this value plus MapData.m_guerrillaChangeDist[m_checkPointIndex].
	/// </summary>
	private int				m_guerrillaNextDist;
	/// <summary>
	/// Guerrilla mode: porter and rider data for each runner slot, filled by initModeGuerrilla.
	/// Slot 0 matches the data init gives the player at the start.
	/// </summary>
	private List<PRSetData>	m_prSetList = new List<PRSetData>(); 	// ゲリラ用

	/// <summary>
	/// User ability data built in init, kept so that stageGuerrillaExec can pass the same abilities
	/// when it re-runs setup with the next slot.
	/// </summary>
	private RunUserAbilityData	m_uaData;
	
	// タスク
	private RunUiObj			m_uiObj;
	private RunStageTitleObj	m_stageTitleObj;
	private	RunStartObj			m_startObj;
	private	RunGoalObj			m_goalObj;
	private SS5AnimeObj			m_gameoverObj;
	private RunPauseObj			m_pauseObj;
	private RunRestartObj		m_restartObj;
	private SS5AnimeObj			m_touchScreenObj;
	private EquipItemUseAnnounceObj	m_equipItemUseAnnounceObj;
	private CommonWindowObj		m_cwindowObj;
	private RetireWindowObj		m_retireWindowObj;

	private	FontObj				m_debTmxNowNameObj;
	private	FontObj				m_debTmxBeforeNameObj;
	
	private RunBgObj			m_bgfObj;
	private RunBgObj			m_bgnObj;

	private RunCrystalMasterObj	m_crystalMaster;
	private RunTreasureMasterObj	m_treasureMaster;

	private	Db_MapEvent			m_mapEvDB;

	// 襲来ステージ用リスト
	private List<string>[]		m_survMapPathList100 =new List<string>[3];
	private List<string>[]		m_survMapPathList200 =new List<string>[3];
	private List<string>[]		m_survMapPathList300 =new List<string>[3];
	private	List<string>		m_surv100PathList = new List<string>();	// 100
	private	List<string>		m_surv200PathList = new List<string>();	// 200
	private	List<string>		m_surv300PathList = new List<string>();	// 300
	
	// デバッグ	
	private int				m_debHoldTime;		// デバッグホールド計測用

	//========================================================
	//MARK:メソッド
	//========================================================
	//--------------------------------------------------------
	// 初期化
	//--------------------------------------------------------
	public override void init()
	{
		m_sceneKey = "ランゲーム";

		// Stops the current BGM unless the tutorial main flow is running.
		if(!TutorialManager.checkExecMain())
		{
			StSound.stopBgm(30);
		}
		
		SceneManager.setFade(0, 0, 0, 1);
		ResourceBinder.setResourceGroup("ラン");
		CameraManager.cameraVariable(true);
		ButtonManager.init();
		RunEffectManager.init();

        GameGlobal.initRun();

		// タスクマネージャ
		m_taskMan = new TaskManager(15, 18);
		// drawCallBack receives each draw order as it is rendered. The manager is registered under
		// "RUN" so TaskManBinder lookups reach it, and exit removes it.
		m_taskMan.m_drawCallBack = drawCallBack;		// 描画コールバック
		TaskManBinder.add("RUN", m_taskMan);

		// BG
		// Far
		RunBgObj bgf = new RunBgObj();
		bgf.load(PATH_TEX.BG_F(MapData.getBgID()));
		bgf.setTransZ(10);
		bgf.setSize(2048, 840);
		bgf.setTextureSizeUV(0, 184, 2048, 1024);
		bgf.setScrollSpeed(0.01f, 0.045f);
		bgf.setCentering(true);
		m_taskMan.addTail(bgf, 0, 0);
		m_bgfObj = bgf;

		// Near
		RunBgObj bgn = new RunBgObj();
		bgn.load(PATH_TEX.BG_N(MapData.getBgID()));
		bgn.setTransZ(9);
		bgn.setSize(2048, 840);
		bgn.setTextureSizeUV(0, 184, 2048, 1024);
		bgn.setScrollSpeed(0.03f, 0.075f);
		bgn.setCentering(true);
		m_taskMan.addTail(bgn, 0, 0);
		m_bgnObj = bgn;

		// ステージ別背景位置調整(※これ以前にsetSizeなどを行う必要あり)
		var db_sp =new DB_StageParam();
		// Finds the current stage in the stage parameter table and applies its height and scroll
		// offsets to both layers. The first matching row wins. If the table fails to load or has
		// no row for the stage, the layers keep their defaults.
		db_sp.init("DataBase/stage_param/stage_param.bytes", true);
		if(db_sp.checkLoad())
		{
			Db_StageParamInfo info =null;
			int max =db_sp.getDataCount();
			for(int i=0; i<max; i++)
			{
				info =db_sp.getInfo(i);

				if(MapData.m_stageID == info.m_stageID)
				{
					m_bgfObj.setDBOfs(info.m_height_far, info.m_scroll_far_x, info.m_scroll_far_y);
					m_bgnObj.setDBOfs(info.m_height_near, info.m_scroll_near_x, info.m_scroll_near_y);
					break;
				}
			}
		}

		// モード毎の生成
		switch(MapData.m_mode)
		{
		// Mode setup loads the map, places gimmicks, sets m_runnerCount and fills m_indGimLists.
		// The player creation below indexes that list, so the setup must come first.
		case MODE.GHOST:		initModeGhost();		break;
		case MODE.MEDAL:		initModeMedal();		break;
		case MODE.SURVIVAL:		initModeRandam();		break;
		case MODE.GUERRILLA:	initModeGuerrilla();	break;
		}

		// ランナー生成
		FilePackerManager.m_texture2D_apply_makeNoLongerReadable = false;
		//ランアニメアトラス生成用のデータはローカルの情報を入れておいた方がいいと思われ
		//もしくは成功時、失敗時のアニメーション再生タイミングでデータをセットするか
		//なのでローカルのプレイヤー情報から作成する
		RunPorterData pdata =new RunPorterData();
		// Level 1 and ability 0 are defaults that one of the setup calls below overwrites. The
		// debug dummy data is used when m_debugCharactorUseFlag is set; in guerrilla mode the
		// guest data is used when the guest occupies slot 0; otherwise pair 0 of team
		// UserInfo.TEAM_USE - 1 is used.
		pdata.m_lv = 1;
		pdata.m_ability = 0;
		RunRiderData rdata =new RunRiderData();
		rdata.m_lv = 1;
		rdata.m_ability = 0;
		RunUserAbilityData runUadata = new RunUserAbilityData();
		if(!MapData.m_debugCharactorUseFlag)
		{
			if(MapData.m_mode == MODE.GUERRILLA)
			{//ゲリラはすでにデータを保持しているのでゲストならゲストの値を入れる
				if(MapData.m_guestRunNum == 0)
				{
					pdata.setupFriendData(MapData.m_guestRunData);
					rdata.setupFriendData(MapData.m_guestRunData);
				}
				else
				{
					pdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE -1, 0));
					rdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE -1, 0));
				}
			}
			else
			{
				pdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE -1, 0));
				rdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE -1, 0));
			}
		}
		else
		{
			pdata.setupBox(DatabaseManager.getDummyPorterMax(MapData.m_debugPID));
			rdata.setupBox(DatabaseManager.getDummyRiderMax(MapData.m_debugRID));
		}
		// The user's ability ids are copied by index into m_user. Support ability ids come from
		// the helper's set, except in guerrilla mode, which takes no helper abilities.
		List<UserAbilitySetData> userAbilityList = UserAbilityManager.m_setData;
		for(int i=0;i<userAbilityList.Count;++i)
		{
			runUadata.m_user[i] = userAbilityList[i].m_id;
		}
		if(MapData.m_mode != MODE.GUERRILLA)
		{
			if(GameGlobal.m_helperData != null)
			{
				userAbilityList = GameGlobal.m_helperData.m_uaSetData;
				for(int i=0;i<userAbilityList.Count;++i)
				{
					runUadata.m_support[i] = userAbilityList[i].m_id;
				}
			}
		}
		m_uaData = runUadata;
		
		// The player is the camera master and gets the last per-runner gimmick list, index
		// m_runnerCount - 1, which matches its last position in m_runnerList.
		m_runnerObj = new PorterBaseObj();
		m_runnerObj.setCameraMaster(true);
		m_runnerObj.setup(pdata, rdata, runUadata);
		m_runnerObj.setTransXYZ(0, 0, 0);
		m_runnerObj.setCameraTrase(false);
		m_runnerObj.landing();
		m_runnerObj.setMyGimList(m_indGimLists[m_runnerCount - 1]);
		m_taskMan.addTail(m_runnerObj, 4, 7);
		m_runnerList.Add(m_runnerObj);

		FilePackerManager.m_texture2D_apply_makeNoLongerReadable = true;
		
		// 操作キャラ情報設定
		MapData.m_targetObj =m_runnerObj;

		// ゲージダッシュ
		GaugeDashObj gd =new GaugeDashObj();
		gd.setup(m_runnerObj);
		m_taskMan.addTail(gd, 9, 12);
		
		// ゲームUI
		m_uiObj = new RunUiObj();
		m_uiObj.setup(m_runnerObj);
		m_taskMan.addTail(m_uiObj, 11, 14);

		// The mini map is shown in ghost, medal and guerrilla modes but not in survival.
		if(MapData.m_mode == MODE.GHOST || MapData.m_mode == MODE.MEDAL || MapData.m_mode == MODE.GUERRILLA)
		{
			((RunUiObj)m_uiObj).setupMiniMap(m_runnerList);
		}

		// ポーズボタンの追加
		RunUiPauseButtonObj pb =new RunUiPauseButtonObj();
		
		pb.setup();
		m_taskMan.addTail(pb, 12, 15);
		
		// ランナー開始処理
		for(int i=0; i<m_runnerList.Count; i++)
		{
			// regist receives Count - i, so the first ghost gets the highest number and the
			// player, last in the list, gets 1. With two ghosts, the ghosts get 3 and 2 and the
			// player gets 1.
			m_runnerList[i].regist(m_runnerList.Count - i);
			m_runnerList[i].shiftStart();
		}

		// マップ情報更新
		MapData.m_runnerList =m_runnerList;
		
		//当たり判定
		if(UserInfo.DEB_OPT_HITBOX)
		{
			DebugRunCharaHitBoxDraw runnerHitBox = new DebugRunCharaHitBoxDraw();
			for(int i = 0; i < m_runnerList.Count; ++i) runnerHitBox.add(m_runnerList[i]);
			m_taskMan.addTail(runnerHitBox, 5, 8);
		}
		
		// カメラ
		float x =m_runnerObj.getTrans().x +216;
		float y =m_runnerObj.getTrans().y +140;
		if(x <= MapData.m_left + 568)
		{
			x = MapData.m_left + 568;
		}
		else if(x >= MapData.m_right - 568)
		{
			x = MapData.m_right - 568;
		}
		if(y <= MapData.m_bottom + DisplayPos.TOP)
		{
			y = MapData.m_bottom + DisplayPos.TOP;
		}

		CameraManager.m_traseCamera.transform.position =new Vector3(x, y, 0);

		// BG
		m_bgfObj.setStart();
		m_bgnObj.setStart();

		// カメラ対象位置
		m_cameraPos.x = x;
		m_cameraPos.y = y;

		// ユーザー名分生成
		if(LocalSaveData.SAVE_DATA_CONFIG.Config_gName == 1)
		{
			// When the config option is 1, a name label is made for every runner but the last,
			// which is the player. In non-ghost modes the list holds only the player, so no labels
			// are made.
			RunUserNameObj runUserName = null;
			for(int i=0; i<m_runnerList.Count-1; i++)
			{
				runUserName = new RunUserNameObj();
				runUserName.setup(m_runnerList[i]);
				m_taskMan.addTail(runUserName, 10, 13);
			}
		}
		
		// 先行読み込み開始
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunEffect.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunItem.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunItemIcon.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunItemEffect.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/skillanim.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/skillanim2.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunSignal.bytes");
		SS5AnimePlayer.loadPreceding("Graphics/UI_Run/anim/RunSignal2.bytes");

		// 襲来ステージで使用するエネミーとアイコンだけ事前に読み込む
		if(MapData.m_mode == MODE.SURVIVAL)
		{
			// Survival mode preloads its enemy, the enemy icon and weather animations 1 to 4
			// whatever the map holds. The other modes preload only the weather flagged during
			// placement.
			SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_ENEMY(MapData.m_enemyID));
			SS5AnimePlayer.loadPreceding(PATH_ANIM.ICON_ENEMY(MapData.m_enemyID));
			SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(1));
			SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(2));
			SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(3));
			SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(4));
		}

		// 天気
		if(m_resLoadWeatherRain == 1) SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(1));
		if(m_resLoadWeatherSnow == 1) SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(2));
		if(m_resLoadWeatherWind == 1) SS5AnimePlayer.loadPreceding(PATH_ANIM.RUN_WEATHER(3));

		// The weather flags checked just above were set while the mode setup placed weather
		// events, so the preload must follow that setup; rain, snow and wind preload weather 1, 2
		// and 3. The controller is also published through MapData for other tasks.
		RunWeatherControllerObj wcontObj =new RunWeatherControllerObj();
		wcontObj.setup(m_runnerObj);
		m_taskMan.addTail(wcontObj, 8, 11);
		wcontObj.createThunderFilter();
		MapData.m_weatherContollerObj =wcontObj;
	}
	
	//--------------------------------------------------------
	// 実行
	//--------------------------------------------------------
	public override void exec()
	{
		// While the tutorial asks the run to wait, nothing advances: no phase step, no camera
		// update and no task execution.
		if(TutorialManager.checkWaitRunFlag())
		{
			return;
		}

		// 正射影開始
		GameMain.ortho();
		
		// 60FPS設定の場合は2回実行する
		int execCount =1;
		// With a target rate of 30 the whole step (phase, camera, tasks) runs twice per call, and
		// frameRate sets exactly that rate. The second pass first refreshes touch input with
		// touchUpdataSecond.
		if(Application.targetFrameRate ==30)
		{
			execCount	=2;
		}
		for(int i=0; i<execCount; i++)
		{
			if(i == 1)
			{
				GameMain.touchUpdataSecond();
			}
			
			// 状態別処理
			switch(m_phase)
			{
			case PHASE.START:			phaseStart();			break;
			case PHASE.TEX_ATLAS:		phaseTexAtlas();		break;
			case PHASE.RACE_READY:		phaseRaceReady();		break;
			case PHASE.RACE_PLAY:		phaseRacePlay();		break;
			case PHASE.RACE_GOAL:		phaseRaceGoal();		break;
			case PHASE.RACE_GAMEOVER:	phaseRaceGameOver();	break;
			case PHASE.RACE_PAUSE:		phaseRacePause();		break;
			}
			
			// カメラ制御
			if(m_phase != PHASE.RACE_PAUSE && m_phase != PHASE.RACE_GOAL)
			{
				// カメラ対象位置計算開始
				float x =m_runnerObj.getTrans().x +216;
				float hgt =m_runnerObj.getCalcCameraHeight();

				m_cameraPos.x = x;
				
				float highY =18;		// 上移動量
				float highYSlow =10;	// 上ゆっくり移動量

				// In the normal state the zone runs from 48 below to 120 above camera y. Moving
				// down makes the steps larger; being landed narrows the upper edge to 26 and makes
				// the steps smaller. Example, landed with camera y 100 and hgt 200: 100+26+64 =
				// 190 < 200, so y rises by 12 to 112.
				if(!m_runnerObj.checkCharaSpState(300))		// 謎ダッシュ状態ではない
				{
					float upHgt =120;		// 上移動限界値
					float downHgt =48;		// 下移動限界値

					if(m_runnerObj.checkMoveDownState())	// 下移動中
					{
						highY =20;	// 上移動量大きく
						highYSlow =12;	// 上ゆっくり移動量も大きく
					}
					else if(m_runnerObj.checkLandState())	// 通常待機・走り中
					{
						upHgt =26;
						downHgt =48;
						highY =12;	// 上移動量小さく
						highYSlow =6;	// 上ゆっくり移動量も小さく
					}

					if(m_cameraPos.y +upHgt < hgt)
					{
						if(m_cameraPos.y +upHgt + 64 < hgt) m_cameraPos.y +=highY;
						else if(m_cameraPos.y +upHgt + 8 < hgt) m_cameraPos.y +=highYSlow;
						else m_cameraPos.y +=(hgt -(m_cameraPos.y +upHgt));
					}
					else if(m_cameraPos.y -downHgt > hgt)
					{
						if(m_cameraPos.y -downHgt - 64 > hgt) m_cameraPos.y -=highY;
						else if(m_cameraPos.y -downHgt - 8 > hgt) m_cameraPos.y -=highYSlow;
						else m_cameraPos.y +=(hgt -(m_cameraPos.y -downHgt));
					}
				}
				else
				{
					// When checkCharaSpState(300) holds, the zone runs from 192 below to 20 below
					// camera y, with the default steps of 18 and 10.
					if(m_cameraPos.y -20 < hgt)
					{
						if(m_cameraPos.y -20 + 64 < hgt) m_cameraPos.y +=highY;
						else if(m_cameraPos.y -20 + 8 < hgt) m_cameraPos.y +=highYSlow;
						else m_cameraPos.y +=(hgt -(m_cameraPos.y -20));
					}
					else if(m_cameraPos.y -192 > hgt)
					{
						if(m_cameraPos.y -192 - 64 > hgt) m_cameraPos.y -=highY;
						else if(m_cameraPos.y -192 - 8 > hgt) m_cameraPos.y -=highYSlow;
						else m_cameraPos.y +=(hgt -(m_cameraPos.y -192));
					}
				}
				
				// カメラ位置補正
				if(m_cameraPos.x <= MapData.m_left + 568)
				{
					m_cameraPos.x = MapData.m_left + 568;
				}
				else if(m_cameraPos.x >= MapData.m_right - 568)
				{
					m_cameraPos.x = MapData.m_right - 568;
				}
				if(m_cameraPos.y <= MapData.m_bottom + DisplayPos.TOP)
				{
					m_cameraPos.y = MapData.m_bottom + DisplayPos.TOP;
				}
			}
			// 振動
			float cameraOfsX =0;
			float cameraOfsY =0;
			// Shake runs while m_shakeTime is 0 or more, counting down by one per pass. Each pass
			// adds StMath.random(0, 2*shake) - shake on each axis, roughly within plus or minus
			// shake. The result is truncated to whole units before the camera is placed.
			if(MapData.m_shakeTime >= 0)
			{
				MapData.m_shakeTime--;
				cameraOfsX =StMath.random(0, MapData.m_shakeX*2)- MapData.m_shakeX;
				cameraOfsY =StMath.random(0, MapData.m_shakeY*2)- MapData.m_shakeY;
			}

			// カメラ位置計算
			int posX =(int)(m_cameraPos.x +cameraOfsX);	
			int posY =(int)(m_cameraPos.y +cameraOfsY);	
			CameraManager.m_traseCamera.transform.position =new Vector3(posX, posY, 0);
            
			// タスク開始
			m_taskMan.execTask();
			// Tasks run after the camera is placed, and tasks killed during the pass are removed
			// before the next pass.
			m_taskMan.removeKillFlagTask();
		}
	}
	
	//--------------------------------------------------------
	// 描画
	//--------------------------------------------------------
	public override void draw()
	{
		// Draws all tasks, then removes any tasks killed while drawing.
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}
	
	//--------------------------------------------------------
	// 終了
	//--------------------------------------------------------
	public override void exit()
	{
		// Drops the task manager and its binder entry, deletes the resource group opened in init
		// and restores the camera mode set in init, before MapData's own exit step.
		m_taskMan = null;
		TaskManBinder.remove("RUN");

		ResourceBinder.deleteResourceGroup("ラン");
		ResourceBinder.clearCache();
		CameraManager.cameraVariable(false);

		// 終了処理
		MapData.exitRunScene();
	}
	
	//--------------------------------------------------------
	// アプリケーション中断
	//--------------------------------------------------------
	public override void applicationPause()
	{
		// Sending the app to the background pauses the race only during the countdown or the race
		// itself, and not during the tutorial main flow. applicationResume does nothing, so the
		// pause screen stays until the player acts.
		if(TutorialManager.checkExecMain())
		{
			return;
		}

		switch(m_phase)
		{
		case PHASE.RACE_READY:	
		case PHASE.RACE_PLAY:	
			pause(true);		
			break;
		}
	}

	//--------------------------------------------------------
	// アプリケーション再開
	//--------------------------------------------------------
	public override void applicationResume()
	{
	}

	//--------------------------------------------------------
	// フレームレート
	//--------------------------------------------------------
	public override void frameRate()
	{	
		// This is the rate at which exec runs two passes per call.
		Application.targetFrameRate	=30;
	}

	//--------------------------------------------------------
	// MARK:描画コールバック
	//--------------------------------------------------------
	public void drawCallBack(int order)
	{
		// Every draw order starts with culling and depth off. Orders 14 and 15, the last argument
		// used for this scene's UI and pause tasks, turn culling on.
		StRenderer.setCullingFlag(false);
		StRenderer.setDepthFlag(false);
		switch(order)
		{
		case 14:
		case 15:			
			StRenderer.setCullingFlag(true);
			StRenderer.setDepthFlag(false);
			break;
		}
	}

	//--------------------------------------------------------
	// ステージタイトル生成
	//--------------------------------------------------------
	public void createStageTitle()
	{
		// Ghost mode only. sid is the area id divided by 100, and cid is the last digit of the
		// stage id minus 1; area 305 and stage 12 give sid 3 and cid 1. If the title animation
		// file is missing, no title is made, and checkFinishStageTitle then reports finished at
		// once.
		if(MapData.m_mode != MODE.GHOST)
		{
			return;
		}
		int sid =MapData.m_dataG.m_areaID / 100;
		int cid =MapData.m_dataG.m_stageID % 10 - 1;
		if(!FilePackerManager.checkExist(PATH_ANIM.STAGE_TITLE(sid)))
		{
			return;
		}

		m_stageTitleObj =new RunStageTitleObj();
		m_stageTitleObj.setup(sid, cid);
		m_taskMan.addTail(m_stageTitleObj, 11, 14);
	}

	//--------------------------------------------------------
	// ステージタイトル終了チェック
	//--------------------------------------------------------
	public bool checkFinishStageTitle()
	{
		// Returns true once no title is pending. When the title finishes, its resources are freed
		// and the task is killed and dropped, so later calls take the null branch. Step 2 of
		// phaseRaceReady waits on this before the countdown starts.
		if(m_stageTitleObj == null)
		{
			return true;
		}
		else if(m_stageTitleObj.checkFinish())
		{
			m_stageTitleObj.deleteResource();
			m_stageTitleObj.kill();	
			m_stageTitleObj = null; 
			return true;
		}

		return false;
	}
		
	//--------------------------------------------------------
	// タッチスクリーン生成
	//--------------------------------------------------------
	public void createTouchScreen()
	{
		// Used by both the goal and game-over phases. Shows sequence 5 of the signal animation at
		// y -192; the task stays until the scene changes.
		m_touchScreenObj =new SS5AnimeObj();
		m_touchScreenObj.load("Graphics/UI_Run/anim/RunSignal.bytes");
		m_touchScreenObj.changeSeq(5, false);
		m_touchScreenObj.setTransY(-192);
		m_taskMan.addTail(m_touchScreenObj, 11, 14);
		m_touchScreenObj.setTick(GameGlobal.m_tickAnimeRunGame);
	}

	//--------------------------------------------------------
	// MARK:モード別初期化(Ghost)	
	//--------------------------------------------------------
	public void initModeGhost()
	{
		// The player adds one to the ghost count set below; placementGimmick sizes m_indGimLists
		// from it.
		TiledMapData	tmx =null;
		TiledMapDataObj	tmobj =null;
		TiledMapDataHoleGuardObj	tmgobj =null;

		// 色々取る
		m_runnerCount = RunGhostManager.getGhostCount()+1;

		// TILED情報
		tmx = new TiledMapData();
		// The stage id is zero-padded to six digits: stage 12 loads MapData/000012.bytes.
		tmx.loadAdd(string.Format("MapData/{0:000000}.bytes", MapData.m_stageID));

		// 描画
		ResourceBinder.m_texFilterMode = FilterMode.Point;
		// The mapchip texture is fetched while the filter mode is Point; the mode is then set back
		// to Bilinear so later loads are not affected.
		ResourceBinder.getTexture(PATH_TEX.MAPCHIP(MapData.getBgID()));
		ResourceBinder.m_texFilterMode = FilterMode.Bilinear;

		tmobj =new TiledMapDataObj();
		tmobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmobj.setTiledData(tmx);
		m_taskMan.addTail(tmobj, 1, 3);

		// ガードの描画
		tmgobj = new TiledMapDataHoleGuardObj();
		tmgobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmgobj.setTiledData(tmx);
		m_taskMan.addTail(tmgobj, 1, 3);

		// The same map and texture are drawn a second time by this object, set to the GUARD type.
		tmgobj.setType(TiledMapDataObj.TYPE.GUARD);

		// マップ情報登録
		MapData.initRunScene();
		// initRunScene is called before setData, and both come before placementGimmick adds start,
		// goal, bottom and environment entries to MapData. The start x of 560 below is a
		// placeholder that a START object in the map overwrites.
		MapData.setData(tmx);

		// 操作対象キャラ初期化
		MapData.m_startPos.x = 0 + 560;			// 仮
		MapData.m_startPos.y = 0;

		// ギミック配置
		placementGimmick();

		// ランナー生成
		FilePackerManager.m_texture2D_apply_makeNoLongerReadable = false;
		PorterGhostObj ghost =null;
		List<GhostUserData> ghostList = RunGhostManager.getGhostList();
		// Ghost i gets gimmick list i, and its frame parameters go to
		// MapData.m_ghostFrameParamList at index i, which getCalcGoalRank reads back by the same
		// index. Shadow config 1 tints ghosts grey, 2 tints them black, and other values leave the
		// colour unchanged.
		for(int i=0; i<RunGhostManager.getGhostCount(); i++)
		{
			ghost = new PorterGhostObj();
			ghost.setupGhost(ghostList[i]);
			ghost.setTransXYZ(0, 0, 0);
			ghost.setCameraTrase(false);
			ghost.landing();
			ghost.setMyGimList(m_indGimLists[i]);
			m_taskMan.addTail(ghost, 4, 6);
			m_runnerList.Add(ghost);

			MapData.m_ghostFrameParamList.Add(ghost.getFrameParam());
			MapData.m_ghostExecFlag.Add(1);

			if(LocalSaveData.SAVE_DATA_CONFIG.Config_gShadow == 1)
			{
				ghost.setColor(0.5f, 0.5f, 0.5f, 1f);
			}
			else if(LocalSaveData.SAVE_DATA_CONFIG.Config_gShadow == 2)
			{
				ghost.setColor(0.0f, 0.0f, 0.0f, 1f);
			}
		}

		FilePackerManager.m_texture2D_apply_makeNoLongerReadable = true;

		// データ終端マーク
		tmx.addGoalEndLine();
	}

	//--------------------------------------------------------
	// ゴール順位計算
	//--------------------------------------------------------
	public int getCalcGoalRank()
	{
		// Ranks the player among the ghosts from records built as in createResultGhost: each
		// ghost's recorded time plus any lost time, the player's UI time, and the retire flags,
		// sorted by sortGUD. The result is the player's 1-based place. Outside ghost mode
		// m_runnerList holds only the player, so the result is 1.
		GhostUserData guData =null;
		List<GhostUserData> ghostList =new List<GhostUserData>();
		List<GhostUserData> ghostData = RunGhostManager.getGhostList();

		// ゴースト一覧
		for(int i=0; i<m_runnerList.Count - 1; i++)
		{
			guData =new GhostUserData();
			guData.m_name = ghostData[i].m_name;
			guData.m_rank = ghostData[i].m_rank;
			guData.m_rid = ghostData[i].m_pid;
			guData.m_openID = ghostData[i].m_openID;
			guData.m_friend = ghostData[i].m_friend;
			guData.m_frame = ghostData[i].m_frame;
			guData.m_gdata = ghostData[i].m_gdata;
			guData.m_playerFlag = 0;

			if(m_runnerList[i].checkRunDefeat())		// リタイア判定済
			{
				guData.m_retireFlag = 1;
			}
			else
			{
				guData.m_retireFlag = 0;
			}

			// 救助タイム
			if(MapData.m_ghostFrameParamList[i].m_lostFrame != 0)
			{
				// Times are packed as hh*10000 + mm*100 + ss, with mm wrapping at 60 and ss at
				// 100. lostFrame is split into the same fields as /3600, (/60)%60 and
				// (%60)*1.6666, added with carries, and capped at 99, 59, 99. Example: 12345 plus
				// lostFrame 3725 gives 1+1, 23+2, 45+8, which packs to 22553.
				int lostFrame =MapData.m_ghostFrameParamList[i].m_lostFrame;
				int hh =guData.m_frame / 10000;
				int mm =(guData.m_frame - hh * 10000) / 100;
				int ss =guData.m_frame % 100;
				int lhh =lostFrame / 3600;
				int lmm =(lostFrame / 60) % 60;
				int lss =(int)((lostFrame % 60) * 1.6666f);

				hh = hh + lhh;
				mm = mm +lmm;
				ss = ss +lss;

				if(ss >= 100)
				{
					ss -= 100;
					mm++;
				}
				if(mm >= 60)
				{
					mm -= 60;
					hh++;
				}
				if(hh > 99)
				{
					hh = 99;
					mm = 59;
					ss = 99;
				}
				guData.m_frame = hh * 10000 + mm * 100 + ss;
			}

			ghostList.Add(guData);
		}

		// 自分
		guData = new GhostUserData();
		// The player's record has m_playerFlag 1 so it can be found after sorting; its time is the
		// UI timer rather than a recorded ghost time.
		guData.m_name = UserInfo.NAME;
		guData.m_rank = UserInfo.RANK;
		guData.m_gdata = m_runnerObj.getGhostData();
		guData.m_frame = m_uiObj.getTime();
		guData.m_playerFlag = 1;
		if(m_runnerObj.checkGameOver()) guData.m_retireFlag = 1;
		else guData.m_retireFlag = 0;
		ghostList.Add(guData);
		

		// ソート
		ghostList.Sort(sortGUD);

		// 自分を探す
		int rank =1;
		// Exactly one entry carries the player flag, since the player is added once above, so the
		// scan finds it.
		for(int i=0; i<ghostList.Count; i++)
		{
			if(ghostList[i].m_playerFlag == 1)
			{
				rank =(i + 1);
			}
		}
		
		return rank;
	}

	//--------------------------------------------------------
	// リザルト時に使われるゴースト情報作成
	//--------------------------------------------------------
	public void createResultGhost()
	{
		// Builds the same list as getCalcGoalRank, including the lost-time adjustment, and hands
		// the sorted list to RunGhostManager for the result scene. The two copies must stay in
		// step, or the rank shown at the goal and the result order can differ.
		GhostUserData guData =null;
		List<GhostUserData> ghostList =new List<GhostUserData>();
		List<GhostUserData> ghostData = RunGhostManager.getGhostList();

		// ゴースト一覧
		for(int i=0; i<m_runnerList.Count - 1; i++)
		{
			guData =new GhostUserData();
			guData.m_name = ghostData[i].m_name;
			guData.m_rank = ghostData[i].m_rank;
			guData.m_rid = ghostData[i].m_pid;
			guData.m_openID = ghostData[i].m_openID;
			guData.m_friend = ghostData[i].m_friend;
			guData.m_frame = ghostData[i].m_frame;
			guData.m_gdata = ghostData[i].m_gdata;
			guData.m_playerFlag = 0;

			if(m_runnerList[i].checkRunDefeat())		// リタイア判定済
			{
				guData.m_retireFlag = 1;
			}
			else
			{
				guData.m_retireFlag = 0;
			}

			// 救助タイム
			if(MapData.m_ghostFrameParamList[i].m_lostFrame != 0)
			{
				// Same packed-time adjustment as in getCalcGoalRank.
				int lostFrame =MapData.m_ghostFrameParamList[i].m_lostFrame;
				int hh =guData.m_frame / 10000;
				int mm =(guData.m_frame - hh * 10000) / 100;
				int ss =guData.m_frame % 100;
				int lhh =lostFrame / 3600;
				int lmm =(lostFrame / 60) % 60;
				int lss =(int)((lostFrame % 60) * 1.6666f);

				hh = hh + lhh;
				mm = mm +lmm;
				ss = ss +lss;

				if(ss >= 100)
				{
					ss -= 100;
					mm++;
				}
				if(mm >= 60)
				{
					mm -= 60;
					hh++;
				}
				if(hh > 99)
				{
					hh = 99;
					mm = 59;
					ss = 99;
				}
				guData.m_frame = hh * 10000 + mm * 100 + ss;
			}

			ghostList.Add(guData);
		}

		// 自分
		guData = new GhostUserData();
		guData.m_name = UserInfo.NAME;
		guData.m_rank = UserInfo.RANK;
		guData.m_gdata = m_runnerObj.getGhostData();
		guData.m_frame = m_uiObj.getTime();
		guData.m_playerFlag = 1;
		if(m_runnerObj.checkGameOver()) guData.m_retireFlag = 1;
		else guData.m_retireFlag = 0;
		ghostList.Add(guData);
		
		// ソート
		ghostList.Sort(sortGUD);

		// 結果用ゴーストリストをセット
		RunGhostManager.setResultGhostList(ghostList);
	}

	//--------------------------------------------------------
	// リザルト用ゴースト情報比較
	//--------------------------------------------------------
	public int sortGUD(GhostUserData data1, GhostUserData data2)
	{
		// リタイアフラグ強制比較
		if(data1.m_retireFlag == 1)
		{
			// Comparer for List.Sort. Two retired entries compare equal, and a retired data1 sorts
			// after a finisher, so the final order is finishers by ascending packed time, then
			// retirees.
			if(data2.m_retireFlag == 1)
			{
				return 0;
			}
			return 1;
		}
		else if(data2.m_retireFlag == 1)
		{
			return -1;
		}

		// タイム比較
		if(data1.m_frame < data2.m_frame)
		{
			// Lower packed time sorts first; equal times fall through to the player check.
			return -1;
		}
		else if(data1.m_frame > data2.m_frame)
		{
			return 1;
		}

		// 自分優位
		if(data1.m_playerFlag == 1)
		{
			// On a tie the player sorts after the ghost (data1 being the player returns 1), so a
			// tied player takes the lower place. Example: a ghost and the player both at 10230
			// give the ghost the better rank.
			return 1;
		}
		else if(data2.m_playerFlag == 1)
		{
			return -1;
		}

		return 0;
	}

	//--------------------------------------------------------
	// MARK:モード別初期化(Medal)
	//--------------------------------------------------------
	public void initModeMedal()
	{
		TiledMapData	tmx =null;
		TiledMapDataObj	tmobj =null;
		TiledMapDataHoleGuardObj	tmgobj =null;

		// Medal mode races alone; only the player's gimmick list is created.
		m_runnerCount = 1;

		// TILED情報
		tmx = new TiledMapData();
		tmx.loadAdd(string.Format("MapData/{0:000000}.bytes", MapData.m_stageID));

		// 描画
		ResourceBinder.m_texFilterMode = FilterMode.Point;
		ResourceBinder.getTexture(PATH_TEX.MAPCHIP(MapData.getBgID()));		
		ResourceBinder.m_texFilterMode = FilterMode.Bilinear;

		tmobj =new TiledMapDataObj();
		tmobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmobj.setTiledData(tmx);
		m_taskMan.addTail(tmobj, 1, 3);

		// ガードの描画
		tmgobj = new TiledMapDataHoleGuardObj();
		tmgobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmgobj.setTiledData(tmx);
		m_taskMan.addTail(tmgobj, 1, 3);

		tmgobj.setType(TiledMapDataObj.TYPE.GUARD);

		// マップ情報登録
		MapData.initRunScene();
		MapData.setData(tmx);

		// 操作対象キャラ初期化
		MapData.m_startPos.x = 0 + 560;			// 仮
		MapData.m_startPos.y = 0;
		// The crystal time limit is MapData.m_crystalStartScond seconds converted to frames.
		// stageCrystalExec counts it down, and phaseRacePlay ends the run once it reaches 0 and
		// the runner has stopped.
		MapData.m_crystalLimitFrame = RaceDefine.convertSecondToFrame(MapData.m_crystalStartScond);

		// ミニマム
		RunTimeLimitObj mini = null;
		
		// 残り時間
		mini = new RunTimeLimitObj();		
		// On-screen remaining-time display for the limit above.
		mini.setup();			
		m_taskMan.addTail(mini, 11, 14);

		// ギミック配置
		placementGimmick();

		// データ終端マーク
		tmx.addGoalEndLine();
	}

	//--------------------------------------------------------
	// MARK:モード別初期化(Guerrilla)
	//--------------------------------------------------------
	public void initModeGuerrilla()
	{
		TiledMapData	tmx =null;
		TiledMapDataObj	tmobj =null;
		TiledMapDataHoleGuardObj	tmgobj =null;
		
		m_runnerCount = 1;

		// TILED情報
		tmx = new TiledMapData();
		tmx.loadAdd(string.Format("MapData/{0:000000}.bytes", MapData.m_stageID));
		
		// 描画
		ResourceBinder.m_texFilterMode = FilterMode.Point;
		ResourceBinder.getTexture(PATH_TEX.MAPCHIP(MapData.getBgID()));		
		ResourceBinder.m_texFilterMode = FilterMode.Bilinear;
		
		tmobj =new TiledMapDataObj();
		tmobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmobj.setTiledData(tmx);
		m_taskMan.addTail(tmobj, 1, 3);
		
		// ガードの描画
		tmgobj = new TiledMapDataHoleGuardObj();
		tmgobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmgobj.setTiledData(tmx);
		m_taskMan.addTail(tmgobj, 1, 3);
		
		tmgobj.setType(TiledMapDataObj.TYPE.GUARD);
		
		// マップ情報登録
		MapData.initRunScene();
		MapData.setData(tmx);
		
		// 操作対象キャラ初期化
		MapData.m_startPos.x = 0 + 560;			// 仮
		MapData.m_startPos.y = 0;

		// ギミック配置
		placementGimmick();
		
		// データ終端マーク
		tmx.addGoalEndLine();

		// ゲリラ情報読み込み
		PRSetData prData =null;
		RunPorterData pdata =null;
		RunRiderData rdata =null;
		// One porter and rider pair per required runner. Slot m_guestRunNum takes the guest's
		// data, and every other slot i takes pair i of team UserInfo.TEAM_USE - 1. Example:
		// needRunner 3 with guest 1 gives pair 0, the guest, then pair 2. stageGuerrillaExec moves
		// the player to the next slot at each distance mark.
		for(int i=0; i<MapData.m_needRunner; i++)
		{
			prData =new PRSetData();
			pdata =new RunPorterData();
			rdata =new RunRiderData();
			if(MapData.m_guestRunNum == i)//ゲストならゲストさんのデータ
			{
				pdata.setupFriendData(MapData.m_guestRunData);
				rdata.setupFriendData(MapData.m_guestRunData);
			}
			else
			{
				pdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE - 1, i));
				rdata.setupOrgPair(OrganaizationManager.getPair(UserInfo.TEAM_USE - 1, i));
			}
			prData.m_pdata =pdata;
			prData.m_rdata =rdata;

			m_prSetList.Add(prData);
		}
	}

	//--------------------------------------------------------
	// MARK:モード別初期化(Randam)
	//--------------------------------------------------------
	public void initModeRandam()
	{
		TiledMapData	tmx =null;
		TiledMapDataObj	tmobj =null;
		TiledMapDataRandamHoleGuardObj	tmgobj =null;

		m_runnerCount = 1;

		// Collects chunk files for three tiers in each of the folders 100, 200 and 300. Tier i
		// starts at number 1 + 100*i and takes consecutive numbers until the first missing file.
		// Example: stage 12, folder 200, tier 1 tries MapData/survival/000012/200/101.bytes, then
		// 102, and so on.
		int num =1;
		for(int i=0; i<3; i++)
		{
			m_survMapPathList100[i] =new List<string>();

			num =1 + (i * 100);
			while(true)
			{
				string fullPath =string.Format("MapData/survival/{0:000000}/100/{1:000}.bytes", MapData.m_stageID, num);
				if(FilePackerManager.checkExist(fullPath))
				{
					m_survMapPathList100[i].Add(fullPath);
				}
				else break;
				num++;
			}
		}
		for(int i=0; i<3; i++)
		{
			m_survMapPathList200[i] =new List<string>();

			num =1 + (i * 100);
			while(true)
			{
				string fullPath =string.Format("MapData/survival/{0:000000}/200/{1:000}.bytes", MapData.m_stageID, num);
				if(FilePackerManager.checkExist(fullPath))
				{
					m_survMapPathList200[i].Add(fullPath);
				}
				else break;
				num++;
			}
		}
		for(int i=0; i<3; i++)
		{
			m_survMapPathList300[i] =new List<string>();

			num =1 + (i * 100);
			while(true)
			{
				string fullPath =string.Format("MapData/survival/{0:000000}/300/{1:000}.bytes", MapData.m_stageID, num);
				if(FilePackerManager.checkExist(fullPath))
				{
					m_survMapPathList300[i].Add(fullPath);
				}
				else break;
				num++;
			}
		}

		// TILED情報
		tmx = new TiledMapData();
		// The map starts with the stage's base file followed by two random chunks.
		// survivalFilePath runs here before the player exists, so both chunks come from tier 0.
		tmx.loadAdd_type3(string.Format("MapData/survival/{0:000000}/{1:000000}.bytes", MapData.m_stageID, MapData.m_stageID));
		tmx.loadAdd_type3(survivalFilePath());
		tmx.loadAdd_type3(survivalFilePath());

		// 描画
		ResourceBinder.m_texFilterMode = FilterMode.Point;
		ResourceBinder.getTexture(PATH_TEX.MAPCHIP(MapData.getBgID()));		
		ResourceBinder.m_texFilterMode = FilterMode.Bilinear;

		// Survival uses the random-map variants of the tile and guard draw objects, which take the
		// growing map data.
		tmobj =new TiledMapDataRandamObj();
		tmobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmobj.setTiledData(tmx);
		m_taskMan.addTail(tmobj, 1, 3);

		// ガードの描画
		tmgobj = new TiledMapDataRandamHoleGuardObj();
		tmgobj.load(PATH_TEX.MAPCHIP(MapData.getBgID()));
		tmgobj.setTiledData(tmx);
		m_taskMan.addTail(tmgobj, 1, 3);

		tmgobj.setType(TiledMapDataObj.TYPE.GUARD);

		// 敵エリア通知用
		EnemyRunIconObj ico =new EnemyRunIconObj();
		// Enemy area notice shown in the UI layer.
		ico.setup();			
		m_taskMan.addTail(ico, 11, 14);

		// マップ情報登録
		MapData.initRunScene();
		// Uses the random-map setter, followed by updataData, which stageRandamAdd calls again
		// after each appended chunk.
		MapData.setDataRandam(tmx);
		MapData.updataData();

		// 操作対象キャラ初期化
		MapData.m_startPos.x = 0 + 560;			// 仮
		MapData.m_startPos.y = 0;

		// ギミック配置
		placementGimmick();

		// The goal x is set far beyond the map after placementGimmick has run, so a goal object in
		// the first chunks does not set it and the goal check in phaseRacePlay does not fire at
		// ordinary positions.
		MapData.m_goalPos.x = 100000000000;
		MapData.m_goalPos.y = 0;

		// 次の追加位置
		m_randamNextX =tmx.autoLoadNextX();
	}

	//--------------------------------------------------------
	// MARK:ステージランダム 追加
	//--------------------------------------------------------
	public void stageRandamAdd()
	{
		// Survival only. When the player passes m_randamNextX, one chunk is appended and gimmicks
		// are placed again, the next threshold and MapData are refreshed, an enemy is added while
		// fewer than 5 exist, and the map bottom moves to 1280 below the player. The checkpoint
		// test at the end runs on every call.
		if(MapData.m_mode != MODE.SURVIVAL)
		{
			return;
		}

		// 進行状況でランダム追加
		if(m_randamNextX < m_runnerObj.getTrans().x)
		{
			// ファイル番号
			int rdNum =StMath.random(0, 2);

			// 追加
			TiledMapData tmx =MapData.getTiledData();
			// The chunk comes from the tier matching the player's current distance.
			tmx.execAdd(survivalFilePath());

			// ギミック追加
			placementGimmick();

			// 次の追加位置
			m_randamNextX =tmx.autoLoadNextX();

			// マップ関連情報更新
			MapData.updataData();

			// ランタイムエネミー
			if(MapData.m_enemyCount < 5)
			{
				// The enemy cap is checked once per appended chunk, so at most one enemy is added
				// per chunk.
				stageRandamAddEnemy();
			}

			// マップ底更新
			MapData.m_bottom = m_runnerObj.getTrans().y - 1280;

			// デバッグ用情報更新
			if(m_debTmxBeforeNameObj != null) m_debTmxBeforeNameObj.text("前 : " + tmx.m_fileUsePathList[0]);
			if(m_debTmxNowNameObj != null) m_debTmxNowNameObj.text("今 : " + tmx.m_fileUsePathList[1]);
		}

		// サバイバルチェックポイント計算
		stageRandamCheckPoint();
	}

	//--------------------------------------------------------
	// MARK:ステージランダム 襲来用ファイルパス取得
	//--------------------------------------------------------
	public string survivalFilePath()
	{
		// Before the player exists (during initModeRandam) the distance is 0, so tier 0 is used.
		int dist =0;
		if(m_runnerObj != null)
		{
			dist =m_runnerObj.getDistanceNow();
		}
		//行動距離別にそろえたリストから適したファイルパスを抽出する

		int rnd =0;
		// Tier by distance: below 1000 is tier 0, below 2000 tier 1, and anything else tier 2.
		// Within the tier, one of the three folders is picked with equal odds and then one file
		// from it; the random upper bound is exclusive, as the comment below notes. Example:
		// distance 1500 and rnd 1 return a random file from m_survMapPathList200[1].
		if(dist < 1000)//一段目は３種類から選択する
		{
			rnd =StMath.random(0, 3);
			//3で分配しているので0～2になる
			if(rnd == 0) return m_survMapPathList100[0][StMath.random(0, m_survMapPathList100[0].Count)];
			if(rnd == 1) return m_survMapPathList200[0][StMath.random(0, m_survMapPathList200[0].Count)];
			return m_survMapPathList300[0][StMath.random(0, m_survMapPathList300[0].Count)];
		}
		else if(dist < 2000)//二段目も３種類から選択する
		{
			rnd =StMath.random(0, 3);
			if(rnd == 0) return m_survMapPathList100[1][StMath.random(0, m_survMapPathList100[1].Count)];
			if(rnd == 1) return m_survMapPathList200[1][StMath.random(0, m_survMapPathList200[1].Count)];
			return m_survMapPathList300[1][StMath.random(0, m_survMapPathList300[1].Count)];
		}
		else
		{
			rnd =StMath.random(0, 3);
			if(rnd == 0) return m_survMapPathList100[2][StMath.random(0, m_survMapPathList100[2].Count)];
			if(rnd == 1) return m_survMapPathList200[2][StMath.random(0, m_survMapPathList200[2].Count)];
			return m_survMapPathList300[2][StMath.random(0, m_survMapPathList300[2].Count)];
		}
	}

	//--------------------------------------------------------
	// MARK:ステージランダム チェックポイント
	//--------------------------------------------------------
	public void stageRandamCheckPoint()
	{
		// Handles at most one checkpoint per call. When the distance reaches
		// m_dist[m_checkPointIndex], the survival speed becomes that checkpoint's m_speed divided
		// by 4.6 (46 gives 10), se tells the effect whether that speed exceeds the runner's own,
		// and the index moves on. Past the last entry nothing more happens.
		StageDataR stData =MapData.m_dataR;

		// チェックポイント残りがない
		if(stData.m_dist.Length <= m_checkPointIndex) return;

		// チェックポイント越えを検知し、状態とエフェクト生成
		if(stData.m_dist[m_checkPointIndex] <= m_runnerObj.getDistanceNow())
		{
			int se =0;
			MapData.m_survivalSpeed =stData.m_speed[m_checkPointIndex] / 4.6f;		// 現在速度取得

			if(MapData.m_survivalSpeed > m_runnerObj.getRunnerCommonParam().m_speed)	// 現在速度が現在キャラの速度より速い
			{
				se = 1;
			}

			// エフェクト生成
			RunSurvivalCheckEffectObj obj =new RunSurvivalCheckEffectObj();
			obj.setup(m_runnerObj, stData.m_dist[m_checkPointIndex], se);
			m_taskMan.addTail(obj, 5, 8);

			m_checkPointIndex++;
		}
	}
	
	//--------------------------------------------------------
	// MARK:ステージランダム エネミー追加
	//--------------------------------------------------------
	public void stageRandamAddEnemy()
	{
		// The enemy uses the stage's m_enemyID animation, preloaded in init, and is set up against
		// the player.
		EnemyBaseObj enemyObj =new EnemyBaseObj();		
		enemyObj.load(PATH_ANIM.RUN_ENEMY(MapData.m_enemyID));
		enemyObj.changeSeq(0, false);
		enemyObj.setCameraTrase(false);
		enemyObj.setup(m_runnerObj);
		enemyObj.setTick(GameGlobal.m_tickAnimeRunGame);
		m_taskMan.addTail(enemyObj, 4, 6);
	}

	//--------------------------------------------------------
	// MARK:ステージランダム 宝箱用ドロップの割り出し
	//--------------------------------------------------------
	public int stageRandamTreasureDropTableIndex(float x)
	{
		// Returns the first of nine thresholds in m_droptableDist that x is below, or 9 when x is
		// past all of them, so the result lies in 0..9. Callers pass the distance from the start
		// position in 64-unit steps. Example with thresholds starting 50, 100: x 75 gives 1.
		for(int cnt =0; cnt <9; cnt++)
		{
			if(x < MapData.m_dataR.m_droptableDist[cnt]){ return cnt; }
		}
		
		//これまでの全ての条件に当てはまらない場合は最後のリストを返しておく、
		return 9;
	}

	//--------------------------------------------------------
	// MARK:クリスタル実行
	//--------------------------------------------------------
	public void stageCrystalExec()
	{
		// Medal only. The remaining time drops by one per pass and stops at 0, which phaseRacePlay
		// treats as time up.
		if(MapData.m_mode != MODE.MEDAL)
		{
			return;
		}
		
		// 残り時間
		if(MapData.m_crystalLimitFrame > 0) MapData.m_crystalLimitFrame--;
		if(m_laterCreateGimmickList == null) return;			// メダルのみの処理

		// Deferred gimmicks whose x is less than 2880 ahead of the player are created through
		// createGimmick and removed from the list. The break after the sixth creation limits each
		// call to six.
		int arrGimCnt =0;

		// ギミック後々生成
		int lx =(int)m_runnerObj.getTrans().x + 2880;
		//1フレームに生成するギミックは６個までに制限する

		for(int i=0; i<m_laterCreateGimmickList.Count; i++)
		{
			if(m_laterCreateGimmickList[i].x < lx)
			{
				createGimmick(m_laterCreateGimmickList[i]);
				m_laterCreateGimmickList.RemoveAt(i);
				
				arrGimCnt++;
				if(arrGimCnt > 5)
				{
					break;
				}
			}
		}
	}

	//--------------------------------------------------------
	// MARK:ゲリラ専用	
	//--------------------------------------------------------
	// ステージ実行
	public void stageGuerrillaExec()
	{
		if(MapData.m_mode != MODE.GUERRILLA)
		{
			return;
		}

		// No swap happens once the last slot is active.
		if(m_checkPointIndex + 1 >= MapData.m_needRunner)
		{
			return;
		}
		
		// Marks accumulate. With m_guerrillaChangeDist 500 then 700, the first swap fires at
		// distance 500 and the second at 1200.
		if(m_runnerObj.getDistanceNow() >= (MapData.m_guerrillaChangeDist[m_checkPointIndex] + m_guerrillaNextDist))
		{
			// 次の変更位置
			m_guerrillaNextDist = m_guerrillaNextDist + MapData.m_guerrillaChangeDist[m_checkPointIndex];

			// インデックス
			m_checkPointIndex++;
			// The outgoing pair's skill and the HP and pinch extensions are released before setup
			// loads the next pair. The distance-skill progress is read before setup and added back
			// afterwards so it carries over the swap.
			m_runnerObj.releaseCharaSpSkill();	// スキル解除
			m_runnerObj.releaseCharaSp(20);		// ＨＰ延長系解除
			m_runnerObj.releaseCharaSp(22);		// ピンチ延長延長解除
			
			// 距離スキル値保存
			int se =m_runnerObj.getSkillDistanceRun();

			// データ変更
			m_runnerObj.setup(m_prSetList[m_checkPointIndex].m_pdata, m_prSetList[m_checkPointIndex].m_rdata, m_uaData);

			// 距離スキル値を再セット
			m_runnerObj.addSkillNextDist(se);

			RunEfChange eff =new RunEfChange();
			eff.setup(m_runnerObj);
			m_taskMan.addTail(eff, 6, 9);
			StSound.playSe(38);
		}
	}
	
	//--------------------------------------------------------
	// MARK:ポーズ
	//--------------------------------------------------------
	public void pause(bool flag)
	{
		// Does nothing during the tutorial main flow.
		if(TutorialManager.checkExecMain())
		{
			return;
		}

		if(flag)
		{
			// Pausing sets the task skip mask, opens the pause screen (given the active slot in
			// guerrilla mode) and remembers the current phase for the return.
			m_taskMan.setExecSkipFlag(DEFAULT_PAUSE_TASK);	// ポーズボタン追加分の1度停止するタスク

			m_pauseObj =new RunPauseObj();
			m_pauseObj.open();
			if(MapData.m_mode == MODE.GUERRILLA)
			{
				m_pauseObj.setRunID(m_checkPointIndex);
			}
			m_taskMan.addTail(m_pauseObj, 12, 15);
			
			m_phasePauseReturn =m_phase;
			m_phase = PHASE.RACE_PAUSE;
		}
		else
		{
			// Resuming clears the skip mask, closes and kills the pause screen if one exists, and
			// returns to the saved phase. Both directions play the same sound.
			m_taskMan.setExecSkipFlag(0);		// 決定時はフラグを返しておく

			if(m_pauseObj != null)
			{
				m_pauseObj.close();
				m_pauseObj.kill();
				m_pauseObj =null;
			}
			m_phase =m_phasePauseReturn;
		}

		StSound.playSe(23);
	}

	//--------------------------------------------------------
	// 順位計算 (アニメにかかわらずX座標で)表示を早くしたかった
	//--------------------------------------------------------
	public void calcRank()
	{
		//現在リストにあるプレイヤーのX値以下を通過したらランクを上げていく
		int rank =1;
		// Counts the other runners whose x is at or ahead of the player's, so a tie counts as
		// ahead. Example: ghosts at x 100, 250 and 300 with the player at 250 give rank 3. The
		// result is written to MapData, the UI and the runner.
		for(int i=0; i<m_runnerList.Count; i++)
		{
			if(m_runnerList[i] == m_runnerObj)	// 自分
			{
				continue;
			}

			if(m_runnerList[i].getTrans().x >= m_runnerObj.getTrans().x)
			{
				rank++;
			}
		}

		MapData.m_rankNow =rank;
		m_uiObj.setRank(rank);
		m_runnerObj.setRank(rank);
	}

	//--------------------------------------------------------
	// ギミック配置
	//--------------------------------------------------------
	public void placementGimmick()
	{
		// Walks every object in MapData.m_tiledData and creates the gimmick for its map event
		// category. Each call reloads the event table and appends m_runnerCount new per-runner
		// lists; in medal mode it also starts a new deferred list.
		TiledMapData tmx =MapData.m_tiledData;

		// DBファイル読み込み
		m_mapEvDB = new Db_MapEvent();
		m_mapEvDB.init(PATH_DB.MAP_EVENT(1), true);

		// 個人用ギミックリスト作成
		for(int i=0; i<m_runnerCount; i++)
		{
			m_indGimLists.Add(new List<RunGimmickBaseObj>());
		}

		// 後々生成するギミックリストの作成
		if((int)MapData.m_mode == (int)MODE.MEDAL)
		{
			m_laterCreateGimmickList =new List<TiledMapObjData>();
		}

		// ギミックの配置	
		TiledMapObjData obj, nextObj;
		int data_idx =0;
		Db_MapEventInfo mydb;

		for(int i=0; i<tmx.m_objCount; i++)
		{
			obj = tmx.m_objData[i];
			// The object type is a 1-based row in the event table; types past the end of the table
			// are skipped.
			data_idx = obj.type - 1;

			// DBチェック
			if(data_idx +1 > m_mapEvDB.getDataCount()) continue;
			mydb = m_mapEvDB.getData(data_idx);

			// モード別に「後々生成するギミック」に格納
			if(MapData.m_mode == MODE.MEDAL && checkLaterCreateGimmick(mydb.category) && obj.x > 12800)
			{	
				// Medal mode defers objects of deferrable categories beyond x 12800;
				// stageCrystalExec creates them later.
				m_laterCreateGimmickList.Add(obj);
				continue;
			}

			switch(mydb.category)
			{
				// START and GOAL set their MapData position at object y - 64 and draw their line
				// at y + 64.
				case 1:		// START
					MapData.m_startPos.x = obj.x;
					MapData.m_startPos.y = obj.y - 64;		
					RunStartGoalLineObj startObj =new RunStartGoalLineObj();
					startObj.setTransXYZ(obj.x, obj.y + 64, 0);
					startObj.setCameraTrase(false);
					startObj.setupStart();
					m_taskMan.addTail(startObj, 2, 4);
					break;
				case 2:		// GOAL
					MapData.m_goalPos.x = obj.x;
					MapData.m_goalPos.y = obj.y - 64;		
					RunStartGoalLineObj goalObj =new RunStartGoalLineObj();
					goalObj.setTransXYZ(obj.x, obj.y + 64, 0);
					goalObj.setCameraTrase(false);
					goalObj.setupGoal();
					m_taskMan.addTail(goalObj, 2, 4);
					break;
				case 3:		// 底無し範囲外
					// Records the bottom height from this x on, for falls past the map.
					MapData.bottomDataAdd(new MapBottomData()
					{
						m_x = obj.x, 
						m_bottom = obj.y, 
					});
					break;
				case 5:		// リスポン地点
					RunCheckPointObj chkObj =new RunCheckPointObj();
					chkObj.setTransXYZ(obj.x, obj.y, 0);
					chkObj.setCameraTrase(false);
					chkObj.setup();
					m_taskMan.addTail(chkObj, 2, 4);
					break;
				case 10:	// アイテムボックス
					RunItemBoxObj itemBoxObj =new RunItemBoxObj();
					itemBoxObj.setTransXYZ(obj.x, obj.y + 64, 0);
					itemBoxObj.setCameraTrase(false);
					itemBoxObj.setup();
					m_taskMan.addTail(itemBoxObj, 3, 5);
					MapData.itemBoxAdd(itemBoxObj);			// マスプロ用
					break;	
				case 11:	// お宝図
					// The treasure and crystal masters are each created once, on first use, and
					// their animation player is shared by every treasure or crystal.
					if(m_treasureMaster == null)
					{
						m_treasureMaster = new RunTreasureMasterObj();
						m_treasureMaster.setup();
						m_taskMan.addTail(m_treasureMaster, 3, 5);
					}
					RunTreasureObj tobj =new RunTreasureObj();
					tobj.setTransXYZ(obj.x, obj.y + 64, 0);
					tobj.setCameraTrase(false);
					tobj.setup(m_treasureMaster.getSsaPlayer());
					m_taskMan.addTail(tobj, 3, 5);
					tobj.regist();
					if(MapData.m_mode == MODE.SURVIVAL)
					{
						// In survival mode the drop table index comes from the distance to the
						// start position in 64-unit steps.
						tobj.setDropTableIdx(stageRandamTreasureDropTableIndex((obj.x - MapData.m_startPos.x) / 64.0f));
					}
					break;
				case 12:	// スターピース
					if(m_crystalMaster == null)
					{
						m_crystalMaster = new RunCrystalMasterObj();
						m_crystalMaster.setup();
						m_taskMan.addTail(m_crystalMaster, 3, 5);
					}
					RunCrystalObj obj12 =new RunCrystalObj();
					obj12.setTransXYZ(obj.x, obj.y + 64, 0);
					obj12.setCameraTrase(false);
					obj12.setup(m_crystalMaster.getSsaPlayer());
					m_taskMan.addTail(obj12, 3, 5);
					break;
				case 20:	// 環境「火山灰」開始
				case 21:	// 環境「火山岩」開始
				case 22:	// 環境「水槽」開始
					// Environment codes: categories 20 to 22 become m_env 1 to 3 with m_type 0,
					// weather 30 to 33 become 1 to 4 with m_type 1, and wind 40 to 42 become 0 to
					// 2 with m_type 2.
					MapEnvironmentData envData =new MapEnvironmentData();
					envData.m_type =0;
					envData.m_env =mydb.category - 20 + 1;
					envData.m_x =obj.x;
					MapData.environmentDataAdd(envData);
					break;
				case 30:	// 天気「晴れ」開始
				case 31:	// 天気「曇り」開始
				case 32:	// 天気「雨」開始
				case 33:	// 天気「雪」開始
					MapEnvironmentData wData =new MapEnvironmentData();
					wData.m_type =1;
					wData.m_env =mydb.category - 30 + 1;
					wData.m_x =obj.x;
					// m_env 3 (category 32) flags rain and m_env 4 (category 33) flags snow for
					// preloading in init.
					MapData.environmentDataAdd(wData);

					// 読み込みリソースフラグ
					if(wData.m_env == 3)
					{
						m_resLoadWeatherRain = 1;
					}
					else if(wData.m_env == 4)
					{
						m_resLoadWeatherSnow = 1;
					}
					break;
				case 40:	// 風「北風」開始
				case 41:	// 風「南風」開始
				case 42:	// 風「つむじ」開始
					MapEnvironmentData waData =new MapEnvironmentData();
					waData.m_type =2;
					waData.m_env =mydb.category - 40 + 0;
					waData.m_x =obj.x;
					MapData.environmentDataAdd(waData);

					// 読み込みリソースフラグ
					m_resLoadWeatherWind = 1;
					break;
				case 50:	// 雷
					RunThunderSingleObj thunder =new RunThunderSingleObj();
					thunder.setTransXYZ(obj.x, obj.y + 32, 0);
					thunder.setCameraTrase(false);
					thunder.setup(mydb);
					m_taskMan.addTail(thunder, 2, 4);
					break;
				case 100:	// 岩
					RunGimRockObj GimRock =new RunGimRockObj();
					GimRock.setTransXYZ(obj.x, obj.y, 0);
					GimRock.setCameraTrase(false);
					GimRock.setup(mydb);
					m_taskMan.addTail(GimRock, 2, 4);
					GimRock.regist();
					break;
				case 101:	// 床下落連結
					// A linked floor absorbs up to 10 following objects of the same type on the
					// same y whose x lies within (linkCnt+1)*64+1 of the first, and advances i
					// past them so the outer loop skips them. Example: same-type objects at x 0,
					// 64 and 128 on one row give linkCnt 2 and one floor covering all three.
					int linkCnt =0;
					for(int j=0; j<10; j++)
					{
						if(i + 1 < tmx.m_objCount)
						{
							nextObj = tmx.m_objData[i + 1];
							if(nextObj.type == obj.type && nextObj.x <= obj.x + (linkCnt+1) * 64 + 1 && nextObj.y == obj.y)
							{
								linkCnt++;
								i++;
							}
							else break;
						}
						else break;
					}

					// 個人でインスタンス作成
					for(int j=0; j<m_runnerCount; j++)
					{
						// One floor per runner: indices below m_runnerCount - 1 are marked with
						// ghostObj(j), the last one belongs to the player, and each instance
						// registers in that runner's own list.
						RunGimmickMapFloorMoveObj moveFloorObj =new RunGimmickMapFloorMoveObj();
						if(j == m_runnerCount - 1){}
						else moveFloorObj.ghostObj(j);
						
						moveFloorObj.setTransXYZ(obj.x, obj.y + 64, 0);
						moveFloorObj.setCameraTrase(false);
						moveFloorObj.setup(mydb, linkCnt);
						m_taskMan.addTail(moveFloorObj, 2, 4);
						moveFloorObj.setRegistList(m_indGimLists[j]);
						moveFloorObj.regist();
					}
					break;
				case 102:	// 床崩れ連結
					linkCnt =0;
					for(int j=0; j<10; j++)
					{
						if(i + 1 < tmx.m_objCount)
						{
							nextObj = tmx.m_objData[i + 1];
							if(nextObj.type == obj.type && nextObj.x <= obj.x + (linkCnt+1) * 64 + 1 && nextObj.y == obj.y)
							{
								linkCnt++;
								i++;
							}
							else break;
						}
						else break;
					}

					// 個人でインスタンス作成
					for(int j=0; j<m_runnerCount; j++)
					{
						// Created per runner in the same way as the moving floor above.
						RunGimmickMapFloorFallObj fallFloorObj =new RunGimmickMapFloorFallObj();
						if(j == m_runnerCount - 1){}
						else fallFloorObj.ghostObj(j);
						
						fallFloorObj.setTransXYZ(obj.x, obj.y + 64, 0);
						fallFloorObj.setCameraTrase(false);
						fallFloorObj.setup(mydb, linkCnt);
						m_taskMan.addTail(fallFloorObj, 2, 4);
						fallFloorObj.setRegistList(m_indGimLists[j]);
						fallFloorObj.regist();
					}
					break;
				case 103:	// 隕石
					RunGimMeteorObj met =new RunGimMeteorObj();
					met.setTransXYZ(obj.x, obj.y, 0);
					met.setCameraTrase(false);
					met.setup(mydb);
					m_taskMan.addTail(met, 2, 4);
					break;
				case 104:	// 落石
					RunGimFallRockObj fallRock =new RunGimFallRockObj();
					fallRock.setTransXYZ(obj.x, obj.y, 0);
					fallRock.setCameraTrase(false);
					fallRock.setup(mydb);
					m_taskMan.addTail(fallRock, 2, 4);
					break;
				case 105:	// 振り子
					RunGimPendulumObj obj105 =new RunGimPendulumObj();
					obj105.setTransXYZ(obj.x, obj.y + 32, 0);
					obj105.setCameraTrase(false);
					obj105.setup(mydb);
					m_taskMan.addTail(obj105, 2, 4);
					obj105.regist();
					break;
				case 106:	// 針
					RunGimNeedleObj gmNeedle =new RunGimNeedleObj();
					gmNeedle.setTransXYZ(obj.x, obj.y, 0);
					gmNeedle.setCameraTrase(false);
					gmNeedle.setUVSqueezeFlag(true, 1f);
					gmNeedle.setup(mydb);
					m_taskMan.addTail(gmNeedle, 2, 2);
					break;
				case 107:	// ジャンプ
					RunGimmickJumpObj obj107 =new RunGimmickJumpObj();
					obj107.setTransXYZ(obj.x+32, obj.y + 64, 0);
					obj107.setCameraTrase(false);
					obj107.setup(mydb);
					m_taskMan.addTail(obj107, 2, 4);
					obj107.regist();
					break;
				case 108:	// 重力低下
					RunGimmickGravityObj obj108 =new RunGimmickGravityObj();
					obj108.setTransXYZ(obj.x+32, obj.y + 64, 0);
					obj108.setCameraTrase(false);
					obj108.setup(0);
					m_taskMan.addTail(obj108, 2, 4);
					obj108.regist();
					break;
				case 109:	// 重力増加
					RunGimmickGravityObj obj109 =new RunGimmickGravityObj();
					obj109.setTransXYZ(obj.x+32, obj.y + 64, 0);
					obj109.setCameraTrase(false);
					obj109.setup(1);	// 1が増加
					m_taskMan.addTail(obj109, 2, 4);
					obj109.regist();
					break;
				case 110:	// 個人無敵ジャンプ
					RunGimmickDashObj obj110 =new RunGimmickDashObj();
					obj110.setTransXYZ(obj.x, obj.y + 64, 0);
					obj110.setCameraTrase(false);
					obj110.setup(mydb);
					// Added with addHead rather than addTail, which puts it at the front of the
					// task list.
					m_taskMan.addHead(obj110, 2, 4);
					obj110.regist();
					break;
				case 111:	// 炎ギミック
					RunGimBurnerObj obj111 =new RunGimBurnerObj();
					obj111.setTransXYZ(obj.x, obj.y, 0);
					obj111.setCameraTrase(false);
					obj111.setup(mydb);
					m_taskMan.addTail(obj111, 2, 2);
					obj111.regist();
					break;
				case 112:	// 毒沼
					RunGimPoisonObj obj112 =new RunGimPoisonObj();
					obj112.setTransXYZ(obj.x, obj.y, 0);
					obj112.setCameraTrase(false);
					obj112.setup(mydb);
					m_taskMan.addTail(obj112, 2, 2);
					obj112.regist();
					break;
				case 113:	// マグマ
					int linkCnt113 =0;
					for(int j=0; j<10; j++)
					{
						if(i + 1 < tmx.m_objCount)
						{
							nextObj = tmx.m_objData[i + 1];
							if(nextObj.type == obj.type && nextObj.x <= obj.x + (linkCnt113+1) * 64 + 1 && nextObj.y == obj.y)
							{
								linkCnt113++;
								i++;
							}
							else break;
						}
						else break;
					}
					// Linked the same way as the floors above, but created once rather than per
					// runner.
					RunGimDamageFloorObj obj113 =new RunGimDamageFloorObj();
					obj113.setTransXYZ(obj.x, obj.y + 64, 0);
					obj113.setCameraTrase(false);
					obj113.setup(mydb, linkCnt113);
					m_taskMan.addHead(obj113, 2, 4);
					obj113.regist();
					break;
				case 114:	// 地雷
					RunGimMineObj obj114 =new RunGimMineObj();
					obj114.setTransXYZ(obj.x, obj.y, 0);
					obj114.setCameraTrase(false);
					obj114.setup(mydb);
					m_taskMan.addTail(obj114, 2, 2);
					obj114.regist();
					break;
				case 115:	// フライアウト
					RunGimFlyOutObj obj115 =new RunGimFlyOutObj();
					obj115.setTransXYZ(obj.x, obj.y, 0);
					obj115.setCameraTrase(false);
					obj115.setup(mydb);
					m_taskMan.addTail(obj115, 2, 2);
					obj115.regist();
					break;
			}
		}
	}

	//--------------------------------------------------------
	// メダルモードで後々生成対象化または即生成
	//--------------------------------------------------------
	public bool checkLaterCreateGimmick(int category)
	{
		// Returns true for the categories medal mode may defer. Start, goal, linked floors (101,
		// 102, 113) and categories 104 to 106, 110 to 112 and 115 return false and are placed at
		// once.
		switch(category)
		{
		case 20:	// 環境「火山灰」開始
		case 21:	// 環境「火山岩」開始
		case 22:	// 環境「水槽」開始
			
		case 30:	// 天気「晴れ」開始
		case 31:	// 天気「曇り」開始
		case 32:	// 天気「雨」開始
		case 33:	// 天気「雪」開始
			
		case 3:		// 底無し

		case 5:		// リスポン地点
		case 10:	// アイテムボックス
		case 11:	// お宝図
		case 12:	// スターピース

		case 107:	// ジャンプ
		case 108:	// 重力低下
		case 109:	// 重力増加
			
		case 114:	// 地雷

		case 100:	// 岩
		case 103:	// 隕石

		case 40:	// 風「北風」開始
		case 41:	// 風「南風」開始
		case 42:	// 風「つむじ」開始

		case 50:	// 雷
			return true;
		}
		return false;
	}

	//--------------------------------------------------------
	// ギミック生成
	//--------------------------------------------------------
	public void createGimmick(TiledMapObjData data)
	{
		// Creates one deferred object the way placementGimmick would. There is no table bounds
		// check, since only objects that passed it in placementGimmick reach here. Categories 107
		// to 109 are added at the head here.
		int data_idx =0;
		Db_MapEventInfo mydb;
		
		data_idx = data.type - 1;
		mydb = m_mapEvDB.getData(data_idx);

		switch(mydb.category)
		{
		case 3:		// 底無し範囲外
			MapData.bottomDataAdd(new MapBottomData()
				{
					m_x = data.x, 
					m_bottom = data.y, 
				});
			break;
		case 5:		// リスポン地点
			RunCheckPointObj chkObj =new RunCheckPointObj();
			chkObj.setTransXYZ(data.x, data.y, 0);
			chkObj.setCameraTrase(false);
			chkObj.setup();
			m_taskMan.addTail(chkObj, 2, 4);
			break;
		case 10:	// アイテムボックス
			RunItemBoxObj itemBoxObj =new RunItemBoxObj();
			itemBoxObj.setTransXYZ(data.x, data.y + 64, 0);
			itemBoxObj.setCameraTrase(false);
			itemBoxObj.setup();
			m_taskMan.addTail(itemBoxObj, 3, 5);
			MapData.itemBoxAdd(itemBoxObj);			// マスプロ用
			break;	
		case 11:	// お宝図
			if(m_treasureMaster == null)
			{
				m_treasureMaster = new RunTreasureMasterObj();
				m_treasureMaster.setup();
				m_taskMan.addTail(m_treasureMaster, 3, 5);
			}
			RunTreasureObj tobj =new RunTreasureObj();
			tobj.setTransXYZ(data.x, data.y + 64, 0);
			tobj.setCameraTrase(false);
			tobj.setup(m_treasureMaster.getSsaPlayer());
			m_taskMan.addTail(tobj, 3, 5);
			tobj.regist();
			if(MapData.m_mode == MODE.SURVIVAL)
			{
				// Same drop table lookup as in placementGimmick.
				tobj.setDropTableIdx(stageRandamTreasureDropTableIndex((data.x - MapData.m_startPos.x) / 64));
			}
			break;
		case 12:	// スターピース
			if(m_crystalMaster == null)
			{
				m_crystalMaster = new RunCrystalMasterObj();
				m_crystalMaster.setup();
				m_taskMan.addTail(m_crystalMaster, 3, 5);
			}
			RunCrystalObj obj12 =new RunCrystalObj();
			obj12.setTransXYZ(data.x, data.y + 64, 0);
			obj12.setCameraTrase(false);
			obj12.setup(m_crystalMaster.getSsaPlayer());
			m_taskMan.addTail(obj12, 3, 5);
			break;
		case 20:	// 環境「火山灰」開始
		case 21:	// 環境「火山岩」開始
		case 22:	// 環境「水槽」開始
			MapEnvironmentData envData =new MapEnvironmentData();
			envData.m_type =0;
			envData.m_env =mydb.category - 20 + 1;
			envData.m_x =data.x;
			MapData.environmentDataAdd(envData);
			break;
		case 30:	// 天気「晴れ」開始
		case 31:	// 天気「曇り」開始
		case 32:	// 天気「雨」開始
		case 33:	// 天気「雪」開始
			MapEnvironmentData wData =new MapEnvironmentData();
			wData.m_type =1;
			wData.m_env =mydb.category - 30 + 1;
			wData.m_x =data.x;
			MapData.environmentDataAdd(wData);

			// 読み込みリソースフラグ
			if(wData.m_env == 3)
			{
				m_resLoadWeatherRain = 1;
			}
			else if(wData.m_env == 4)
			{
				m_resLoadWeatherSnow = 1;
			}
			break;
		case 40:	// 風「北風」開始
		case 41:	// 風「南風」開始
		case 42:	// 風「つむじ」開始
			MapEnvironmentData waData =new MapEnvironmentData();
			waData.m_type =2;
			waData.m_env =mydb.category - 40 + 0;
			waData.m_x =data.x;
			MapData.environmentDataAdd(waData);

			// 読み込みリソースフラグ
			m_resLoadWeatherWind = 1;
			break;
		case 50:	// 雷
			RunThunderSingleObj thunder =new RunThunderSingleObj();
			thunder.setTransXYZ(data.x, data.y + 32, 0);
			thunder.setCameraTrase(false);
			thunder.setup(mydb);
			m_taskMan.addTail(thunder, 2, 4);
			break;
		case 100:	// 岩
			RunGimRockObj GimRock =new RunGimRockObj();
			GimRock.setTransXYZ(data.x, data.y, 0);
			GimRock.setCameraTrase(false);
			GimRock.setup(mydb);
			m_taskMan.addTail(GimRock, 2, 4);
			GimRock.regist();
			break;
		case 103:	// 隕石
			RunGimMeteorObj met =new RunGimMeteorObj();			
			met.setTransXYZ(data.x, data.y, 0);
			met.setCameraTrase(false);
			met.setup(mydb);
			m_taskMan.addTail(met, 2, 4);
			break;
		case 104:	// 落石
			RunGimFallRockObj fallRock =new RunGimFallRockObj();
			fallRock.setTransXYZ(data.x, data.y, 0);
			fallRock.setCameraTrase(false);
			fallRock.setup(mydb);
			m_taskMan.addTail(fallRock, 2, 4);
			break;
		case 105:	// 振り子
			RunGimPendulumObj obj105 =new RunGimPendulumObj();
			obj105.setTransXYZ(data.x, data.y + 32, 0);
			obj105.setCameraTrase(false);
			obj105.setup(mydb);
			m_taskMan.addTail(obj105, 2, 4);
			obj105.regist();
			break;
		case 106:	// 針
			RunGimNeedleObj gmNeedle =new RunGimNeedleObj();
			gmNeedle.setTransXYZ(data.x, data.y, 0);
			gmNeedle.setCameraTrase(false);
			gmNeedle.setUVSqueezeFlag(true, 1f);
			gmNeedle.setup(mydb);
			m_taskMan.addTail(gmNeedle, 2, 2);
			break;
		case 107:	// ジャンプ
			RunGimmickJumpObj obj107 =new RunGimmickJumpObj();
			obj107.setTransXYZ(data.x+32, data.y + 64, 0);
			obj107.setCameraTrase(false);
			obj107.setup(mydb);
			m_taskMan.addHead(obj107, 2, 4);
			obj107.regist();
			break;
		case 108:	// 重力低下
			RunGimmickGravityObj obj108 =new RunGimmickGravityObj();
			obj108.setTransXYZ(data.x+32, data.y + 64, 0);
			obj108.setCameraTrase(false);
			obj108.setup(0);
			m_taskMan.addHead(obj108, 2, 4);
			obj108.regist();
			break;
		case 109:	// 重力増加
			RunGimmickGravityObj obj109 =new RunGimmickGravityObj();
			obj109.setTransXYZ(data.x+32, data.y + 64, 0);
			obj109.setCameraTrase(false);
			obj109.setup(1);	// 1が増加
			m_taskMan.addHead(obj109, 2, 4);
			obj109.regist();
			break;
		case 110:	// 個人無敵ジャンプ
			RunGimmickDashObj obj110 =new RunGimmickDashObj();
			obj110.setTransXYZ(data.x, data.y + 64, 0);
			obj110.setCameraTrase(false);
			obj110.setup(mydb);
			m_taskMan.addHead(obj110, 2, 4);
			obj110.regist();
			break;
		case 111:	// 炎ギミック
			RunGimBurnerObj obj111 =new RunGimBurnerObj();
			obj111.setTransXYZ(data.x, data.y, 0);
			obj111.setCameraTrase(false);
			obj111.setup(mydb);
			m_taskMan.addTail(obj111, 2, 2);
			obj111.regist();
			break;
		case 112:	// 毒沼
			RunGimPoisonObj obj112 =new RunGimPoisonObj();
			obj112.setTransXYZ(data.x, data.y, 0);
			obj112.setCameraTrase(false);
			obj112.setup(mydb);
			m_taskMan.addTail(obj112, 2, 2);
			obj112.regist();
			break;
		case 114:	// 地雷
			RunGimMineObj obj114 =new RunGimMineObj();
			obj114.setTransXYZ(data.x, data.y, 0);
			obj114.setCameraTrase(false);
			obj114.setup(mydb);
			m_taskMan.addTail(obj114, 2, 2);
			obj114.regist();
			break;
		case 115:	// フライアウト
			RunGimFlyOutObj obj115 =new RunGimFlyOutObj();
			obj115.setTransXYZ(data.x, data.y, 0);
			obj115.setCameraTrase(false);
			obj115.setup(mydb);
			m_taskMan.addTail(obj115, 2, 2);
			obj115.regist();
			break;
		}
	}

	//--------------------------------------------------------
	// BGM制御
	//--------------------------------------------------------
	public void bgmRunControl()
	{
		// Step 0 chooses track 23 while checkCharaSpState(100) holds and the map BGM otherwise; a
		// change moves to step 1, which plays the track on the next call and returns to 0.
		switch(m_bgmRunPhase)
		{
		// BGMとしてどの音楽を再生するべきかチェック
		case 0:
			int bgm =0;
			if(m_runnerObj.checkCharaSpState(100))	bgm = 23;
			else bgm = MapData.m_bgmID;
			
			if(m_bgmRun != bgm)
			{
				m_bgmRun = bgm;
				m_bgmRunPhase++;
			}
			break;
		// 再生処理。 このメソッドは再生命令のため、現在がBGMのフェイドアウト中でキャンセルされないケースも発生しうる
		// その場合0に戻すことで継続再生を試みる
		case 1:
			// 再生
			StSound.playBgm(m_bgmRun, true);
			m_bgmRunPhase =0;
			break;
		}
	}
	
	//--------------------------------------------------------
	// MARK:フェーズ別処理 スタート開始待ち
	//--------------------------------------------------------
	// スタート開始待ち
	public void phaseStart()
	{
		// フェードが終わったら
		if(!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch(m_phaseStart)
		{
		// Ghost mode first detours to TEX_ATLAS. m_phaseStart advances here, before that phase
		// returns to START, so the flow then continues at step 1.
		case 0:
			switch(MapData.m_mode)
			{
			case MODE.GHOST:		// 素材情報読み込みへ
				m_phase = PHASE.TEX_ATLAS;
				break;
			case MODE.SURVIVAL:		// 読み込まない
			case MODE.MEDAL:		// 読み込まない
			case MODE.GUERRILLA:		// 読み込まない

				break;
			}
			m_phaseStart++;
			break;
		// フェードイン開始
		case 1:
			// Starts the fade and adds the stage title (ghost mode only) and the start effect.
			// Survival skips the normal countdown setup and sends RACE_READY to its own branch at
			// step 10.
			SceneManager.fade(1, 8);
			createStageTitle();

			// スタート演出生成(サバイバル以外は設定も行う)
			m_startObj = new RunStartObj();
			m_taskMan.addTail(m_startObj, 11, 14);
			switch(MapData.m_mode)
			{
			case MODE.GHOST:
			case MODE.MEDAL:
			case MODE.GUERRILLA:
				m_startObj.setup();
				break;
			case MODE.SURVIVAL:
				m_phaseRaceReady = 10;
				break;
			}
			
			m_phaseStart++;
			break;
		// 装備アイテム使用アナウンス
		case 2:
			// The equipment-use announcement is added just before the ready phase begins.
			m_equipItemUseAnnounceObj = new EquipItemUseAnnounceObj();
			m_taskMan.addTail(m_equipItemUseAnnounceObj, 11, 14);
			
			m_phase = PHASE.RACE_READY;
			break;
		}
	}

	//--------------------------------------------------------
	// MARK:フェーズ別処理 テクスチャアトラス生成
	//--------------------------------------------------------
	// テクスチャアトラス生成
	public void phaseTexAtlas()
	{
		// Steps 0 and 1 loop once per runner, and the loading indicator stays on until every
		// runner is done. Step 10 clears each runner's source texture references and the cache,
		// then returns to START.
		switch(m_phaseTexAtlas)
		{
		case 0:
			// 終了チェック
			if(m_texAtlasIndex >= m_runnerList.Count)
			{
				LCViewController.m_loading = false;
				m_texAtlas =null;
				m_phaseTexAtlas =10;
			}
            else
            {
                LCViewController.m_loading = true;
                m_phaseTexAtlas++;
            }
			break;
		case 1:
			// テクスチャアトラス生成
			m_texAtlas =new TextureAtlas(string.Format("player_atlas_tex_{0:00}", m_texAtlasIndex));
			// Each runner gets its own atlas built from its porter and rider texture paths, named
			// by index (player_atlas_tex_00, _01 and so on), registered with ResourceBinder and
			// assigned before the loop moves to the next runner.
			m_texAtlas.addTexture(m_runnerList[m_texAtlasIndex].getPorterTexInfo().m_texPath, false);
			m_texAtlas.addTexture(m_runnerList[m_texAtlasIndex].getRiderTexInfo().m_texPath, false);
			m_texAtlas.textureApply(false, true);

			// リソースに登録
			ResourceBinder.addTexture(m_texAtlas.getTexturePath(), m_texAtlas.getTexture());

			// アトラスを設定
			m_runnerList[m_texAtlasIndex].setPRTextureAtlas(m_texAtlas);

			m_texAtlasIndex++;
			m_phaseTexAtlas =0;
			break;
		case 10:
			// テクスチャ解放
			StTextureInfo texInfo =null;
			for(int i=0; i<m_runnerList.Count; i++)
			{
				texInfo = m_runnerList[i].getPorterTexInfo();
				texInfo.m_tex = null;
				texInfo = m_runnerList[i].getRiderTexInfo();
				texInfo.m_tex = null;
			}
			ResourceBinder.clearCache();

			m_phase = PHASE.START;
			break;
		}
	}
	
	//--------------------------------------------------------
	// MARK:フェーズ別処理 スタート準備待ち
	//--------------------------------------------------------
	// レース準備待ち
	public void phaseRaceReady()
	{
		// ポーズチェック
		if(ButtonManager.checkPressKey("ポーズ", true) || Input.GetKeyDown(KeyCode.Escape))		// ポーズで戻るのは脱出ボタンで
		{
			// Pause and Escape are checked before the wait timer, so they also work during the
			// delay.
			pause(true);
			return;
		}
		// 時間待ち
		else if(m_waitTime >0)
		{
			// m_waitTime delays the next step by that many passes of exec's loop.
			m_waitTime--;
			return;
		}

		switch(m_phaseRaceReady)
		{
		// スタート位置へキャラ移動開始
		case 0:
			// Sends every runner toward the start position.
			for(int i=0; i<m_runnerList.Count; i++)
			{
				 m_runnerList[i].shiftReady();
			}

			m_phaseRaceReady++;
			break;
		// ゲーム内プレイヤー全員がスタート位置についたかチェック
		case 1:
			// Waits until every runner reports ready, then waits 30 passes before the title check.
			for(int i=0; i<m_runnerList.Count; i++)
			{
				if(m_runnerList[i].checkReady() == false)
				{
					return;
				}
			}
			
			// スタートエフェクト演出開始
			m_waitTime = 30;
			m_phaseRaceReady++;
			break;
		case 2:
			// The countdown starts only after the stage title (ghost mode) has finished.
			if(!checkFinishStageTitle())
			{
				break;
			}

			m_startObj.phaseCount();
			m_phaseRaceReady++;
			break;
		// スタートエフェクト 3、2、1 終了まで待つ
		case 3:
			if(m_startObj.checkEndCount()) m_phaseRaceReady++;

			// ペナルティチェック
			if(StTouch.getTrigger() && m_startObj.checkPenalty())
			{
				// A touch during the countdown, while the start effect reports a penalty, marks a
				// penalty on the player.
				m_runnerObj.enablePenalty();
			}
			break;
		// スタート演出設定
		case 4:
			// Go: all runners switch to play and the map BGM begins.
			m_startObj.phaseGo();
			for(int i=0; i<m_runnerList.Count; i++)
			{
				m_runnerList[i].shiftPlay();
			}

			StSound.playBgm(MapData.m_bgmID, true);
			m_phase = PHASE.RACE_PLAY;
			break;
		// サバイバルスタート
		case 10:
			// Survival branch: a 60-pass wait, then the start effect's ready step, then the player
			// moves to its survival start. RACE_PLAY is entered at step 2, which skips the gate-in
			// touch.
			m_waitTime = 60;
			m_phaseRaceReady++;
			break;
		case 11:
			m_startObj.phaseReady();
			m_phaseRaceReady++;
			break;
		case 12:
			if(m_startObj.checkEndCount())
			{
				m_runnerObj.shiftReadySurvival();
				m_phaseRaceReady++;
			}
			break;
		case 13:
			if(m_runnerObj.checkReadySurvival())
			{
				m_startObj.phaseGo();
				StSound.playBgm(MapData.m_bgmID, true);
				m_phase = PHASE.RACE_PLAY;
				m_phaseRacePlay =2;
			}
			break;
		}
	}

	//--------------------------------------------------------
	// MARK:フェーズ別処理 レース中
	//--------------------------------------------------------
	// レース中
	public void phaseRacePlay()
	{
		// BGM
		bgmRunControl();

		// ポーズチェック
		if(ButtonManager.checkPressKey("ポーズ", true) || Input.GetKeyDown(KeyCode.Escape))		// ポーズで戻るのは脱出ボタンで
		{
			pause(true);
			return;
		}

		// キー制御
		switch(m_phaseRacePlay)
		{
		// キー待ち(ゲートイン)
		case 0:
			// Gate-in: a touch, or the idle timer reaching 0, sends key flag 1 and moves on.
			if(StTouch.getTrigger())
			{
				m_runnerObj.keyEnter(1u);
				m_phaseRacePlay++;
			}
			else
			{
				m_startTimer--;
				if(m_startTimer <= 0)
				{
					// 放置時は自動でダッシュ開始
					m_runnerObj.keyEnter(1u);
					m_phaseRacePlay++;
				}
			}
			break;
		// 放置防止
		case 1:
			// ホールドが終わったたら制御開始
			if(!StTouch.getHold())
			{
				// Key handling starts only once no hold is active, so the touch that started the
				// run is not read as a command.
				m_phaseRacePlay++;
			}
			break;
		// キー通常処理
		case 2:
			// ジャンプ
			if(ButtonManager.checkPressKey("ジャンプ", true))
			{
				// Jump, item and skill send flags 2, 4 and 8; more than one can be sent in the
				// same pass.
				m_runnerObj.keyEnter(2u);
			}
			// アイテム
			if(ButtonManager.checkPressKey("アイテム", true))
			{
				m_runnerObj.keyEnter(4u);
			}
			// スキル
			if(ButtonManager.checkPressKey("スキル", true))
			{
				m_runnerObj.keyEnter(8u);
			}
			break;
		}

		// レース時間計算
		MapData.m_time++;
		
		// ゲームオーバーチェック
		if(m_runnerObj.checkGameOver())
		{
			// Game over and goal are checked in that order on every pass, so if both happen in one
			// pass the goal phase wins.
			m_phase = PHASE.RACE_GAMEOVER;
		}
		
		// ゴールチェック
		if(m_runnerObj.getTrans().x > MapData.m_goalPos.x)
		{
			// The goal is reached once the player's x is past MapData.m_goalPos.x.
			m_runnerObj.shiftGoal();
			m_phase = PHASE.RACE_GOAL;
		}
	
		// メダルモードで時間切れチェック
		if(MapData.m_mode == MODE.MEDAL && MapData.m_crystalLimitFrame <= 0)
		{
			// When medal time is up, keys are reset, and the run becomes a game over only once the
			// runner's speed has dropped to 0.
			m_runnerObj.keyReset();
			if(m_runnerObj.getSpeedNow() <= 0)
			{
				m_phase = PHASE.RACE_GAMEOVER;
			}
		}
		
		// 順位
		calcRank();
		
		// ステージ追加
		stageRandamAdd();
		
		// クリスタル実行
		stageCrystalExec();
		
		// ゲリラ実行
		stageGuerrillaExec();
		
		// エフェクト制御
		RunEffectManager.exec();

		// 危険エリア検索
		m_runnerObj.searchDangerHole();
		
		// ゴースト記録更新
		if(m_runnerObj.checkCharaSpState(400))		// ゆっくりモーションは毎フレーム更新
		{
			// The interval follows the runner's slow-motion states: 9999 for state 400, 3 for 401,
			// and 1 otherwise.
			m_ghostUpdataFrame =9999;
		}
		else if(m_runnerObj.checkCharaSpState(401))	// ちょっとゆっくりモーションはたまに更新
		{
			m_ghostUpdataFrame =3;
		}
		else m_ghostUpdataFrame =1;
		MapData.updataFrameParam(m_ghostUpdataFrame);
	}

	//--------------------------------------------------------
	// MARK:フェーズ別処理 ゴール
	//--------------------------------------------------------
	public void phaseRaceGoal()
	{
		// フェードが終わったら
		if(!SceneManager.checkFadeEnd())
		{
			// Steps wait for any running fade to finish.
			return;
		}
		
		switch(m_phaseRaceGoal)
		{
		// ゴール演出生成
		case 0:
			StSound.playJingle(1, false);

			// The time-based rank replaces the x-based one from calcRank before the goal effect is
			// set up with it.
			int rank =getCalcGoalRank();
			m_uiObj.setRank(rank);
			m_runnerObj.setRank(rank);
			
			m_goalObj = new RunGoalObj();
			m_goalObj.setup(m_uiObj.getRank());
			m_taskMan.addTail(m_goalObj, 11, 14);
			m_phaseRaceGoal++;
			break;
		// 終了待ち
		case 1:
			// When the goal effect finishes, the touch prompt is shown.
			if(m_goalObj.checkFinish())
			{
				// タッチスクリーン表示開始
				m_phaseRaceGoal++;
				createTouchScreen();
			}
			break;

			
		// フェードアウト
		case 2:
			// A touch starts the fade-out; step 3 runs only after the fade ends, because of the
			// check at the top.
			if(StTouch.getTrigger())
			{
				SceneManager.fade(2, 8);
				m_phaseRaceGoal++;
				StSound.playSe(3);
			}
			break;
			
		// シーン移行
		case 3:
			// 結果タイム格納
			GameGlobal.m_ghostData = m_runnerObj.getGhostData();
			// Results for the next scene. The ghost data gets the UI time. Ghost mode also stores
			// the sorted ghost list and the rank, medal and guerrilla store the time, and survival
			// goes to stage select instead of the result scene.
			GameGlobal.m_retireDist = m_runnerObj.getDistanceNow();
			GameGlobal.m_ghostData.time = m_uiObj.getTime();
			GameGlobal.m_useEquipItemList = m_runnerObj.getUseEquipItemBoxIDList();

			switch(MapData.m_mode)
			{
			case MODE.GHOST:
				// ゴーストモード記録更新
				createResultGhost();

				// ゴールフラグ
				GameGlobal.m_goalFlag = 1;
				GameGlobal.m_goalRank = m_uiObj.getRank();

				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.MEDAL:

				// ゴールフラグ
				GameGlobal.m_goalFlag = 1;
				GameGlobal.m_goalTime = m_uiObj.getTime();
				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.SURVIVAL:
				// ステージ選択へ
				SceneManager.changeScene(new StageSelectScene());
				break;
			case MODE.GUERRILLA:
				// ゴールフラグ
				GameGlobal.m_goalFlag = 1;
				GameGlobal.m_goalTime = m_uiObj.getTime();

				SceneManager.changeScene(new RunResultScene());
				break;
			}
			break;
		}
		
		// Runs only on passes that get past the fade check, so the update is skipped while fading.
		MapData.updataFrameParam(m_ghostUpdataFrame);
	}
	
	//--------------------------------------------------------
	// MARK:フェーズ別処理 ゲームオーバー
	//--------------------------------------------------------
	public void phaseRaceGameOver()
	{
		// フェードが終わったら
		if(!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch(m_phaseRaceGameOver)
		{
		// ゲームオーバー演出生成
		case 0:
			StSound.playJingle(2, false);
			m_gameoverObj =new SS5AnimeObj();
			m_gameoverObj.load("Graphics/UI_Run/anim/RunSignal.bytes");
			// メダルでクリスタル0なら
			if(MapData.m_mode == MODE.MEDAL && MapData.m_crystalLimitFrame == 0)
			{
				// Sequence 6 is used when medal mode's limit has reached exactly 0, and sequence 4
				// otherwise.
				m_gameoverObj.changeSeq(6, false);
			}
			else
			{
				m_gameoverObj.changeSeq(4, false);
			}
			m_taskMan.addTail(m_gameoverObj, 11, 14);
			m_gameoverObj.setTick(GameGlobal.m_tickAnimeRunGame);
			m_phaseRaceGameOver++;
			break;
		// 終了待ち
		case 1:
			// When the game-over animation ends, the touch prompt is shown.
			if(m_gameoverObj.checkAnimEnd())
			{
				createTouchScreen();
				m_phaseRaceGameOver++;
			}

			break;
			
		// タッチ待ち
		case 2:
			// Unlike the goal, no fade is started before the scene change.
			if(StTouch.getTrigger())
			{
				m_phaseRaceGameOver++;
				StSound.playSe(3);
			}
			break;
			
		// シーン移行
		case 3:
			// No ghost data is kept; the retire distance and used equipment are stored, and every
			// mode goes to the result scene, ghost mode after building the ghost list.
			GameGlobal.m_ghostData = null;

			// 結果時の距離格納
			GameGlobal.m_retireDist = m_runnerObj.getDistanceNow();
			GameGlobal.m_useEquipItemList = m_runnerObj.getUseEquipItemBoxIDList();

			switch(MapData.m_mode)
			{
			case MODE.GHOST:
				// ゴーストモード記録更新
				createResultGhost();

				GameGlobal.m_goalFlag = 0;
				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.SURVIVAL:
				// リザルト
			SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.MEDAL:
				// ゴールフラグ
				GameGlobal.m_goalFlag = 0;
				
				// コダマ用結果へ
				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.GUERRILLA:
				// ゴールフラグ
				GameGlobal.m_goalFlag = 0;
				
				// 結果へ
				SceneManager.changeScene(new RunResultScene());
				break;
			}
			break;
		}

		MapData.updataFrameParam(m_ghostUpdataFrame);
	}
	
	//--------------------------------------------------------
	// MARK:フェーズ別処理 ポーズ
	//--------------------------------------------------------
	public void phaseRacePause()
	{
		// フェードが終わったら
		if(!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch(m_phaseRacePause)
		{
		// 再開／リタイアボタンの選択
		// ボタンを押す：a
		case 0:
			// Resuming during the countdown returns at once; resuming during the race first goes
			// through the restart countdown at steps 5 and 6.
			if(ButtonManager.checkPressKey("再開", true))
			{
				m_phaseRacePause = 5;

				// レース開始フェーズに戻った場合
				if(m_phasePauseReturn == PHASE.RACE_READY)
				{
					m_phaseRacePause = 0;
					pause(false);
				}
			}
			else if(ButtonManager.checkPressKey("リタイア", true))
			{
				m_phaseRacePause = 10;
			}
			break;
		// 再開ボタンA
		case 5:
			// The pause screen's skip flag is set before the restart or retire window is shown;
			// cancel at step 11 clears it again.
			m_pauseObj.setSkipFlag(true);		// ポーズ上から消していく扉を消す

			m_restartObj = new RunRestartObj();
			m_restartObj.setup();
			m_taskMan.addTail(m_restartObj, 12, 15);
			m_phaseRacePause++;
			break;
		// 再開ボタン終了待ち
		case 6:
			// Both resume paths reset the sub-step to 0 before pause(false), so the next pause
			// starts at the menu.
			if(m_restartObj.checkEndCount())
			{
				m_phaseRacePause = 0;
				pause(false);
			}
			break;
		// リタイアボタンB
		case 10:
			m_pauseObj.setSkipFlag(true);			// ポーズ上から消していく扉を消す

			m_retireWindowObj = new RetireWindowObj();
			m_retireWindowObj.setTransXYZ(0, 0, -1);
			m_retireWindowObj.setup();
			m_taskMan.addTail(m_retireWindowObj, 12, 15);
			m_phaseRacePause++;
			break;
		// はい／イイエボタン選択
		// ボタンを押す：c
		case 11:
			// Cancel removes the window and returns to the menu; confirm removes it and goes on to
			// the fade.
			if(ButtonManager.checkPressKey("キャンセル", true))
			{
				m_retireWindowObj.kill();
				m_retireWindowObj = null;		
				m_pauseObj.setSkipFlag(false);
				m_phaseRacePause = 0;
			}
			else if(ButtonManager.checkPressKey("決定", true))
			{
				m_retireWindowObj.kill();
				m_retireWindowObj = null;
				m_phaseRacePause++;
			}
			break;
		// リタイア演出
		case 12:
			// Starts the fade-out; step 13 runs once the fade check at the top passes.
			SceneManager.fade(2, 8);
			m_phaseRacePause++;
			break;
		// シーン移行
		case 13:
			// Retire: the player is set to game over, the distance is recorded as 0, treasure is
			// reset, and every mode goes to the result scene, ghost mode after building the ghost
			// list.
			m_runnerObj.shiftGameOver();
			GameGlobal.m_ghostData = null;
			GameGlobal.m_retireDist = 0;
			GameGlobal.resetTreasure();

			// 結果時に使われるギミック情報格納
			GameGlobal.m_useEquipItemList = m_runnerObj.getUseEquipItemBoxIDList();

			switch(MapData.m_mode)
			{
			case MODE.GHOST:
				// ゴーストモード記録更新
				createResultGhost();

				GameGlobal.m_goalFlag = 0;
				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.SURVIVAL:
				// リザルト
				SceneManager.changeScene(new RunResultScene());
				break;
				
			case MODE.MEDAL:
				// ゴールフラグ
				GameGlobal.m_goalFlag = 0;
		
				// コダマ用結果シーンへ
				SceneManager.changeScene(new RunResultScene());
				break;
			case MODE.GUERRILLA:
				// ゴールフラグ
				GameGlobal.m_goalFlag = 0;
				
				// 結果シーンへ				
				SceneManager.changeScene(new RunResultScene());
				break;
			}
			break;
		}
	}
}
