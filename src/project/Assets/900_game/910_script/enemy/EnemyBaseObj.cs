/*
 * Drives one chasing enemy each frame. setup places it 1280 units to the left of a target object,
 * snaps it onto the floor and registers it in MapData's enemy list. exec then runs the PLAY or
 * DEFEAT phase, kills the enemy when it strays too far from the target, and refreshes its
 * animation, matrix and hit rectangle. In PLAY, actUpdata sets jump bits from look-ahead probes,
 * actionControlE builds the frame's move vector, and collisionControlE resolves floor and wall
 * contact over three sub-steps. exit unregisters the enemy so MapData's list and count stay in
 * step.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *	エネミー
 */
public class EnemyBaseObj : PorterBaseObj
{
	/**
	 * 障害動作ビット
	 */
	protected uint m_actBit;

	/// <summary>
	/// MAX comes after the real kinds, so its value (2) equals their count.
	/// </summary>
	public enum TYPE
	{
		/** 地面を走る */
		RUN,
		/** 空を飛ぶ */
		FLY,
		MAX
	};

	/** hitエリア */
	protected StRectF m_rectHit = new StRectF();

	/** リストに登録されているかのフラグ */
	protected int m_enemyRegist;
	/**	速度変更する間隔	*/
	protected int m_speedChangeInterval;

	/**	エネミー共通パラメータ	*/
	protected EnemyCommonParam m_eCommonParam;
	/**	対象物体	*/
	protected PorterBaseObj m_targetObj;

	public EnemyBaseObj()
	{
	}

	public override void init()
	{
		base.init();
	}

	public override void exec()
	{
		// The whole update, including the distance cull and the animation tick, is skipped unless
		// checkExecFrame allows it, so enemies freeze while MapData.m_gimExecFlag is not 1.
		if (checkExecFrame() == false)
		{
			return;
		}

		switch (m_phase)
		{
		case PHASE.PLAY:
			{
				phaseRun();
				break;
			}

		case PHASE.DEFEAT:
			{
				phaseDeath();
				break;
			}
		}

		// 対象から離れすぎたら削除
		float tx = m_targetObj.getTrans().x - m_trans.x;
		float ty = m_targetObj.getTrans().y - m_trans.y;
		// The enemy is culled when it is more than 70 meters (converted to trans units by
		// RaceDefine) away horizontally or more than 1280 units away vertically; both tests use
		// positions already moved by this frame's phase step.
		if (Mathf.Abs(tx) > RaceDefine.convertMeterToTransX(70))
		{
			kill();
		}
		if (Mathf.Abs(ty) > 1280)
		{
			kill();
		}

		// アニメーション再生
		m_ssaPlayer.tick(m_tick);

		calcMatrix();
		// The hit rectangle is rebuilt only here, after movement, so the collision tests called
		// inside phaseRun see the rectangle from the end of the previous exec.
		updataCommon();

		updataCheckDraw();
	}

	public override void draw()
	{
		if (checkDraw() == false)
		{
			return;
		}
		// Blink while invulnerable: a frame is hidden when m_dmgIntervalTimer % 6 is 3, 4 or 5.
		// For example, timers 180 and 176 draw, while 179, 178 and 177 are hidden.
		if (m_dmgIntervalTimer > 0
		&& m_dmgIntervalTimer % 6 > 2)
		{
			return;
		}
		m_ssaPlayer.draw(m_mat, m_color);
	}

	public override void exit()
	{
		// The enemy leaves the shared list before base.exit. registOutEnemy does nothing if the
		// enemy was never registered, for example when setup returned false.
		registOutEnemy();
		base.exit();
	}

	/**
	 * 共通処理
	 */
	public override void updataCommon()
	{
		// The box is m_width wide, centred on x, and spans from the feet (y) up by m_height. With
		// setup's 96x256 size it covers x-48..x+48 and y..y+256.
		float width = m_eCommonParam.m_width / 2;
		m_rectHit.m_left = m_trans.x - width;
		m_rectHit.m_right = m_trans.x + width;
		m_rectHit.m_top = m_trans.y + m_eCommonParam.m_height;
		m_rectHit.m_bottom = m_trans.y;
	}

	/**
	 * リストに登録
	 */
	public void registEnemy()
	{
		// m_enemyRegist blocks double adds, so MapData.m_enemyCount rises once per object however
		// often this is called.
		if (m_enemyRegist == 1)
		{
			return;
		}
		MapData.m_enemyList.Add(this);
		MapData.m_enemyCount++;
		m_enemyRegist = 1;
	}

	/**
	 * リストから登録解除
	 */
	public void registOutEnemy()
	{
		// A second removal is ignored, so the count cannot be decremented twice for one object.
		if (m_enemyRegist == 0)
		{
			return;
		}
		MapData.m_enemyList.Remove(this);
		MapData.m_enemyCount--;
		m_enemyRegist = 0;
	}

