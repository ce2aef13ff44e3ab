/*
 * Builds one scrollable grid of porter, rider, item or special-item icons; each setup method picks
 * a source list and a selection mode and passes both to setupList. setupList rebuilds the icons,
 * marks the category as seen, sorts them by the user's saved sort settings, lays them out seven to
 * a row and makes a sleeping vertical scroll this object's parent. Each exec runs every icon and
 * records at most one touch result, which checkTouchIcon reads that frame. A shared colour makes
 * the NEW marks blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------
//	ポーター・ライダー・アイテムのアイコン一覧 (7 列のスクロール)
//	タッチ結果は "番号,TRIG" (選択) / "番号,HOLD" (長押し) で返す
//----------------------------------------------------------
public class IconListObj : FadeMoveObj
{
	/// <summary>
	/// Shared by every list; each list's exec steps its alpha by 0.05 toward that list's own phase.
	/// </summary>
	public static IconRefColor m_newColor = new IconRefColor();	// NEW などの点滅色

	protected List<IconSingleObj> m_iconListObj = new List<IconSingleObj>();
	protected int m_iconCount;
	protected int m_type;					// 0:ポーター 1:ライダー 2:通常アイテム 3:特殊アイテム
	protected int m_typeSelect;				// IconSingleObj.updataSelect の種別 (10 は図鑑)
	protected ScrollBaseObj m_scrollObj;
	protected ButtonBaseObj m_buttonControllObj;	// ボタンのスリープに合わせてタッチを止めるダミー
	protected IconExtensionObj m_extensionObj;	// BOX拡張ボタン
	protected SS5AnimePlayer m_highLightPlayer;	// 強化対象と同じものの強調
	protected int m_specifyID;
	protected int m_specifySkill;
	protected string m_returnStr;
	protected int m_newPhase;

	public override void init()
	{
	}

	public override void exec()
	{
		if (m_scrollObj != null) { m_scrollObj.exec(); }
		fadeMoveExec();
		calcMatrix();

		// NEW の点滅
		m_newColor.a += (m_newPhase == 0) ? -0.05f : 0.05f;
		if (m_newColor.a <= 0.0f || m_newColor.a >= 1.0f)
		{
			m_newColor.a = Mathf.Clamp01(m_newColor.a);
			m_newPhase ^= 1;
		}
		if (m_highLightPlayer != null) { m_highLightPlayer.tick(); }

		// Cleared every frame, so a result can be seen only in the frame in which the touch
		// happened.
		m_returnStr = null;
		bool touch = m_buttonControllObj != null && m_buttonControllObj.isActive();
		for (int i = 0; i < m_iconListObj.Count; i++)
		{
			IconSingleObj obj = m_iconListObj[i];
			obj.exec();
			// Once an icon has claimed the touch, the others still run but are not tested; hidden
			// icons, and frames in which the dummy button is not active, give no result.
			if (!touch || m_returnStr != null || !obj.getDrawFlag()) { continue; }
			// A long press wins over a tap on the same icon; the remove icon never gives HOLD.
			if (obj.checkLongTouch() && !obj.checkRemoveIcon()) { m_returnStr = i + ",HOLD"; }	// 外すアイコンに詳細は無い
			else if (obj.getSelectOkFlag() && obj.checkTouchTriggerRelease()) { m_returnStr = i + ",TRIG"; }
		}
		if (m_extensionObj != null) { m_extensionObj.exec(); }
	}

	public override void draw()
	{
		if (m_scrollObj != null) { m_scrollObj.draw(); }
		// Three passes, so each layer is drawn for all the icons before the next layer starts.
		foreach (IconSingleObj obj in m_iconListObj) { obj.drawIcon(); }
		foreach (IconSingleObj obj in m_iconListObj) { obj.drawAttach(); }
		foreach (IconSingleObj obj in m_iconListObj) { obj.drawCommon(); }
		if (m_extensionObj != null) { m_extensionObj.draw(); }
	}

	public override void exit()
	{
		reset();
		// The dummy button survives every setup and is unregistered only here.
		if (m_buttonControllObj != null) { m_buttonControllObj.registOut(); }
	}

	//----------------------------------------------------------
	//	作成
	//----------------------------------------------------------
	public void reset()
	{
		m_iconListObj.Clear();
		m_iconCount = 0;
		if (m_scrollObj != null) { m_scrollObj.registOut(); m_scrollObj = null; }
		if (m_extensionObj != null) { m_extensionObj.registOut(); m_extensionObj = null; }
	}

	// list の並びでアイコンを作る (removeIcon: 先頭に「外す」アイコン, exKey: 最後に付ける拡張ボタンのキー)
	protected void setupList(int type, int typeSelect, IEnumerable list, bool removeIcon = false, string exKey = null)
	{
		reset();
		m_type = type;
		m_typeSelect = typeSelect;
		// Made once and reused, so repeated setups never register a second dummy button.
		if (m_buttonControllObj == null)
		{
			m_buttonControllObj = new ButtonBaseObj();
			m_buttonControllObj.regist("リスト一覧");
		}

		// null becomes the remove icon, because addIcon falls through to it for data of any type
		// it does not know.
		if (removeIcon) { addIcon(null); }
		foreach (object data in list) { addIcon(data); }
		// Counted before the extension button is made, so that button is not included.
		m_iconCount = m_iconListObj.Count;
		if (exKey != null)
		{
			m_extensionObj = new IconExtensionObj();
			m_extensionObj.setup();
			m_extensionObj.setSize(108.0f, 108.0f);
			m_extensionObj.setParentObj(this);
			m_extensionObj.regist(exKey);
		}

		// 閲覧済みにする (シーン終了時にタイムスタンプを更新)
		if (typeSelect != 10)
		{
			if (type == 0) { ListSceneManager.m_openFlagP = true; }
			else if (type == 1) { ListSceneManager.m_openFlagR = true; }
			else if (type == 2) { ListSceneManager.m_openFlagIN = true; }
			else { ListSceneManager.m_openFlagIS = true; }
		}
		sortList();
		updataIconObj();

		// スクロール
		m_scrollObj = new ScrollBaseObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 108.0f, DisplayPos.RIGHT, DisplayPos.BOTTOM + 88.0f);
		// The range is (whole rows beyond two) * 128 by integer division: 20 icons plus an
		// extension button give (21/7-2)*128 = 128, and 10 icons give -128.
		m_scrollObj.setVirtical(((m_iconCount + (m_extensionObj != null ? 1 : 0)) / 7 - 2) * 128.0f, 0.0f);
		m_scrollObj.regist("一覧");
		m_scrollObj.createBarV(432.0f);
		m_scrollObj.setBarTrans(532.0f, -8.0f, 0.0f);
		m_scrollObj.sleep(true);
		setParentObj(m_scrollObj);

		// Starts 1136 to the right, a full virtual screen width away.
		m_trans.x = 1136.0f;
	}

	protected void addIcon(object data)
	{
		IconSingleObj obj = new IconSingleObj();
		if (data is BoxDataPorter)
		{
			// Collection mode (10) changes the setup for porters and riders only; special items
			// use the material setup only in mode 1.
			if (m_typeSelect == 10) { obj.setupCollectionP((BoxDataPorter)data); } else { obj.setupP((BoxDataPorter)data); }
		}
		else if (data is BoxDataRider)
		{
			if (m_typeSelect == 10) { obj.setupCollectionR((BoxDataRider)data); } else { obj.setupR((BoxDataRider)data); }
		}
		else if (data is BoxDataItem) { obj.setupItem((BoxDataItem)data); }
		else if (data is BoxDataItemSp)
		{
			if (m_typeSelect == 1) { obj.setupItemSpMaterial((BoxDataItemSp)data); } else { obj.setupItemSp((BoxDataItemSp)data); }
		}
		else if (m_type < 2) { obj.setupRemoveIconPR(); }
		else { obj.setupRemoveIconItem(); }
		obj.setParentObj(this);
		m_iconListObj.Add(obj);
	}

	protected IList getBoxList(int idx)
	{
		switch (idx)
		{
			case 0: return BoxManager.getPorter();
			case 1: return BoxManager.getRider();
			case 2: return BoxManager.getItem();
		}
		// Any index other than 0, 1 or 2 gives special items.
		return BoxManager.getItemSp();
	}

	// ボックス (ポーター・ライダー・通常アイテムは拡張ボタン付き、flag は呼び出し側が常に false)
	public void setup(int idx, bool flag)
	{
		// 図鑑ならその種類の図鑑
		if (m_typeSelect == 10) { setupCollection(idx); return; }
		// idx must be 0 to 3; index 3 has no key, so special items get no extension button.
		string[] key = { "ポーターBOX拡張", "ライダーBOX拡張", "アイテムBOX拡張", null };
		setupList(idx, 0, getBoxList(idx), false, key[idx]);
	}

	// 強化対象の選択
	public void setupStrength(int idx)
	{
		setupList(idx, 6, getBoxList(idx));
	}

	// 進化対象の選択 (進化できるものだけ)
	public void setupEvol(int idx)
	{
		if (idx == 0)
		{
			List<BoxDataPorter> list = new List<BoxDataPorter>();
			foreach (BoxDataPorter p in BoxManager.getPorter()) { if (p.m_mdata.checkEvol()) list.Add(p); }
			setupList(0, 0, list);
		}
		else
		{
			List<BoxDataRider> list = new List<BoxDataRider>();
			foreach (BoxDataRider r in BoxManager.getRider()) { if (r.m_mdata.checkEvol()) list.Add(r); }
			setupList(1, 0, list);
		}
	}

	// 進化素材の選択 (指定 ID のもの、進化対象自身は除く)
	public void setupEvolMaterial(int idx)
	{
		// The material ID needed is the one at the current material index.
		int id = ListSceneManager.m_evolMaterialID[ListSceneManager.m_evolMaterialIdx];
		BoxDataPorter tp = ListSceneManager.m_targetEvolBoxPorter;
		BoxDataRider tr = ListSceneManager.m_targetEvolBoxRider;
		if (idx == 0)
		{
			List<BoxDataPorter> list = new List<BoxDataPorter>();
			// Keeps entries with the material ID, except the one whose box ID equals the evolve
			// target's.
			foreach (BoxDataPorter p in BoxManager.getPorter()) { if (p.m_id == id && (tp == null || p.m_boxID != tp.m_boxID)) list.Add(p); }
			setupList(0, 5, list);
		}
		else
		{
			List<BoxDataRider> list = new List<BoxDataRider>();
			foreach (BoxDataRider r in BoxManager.getRider()) { if (r.m_id == id && (tr == null || r.m_boxID != tr.m_boxID)) list.Add(r); }
			setupList(1, 5, list);
		}
	}

	// 強化素材の選択 (アイテムは強化対象に使えるもの)
	public void setupMaterial(int idx)
	{
		bool porter = ListSceneManager.m_powerUpTarget.m_porter != null;
		IEnumerable list = getBoxList(idx);
		// Items and special items are narrowed to materials for the target's kind: porter when a
		// porter is being powered up, rider otherwise.
		if (idx == 2) { list = porter ? BoxManager.getItemPorterMaterial() : BoxManager.getItemRiderMaterial(); }
		else if (idx == 3) { list = porter ? BoxManager.getItemSpPorterMaterial() : BoxManager.getItemSpRiderMaterial(); }
		setupList(idx, 1, list);

		// Highlights apply to porters and riders only; one shared player serves every highlighted
		// icon and is ticked once per exec.
		if (idx >= 2) { return; }
		m_highLightPlayer = new SS5AnimePlayer();
		m_highLightPlayer.load(PATH_ANIM.MENU_LISTSYSTEM);
		m_highLightPlayer.changeSeq(1);
		foreach (IconSingleObj obj in m_iconListObj)
		{
			// Matches the specified ID, or the specified skill when it is nonzero; setSpecifyID
			// must run before this for the values to count.
			if (obj.getID() == m_specifyID || (m_specifySkill != 0 && obj.getSkillID() == m_specifySkill))
			{
				obj.addHighLight(m_highLightPlayer);
			}
		}
	}

	// 強化素材で強調する ID とスキル
	public void setSpecifyID(int id, int skill)
	{
		m_specifyID = id;
		m_specifySkill = skill;
	}

	// 編成 (先頭は外す)
	public void setupOrg(int idx)
	{
		setupList(idx, 4, getBoxList(idx), true);
	}

	// 編成アイテム (先頭は外す)
	public void setupItemEquip(int idx)
	{
		setupList(idx, 3, (ListSceneManager.m_orgItemPR == 0) ? BoxManager.getItemPorterEquip() : BoxManager.getItemRiderEquip(), true);
	}

	// 売却
	public void setupSelll(int idx)
	{
		setupList(idx, 2, getBoxList(idx));
	}

	// 図鑑
	public void setupCollection(int idx)
	{
		setupList(idx, 10, (idx == 0) ? (IList)ListSceneManager.m_collectionP : ListSceneManager.m_collectionR);
	}

	//----------------------------------------------------------
	//	並べ替え
	//----------------------------------------------------------
	public void sort(int category, int ud)
	{
		// Stored per sort window in UserInfo, so the next list of the same kind sorts the same
		// way.
		UserInfo.SORT_LIST_CATEGORY[getSortCategory()] = category;
		UserInfo.SORT_LIST_UD[getSortCategory()] = ud;
		sortList();
	}

	protected void sortList()
	{
		// After sorting, each icon's number is its position, and that number is what touch results
		// and the id parameters below refer to.
		m_iconListObj.Sort(compare);
		for (int i = 0; i < m_iconListObj.Count; i++) { m_iconListObj[i].setNum(i); }
		layout();
	}

	// 7 列に並べる (拡張ボタンは最後)
	protected void layout()
	{
		// The loop runs one past the last icon, so the extension button takes the next slot; with
		// 9 icons it lands in column 2, row 1, at (-128, -300).
		for (int i = 0; i <= m_iconListObj.Count; i++)
		{
			BaseObj obj = (i < m_iconListObj.Count) ? m_iconListObj[i] : m_extensionObj;
			if (obj != null) { obj.setTransTopXYZ(-384.0f + (i % 7) * 128.0f, -172.0f - (i / 7) * 128.0f, 0.0f); }
		}
	}

	protected int compare(IconSingleObj a, IconSingleObj b)
	{
		if (a.checkRemoveIcon() != b.checkRemoveIcon()) { return a.checkRemoveIcon() ? -1 : 1; }	// 外すアイコンは先頭
		int idx = getSortCategory();
		long va = getSortValue(a, UserInfo.SORT_LIST_CATEGORY[idx]);
		long vb = getSortValue(b, UserInfo.SORT_LIST_CATEGORY[idx]);
		// Equal values fall back to ID, which still follows the chosen direction, and then to box
		// ID, always ascending.
		if (va == vb) { va = a.getID(); vb = b.getID(); }
		if (va == vb) { return a.getBoxID().CompareTo(b.getBoxID()); }
		// a goes first when va < vb agrees with the direction being SORT_UP; for example va=3 and
		// vb=5 sorted descending gives 1, so b goes first.
		return ((va < vb) == (UserInfo.SORT_LIST_UD[idx] == UserInfo.SORT_UP)) ? -1 : 1;
	}

	protected long getSortValue(IconSingleObj obj, int category)
	{
		switch (category)
		{
			case UserInfo.SORT_CATEGORY_LV:		return obj.getLv();
			case UserInfo.SORT_CATEGORY_KP:		return obj.getKP();
			case UserInfo.SORT_CATEGORY_SP:		return obj.getSpeed();
			case UserInfo.SORT_CATEGORY_LOAD:	return obj.getCapacity();
			case UserInfo.SORT_CATEGORY_WEIGHT:	return obj.getWeight();
			case UserInfo.SORT_CATEGORY_RARITY:	return obj.getRarity();
			case UserInfo.SORT_CATEGORY_FAVO:	return obj.getLock();
			case UserInfo.SORT_CATEGORY_ORDER:	return (long)obj.getBoxID();
			// The kind test gives 0 or 1, so items of kind 2 or of kind 3 group together.
			case UserInfo.SORT_CATEGORY_P_ITEM:	return (obj.getKind() == 2) ? 1 : 0;
			case UserInfo.SORT_CATEGORY_R_ITEM:	return (obj.getKind() == 3) ? 1 : 0;
		}
		// Any category not listed sorts by ID.
		return obj.getID();		// デフォルト
	}

	// UserInfo.SORT_LIST_* の添字 (ソートウインドウの種別)
	public int getSortCategory()
	{
		// Collections use indices from 7 up (7 + m_type), kept apart from the box lists' indices 0
		// to 3.
		return (m_typeSelect == 10) ? 7 + m_type : m_type;
	}

	//----------------------------------------------------------
	//	更新
	//----------------------------------------------------------
	public void updataIconObj()
	{
		foreach (IconSingleObj obj in m_iconListObj) { obj.updataSelect(m_typeSelect); }
	}

	/// <summary>
	/// id is a position in the sorted list, the number given in a touch result, not an entity ID.
	/// </summary>
	public void updataIconObj(int id)
	{
		m_iconListObj[id].updataSelect(m_typeSelect);
	}

	public void updataIconObjMaterial()
	{
		foreach (IconSingleObj obj in m_iconListObj) { obj.updataIconSelectMaterialCount(); }
	}

	public void updataIconObjSell()
	{
		foreach (IconSingleObj obj in m_iconListObj) { obj.updataIconSelectSellCount(); }
	}

	public void removeNewIcon(int id)
	{
		m_iconListObj[id].removeNew();
	}

	//----------------------------------------------------------
	//	取得
	//----------------------------------------------------------
	public string checkTouchIcon() { return m_returnStr; }
	public int getType() { return m_type; }
	public int getIconCount() { return m_iconCount; }
	public IconSingleObj getIconObj(int id) { return m_iconListObj[id]; }
	public BoxDataPorter getPorterBox(int id) { return m_iconListObj[id].getPorterBox(); }
	public BoxDataRider getRiderBox(int id) { return m_iconListObj[id].getRiderBox(); }
	public BoxDataItem getItemBox(int id) { return m_iconListObj[id].getItemBox(); }
	public BoxDataItemSp getItemSpBox(int id) { return m_iconListObj[id].getItemSpBox(); }
}
