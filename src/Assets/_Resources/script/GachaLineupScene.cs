/*
 * Shows the lineup and rates for the gacha group held in
 * `GachaLineupSceneManager.m_gachaGroupData`. `init` builds `m_gachaGetInfoList`, with one entry
 * per gacha to query. `COM_GACHAINFO` then sends one request per entry in turn: the first reply
 * fills the rarity tiers and ID lists, and each reply fills the rate for its entry's payment type.
 * `START` then builds the lineup object, fades in and wakes the side menu. `SELECT` handles going
 * back, buying spheres, two web view pages, and icon taps that open the detail scene.
 */
using System.Collections.Generic;

/// <summary>
/// One rarity tier: `m_rarity` is the response key from 1 to 6, `m_idList` holds that tier's IDs,
/// and each probability field is filled by the request with the matching payment type.
/// </summary>
public class GachaLineupRarity
{
	public int m_kind;

	public int m_rarity;

	public int m_prob_free;

	public int m_prob_pay;

	public int m_prob_point;

	public List<int> m_idList = new List<int>();
}
/// <summary>
/// One request to make. `m_payType` is 0 when the gacha has a paid sphere cost, 1 for a free sphere
/// cost, 2 for a point cost in kind 4 and 3 for a point cost in kind 3.
/// </summary>
public class GachaGetInfo
{
	public int m_kind;

	public int m_payType;

	public int m_gachaID;
}
public class GachaLineupScene : GameSceneBase
{
	public enum PHASE
	{
		START = 0,
		SELECT,
		BUY_SPHERE,
		COM_GACHAINFO,
		MAX
	}

	private TaskManager m_taskMan;

	private PHASE m_phase;

	private int m_phaseStart;

	private int m_phaseSelect;

	private PHASE m_phaseReturnBuySpere;

	private int m_phaseBuySphere;

	private int m_phaseComGachaInfo;

	private bool m_returnSceneFlag;

	private string m_returnStr;

	private string[] m_returnStrSplit;

	/// <summary>
	/// Position in `m_gachaGetInfoList` of the request being made; step 2 of `phaseComGachaInfo`
	/// advances it.
	/// </summary>
	private int m_infoIndex;

	private List<GachaGetInfo> m_gachaGetInfoList;

	private List<GachaLineupRarity> m_linupList;

	private List<int> m_highProbList;

	private List<int> m_limitedList;

	private TopBarObj m_topBarObj;

	private GachaLineupObj m_lineupObj;

	private WebviewWindowObj m_webWindowObj;

	private StWWW m_stWWW;

	public override void init()
	{
		ResourceBinder.setResourceGroup("GachaLineupScene");
		m_taskMan = new TaskManager(6, 6);
		TexObj texObj = new TexObj();
		texObj.load(PATH_TEX.MENU_BG(2));
		texObj.setTransXYZ(0f, 0f, 50f);
		texObj.setCentering(true);
		m_taskMan.addTail(texObj, 0, 0);
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle(36);
		m_taskMan.addTail(m_topBarObj, 2, 2);
		UserParamWindowObj userParamWindowObj = new UserParamWindowObj();
		userParamWindowObj.setTransTopXYZ(128f, -42f, 0f);
		userParamWindowObj.setup(1);
		m_taskMan.addTail(userParamWindowObj, 2, 2);
		MenuSideController.create(null);
		// The side menu stays asleep until `phaseStart` step 2, and is put to sleep again before
		// the fade out on leaving.
		MenuSideController.sleep(true);
		// Runs during `init` so the list already exists when `phaseComGachaInfo` step 0 indexes
		// it.
		createGetGachaInfo();
	}

