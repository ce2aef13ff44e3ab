/*
 * Runs a modal dialog that raises one of six capacity limits. open checks rank, the current limit
 * and the sphere balance, then shows a confirm dialog, a notice or a prompt to buy spheres.
 * Pressing the confirm button posts the type to extension.php, and the fields in the reply
 * overwrite the sphere and limit values in UserInfo before a result message appears. While the
 * dialog is up, the other buttons and scrolls are parked under one key and restored when it
 * closes. The caller runs exec every frame and polls checkFinish.
 */
using System.Collections.Generic;

//----------------------------------------------------------
//	拡張ウインドウ (確認 → 通信 → 結果)
//	種別 1:ポーターBOX 2:ライダーBOX 3:アイテムBOX 4:フレンドリスト 5:魔法の瓶 6:魔法の粉で魔法の瓶
//	通信 extension.php (k:種別) の結果でスフィア・アイテム・上限を更新する
//----------------------------------------------------------
public class ExtensionWindowObj : BaseObj
{
	/// <summary>
	/// Indexed by type 1 to 6, and slot 0 is unused. Types 5 and 6 share a name and a limit and
	/// differ only in what open says is spent.
	/// </summary>
	static readonly string[] NAME = { "", "ポーターBOX", "ライダーBOX", "アイテムBOX", "フレンドリスト", "魔法の瓶", "魔法の瓶" };
	/// <summary>
	/// The upper bound for each type. For type 4 it is the sum of two caps.
	/// </summary>
	static readonly int[] LIMIT = { 0, EXTENSION_MAX.EX_PORTER_BOX_MAX, EXTENSION_MAX.EX_RIDER_BOX_MAX, EXTENSION_MAX.EX_ITEM_BOX_MAX,
		EXTENSION_MAX.EX_FRIEND_RANKUP_MAX + EXTENSION_MAX.EX_FRIEND_SPHERE_MAX, EXTENSION_MAX.EX_WATER_MAX, EXTENSION_MAX.EX_WATER_MAX };
	/// <summary>
	/// The key under which ButtonManager and ScrollManager hold the lists parked while the dialog
	/// is open.
	/// </summary>
	const string KEEP_KEY = "拡張処理用一時保存";

	protected int m_type;
	/// <summary>
	/// Phase values: 0 confirm, 1 waiting for the reply, 10 short of spheres, 11 back from buying,
	/// 50 message, 100 closing, 101 done.
	/// </summary>
	protected int m_phase;
	/// <summary>
	/// Read before the request is sent, so the result message can show the old value next to the
	/// new one.
	/// </summary>
	protected int m_before;				// 拡張前の上限
	protected StWWW m_stWWW;
	protected TexObj m_filterObj;
	protected SS5AnimeObj m_windowObj;
	protected FontObj m_fontObj;
	protected List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();

	public override void exec()
	{
		phaseControl();
		calcMatrix();
		// Each part is null between close and the next setupWindow, hence the checks.
		if (m_filterObj != null) { m_filterObj.exec(); }
		if (m_windowObj != null) { m_windowObj.exec(); }
		if (m_fontObj != null) { m_fontObj.exec(); }
		foreach (MenuButtonObj obj in m_buttonListObj) { obj.exec(); }
	}

	public override void draw()
	{
		if (m_filterObj != null) { m_filterObj.draw(); }
		if (m_windowObj != null) { m_windowObj.draw(); }
		if (m_fontObj != null) { m_fontObj.draw(); }
		foreach (MenuButtonObj obj in m_buttonListObj) { obj.draw(); }
	}

