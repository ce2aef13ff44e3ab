/*
 * Runs the skill button and its status display for one runner. exec rebuilds the touch position
 * and registers a press only when a finger triggers and the runner reports the skill available.
 * Until the runner finishes, exec copies the remaining distance, the skill limit and the
 * special-skill flag from it. These cached values pick one of three states: a draining gauge with
 * the invoke effect, a countdown number, or the ready effects. draw repeats the same choice, so
 * what is drawn matches what exec advanced. setup builds every child object and must run before
 * exec or draw.
 */
using UnityEngine;

public class RunUiSkillButtonObj : ButtonBaseObj
{
	protected int m_state;
	protected int m_readyNumFlag;

	protected int m_readyNum;
	protected float m_skillLimit;
	/// <summary>
	/// Copied from the runner each frame; while true it overrides the countdown and ready states.
	/// </summary>
	protected bool m_charaSpSkillFlag = false;
	protected SS5AnimeObj m_baseObj = null;
	protected SS5GaugeObj	m_baseGaugeObj = null;
	protected SS5AnimeObj m_skillMojiObj = null;
	protected SS5AnimeObj	m_readyObj = null;
	protected NumObj	m_readyNumObj = null;
	protected SS5AnimeObj	m_readyMObj = null;
	protected SS5AnimeObj	m_readyEfObj = null;
	protected SS5AnimeObj	m_goEfObj = null;
	protected SS5AnimeObj	m_invokeEfObj = null;
	protected PorterBaseObj m_runnerObj = null;
	//--------------------------------------------------------------
	//コンストラクタ
	//--------------------------------------------------------------
	public RunUiSkillButtonObj ()
	{
		m_seID = -1;
	}

	//--------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------
	public override void init ()
	{
	}

