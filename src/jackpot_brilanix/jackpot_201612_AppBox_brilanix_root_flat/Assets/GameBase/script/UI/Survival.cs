/*
 * Shows a modal confirmation for spending a survival ticket, counting possessions of item 30090201
 * through BoxManager. setup builds a dimming filter and the window. With a ticket it adds OK and
 * cancel buttons and the count change; with none, a single cancel button and a no-cost message.
 * All buttons start disabled; exec grows the scale to full size and then enables them.
 * keepButtonScroll suspends or restores the other buttons and scrolls around the window's
 * lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

// =========================================================================
//
public class SurvivalTicketWindowObj : BaseObj
{
	protected int						m_phase;
	/// <summary>
	/// 0 while the opening animation runs, 1 once it has finished.
	/// </summary>
	protected int						m_phaseScale;

	protected int						m_type;

	protected TexObj					m_filterObj;
	protected SS5AnimeObj				m_windowObj;

	/// <summary>
	/// Added to both scale axes on each frame of the opening.
	/// </summary>
	protected float						m_openSpeed = 0.3f;
	protected List<MenuButtonObj>		m_buttonListObj = new List<MenuButtonObj>();

	public IconSingle2Obj				m_itemIconObj;

	protected FontObj					m_titleFontObjObj;
	protected FontObj					m_numExFontObj;
	protected FontObj					m_numFontObj;

	// =========================================================================
	//
	public SurvivalTicketWindowObj()
	{
	}
	public override void init()
	{
	}
	public override void exec()
	{
		switch (m_phaseScale)
		{
		case 0:
			// From 0 the scale goes 0.3, 0.6, 0.9, then about 1.2 on the fourth exec, which is
			// clamped to 1.0.
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if (m_scale.x >= 1.0f)
			{
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				// The buttons stay disabled until full size, so they cannot be pressed during the
				// animation.
				for (int i = 0; i < m_buttonListObj.Count; i++)
				{
					m_buttonListObj[i].enable();
				}				 
				m_phaseScale++;
			}
			break;
		case 1:
			break;
		default:
			break;
		}

		calcMatrix();

		if (m_filterObj != null) { m_filterObj.exec(); }
		if (m_windowObj != null) { m_windowObj.exec(); }

		for (int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].exec();
		}

		if (m_itemIconObj != null){	m_itemIconObj.exec(); }

		if (m_titleFontObjObj != null){	m_titleFontObjObj.exec(); }
		if (m_numExFontObj != null){	m_numExFontObj.exec(); }
		if (m_numFontObj != null){	m_numFontObj.exec(); }
	}
	public override void draw()
	{
		if (m_filterObj != null)	{ m_filterObj.draw(); }
		if (m_windowObj != null)	{ m_windowObj.draw(); }


		for (int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].draw();
		}

		// The icon renders through drawIcon rather than draw.
		if (m_itemIconObj != null){			m_itemIconObj.drawIcon(); }

		if (m_titleFontObjObj != null){		m_titleFontObjObj.draw(); }
		if (m_numExFontObj != null){		m_numExFontObj.draw(); }
		if (m_numFontObj != null){			m_numFontObj.draw(); }
	}
	public override void exit()
	{
	}
	public void setup()
	{
		MenuButtonObj tmpObj;
		int numItem = BoxManager.getPossessionCount(30090201);

		m_filterObj = new TexObj();
		// A 1x1 white texture is scaled to 1136 by 900 and tinted black at 0.4 alpha; unlike the
		// other parts, it is not parented to this window.
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		// With at least one ticket, shows OK and cancel and the count before and after use; with
		// none, shows only a cancel button and a message.
		if (numItem > 0)
		{
			tmpObj = new MenuButtonObj();
			tmpObj.load("Graphics/UI/anim/common.bytes");
			tmpObj.setTransXYZ(-128.0f, -128.0f, -0.1f);
			tmpObj.changeSeq(13);
			tmpObj.setParentObj(this);
			tmpObj.setSize(180.0f, 80.0f);
			tmpObj.regist("OK");
			tmpObj.disable();
			m_buttonListObj.Add(tmpObj);

			tmpObj = new MenuButtonObj();
			tmpObj.load("Graphics/UI/anim/common.bytes");
			tmpObj.setTransXYZ(128.0f, -128.0f, -0.1f);
			tmpObj.changeSeq(14);
			tmpObj.setParentObj(this);
			tmpObj.setSize(180.0f, 80.0f);
			tmpObj.regist("キャンセル");
			tmpObj.disable();
			m_buttonListObj.Add(tmpObj);

			m_titleFontObjObj = new FontObj();
			m_titleFontObjObj.setTransXYZ(0.0f, 108.0f, -1.0f);
			m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_titleFontObjObj.setParentObj(this);
			m_titleFontObjObj.setSize(24);
			m_titleFontObjObj.setColor(1, 1, 1, 1);
			m_titleFontObjObj.text("サバイバルチケットを使用して1回プレイします。\nよろしいですか?");

			m_numFontObj = new FontObj();
			m_numFontObj.setTransXYZ(0.0f, 0.0f, -1.0f);
			m_numFontObj.setPlacement(FontObj.PLACE.CENTER);
			m_numFontObj.setParentObj(this);
			m_numFontObj.setSize(22);
			m_numFontObj.setColor(1, 1, 1, 1);
			m_numFontObj.textAdd(numItem.ToString() + " → ", new Color(1,1,1,1));
			// Example: holding 3 shows "3 → " in white followed by "2" in red.
			m_numFontObj.textAdd((numItem - 1).ToString(), new Color(1,0,0,1));

			m_itemIconObj = new IconSingle2Obj();
			m_itemIconObj.setTransXYZ(-128.0f, 0.0f, -1.0f);
			m_itemIconObj.setScaleXYZ(0.3f, 0.3f, 0.0f);
			m_itemIconObj.setupSimple(30090201);
			m_itemIconObj.setParentObj(this);
		}
		else
		{
			tmpObj = new MenuButtonObj();
			tmpObj.load("Graphics/UI/anim/common.bytes");
			tmpObj.setTransXYZ(0.0f, -128.0f, -0.1f);
			tmpObj.changeSeq(15);
			tmpObj.setParentObj(this);
			tmpObj.setSize(180.0f, 80.0f);
			tmpObj.regist("キャンセル");
			tmpObj.disable();
			m_buttonListObj.Add(tmpObj);

			m_titleFontObjObj = new FontObj();
			m_titleFontObjObj.setTransXYZ(0.0f, 44.0f, -1.0f);
			m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_titleFontObjObj.setParentObj(this);
			m_titleFontObjObj.setSize(28);
			m_titleFontObjObj.setColor(1, 1, 1, 1);
			m_titleFontObjObj.text("サバイバル用のコストがありません。");
		}

		// The scale starts at zero, so exec plays the opening growth from the first frame.
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	/// <summary>
	/// true sleeps all buttons and scrolls, stores them under one key and resets the managers.
	/// false restores from that key, wakes them and deletes the key, in reverse order, so it only
	/// finds what an earlier true call stored.
	/// </summary>
	public void keepButtonScroll(bool flag)
	{
		if (flag)
		{
			ButtonManager.sleepAll(true);
			ButtonManager.keepList("サバイバルチケット使用");
			ButtonManager.reset();
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("サバイバルチケット使用");
			ScrollManager.reset();
		}
		else
		{
			ButtonManager.restoreList("サバイバルチケット使用", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("サバイバルチケット使用");
			ScrollManager.restoreList("サバイバルチケット使用");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("サバイバルチケット使用");
		}
	}
}
