/*
 * A full-screen white overlay that flush() turns into three short flashes. Each flash is lit at
 * alpha 0.3 for two frames and dark for four frames. The cycle repeats until m_count reaches 3,
 * then the overlay idles in phase 0.
 */
using UnityEngine;

/* ランゲーム専用雷フィルタTEXオブジェクト */
public class RunThunderFilterObj : TexObj
{
	/* メンバー変数 */
	/* @comment int 進行管理 */
	protected int m_phase;
	/* @comment int ウエイト管理 */
	protected int m_wait;
	protected int m_count;

	/* コンストラクタ */
	public RunThunderFilterObj()
	{}
	/* 初期化 */
	public override void init()
	{}
	/* 更新 */
	public override void exec()
	{
		// While waiting, the whole update is skipped, including base.exec.
		if(m_wait > 0){
			m_wait--;
			return;
		}

		switch (m_phase)
		{
		case 0:
			
			break;
		case 1:
			m_wait = 1;
			m_color.a = 0.3f;
			m_phase++;
			break;
		case 2:
			m_wait = 2;
			m_color.a = 0;
			m_phase++;
			break;
		case 3:
			m_count++;
			if (m_count < 3){
				m_phase = 1;
			}
			else{
				m_count = 0;
				m_phase = 0;
			}
			break;
		}

		if(m_color.a <= 0)
			return;

		base.exec();
	}
	/* 描画 */
	public override void draw()
	{
		if(m_color.a <= 0)
			return;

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
		setColor(1,1,1, 0);
		setCentering(true);
	}
	/* フラッシュ開始 */
	public void flush()
	{
		m_phase = 1;
	}
}
