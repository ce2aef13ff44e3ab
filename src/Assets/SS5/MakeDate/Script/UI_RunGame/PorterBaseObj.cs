/*
 * A race runner that carries a rider along the map's floor lines, driven once per frame by exec.
 * exec dispatches on m_phase, and in PLAY it first turns the keys gathered by keyEnter into
 * triggers. phasePlay then handles the gate-in and the jump, item and skill actions, and move
 * applies speed, gravity, floor and wall checks and object hits. Timed effects live in
 * m_charaSpParamList, and distances, floors and objects come from the static MapData. setup must
 * run before exec, draw or setPRTextureAtlas, because it creates m_riderObj.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	ランナー (ライダーを乗せて走るポーター)
//----------------------------------------------------------
public class PorterBaseObj : SS5AnimeObj
{
	/// <summary>
	/// exec has no case for START, GAME_OVER or GHOST_FINISH, so in those phases the runner does
	/// not move, although its animation still runs.
	/// </summary>
	public enum PHASE
	{
		START = 0,		// スタート地点の手前で待機
		READY,			// スタート地点へ移動
		PLAY,			// レース中
		GOAL,			// ゴール後
		DEFEAT,			// 撃破演出
		GAME_OVER,		// 終了
		GHOST_FINISH,	// ゴーストの再生終了
	}

	/// <summary>
	/// Only WAIT and RUN count as landed (checkLandState); that gates acceleration, the slope bonus
	/// and floor snapping.
	/// </summary>
	public enum STATE
	{
		WAIT = 0,		// SEQ_PORTER と同じ並び
		RUN,
		JUMP_UP,
		JUMP_DOWN,
		JUMP_UP_FORCE,	// ジャンプ台
	}

	/// <summary>
	/// FALL is set by damage; move counts m_riderTimer down and then switches to REBORN, and only
	/// rebornRider returns to RIDE. Everything that needs the rider checks RIDE alone: the hit box,
	/// the skill, the speed penalty and drawing.
	/// </summary>
	public enum STATE_RIDER
	{
		RIDE = 0,		// 乗っている
		FALL,			// 落ちた
		REBORN,			// 戻ってくる途中
	}

	// 足場の角度(属性1～6)ごとの速度補正
	static readonly float[] SLOPE_SPD = { 0f,
		RaceDefine.SPD_SLOPE_ATTRIBUTE_U45, RaceDefine.SPD_SLOPE_ATTRIBUTE_U30, RaceDefine.SPD_SLOPE_ATTRIBUTE_U15,
		RaceDefine.SPD_SLOPE_ATTRIBUTE_D45, RaceDefine.SPD_SLOPE_ATTRIBUTE_D30, RaceDefine.SPD_SLOPE_ATTRIBUTE_D15 };

	protected PHASE					m_phase;
	/// <summary>
	/// While this is 0 in PLAY, move forces the target speed to 0; survival starts skip straight to
	/// 1.
	/// </summary>
	protected int					m_phasePlay;		// 0:ゲートイン待ち 1:走行中
	protected int					m_phaseDefeat;
	protected STATE					m_state;
	protected STATE_RIDER			m_riderState;
	/// <summary>
	/// Frame counter for the second step of phaseDefeat.
	/// </summary>
	protected int					m_timer;

	// データ
	protected RunPorterData			m_pdata;
	protected RunRiderData			m_rdata;
	protected RunUserAbilityData	m_uadata;
	protected PorterData			m_porterMasterData;
	/// <summary>
	/// Replaced by setup; this instance only keeps the field non-null before then.
	/// </summary>
	protected RunnerCommonParam		m_commonParam = new RunnerCommonParam();
	/// <summary>
	/// Its m_saveInfo gathers one key byte per PLAY frame plus the start-dash flag, and
	/// getGhostData hands it out.
	/// </summary>
	protected RunnerFrameParam		m_frameParam = new RunnerFrameParam();
	protected SkillExecParam		m_skill = new SkillExecParam();
	protected RiderBaseObj			m_riderObj;
	/// <summary>
	/// This value and m_ridepointType are passed straight to the porter player's draw.
	/// </summary>
	protected int					m_rideSlopeType;
	protected int					m_ridepointType;

	// 入力
	protected uint					m_key;
	protected uint					m_keyHold;
	protected uint					m_keyOld;
	/// <summary>
	/// The bits that went down this frame, worked out in keyUpdata.
	/// </summary>
	protected uint					m_keyTrigger;

	// 移動
	protected Vector2				m_moveVec;
	protected float					m_speedNow;
	/// <summary>
	/// The target speed of the last move, before m_speedNow has caught up with it.
	/// </summary>
	protected float					m_speedMax;
	/// <summary>
	/// Vertical impulse added on top of gravity; it shrinks every frame while rising and goes
	/// negative while falling.
	/// </summary>
	protected float					m_jumpPow;
	/// <summary>
	/// Reset to 0 on every landed frame; walking off a ledge counts as one jump, which leaves one
	/// fewer air jump.
	/// </summary>
	protected int					m_jumpCount;
	protected float					m_jumpCountMax;
	/// <summary>
	/// Index into SLOPE_SPD, so it must stay 0 to 6; 0 gives no slope correction.
	/// </summary>
	protected int					m_landAttribute;	// 乗っている足場の属性
	/// <summary>
	/// While the runner stands on it, its per-frame movement is added to the runner's, and its hit
	/// is called each landed frame.
	/// </summary>
	protected RunGimmickBaseObj		m_landGim;			// 乗っている床ギミック
	/// <summary>
	/// m_floorAttr and m_floorGim are side results of the latest searchFloor call, and are reset at
	/// the start of each call.
	/// </summary>
	protected int					m_floorAttr;		// searchFloor の結果
	protected RunGimmickBaseObj		m_floorGim;
	/// <summary>
	/// Passed to draw as 1 or 0.
	/// </summary>
	protected bool					m_gravityRFlag;
	/// <summary>
	/// damage sets 0.5 or 1.5 here and starts m_gravityTimer; move restores 1 when the timer
	/// reaches 0.
	/// </summary>
	protected float					m_gravityMag = 1f;
	protected int					m_gravityTimer;

	// 状態
	protected int					m_kpNow;
	protected int					m_kpMax;
	protected int					m_poisonDamage = 1;	// 毒で1mごとに減るKP
	/// <summary>
	/// Set to 60 after ordinary damage; while above 0, damage other than DMG_INTERVAL_INVALID is
	/// ignored.
	/// </summary>
	protected int					m_dmgIntervalTimer;
	protected int					m_riderTimer;
	/// <summary>
	/// charaSpAdd removes any entry with the same state first, so each state appears at most once.
	/// </summary>
	protected List<CharaSpParam>	m_charaSpParamList = new List<CharaSpParam>();
	/// <summary>
	/// -1 means no item is held.
	/// </summary>
	protected int					m_itemID = -1;
	protected List<ulong>			m_useEquipItemList = new List<ulong>();
	/// <summary>
	/// Ghosts keep whatever value this already has, because phasePlay computes it only for
	/// non-ghosts.
	/// </summary>
	protected bool					m_startDashFlag;
	protected bool					m_penaltyFlag;
	/// <summary>
	/// Counts frames of the gate-in wait, from shiftPlay until START is pressed.
	/// </summary>
	protected int					m_playTimer;
	protected bool					m_survivalFlag;
	/// <summary>
	/// This class only sets it, in keyReset; once set, the target speed is 0 and the runner slows
	/// by SPD_DEC each frame.
	/// </summary>
	protected bool					m_stopFlag;
	/// <summary>
	/// Set on crossing the goal line, in shiftGoal and shiftGameOver, and when the defeat effect
	/// starts.
	/// </summary>
	protected bool					m_finishFlag;
	protected bool					m_drawFlag = true;
	/// <summary>
	/// Only the camera-master runner collects crystals and treasures in collisionObject.
	/// </summary>
	protected bool					m_cameraMaster;
	/// <summary>
	/// Last frame's result of searchDangerHole, so that one warning is spawned per hole start, not
	/// one per frame.
	/// </summary>
	protected bool					m_dangerFlag;
	protected int					m_masterID;
	protected int					m_rank;
	protected int					m_defeatDir;
	protected List<RunGimmickBaseObj>	m_myGimList;	// 個人用の床ギミック
	/// <summary>
	/// Porter box from the feet up; m_rectHitR is the rider box stacked on top of it, with y
	/// pointing up.
	/// </summary>
	protected StRectF				m_rectHitP = new StRectF();
	protected StRectF				m_rectHitR = new StRectF();

	public PorterBaseObj()
	{
		// draw and getRiderCenter cast this to PorterAnimePlayer, so it must stay that type.
		m_ssaPlayer = new PorterAnimePlayer();
	}

	public override void init()
	{
	}

	public override void exec()
	{
		switch (m_phase)
		{
		case PHASE.READY:	phaseReady();	break;
		case PHASE.PLAY:	keyUpdata();	phasePlay();	break;
		case PHASE.GOAL:	move();			break;
		case PHASE.DEFEAT:	phaseDefeat();	break;
		}
		// Keys entered since the last exec are cleared even when keyUpdata did not run, so input
		// outside PLAY is dropped.
		m_key = 0;

		// JUMP_UP_FORCE shares the JUMP_UP sequence; every other state passes its enum value as
		// the sequence number.
		changeSeq(m_state == STATE.JUMP_UP_FORCE ? SEQ_PORTER.JUMP_UP : (int)m_state, true);
		// Needs the rider object that setup creates.
		m_riderObj.exec();
		base.exec();
	}

	public override void draw()
	{
		((PorterAnimePlayer)m_ssaPlayer).draw(m_mat, m_color, checkRider() ? m_riderObj.getSsaPlayer() : null, m_rideSlopeType, m_ridepointType, m_gravityRFlag ? 1 : 0);
	}

	public override void exit()
	{
	}

	//----------------------------------------------------------
	//	セットアップ (ゲリラの交代でも呼ばれるので位置・状態はそのまま)
	//----------------------------------------------------------
	public void setup(RunPorterData pdata, RunRiderData rdata, RunUserAbilityData uadata)
	{
		m_pdata = pdata;
		m_rdata = rdata;
		m_uadata = uadata;
		m_porterMasterData = DatabaseManager.getPorter(pdata.m_id);
		RiderData rider = DatabaseManager.getRider(rdata.m_id);

		// A fresh param per call keeps the ability list from collecting duplicates when setup runs
		// again for a swap.
		m_commonParam = new RunnerCommonParam();
		m_commonParam.m_skillID = rider.m_skill;
		m_commonParam.m_kpP = DatabaseManager.getKpPorter(pdata.m_id, pdata.m_lv, pdata.m_kpAdd);
		m_commonParam.m_kpR = DatabaseManager.getKpRider(rdata.m_id, rdata.m_lv, rdata.m_kpAdd);
		// The speed from the database is divided by 100 before the km-to-speed conversion.
		m_commonParam.m_speed = RaceDefine.convertKmToSpeed(DatabaseManager.getSpeedPorter(pdata.m_id, pdata.m_lv, pdata.m_spdAdd) / 100f);
		m_commonParam.m_pwidth = m_porterMasterData.m_width;
		m_commonParam.m_pheight = m_porterMasterData.m_height;
		m_commonParam.m_rwidth = rider.m_width;
		m_commonParam.m_rheight = rider.m_height;
		m_commonParam.m_abilityIDList.AddRange(uadata.m_user);
		m_commonParam.m_abilityIDList.AddRange(uadata.m_support);
		// m_jumpCountMax is read from the freshly created param, so it holds RunnerCommonParam's
		// own value.
		m_jumpCountMax = m_commonParam.m_jumpCountMax;
		// Each setup, including a swap, refills KP to the porter's KP plus the rider's.
		m_kpMax = m_kpNow = m_commonParam.m_kpP + m_commonParam.m_kpR;

		// スキルは走った距離で溜まる
		m_skill.m_id = rider.m_skill;
		m_skill.m_lv = rdata.m_skillLv;
		m_skill.m_distance_Need = DatabaseManager.getCalcSkillDist(rider.m_skill, rdata.m_skillLv);
		// Skill charge counts from the distance at setup, so a swap restarts it.
		m_skill.m_distance_Start = getDistanceNow();

		load(PATH_ANIM.RUN_PORTER(pdata.m_id));
		// A new rider object on each setup, so its texture atlas has to be set again through
		// setPRTextureAtlas.
		m_riderObj = new RiderBaseObj();
		m_riderObj.setup(m_porterMasterData, rider);
		m_rideSlopeType = rider.m_slope;
		m_ridepointType = rider.m_ridepoint;
		// Rebuilds the hit boxes for the new porter and rider sizes.
		updataCommon();
	}

	public void setCameraMaster(bool flag) { m_cameraMaster = flag; }
	public void setMyGimList(List<RunGimmickBaseObj> list) { m_myGimList = list; }
	public void regist(int id) { m_masterID = id; }
	public int getMasterID() { return m_masterID; }
	public void setRank(int rank) { m_rank = rank; }

	public void setPRTextureAtlas(TextureAtlas atlas)
	{
		m_ssaPlayer.setTextureAtlas(atlas);
		m_riderObj.getSsaPlayer().setTextureAtlas(atlas);
	}
	public StTextureInfo getPorterTexInfo() { return m_ssaPlayer.getTextureInfo(0); }
	public StTextureInfo getRiderTexInfo() { return m_riderObj.getSsaPlayer().getTextureInfo(0); }

	// 真下の床に立たせる
	public void landing()
	{
		// Probes from 2000 above down to 1000000 below; float.MinValue means no floor was found,
		// and the position is kept.
		float y = searchFloor(m_trans.x, m_trans.y + 2000f, m_trans.y - 1000000f);
		if (y != float.MinValue)
		{
			m_trans.y = y;
		}
		updataCommon();
	}

	//----------------------------------------------------------
	//	フェーズ
	//----------------------------------------------------------
	public void shiftStart() { m_phase = PHASE.START; m_state = STATE.WAIT; }
	public void shiftReady() { m_phase = PHASE.READY; }
	public void shiftReadySurvival() { m_phase = PHASE.READY; m_survivalFlag = true; }
	/// <summary>
	/// Restarts the gate-in, and with it the start-dash timer.
	/// </summary>
	public void shiftPlay() { m_phase = PHASE.PLAY; m_phasePlay = 0; m_playTimer = 0; }
	public void shiftGoal() { m_phase = PHASE.GOAL; m_finishFlag = true; }
	public void shiftGameOver() { m_phase = PHASE.GAME_OVER; m_finishFlag = true; }
	public bool checkReady() { return m_phase == PHASE.READY && m_trans.x >= MapData.m_startPos.x; }
	/// <summary>
	/// True once phaseReady has moved a survival runner into PLAY.
	/// </summary>
	public bool checkReadySurvival() { return m_phase == PHASE.PLAY; }
	public bool checkGameOver() { return m_phase == PHASE.GAME_OVER; }
	public virtual bool checkRunDefeat() { return m_phase == PHASE.DEFEAT || m_phase == PHASE.GAME_OVER; }
	public virtual bool checkRunEnd() { return m_phase == PHASE.GAME_OVER; }
	public bool checkFinish() { return m_finishFlag; }
	public bool checkOverGoalLine() { return m_trans.x > MapData.m_goalPos.x; }
	public void enablePenalty() { m_penaltyFlag = true; }

	// スタート地点まで走る (サバイバルはそのまま走り出す)
	protected void phaseReady()
	{
		// A survival runner keeps moving past the start line; a normal runner moves only while it
		// is behind it.
		if (m_trans.x < MapData.m_startPos.x || m_survivalFlag)
		{
			move();
		}
		if (m_trans.x < MapData.m_startPos.x)
		{
			return;
		}
		if (m_survivalFlag)
		{
			m_phase = PHASE.PLAY;
			m_phasePlay = 1;
			return;
		}
		// move may overshoot the start line within one frame, so the runner is put back exactly on
		// it and stopped.
		m_trans.x = MapData.m_startPos.x;
		m_speedNow = 0f;
		m_state = STATE.WAIT;
	}

	protected void phasePlay()
	{
		if (m_phasePlay == 0)
		{
			// ゲートイン (GO から30フレーム以内でスタートダッシュ)
			m_playTimer++;
			if ((m_keyTrigger & KEY_ACTION.START) != 0)
			{
				m_phasePlay = 1;
				m_state = STATE.RUN;
				if (!checkGhost())
				{
					// m_playTimer is raised before this check, so pressing on the first PLAY frame
					// gives 1. Presses up to the 29th frame give a start dash; a press on frame 30
					// does not, and neither does any press once a penalty is set.
					m_startDashFlag = !m_penaltyFlag && m_playTimer < 30;
					m_frameParam.m_saveInfo.m_startDashFlag = (byte)(m_startDashFlag ? 1 : 0);
				}
				if (m_startDashFlag)
				{
					// Tagged ITEM, so releaseCharaSpSkill leaves it alone.
					charaSpAdd(CHARA_SP_STATE.DASH_START, 60, CHARA_SP_USE_TYPE.ITEM);
				}
			}
		}
		else
		{
			// Actions are read only after the gate-in.
			if ((m_keyTrigger & KEY_ACTION.JUMP) != 0) jump();
			if ((m_keyTrigger & KEY_ACTION.ITEM) != 0) useItem();
			if ((m_keyTrigger & KEY_ACTION.SKILL) != 0) useSkill();
		}
		// During the gate-in, move still runs gravity and collisions, but at speed 0.
		move();
		if (checkOverGoalLine())
		{
			// The phase stays PLAY, so the runner keeps being moved and can still be hit.
			m_finishFlag = true;
		}
	}

	// 撃破演出 (ポーターが吹き飛んで終了)
	public virtual void phaseDefeat()
	{
		switch (m_phaseDefeat)
		{
		case 0:
			// Step 0 hands the visual over to a defeat effect at the current position and hides
			// the runner; step 1 waits.
			PorterDefeatObj obj = new PorterDefeatObj();
			obj.setup(m_pdata.m_id, m_defeatDir);
			obj.setTransXYZ(m_trans.x, m_trans.y, 0f);
			obj.setCameraTrase(false);
			TaskManBinder.getManager("RUN").addTail(obj, 5, 8);
			setSkipDraw(true);
			m_finishFlag = true;
			m_timer = 0;
			m_phaseDefeat++;
			break;
		case 1:
			m_timer++;
			// The timer starts at 0 and is raised before the test, so GAME_OVER comes on the 61st
			// frame of step 1.
			if (m_timer > 60)
			{
				m_phase = PHASE.GAME_OVER;
			}
			break;
		}
	}

	protected void defeat(int dir)
	{
		// Only a runner in PLAY can be defeated, so a fall and zero KP in the same frame start the
		// defeat once, and a runner that has reached its goal cannot be defeated.
		if (m_phase != PHASE.PLAY)
		{
			return;
		}
		m_phase = PHASE.DEFEAT;
		m_phaseDefeat = 0;
		m_defeatDir = dir;
	}

	public void crashDefeat(int dir) { defeat(dir); }

	//----------------------------------------------------------
	//	入力
	//----------------------------------------------------------
	public virtual void keyUpdata()
	{
		m_keyHold = m_key;
		// The bits set now that were clear last frame; for example, old 01 and key 11 give 10 ^
		// ... that is, 11 XOR 01 = 10, AND 11 = 10, so only the new bit triggers.
		m_keyTrigger = (m_key ^ m_keyOld) & m_key;
		m_keyOld = m_keyHold;
		// One byte per PLAY frame, gate-in included; getGhostData uses the count as the ghost's
		// length in frames.
		m_frameParam.m_saveInfo.m_keyList.Add((byte)m_key);	// ゴースト用に毎フレームのキーを記録
	}
	/// <summary>
	/// Bits are ORed together until exec clears them, so several presses within a frame merge into
	/// one.
	/// </summary>
	public void keyEnter(uint key) { m_key |= key; }
	// 入力を止めて減速させる (メダルの時間切れ)
	public void keyReset() { m_key = 0; m_stopFlag = true; }

	public virtual bool checkGhost() { return false; }
	public virtual bool checkCPU() { return false; }
	public virtual string getName() { return UserInfo.NAME; }

	//----------------------------------------------------------
	//	移動 (重力・ジャンプ・床と壁の当たり)
	//----------------------------------------------------------
	protected void move()
	{
		// Timed effects tick first, so one that runs out no longer affects this frame's speed.
		charaSpExec();
		if (m_dmgIntervalTimer > 0) m_dmgIntervalTimer--;
		if (m_gravityTimer > 0 && --m_gravityTimer == 0) m_gravityMag = 1f;
		// m_riderTimer counts down only while FALL; switching to REBORN makes the rebirth object
		// spawn once.
		if (m_riderState == STATE_RIDER.FALL && --m_riderTimer <= 0)
		{
			// ライダーが空から戻ってくる
			m_riderState = STATE_RIDER.REBORN;
			RiderRebornObj obj = new RiderRebornObj();
			obj.setup(m_rdata.m_id, this);
			obj.setCameraTrase(false);
			TaskManBinder.getManager("RUN").addTail(obj, 5, 8);
		}

		// 速度
		float spd = m_commonParam.m_speed;
		// Slope correction applies only while landed, taken from the attribute of the last floor
		// found.
		if (checkLandState()) spd += SLOPE_SPD[m_landAttribute];
		if (!checkRider()) spd -= RaceDefine.convertKmToSpeed(m_porterMasterData.m_speedDown / 100f);
		if (checkCharaSpState(CHARA_SP_STATE.DASH) || checkCharaSpState(CHARA_SP_STATE.DASH_START)) spd += CommonInfo.P_SPD_ADD_DASH;
		// The speed never goes below SPD_MIN_MAX, except through the zeroing on the next line.
		spd = Mathf.Max(spd, RaceDefine.SPD_MIN_MAX);
		if (m_stopFlag || (m_phase == PHASE.PLAY && m_phasePlay == 0)) spd = 0f;
		// Speed rises by SPD_ACC only on the ground, so the runner cannot accelerate in the air;
		// it falls by SPD_DEC anywhere, never below the target.
		if (m_speedNow < spd)
		{
			if (checkLandState()) m_speedNow = Mathf.Min(m_speedNow + RUNNER_FIXED_PARAM.SPD_ACC, spd);
		}
		else
		{
			m_speedNow = Mathf.Max(m_speedNow - RUNNER_FIXED_PARAM.SPD_DEC, spd);
		}
		m_speedMax = spd;

		// 縦
		m_moveVec = new Vector2(m_speedNow, -RUNNER_FIXED_PARAM.GRAVITY * m_gravityMag);
		switch (m_state)
		{
		case STATE.WAIT:
		case STATE.RUN:
			m_jumpCount = 0;
			if (m_landGim != null) m_moveVec += m_landGim.getMoveOneFrame();
			break;
		case STATE.JUMP_UP:
		case STATE.JUMP_UP_FORCE:
			m_jumpPow -= RUNNER_FIXED_PARAM.JUMP_UP_ATT;
			m_moveVec.y += m_jumpPow;
			// The climb ends when m_jumpPow no longer outweighs gravity; from then on m_jumpPow
			// keeps falling down to -JUMP_DOWN_MAX.
			if (m_moveVec.y <= 0f) m_state = STATE.JUMP_DOWN;
			break;
		case STATE.JUMP_DOWN:
			m_jumpPow = Mathf.Max(m_jumpPow - RUNNER_FIXED_PARAM.JUMP_DOWN_ATT, -RUNNER_FIXED_PARAM.JUMP_DOWN_MAX);
			m_moveVec.y += m_jumpPow;
			break;
		}

		// 3分割で移動して当たりを取る
		for (int i = 0; i < 3; i++)
		{
			// Moving in thirds and checking after each third keeps fast movement from stepping
			// over thin walls and floor lines.
			m_trans.x += m_moveVec.x / 3f;
			m_trans.y += m_moveVec.y / 3f;
			collisionWall();
			if (m_state == STATE.JUMP_UP || m_state == STATE.JUMP_UP_FORCE)
			{
				// Rising runners skip floor checks, so they can jump up through a floor from
				// below.
				continue;	// 上昇中は床を抜ける
			}
			bool land = checkLandState();
			// A landed runner looks from 64 above to 48 below, so it follows slopes and steps
			// down. An airborne runner looks from 24 above down to its feet: at y 100 with a floor
			// at 110, the window is 124 to 100, so it lands on 110.
			float y = searchFloor(m_trans.x, m_trans.y + (land ? 64f : 24f), m_trans.y - (land ? 48f : 0f));
			if (y != float.MinValue)
			{
				m_trans.y = y;
				m_landAttribute = m_floorAttr;
				m_landGim = m_floorGim;
				// Landing switches to RUN; the jump count is reset on the next move.
				if (!land) m_state = STATE.RUN;
			}
			else if (land)
			{
				// 足場から落ちた
				m_state = STATE.JUMP_DOWN;
				m_jumpPow = 0f;
				m_jumpCount++;
				m_landAttribute = 0;
				m_landGim = null;
			}
		}
		if (checkLandState() && m_landGim != null)
		{
			// Called on every landed frame, not only on the first contact.
			m_landGim.hit(this);	// 崩れる床など
		}

		// The hit boxes are rebuilt after the final position, before collisionObject reads them.
		updataCommon();
		collisionObject();

		// 底に落ちたら撃破
		if (m_trans.y < getFallLine())
		{
			// Takes effect only in PLAY.
			defeat(0);
		}
	}

	public void jump()
	{
		// m_jumpCount counts the jumps since the last landing, including the fall from a ledge.
		if (m_jumpCount >= m_jumpCountMax)
		{
			return;
		}
		m_jumpCount++;
		m_jumpPow = m_commonParam.m_jumpPow;
		m_state = STATE.JUMP_UP;
	}

	// 縦線分 top→bottom と床の交点で一番高いもの (無ければ float.MinValue)
	protected float searchFloor(float x, float top, float bottom)
	{
		// Returns the highest crossing of the vertical segment with a front floor line or with a
		// personal gimmick's top edge, and records that floor's attribute and gimmick.
		float hy = float.MinValue;
		Vector2 a = new Vector2(x, top);
		Vector2 b = new Vector2(x, bottom);
		Vector2 p;
		m_floorAttr = 0;
		m_floorGim = null;
		foreach (TiledMapHitLineData l in MapData.m_tiledData.m_hitLineFrontFloorData)
		{
			if (StMath.checkIntersectLineAndLine(a, b, new Vector2(l.s_x, l.s_y), new Vector2(l.e_x, l.e_y), out p) && p.y > hy)
			{
				hy = p.y;
				m_floorAttr = l.attr;
			}
		}
		if (m_myGimList != null)
		{
			foreach (RunGimmickBaseObj g in m_myGimList)
			{
				StRectF r = g.getRectHit();
				// A gimmick counts when x is within its width and its top lies within the segment;
				// it wins only if strictly higher, and its attribute is treated as 0.
				if (r.m_left <= x && x <= r.m_right && bottom <= r.m_top && r.m_top <= top && r.m_top > hy)
				{
					hy = r.m_top;
					m_floorAttr = 0;
					m_floorGim = g;
				}
			}
		}
		return hy;
	}

	// 前の壁 (壁の左にいるときだけ押し戻す)
	public void collisionWall()
	{
		// Handles only walls whose start x lies between the runner's centre and its front edge,
		// and that overlap its height from 8 above the feet to the head. For example, with a width
		// of 64 at x 100, a wall at 120 puts the runner at 88; a wall whose top is 8 or less above
		// the feet does not block.
		float w = m_commonParam.m_pwidth / 2f;
		foreach (TiledMapHitLineData l in MapData.m_tiledData.m_hitLineFrontWallData)
		{
			if (m_trans.x < l.s_x && l.s_x < m_trans.x + w
			&& m_trans.y + 8f < Mathf.Max(l.s_y, l.e_y) && Mathf.Min(l.s_y, l.e_y) < m_trans.y + m_commonParam.m_pheight)
			{
				m_trans.x = l.s_x - w;
			}
		}
	}

	// 落ちたら終わりの高さ (底無しデータが無ければマップの底)
	protected float getFallLine()
	{
		// The entry with the greatest m_x not past the runner wins. With entries at x 0 (bottom
		// -500) and x 3000 (bottom -800), a runner at 2500 gets -500; before any entry, the map
		// bottom is used.
		float y = MapData.m_bottom;
		float bx = float.MinValue;
		foreach (MapBottomData d in MapData.bottomDataGetList())
		{
			if (d.m_x <= m_trans.x && d.m_x > bx)
			{
				bx = d.m_x;
				y = d.m_bottom;
			}
		}
		return y;
	}

	public virtual bool checkHoleFront(float x)
	{
		// True when no floor lies from 256 above to 1024 below the point x ahead.
		return searchFloor(m_trans.x + x, m_trans.y + 256f, m_trans.y - 1024f) == float.MinValue;
	}

	// 画面一枚先に穴が始まったら危険表示
	public void searchDangerHole()
	{
		bool hole = checkHoleFront(CommonInfo.DISPLAY_WIDTH);
		// Spawns only when a hole first appears, not while it stays in view.
		if (hole && !m_dangerFlag)
		{
			RunDangerObj obj = new RunDangerObj();
			obj.setup(this);
			obj.setBaseTransXYZ(m_trans.x + CommonInfo.DISPLAY_WIDTH, m_trans.y, 0f);
			TaskManBinder.getManager("RUN").addTail(obj, 6, 9);
		}
		m_dangerFlag = hole;
	}

	//----------------------------------------------------------
	//	当たり判定
	//----------------------------------------------------------
	public virtual void updataCommon()
	{
		float w = m_commonParam.m_pwidth / 2f;
		float h = m_trans.y + m_commonParam.m_pheight;
		// With x 100, y 0 and a porter of 64 by 80, the porter box is left 68, top 80, right 132,
		// bottom 0; a 40 by 50 rider then spans 80 to 120 across and 80 to 130 up.
		m_rectHitP.set(m_trans.x - w, h, m_trans.x + w, m_trans.y);
		w = m_commonParam.m_rwidth / 2f;
		m_rectHitR.set(m_trans.x - w, h + m_commonParam.m_rheight, m_trans.x + w, h);
	}

	// ギミック・クリスタル・宝箱
	protected void collisionObject()
	{
		// Loops over copies, so a hit or get that changes MapData's lists does not disturb the
		// loop.
		foreach (RunGimmickBaseObj g in MapData.gimmickGetList().ToArray())
		{
			if (checkHitRect(g.getRectHit())) g.hit(this);
		}
		if (!m_cameraMaster)
		{
			return;
		}
		foreach (RunCrystalObj c in MapData.crystalGetList().ToArray())
		{
			if (checkHitRect(c.getRect())) c.get(this);
		}
		foreach (RunTreasureObj t in MapData.treasureGetList().ToArray())
		{
			if (checkHitRect(t.getRect())) t.get(this);
		}
	}

	public StRectF getRectHitP() { return m_rectHitP; }
	public StRectF getRectHitR() { return m_rectHitR; }
	// ポーターとライダー (乗っていれば) を合わせた矩形 (コピー)
	public StRectF getRectHit()
	{
		// The top is the rider's top only while riding, so a fallen rider shrinks the box to the
		// porter alone.
		return new StRectF(m_rectHitP.m_left, checkRider() ? m_rectHitR.m_top : m_rectHitP.m_top, m_rectHitP.m_right, m_rectHitP.m_bottom);
	}
	public virtual bool checkHitRect(StRectF rect) { return StMath.checkIntersectRectP(getRectHit(), rect); }
	public bool checkHitRectP(StRectF rect) { return StMath.checkIntersectRectP(m_rectHitP, rect); }
	public bool checkRiderHit() { return checkRider(); }
	public Vector2 getLineVtxTL_P() { return new Vector2(m_rectHitP.m_left, m_rectHitP.m_top); }
	public Vector2 getLineVtxTR_P() { return new Vector2(m_rectHitP.m_right, m_rectHitP.m_top); }
	public Vector2 getLineVtxBL_P() { return new Vector2(m_rectHitP.m_left, m_rectHitP.m_bottom); }
	public Vector2 getLineVtxBR_P() { return new Vector2(m_rectHitP.m_right, m_rectHitP.m_bottom); }

	public void updataCheckDraw()
	{
		float x = m_trans.x - CameraManager.m_traseCamera.transform.position.x;
		float y = m_trans.y - CameraManager.m_traseCamera.transform.position.y;
		// Drawn only within 256 units beyond the screen edges, measured from the tracking camera.
		m_drawFlag = DisplayPos.LEFT - 256f < x && x < DisplayPos.RIGHT + 256f && DisplayPos.BOTTOM - 256f < y && y < DisplayPos.TOP + 256f;
	}
	public bool checkDraw() { return m_drawFlag; }

	//----------------------------------------------------------
	//	ダメージ・KP
	//----------------------------------------------------------
	public virtual void damage(DamageParam param)
	{
		// Outside PLAY, no damage or effect applies.
		if (m_phase != PHASE.PLAY)
		{
			return;
		}
		switch (param.m_category)
		{
		// The effect categories return before the invincibility check, so they still apply while
		// invincible.
		case DamageParam.CATEGORY.EF_GRAVITY_U:		// 重力低下
		case DamageParam.CATEGORY.EF_GRAVITY_D:		// 重力増加
			m_gravityMag = param.m_category == DamageParam.CATEGORY.EF_GRAVITY_U ? 0.5f : 1.5f;
			m_gravityTimer = param.m_pow;
			return;
		case DamageParam.CATEGORY.EF_JUMP_FORCE:	// ジャンプ台
			m_jumpPow = param.m_pow;
			// A launch pad does not use up one of the runner's own jumps.
			m_state = STATE.JUMP_UP_FORCE;
			return;
		case DamageParam.CATEGORY.EF_DASH_FORCE:	// 無敵ダッシュ
			charaSpAdd(CHARA_SP_STATE.DASH, param.m_pow, CHARA_SP_USE_TYPE.GIMMICK);
			charaSpAdd(CHARA_SP_STATE.MUTEKI, param.m_pow, CHARA_SP_USE_TYPE.GIMMICK);
			return;
		}

		// Invincibility blocks everything; the damage interval blocks everything except
		// DMG_INTERVAL_INVALID, which also does not restart the interval.
		if (checkCharaSpState(CHARA_SP_STATE.MUTEKI)
		|| (m_dmgIntervalTimer > 0 && param.m_category != DamageParam.CATEGORY.DMG_INTERVAL_INVALID))
		{
			return;
		}
		StSound.playSe(param.m_seID);
		if (param.m_category == DamageParam.CATEGORY.POISON)
		{
			// Poison only sets a five-second state that costs KP per metre in charaSpExec; it
			// gives no interval and no slowdown.
			charaSpAdd(CHARA_SP_STATE.BAD_POISON, RaceDefine.convertSecondToFrame(5), CHARA_SP_USE_TYPE.GIMMICK).m_startDistance = getDistanceNow();
			return;
		}
		// A falling rider still takes the KP damage and slowdown below.
		if (param.m_category == DamageParam.CATEGORY.DMG_RIDER_FALL && checkRider())
		{
			// ライダーが落ちて5秒後に戻る
			m_riderState = STATE_RIDER.FALL;
			m_riderTimer = RaceDefine.convertSecondToFrame(5);
		}
		if (param.m_category != DamageParam.CATEGORY.DMG_INTERVAL_INVALID)
		{
			m_dmgIntervalTimer = 60;	// 1秒無敵
		}
		m_speedNow = Mathf.Min(m_speedNow, CommonInfo.P_SPD_DAMAGE);
		damageKp(param.m_pow);
	}

	// KP が尽きたら撃破
	protected void damageKp(int pow)
	{
		// KP is kept at 0 or above; reaching 0 defeats the runner, but only in PLAY.
		m_kpNow = Mathf.Max(0, m_kpNow - pow);
		if (m_kpNow == 0)
		{
			defeat(0);
		}
	}

	public int getKpNow() { return m_kpNow; }
	public int getKpMax() { return m_kpMax; }

	// 走行エフェクト (ポーターについていく)
	public void efRunEffectTrace(int id, int seq, int loop, int frame, float x, float y)
	{
		RunEffect002 obj = new RunEffect002();
		obj.load(PATH_ANIM.RUN_RUN_EFFECT);
		obj.changeSeq2(id, seq, false);
		obj.setup(this, id);
		obj.setOffsetTrans(x, y);
		obj.setCameraTrase(false);
		TaskManBinder.getManager("RUN").addTail(obj, 6, 9);
	}

	//----------------------------------------------------------
	//	特殊状態 (CHARA_SP_STATE をフレーム数だけ持つ)
	//----------------------------------------------------------
	public CharaSpParam charaSpAdd(int state, int frame, int type)
	{
		// A new effect of the same state replaces the old one, timer included.
		releaseCharaSp(state);
		CharaSpParam param = new CharaSpParam();
		param.m_state = state;
		param.m_uType = type;
		param.m_charaSpFrame = param.m_charaSpFrameMax = frame;
		m_charaSpParamList.Add(param);
		return param;
	}

	protected void charaSpExec()
	{
		foreach (CharaSpParam param in m_charaSpParamList.ToArray())
		{
			param.m_charaSpFrame--;
			// 毒は1mごとにKPが減る
			if (param.m_state == CHARA_SP_STATE.BAD_POISON && param.m_startDistance + param.m_calcDistance < getDistanceNow())
			{
				param.m_calcDistance++;
				damageKp(m_poisonDamage);
			}
		}
		// Removal comes after counting down, so an effect added with N frames lasts N calls.
		for (int i = m_charaSpParamList.Count - 1; i >= 0; i--)
		{
			if (m_charaSpParamList[i].m_charaSpFrame <= 0) m_charaSpParamList.RemoveAt(i);
		}
	}

	public CharaSpParam getCharaSpStateItem(int state)
	{
		foreach (CharaSpParam param in m_charaSpParamList)
		{
			if (param.m_state == state) return param;
		}
		return null;
	}
	public bool checkCharaSpState(int state) { return getCharaSpStateItem(state) != null; }
	public void releaseCharaSp(int state)
	{
		for (int i = m_charaSpParamList.Count - 1; i >= 0; i--)
		{
			if (m_charaSpParamList[i].m_state == state) m_charaSpParamList.RemoveAt(i);
		}
	}
	/// <summary>
	/// Ends only skill-tagged effects; the same states from items or gimmicks stay.
	/// </summary>
	public void releaseCharaSpSkill()
	{
		for (int i = m_charaSpParamList.Count - 1; i >= 0; i--)
		{
			if (m_charaSpParamList[i].m_uType == CHARA_SP_USE_TYPE.SKILL) m_charaSpParamList.RemoveAt(i);
		}
	}
	public void releaseCharaSpAll() { m_charaSpParamList.Clear(); }
	public int getSpFinishDistance(int dist) { return getDistanceNow() + dist; }

	//----------------------------------------------------------
	//	アイテム (使うと無敵) ・装備アイテム・アビリティ
	//----------------------------------------------------------
	public bool checkItem() { return m_itemID >= 0; }
	public int getItemID() { return m_itemID; }
	public void setItemID(int id) { m_itemID = id; }

	public void useItem()
	{
		if (!checkItem())
		{
			return;
		}
		// The item gives invincibility for the dash time and is used up.
		charaSpAdd(CHARA_SP_STATE.MUTEKI, m_commonParam.m_dashTimeMax, CHARA_SP_USE_TYPE.ITEM);
		m_itemID = -1;
	}

	// ポーターの装備アイテムを持っているか (add が負なら使う)
	public bool useCheckItemP(int id, int add)
	{
		// m_itemID, m_itemCount and m_itemBoxID are parallel arrays; the first slot with the id
		// and a count above 0 is used. A negative add lowers that count and records the box and an
		// announcement; any other add only checks.
		for (int i = 0; i < m_pdata.m_itemID.Length; i++)
		{
			if (m_pdata.m_itemID[i] != id || m_pdata.m_itemCount[i] <= 0)
			{
				continue;
			}
			if (add < 0)
			{
				m_pdata.m_itemCount[i] += add;
				m_useEquipItemList.Add(m_pdata.m_itemBoxID[i]);
				MapData.m_useEquipItemAnnounceList.Add(id);
			}
			return true;
		}
		return false;
	}
	public List<ulong> getUseEquipItemBoxIDList() { return m_useEquipItemList; }
	public bool useCheckAbility(int id) { return m_commonParam.m_abilityIDList.Contains(id); }

	//----------------------------------------------------------
	//	スキル (走った距離で溜まり、ライダーが乗っていれば使える加速)
	//----------------------------------------------------------
	public int getSkillDistanceRun() { return getDistanceNow() - m_skill.m_distance_Start; }
	/// <summary>
	/// Never below 0, so 0 means the skill is charged.
	/// </summary>
	public int getSkillDistanceRest() { return Mathf.Max(0, m_skill.m_distance_Need - getSkillDistanceRun()); }
	/// <summary>
	/// Moving the start back counts dist as already run.
	/// </summary>
	public void addSkillNextDist(int dist) { m_skill.m_distance_Start -= dist; }
	// 発動中のスキル (なければ null)
	CharaSpParam getCharaSpSkillItem()
	{
		foreach (CharaSpParam param in m_charaSpParamList)
		{
			if (param.m_uType == CHARA_SP_USE_TYPE.SKILL) return param;
		}
		return null;
	}
	public bool checkCharaSpSkill() { return getCharaSpSkillItem() != null; }
	public bool checkSkillAvailable()
	{
		// Needs a finished gate-in, a rider on board, a full charge and no skill effect already
		// running.
		return m_phase == PHASE.PLAY && m_phasePlay == 1 && checkRider() && getSkillDistanceRest() == 0 && !checkCharaSpSkill();
	}
	// 発動中のスキルの経過 (0～1)
	public float getSkillLimit()
	{
		CharaSpParam param = getCharaSpSkillItem();
		// For example, 60 of 240 frames left gives 0.75.
		return param == null ? 0f : 1f - (float)param.m_charaSpFrame / param.m_charaSpFrameMax;
	}

	public void useSkill()
	{
		if (!checkSkillAvailable())
		{
			return;
		}
		// Replaces any DASH already running, and charging starts again from here.
		charaSpAdd(CHARA_SP_STATE.DASH, m_commonParam.m_dashTimeMax, CHARA_SP_USE_TYPE.SKILL);
		m_skill.m_distance_Start = getDistanceNow();
	}

	//----------------------------------------------------------
	//	ライダー
	//----------------------------------------------------------
	public bool checkRider() { return m_riderState == STATE_RIDER.RIDE; }
	public STATE_RIDER getRiderState() { return m_riderState; }
	public void rebornRider() { m_riderState = STATE_RIDER.RIDE; }
	public Vector2 getRiderCenter() { return ((PorterAnimePlayer)m_ssaPlayer).getRiderCenter(); }

	//----------------------------------------------------------
	//	情報
	//----------------------------------------------------------
	public bool checkState(STATE state) { return m_state == state; }
	public bool checkLandState() { return m_state == STATE.WAIT || m_state == STATE.RUN; }
	public bool checkMoveDownState() { return m_state == STATE.JUMP_DOWN; }
	public float getSpeedNow() { return m_speedNow; }
	/// <summary>
	/// 64 units make one metre, and the distance never goes negative before the start line; 200
	/// units past the start give 3.125, so getDistanceNow returns 3.
	/// </summary>
	public float getDistanceNowF() { return Mathf.Max(0f, (m_trans.x - MapData.m_startPos.x) / 64f); }
	public int getDistanceNow() { return (int)getDistanceNowF(); }
	public float getCalcCameraHeight() { return m_trans.y + 140f; }
	public PorterData getPorterData() { return m_porterMasterData; }
	public RunnerCommonParam getRunnerCommonParam() { return m_commonParam; }
	public int getTerrain() { return MapData.m_terrain[0]; }
	/// <summary>
	/// Weather falls back to the map's first weather value, and wind falls back to 0.
	/// </summary>
	public int getWeather() { return getEnvironment(1, MapData.m_weather[0]); }
	public int getWind() { return getEnvironment(2, 0); }

	// 今いる位置の天気・風 (マップの指定が無ければ def)
	protected int getEnvironment(int type, int def)
	{
		// The nearest entry of this type at or behind the runner wins, as in getFallLine.
		float bx = float.MinValue;
		foreach (MapEnvironmentData d in MapData.environmentDataGetList())
		{
			if (d.m_type == type && d.m_x <= m_trans.x && d.m_x > bx)
			{
				bx = d.m_x;
				def = d.m_env;
			}
		}
		return def;
	}

	// ゴースト記録
	public GhostData getGhostData()
	{
		GhostData data = new GhostData();
		// The frame count is the number of key bytes recorded.
		data.frame = m_frameParam.m_saveInfo.m_keyList.Count;
		data.pid = m_pdata.m_id;
		data.rid = m_rdata.m_id;
		data.m_pdata = m_pdata;
		data.m_rdata = m_rdata;
		data.m_uadata = m_uadata;
		data.runnerSaveInfo = m_frameParam.m_saveInfo;
		return data;
	}
}