	/**
	 * 画面左が外に出ているか
	 */
	public bool checkDisplayOustLeft()
	{
		// The enemy counts as out on the left only when its offset from the camera is more than
		// 152 units beyond DisplayPos.LEFT.
		float x = m_trans.x - CameraManager.m_traseCamera.transform.position.x;
		if (x < DisplayPos.LEFT - 152)
		{
			return true;
		}
		return false;
	}

	/**
	 *	フレーム
	 */
	public virtual bool checkExecFrame()
	{
		// This is a virtual gate; the base version allows execution only when
		// MapData.m_gimExecFlag is 1.
		if (MapData.m_gimExecFlag == 1)
		{
			return true;
		}
		return false;
	}

	/**
	 *	セットアップ
	 */
	public bool setup(PorterBaseObj target)
	{
		// Returns false, without registering and without changing phase or state, when no floor is
		// found.
		m_targetObj = target;
		m_eCommonParam = new EnemyCommonParam();
		// 仮
		m_eCommonParam.m_hp = MapData.m_enemyHP;
		m_eCommonParam.m_width = 96;
		m_eCommonParam.m_height = 256;

		// 位置
		m_trans.x = m_targetObj.getTrans().x - 1280;
		// The enemy starts at the target's height, 1280 units behind it on x.
		m_trans.y = m_targetObj.getTrans().y;

		// 地面の位置に立つ
		{
			// landingE casts a long vertical ray at the current x, and on a miss x steps 64 units
			// right. Probes run for i = 0..13, so at most 14 probes cover offsets -1280 to -448
			// from the target before the method gives up.
			int i = 0;
			while (true)
			{
				if (landingE() == true)
				{
					break;
				}
				if (i > 12)
				{
					return false;
				}
				m_trans.x += 64;
				i++;
			}
		}

		// 力をプレイヤーと同じに
		m_speedNow = m_targetObj.getSpeedNow();

		// Registration and the PLAY/RUN start happen only after a floor was found.
		registEnemy();
		m_phase = PHASE.PLAY;
		m_state = STATE.RUN;

		return true;
	}

	/**
	 *	走るフェーズ
	 */
	public void phaseRun()
	{
		// アクション順番
		actUpdata();

		// Per-frame reset: vertical movement starts from a fixed 9.8 downward pull, and
		// actionControlE adds speed and jump power on top. The gravity flag is cleared each frame,
		// so the floor-side branches are used unless something later sets it.
		m_gravityRFlag = false;
		m_scale.y = 1.0f;
		m_moveVec = new Vector2();
		m_moveVec.y -= 9.8f;

		// 移動開始
		actionControlE();

		// 当たり判定
		int n = 3;
		// Movement is applied in three equal sub-steps with a collision pass after each, which
		// limits how far the enemy moves between floor tests. For example, a moveVec.y of -12
		// moves -4 per step.
		for (int i = 0; i < n; i++)
		{
			m_trans.x += m_moveVec.x / n;
			if (m_gravityRFlag == false)
			{
				m_trans.y += m_moveVec.y / n;
			}
			else
			{
				// With reversed gravity, the vertical part of the move is applied with its sign
				// flipped.
				m_trans.y -= m_moveVec.y / n;
			}
			collisionControlE(i == n - 1);
		}

		// 体力が無くなったら撃破へ
		if (m_eCommonParam.m_hp <= 0)
		{
			// HP at or below zero, whether from damage, poison or contact with the target,
			// switches the phase; phaseDeath runs from the next exec onward.
			m_phase = PHASE.DEFEAT;
		}
	}

	/**
	 *	死んでいるフェーズ
	 */
	public void phaseDeath()
	{
		// The timer is cleared so draw stops blinking during death. Step 0 lifts the sprite 192
		// units, switches to animation sequence 1 and plays sound effect 39 once. Step 1 waits for
		// the animation to end and then kills the enemy.
		m_dmgIntervalTimer = 0;
		switch (m_phaseDefeat)
		{
		case 0:
			m_trans.y += 192;
			changeSeq(1, false);
			StSound.playSe(39);
			m_phaseDefeat++;
			break;

		case 1:
			if (checkAnimEnd() == true)
			{
				kill();
			}
			break;
		}
	}

	/**
	 *	アクション
	 */
	public void actUpdata()
	{
		// m_actBit is rebuilt from zero each frame. Each of the three probes may OR in bit 1, and
		// any of them leads to a single jumpE call.
		m_actBit = 0;

		// 穴あきジャンプ
		aiJumpHole();
		// 壁ジャンプ
		aiJumpWall();
		// ギミックジャンプ
		aiJumpGimmick();

		// ジャンプ
		if (checkActBit(1) == true)
		{
			jumpE();
		}

		// 揺れ
		if (checkLandState() == true)
		{
			// While landed, MapData.shake is called when getFrame returns 1 or 64.
			if (getFrame() == 1)
			{
				MapData.shake(8, 6, 6);
			}
			else if (getFrame() == 64)
			{
				MapData.shake(8, 6, 6);
			}
		}
	}

	/**
	 * ビット設定
	 */
	public void action(uint bit)
	{
		// Bits accumulate with OR until actUpdata clears them at the start of the next frame.
		m_actBit |= bit;
	}

