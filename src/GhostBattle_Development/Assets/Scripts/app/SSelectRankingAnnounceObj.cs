/*
 * Shows a daily-ranking button for a stage, plus a period-ranking button beside it when that
 * stage's ranking period is open at setup time. Callers poll the buttons with the check methods.
 */
using UnityEngine;

//----------------------------------------------------------
//	エリアのランキングへのボタン (デイリー、開催中なら期間)
//----------------------------------------------------------
public class SSelectRankingAnnounceObj : BaseObj
{
	protected MenuButtonObj m_dailyObj;
	protected MenuButtonObj m_periodObj;

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		m_dailyObj.exec();
		if (m_periodObj != null) { m_periodObj.exec(); }
	}

	public override void draw()
	{
		m_dailyObj.draw();
		if (m_periodObj != null) { m_periodObj.draw(); }
	}

	public void setup(StageDataG data)
	{
		m_dailyObj = createButton(0, "デイリーランキング" + data.m_id);
		long now = UserInfo.getUnixUtcTimeNow();
		// The window includes the open time and excludes the close time, and it is checked only
		// here, never again in exec.
		if (data.m_open_date_ranking <= now && now < data.m_close_date_ranking)
		{
			m_periodObj = createButton(1, "期間ランキング" + data.m_id);
		}
	}

	protected MenuButtonObj createButton(int idx, string key)
	{
		MenuButtonObj obj = new MenuButtonObj();
		obj.load(PATH_ANIM.MENU_STAGESELECT);
		obj.changeSeq2(13, idx);
		// Index 0 sits at x -52 and index 1 at x +52.
		obj.setTransXYZ(idx * 104 - 52, 0, 0);
		obj.setSize(96, 56);
		obj.setParentObj(this);
		// The key is the label plus the stage ID, so each stage registers its own keys.
		obj.regist(key);
		obj.setTouchAreaRestrict(-568, DisplayPos.TOP - 96, 568, DisplayPos.BOTTOM);
		return obj;
	}

	public bool checkPressDaily()
	{
		return m_dailyObj.press();
	}

	public bool checkPressPeriod()
	{
		// False when the period button was not created.
		return m_periodObj != null && m_periodObj.press();
	}
}
