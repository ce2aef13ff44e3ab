/*
 * Builds and runs one gacha group panel. setup creates a base animation, an optional banner
 * texture, a set of buttons chosen by the group's m_kind, and optional name, explanation and
 * close-date texts, each parented to this object or to the base animation. exec and draw then walk
 * those children in a fixed order every frame, skipping nulls. Each button is registered under a
 * key that is also kept in m_keyList, and resetup unregisters them all and rebuilds from the
 * stored id and group data. The checkButton methods look for the first pressed button and act only
 * if its type matches: 0 for a draw, 1 for user selection, 2 for lineup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaSingleObj : BaseObj {
	/// <summary>
	/// Id passed to setup. It prefixes most button keys ("id,PS1" and so on) and is reused by
	/// resetup.
	/// </summary>
	protected int m_id;
	/// <summary>
	/// Group data kept for resetup. m_kind selects the button layout, and m_gachaDataList supplies
	/// each button's draw data.
	/// </summary>
	protected GachaGroupData m_groupuData = null;
	protected SS5AnimeObj m_baseBanerObj = null;
	/// <summary>
	/// Base animation, and the parent passed to setParentObj for every button and text except the
	/// banner.
	/// </summary>
	protected SS5AnimeObj m_baseObj = null;
	protected TexObj m_bannerObj = null;

	protected SS5AnimeObj m_userNameBaseObj;
	protected FontObj m_userNameFontObj;
	protected FontObj m_exFontObj;
	protected FontObj m_closeDateFontObj;

	/// <summary>
	/// Registered button keys, added in the same order as m_buttonObj.
	/// </summary>
	protected List<string> m_keyList = new List<string>();
	protected List<GachaButtonObj> m_buttonObj = new List<GachaButtonObj>();

	public GachaSingleObj() {
	}

	public override void init() {
	}

	public override void exec() {
		// The panel's own matrix is computed before its children execute, since they are parented
		// to this object or its base animation.
		calcMatrix();

		if(m_baseBanerObj != null) {
			m_baseBanerObj.exec();
		}

		if(m_baseObj != null) {
			m_baseObj.exec();
		}

		if(m_bannerObj != null) {
			m_bannerObj.exec();
		}

		for(int i=0;i<m_buttonObj.Count;i++) {
			m_buttonObj[i].exec();
		}

		if(m_userNameBaseObj != null) {
			m_userNameBaseObj.exec();
		}

		if(m_userNameFontObj != null) {
			m_userNameFontObj.exec();
		}

		if(m_exFontObj != null) {
			m_exFontObj.exec();
		}

		if(m_closeDateFontObj != null) {
			m_closeDateFontObj.exec();
		}
	}

	/// <summary>
	/// The calls run in a fixed order: base, banner, buttons, name plate, then texts, so later
	/// entries are drawn after earlier ones.
	/// </summary>
	public override void draw() {
		if(m_baseBanerObj != null) {
			m_baseBanerObj.draw();
		}

		if(m_baseObj != null) {
			m_baseObj.draw();
		}

		if(m_bannerObj != null) {
			m_bannerObj.draw();
		}

		for(int i=0;i<m_buttonObj.Count;i++) {
			m_buttonObj[i].draw();
		}

		if(m_userNameBaseObj != null) {
			m_userNameBaseObj.draw();
		}

		if(m_userNameFontObj != null) {
			m_userNameFontObj.draw();
		}

		if(m_exFontObj != null) {
			m_exFontObj.draw();
		}

		if(m_closeDateFontObj != null) {
			m_closeDateFontObj.draw();
		}
	}

	public override void exit() {
		base.exit();
	}

	/// <summary>
	/// Appends to m_buttonObj and m_keyList without clearing them. A repeat call must go through
	/// resetup, or buttons are duplicated.
	/// </summary>
	public void setup(int id, GachaGroupData data) {
		m_id = id;
		m_groupuData = data;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/gacha.bytes");
		m_baseObj.changeSeq(2, false);
		m_baseObj.setTransXYZ(0.0f, -150.0f, 0.0f);
		m_baseObj.setParentObj(this);

		// Kinds 1 and 2 get four buttons at x -332, -112, 112 and 332, keyed PS1, PS10, FS1 and
		// FS10.
		if(m_groupuData.m_kind == 1 || m_groupuData.m_kind == 2) {
			if(m_groupuData.m_kind == 1) {
				setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));
			}
			else {
				setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));
			}

			GachaButtonObj buttonObj = null;
			string[]	strings		= new string[4]{(id).ToString() +",PS1", (id).ToString()+",PS10", (id).ToString()+",FS1", (id).ToString()+",FS10"};
			float[]		posX		= new float[4]{-332.0f, -112.0f, 112.0f, 332.0f};
			for(int i=0;i<4;i++) {
				buttonObj = new GachaButtonObj();

				buttonObj.setTransXYZ(posX[i], -1.0f, 0.0f);
				buttonObj.setSize(192.0f, 96.0f);
				buttonObj.regist(strings[i]);
				buttonObj.setParentObj(m_baseObj);
				buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);

				// Each button takes the first list entry whose free sphere (i 2, 3) or paid sphere
				// (i 0, 1) is nonzero and whose count is 1 or 10. If nothing matches, setupPR is
				// not called for that button.
				if(i==2) {
					for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
						if(m_groupuData.m_gachaDataList[j].m_sphere_free != 0 && m_groupuData.m_gachaDataList[j].m_charaCount == 1) {
							buttonObj.setupPR(m_groupuData.m_gachaDataList[j]);
							break;
						}
					}
				}
				else if(i==3) {
					for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
						if(m_groupuData.m_gachaDataList[j].m_sphere_free != 0 && m_groupuData.m_gachaDataList[j].m_charaCount == 10) {
							buttonObj.setupPR(m_groupuData.m_gachaDataList[j]);
							break;
						}
					}
				}
				else if(i==0) {
					for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
						if(m_groupuData.m_gachaDataList[j].m_sphere_pay != 0 && m_groupuData.m_gachaDataList[j].m_charaCount == 1) {
							buttonObj.setupPR(m_groupuData.m_gachaDataList[j]);
							break;
						}
					}
				}
				else if(i==1) {
					for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
						if(m_groupuData.m_gachaDataList[j].m_sphere_pay != 0 && m_groupuData.m_gachaDataList[j].m_charaCount == 10) {
							buttonObj.setupPR(m_groupuData.m_gachaDataList[j]);
							break;
						}
					}
				}

				m_buttonObj.Add(buttonObj);
				m_keyList.Add(strings[i]);
			}
		}
		else if(m_groupuData.m_kind == 4) {
			// Kind 4 is point based. Every button works from entry 0 of the list, so the list must
			// not be empty.
			setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));

			GachaData		gachaData		= null;
			GachaButtonObj	buttonObj		= null;

			// If points cover fewer than two draws, only a single centred GP1 button is made.
			// Example: m_point 100 and GACHA_POINT 150 give 150 < 200, so there is one button.
			if(UserInfo.GACHA_POINT < m_groupuData.m_gachaDataList[0].m_point*2) {
				string[]	strings		= new string[1]	{(id).ToString() +",GP1"};
				float[]		posX		= new float[1] {0.0f};
				for(int i=0;i<1;i++) {
					buttonObj = new GachaButtonObj();
					buttonObj.load("Graphics/UI/anim/gacha.bytes");
					buttonObj.setTransXYZ(posX[i], -1.0f, 0.0f);
					buttonObj.changeSeq2(4, 0);
					buttonObj.setSize(192.0f, 96.0f);
					buttonObj.regist(strings[i]);
					buttonObj.setParentObj(m_baseObj);
					buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);

					if(i==0) {
						gachaData = new GachaData();
						// Entry 0 is copied so that overwriting m_charaCount leaves the group data
						// unchanged.
						gachaData.copy(m_groupuData.m_gachaDataList[0]);
						gachaData.m_charaCount = 1;
						buttonObj.setupFree(gachaData);
					}

					m_buttonObj.Add(buttonObj);
					m_keyList.Add(strings[i]);
				}
			}
			else {
				string[]	strings		= new string[2]	{(id).ToString() +",GP1", (id).ToString()+",GP10"};
				float[]		posX		= new float[2]	{-112.0f,
															112.0f};
				for(int i=0;i<2;i++) {
					buttonObj = new GachaButtonObj();
					buttonObj.load("Graphics/UI/anim/gacha.bytes");
					buttonObj.setTransXYZ(posX[i], -1.0f, 0.0f);
					buttonObj.changeSeq2(4, 0);
					buttonObj.setSize(192.0f, 96.0f);
					buttonObj.regist(strings[i]);
					buttonObj.setParentObj(m_baseObj);
					buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);

					if(i==0) {
						gachaData = new GachaData();
						gachaData.copy(m_groupuData.m_gachaDataList[0]);
						gachaData.m_charaCount = 1;
						buttonObj.setupFree(gachaData);
					}
					else if(i==1) {
						gachaData = new GachaData();
						// Example: m_point 100 and GACHA_POINT 450. Since 450 < 1000, the count is
						// 450/100 = 4 (integer division), and m_point becomes 400. The else branch
						// needs at least 200 points, so the count is at least 2.
						gachaData.copy(m_groupuData.m_gachaDataList[0]);
						// パワーストーンで買うより安い回数のみ選べる
						if(UserInfo.GACHA_POINT >= m_groupuData.m_gachaDataList[0].m_point*10)
						{
							gachaData.m_charaCount = 10;
						}
						else {
							gachaData.m_charaCount = (UserInfo.GACHA_POINT/m_groupuData.m_gachaDataList[0].m_point);
						}

						// m_point is turned from a per-draw cost into the total cost for the
						// chosen count.
						gachaData.m_point *= gachaData.m_charaCount;
						buttonObj.setupFree(gachaData);
					}

					m_buttonObj.Add(buttonObj);
					m_keyList.Add(strings[i]);
				}
			}
		}
		else if(m_groupuData.m_kind == 3 && GachaSceneManager.getFriendData() == null) {
			setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));

			GachaButtonObj	buttonObj		= null;

			string[]	strings		= new string[1]{(id).ToString()+",USER"};
			float[]		posX		= new float[1] {-332.0f};
			for(int i=0;i<1;i++) {
				buttonObj = new GachaButtonObj();
				buttonObj.load("Graphics/UI/anim/gacha.bytes");
				buttonObj.setTransXYZ(posX[i], -1.0f, 0.0f);
				buttonObj.changeSeq2(11, 0);
				buttonObj.setSize(192.0f, 96.0f);
				buttonObj.regist(strings[i]);
				buttonObj.setParentObj(m_baseObj);
				buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
				buttonObj.setType(1);

				m_buttonObj.Add(buttonObj);
				m_keyList.Add(strings[i]);
			}

			m_exFontObj = new FontObj();
			m_exFontObj.setTransXYZ(-220.0f, 16.0f, 0.0f);
			m_exFontObj.setSize(20);
			m_exFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_exFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_exFontObj.text("「ユーザーを選択」で選んだユーザーにバディガチャをまわします。\n互いがバディガチャ限定のポーター、またはライダーが1体手に入ります。");
			m_exFontObj.setParentObj(m_baseObj);
		}
		else if(m_groupuData.m_kind == 3 && GachaSceneManager.getFriendData() != null) {
			// Kind 3 with a chosen friend shows a type 1 re-select button, a P1 button, a PS1
			// button, and a name plate with the friend's name.
			setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));

			GachaButtonObj buttonObj = null;

			FriendData friendData = GachaSceneManager.getFriendData();
			string[]	strings		= new string[3]{(id).ToString()+",USER", (id).ToString()+",P1", (id).ToString()+",PS1"};

			buttonObj = new GachaButtonObj();
			buttonObj.load("Graphics/UI/anim/gacha.bytes");
			buttonObj.setTransXYZ(-336.0f, -1.0f, 0.0f);
			buttonObj.changeSeq2(8, 0);
			buttonObj.setSize(128.0f, 80.0f);
			buttonObj.regist(strings[0]);
			buttonObj.setParentObj(m_baseObj);
			buttonObj.setType(1);
			buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			m_keyList.Add(strings[0]);
			m_buttonObj.Add(buttonObj);


			buttonObj = new GachaButtonObj();
			buttonObj.load("Graphics/UI/anim/gacha.bytes");
			buttonObj.setTransXYZ(120.0f, -1.0f, 0.0f);
			buttonObj.changeSeq2(5, 0);
			buttonObj.setSize(192.0f, 96.0f);
			buttonObj.regist(strings[1]);
			buttonObj.setParentObj(m_baseObj);
			buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			// P1 is paired with the first entry that has no paid sphere cost.
			for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
				if(m_groupuData.m_gachaDataList[j].m_sphere_pay == 0) {
					buttonObj.setupPair(m_groupuData.m_gachaDataList[j]);
					break;
				}
			}

			m_keyList.Add(strings[1]);
			m_buttonObj.Add(buttonObj);


			buttonObj = new GachaButtonObj();
			buttonObj.load("Graphics/UI/anim/gacha.bytes");
			buttonObj.setTransXYZ(332.0f, -1.0f, 0.0f);
			buttonObj.changeSeq2(6, 0);
			buttonObj.setSize(192.0f, 96.0f);
			buttonObj.regist(strings[2]);
			buttonObj.setParentObj(m_baseObj);
			buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			// PS1 is paired with the first entry that has a paid sphere cost.
			for(int j=0;j<m_groupuData.m_gachaDataList.Count;j++) {
				if(m_groupuData.m_gachaDataList[j].m_sphere_pay != 0) {
					buttonObj.setupPair(m_groupuData.m_gachaDataList[j]);
					break;
				}
			}

			m_keyList.Add(strings[2]);
			m_buttonObj.Add(buttonObj);



			m_userNameBaseObj = new SS5AnimeObj();
			m_userNameBaseObj.load("Graphics/UI/anim/gacha.bytes");
			m_userNameBaseObj.changeSeq(16, false);
			m_userNameBaseObj.setTransXYZ(-112.0f, -1.0f, 0.0f);
			m_userNameBaseObj.setParentObj(m_baseObj);

			m_userNameFontObj = new FontObj();
			m_userNameFontObj.setTransXYZ(0.0f, -16.0f, 0.0f);
			m_userNameFontObj.setSize(22);
			m_userNameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_userNameFontObj.setPlacement(FontObj.PLACE.CENTER);
			m_userNameFontObj.text(friendData.m_name);
			m_userNameFontObj.setParentObj(m_userNameBaseObj);
		}
		else if(m_groupuData.m_kind == 9) {
			// Kind 9 makes one tutorial button from entry 0. Its key is a fixed string without the
			// id prefix, and it has no touch-area restriction.
			setupBanner(PATH_TEX.BANNER_GACHA(data.m_groupID));

			GachaButtonObj buttonObj = null;
			string	strings		= "チュートリアルガチャ";

			buttonObj = new GachaButtonObj();
			buttonObj.load("Graphics/UI/anim/gacha.bytes");
			buttonObj.setTransXYZ(0, -1.0f, 0.0f);
			buttonObj.changeSeq2(30, 0);
			buttonObj.setSize(192.0f, 96.0f);
			buttonObj.regist(strings);
			buttonObj.setParentObj(m_baseObj);
			buttonObj.setupTutorial(m_groupuData.m_gachaDataList[0]);
			m_buttonObj.Add(buttonObj);
			m_keyList.Add(strings);

			// The early return skips the lineup button and the close-date text for kind 9.
			return;
		}
				

		{
			// Every kind except 9, including kinds no branch above matched, gets a type 2 lineup
			// button at the top right. Its key is read back with getKey().
			GachaButtonObj buttonObj = null;

			buttonObj = new GachaButtonObj();
			buttonObj.load("Graphics/UI/anim/gacha.bytes");
			buttonObj.setTransXYZ(360.0f, 330.0f, 0.0f);
			buttonObj.changeSeq2(7, 0);
			buttonObj.setSize(128.0f, 80.0f);
			buttonObj.regist(id.ToString()+",LINEUP");
			buttonObj.setParentObj(m_baseObj);
			buttonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			buttonObj.setType(2);
			m_keyList.Add(buttonObj.getKey());
			m_buttonObj.Add(buttonObj);
		}

		{
			// The close date is shown only when it is less than 365 days (31,536,000 seconds)
			// away. Example: a close 30 days ahead is 2,592,000 seconds, so it is shown. A date
			// already past gives a negative difference and is shown too.
			long closeLimit = 86400 * 365;
			long closeDateSecond = m_groupuData.m_close_date;
			if(( closeDateSecond - UserInfo.getUnixUtcTimeNowCS() ) < closeLimit) {
				m_closeDateFontObj = new FontObj();
				m_closeDateFontObj.setTransXYZ(-416.0f, 146.0f, 0.0f);
				m_closeDateFontObj.setSize(20);
				m_closeDateFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				m_closeDateFontObj.setPlacement(FontObj.PLACE.LEFT);
				m_closeDateFontObj.text(UserInfo.convertUtcUnixToJstStrGacha(m_groupuData.m_close_date) + "  まで");
				m_closeDateFontObj.setParentObj(m_baseObj);
			}
		}
		
	}

	/**
	* セットアップで他GachaDBの影響受けているので、リストが変わったら最新データにしてる
	*/
	public void updataGacha() {
		// Rebuilds everything through resetup from the stored id and group data.
		resetup();
	}

	public void setupBanner(string path) {
		// If the banner file is absent, nothing is created and m_bannerObj keeps its previous
		// value.
		if(!FilePackerManager.checkExist(path)) {
			return;
		}

		m_bannerObj = new TexObj();
		m_bannerObj.load(path);
		m_bannerObj.setSize(894, 320);
		// Samples u from 0 to 894/1024 and v from 240/640 (0.375) to 1, and shows that region at
		// 894 by 320.
		m_bannerObj.setTextureUV( 0.0f, 240.0f/640.0f, 894.0f/1024.0f, 1.0f);
		m_bannerObj.setTransXYZ(0.0f, 72.0f, 0.0f);
		m_bannerObj.setCentering(true);
		m_bannerObj.setParentObj(this);
	}

	/// <summary>
	/// Keys are unregistered before the lists are cleared. Otherwise the old buttons would stay
	/// registered with nothing left to reach them.
	/// </summary>
	public void resetup() {
		resetButtonRegist();
		m_buttonObj.Clear();
		m_keyList.Clear();
		// m_bannerObj and m_closeDateFontObj are not cleared here. setup replaces them only when
		// it creates new ones.
		m_baseBanerObj = null;
		m_baseObj = null;
		m_userNameBaseObj = null;
		m_userNameFontObj = null;
		m_exFontObj = null;

		setup(m_id, m_groupuData);
	}

	public void resetButtonRegist() {
		if(m_buttonObj == null) {
			return;
		}

		for(int i=0;i<m_buttonObj.Count;i++) {
			m_buttonObj[i].registOut();
		}
	}

	/// <summary>
	/// Comparison for list sorting. It orders paid sphere entries first, then free sphere, then
	/// point, with higher m_charaCount first inside each group. Returning 1 places data1 after
	/// data2. Example order: paid 10, paid 1, free 10, free 1, point. Entries in none of these
	/// groups compare as 0.
	/// </summary>
	public int sortGachaData(GachaData data1, GachaData data2) {
		if(data1.m_sphere_free != 0) {
			if(data2.m_sphere_free != 0) {
				if(data1.m_charaCount < data2.m_charaCount) {
					return 1;
				}
				else if(data1.m_charaCount > data2.m_charaCount) {
					return -1;
				}
				else {
					return 0;
				}
			}
			else if(data2.m_sphere_pay != 0) {
				return 1;
			}
			else if(data2.m_point != 0) {
				return -1;
			}
		}
		else if(data1.m_sphere_pay != 0) {
			if(data2.m_sphere_pay != 0) {
				if(data1.m_charaCount < data2.m_charaCount) {
					return 1;
				}
				else if(data1.m_charaCount > data2.m_charaCount) {
					return -1;
				}
				else {
					return 0;
				}
			}
			else if(data2.m_sphere_free != 0) {
				return -1;
			}
			else if(data2.m_point != 0) {
				return -1;
			}
		}
		else if(data1.m_point != 0) {
			if(data2.m_point != 0) {
				if(data1.m_charaCount < data2.m_charaCount) {
					return 1;
				}
				else if(data1.m_charaCount > data2.m_charaCount) {
					return -1;
				}
				else {
					return 0;
				}
			}
			else if(data2.m_sphere_free != 0) {
				return 1;
			}
			else if(data2.m_sphere_pay != 0) {
				return 1;
			}
		}

		return 0;
	}

	
	/// <summary>
	/// Returns on the first pressed button. If that button is not type 0, null is returned without
	/// checking the others. A matching press plays sound effect 3.
	/// </summary>
	public GachaData checkButtonGacha() {
		for(int i=0;i<m_buttonObj.Count;i++) {
			if(m_buttonObj[i].press()) {
				if(m_buttonObj[i].getType() != 0) {
					return null;
				}

				StSound.playSe(3);
				return m_buttonObj[i].getGachaData();
			}
		}

		return null;
	}

	/// <summary>
	/// Same first-press scan, true only when that button is type 1.
	/// </summary>
	public bool checkButtonUser() {
		for(int i=0;i<m_buttonObj.Count;i++) {
			if(m_buttonObj[i].press()) {
				if(m_buttonObj[i].getType() != 1) {
					return false;
				}

				StSound.playSe(3);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same first-press scan. For a type 2 press it returns the whole group data so its lineup can
	/// be shown.
	/// </summary>
	public GachaGroupData checkButtonLineup() {
		for(int i=0;i<m_buttonObj.Count;i++) {
			if(m_buttonObj[i].press()) {
				if(m_buttonObj[i].getType() != 2) {
					return null;
				}

				StSound.playSe(3);
				return m_groupuData;
			}
		}

		return null;
	}
}
