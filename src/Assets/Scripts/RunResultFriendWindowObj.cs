/*
 * Shows a modal result window for one friend: a dimming overlay, a window frame, buttons, the
 * friend's rank and portrait icons, and, when the result data has them, friend level, gacha point
 * gains and a reward item. Callers use open(), which stores the friend and result data, sets aside
 * the other buttons and scrolls under one list key, and then calls setup() to build every child.
 * Each exec() grows the window's scale from zero to full, wakes the buttons, and then runs every
 * child that exists; draw() draws the same children in a fixed order. close() brings back the
 * lists that open() set aside, and exit() releases this window's own buttons.
 */
using System.Collections.Generic;

public class RunResultFriendWindowObj:BaseObj
{
	/// <summary>
	/// Opening state: 0 grows the scale each frame, and 1 means fully open with nothing left to
	/// animate.
	/// </summary>
	public int m_phase=0;
	/// <summary>
	/// Amount added to m_scale.x and m_scale.y on each frame of phase 0.
	/// </summary>
	public float m_openSpeed = 0.3f;
	/// <summary>
	/// Must be set before setup() runs, because setup() reads its fields with no null check.
	/// </summary>
	public FriendData m_friendData = null;
	/// <summary>
	/// May be null; every use in setup() checks it first, and the optional rows are skipped when it
	/// is null.
	/// </summary>
	public RunResultParam m_resultParam = null;

	protected TexObj m_filterObj = null;
	public SS5AnimeObj m_windowObj = null;
	public SS5AnimeObj m_nameBaseObj = null;
	public SS5AnimeObj m_friendObj = null;
	public SS5AnimeObj m_rankObj = null;
	public SS5AnimeObj m_friendLvObj = null;
	public SS5AnimeObj m_gachaPObj = null;
	public SS5AnimeObj m_gachaPairPObj = null;
	public SS5AnimeObj m_friendLvupObj = null;
	public SS5AnimeObj m_gachaPPObj = null;
	public SS5AnimeObj m_gachaPairPPObj = null;
	public NumObj m_numRankObj = null;
	public NumObj m_numFriendLvObj = null;
	public NumObj m_numGachaPObj = null;
	public NumObj m_numGachaPairPObj = null;
	public IconSingle2Obj m_porterIconObj = null;
	public IconSingle2Obj m_riderIconObj = null;
	public IconSingle2Obj m_itemIconObj = null;
	/// <summary>
	/// Holds one button (close) or two (close and friend request), depending on
	/// m_friendData.m_frend.
	/// </summary>
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();
    public FontObj m_titleObj = null;
    public FontObj m_nameObj = null;
    public FontObj m_friendLvItemFontObj = null;

	public override void init()
	{
	}

	/// <summary>
	/// Optional children are null when setup() skipped them, so each one is guarded here.
	/// </summary>
	public override void exec()
	{
		calcMatrix();

		switch(m_phase)
		{
		// setup() leaves the scale at 0, so with m_openSpeed 0.3 it goes 0.3, 0.6, 0.9, 1.2 and is
		// clamped to 1.0 on the fourth frame, when phase 0 ends.
		case 0:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1.0f)
			{
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				// The buttons were put to sleep in setup(), so they are woken only once the window
				// has reached full size.
				for(int ii=0;ii<m_buttonListObj.Count;ii++)
				{
					m_buttonListObj[ii].sleep(false);
				}
				m_phase++;
			}
			break;
		case 1:
			break;
		}

		// calcMatrix runs again after the phase step has changed m_scale, and before the children
		// below are run.
		calcMatrix();