	/**
	 * ビットがあるか判定
	 */
	public bool checkActBit(uint bit)
	{
		// True if any bit of the mask is set, so a multi-bit mask matches on any one of its bits.
		if ((bit & m_actBit) != 0)
		{
			return true;
		}
		return false;
	}

	/**
	 * アクション制御
	 */
	public void actionControlE()
	{
		// Status effects run first, so poison damage and expiry are applied before speed is worked
		// out.
		enemySpControl();
		// 走りより簡易速度取得
		m_speedMax = MapData.m_survivalSpeed;
		// Speed is retuned only while the target is still running. Because m_speedMax is reset
		// from m_survivalSpeed on every call, the 90-frame random boost raises the cap only on the
		// frame it is rolled. The cut inside 192 units applies on every frame. The interval starts
		// at 0, so the first roll happens on the first call.
		if (m_targetObj.checkFinish() == false)
		{
			// インターバルを減らして計算可能になったら再計算
			m_speedChangeInterval--;
			float tx = m_targetObj.getTrans().x - m_trans.x;
			if (m_speedChangeInterval <= 0)
			{
				// 適当に力をプラス
				if (tx > 240)
				{
					// When more than 240 units behind, the enemy gets a boost of StMath.random(8,
					// 19) / 4.6, from about 1.7 up to at most about 4.1.
					m_speedMax += StMath.random(8, 19) / 4.6f;
				}
				else
				{
					// When closer, the change lies between about -1.5 and at most +0.7.
					m_speedMax += (-7 + StMath.random(0, 10)) / 4.6f;
				}
				m_speedChangeInterval = 90;
			}
			if (tx < 192)
			{
				m_speedMax -= StMath.random(0, 3) / 4.6f;
			}
		}
		// Up to two jumps are allowed before landing; jumpE compares m_jumpCount against this
		// limit.
		m_jumpCountMax = 2.0f;

		// 地面属性にあわせて速度変更
		float speedAdd = 0;
		// Slope attributes 1–3 lower the cap and 4–6 raise it. For example, attribute 1 adds
		// -9/2.3 ≈ -3.91 and attribute 6 adds +4.5/2.3 ≈ +1.96, while 0 and any other value add
		// nothing. The attribute comes from the last collision sub-step of the previous frame.
		if (m_landAttribute == 1)
		{
			speedAdd = -9.0f / 2.3f;
		}
		else if (m_landAttribute == 2)
		{
			speedAdd = -7.0f / 2.3f;
		}
		else if (m_landAttribute == 3)
		{
			speedAdd = -4.5f / 2.3f;
		}
		else if (m_landAttribute == 4)
		{
			speedAdd = 9.0f / 2.3f;
		}
		else if (m_landAttribute == 5)
		{
			speedAdd = 7.0f / 2.3f;
		}
		else if (m_landAttribute == 6)
		{
			speedAdd = 4.5f / 2.3f;
		}
		else
		{
			speedAdd = 0.0f;
		}
		m_speedMax += speedAdd;

		// 移動力の計算
		if (checkLandState() == true)
		{
			// On the ground, speed moves toward the cap by 0.1 per frame and is clamped only when
			// rising. In the air, speed only decays while above the cap and never rises.
			if (m_speedNow > m_speedMax)
			{
				m_speedNow -= 0.1f;
			}
			else
			{
				m_speedNow += 0.1f;
				if (m_speedNow > m_speedMax)
				{
					m_speedNow = m_speedMax;
				}
			}
		}
		else
		{
			if (m_speedNow > m_speedMax)
			{
				m_speedNow -= 0.1f;
			}
		}

		// RUN resets the jump counter. The jump states add m_jumpPow into m_moveVec.y, and the
		// rising states hand over to JUMP_DOWN once the summed vertical move is no longer
		// positive.
		switch(m_state)
		{
		case STATE.RUN:
			m_jumpCount = 0;
			break;

		case STATE.JUMP_UP:
			{
				if (jumpUpE() == false)
				{
					m_state = STATE.JUMP_DOWN;
				}
				break;
			}

		case STATE.JUMP_UP_FORCE:
			{
				if (jumpUpForceE() == false)
				{
					m_state = STATE.JUMP_DOWN;
				}
				break;
			}

		case STATE.JUMP_DOWN:
			{
				jupmDownE();
				break;
			}
		}

		// 速度計算を登録
		m_moveVec.x += m_speedNow;
	}