	//--------------------------------------------------------------
	//制御
	//--------------------------------------------------------------
	public override void exec ()
	{
		int fingerID;
		
		if (!isActive()) {
			return;
		}
		
		//今フレームの押下状態を初期化
		m_pressFlag = false;
		calcMatrix ();
		Vector2 pos = new Vector2 (getMatrix ().m03, getMatrix ().m13);
		if (CameraManager.m_traseCamera != null) {
			pos.x -= CameraManager.m_traseCamera.transform.position.x;
			pos.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		for (fingerID = 0; fingerID < StTouch.FINGER_MAX; fingerID ++) {
			// The hit rectangle is offset by -40 on y from the button's matrix position.
			if (StTouch.touchRectTrigger (fingerID, pos.x, pos.y - 40f, m_width  , m_height)) {
				// A touch while the skill is unavailable leaves m_pressFlag false.
				if (m_runnerObj.checkSkillAvailable()) {
					//押下状態を現フレーム状態として保持
					m_pressFlag = true;
				}
			}
		}


		// Reset to full every frame; only the special-skill state overwrites it, so the countdown
		// state draws a full gauge.
		m_baseGaugeObj.setGauge(1f);

		m_baseObj.exec();
		m_baseGaugeObj.exec();
		m_skillMojiObj.exec();

		// After the runner finishes, the cached values freeze and the display holds its last
		// state.
		if (!m_runnerObj.checkFinish()) {
			m_readyNum 		= m_runnerObj.getSkillDistanceRest();
			m_skillLimit 	= m_runnerObj.getSkillLimit();
			m_charaSpSkillFlag	= m_runnerObj.checkCharaSpSkill();
		}
		if (m_charaSpSkillFlag)
		{
			m_skillMojiObj.changeSeq(5, true);
			// The gauge shows the remainder of the limit: a limit of 0.25 gives a gauge of 0.75.
			m_baseGaugeObj.setGauge(1f - m_skillLimit);
			m_invokeEfObj.exec();

		}
		else
		if (m_readyNum > 0)
		{
			m_skillMojiObj.changeSeq(4, true);
			// The countdown is drawn at full colour while riding and at half brightness otherwise.
			if (m_runnerObj.checkRider())
			{
				m_readyObj.setColor(1f, 1f, 1f, 1f);
				m_readyMObj.setColor(1f, 1f, 1f, 1f);
				m_readyNumObj.setNumColor(1f, 1f, 1f, 1f);
			}
			else
			{
				m_readyObj.setColor(0.5f, 0.5f, 0.5f, 1f);
				m_readyMObj.setColor(0.5f, 0.5f, 0.5f, 1f);
				m_readyNumObj.setNumColor(0.5f, 0.5f, 0.5f, 1f);
			}
			m_readyNumObj.setNum(m_readyNum, true);

			m_readyObj.exec();
			m_readyMObj.exec();
			m_readyNumObj.exec();
		}
		else
		{
			// With no distance left, the ready effects advance only while the runner is riding.
			m_skillMojiObj.changeSeq(4, true);
			if (m_runnerObj.checkRider())
			{
				m_readyEfObj.exec();
				m_invokeEfObj.exec();
				m_goEfObj.exec();
			}
		}

	}


	//--------------------------------------------------------------
	//描画
	//--------------------------------------------------------------
	public override void draw ()
	{
		if (m_baseObj != null) {m_baseObj.draw();}
		if (m_skillMojiObj != null) {m_skillMojiObj.draw();}

		// Uses the same branch order as exec so that only the objects advanced this frame are
		// drawn.
		if (m_charaSpSkillFlag)
		{
			if (m_baseGaugeObj != null) {m_baseGaugeObj.draw();}
			if (m_invokeEfObj != null) {m_invokeEfObj.draw();}
		}
		else if (m_readyNum > 0)
		{
			if (m_baseGaugeObj != null) {m_baseGaugeObj.draw();}
			m_readyObj.draw();
			m_readyMObj.draw();
			m_readyNumObj.draw();
		}
		else 
		if (m_runnerObj.checkRider())
		{
			m_readyEfObj.draw();
			if (m_invokeEfObj != null) {m_invokeEfObj.draw();}
			m_goEfObj.draw();
		}
	}


	//===================================================================
	// 後片づけ
	//===================================================================
	public override	void exit ()
	{
		base.exit ();
	}
	//--------------------------------------------------------------
	//セットアップ
	//--------------------------------------------------------------
	public void setup (PorterBaseObj runnerObj)
	{
		m_runnerObj = runnerObj;
		//サイズ指定
		setSize (128f, 128f);
		
		
		m_baseObj = new SS5AnimeObj ();
		m_baseObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseObj.changeSeq (0, false);
		m_baseObj.setParentObj (this);

		m_baseGaugeObj = new	SS5GaugeObj ();
		m_baseGaugeObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		// The gauge is offset by 2 on y from the base and starts full.
		m_baseGaugeObj.setTransXYZ(0f, 2f, 0f);
		m_baseGaugeObj.changeSeq (1, false);
		m_baseGaugeObj.setParentObj (this);
		m_baseGaugeObj.setVHType (0);
		m_baseGaugeObj.setRevers (1);
		m_baseGaugeObj.setGauge (1f);
		
		
		m_skillMojiObj = new SS5AnimeObj ();
		m_skillMojiObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_skillMojiObj.changeSeq (4, false);
		m_skillMojiObj.setParentObj (this);
		// The skill text, ready effect and go effect use the shared run-game tick; the base, gauge
		// and invoke effect do not.
		m_skillMojiObj.setTick(GameGlobal.m_tickAnimeRunGame);


		m_readyObj = new SS5AnimeObj ();
		m_readyObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_readyObj.setTransXYZ(-12f, -18f, 0f);
		m_readyObj.changeSeq2 (23, 10, false);
		m_readyObj.setParentObj (this);
		m_readyMObj = new SS5AnimeObj ();
		m_readyMObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_readyMObj.setTransXYZ(28f, -56f, 0f);
		m_readyMObj.changeSeq2 (23, 11, false);
		m_readyMObj.setParentObj (this);
		// The countdown digits use sequence 23, the same sequence as the two ready labels beside
		// them.
		m_readyNumObj = new NumObj (3,18f);
		m_readyNumObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_readyNumObj.setNumTransXYZ (-32f, -56f, 0f);
		m_readyNumObj.setNumSeq (23);
		m_readyNumObj.setNum (999, true);
		m_readyNumObj.setParentObj (this);


		m_readyEfObj = new SS5AnimeObj ();
		m_readyEfObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_readyEfObj.setTransXYZ(0f, 0f, 0f);
		m_readyEfObj.changeSeq (3, false);
		m_readyEfObj.setParentObj (this);
		m_readyEfObj.setTick(GameGlobal.m_tickAnimeRunGame);

		m_invokeEfObj = new SS5AnimeObj ();
		m_invokeEfObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_invokeEfObj.setTransXYZ(0f, 0f, 0f);
		m_invokeEfObj.changeSeq (2, false);
		m_invokeEfObj.setParentObj (this);

		m_goEfObj = new SS5AnimeObj ();
		m_goEfObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_goEfObj.setTransXYZ(0f, 0f, 0f);
		m_goEfObj.changeSeq (6, false);
		m_goEfObj.setParentObj (this);
		m_goEfObj.setTick(GameGlobal.m_tickAnimeRunGame);
	}
}
