/*
 * Lays out three paid-plan panels and a bottom shop button. draw renders every panel's sprites
 * before any panel's text.
 */
using UnityEngine;

public class PaidPlanObj : BaseObj
{
	protected BottomShopButtonObj m_bsbObj;
	protected PaidPlanSingleObj[] m_ppsObj = new PaidPlanSingleObj[3];


	public PaidPlanObj()
	{
	}

	public override void init()
	{

	}

	public override void exec()
	{
		calcMatrix();

		for (int i = 0; i < 3; ++i)
		{
			m_ppsObj[i].exec();
		}

		if (m_bsbObj != null)
		{
			m_bsbObj.exec();
		}
	}

	public override void draw()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_ppsObj[i].drawPlan();
		}

		for (int i = 0; i < 3; ++i)
		{
			m_ppsObj[i].drawFont();
		}

		if (m_bsbObj != null)
		{
			m_bsbObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_ppsObj[i] = new PaidPlanSingleObj();
			m_ppsObj[i].setup();
			// For i=0 this gives (-268, -224), for i=1 (268, -224) and for i=2 (-268, -464), a
			// two-column grid filled left to right.
			m_ppsObj[i].setTransTopXYZ(268.0f * (i % 2 * 2 - 1), -224.0f - ((int)(i / 2)) * 240, 0.0f);
			m_ppsObj[i].setParentObj(this);
		}

		m_bsbObj = new BottomShopButtonObj();
		m_bsbObj.setup();
		m_bsbObj.setTransBottomY(48);
		m_bsbObj.setParentObj(this);
	}
}