	//----------------------------------------------------------
	//	開く (確認できなければ理由かスフィア購入の案内)
	//----------------------------------------------------------
	public void open(int type)
	{
		m_type = type;
		// m_type is set first because getMax indexes by it.
		m_before = getMax();
		// Parks the current buttons and scrolls so only this dialog's buttons respond. Reopening
		// from phase 11 parks them again after the restore done in phase 10.
		keepButtonScroll(true);
		if (type == 4 && UserInfo.RANK < 20)
		{
			setupMessage("ランク20から拡張できます。");
		}
		else if (m_before >= LIMIT[type])
		{
			setupMessage("これ以上拡張できません。");
		}
		else if (type != 6 && UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0)
		{
			setup("スフィアが不足しているため\n拡張できません。", 4, "スフィア購入へ");
			m_phase = 10;
		}
		else
		{
			// Example: type 2 with a current limit of 50 gives three lines, the last reading (現在
			// 50).
			setup(((type == 6) ? "魔法の粉" : "スフィア") + "を消費して\n" + NAME[type] + "を拡張します。\n(現在 " + m_before + ")", 0, "拡張する");
			m_phase = 0;
		}
	}

	public bool checkFinish()
	{
		// Both the cancel path and the OK path pass through phase 100, so reaching 101 means the
		// parked input has been restored.
		return m_phase >= 101;
	}

	int getMax()
	{
		// Uses the same type order as NAME and LIMIT.
		int[] max = { 0, UserInfo.BOX_PORTER_MAX, UserInfo.BOX_RIDER_MAX, UserInfo.BOX_ITEM_MAX, UserInfo.FRIEND_MAX, UserInfo.WATER_MAX, UserInfo.WATER_MAX };
		return max[m_type];
	}

	//----------------------------------------------------------
	//	表示 (左に key のボタン、右に閉じる)
	//----------------------------------------------------------
	void setup(string str, int seq2, string key)
	{
		// seq2 picks the frame of the left button. The right button is always the close button.
		setupWindow(str);
		addButton(-128.0f, 17, seq2, key);
		addButton(128.0f, 17, 3, "閉じる");
	}

	void setupMessage(string str)
	{
		setupWindow(str);
		addButton(0.0f, 15, 0, "OK");
		// setupMessage sets phase 50 itself, so callers don't need to.
		m_phase = 50;
	}

	void setupWindow(string str)
	{
		// Drops any earlier window and unregisters its buttons, so a second call doesn't stack
		// them.
		close();
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load(PATH_ANIM.WINDOW);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		m_fontObj = new FontObj();
		// Raises the text 12 units for each extra line to keep the block centred. Three lines give
		// 64 + 24 = 88.
		m_fontObj.setTransXYZ(0.0f, 64.0f + 12.0f * (str.Split('\n').Length - 1), -1.0f);
		m_fontObj.setPlacement(FontObj.PLACE.CENTER);
		m_fontObj.setSize(24);
		m_fontObj.setParentObj(this);
		m_fontObj.text(str);
	}

	void addButton(float x, int seq, int seq2, string key)
	{
		MenuButtonObj obj = new MenuButtonObj();
		obj.load(PATH_ANIM.MENU_COMMON);
		obj.setTransXYZ(x, -144.0f, -0.1f);
		obj.changeSeq2(seq, seq2);
		obj.setSize(180.0f, 80.0f);
		obj.setParentObj(this);
		// The key is the label that ButtonManager.checkPressKey later matches.
		obj.regist(key);
		m_buttonListObj.Add(obj);
	}

	void close()
	{
		// Unregisters the buttons before dropping the references, so the manager stops reporting
		// presses on them.
		foreach (MenuButtonObj obj in m_buttonListObj) { obj.registOut(); }
		m_buttonListObj.Clear();
		m_filterObj = null;
		m_windowObj = null;
		m_fontObj = null;
	}

