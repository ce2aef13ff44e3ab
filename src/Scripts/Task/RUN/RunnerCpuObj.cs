/*
 * A computer-controlled porter. keyUpdata runs the start, hole-jump, gimmick-jump and item
 * routines, which press keys through keyEnter, then derives hold and trigger bits like a player's
 * input. exec and draw stop once the porter is defeated. Item use is a small state machine started
 * by cpuGetItem.
 */
using System.Collections.Generic;
using UnityEngine;

/* ランゲーム専用CPU */
public class RunnerCpuObj : PorterBaseObj
{
	/* メンバー変数 */
	/* @comment int CPUアイテム進行管理 */
	private int m_phaseCpuItem;
	/* @comment int CPUアイテム取得タイマー */
	private int m_cpuItemTimer;
	
	/* コンストラクタ */
	public RunnerCpuObj(){}
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		/* 終了したポーターは更新しない */
		if(checkRunEnd())
			return;

		base.exec();
		
		cpuItemExec();

		updataCheckDraw();
	}
	/* 描画 */
	public override void draw()
	{
		/* 終了したポーターは描画しない */
		if(checkRunEnd())
			return;

		if(!checkDraw())
			return;
		base.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* キー更新 */
	public override void keyUpdata()
	{
		aiStart();
		aiJumpHole();
		aiJumpGimmick();
		aiItem();
		
		/* お膳立て */
		m_keyHold    = m_key;
		// Trigger keeps only bits newly set this frame: old 0b01 and key 0b11 give (0b10) & 0b11 =
		// 0b10.
		m_keyTrigger = (m_key ^ m_keyOld) & m_key;
		m_keyOld     = m_keyHold;
	}
	/* CPUセットアップ2 */
	public void setCpu( RunnerCommonParam param )
	{
	}
	/* CPUチェック */
	public override bool checkCPU()
	{
		return true;
	}
	/* 名前取得 */
	public override string getName(){ return "CPU"; }

	/* 死亡チェック */
	public override bool checkRunEnd()
	{
		if(m_phase == PHASE.DEFEAT)
			return true;

		return false;
	}
	/* 前方穴チェック */
	public bool checkHoleFront(float x)
	{
		Vector2 lp0,lp1,lp2,lp3, ip;
		int cnt = 0;
		List<TiledMapHitLineData> dataList = null;

		cnt = MapData.m_tiledData.m_hitLineFrontCount;
		dataList = MapData.m_tiledData.m_hitLineFrontData;

		// A vertical probe runs from 256 above to 1024 below the CPU, x ahead. Crossing any front
		// hit line with attr below 7 means ground, so no crossing reports a hole.
		float y1 = m_trans.y + 256;
		float y2 = m_trans.y - 1024;
		float x1 = m_trans.x + x;

		lp0 = new Vector2( x1, y1 );
		lp1 = new Vector2( x1, y2 );

		// cnt comes from m_hitLineFrontCount and must not exceed the list's length.
		for (int i = 0; i < cnt; i++)
		{
			if (dataList[i].attr >= 7)
				continue;

			lp2 = new Vector2( dataList[i].s_x, dataList[i].s_y );
			lp3 = new Vector2( dataList[i].e_x, dataList[i].e_y );

			/* 交点判定 */
			if (StMath.checkIntersectLineAndLine(lp0, lp1, lp2, lp3, out ip))
			{
				return false;
			}
		}
		return true;
	}
	/* ギミックダメージ */
	public bool checkGimmickDamage(float x)
	{
		List<RunGimmickBaseObj> gimList = MapData.gimmickGetList();
		StRectF rect = getRectHit();
		rect.m_right += x;
		// Widens the hit box by x on the right and moves its bottom edge by -160 before testing
		// damaging gimmicks.
		rect.m_bottom -= 160;	//ヘッド落しのを避けられるように

		for (int i = 0; i < gimList.Count; i++)
		{
			if (gimList[i].checkDamage() == false)
				continue;

			if (StMath.checkIntersectRectP(rect, gimList[i].getRectHit()))
				return true;
		}
		return false;
	}
	/* CPUアイテム更新 */
	public void cpuItemExec()
	{
		switch (m_phaseCpuItem)
		{
		case 0:	/* ウエイト */
			break;
		case 1:	/* タイマー */
			m_cpuItemTimer++;
			
			// 121 frames after cpuGetItem, a random item id is set and the CPU waits to use it.
			if (m_cpuItemTimer > 120)
			{
				m_cpuItemTimer = 0;
				setItemID(StMath.random(0, 13));
				m_phaseCpuItem++;
			}
			break;
		case 2:	/* アイテム待ち */
			break;
		}
	}
	/* CPUアイテム取得 */
	public void cpuGetItem()
	{
		if (m_phaseCpuItem != 0)
			return;

		m_phaseCpuItem++;
	}
	/* AI：開始AI */
	public void aiStart()
	{
		if (m_phasePlay == 0 && StMath.random(0, 30) == 0)
		{
			keyEnter((uint)RunGameManager.InputTrigger.Enter);
		}
	}
	/* AI：穴ジャンプAI */
	public void aiJumpHole()
	{
		if ( checkHoleFront(64) )
		{
			// In JUMP_DOWN, a random(0,5) result of 0 skips the jump as a deliberate miss.
			if (checkState(STATE.JUMP_DOWN) == true && StMath.random(0, 5) == 0)
			{
				/* 若干のミスをコントロールするため */
			}
			else if (checkState(STATE.WAIT) == true || checkState(STATE.RUN) == true || checkState(STATE.JUMP_DOWN) == true)
			{
				keyEnter((uint)RunGameManager.InputTrigger.Jump);
			}
		}
	}
	/* AI：障害物ジャンプAI */
	public void aiJumpGimmick()
	{
		if ( checkGimmickDamage(128)  )
		{
			// Unlike the hole check, JUMP_DOWN is not in the allowed list below, so this routine
			// never jumps in that state.
			if (checkState(STATE.JUMP_DOWN) == true && StMath.random(0, 5) == 0)
			{
				/* 若干のミスをコントロールするため */
			}
			else if (checkState(STATE.WAIT) == true || checkState(STATE.RUN) == true || checkState(STATE.JUMP_UP) == true)
			{
				keyEnter((uint)RunGameManager.InputTrigger.Jump);
			}
		}
	}
	/* AI：アイテムAI */
	public void aiItem()
	{
		if (checkCharaSpState((int)ConditionId.SUPER_NEVER) == true)
			return;
		// Items are used only in phase 2 and not while SUPER_NEVER is active. Then about one frame
		// in 400 uses the item and resets to phase 0.
		if (m_phaseCpuItem != 2)
			return;

		/* 無敵が切れたときにアイテム使わないのをOK */
		if (StMath.random(0,400) == 0 )
		{
			useItem();
			m_phaseCpuItem = 0;
		}
	}
	/* AI：スキル発動AI */
	public void aiSkill()
	{}
}
