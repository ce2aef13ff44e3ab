/*
 * Keeps the run game's weather visuals in step with the master porter. Each frame
 * RunWeatherControllerObj reads getWind() and getWeather() and spawns a wind-start effect when
 * wind changes. It keeps at most one looping wind head, wind tail, rain and snow object alive in
 * the RUN task manager, ticks the shared animation players, and tells objects whose condition no
 * longer holds to fade out. Other methods spawn single particles and the thunder filter, and
 * forward flash requests. setup must provide the porter before exec.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunWeatherObj: MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
/* ランゲーム天気コントロールオブジェクト */
public class RunWeatherControllerObj : BaseTask
{
	/* メンバー変数 */
	/* @comment SS5AnimePlayer マスターアニメプレイヤー配列 */
	protected List<SS5AnimePlayer> m_masterAnimPlayerList = new List<SS5AnimePlayer>();
	/// <summary>
	/// Last wind value seen, compared against getWind() to detect changes.
	/// </summary>
	protected int m_wind;
	/* @comment PorterBaseObj マスターポーターオブジェクト */
	protected PorterBaseObj m_masterPorterObj;
	/* @comment RunWeatherFilterObj フィルター */
	protected RunWeatherFilterObj m_fileterObj;
	/* @comment RunThunderFilterObj フィルター２ */
	protected RunThunderFilterObj m_fileterThunderObj;
	/* @comment SS5AnimePlayer[] レインマスターアニメプレイヤー配列 */
	protected SS5AnimePlayer[] m_rainMasterAnimPlayer;
	/* @comment SS5AnimePlayer[] 雪マスターアニメプレイヤー配列 */
	protected SS5AnimePlayer[] m_snowMasterAnimPlayer;
	/* @comment SS5AnimePlayer 風マスターアニメプレイヤー配列 */
	protected SS5AnimePlayer m_windMasterAnimPlayer;

	/* @comment RunRainSingleTestObj レインオブジェクト */
	protected RunRainSingleTestObj m_rainObj;
	/* @comment RunRainSingleTestObj スノーオブジェクト */
	protected RunRainSingleTestObj m_snowObj;
	/* @comment RunRainSingleTestObj 風ヘッドオブジェクト */
	protected RunRainSingleTestObj m_windHeadObj;
	/* @comment RunRainSingleTestObj 風テールオブジェクト */
	protected RunRainSingleTestObj m_windTailObj;
	/* @comment int タイマー */
	protected int m_timer;
	/* @comment int タイマー */
	protected int m_timerWind;

	/* コンストラクタ */
	public RunWeatherControllerObj (){}
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		// Wind 2 starts effect id 1 and wind 1 starts id 0; other values only update the cache.
		if(m_wind != m_masterPorterObj.getWind()){
			m_wind = m_masterPorterObj.getWind();
			if(m_wind == 2){
				createWindStart(1);
			}
			else if(m_wind == 1){
				createWindStart(0);
			}
		}

