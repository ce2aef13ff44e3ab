/*
 * Builds one shop plan panel from a background, a payment sprite, an icon, name and price text,
 * and buy and detail buttons, all parented to this object. exec updates only the parts that exist.
 * draw renders them all in one pass, while drawPlan and drawFont split sprites from text so a
 * container can draw text after all panels' sprites.
 */
using UnityEngine;

public class PaidPlanSingleObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected MenuButtonObj m_buyButtonObj;
	protected MenuButtonObj m_detailButtonObj;
	protected SS5AnimeObj m_payObj;
	protected SS5AnimeObj m_iconObj;
	protected FontObj m_nameObj;
	protected FontObj m_priceObj;


	public PaidPlanSingleObj()
	{
	}

	public override void init()
	{

	}

	public override void exec()
	{
		calcMatrix();

		// These null checks let exec, draw and the split draw passes run before setup has created
		// any part.
		if (m_baseObj != null)
		{
			m_baseObj.exec();
		}

		if (m_buyButtonObj != null)
		{
			m_buyButtonObj.exec();
		}

		if (m_detailButtonObj != null)
		{
			m_detailButtonObj.exec();
		}

		if (m_payObj != null)
		{
			m_payObj.exec();
		}

		if (m_iconObj != null)
		{
			m_iconObj.exec();
		}

		if (m_nameObj != null)
		{
			m_nameObj.exec();
		}

		if (m_priceObj != null)
		{
			m_priceObj.exec();
		}
	}

	public override void draw()
	{
		if (m_baseObj != null)
		{
			m_baseObj.draw();
		}

		if (m_buyButtonObj != null)
		{
			m_buyButtonObj.draw();
		}

		if (m_detailButtonObj != null)
		{
			m_detailButtonObj.draw();
		}

		if (m_payObj != null)
		{
			m_payObj.draw();
		}

		if (m_iconObj != null)
		{
			m_iconObj.draw();
		}

		if (m_nameObj != null)
		{
			m_nameObj.draw();
		}

		if (m_priceObj != null)
		{
			m_priceObj.draw();
		}
	}

	/// <summary>
	/// Sprite-only pass: background, payment sprite and icon, then the two buttons, leaving out
	/// both text objects.
	/// </summary>
	public void drawPlan()
	{
		if (m_baseObj != null)
		{
			m_baseObj.draw();
		}

		if (m_payObj != null)
		{
			m_payObj.draw();
		}

		if (m_iconObj != null)
		{
			m_iconObj.draw();
		}

		if (m_buyButtonObj != null)
		{
			m_buyButtonObj.draw();
		}

		if (m_detailButtonObj != null)
		{
			m_detailButtonObj.draw();
		}
	}

	/// <summary>
	/// Text-only counterpart of drawPlan; together the two passes cover the same seven parts that
	/// draw renders.
	/// </summary>
	public void drawFont()
	{
		if (m_nameObj != null)
		{
			m_nameObj.draw();
		}

		if (m_priceObj != null)
		{
			m_priceObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		// All four sprites and both buttons load the same animation file and differ only in the
		// sequence they select and their offset.
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/shop1.bytes");
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.changeSeq(6);
		m_baseObj.setParentObj(this);

		m_payObj = new SS5AnimeObj();
		m_payObj.load("Graphics/UI/anim/shop1.bytes");
		m_payObj.setTransXYZ(-54.0f, 38.0f, 0.0f);
		m_payObj.changeSeq2(1, 0);
		m_payObj.setParentObj(this);

		m_iconObj = new SS5AnimeObj();
		m_iconObj.load("Graphics/UI/anim/shop1.bytes");
		m_iconObj.setTransXYZ(-188.0f, 42.0f, 0.0f);
		m_iconObj.changeSeq(14);
		m_iconObj.setParentObj(this);

		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-114.0f, 83.0f, 0.0f);
		// The name is left-aligned from x -114 and capped at 350 units wide, while the price
		// starts at x -34 beside the payment sprite.
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameObj.setParentObj(this);
		m_nameObj.setSize(20);
		m_nameObj.setStrWidthLimit(350.0f);
		m_nameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameObj.text("有料プラン");

		m_priceObj = new FontObj();
		m_priceObj.setTransXYZ(-34.0f, 43.0f, 0.0f);
		m_priceObj.setPlacement(FontObj.PLACE.LEFT);
		m_priceObj.setParentObj(this);
		m_priceObj.setSize(22);
		m_priceObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_priceObj.text("30個");

		// Both buttons share one row at y -60 with a 200 by 100 hit size: buy at x 152 on the
		// right, detail at x -188 under the icon.
		m_buyButtonObj = new MenuButtonObj();
		m_buyButtonObj.load("Graphics/UI/anim/shop1.bytes");
		m_buyButtonObj.setTransXYZ(152.0f, -60.0f, 0.0f);
		m_buyButtonObj.changeSeq(11);
		m_buyButtonObj.setParentObj(this);
		m_buyButtonObj.regist("購入");
		m_buyButtonObj.setSize(200, 100);

		m_detailButtonObj = new MenuButtonObj();
		m_detailButtonObj.load("Graphics/UI/anim/shop1.bytes");
		m_detailButtonObj.setTransXYZ(-188.0f, -60.0f, 0.0f);
		m_detailButtonObj.changeSeq(12);
		m_detailButtonObj.setParentObj(this);
		m_detailButtonObj.regist("詳細");
		m_detailButtonObj.setSize(200, 100);
	}
}
