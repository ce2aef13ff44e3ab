/*
 * A full-screen black overlay that fades in by 0.02 a frame until alpha passes 0.3 (about 16
 * frames). It holds until finish(), then fades out at the same rate and kills itself.
 */
using UnityEngine;

/* ランゲーム専用天気フィルタTEXオブジェクト */
public class RunWeatherFilterObj : TexObj
{
	/* メンバー変数 */
	/* @comment int 進行管理 */
	protected int m_phase;

	/* コンストラクタ */
	public RunWeatherFilterObj()
	{}
	/* 初期化 */
	public override void init()
	{}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:
			m_color.a += 0.02f;
			if (m_color.a > 0.3f){
				m_phase++;
			}
			break;
		case 1:
			break;
		case 2:
			m_color.a -= 0.02f;
			if (m_color.a <= 0){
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
	public void setup()
	{
		load("Graphics/Image/white01.png");
		setSize(1,1);
		setScaleXYZ(1136,900,0);
		setColor(0,0,0, 0);
		setCentering(true);
	}
	/* 終了 */
	public void finish()
	{
		m_phase = 2;
	}
}
