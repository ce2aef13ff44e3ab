/*
 * A snow flake on a shared animation player. It fades in by 0.1 a frame, holds for 61 frames,
 * fades out and kills itself, drifting by speed/3 in x and speed in y the whole time.
 */
using UnityEngine;

/* ランゲーム専用雪オブジェクト */
public class RunSnowSingleObj : RunWeatherAnimObj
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
			if (m_color.a < 1.0f)
				m_color.a += 0.1f;
			else
				m_phase++;
			break;
		case 1:
			m_time++;

			if(m_time > 60){
				m_phase++;
			}
			break;
		case 2:
			if (m_color.a > 0.0f)
				m_color.a -= 0.1f;
			else
				kill();
			break;
		}

		m_trans.x += m_speed/3;
		m_trans.y += m_speed;

		if(m_trans.x <= DisplayPos.BOTTOM - 128){
			kill();
		}

		base.exec();
	}
	/* 描画 */
	public override void draw()
	{
		base.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setup()
	{
		m_color.a = 0f;
		
		// Gives a speed between -3 and -6.
		m_speed -= StMath.random(0,3);
	}
}