	/**
	 * 状態制御
	 */
	public void collisionControlE(bool divLast = false)
	{
		// The attribute is cleared every sub-step, so only a floor line touched in this sub-step
		// sets it.
		m_landAttribute = 0;

		// 前壁の当たり判定
		collisionWall();

		// 状態ごとに処理
		switch(m_state)
		{
		// Leaving the floor while running turns into a fall and uses up one jump, so with
		// m_jumpCountMax at 2 only one air jump remains.
		case STATE.RUN:
			{
				// 落下チェック
				if (collisionFloorE() == false)
				{
					m_jumpCount++;
					m_state = STATE.JUMP_DOWN;
				}
				break;
			}

		// Rising states still snap onto a floor line if one is crossed, but they keep their state.
		case STATE.JUMP_UP:
		case STATE.JUMP_UP_FORCE:
			{
				// 床との当たり判定
				collisionFloorE();

				break;
			}

		case STATE.JUMP_DOWN:
			{
				// Landing from a fall returns the enemy to RUN and calls MapData.shake.
				if (collisionFloorE() == true)
				{
					m_state = STATE.RUN;
					MapData.shake(8, 6, 6);
				}
				break;
			}
		}
		// Gimmick and target contact are checked only on the final sub-step, once per frame.
		if (divLast == true)
		{
			// ダメージギミック判定
			collisionDamageObstacleE();
			// プレイヤーとの当たり判定
			collisionPlayerE();
		}
	}

	/**
	 * オブジェクトの当たり判定
	 */
	public override bool checkHitRect(StRectF rect)
	{
		if (StMath.checkIntersectRectP(m_rectHit, rect))
		{
			return true;
		}
		return false;
	}

	/**
	 * 床当たり判定
	 */
	public bool collisionFloorE()
	{
		/*
		 *     a
		 *  b     c
		 *     s
		 *
		 *     d
		 *  e     f
		 */
		Vector2 a, b, c;
		// Floor snap: vertical probes at the centre and at both side edges are tested against each
		// floor line. The first match in list order moves y to the crossing point, records the
		// line's attr and returns true.
		Vector2 d, e, f;
		Vector2 g, h, rpos;
		int dataMaxCount = 0;
		List<TiledMapHitLineData>	hitDataList = null;
		// In normal gravity the probe runs from 32 above the feet to 48 below; when landed, its
		// top is raised to 64 above.
		float topy = m_trans.y + 32;
		float bottomy = m_trans.y - 48;
		float centerx = m_trans.x;
		float rightx = m_trans.x + m_eCommonParam.m_width / 2;
		float leftx = m_trans.x - m_eCommonParam.m_width / 2;


		// Normal gravity tests the floor lines; the else branch mirrors every offset and
		// comparison against the ceiling lines.
		if (m_gravityRFlag == false)
		{
			dataMaxCount = MapData.m_tiledData.m_hitLineFrontFloorData.Count;
			hitDataList = MapData.m_tiledData.m_hitLineFrontFloorData;

			// 平面時には判定を上に上げる
			if (checkLandState() == true)
			{
				topy = m_trans.y + 64;
			}

			// 頭
			a = new Vector2(centerx, topy);
			d = new Vector2(centerx, bottomy);
			for (int i = 0; i < dataMaxCount; i++)
			{
				g = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
				h = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
				// 接触計算
				if (StMath.checkIntersectLineAndLine(a, d, g, h, out rpos))
				{
					// When checkLandState is true, any centre crossing snaps, so the enemy follows
					// slopes. While airborne, only a crossing from the feet up to 16 above counts:
					// with y 100, a crossing at 110 is taken but one at 120 or 95 is skipped.
					if (checkLandState() == true)
					{
						m_landAttribute = hitDataList[i].attr;
						m_trans.y = rpos.y;
						return true;
					}
					else
					{
						// 大きく離れた位置にあるものは無視
						if (rpos.y < m_trans.y
						|| rpos.y > m_trans.y + 16)
						{
							continue;
						}
						m_landAttribute = hitDataList[i].attr;
						m_trans.y = rpos.y;
						return true;

					}
				}
			}

			// 左右
			b = new Vector2(rightx, topy);
			e = new Vector2(rightx, bottomy);
			c = new Vector2(leftx, topy);
			f = new Vector2(leftx, bottomy);
			// The side probes accept only attribute-0 lines at or above the feet, so an edge can
			// rest on flat ground while the centre probe misses.
			for (int i = 0; i < dataMaxCount; i++)
			{
				// 属性0以外無視
				if (hitDataList[i].attr != 0)
				{
					continue;
				}
				g = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
				h = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
				// 接触計算（下にあるものは無視）
				if (StMath.checkIntersectLineAndLine(b, e, g, h, out rpos)
				&& rpos.y >= m_trans.y)
				{
					m_landAttribute = hitDataList[i].attr;
					m_trans.y = rpos.y;
					return true;
				}
				if (StMath.checkIntersectLineAndLine(c, f, g, h, out rpos)
				&& rpos.y >= m_trans.y)
				{
					m_landAttribute = hitDataList[i].attr;
					m_trans.y = rpos.y;
					return true;
				}
			}
		}
		else
		{
			dataMaxCount = MapData.m_tiledData.m_hitLineFrontCeilingData.Count;
			hitDataList = MapData.m_tiledData.m_hitLineFrontCeilingData;

			// 通常時と上下逆転
			topy = m_trans.y + 48;
			bottomy = m_trans.y - 32;

			// 平面時には判定を上に上げる（ここでは下に下げる処理）
			if (checkLandState() == true)
			{
				bottomy = m_trans.y - 64;
			}

			// 頭
			a = new Vector2(centerx, topy);
			d = new Vector2(centerx, bottomy);
			for (int i = 0; i < dataMaxCount; i++)
			{
				g = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
				h = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
				// 接触計算
				if (StMath.checkIntersectLineAndLine(a, d, g, h, out rpos))
				{
					if (checkLandState() == true)
					{
						m_landAttribute = hitDataList[i].attr;
						m_trans.y = rpos.y;
						return true;
					}
					else
					{
						// 大きく離れた位置にあるものは無視
						if (rpos.y > m_trans.y
						||	rpos.y < m_trans.y - 16)
						{
							continue;
						}
						m_landAttribute = hitDataList[i].attr;
						m_trans.y = rpos.y;
						return true;

					}
				}
			}

			// 左右
			b = new Vector2(rightx, topy);
			e = new Vector2(rightx, bottomy);
			c = new Vector2(leftx, topy);
			f = new Vector2(leftx, bottomy);
			// The side probes here ignore lines below the feet.
			for (int i = 0; i < dataMaxCount; i++)
			{
				// 属性0以外無視
				if (hitDataList[i].attr != 0)
				{
					continue;
				}
				g = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
				h = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
				// 接触計算（上にあるものは無視）
				if (StMath.checkIntersectLineAndLine(b, e, g, h, out rpos)
				&& rpos.y <= m_trans.y)
				{
					m_landAttribute = hitDataList[i].attr;
					m_trans.y = rpos.y;
					return true;
				}
				if (StMath.checkIntersectLineAndLine(c, f, g, h, out rpos)
				&& rpos.y <= m_trans.y)
				{
					m_landAttribute = hitDataList[i].attr;
					m_trans.y = rpos.y;
					return true;
				}
			}
		}

		// No qualifying line was crossed; collisionControlE turns RUN into a fall on this result.
		return false;
	}

