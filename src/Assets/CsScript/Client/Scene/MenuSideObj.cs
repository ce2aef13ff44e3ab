/*
 * Runs the side menu as a four-state slide. open saves, sleeps and resets the scene's buttons and
 * scrolls under KEEP_KEY, builds the dark filter, the panel and the screen buttons, and places
 * them PANEL_W to the right. exec then moves them 48 a frame until x reaches 0 (OPEN), or, after
 * close, until x passes PANEL_W, where finishClose drops those objects and restores the saved
 * lists. The menu button is separate from this state: create makes it and delete removes it.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	サイドメニュー: 右上のメニューボタン (SIDE_OPEN) と、右から出てくる各画面へのボタン
//	sidemenu.bytes  1:メニューボタン 2:パネル 3:各画面ボタン (seq2 はボタン番号) 4:閉じる
//	開いている間はシーンのボタンとスクロールを退避する
//----------------------------------------------------------
public class MenuSideObj : BaseObj
{
	enum STATE { CLOSE, OPENING, OPEN, CLOSING }

	// 各画面ボタンのキー (押下は CommonScene.menuSideExec が見る)
	static readonly string[] BUTTON_KEY = { "SIDE_HOME", "SIDE_R&P", "SIDE_RUN", "SIDE_GAC", "SIDE_FRI", "SIDE_BOX", "SIDE_SHO", "SIDE_ETC", "SIDE_MIS", "SIDE_RANK", "SIDE_ANN" };
	const float PANEL_W = 272.0f;
	const string KEEP_KEY = "サイドメニュー用一時保存";

	STATE m_state = STATE.CLOSE;
	MenuButtonObj m_openButtonObj = null;
	TexObj m_filterObj = null;
	SS5AnimeObj m_panelObj = null;
	List<MenuButtonObj> m_buttonList = new List<MenuButtonObj>();

	public override void exec()
	{
		// 右からスライド
		if (m_state == STATE.OPENING)
		{
			// Mathf.Max stops exactly at 0 so the equality test can end the slide; from 272 it
			// takes six frames (224, 176, 128, 80, 32, 0).
			m_trans.x = Mathf.Max(m_trans.x - 48.0f, 0.0f);
			if (m_trans.x == 0.0f) { m_state = STATE.OPEN; }
		}
		else if (m_state == STATE.CLOSING)
		{
			m_trans.x += 48.0f;
			// From 0 the menu passes 272 on the sixth step (48 … 240, 288); the overshoot does no
			// harm because open sets x back to PANEL_W.
			if (m_trans.x >= PANEL_W) { finishClose(); }
		}
		calcMatrix();

		if (m_openButtonObj != null) { m_openButtonObj.exec(); }
		// The filter, panel and screen buttons exist only outside CLOSE. The menu button keeps
		// running while the menu is open, but draw shows it only when closed, and SIDE_CLOSE takes
		// its spot then.
		if (m_state == STATE.CLOSE) { return; }
		m_filterObj.exec();
		m_panelObj.exec();
		foreach (MenuButtonObj obj in m_buttonList) { obj.exec(); }
	}

	public override void draw()
	{
		if (m_state == STATE.CLOSE)
		{
			if (m_openButtonObj != null) { m_openButtonObj.draw(); }
			return;
		}
		m_filterObj.draw();
		m_panelObj.draw();
		foreach (MenuButtonObj obj in m_buttonList) { obj.draw(); }
	}

	//----------------------------------------------------------
	//	メニューボタン
	//----------------------------------------------------------
	public void create()
	{
		// Deleting first keeps a single menu button registered, and it also tears down an open
		// menu so the scene's lists come back.
		delete();
		m_openButtonObj = addButton(1, 0, "SIDE_OPEN");
	}

	public void delete()
	{
		// An open or sliding menu is removed at once, with no animation, so the scene's buttons
		// and scrolls are restored before the menu button goes.
		if (m_state != STATE.CLOSE)
		{
			registOutButtons();
			finishClose();
		}
		if (m_openButtonObj != null)
		{
			m_openButtonObj.registOut();
			m_openButtonObj = null;
		}
	}

	public bool checkExist() { return m_openButtonObj != null; }

	public void sleep(bool flag)
	{
		if (m_openButtonObj != null) { m_openButtonObj.sleep(flag); }
	}

	MenuButtonObj addButton(int seq, int seq2, string key)
	{
		MenuButtonObj obj = new MenuButtonObj();
		obj.load(PATH_ANIM.MENU_SIDE);
		obj.changeSeq2(seq, seq2);
		obj.setSize(96.0f, 80.0f);
		// Every button starts at the menu button's top-right spot; SIDE_CLOSE stays there, and
		// open moves the screen buttons onto the panel.
		obj.setTransTopXYZ(512.0f, -48.0f, 0.0f);
		obj.regist(key);
		return obj;
	}

	//----------------------------------------------------------
	//	開閉
	//----------------------------------------------------------
	public void open()
	{
		// Opening again while opening, open or closing is ignored, so the scene's lists are never
		// saved twice under the same key.
		if (m_state != STATE.CLOSE) { return; }

		// After the save and reset, only the buttons and scroll registered below take input;
		// finishClose brings the saved ones back under the same key.
		ButtonManager.keepList(KEEP_KEY);
		ButtonManager.sleepAll(true);
		ButtonManager.reset();
		ScrollManager.sleepAll(true);
		ScrollManager.keepList(KEEP_KEY);
		ScrollManager.reset();

		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);

		m_panelObj = new SS5AnimeObj();
		m_panelObj.load(PATH_ANIM.MENU_SIDE);
		m_panelObj.changeSeq(2, false);
		// The panel is centred PANEL_W/2 inside the right edge; with RIGHT at 568 that puts it at
		// x=432.
		m_panelObj.setTransXYZ(DisplayPos.RIGHT - PANEL_W / 2.0f, 0.0f, 0.0f);
		m_panelObj.setParentObj(this);

		m_buttonList.Add(addButton(4, 0, "SIDE_CLOSE"));	// メニューボタンの位置
		for (int i = 0; i < BUTTON_KEY.Length; i++)
		{
			MenuButtonObj obj = addButton(3, i, BUTTON_KEY[i]);
			obj.setSize(240.0f, 44.0f);
			// The buttons stack down the panel 48 apart from y=-112, so the eleventh (i=10) sits
			// at -592.
			obj.setTransTopXYZ(DisplayPos.RIGHT - PANEL_W / 2.0f, -112.0f - i * 48.0f, 0.0f);
			obj.setParentObj(this);
			m_buttonList.Add(obj);
		}

		m_trans.x = PANEL_W;
		m_state = STATE.OPENING;
	}

	public void close()
	{
		// Closing while the menu is still sliding in is allowed; the slide turns round from the
		// current x.
		if (m_state != STATE.OPEN && m_state != STATE.OPENING) { return; }
		// The buttons are unregistered as the slide out begins, so nothing on the panel can be
		// pressed while it leaves.
		registOutButtons();
		m_state = STATE.CLOSING;
	}

	public bool checkOpen() { return m_state == STATE.OPEN; }
	public bool checkClose() { return m_state == STATE.CLOSE; }

	void registOutButtons()
	{
		foreach (MenuButtonObj obj in m_buttonList) { obj.registOut(); }
	}

	// 閉じ終わり: シーンのボタンとスクロールを戻す
	void finishClose()
	{
		// Emptying the list here lets the next open rebuild it without duplicates.
		m_buttonList.Clear();
		m_filterObj = null;
		m_panelObj = null;
		m_state = STATE.CLOSE;

		ButtonManager.restoreList(KEEP_KEY, true);
		ButtonManager.deleteList(KEEP_KEY);
		ScrollManager.restoreList(KEEP_KEY);
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList(KEEP_KEY);
	}
}