	void keepButtonScroll(bool flag)
	{
		if (flag)
		{
			// The order matters. Existing buttons are put to sleep, saved under the key, then the
			// list is reset so the dialog's buttons start from an empty list. The other branch
			// reverses this and deletes the saved copy.
			ButtonManager.sleepAll(true);
			ButtonManager.keepList(KEEP_KEY);
			ButtonManager.reset();
			ScrollManager.sleepAll(true);
			ScrollManager.keepList(KEEP_KEY);
			ScrollManager.reset();
		}
		else
		{
			ButtonManager.restoreList(KEEP_KEY, false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList(KEEP_KEY);
			ScrollManager.restoreList(KEEP_KEY);
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList(KEEP_KEY);
		}
	}

	static int getField(JSONObject json, string key, int now)
	{
		JSONObject f = json.GetField(key);
		// Keeps the current value when the reply omits the key, so a partial reply changes only
		// the fields it names.
		return (f != null) ? (int)f.n : now;
	}

	//----------------------------------------------------------
	//	フェーズ
	//----------------------------------------------------------
	void phaseControl()
	{
		switch (m_phase)
		{
			case 0:		// 確認
				if (ButtonManager.checkPressKey("拡張する", true))
				{
					// The buttons are removed while the request runs, so it can't be sent twice.
					close();
					m_stWWW = new StWWW();
					m_stWWW.addFieldTUID();
					m_stWWW.addField("k", m_type.ToString());
					m_stWWW.setApiUrl("extension.php");
					StWWWManager.add(m_stWWW);
					m_phase = 1;
				}
				else if (ButtonManager.checkPressKey("閉じる", true)) { m_phase = 100; }
				break;
			case 1:		// 通信待ち
				if (m_stWWW.getState() != StWWW.STATE.COMPLETE) { break; }
				JSONObject json = m_stWWW.m_json;
				// A nonzero status shows the server's msg if there is one, otherwise a fixed
				// failure text, and no value is updated.
				if (m_stWWW.m_jsonSts != 0)
				{
					setupMessage((json != null && json.GetField("msg") != null) ? json.GetField("msg").str : "拡張できませんでした。");
					break;
				}
				UserInfo.SPHERE_FREE = getField(json, "stone_g", UserInfo.SPHERE_FREE);
				UserInfo.SPHERE_PAY = getField(json, "stone_p", UserInfo.SPHERE_PAY);
				UserInfo.BOX_PORTER_MAX = getField(json, "porterboxmax", UserInfo.BOX_PORTER_MAX);
				UserInfo.BOX_RIDER_MAX = getField(json, "riderboxmax", UserInfo.BOX_RIDER_MAX);
				UserInfo.BOX_ITEM_MAX = getField(json, "itemboxmax", UserInfo.BOX_ITEM_MAX);
				UserInfo.FRIEND_MAX = getField(json, "friendmax", UserInfo.FRIEND_MAX);
				UserInfo.WATER_MAX = getField(json, "watermax", UserInfo.WATER_MAX);
				// When the reply holds iid, its num is read alongside it and both are passed to
				// BoxManager.editItemSp.
				if (json.GetField("iid") != null) { BoxManager.editItemSp((int)json.GetField("iid").n, (int)json.GetField("num").n); }
				// getMax now reads the updated value, giving for example 50 → 55.
				setupMessage(NAME[m_type] + "を拡張しました。\n" + m_before + " → " + getMax());
				break;
			case 10:	// スフィア不足
				if (ButtonManager.checkPressKey("スフィア購入へ", true))
				{
					close();
					// Restores the parked lists before leaving for the purchase scene, so that
					// scene has working input.
					keepButtonScroll(false);
					BuySphereSceneManager.changeScene();
					m_phase = 11;
				}
				else if (ButtonManager.checkPressKey("閉じる", true)) { m_phase = 100; }
				break;
			case 11:	// スフィア購入から戻った
				// Runs on the first frame back. open checks everything again against the new
				// sphere balance and parks the input again.
				BuySphereSceneManager.restoreScene();
				open(m_type);
				break;
			case 50:	// 結果・理由
				if (ButtonManager.checkPressKey("OK", true)) { m_phase = 100; }
				break;
			case 100:
				close();
				keepButtonScroll(false);
				m_phase = 101;
				break;
		}
	}
}