	/** 前壁の当たり判定 */
	public bool collisionWallE()
	{
		// 着地状態なら無視
		if (checkLandState() == true)
		{
			// Wall push-back applies only while airborne.
			return false;
		}

		float right = (m_trans.x + m_eCommonParam.m_width/2);
		float left = (m_trans.x - m_eCommonParam.m_width/2);
		float top = (m_trans.y + m_eCommonParam.m_height);
		float bottom = m_trans.y;

		if (m_gravityRFlag == true)
		{
			top = (m_trans.y);
			bottom = (m_trans.y - m_eCommonParam.m_height);
		}

		int dataMaxCount = 0;
		List<TiledMapHitLineData>	hitDataList = null;

		dataMaxCount = MapData.m_tiledData.m_hitLineFrontWallData.Count;
		hitDataList = MapData.m_tiledData.m_hitLineFrontWallData;
		// The body box is shrunk by 8 units at top and bottom; with reversed gravity it hangs
		// below y.
		StRectF rect = new StRectF(left, top - 8f, right, bottom + 8f);
		StRectF wallRect = new StRectF();
		for (int i = 0; i < dataMaxCount; i++)
		{
			// サイズと壁の当たり判定
			wallRect.m_left = hitDataList[i].s_x;
			wallRect.m_top = hitDataList[i].s_y;
			// Wall lines are widened 5 units to the right, so a vertical line still has area to
			// overlap.
			wallRect.m_right = hitDataList[i].e_x + 5f;
			wallRect.m_bottom = hitDataList[i].e_y;
			if (StMath.checkIntersectRectP(rect, wallRect))
			{
				// The enemy is pushed back so its right edge sits on the wall's left x. For
				// example, a wall at 1000 with a width of 96 gives x = 952.
				m_trans.x = wallRect.m_left - (right - m_trans.x);
				return true;
			}
		}
		return false;
	}

	/** ダメージ判定を持つオブジェクトとの当たり判定 */
	public void collisionDamageObstacleE()
	{
		// Only damaging gimmicks that are also attack objects and overlap m_rectHit get hit(this),
		// and the loop stops after the first one, so at most one gimmick reacts per call.
		List<RunGimmickBaseObj> gl = MapData.gimmickGetList();
		int imax = gl.Count;
		for (int i = 0; i < imax; i++)
		{
			if (gl[i].checkDamage() == false)
			{
				continue;
			}

			// 攻撃オブジェクトかどうか
			if (gl[i].checkAttackObject() == true)
			{
				if (checkHitRect(gl[i].getRectHit()) == true)
				{
					gl[i].hit(this);
					break;
				}
			}
		}
	}

	/** ランチング */
	public bool landingE()
	{
		/*
		 *    a
		 *    s
		 */
		Vector2 a, s;
		int dataMaxCount = 0;
		List<TiledMapHitLineData>	hitDataList = null;
		dataMaxCount = MapData.m_tiledData.m_hitLineFrontFloorData.Count;
		hitDataList = MapData.m_tiledData.m_hitLineFrontFloorData;
		// A ray from 2000 above to 1000000 below the current position is cast, and y snaps to the
		// first crossing in list order, not necessarily the nearest one.
		for (int i = 0; i < dataMaxCount; i++)
		{
			Vector2 sp;
			Vector2 ep;
			sp = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
			ep = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
			a = new Vector2(m_trans.x, m_trans.y + 2000);
			s = new Vector2(m_trans.x, m_trans.y - 1000000);
			{
				Vector2 rpos;
				if (StMath.checkIntersectLineAndLine(a, s, sp, ep, out rpos))
				{
					m_trans.y = rpos.y;
					return true;
				}
			}
		}
		return false;
	}

