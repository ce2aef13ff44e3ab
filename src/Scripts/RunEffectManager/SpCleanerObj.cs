/*
 * Follows a porter while playing a three-stage animation. It waits for the opening sequence to
 * end, then plays sequence 1 for 181 frames while asking RunEffectManager each frame to finish
 * item fog. It then plays sequence 2 and kills itself when that ends. setup must supply the porter
 * before the first exec.
 */
using UnityEngine;

//必殺演出掃除機オブジェクト
public class SpCleanerObj : SS5AnimeObj
{
	/* メンバー変数 */
	/* @comment 進行カウンタ */
	private int m_phase;
	/* @comment タイマー */
	private int m_timer;
	private PorterBaseObj m_porterObj;	/* ポーターオブジェクト */
	
	/* コンストラクタ */
	public SpCleanerObj(){}
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:	/* アニメ終了を待つ */
			if (checkAnimEnd())
			{
				changeSeq(1, false);
				m_phase++;
			}
			break;
		case 1:	/* タイマー */
			m_timer++;
			if (m_timer > 90*2)
			{
				changeSeq(2, false);
				m_phase++;
			}
			RunEffectManager.itemFogFinish();
			break;
		case 2:	/* アニメ終了を待つ */
			if (checkAnimEnd())
			{
				kill();
				m_phase++;
			}
			break;
		}

		m_trans.x = m_porterObj.getTrans().x + 128;		/* クレジット表示とバッティングしないようにvtrans調整 */
		m_trans.y = m_porterObj.getTrans().y + 64;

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
	public void setup(PorterBaseObj pobj)
	{
		m_porterObj = pobj;
	}
}
