/*
 * Builds the gacha screen: four category buttons, a history button, one entry per gacha group of
 * the chosen category, and two buttons below the list. setup() creates the fixed buttons once.
 * setGacha() tears down and rebuilds the entries, the bottom buttons and, when there is more than
 * one entry, a vertical scroll that this object is parented to so the content moves with it. The
 * checkButton* methods poll each entry and cache the first hit for the getters. exec() and draw()
 * skip whatever is null, so they run after setupTutorial() removes buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaObj : FadeMoveObj {
	protected List<GachaData>		m_gachaDB;
	protected GachaData				m_gachaData;
	protected GachaGroupData		m_gachaGroupData;
	protected MenuButtonObj			m_historyButtonObj;

	protected GachaSingleObj					m_testGSObj;
	protected List<GachaSingleButtonObj>	m_gachaListObj;

	protected List<GachaSingleObj>			m_gachaList;
	
	protected ScrollBaseObj	m_scrollObj;

	protected List<string> m_keyList = new List<string>();
	protected string m_pressKey = string.Empty;

	protected MenuButtonObj[] m_categoryButtonObj = new MenuButtonObj[4];
	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];

	public GachaObj() {
	}

	public override void init() {
	}

	/// <summary>
	/// The scroll runs before calcMatrix(), so this object's matrix already includes the new scroll
	/// offset when the children update.
	/// </summary>
	public override void exec() {
		if(m_scrollObj != null) {
			m_scrollObj.exec();
		}

		fadeMoveExec();

		calcMatrix();

		if(m_gachaListObj != null) {
			for(int i=0;i<m_gachaListObj.Count;i++) {
				m_gachaListObj[i].exec();
			}
		}

		for(int i=0;i<4;i++) {
			if(m_categoryButtonObj[i] != null) {
				m_categoryButtonObj[i].exec();
			}
		}

		if(m_historyButtonObj != null) {
			m_historyButtonObj.exec();
		}

		if(m_gachaList != null) {
			for(int i=0;i<m_gachaList.Count;i++) {
				m_gachaList[i].exec();
			}
		}

		if(m_buttonObj[0] != null) {
			m_buttonObj[0].exec();
		}

		if(m_buttonObj[1] != null) {
			m_buttonObj[1].exec();
		}
	}

	public override void draw() {
		if(m_gachaListObj != null) {
			for(int i=0;i<m_gachaListObj.Count;i++) {
				m_gachaListObj[i].draw();
			}
		}

		if(m_historyButtonObj != null) {
			m_historyButtonObj.draw();
		}

		for(int i=0;i<4;i++) {
			if(m_categoryButtonObj[i] != null) {
				m_categoryButtonObj[i].draw();
			}
		}

		if(m_gachaList != null) {
			for(int i=0;i<m_gachaList.Count;i++) {
				m_gachaList[i].draw();
			}
		}

		if(m_buttonObj[0] != null) {
			m_buttonObj[0].draw();
		}

		if(m_buttonObj[1] != null) {
			m_buttonObj[1].draw();
		}

		// Drawn last, so the scroll bar appears above the list.
		if(m_scrollObj != null) {
			m_scrollObj.draw();
		}
	}

	public override void exit() {
		base.exit();
	}

	public void setup() {
		string[]	strings		= new string[4]{"ポーターガチャ", "ライダーガチャ", "無料ガチャ", "ペアガチャ"};
		// Slot i takes its row, sequence and label from indices[i]. For example, slot 2 gets index
		// 3: y = -164 - 88*3 = -428, sequence 20, and the fourth label.
		int[]		indices		= new int[4]   {0, 1, 3, 2};
		for(int i=0;i<4;i++) {
			m_categoryButtonObj[i] = new MenuButtonObj();
			m_categoryButtonObj[i].load("Graphics/UI/anim/gacha.bytes");
			m_categoryButtonObj[i].setTransTopXYZ(-472.0f, -164.0f - 88*indices[i], 0.0f);
			m_categoryButtonObj[i].changeSeq(17 + indices[i]);
			m_categoryButtonObj[i].setSize(192.0f, 64.0f);
			m_categoryButtonObj[i].regist(strings[indices[i]]);
			m_categoryButtonObj[i].setTouchScaleMode(0);
		}

		m_historyButtonObj = new MenuButtonObj();
		m_historyButtonObj.load("Graphics/UI/anim/gacha.bytes");
		m_historyButtonObj.setTransTopXYZ(-488.0f, -552.0f, 0.0f);
		m_historyButtonObj.changeSeq(9);
		m_historyButtonObj.setSize(96.0f, 96.0f);
		m_historyButtonObj.regist("ガチャ履歴");
		
		m_buttonObj[0] = null;
		m_buttonObj[1] = null;
	}

	public void setGacha(int category) {
		// Entries being discarded release their button registrations before the list is replaced.
		if(m_gachaList != null) {
			for(int i=0;i<m_gachaList.Count;i++) {
				m_gachaList[i].resetButtonRegist();
			}
		}

		if(m_scrollObj != null) {
			m_scrollObj.registOut();
			// The object is detached from the old scroll before that scroll is dropped, so it
			// never keeps a stale parent.
			setParentObj(null);

			m_scrollObj = null;
		}

		if(m_buttonObj[0] != null) {
			m_buttonObj[0].registOut();
		}

		if(m_buttonObj[1] != null) {
			m_buttonObj[1].registOut();
		}


		List<GachaGroupData> gachaGroupList = DatabaseManager.getGachaGropuData(category);

		m_keyList					= new List<string>();
		m_gachaList		= new List<GachaSingleObj>();

		for(int i=0;i<gachaGroupList.Count;i++) {
			GachaSingleObj	gachaSingleObj = new GachaSingleObj();

			// Entries are spaced 464 apart going down: entry 0 sits at -342 and entry 1 at -806.
			gachaSingleObj.setTransTopXYZ(80.0f, -342 - 464*i, 0.0f);
			gachaSingleObj.setup(i, gachaGroupList[i]);
			gachaSingleObj.setParentObj(this);
			m_gachaList.Add(gachaSingleObj);
		}

		float posY = 0.0f;
		if(m_gachaList.Count > 1) {
			
			// With two entries, the last is at -806, so the bottom buttons go at -1058. With one
			// entry or none, they sit at a fixed height above the screen bottom.
			posY = m_gachaList[m_gachaList.Count-1].getTrans().y - 252.0f;
		}
		else {
			posY = DisplayPos.BOTTOM + 40.0f;
		}

			
		

		m_buttonObj[0] = new MenuButtonObj();
		m_buttonObj[0].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[0].setTransXYZ(-80.0f*2, posY, 0.0f);
		m_buttonObj[0].changeSeq2(9, 0);
		m_buttonObj[0].setSize(176.0f, 64.0f);
		// The touch area starts 108 below the top, so a button scrolled under the header band
		// can't be tapped.
		m_buttonObj[0].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[0].regist("特定商取引");
		m_buttonObj[0].setParentObj(this);

		m_buttonObj[1] = new MenuButtonObj();
		m_buttonObj[1].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[1].setTransXYZ(80.0f*2, posY, 0.0f);
		m_buttonObj[1].changeSeq2(9, 1);
		m_buttonObj[1].setSize(240.0f, 36.0f);
		m_buttonObj[1].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[1].regist("資金決済法");
		m_buttonObj[1].setParentObj(this);

		if(m_gachaList.Count > 1) {
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT + 192.0f, DisplayPos.TOP - 108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			// The range matches the entry spacing: with 3 entries it is 2*464 = 928, which lets
			// the last entry reach the first entry's position.
			m_scrollObj.setVirtical((m_gachaList.Count-1)*464, 0.0f);
			m_scrollObj.regist("ガチャ");
			m_scrollObj.createBarV(496);
			m_scrollObj.setBarTrans(548.0f, -40.0f, 0);

			this.setParentObj(m_scrollObj);
		}
	}

	/// <summary>
	/// Unregisters and nulls the category, history and bottom buttons, leaving only the gacha
	/// entries.
	/// </summary>
	public void setupTutorial() {
		for(int i=0;i<4;i++) {
			if(m_categoryButtonObj[i] != null) {
				m_categoryButtonObj[i].registOut();
				m_categoryButtonObj[i] = null;
			}
		}

		if(m_historyButtonObj != null) {
			m_historyButtonObj.registOut();
			m_historyButtonObj = null;
		}

		if(m_buttonObj[0] != null) {
			m_buttonObj[0].registOut();
			m_buttonObj[0] = null;
		}

		if(m_buttonObj[1] != null) {
			m_buttonObj[1].registOut();
			m_buttonObj[1] = null;
		}
	}

	public void resetup() {
		for(int i=0;i<m_gachaList.Count;i++) {
			m_gachaList[i].resetup();
		}
	}

	public void changeCategory(int category) {
		// Categories 1 to 4 map to slots 0 to 3, and 0 or a negative value clamps to slot 0.
		int seqNum = category - 1;
		if(seqNum < 0) {
			seqNum = 0;
		}

		for(int i=0;i<4;i++) {
			// Every category button first gets variant 0, then only the selected slot is switched
			// to variant 1.
			m_categoryButtonObj[i].changeSeq2(m_categoryButtonObj[i].getSeqNum(), 0);
		}

		m_categoryButtonObj[seqNum].changeSeq2(m_categoryButtonObj[seqNum].getSeqNum(), 1);
	}
	
	public bool checkButtonGacha() {
		for(int i=0;i<m_gachaList.Count;i++) {
			// The field is overwritten on each pass, so after a miss it holds the last entry's
			// null result.
			m_gachaData = m_gachaList[i].checkButtonGacha();
			if(m_gachaData != null) {
				return true;
			}
		}

		return false;
	}

	//ユーザーを選択を押したか
	public bool checkButtonUser() {

		for(int i=0;i<m_gachaList.Count;i++) {
			if(m_gachaList[i].checkButtonUser()) {
				return true;
			}
		}

		return false;
	}

	// ラインナップを押したか
	public bool checkButtonLineup() {
		for(int i=0;i<m_gachaList.Count;i++) {
			// The lineup result is cached the same way as the gacha result, and the first entry
			// with a hit wins.
			m_gachaGroupData = m_gachaList[i].checkButtonLineup();
			if(m_gachaGroupData != null) {
				return true;
			}
		}

		return false;
	}

	public GachaData getSelectGachaData() {
		return m_gachaData;
	}

	public GachaGroupData getSelectGachaGroupData() {
		return m_gachaGroupData;
	}

	/// <summary>
	/// Returns the first database entry whose m_kind is 3, or null if there is none.
	/// </summary>
	public GachaData getPairGachaData() {
		for(int i=0;i<m_gachaDB.Count;i++) {
			if(m_gachaDB[i].m_kind == 3) {
				return m_gachaDB[i];
			}
		}

		return null;
	}
}