	/**
	 * 角度補正
	 */
	public void landAngleControlE()
	{
		// Airborne, the tilt resets to 0 at once. On the ground the target angle follows
		// m_landAttribute: positive for 1–3, negative for 4–6, and 0 for anything else.
		if (checkLandState() == false)
		{
			m_rotate.z = 0;
			return;
		}

		// 角度取得
		float agl = 0;

		// headingType is fixed at 1, so the second angle in each case is the one used. For
		// example, attribute 1 gives 45 and attribute 6 gives -18.
		int headingType = 1;

		switch (m_landAttribute)
		{
		case 1:
			{
				agl = 30;
				if (headingType == 1)
				{
					agl = 45;
				}
				break;
			}
		case 2:
			{
				agl = 20;
				if (headingType == 1)
				{
					agl = 25;
				}
				break;
			}
		case 3:
			{
				agl = 10;
				if (headingType == 1)
				{
					agl = 18;
				}
				break;
			}
		case 4:
			{
				agl = -30;
				if (headingType == 1)
				{
					agl = -45;
				}
				break;
			}
		case 5:
			{
				agl = -20;
				if (headingType == 1)
				{
					agl = -25;
				}
				break;
			}
		case 6:
			{
				agl = -10;
				if (headingType == 1)
				{
					agl = -18;
				}
				break;
			}
		}

		// 角度になるように補正
		float angle = 3.0f;
		// Rotation eases toward the target by 3 degrees per call without overshoot; going from 0
		// to 45 takes 15 calls.
		if (m_rotate.z > agl)
		{
			m_rotate.z -= angle;
			if (m_rotate.z <= agl)
			{
				m_rotate.z = agl;
			}
		}
		else if (m_rotate.z < agl)
		{
			m_rotate.z += angle;
			if (m_rotate.z >= agl)
			{
				m_rotate.z = agl;
			}
		}
	}

	/** ジャンプ */
	public void jumpE()
	{
		// ジャンプ回数を超えたならジャンプしない
		if (m_jumpCount >= m_jumpCountMax)
		{
			// The jump is refused once m_jumpCount reaches m_jumpCountMax. Otherwise the count
			// rises and the state becomes JUMP_UP with power from m_eCommonParam.m_jumpPow.
			return;
		}

		// ジャンプ回数加算
		m_jumpCount++;

		// 飛ぶ力の指定
		m_jumpPow = m_eCommonParam.m_jumpPow;

		// ジャンプアップへ移行
		m_state = STATE.JUMP_UP;
	}

	/** ジャンプ上昇 */
	public bool jumpUpE()
	{
		// 力の計算
		m_jumpPow -= 0.3f;
		// 力を移動量にプラス
		m_moveVec.y += m_jumpPow;

		// ジャンプ力が0以下なら処理終わり
		if (m_moveVec.y <= 0)
		{
			// m_moveVec.y already holds -9.8, so rising lasts while m_jumpPow, dropping 0.3 per
			// frame, stays above 9.8. For example, a starting power of 15 returns true for 17
			// frames and false on the 18th.
			return false;
		}
		return true;
	}

	/** 強ジャンプ上昇 */
	public bool jumpUpForceE()
	{
		// 力の計算
		m_jumpPow -= 0.3f;
		// 力を移動量にプラス
		m_moveVec.y += m_jumpPow;

		// ジャンプ力が0以下なら処理終わり
		if (m_moveVec.y <= 0)
		{
			// Same rule as jumpUpE.
			return false;
		}
		return true;
	}

	/** ジャンプ下降 */
	public bool jupmDownE()
	{
		// 力の計算
		m_jumpPow -= 0.3f;
		// 力を移動量にたす
		m_moveVec.y += m_jumpPow;

		// 落下力が上限に達したら固定
		if (m_jumpPow <= -10.0f)
		{
			// m_jumpPow is capped at -10, so with the -9.8 base the vertical move bottoms out at
			// -19.8 per frame, spread over the three sub-steps.
			m_jumpPow = -10.0f;
			return false;
		}

		return true;
	}

	/**
	 * キャラクターとの当たり判定
	 */
	public void collisionPlayerE()
	{
		// 対象が終了しているなら判定無し
		if (m_targetObj.checkFinish() == true)
		{
			return;
		}

		// Overlap matters only while the enemy is ahead of the target on x. If the target has
		// special state 100, the enemy takes 999 simple damage; otherwise the target's
		// crashDefeat(0) is called.
		if (m_targetObj.checkHitRectP(m_rectHit) == true)
		{
			// 自分が対象より前にいる場合
			if (m_trans.x > m_targetObj.getTrans().x)
			{
				if (m_targetObj.checkCharaSpState(100))
				{
					damageSimple(999);
				}
				else
				{
					m_targetObj.crashDefeat(0);
				}
			}
		}
	}

