using UnityEngine;

/* ランゲーム専用天気アニメオブジェクト */
public class RunRainSingleTestObj : SS5AnimeObj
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
			m_color.a += 0.1f;
			if(m_color.a >= 1)
			{
				m_color.a = 1;
				m_phase++;
			}
			break;
		case 1:
			break;
		case 2:
			m_color.a -= 0.1f;
			if (m_color.a <= 0)
			{
				m_color.a = 0;
				kill();
			}
			break;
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
	public void setup(int dir)
	{
		m_color.a = 0;
		setTick(GameGlobal.m_tickAnimeRunGame);
	}
	/* 終了 */
	public void finish()
	{
		m_phase = 2;
	}
}
