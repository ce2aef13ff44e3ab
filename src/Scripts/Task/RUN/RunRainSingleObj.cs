/*
 * A rain streak drawn with a shared animation player. It fades in by 0.05 a frame, moves by
 * speed/3 in x and speed in y, and is killed once x reaches DisplayPos.BOTTOM - 128.
 */
using UnityEngine;

/* ランゲーム専用雨オブジェクト */
public class RunRainSingleObj : RunWeatherAnimObj
{
	/* メンバー変数 */
	/* @comment float 移動スピード */
	protected float m_speed = -4.0f;

	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		if (m_color.a < 1.0f)
			m_color.a += 0.05f;
		
		m_trans.x +=  m_speed/3;
		m_trans.y +=  m_speed;
		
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
		m_rotate.z = 335;
		
		// Speed becomes -4 minus a random 0 to 8.
		m_speed -= StMath.random(0,8);
	}
}