	/**	ダメージ	*/
	public override void damage(DamageParam param)
	{
		// Hits are ignored while invulnerable. NORMAL subtracts m_pow, starts 180 frames of
		// invulnerability and halves speed. POISON adds status 20 with -1 frame and distance
		// limits, so it never expires and drains HP as distance grows.
		if (m_dmgIntervalTimer > 0)
		{
			return;
		}
		switch (param.m_category)
		{
		case DamageParam.CATEGORY.NORMAL:
			{
				m_eCommonParam.m_hp -= param.m_pow;
				m_dmgIntervalTimer = 180;
				m_speedNow /= 2;
				break;
			}
		case DamageParam.CATEGORY.POISON:
			{
				CharaSpParam sp = new CharaSpParam();
				sp.m_charaSpDistance = -1;
				sp.m_charaSpFrame = -1;
				sp.m_startDistance = getDistanceNow();
				sp.m_state = 20;
				enemySpAdd(sp);
				break;
			}
		}
	}

	/**	単純ダメージ	*/
	public void damageSimple(int dmg)
	{
		// Unlike damage, this does not start the invulnerability timer, so repeated calls each
		// land while the timer is 0.
		if (m_dmgIntervalTimer > 0)
		{
			return;
		}
		m_eCommonParam.m_hp -= dmg;
		m_speedNow /= 2;
	}

	/**
	 * 状態追加
	 */
	public void enemySpAdd(CharaSpParam param)
	{
		// An entry with the same state is replaced unless both carry frame counts, or both carry
		// distances, and the existing one is at least as long; in that case the new entry is
		// dropped. When neither pair is set on both sides, as with poison's -1 values, the old
		// entry is always replaced, which restarts its start distance.
		for (int i = 0; i < m_charaSpParamList.Count; i++)
		{
			// 同一状態なら削除
			if (m_charaSpParamList[i].m_state == param.m_state)
			{
				// フレーム数がある場合の計算
				if (m_charaSpParamList[i].m_charaSpFrame != -1
				&& param.m_charaSpFrame != -1)
				{
					// 登録されているものより小さければスルー
					if (m_charaSpParamList[i].m_charaSpFrame >= param.m_charaSpFrame)
					{
						return;
					}
				}
				// 距離がある場合の計算
				else if (m_charaSpParamList[i].m_charaSpDistance != -1
				&& param.m_charaSpDistance != -1)
				{
					// 登録されているものより小さければスルー
					if (m_charaSpParamList[i].m_charaSpDistance >= param.m_charaSpDistance)
					{
						return;
					}
				}

				// 新しく登録するものを生成するためにリストから削除
				m_charaSpParamList.RemoveAt(i);
				// i-- keeps the index on the element that slid into the removed slot.
				i--;
			}
		}

		// 距離のあるフラグは終了距離を算出
		if (param.m_charaSpDistance > 0)
		{
			// A positive distance becomes an absolute finish distance and the start point is
			// stamped; m_startFrame keeps the original frame length.
			param.m_charaSpDistance = getSpFinishDistance(param.m_charaSpDistance);
			param.m_startDistance = getDistanceNow();
		}

		// フレーム数があるなら登録
		if (param.m_charaSpFrame > 0)
		{
			param.m_startFrame = param.m_charaSpFrame;
		}

		// リストに追加
		m_charaSpParamList.Add(param);
	}

	/**
	 * 状態制御
	 */
	public void enemySpControl()
	{
		// Each entry is executed and, if it set m_finishFlag, removed in the same pass; i--
		// prevents skipping the next entry.
		if (m_charaSpParamList == null)
		{
			return;
		}
		// リスト分繰り返す
		for (int i = 0; i < m_charaSpParamList.Count; i++)
		{
			// 状態ごとの処理
			enemySpExec(m_charaSpParamList[i]);

			// 終了フラグが立っているならリストから削除
			if (m_charaSpParamList[i].m_finishFlag == 1)
			{
				m_charaSpParamList.RemoveAt(i);
				i--;
			}
		}
	}

	/**
	 * 状態ごとの処理
	 */
	public void enemySpExec(CharaSpParam param)
	{
		// 現在の距離
		int nowDistance = getDistanceNow();

		// フレーム計算
		if (param.m_charaSpFrame > 0)
		{
			// A frame limit ends the effect at 0, and a distance limit ends it once the current
			// distance reaches the finish distance. Values of 0 or -1 disable either limit.
			param.m_charaSpFrame--;
			if (param.m_charaSpFrame <= 0)
			{
				param.m_finishFlag = 1;
			}
		}

		// 距離を超えているなら終わり
		if (param.m_charaSpDistance > 0
		&& param.m_charaSpDistance <= nowDistance)
		{
			param.m_finishFlag = 1;
		}

		// 各状態ごとの処理
		switch (param.m_state)
		{
		case 0:
			break;
		case 20:
			// Poison deals m_poisonDamage at most once per call, whenever distance has passed
			// start plus m_calcDistance, then advances m_calcDistance by one. A jump of several
			// units is therefore paid off one unit per call.
			if (param.m_calcDistance + param.m_startDistance < nowDistance)
			{
				m_eCommonParam.m_hp -= m_poisonDamage;
				param.m_calcDistance++;
			}
			break;
		}
	}

