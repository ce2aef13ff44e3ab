/*
 * Shows an animation frame from the stage-select menu with a centred counter beside it, reading
 * the current survival play count over the maximum. setup builds both children and sets the
 * counter text once, so the text changes only when setup runs again.
 */
using UnityEngine;

//----------------------------------------------------------
//	サバイバルの残りプレイ回数
//----------------------------------------------------------
public class SSelectPlayLimitObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected FontObj m_numObj;

	public override void init()
	{
	}

	public override void exec()
	{
		// exec and draw need setup to have run, because both children are created there.
		calcMatrix();
		m_baseObj.exec();
		m_numObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
		m_numObj.draw();
	}

	public void setup()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load(PATH_ANIM.MENU_STAGESELECT);
		m_baseObj.changeSeq(16, false);
		m_baseObj.setParentObj(this);

		m_numObj = new FontObj();
		m_numObj.setTransXYZ(40, 0, 0);
		m_numObj.setSize(24);
		m_numObj.setPlacement(FontObj.PLACE.CENTER);
		m_numObj.setParentObj(this);
		m_numObj.text(UserInfo.getSurvivalPlayCount() + "/" + UserInfo.SURVIVAL_PLAY_MAX);
	}
}
