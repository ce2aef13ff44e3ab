/*
 * Runs a modal cost-recovery dialog as a per-frame state machine driven by exec and draw. open
 * saves the current button and scroll registrations, then either builds the choice window with
 * setup or jumps straight to an error message when stamina is already full. phaseControl reads
 * button presses and moves m_phase between the choice, result, sphere-shortage and closing
 * screens. phaseComCostRecover sends the server request and advances m_phase when the reply
 * arrives. Each screen rebuilds its widgets and restarts the grow-in animation, and input is
 * ignored until that animation ends; the owner polls checkFinish to learn when the dialog is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostRecoveryWindowObj : BaseObj
{
	/// <summary>
	/// Screen state for phaseControl: 0 choice, 1 waiting on the server, 2 and 3 success message,
	/// 10 to 13 sphere shortage and purchase scene, 50 and 51 error message, 100 cleanup, 101
	/// finished.
	/// </summary>
	public int m_phase;
	/// <summary>
	/// 0 while the window is growing in with buttons disabled, 1 once fully open; phaseControl does
	/// nothing while it is 0.
	/// </summary>
	public int m_phaseScale;
	/// <summary>
	/// Request state for phaseComCostRecover: 0 idle, 10 send, 11 wait for the reply, 12 success,
	/// 100 failure.
	/// </summary>
	public int m_phaseCom;
	/// <summary>
	/// Recovery method sent to the server as field m: 1 for spheres, and 2, 3 and 4 for the three
	/// item buttons from left to right.
	/// </summary>
	public int m_type;
	/// <summary>
	/// Owned item counts read in setup; they drive the count text and decide which item buttons
	/// updataButton deactivates.
	/// </summary>
	public int m_cItem25;
	public int m_cItem50;
	public int m_cItem100;
	/// <summary>
	/// Added to the scale on each exec call while opening: at 0.3 the scale runs 0.3, 0.6, 0.9,
	/// then 1.2 clamped to 1.0, so the window is fully open on the fourth frame.
	/// </summary>
	public float m_openSpeed = 0.3f;
	/// <summary>
	/// Message carried into the error or shortage screen; it is set before m_phase jumps to 10 or
	/// 50.
	/// </summary>
	public string m_errorStr = string.Empty;

	protected TexObj m_filterObj;
	public SS5AnimeObj m_windowObj;
	public SS5AnimeObj m_spherePayObj;
	public SS5AnimeObj m_sphereFreeObj;
	public FontObj m_titleFontObjObj;
	public FontObj m_exFontObj;
	public FontObj m_cautionFontObjObj;
	public FontObj m_extensionFontObjObj;
	public FontObj m_sphereFreeFontObjObj;
	public FontObj m_spherePayFontObjObj;
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();
	/// <summary>
	/// Slots stay null in the message-only screens, hence the null checks in exec and draw.
	/// </summary>
	public IconSingle2Obj[] m_itemIconObj = new IconSingle2Obj[3];
	public List<FontObj> m_numFontListObj = new List<FontObj>();
	public StWWW m_stWWW;
	
	public override void init()
	{

	}

	public override void exec()
	{
		// Grow-in animation; setup, setupOK and setupBuySphere all reset m_phaseScale and the
		// scale to 0, so it replays on every screen change.
		switch(m_phaseScale)
		{
		case 0:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1.0f)
			{
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				// Buttons are created disabled and enabled only once fully open; updataButton runs
				// afterwards so its deactivation of empty item buttons is not undone.
				for(int i=0; i<m_buttonListObj.Count; i++)
				{
					m_buttonListObj[i].enable();
				}
				updataButton();
				m_phaseScale++;
			}
			break;
		case 1:
			break;
		}
		
		// Input handling runs before the request step, so a press that sets m_phaseCom to 10
		// queues the request within the same frame.
		phaseControl();
		phaseComCostRecover();

		//マトリクスの合成
		calcMatrix();
		
		//みた目に関わる箇所
		if(m_filterObj != null){m_filterObj.exec();}
		// Child objects are updated after calcMatrix, so they run against this frame's parent
		// scale.
		if(m_windowObj != null){m_windowObj.exec();}
		if(m_spherePayObj != null){m_spherePayObj.exec();}
		if(m_sphereFreeObj != null){m_sphereFreeObj.exec();}
		for(int i=0; i<m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].exec();
		}
		for(int i=0; i<3; i++)
		{
			if(m_itemIconObj[i] != null){m_itemIconObj[i].exec();}
		}
		if(m_titleFontObjObj != null){m_titleFontObjObj.exec();}
		if(m_exFontObj != null){m_exFontObj.exec();}
		if(m_cautionFontObjObj != null){m_cautionFontObjObj.exec();}
		if(m_extensionFontObjObj != null){m_extensionFontObjObj.exec();}
		if(m_sphereFreeFontObjObj != null){m_sphereFreeFontObjObj.exec();}
		if(m_spherePayFontObjObj != null){m_spherePayFontObjObj.exec();}
		for(int i=0; i<m_numFontListObj.Count; i++)
		{
			m_numFontListObj[i].exec();
		}
	}

	public override void draw()
	{
		// Drawn in the same order exec updates them: dimming filter first, then window, sprites,
		// buttons, icons and text.
		if(m_filterObj != null){m_filterObj.draw();}
		if(m_windowObj != null){m_windowObj.draw();}
		if(m_spherePayObj != null){m_spherePayObj.draw();}	
		if(m_sphereFreeObj != null){m_sphereFreeObj.draw();}	
		for(int i=0; i<m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].draw();
		}
		for(int i=0; i<3; i++)
		{
			if(m_itemIconObj[i] != null){m_itemIconObj[i].drawIcon();}
		}
		if(m_titleFontObjObj != null){m_titleFontObjObj.draw();}
		if(m_exFontObj != null){m_exFontObj.draw();}
		if(m_cautionFontObjObj != null){m_cautionFontObjObj.draw();}
		if(m_extensionFontObjObj != null){m_extensionFontObjObj.draw();}
		if(m_sphereFreeFontObjObj != null){m_sphereFreeFontObjObj.draw();}
		if(m_spherePayFontObjObj != null){m_spherePayFontObjObj.draw();}
		for(int i=0; i<m_numFontListObj.Count; i++)
		{
			m_numFontListObj[i].draw();
		}
	}

	public override void exit()
	{

	}

	//=============================================
	//プロット関数群
	//=============================================
	public void setup()
	{
		// A count stays 0 when the box has no entry for that item, which later disables the item's
		// button.
		BoxDataItemSp item1 = BoxManager.getItemSpID(30090501);
		BoxDataItemSp item2 = BoxManager.getItemSpID(30090502);
		BoxDataItemSp item3 = BoxManager.getItemSpID(30090503);
		
		if(item1 != null){m_cItem25 = item1.m_num;}
		if(item2 != null){m_cItem50 = item2.m_num;}
		if(item3 != null){m_cItem100 = item3.m_num;}

		// A 1x1 white image scaled to 1136 by 900 and tinted 40% black dims everything behind the
		// dialog.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0.0f,0.0f,0.0f,0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);
		
		// The free and paid sphere sprites share one animation file and differ only in sequence;
		// at most one survives the checks at the end of setup.
		m_sphereFreeObj = new SS5AnimeObj();
		m_sphereFreeObj.load("Graphics/UI/anim/shop1.bytes");
		m_sphereFreeObj.setTransXYZ(-104,66,0);
		m_sphereFreeObj.changeSeq2(1,1,false);
		m_sphereFreeObj.setParentObj(this);

		m_spherePayObj = new SS5AnimeObj();
		m_spherePayObj.load("Graphics/UI/anim/shop1.bytes");
		m_spherePayObj.setTransXYZ(-104,64,0);
		m_spherePayObj.changeSeq2(1,0,false);
		m_spherePayObj.setParentObj(this);
		
		MenuButtonObj menuButtonSelectItem = null;
		
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/shop1.bytes");
		menuButtonSelectItem.setTransXYZ(0,120,0);
		menuButtonSelectItem.changeSeq2(3,2);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(256,80);
		// The label registered here is the key that phaseControl and updataButton pass to
		// ButtonManager, so the strings must stay identical.
		menuButtonSelectItem.regist("スフィアで回復");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/shop1.bytes");
		menuButtonSelectItem.setTransXYZ(0,-172,0);
		menuButtonSelectItem.changeSeq2(13,0);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("閉じる");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		//-208
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/shop1.bytes");
		menuButtonSelectItem.setTransXYZ(-208,-30,0);
		menuButtonSelectItem.changeSeq2(4,2);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("回復薬1/4");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/shop1.bytes");
		menuButtonSelectItem.setTransXYZ(0,-30,0);
		menuButtonSelectItem.changeSeq2(4,1);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("回復薬1/2");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		//208
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/shop1.bytes");
		menuButtonSelectItem.setTransXYZ(208,-30,0);
		menuButtonSelectItem.changeSeq2(4,0);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("回復薬MAX");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ(0,200,0);
		m_exFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_exFontObj.setParentObj(this);
		m_exFontObj.setSize(20);
		m_exFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_exFontObj.text("スフィアかアイテムを1個消費して、コストを回復します。");
		
		m_cautionFontObjObj = new FontObj();
		m_cautionFontObjObj.setTransXYZ(0,176,0);
		m_cautionFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_cautionFontObjObj.setParentObj(this);
		m_cautionFontObjObj.setSize(20);
		m_cautionFontObjObj.setColor(1.0f,1.0f,0.0f,1.0f);
		m_cautionFontObjObj.text("※無償スフィアが優先して消費されます。");

		FontObj newFontObj = null;
		
		newFontObj = new FontObj();
		newFontObj.setTransXYZ(0,40,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(0.0f,0.9f,0.8f,1.0f);
		// The sphere row and the rightmost item row both show the full STAMINA_MAX as the recovery
		// amount.
		newFontObj.text("" + UserInfo.STAMINA_MAX + "回復");
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(-208,-80,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		// With a count of 5 the text reads "5 → " followed by 4 in red, the count after use; a
		// zero count shows just 0.
		if(m_cItem25 == 0)
		{
			newFontObj.text("0");
		}
		else
		{
			newFontObj.text("" + m_cItem25 + " → ");
			newFontObj.textAdd("" + (m_cItem25-1),new Color(1.0f,0.0f,0.0f,1.0f));
		}
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(-208,-104,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(0.0f,0.9f,0.8f,1.0f);
		// Rounded-up quarter of the maximum: with STAMINA_MAX 10, (10+3)/4 gives 3.
		newFontObj.text("" + ((UserInfo.STAMINA_MAX+3)/4) + "回復");
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(0,-80,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		if(m_cItem50 == 0)
		{
			newFontObj.text("0");
		}
		else
		{
			newFontObj.text("" + m_cItem50 + " → ");
			newFontObj.textAdd("" + (m_cItem50-1),new Color(1.0f,0.0f,0.0f,1.0f));
		}
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(0,-104,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(0.0f,0.9f,0.8f,1.0f);
		// Rounded-up half: with STAMINA_MAX 10, (10+1)/2 gives 5, and with 9 it also gives 5.
		newFontObj.text("" + ((UserInfo.STAMINA_MAX+1)/2) + "回復");
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(208,-80,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		if(m_cItem100 == 0)
		{
			newFontObj.text("0");
		}
		else
		{
			newFontObj.text("" + m_cItem100 + " → ");
			newFontObj.textAdd("" + (m_cItem100-1),new Color(1.0f,0.0f,0.0f,1.0f));
		}
		m_numFontListObj.Add(newFontObj);

		newFontObj = new FontObj();
		newFontObj.setTransXYZ(208,-104,0);
		newFontObj.setPlacement(FontObj.PLACE.CENTER);
		newFontObj.setParentObj(this);
		newFontObj.setSize(20);
		newFontObj.setColor(0.0f,0.9f,0.8f,1.0f);
		newFontObj.text("" + UserInfo.STAMINA_MAX + "回復");
		m_numFontListObj.Add(newFontObj);
		
		// Each icon sits 80 units left of its button centre (-208, 0, 208) and uses the same item
		// ID as the count read at the top of setup.
		m_itemIconObj[0] = new IconSingle2Obj();
		m_itemIconObj[0].setTransXYZ(-288,-80,0);
		m_itemIconObj[0].setScaleXYZ(0.2f, 0.2f, 0);
		m_itemIconObj[0].setupSimple(30090501);
		m_itemIconObj[0].setParentObj(this);

		m_itemIconObj[1] = new IconSingle2Obj();
		m_itemIconObj[1].setTransXYZ(-80,-80,0);
		m_itemIconObj[1].setScaleXYZ(0.2f, 0.2f, 0);
		m_itemIconObj[1].setupSimple(30090502);
		m_itemIconObj[1].setParentObj(this);

		m_itemIconObj[2] = new IconSingle2Obj();
		m_itemIconObj[2].setTransXYZ(128,-80,0);
		m_itemIconObj[2].setScaleXYZ(0.2f, 0.2f, 0);
		m_itemIconObj[2].setupSimple(30090503);
		m_itemIconObj[2].setParentObj(this);

		m_sphereFreeFontObjObj = new FontObj();
		m_sphereFreeFontObjObj.setTransXYZ(0,66,0);
		m_sphereFreeFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_sphereFreeFontObjObj.setParentObj(this);
		m_sphereFreeFontObjObj.setSize(20);
		m_sphereFreeFontObjObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_sphereFreeFontObjObj.text("" + UserInfo.SPHERE_FREE + " → ");

		m_spherePayFontObjObj = new FontObj();
		m_spherePayFontObjObj.setTransXYZ(0,66,0);
		m_spherePayFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_spherePayFontObjObj.setParentObj(this);
		m_spherePayFontObjObj.setSize(20);
		m_spherePayFontObjObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_spherePayFontObjObj.text("" + UserInfo.SPHERE_PAY + " → ");

		// Only one sphere line is kept: the free line when free spheres exist, the paid line
		// otherwise, and with neither the free line shows its plain count with no arrow.
		if(UserInfo.SPHERE_FREE > 0)
		{
			m_spherePayObj = null;
			m_spherePayFontObjObj = null;
			m_sphereFreeFontObjObj.textAdd("" + (UserInfo.SPHERE_FREE-1),new Color(1.0f,0.0f,0.0f,1.0f));
		}
		else if(UserInfo.SPHERE_PAY > 0)
		{
			m_sphereFreeObj = null;
			m_sphereFreeFontObjObj = null;
			m_spherePayFontObjObj.textAdd("" + (UserInfo.SPHERE_PAY-1),new Color(1.0f,0.0f,0.0f,1.0f));
		}
		else
		{
			m_spherePayObj = null;
			m_spherePayFontObjObj = null;
			m_sphereFreeFontObjObj.text("" + UserInfo.SPHERE_FREE);
		}
		
		// Restarting at scale 0 with m_phaseScale 0 keeps input locked until exec reaches full
		// size.
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	public void updataButton()
	{
		// Labels with a zero or negative count are deactivated by the same strings registered in
		// setup.
		if(m_cItem25 <= 0)
		{
			ButtonManager.active("回復薬1/4",false);
		}
		if(m_cItem50 <= 0)
		{
			ButtonManager.active("回復薬1/2",false);
		}
		if(m_cItem100 <= 0)
		{
			ButtonManager.active("回復薬MAX",false);
		}
	}

	public void setupOK(string str)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0.0f,0.0f,0.0f,0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);
		
		MenuButtonObj menuButtonSelectItem = null;
		
		// A single OK button, polled in phases 3 and 51.
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/common.bytes");
		menuButtonSelectItem.setTransXYZ(0,-128,-0.1f);
		menuButtonSelectItem.changeSeq(15);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("OK");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		// Each newline raises the centred text by 12 units; the full-stamina message has one
		// newline, giving y = 64 + 12 = 76.
		int size = str.Length;
		int lc = 0;
		for(int i=0; i<size; i++)
		{
			if(str[i] == '\n'){lc++;}
		}
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ(0,64+(12*lc),-1);
		m_exFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_exFontObj.setParentObj(this);
		m_exFontObj.setSize(24);
		m_exFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_exFontObj.text(str);

		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void setupOK()
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0.0f,0.0f,0.0f,0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);
		
		MenuButtonObj menuButtonSelectItem = null;
		
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/common.bytes");
		menuButtonSelectItem.setTransXYZ(0,-128,-0.1f);
		menuButtonSelectItem.changeSeq(15);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("OK");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		// Used for the success screen in phase 2, with a fixed message and no newline offset.
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ(0,64,-1);
		m_exFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_exFontObj.setParentObj(this);
		m_exFontObj.setSize(24);
		m_exFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_exFontObj.text("コストを回復しました。");
		
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void setupBuySphere(string str)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0.0f,0.0f,0.0f,0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);
		
		MenuButtonObj menuButtonSelectItem = null;
		
		// The purchase button is polled in phase 11 together with the close button below it.
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/common.bytes");
		menuButtonSelectItem.setTransXYZ(0,-16,-0.1f);
		menuButtonSelectItem.changeSeq2(17,4);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("スフィア購入へ");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		menuButtonSelectItem = new MenuButtonObj();
		menuButtonSelectItem.load("Graphics/UI/anim/common.bytes");
		menuButtonSelectItem.setTransXYZ(0,-176,-0.1f);
		menuButtonSelectItem.changeSeq2(17,3);
		menuButtonSelectItem.setParentObj(this);
		menuButtonSelectItem.setSize(180,80);
		menuButtonSelectItem.regist("閉じる");
		menuButtonSelectItem.disable();
		m_buttonListObj.Add(menuButtonSelectItem);
		
		int size = str.Length;
		int lc = 0;
		for(int i=0; i<size; i++)
		{
			if(str[i] == '\n'){lc++;}
		}
		m_exFontObj = new FontObj();
		// Same newline offset as setupOK but from a base of 128, so the shortage message with one
		// newline sits at y = 140.
		m_exFontObj.setTransXYZ(0,128+(12*lc),-1);
		m_exFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_exFontObj.setParentObj(this);
		m_exFontObj.setSize(24);
		m_exFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_exFontObj.text(str);
		
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void keepButtonScroll(bool flag)
	{
		if(flag == true)
		{
			// Parks the caller's buttons and scrolls under a shared key and clears the managers,
			// so only this dialog's buttons answer checkPressKey; each true call is matched by a
			// false call in phase 11 or 100.
			ButtonManager.sleepAll(true);
			ButtonManager.keepList("コスト回復処理用一時保存");
			ButtonManager.reset();
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("コスト回復処理用一時保存");
			ScrollManager.reset();
		}
		else
		{
			// Restores the saved lists first, then wakes them, then drops the saved copy.
			ButtonManager.restoreList("コスト回復処理用一時保存", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("コスト回復処理用一時保存");
			ScrollManager.restoreList("コスト回復処理用一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("コスト回復処理用一時保存");
		}
	}

	public void open()
	{
		keepButtonScroll(true);
		// Full stamina, or a current time at or past the server's full-recovery time, skips setup;
		// m_phaseScale 1 lets phaseControl run at once, and phase 50 builds the message window.
		if(UserInfo.STAMINA_NOW >= UserInfo.STAMINA_MAX || (UserInfo.getUnixUtcTimeNow() >= UserInfo.SERVER_STAMINAMAX_TIME))
		{
			m_phaseScale = 1;
			m_phase = 50;
			m_errorStr = "すでに現在コストが最大値まで\n回復しています。";
			return;
		}
		setup();
	}
	
	public void close()
	{
		// registOut runs while the buttons are still reachable, since delete empties the list.
		for(int i=0; i<m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].registOut();
		}
		delete();
	}

	public void delete()
	{
		// Drops every widget reference so exec and draw render nothing; the phase values are
		// untouched, which is how phase 1 waits for the server with an empty screen.
		m_filterObj = null;
		m_windowObj = null;
		m_buttonListObj.Clear();
		m_spherePayObj = null;
		m_sphereFreeObj = null;
		m_titleFontObjObj = null;
		m_exFontObj = null;
		m_cautionFontObjObj = null;
		m_extensionFontObjObj = null;
		m_sphereFreeFontObjObj = null;
		m_spherePayFontObjObj = null;
		m_numFontListObj.Clear();
		for(int i=0; i<3; i++)
		{
			m_itemIconObj[i] = null;
		}
	}

	public void setOpenSpeed(float speed)
	{
		m_openSpeed = speed;
	}

	public bool checkFinish()
	{
		// Becomes true after phase 100 has restored the registrations, or from phase 13 when no
		// spheres remain after the purchase scene.
		if(m_phase >= 101){return true;}
		return false;
	}
	
	public void phaseControl()
	{
		// Input is ignored while the window grows in.
		if(m_phaseScale == 0){return;}
		switch(m_phase)
		{
		case 0:
			if(ButtonManager.checkPressKey("スフィアで回復",true) == true)
			{
				// Re-checked at press time, since stamina may have filled while the window was
				// open.
				if(UserInfo.STAMINA_NOW >= UserInfo.STAMINA_MAX || (UserInfo.getUnixUtcTimeNow() >= UserInfo.SERVER_STAMINAMAX_TIME))
				{
					// setupOK and setupBuySphere append to m_buttonListObj, so every branch that
					// switches screens calls close first to empty it.
					close();
					m_phaseScale = 1;
					m_phase = 50;
					m_errorStr = "すでに現在コストが最大値まで\n回復しています。";
					break;
				}
				if(UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0)
				{
					m_errorStr = "スフィアが不足しているため\n回復できません。";
					close();
					m_phase = 10;
					break;
				}
				// m_phase moves to 1 and stays there until phaseComCostRecover finishes the
				// request.
				close();
				m_type = 1;
				m_phaseCom = 10;
				m_phase++;
			}
			else if(ButtonManager.checkPressKey("回復薬1/4",true) == true)
			{
				close();
				m_type = 2;
				m_phaseCom = 10;
				m_phase++;
			}
			else if(ButtonManager.checkPressKey("回復薬1/2",true) == true)
			{
				close();
				m_type = 3;
				m_phaseCom = 10;
				m_phase++;
			}
			else if(ButtonManager.checkPressKey("回復薬MAX",true) == true)
			{
				close();
				m_type = 4;
				m_phaseCom = 10;
				m_phase++;
			}
			else if(ButtonManager.checkPressKey("閉じる",true) == true)
			{
				// Phase 100 closes the window and restores the saved registrations.
				m_phase = 100;
			}
			break;
		case 1:
			break;
		case 2:
			// Reached only when phaseComCostRecover succeeds and advances m_phase from 1.
			setupOK();
			m_phase++;
			break;
		case 3:
			if(ButtonManager.checkPressKey("OK",true) == true)
			{
				m_phase = 100;
			}
			break;
		case 10:
			setupBuySphere(m_errorStr);
			m_phase++;
			break;
		case 11:
			if(ButtonManager.checkPressKey("スフィア購入へ",true) == true)
			{
				// The dialog's buttons are removed and the caller's registrations restored before
				// the purchase scene is entered.
				close();
				keepButtonScroll(false);
				m_phase++;
			}
			else if(ButtonManager.checkPressKey("閉じる",true) == true)
			{
				m_phase = 100;
			}
			break;
		case 12:
			// Phase 13 calls restoreScene on the following exec.
			BuySphereSceneManager.changeScene();
			m_phase++;
			break;
		case 13:
			BuySphereSceneManager.restoreScene();
			// With still no spheres the dialog ends at 101 without reopening; otherwise open saves
			// the registrations again and shows the choice window or the full-stamina message.
			if(UserInfo.SPHERE_FREE == 0 && UserInfo.SPHERE_PAY == 0)
			{
				m_phase = 101;
				break;
			}
			else
			{
				m_phase = 0;
				open();
				break;
			}
		case 50:
			// m_errorStr comes from open, from the press check in phase 0 or from a failed
			// request.
			setupOK(m_errorStr);
			m_phase++;
			break;
		case 51:
			if(ButtonManager.checkPressKey("OK",true) == true)
			{
				m_phase = 100;
			}
			break;
		case 100:
			// Together with phase 11, the only place that restores the caller's registrations.
			close();
			keepButtonScroll(false);
			m_phase++;
			break;
		case 101:
			break;
		}
	}

	public void phaseComCostRecover()
	{
		switch(m_phaseCom)
		{
		case 0:
			break;
		case 10:
			// Builds a fresh request carrying the TUID field and the chosen method in m, then
			// hands it to StWWWManager to run.
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("m",m_type.ToString());
			m_stWWW.setApiUrl("costRecovery.php");
			StWWWManager.add(m_stWWW);
			m_phaseCom++;
			break;
		case 11:
			// Polled every frame; any state other than COMPLETE leaves m_phaseCom at 11.
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				JSONObject json = m_stWWW.m_json;
				int jsonSts = m_stWWW.m_jsonSts;
				if(jsonSts == 0)
				{
					// Sphere counts are replaced only when the reply includes them.
					if(json.GetField("ticket_g") != null){UserInfo.SPHERE_FREE = (int)json.GetField("ticket_g").n;}
					if(json.GetField("ticket_p") != null){UserInfo.SPHERE_PAY = (int)json.GetField("ticket_p").n;}
					if(json.GetField("iid") != null)
					{
						int iid = 0;
						// The item ID may arrive as a JSON number or a string; either becomes an
						// int and is passed with num to BoxManager.editItemSp.
						if(json.GetField("iid").IsNumber == true)
						{
							iid = (int)json.GetField("iid").n;	
						}
						else if(json.GetField("iid").IsString == true)
						{
							iid = int.Parse(json.GetField("iid").str);
						}
						int num = (int)json.GetField("num").n;
						BoxManager.editItemSp(iid,num);
					}
					// Unlike the fields above, sta, servertime and cmt are read unconditionally on
					// success, and calcLocalStamina then works from the new values.
					UserInfo.STAMINA_NOW = (int)json.GetField("sta").n;
					UserInfo.SERVER_CONNECT_TIME = (long)json.GetField("servertime").n;
					UserInfo.SERVER_STAMINAMAX_TIME = (long)json.GetField("cmt").n;
					UserInfo.calcLocalStamina();
					m_phaseCom++;
				}
				else
				{
					// Status 402 gets the fixed full-stamina message; any other non-zero status
					// shows the server's msg text.
					m_errorStr = jsonSts == 402 ? "すでに現在コストが最大値まで\n回復しています。" : json.GetField("msg").str;
					m_phaseCom = 100;
				}
			}
			break;
		case 12:
			// Moves m_phase from 1 to 2, the success screen.
			m_phaseCom = 0;
			m_phase++;
			break;
		case 100:
			m_phaseCom = 0;
			// Hands the error to phase 50, which shows m_errorStr with an OK button.
			m_phase = 50;
			break;
		}
	}
}
