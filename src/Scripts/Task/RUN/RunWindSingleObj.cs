/*
 * A wind streak on the shared wind player. It fades in by 0.1 a frame, holds 61 frames, fades out
 * and kills itself, moving along x by m_speed each frame.
 */
using UnityEngine;

/* ランゲーム専用風オブジェクト */
public class RunWindSingleObj : RunWeatherAnimObj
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
		
		m_trans.x += m_speed;
		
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
	public void setup(int dir)
	{
		m_color.a = 0f;

		// Direction 1 gives speed 6 to 16 and a 180-degree turn, direction 0 gives -6 to -16, and
		// any other value keeps -3.
		if(dir == 1){
			m_speed = 6;
			m_speed += StMath.random(0,10);
			m_rotate.z = 180;
		}
		else if(dir == 0){
			m_speed = -6;
			m_speed -= StMath.random(0,10);
		}
	}
}