	public override void exec()
	{
		GameMain.ortho();
		switch (m_phase)
		{
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.BUY_SPHERE:
			phaseBuySphere();
			break;
		case PHASE.COM_GACHAINFO:
			phaseComGachaInfo();
			break;
		}
		m_taskMan.execTask();
		if (m_returnSceneFlag)
		{
			SceneManager.returnScene();
		}
	}

	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
		ResourceBinder.deleteResourceGroup("GachaLineupScene");
		ResourceBinder.clearCache();
		MenuSideController.delete();
	}

	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("GachaLineupScene");
	}

	public void createGetGachaInfo()
	{
		GachaGroupData gachaGroupData = GachaLineupSceneManager.m_gachaGroupData;
		m_gachaGetInfoList = new List<GachaGetInfo>();
		GachaGetInfo gachaGetInfo = null;
		// For kinds 1 and 2, only entries with `m_charaCount` == 1 qualify, and a paid cost wins
		// over a free one. An entry with both costs above 0 adds only `payType` 0. An entry with a
		// paid cost but `m_charaCount` 2 adds nothing, even if it also has a free cost.
		if (gachaGroupData.m_kind == 1 || gachaGroupData.m_kind == 2)
		{
			for (int i = 0; i < gachaGroupData.m_gachaDataList.Count; i++)
			{
				if (gachaGroupData.m_gachaDataList[i].m_sphere_pay > 0)
				{
					if (gachaGroupData.m_gachaDataList[i].m_charaCount == 1)
					{
						gachaGetInfo = new GachaGetInfo();
						gachaGetInfo.m_kind = gachaGroupData.m_kind;
						gachaGetInfo.m_payType = 0;
						gachaGetInfo.m_gachaID = gachaGroupData.m_gachaDataList[i].m_id;
						m_gachaGetInfoList.Add(gachaGetInfo);
					}
				}
				else if (gachaGroupData.m_gachaDataList[i].m_sphere_free > 0 && gachaGroupData.m_gachaDataList[i].m_charaCount == 1)
				{
					gachaGetInfo = new GachaGetInfo();
					gachaGetInfo.m_kind = gachaGroupData.m_kind;
					gachaGetInfo.m_payType = 1;
					gachaGetInfo.m_gachaID = gachaGroupData.m_gachaDataList[i].m_id;
					m_gachaGetInfoList.Add(gachaGetInfo);
				}
			}
		}
		else if (gachaGroupData.m_kind == 3)
		{
			// For kind 3, `m_charaCount` is not checked: paid entries give `payType` 0, otherwise
			// entries with points give 3.
			for (int j = 0; j < gachaGroupData.m_gachaDataList.Count; j++)
			{
				if (gachaGroupData.m_gachaDataList[j].m_sphere_pay > 0)
				{
					gachaGetInfo = new GachaGetInfo();
					gachaGetInfo.m_kind = gachaGroupData.m_kind;
					gachaGetInfo.m_payType = 0;
					gachaGetInfo.m_gachaID = gachaGroupData.m_gachaDataList[j].m_id;
					m_gachaGetInfoList.Add(gachaGetInfo);
				}
				else if (gachaGroupData.m_gachaDataList[j].m_point > 0)
				{
					gachaGetInfo = new GachaGetInfo();
					gachaGetInfo.m_kind = gachaGroupData.m_kind;
					gachaGetInfo.m_payType = 3;
					gachaGetInfo.m_gachaID = gachaGroupData.m_gachaDataList[j].m_id;
					m_gachaGetInfoList.Add(gachaGetInfo);
				}
			}
		}
		else
		{
			// Kinds other than 1 to 4 leave the list empty.
			if (gachaGroupData.m_kind != 4)
			{
				return;
			}
			for (int k = 0; k < gachaGroupData.m_gachaDataList.Count; k++)
			{
				if (gachaGroupData.m_gachaDataList[k].m_point > 0)
				{
					gachaGetInfo = new GachaGetInfo();
					gachaGetInfo.m_kind = gachaGroupData.m_kind;
					gachaGetInfo.m_payType = 2;
					gachaGetInfo.m_gachaID = gachaGroupData.m_gachaDataList[k].m_id;
					m_gachaGetInfoList.Add(gachaGetInfo);
				}
			}
		}
	}

	public void createObjt()
	{
		m_lineupObj = new GachaLineupObj();
		// The three lists come from the first successful `getGachaInfo` reply.
		m_lineupObj.setup(m_linupList, m_highProbList, m_limitedList);
		m_taskMan.addTail(m_lineupObj, 1, 1);
	}

	public void shiftBuySphere()
	{
		m_phaseReturnBuySpere = m_phase;
		m_phase = PHASE.BUY_SPHERE;
	}

	public void phaseStart()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		switch (m_phaseStart)
		{
		case 0:
			m_phase = PHASE.COM_GACHAINFO;
			m_phaseStart++;
			break;
		case 1:
			createObjt();
			SceneManager.fade(SceneManager.FADE.IN, SceneManager.FADE_TIME.NORMAL);
			m_phaseStart++;
			break;
		case 2:
			MenuSideController.sleep(false);
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		switch (m_phaseSelect)
		{
		case 0:
			if (ButtonManager.checkPressKey("戻る", true))
			{
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("スフィア購入", true))
			{
				shiftBuySphere();
			}
			else if (ButtonManager.checkPressKey("特定商取引", true))
			{
				m_phaseSelect = 300;
			}
			else if (ButtonManager.checkPressKey("資金決済法", true))
			{
				m_phaseSelect = 400;
			}
			else if (m_lineupObj.checkTouchIcon())
			{
				m_phaseSelect = 100;
			}
			break;
		case 10:
			MenuSideController.sleep(true);
			SceneManager.fade(SceneManager.FADE.OUT, SceneManager.FADE_TIME.NORMAL);
			m_phaseSelect++;
			break;
		case 11:
			m_returnSceneFlag = true;
			break;
		case 100:
		{
			int touchIconID = m_lineupObj.getTouchIconID();
			// The leading digits of the icon ID select the lookup; for example, 20000123 /
			// 10000000 = 2 goes to `getDummyRider`, while 4, 5 and 6 all use `getDummyItemSp`.
			int num = touchIconID / 10000000;
			DetailSceneManager.setNoUseFlagTemplate(4);
			// These detail settings are made before `changeDetailScene` so the detail scene starts
			// with them.
			DetailSceneManager.m_exitRestoreFlag = true;
			switch (num)
			{
			case 1:
				DetailSceneManager.changeDetailScene(DatabaseManager.getDummyPorter(touchIconID));
				break;
			case 2:
				DetailSceneManager.changeDetailScene(DatabaseManager.getDummyRider(touchIconID));
				break;
			case 3:
				DetailSceneManager.changeDetailScene(DatabaseManager.getDummyItem(touchIconID));
				break;
			case 4:
			case 5:
			case 6:
				DetailSceneManager.changeDetailScene(DatabaseManager.getDummyItemSp(touchIconID));
				break;
			// An unknown category returns to step 0 without changing scene and without reaching
			// step 101.
			default:
				m_phaseSelect = 0;
				return;
			}
			m_phaseSelect++;
			break;
		}
		// Runs when this scene executes again after the detail scene, and goes back to waiting for
		// input.
		case 101:
			m_phaseSelect = 0;
			break;
		// Steps 300–302 and 400–402 follow the same web view flow for different pages. They open
		// the window and add it as a task, then wait for the close key, Escape or a `CLOSE`
		// message. After that they wait for the close to finish before killing the window.
		case 300:
			m_webWindowObj = new WebviewWindowObj();
			m_webWindowObj.open("http://www.games.example/testoshirasetest/ibostl/", 0);
			m_taskMan.addTail(m_webWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 301:
			if (ButtonManager.checkPressKey("閉じる", true) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE"))
			{
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 302:
			if (m_webWindowObj.checkCloseEnd())
			{
				// Killing the window and clearing the reference lets the next request open a fresh
				// one.
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		case 400:
			m_webWindowObj = new WebviewWindowObj();
			m_webWindowObj.open("http://www.games.example/testoshirasetest/nbotfsm/", 0);
			m_taskMan.addTail(m_webWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 401:
			if (ButtonManager.checkPressKey("閉じる", true) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE"))
			{
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 402:
			if (m_webWindowObj.checkCloseEnd())
			{
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		}
	}

	public void phaseBuySphere()
	{
		switch (m_phaseBuySphere)
		{
		case 0:
			BuySphereSceneManager.changeScene();
			m_phaseBuySphere++;
			break;
		case 1:
			BuySphereSceneManager.restoreScene();
			m_phaseBuySphere = 0;
			m_phase = m_phaseReturnBuySpere;
			break;
		}
	}

	public void phaseComGachaInfo()
	{
		switch (m_phaseComGachaInfo)
		{
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("gid", m_gachaGetInfoList[m_infoIndex].m_gachaID.ToString());
			m_stWWW.setApiUrl("getGachaInfo.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGachaInfo++;
			break;
		case 1:
		{
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE)
			{
				break;
			}
			if (m_stWWW.m_jsonSts != 0)
			{
				m_phaseComGachaInfo = 100;
				break;
			}
			JSONObject json = m_stWWW.m_json;
			JSONObject field = json.GetField("chr");
			JSONObject field2 = json.GetField("rate");
			JSONObject field3 = json.GetField("inc");
			JSONObject field4 = json.GetField("lim");
			JSONObject field5 = null;
			// The tiers and the two ID lists are built only from the first successful reply. Later
			// replies for the other entries only add their rates to the existing tiers.
			if (m_linupList == null)
			{
				m_linupList = new List<GachaLineupRarity>();
				GachaLineupRarity gachaLineupRarity = null;
				// Rarity keys "1" to "6" are looked up in `chr`. Missing keys are skipped, so the
				// list holds the present tiers in ascending rarity.
				for (int i = 1; i < 7; i++)
				{
					field5 = field.GetField(i.ToString());
					if (field5 != null)
					{
						gachaLineupRarity = new GachaLineupRarity();
						gachaLineupRarity.m_rarity = i;
						gachaLineupRarity.m_kind = m_gachaGetInfoList[m_infoIndex].m_kind;
						gachaLineupRarity.m_idList = new List<int>();
						for (int j = 0; j < field5.Count; j++)
						{
							gachaLineupRarity.m_idList.Add((int)field5[j].n);
						}
						m_linupList.Add(gachaLineupRarity);
					}
				}
				m_highProbList = new List<int>();
				m_limitedList = new List<int>();
				// `inc` and `lim` are optional. When they are absent, the lists stay empty rather
				// than null, so `createObjt` receives three non-null lists.
				if (field3 != null)
				{
					for (int k = 0; k < field3.Count; k++)
					{
						m_highProbList.Add((int)field3[k].n);
					}
				}
				if (field4 != null)
				{
					for (int l = 0; l < field4.Count; l++)
					{
						m_limitedList.Add((int)field4[l].n);
					}
				}
			}
			// Each tier's rate is read from `rate` under its rarity key and stored in the field
			// for this entry's payment type. Types 2 and 3 both write `m_prob_point`.
			if (m_gachaGetInfoList[m_infoIndex].m_payType == 0)
			{
				for (int m = 0; m < m_linupList.Count; m++)
				{
					m_linupList[m].m_prob_pay = (int)field2.GetField(m_linupList[m].m_rarity.ToString()).n;
				}
			}
			else if (m_gachaGetInfoList[m_infoIndex].m_payType == 1)
			{
				for (int n = 0; n < m_linupList.Count; n++)
				{
					m_linupList[n].m_prob_free = (int)field2.GetField(m_linupList[n].m_rarity.ToString()).n;
				}
			}
			else if (m_gachaGetInfoList[m_infoIndex].m_payType == 2)
			{
				for (int num = 0; num < m_linupList.Count; num++)
				{
					m_linupList[num].m_prob_point = (int)field2.GetField(m_linupList[num].m_rarity.ToString()).n;
				}
			}
			else if (m_gachaGetInfoList[m_infoIndex].m_payType == 3)
			{
				for (int num2 = 0; num2 < m_linupList.Count; num2++)
				{
					m_linupList[num2].m_prob_point = (int)field2.GetField(m_linupList[num2].m_rarity.ToString()).n;
				}
			}
			m_phaseComGachaInfo++;
			break;
		}
		// After each reply the index advances. With two entries, for example, the second pass
		// reaches index 2 and hands control to `START`; before that, the counter returns to step 0
		// to send the next request.
		case 2:
			m_infoIndex++;
			if (m_gachaGetInfoList.Count <= m_infoIndex)
			{
				m_phaseComGachaInfo = 0;
				m_phase = PHASE.START;
			}
			else
			{
				m_phaseComGachaInfo = 0;
			}
			break;
		}
	}
}