	/** Holeがあるかどうか */
	public override bool checkHoleFront(float x)
	{
		// 判定線分リストを取得
		Vector2 start, end, s, e, rp;
		int dataMaxCount = 0;
		List<TiledMapHitLineData> hitDataList = null;
		dataMaxCount = MapData.m_tiledData.m_hitLineFrontFloorData.Count;
		hitDataList = MapData.m_tiledData.m_hitLineFrontFloorData;

		// 判定
		float ty = m_trans.y + 256;
		// A vertical segment from 256 above to 1024 below, at x units ahead, is tested; the method
		// returns true only if it crosses no floor line.
		float by = m_trans.y - 1024;
		float tx = m_trans.x + x;
		start = new Vector2(tx, ty);
		end = new Vector2(tx, by);
		for (int i = 0; i < dataMaxCount; i++)
		{
			s = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
			e = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
			// 接触計算
			if (StMath.checkIntersectLineAndLine(start, end, s, e, out rp))
			{
				return false;
			}
		}

		return true;
	}

	/** 前方に足場の高さに障害物があるか */
	public bool checkWallFront(float x)
	{
		// 判定線分リストを取得
		Vector2 start, end, s, e, rp;
		int dataMaxCount = 0;
		List<TiledMapHitLineData> hitDataList = null;
		dataMaxCount = MapData.m_tiledData.m_hitLineFrontWallData.Count;
		hitDataList = MapData.m_tiledData.m_hitLineFrontWallData;

		// 判定
		float tx = m_trans.x;
		float ex = m_trans.x + 256;
		// The parameter is used as a height offset: a horizontal segment reaching 256 units
		// forward at y + x returns true on the first wall line crossed.
		float ty = m_trans.y + x;
		start = new Vector2(tx, ty);
		end = new Vector2(ex, ty);
		for (int i = 0; i < dataMaxCount; i++)
		{
			s = new Vector2(hitDataList[i].s_x, hitDataList[i].s_y);
			e = new Vector2(hitDataList[i].e_x, hitDataList[i].e_y);
			// 接触計算
			if (StMath.checkIntersectLineAndLine(start, end, s, e, out rp))
			{
				return true;
			}
		}

		return false;
	}

	/** 前方にダメージギミックがあるかどうか */
	public bool checkGimmickDamage(float x)
	{
		List<RunGimmickBaseObj> gl = MapData.gimmickGetList();
		// The look-ahead box is a copy of m_rectHit, widened x units forward and extended 160
		// below the feet. Any damaging gimmick overlapping it counts, without the attack-object
		// test.
		StRectF hit = new StRectF(m_rectHit.m_left, m_rectHit.m_top, m_rectHit.m_right, m_rectHit.m_bottom);
		hit.m_right += x;
		hit.m_bottom -= 160;
		for (int i = 0; i < gl.Count; i++)
		{
			if (gl[i].checkDamage() == false)
			{
				continue;
			}

			if (StMath.checkIntersectRectP(hit, gl[i].getRectHit()) == true)
			{
				return true;
			}
		}
		return false;
	}

	/** 穴のジャンプ */
	public void aiJumpHole()
	{
		// 前方での穴チェック
		if (checkHoleFront(64) == true)
		{
			// 走ってるか落下中ならジャンプ許可
			if (checkState(STATE.RUN) == true
			|| checkState(STATE.JUMP_DOWN) == true)
			{
				// The probe looks 64 units ahead, and jumpE's count limit then decides whether a
				// jump happens.
				action(1);
			}
		}
	}

	/** 壁のジャンプ */
	public void aiJumpWall()
	{
		// 前方での壁チェック
		if (checkWallFront(64) == true)
		{
			// 走ってるか落下中ならジャンプ許可
			if (checkState(STATE.RUN) == true
			|| checkState(STATE.JUMP_DOWN) == true)
			{
				// Walls are probed at a height of 64 above the feet.
				action(1);
			}
		}
	}

	/** ギミックジャンプ */
	public void aiJumpGimmick()
	{
		// 前方でのギミックチェック
		if (checkGimmickDamage(128) == true)
		{
			// 落下中なら一定確率でジャンプしない
			if (checkState(STATE.JUMP_DOWN) == true
			&& StMath.random(0, 5) == 0)
			{

			}
			// 走ってるか上昇中ならジャンプ許可
			else if (checkState(STATE.RUN) == true
			|| checkState(STATE.JUMP_UP) == true
			)
			{
				// Only RUN or JUMP_UP sets the bit here; in JUMP_DOWN neither branch sets it,
				// whatever the random roll.
				action(1);
			}
		}
	}
}