		/* 風頭 */
		if(m_masterPorterObj.getWind() == 2){
			// A null reference means no live head. The finish checks below clear it, so a later
			// wind 2 makes a new one.
			if(m_windHeadObj == null){
				TaskManager ovl = TaskManBinder.getManager("RUN");
				// If the manager is missing, the rest of this frame's update is skipped, including
				// animation ticks and finish checks.
				if (ovl == null)
					return;

				m_windHeadObj = new RunRainSingleTestObj();
				m_windHeadObj.load(PATH_ANIM.RUN_WEATHER(3));
				m_windHeadObj.setRotateZ(0);
				ovl.addTail(m_windHeadObj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
				m_windHeadObj.setup(0);
			}
		}
		/* 風テール */
		else if(m_masterPorterObj.getWind() == 1){
			if(m_windTailObj == null){
				TaskManager ovl = TaskManBinder.getManager("RUN");
				if (ovl == null)
					return;

				m_windTailObj = new RunRainSingleTestObj();
				m_windTailObj.load(PATH_ANIM.RUN_WEATHER(3));
				// Same animation as the head, turned 180 degrees.
				m_windTailObj.setRotateZ(180);
				ovl.addTail(m_windTailObj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
				m_windTailObj.setup(0);
			}
		}

		/* 雨 */
		if(m_masterPorterObj.getWeather() == 3){
			createFilter();

			if(m_rainObj == null){
				TaskManager ovl = TaskManBinder.getManager("RUN");
				if (ovl == null)
					return;

				m_rainObj = new RunRainSingleTestObj();
				m_rainObj.load(PATH_ANIM.RUN_WEATHER(1));
				m_rainObj.setRotateZ(340);
				ovl.addTail(m_rainObj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
				m_rainObj.setup(0);
			}
			
		}
		/* 雪 */
		else if(m_masterPorterObj.getWeather()==4){
			createFilter();

			if(m_snowObj == null){
				TaskManager ovl = TaskManBinder.getManager("RUN");
				if (ovl == null)
					return;

				m_snowObj = new RunRainSingleTestObj();
				m_snowObj.load(PATH_ANIM.RUN_WEATHER(2));
				m_snowObj.setRotateZ(0);
				ovl.addTail(m_snowObj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
				m_snowObj.setup(0);
			}
		}
		else if(m_masterPorterObj.getWeather() == 2){
			createFilter();
		}
		else if (m_fileterObj != null){
			m_fileterObj.finish();
			m_fileterObj = null;
		}

		/* アニメ更新 */
		for (int i=0; i < m_masterAnimPlayerList.Count; i++)
		{
			m_masterAnimPlayerList[i].tick(1);
		}

		if ( m_rainMasterAnimPlayer != null )
		{
			// Each of the first three entries is ticked, so an array stored here needs at least
			// three elements.
			if (m_rainMasterAnimPlayer[0] != null)
				m_rainMasterAnimPlayer[0].tick(1);
			if (m_rainMasterAnimPlayer[1] != null)
				m_rainMasterAnimPlayer[1].tick(1);
			if (m_rainMasterAnimPlayer[2] != null)
				m_rainMasterAnimPlayer[2].tick(1);
		}

		if ( m_snowMasterAnimPlayer != null )
		{
			if (m_snowMasterAnimPlayer[0] != null)
				m_snowMasterAnimPlayer[0].tick(1);
			if (m_snowMasterAnimPlayer[1] != null)
				m_snowMasterAnimPlayer[1].tick(1);
			if (m_snowMasterAnimPlayer[2] != null)
				m_snowMasterAnimPlayer[2].tick(1);
		}	
		if ( m_windMasterAnimPlayer != null )
		{
			// Ticked once per frame for all RunWindSingleObj instances that share it via
			// createWind.
			m_windMasterAnimPlayer.tick(1);

		}

		/* 終了チェック */
		if(m_rainObj != null && m_masterPorterObj.getWeather() != 3){
			m_rainObj.finish();
			m_rainObj = null;
		}
		if(m_snowObj != null && m_masterPorterObj.getWeather() != 4){
			m_snowObj.finish();
			m_snowObj = null;
		}
		// Wind objects are checked against the cached m_wind, which is refreshed at the top of
		// exec.
		if(m_windHeadObj != null && m_wind != 2){
			m_windHeadObj.finish();
			m_windHeadObj = null;
		}
		if(m_windTailObj != null && m_wind != 1){
			m_windTailObj.finish();
			m_windTailObj = null;
		}
	}
	/* 描画 */
	public override void draw(){}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setup(PorterBaseObj porter)
	{
		m_masterPorterObj = porter;
	}
	/* フィルタ生成 */
	public void createFilter()
	{
	}
	/* フィルタ生成2 */
	public void createThunderFilter()
	{
		// Only one thunder filter is created; thunderFlush relies on it existing.
		if(m_fileterThunderObj != null)
			return;

		TaskManager ovl = TaskManBinder.getManager("RUN");
		if (ovl == null)
			return;

		m_fileterThunderObj = new RunThunderFilterObj();
		m_fileterThunderObj.setup();
		ovl.addHead(m_fileterThunderObj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
	}
	/* 雨生成 */
	public void createRain()
	{
		TaskManager ovl = TaskManBinder.getManager("RUN");
		if (ovl == null)
			return;

		// No reference is kept, so exec's finish checks never reach this object.
		RunRainSingleTestObj obj = new RunRainSingleTestObj();
		obj.load(PATH_ANIM.RUN_WEATHER(1));
		ovl.addTail(obj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
	}
	/* 雪生成 */
	public void createSnow()
	{
		TaskManager ovl = TaskManBinder.getManager("RUN");
		if (ovl == null)
			return;

		RunRainSingleTestObj obj = new RunRainSingleTestObj();
		obj.load(PATH_ANIM.RUN_WEATHER(2));
		ovl.addTail(obj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
	}
	/* 風起こし */
	public void createWindStart(int id)
	{
		TaskManager ovl = TaskManBinder.getManager("RUN");
		if (ovl == null)
			return;

		// setup picks sequence 8 for id 0 and 9 otherwise.
		RunWindStartObj obj = new RunWindStartObj();
		obj.setup(id);
		ovl.addTail(obj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
	}
	/* 風生成 */
	public void createWind(int id)
	{
		TaskManager ovl = TaskManBinder.getManager("RUN");
		if (ovl == null)
			return;
		
		// The shared wind player is created on first use and reused by every later wind particle.
		if (m_windMasterAnimPlayer == null )
		{
			m_windMasterAnimPlayer = new SS5AnimePlayer();
			m_windMasterAnimPlayer.load(PATH_ANIM.RUN_WEATHER(3));
			m_windMasterAnimPlayer.changeSeq2(0, 0, false);
		}
		
		RunWindSingleObj obj = new RunWindSingleObj();
		obj.setWeatherAnimPlayer(m_windMasterAnimPlayer);
		// Direction 1 moves toward larger x, so x spans -720 to 240. Direction 0 moves toward
		// smaller x, with x from -240 to 720. y spans -344 to 344 for both.
		if(id == 1){
			obj.setTransXYZ(240 - StMath.random(0, 960), 344 - StMath.random(0, 688), 0);
		}
		else{
			obj.setTransXYZ(-240 + StMath.random(0, 960), 344 - StMath.random(0, 688), 0);
		}
		obj.setup(id);
		ovl.addTail(obj, (int)TaskManager.OVL.MAPOVL, (int)RunGameManager.RUNGAME_TASK.POP_ID);
	}
	/* 雷前兆 */
	public void thunderFlush()
	{
		// Does nothing until createThunderFilter has run.
		if(m_fileterThunderObj == null)
			return;

		m_fileterThunderObj.flush();
	}
}
