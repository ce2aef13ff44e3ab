/*
 * A lightning-strike gimmick that stays hidden between strikes. Every 151 frames it checks whether
 * the player is 0 to 2048 ahead in x. If so, it triggers the weather controller's flash and waits
 * 41 more frames. It then plays sequence 0 visibly, calling regist each frame and registOut when
 * the animation ends, and restarts the cycle.
 */
using UnityEngine;

/* ランゲーム専用落雷オブジェクト */
public class RunThunderSingleObj : RunGimmickBaseObj
{
	/* メンバー変数 */
	/* @comment int 進行管理 */
	protected int m_phase;
	/* @comment int タイマー */
	protected int m_time;
	/* @comment float 移動スピード */
	protected float m_speed = -3.0f;

	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:
			m_time++;
			if(m_time > 150){
				m_time = 0;
				m_phase++;
			}
			break;
		case 1:
			float dist = getDistPlayerFront();	/* プレイヤーとのX距離 */
			if(0 < dist && dist < 2048)
			{
				MapData.m_weatherContollerObj.thunderFlush();
				m_phase++;
			}
			else{
				// Out of range: go back to a fresh 151-frame wait, since m_time was already reset.
				m_phase = 0;
			}
			break;
		case 2:
			m_time++;
			if(m_time > 40){
				m_time = 0;
				changeSeq(0, false);
				m_phase++;
			}
			break;
		case 3:
			regist();
			if(checkAnimEnd()){
				registOut();
				m_phase = 0;
			}
			break;
		}

		if(m_phase < 3)
			return;

		base.exec();
	}
	/* 描画 */
	public override void draw()
	{
		if(m_phase < 3)
			return;

		base.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* ダメージギミックチェック */
	public override bool checkDamage()
	{
		return true;
	}
	/* セットアップ */
	public override void setup(Db_MapEventInfo param)
	{
		load(PATH_ANIM.RUN_WEATHER(4));
		changeSeq(0, false);

		m_dbParam = param;
		//ダメージ範囲チェック
		float cx = 64;
		float cy = 64;
		// A 128 by 128 hit box centred on the object.
		m_rect = new StRectF(-cx, cy, cx, -cy);
		m_paramD = new DamageParam();
		m_paramD.m_category = DamageParam.CATEGORY.DMG_THUNDER;	/* ダメージ種類 */
		m_paramD.m_pow		= m_dbParam.pow;	/* 威力 */
	}
	/* 当り判定 */
	public override void hit( PorterBaseObj obj )
	{
		obj.damage(m_paramD);
	}
}
