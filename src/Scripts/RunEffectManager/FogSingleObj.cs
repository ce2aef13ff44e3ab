/*
 * One fog sprite whose alpha alone is animated. setup zeroes alpha, exec fades it in by 0.05 a
 * frame (about 20 frames) and holds it, shifFinish starts a fade-out at the same rate, and
 * checkFinish reports true once phase 100 is reached.
 */
using UnityEngine;

/* フォグシングルオブジェクト */
public class FogSingleObj : SS5AnimeObj
{
	/* メンバー変数 */
	protected int m_phase;
	
	/* コンストラクタ */
	public FogSingleObj(){
	}
	public override void init()
	{
		base.init();
	}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:	/* フェイドイン */
			m_color.a += 0.05f;
			if (m_color.a >= 1)
			{
				m_color.a = 1;
				m_phase++;
			}
			break;
		case 1:	/* 停止 */
			break;
		case 2:	/* フェイドアウト */
			m_color.a -= 0.05f;
			if (m_color.a <= 0)
			{
				m_color.a = 0;
				m_phase = 100;
			}
			break;
		// Phase 100 only marks completion; the object is not killed here.
		case 100:	/* kill */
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
	public override void exit()
	{
		base.exit();
	}
	/* セットアップ */
	public void setup()
	{
		m_color.a = 0;
	}
	/* フォグ解除 */
	public void shifFinish()
	{
		m_phase = 2;
	}
	/* 終了チェック */
	public bool checkFinish()
	{
		if (m_phase == 100)
			return true;

		return false;
	}
}
