/*
 * Shows one weather icon, picked by index from sequence 8 of the stage select animation. setup
 * must run before exec or draw, which use the icon with no null check.
 */
using UnityEngine;

//----------------------------------------------------------
//	ステージの天気 (天気の番号ごとの絵、前半・後半で変わる天気も一枚)
//----------------------------------------------------------
public class SSelectWeatherObj : BaseObj
{
	protected SS5AnimeObj m_iconObj;

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		m_iconObj.exec();
	}

	public override void draw()
	{
		m_iconObj.draw();
	}

	public void setup(int weather)
	{
		m_iconObj = new SS5AnimeObj();
		m_iconObj.load(PATH_ANIM.MENU_STAGESELECT);
		m_iconObj.changeSeq2(8, weather, false);
		m_iconObj.setParentObj(this);
	}
}