		if(m_filterObj != null)
		{
			m_filterObj.exec();
		}
		if(m_windowObj != null)
		{
			m_windowObj.exec();
		}
		for(int i=0;i<m_buttonListObj.Count;i++)
		{
			m_buttonListObj[i].exec();
		}
		if(m_nameBaseObj != null)
		{
			m_nameBaseObj.exec();
		}
		if(m_friendObj != null)
		{
			m_friendObj.exec();
		}
		if(m_rankObj != null)
		{
			m_rankObj.exec();
		}
		if(m_friendLvObj != null)
		{
			m_friendLvObj.exec();
		}
		if(m_gachaPObj != null)
		{
			m_gachaPObj.exec();
		}
		if(m_gachaPairPObj != null)
		{
			m_gachaPairPObj.exec();
		}
		if(m_friendLvupObj != null)
		{
			m_friendLvupObj.exec();
		}
		if(m_gachaPPObj != null)
		{
			m_gachaPPObj.exec();
		}
		if(m_gachaPairPPObj != null)
		{
			m_gachaPairPPObj.exec();
		}
		if(m_numRankObj != null)
		{
			m_numRankObj.exec();
		}
		if(m_numFriendLvObj != null)
		{
			m_numFriendLvObj.exec();
		}
		if(m_numGachaPObj != null)
		{
			m_numGachaPObj.exec();
		}
		if(m_numGachaPairPObj != null)
		{
			m_numGachaPairPObj.exec();
		}
		if(m_porterIconObj != null)
		{
			m_porterIconObj.exec();
		}
		if(m_riderIconObj != null)
		{
			m_riderIconObj.exec();
		}
		if(m_itemIconObj != null)
		{
			m_itemIconObj.exec();
		}
		if(m_titleObj != null)
		{
			m_titleObj.exec();
		}
		if(m_nameObj != null)
		{
			m_nameObj.exec();
		}
		if(m_friendLvItemFontObj != null)
		{
			m_friendLvItemFontObj.exec();
		}
	}

	/// <summary>
	/// Calls run in a fixed order: overlay, window, buttons, labels, numbers, icons and then text;
	/// icons use drawIcon rather than draw.
	/// </summary>
	public override void draw()
	{
		if(m_filterObj != null)
		{
			m_filterObj.draw();
		}
		if(m_windowObj != null)
		{
			m_windowObj.draw();
		}
		for(int i=0;i<m_buttonListObj.Count;i++)
		{
			m_buttonListObj[i].draw();
		}
		if(m_nameBaseObj != null)
		{
			m_nameBaseObj.draw();
		}
		if(m_friendObj != null)
		{
			m_friendObj.draw();
		}
		if(m_rankObj != null)
		{
			m_rankObj.draw();
		}
		if(m_friendLvObj != null)
		{
			m_friendLvObj.draw();
		}
		if(m_gachaPObj != null)
		{
			m_gachaPObj.draw();
		}
		if(m_gachaPairPObj != null)
		{
			m_gachaPairPObj.draw();
		}
		if(m_friendLvupObj != null)
		{
			m_friendLvupObj.draw();
		}
		if(m_gachaPPObj != null)
		{
			m_gachaPPObj.draw();
		}
		if(m_gachaPairPPObj != null)
		{
			m_gachaPairPPObj.draw();
		}
		if(m_numRankObj != null)
		{
			m_numRankObj.draw();
		}
		if(m_numFriendLvObj != null)
		{
			m_numFriendLvObj.draw();
		}
		if(m_numGachaPObj != null)
		{
			m_numGachaPObj.draw();
		}
		if(m_numGachaPairPObj != null)
		{
			m_numGachaPairPObj.draw();
		}
		if(m_porterIconObj != null)
		{
			m_porterIconObj.drawIcon();
		}
		if(m_riderIconObj != null)
		{
			m_riderIconObj.drawIcon();
		}
		if(m_itemIconObj != null)
		{
			m_itemIconObj.drawIcon();
		}
		if(m_titleObj != null)
		{
			m_titleObj.draw();
		}
		if(m_nameObj != null)
		{
			m_nameObj.draw();
		}
		if(m_friendLvItemFontObj != null)
		{
			m_friendLvItemFontObj.draw();
		}
	}

	/// <summary>
	/// Only the buttons are released here; the manager lists set aside by open() are handled in
	/// close(), so both may need calling.
	/// </summary>
	public override void exit()
	{
		if(m_buttonListObj != null)
		{
			for(int ii=0;ii<m_buttonListObj.Count;ii++)
			{
				m_buttonListObj[ii].registOut();
			}
		}
	}

	/// <summary>
	/// Builds every child from m_friendData and m_resultParam, so it has to run after both are
	/// assigned, as open() does.
	/// </summary>
	public void setup()
	{
		// A 1x1 white texture scaled to 1136x900 and tinted black at 0.4 alpha gives a centred
		// dimming layer behind the window.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136,900,0);
		m_filterObj.setColor(0,0,0,0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0);
		m_windowObj.setParentObj(this);

		// A value of 0 gets two buttons side by side at x ±128; any other value gets a single
		// close button centred at x 0.
		if(m_friendData.m_frend == 0)
		{
			MenuButtonObj button = new MenuButtonObj();
			button.load("Graphics/UI/anim/result.bytes");
			button.setTransXYZ(128,-128,-0.1f);
			button.changeSeq(20);
			button.setParentObj(this);
			button.setSize(180,80);
			button.regist("閉じる");
			// The buttons start asleep, and exec() wakes them when the opening finishes.
			button.sleep(true);
			m_buttonListObj.Add(button);

			button = new MenuButtonObj();
			button.load("Graphics/UI/anim/result.bytes");
			button.setTransXYZ(-128,-128,-0.1f);
			button.changeSeq2(21,1);
			button.setParentObj(this);
			button.setSize(180,80);
			button.regist("フレンド申請");
			button.sleep(true);
			m_buttonListObj.Add(button);
		}
		else
		{
			MenuButtonObj button = new MenuButtonObj();
			button.load("Graphics/UI/anim/result.bytes");
			button.setTransXYZ(0,-128,-0.1f);
			button.changeSeq(20);
			button.setParentObj(this);
			button.setSize(180,80);
			button.regist("閉じる");
			button.sleep(true);
			m_buttonListObj.Add(button);
		}


		m_nameBaseObj = new SS5AnimeObj();
		m_nameBaseObj.load("Graphics/UI/anim/result.bytes");
		m_nameBaseObj.changeSeq2(6,1);
		m_nameBaseObj.setTransXYZ(120,110,0);
		m_nameBaseObj.setUVSqueezeFlag(true,1);
		m_nameBaseObj.setParentObj(this);

		m_friendObj = new SS5AnimeObj();
		m_friendObj.load("Graphics/UI/anim/result.bytes");
		// Only a value of exactly 1 selects frame 1; 0 and any other value select frame 0.
		if(m_friendData.m_frend == 1)
		{
			m_friendObj.changeSeq2(32,1);
		}
		else
		{
			m_friendObj.changeSeq2(32,0);
		}
		m_friendObj.setTransXYZ(30,70,0);
		m_friendObj.setParentObj(this);

		m_rankObj = new SS5AnimeObj();
		m_rankObj.load("Graphics/UI/anim/result.bytes");
		m_rankObj.changeSeq2(37,6);
		m_rankObj.setTransXYZ(80,70,0);
		m_rankObj.setUVSqueezeFlag(true,1);
		m_rankObj.setParentObj(this);

		// The number is parented to m_rankObj, so its offset (48,2) is measured from the rank
		// label, not from the window.
		m_numRankObj = new NumObj(3,14);
		m_numRankObj.load("Graphics/UI/anim/common.bytes");
		m_numRankObj.setNumTransXYZ(48,2,0);
		m_numRankObj.setNumSeq(7);
		m_numRankObj.setNum(m_friendData.m_rank);
		m_numRankObj.setParentObj(m_rankObj);

		// The friend level row appears only when m_frend is 1.
		if(m_friendData.m_frend == 1)
		{
			// A positive level in the result data replaces the stored level; for example, stored 3
			// and result 4 shows 4 and also adds the level-up badge below.
			int fLv = m_friendData.m_fLevel;
			if(m_resultParam != null && m_resultParam.m_friendLv > 0){fLv = m_resultParam.m_friendLv;}
			m_friendLvObj = new SS5AnimeObj();
			m_friendLvObj.load("Graphics/UI/anim/result.bytes");
			m_friendLvObj.changeSeq2(37,13);
			m_friendLvObj.setTransXYZ(80,36,0);
			m_friendLvObj.setUVSqueezeFlag(true,1);
			m_friendLvObj.setParentObj(this);

			m_numFriendLvObj = new NumObj(3,14);
			m_numFriendLvObj.load("Graphics/UI/anim/common.bytes");
			m_numFriendLvObj.setNumTransXYZ(48,2,0);
			m_numFriendLvObj.setNumSeq(7);
			m_numFriendLvObj.setNum(fLv);
			m_numFriendLvObj.setParentObj(m_friendLvObj);

			if(m_resultParam != null && m_resultParam.m_friendLv > 0)
			{
				m_friendLvupObj = new SS5AnimeObj();
				m_friendLvupObj.load("Graphics/UI/anim/result.bytes");
				m_friendLvupObj.changeSeq(24);
				m_friendLvupObj.setTransXYZ(144,136,0);
				m_friendLvupObj.setUVSqueezeFlag(true,1);
				m_friendLvupObj.setParentObj(m_friendLvObj);
			}
		}


		// The normal gacha point row appears only when the gain is above zero; it has the label at
		// y -8, its number 128 to the right, and a suffix sprite at 204.
		if(m_resultParam != null && m_resultParam.m_gacha_npoint_helper_add > 0)
		{
			m_gachaPObj = new SS5AnimeObj();
			m_gachaPObj.load("Graphics/UI/anim/result.bytes");
			m_gachaPObj.changeSeq2(37,14);
			m_gachaPObj.setTransXYZ(-96,-8,0);
			m_gachaPObj.setUVSqueezeFlag(true,1);
			m_gachaPObj.setParentObj(this);

			m_numGachaPObj = new NumObj(3,14);
			m_numGachaPObj.load("Graphics/UI/anim/common.bytes");
			m_numGachaPObj.setNumTransXYZ(128,2,0);
			m_numGachaPObj.setNumSeq(7);
			m_numGachaPObj.setNum(m_resultParam.m_gacha_npoint_helper_add);
			m_numGachaPObj.setParentObj(m_gachaPObj);

			m_gachaPPObj = new SS5AnimeObj();
			m_gachaPPObj.load("Graphics/UI/anim/result.bytes");
			m_gachaPPObj.changeSeq2(37,16);
			m_gachaPPObj.setTransXYZ(204,0,0);
			m_gachaPPObj.setUVSqueezeFlag(true,1);
			m_gachaPPObj.setParentObj(m_gachaPObj);
		}

		// This second row sits 32 units lower at y -40 and is built the same way, using the ppoint
		// gain.
		if(m_resultParam != null && m_resultParam.m_gacha_ppoint_helper_add > 0)
		{
			m_gachaPairPObj = new SS5AnimeObj();
			m_gachaPairPObj.load("Graphics/UI/anim/result.bytes");
			m_gachaPairPObj.changeSeq2(37,15);
			m_gachaPairPObj.setTransXYZ(-96,-40,0);
			m_gachaPairPObj.setUVSqueezeFlag(true,1);
			m_gachaPairPObj.setParentObj(this);

			m_numGachaPairPObj = new NumObj(3,14);
			m_numGachaPairPObj.load("Graphics/UI/anim/common.bytes");
			m_numGachaPairPObj.setNumTransXYZ(128,2,0);
			m_numGachaPairPObj.setNumSeq(7);
			m_numGachaPairPObj.setNum(m_resultParam.m_gacha_ppoint_helper_add);
			m_numGachaPairPObj.setParentObj(m_gachaPairPObj);

			m_gachaPairPPObj = new SS5AnimeObj();
			m_gachaPairPPObj.load("Graphics/UI/anim/result.bytes");
			m_gachaPairPPObj.changeSeq2(37,16);
			m_gachaPairPPObj.setTransXYZ(204,0,0);
			m_gachaPairPPObj.setUVSqueezeFlag(true,1);
			m_gachaPairPPObj.setParentObj(m_gachaPairPObj);
		}


		m_porterIconObj = new IconSingle2Obj();
		m_porterIconObj.setTransXYZ(-176,72,0);
		m_porterIconObj.setupSimpleP(m_friendData.m_pID);
		m_porterIconObj.setParentObj(this);

		m_riderIconObj = new IconSingle2Obj();
		m_riderIconObj.setTransXYZ(-60,72,0);
		m_riderIconObj.setupSimpleR(m_friendData.m_rID);
		m_riderIconObj.setParentObj(this);

		m_titleObj = new FontObj();
		m_titleObj.setTransXYZ(0, 192, 0);
		m_titleObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleObj.setParentObj(this);
		m_titleObj.setSize(28);
        m_titleObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_titleObj.text("応援ユーザー");

		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-104, 1, 0);
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameObj.setParentObj(m_nameBaseObj);
		m_nameObj.setSize(24);
        m_nameObj.setStrWidthLimit(202.0f);
		m_nameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameObj.text(m_friendData.m_name);
		
		// Only the first entry of the reward list is shown.
		if(m_resultParam != null && m_resultParam.m_rewardFriendList != null && m_resultParam.m_rewardFriendList.Count > 0)
		{
			// The buttons move down to y -176 to leave room for the reward line, and this happens
			// even if the item lookup below returns null.
			for(int ii=0;ii<m_buttonListObj.Count;ii++)
			{
				m_buttonListObj[ii].setTransY(-176);
			}
			ItemData idata = DatabaseManager.getItem(m_resultParam.m_rewardFriendList[0].m_id);
			// When no item is found, no icon or reward text is made, and exec() and draw() skip
			// both.
			if(idata != null)
			{
				m_itemIconObj = new IconSingle2Obj();
				m_itemIconObj.setTransXYZ(-112,-96,0);
				m_itemIconObj.setScaleXYZ(0.6f,0.6f,1);
				m_itemIconObj.setupSimple(idata.m_id);
				m_itemIconObj.setParentObj(this);
	
				m_friendLvItemFontObj = new FontObj();
				m_friendLvItemFontObj.setTransXYZ(88,20,0);
				m_friendLvItemFontObj.setPlacement(FontObj.PLACE.LEFT);
				m_friendLvItemFontObj.setParentObj(m_itemIconObj);
				m_friendLvItemFontObj.setSize(32);
				m_friendLvItemFontObj.setColor(1.0f,1.0f,0.0f,1.0f);
				// The message joins a fixed text with the item's name across two lines.
				m_friendLvItemFontObj.text("友情Lvアップの報酬として\n"+idata.m_name+"を獲得!");
			}
		}

		// Starting from zero scale lets phase 0 of exec() grow the window into view.
		m_scale.x = 0;
		m_scale.y = 0;
	}

	/// <summary>
	/// The managers set aside their current buttons and scrolls under one list key before setup()
	/// registers this window's buttons.
	/// </summary>
	public void open(FriendData data,RunResultParam param=null)
	{
		m_friendData = data;
		m_resultParam = param;
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("フレンドリザルト");
		ButtonManager.reset();
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("フレンドリザルト");
		ScrollManager.reset();
		setup();
	}

	/// <summary>
	/// Reverses open() with the same list key: it restores the set-aside lists, wakes them, and
	/// then deletes the saved list.
	/// </summary>
	public void close()
	{
		ButtonManager.restoreList("フレンドリザルト",false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList("フレンドリザルト");
		ScrollManager.restoreList("フレンドリザルト");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("フレンドリザルト");
	}
}
