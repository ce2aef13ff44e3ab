/*
 * Shows a remaining-time label over a base taken from sequence 9 of the stage select animation.
 * setup creates both children and starts at 0, so the label reads 終了 until setSecond gets a
 * positive value.
 */
using UnityEngine;

//----------------------------------------------------------
//	ゲリラステージの残り時間
//----------------------------------------------------------
public class SSelectTimeLiitObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected FontObj m_timeObj;

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		m_baseObj.exec();
		m_timeObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
		m_timeObj.draw();
	}

	public void setup()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load(PATH_ANIM.MENU_STAGESELECT);
		m_baseObj.changeSeq(9, false);
		m_baseObj.setParentObj(this);

		m_timeObj = new FontObj();
		m_timeObj.setSize(20);
		m_timeObj.setPlacement(FontObj.PLACE.CENTER);
		m_timeObj.setParentObj(this);
		setSecond(0);
	}

	// 残りの秒数 (0 なら終了)
	public void setSecond(int second)
	{
		// 3725 s gives 残り 1:02:05; hours are not capped at 24.
		m_timeObj.text(second > 0 ? string.Format("残り {0}:{1:00}:{2:00}", second / 3600, second / 60 % 60, second % 60) : "終了");
	}
}
