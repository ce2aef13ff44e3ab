/*
 * Shows the player's gacha history. Entering the scene, `START` hands control to `COM_GACHAHIST`,
 * which requests the history with a `num` field of 100 and parses the reply into `m_historyList`.
 * Control then returns to `START`, which builds the list object and fades in before `SELECT` waits
 * for input. `BUY_SPHERE` leaves for the sphere purchase scene and later resumes whichever phase
 * was saved. Each phase keeps its own step counter, and the flow relies on each counter being
 * reset or left at its final step.
 */
using System.Collections.Generic;

public class GachaHistoryScene : GameSceneBase
{
	public enum PHASE
	{
		START = 0,
		SELECT,
		BUY_SPHERE,
		COM_GACHAHIST,
		MAX
	}

	private TaskManager m_taskMan;

	private PHASE m_phase;

	private int m_phaseStart;

	private int m_phaseSelect;

	/// <summary>
	/// Phase to resume after the sphere purchase scene returns; it is set by `shiftBuySphere`.
	/// </summary>
	private PHASE m_phaseReturnBuySpere;

	private int m_phaseBuySphere;

	private int m_phaseComGachaHist;

	/// <summary>
	/// Once set, `exec` calls `SceneManager.returnScene` after running tasks, on every frame.
	/// </summary>
	private bool m_returnSceneFlag;

	private string m_returnStr;

	private string[] m_returnStrSplit;

	private List<GachaHistoryData> m_historyList;

	private TopBarObj m_topBarObj;

	private GachaHistoryObj m_gachaHistoryObj;

	private StWWW m_stWWW;

	/// <summary>
	/// The resource group is selected before anything loads, so these textures belong to it and are
	/// released by `exit`. The history list object is not created here because its data arrives
	/// later from the network phase.
	/// </summary>
	public override void init()
	{
		ResourceBinder.setResourceGroup("GachaHistoryScene");
		m_taskMan = new TaskManager(6, 6);
		TexObj texObj = new TexObj();
		texObj.load(PATH_TEX.MENU_BG(2));
		texObj.setTransXYZ(0f, 0f, 50f);
		texObj.setCentering(true);
		m_taskMan.addTail(texObj, 0, 0);
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle(35);
		m_taskMan.addTail(m_topBarObj, 2, 2);
		UserParamWindowObj userParamWindowObj = new UserParamWindowObj();
		userParamWindowObj.setTransTopXYZ(128f, -42f, 0f);
		userParamWindowObj.setup(1);
		m_taskMan.addTail(userParamWindowObj, 2, 2);
		MenuSideController.create(null);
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
		case PHASE.COM_GACHAHIST:
			phaseComGachaHist();
			break;
		}
		// Tasks run after the phase step, so an object added during this frame's phase step
		// executes in the same frame.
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
		ResourceBinder.deleteResourceGroup("GachaHistoryScene");
		ResourceBinder.clearCache();
		MenuSideController.delete();
	}

	/// <summary>
	/// Re-selects this scene's resource group when the scene resumes, for example after the sphere
	/// purchase scene.
	/// </summary>
	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("GachaHistoryScene");
	}

	/// <summary>
	/// Needs `m_historyList`, which only `phaseComGachaHist` fills; `phaseStart` step 1 calls this
	/// after the fetch has finished.
	/// </summary>
	public void createObjt()
	{
		m_gachaHistoryObj = new GachaHistoryObj();
		m_gachaHistoryObj.setup(m_historyList);
		m_taskMan.addTail(m_gachaHistoryObj, 1, 1);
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
		// Step 0 moves to the fetch phase, which sets the phase back to `START` when done. Step 1
		// builds the list and fades in. Step 2 runs only after the fade ends and then enters
		// `SELECT`; the counter stays at 2.
		switch (m_phaseStart)
		{
		case 0:
			m_phase = PHASE.COM_GACHAHIST;
			m_phaseStart++;
			break;
		case 1:
			createObjt();
			SceneManager.fade(SceneManager.FADE.IN, SceneManager.FADE_TIME.NORMAL);
			m_phaseStart++;
			break;
		case 2:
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
			// The first key leads to step 10, which starts the fade out. Step 11 runs only once
			// that fade has ended and raises the return flag.
			if (ButtonManager.checkPressKey("戻る", true))
			{
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("スフィア購入", true))
			{
				shiftBuySphere();
			}
			break;
		case 10:
			SceneManager.fade(SceneManager.FADE.OUT, SceneManager.FADE_TIME.NORMAL);
			m_phaseSelect++;
			break;
		case 11:
			m_returnSceneFlag = true;
			break;
		}
	}

	public void phaseBuySphere()
	{
		// Step 0 switches scenes. Step 1 runs when this scene executes again after the purchase
		// scene, restores it and resumes the saved phase.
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

	public void phaseComGachaHist()
	{
		// Step 0 queues the request. Step 1 polls until the request is `COMPLETE` and then parses
		// the reply. Step 2 resets the counter and hands back to `START`.
		switch (m_phaseComGachaHist)
		{
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("num", "100");
			m_stWWW.setApiUrl("getGachaHist.php");
			StWWWManager.add(m_stWWW);
			m_phaseComGachaHist++;
			break;
		case 1:
		{
			if (m_stWWW.getState() != StWWW.STATE.COMPLETE)
			{
				break;
			}
			if (m_stWWW.m_jsonSts != 0)
			{
				m_phaseComGachaHist = 100;
				break;
			}
			GachaHistoryData gachaHistoryData = null;
			m_historyList = new List<GachaHistoryData>();
			JSONObject json = m_stWWW.m_json;
			JSONObject field = json.GetField("data");
			if (field != null)
			{
				for (int i = 0; i < field.Count; i++)
				{
					gachaHistoryData = new GachaHistoryData();
					gachaHistoryData.m_gId = (int)field[i].GetField("gid").n;
					// Entries that have `kind` use plain field names. Kind 1 reads `po_id`, kind 2
					// reads `ri_id`, and any other kind leaves `m_id` at its default. Entries
					// without `kind` are read from the `p_`-prefixed fields and are marked with
					// `m_pairFlag` = 1.
					if (field[i].GetField("kind") != null)
					{
						gachaHistoryData.m_kind = (int)field[i].GetField("kind").n;
						if (gachaHistoryData.m_kind == 1)
						{
							gachaHistoryData.m_id = (int)field[i].GetField("po_id").n;
						}
						else if (gachaHistoryData.m_kind == 2)
						{
							gachaHistoryData.m_id = (int)field[i].GetField("ri_id").n;
						}
						gachaHistoryData.m_date = (long)field[i].GetField("created").n;
					}
					else
					{
						gachaHistoryData.m_pairKind = (int)field[i].GetField("p_kind").n;
						gachaHistoryData.m_pairName = field[i].GetField("p").str;
						if (gachaHistoryData.m_pairKind == 1)
						{
							gachaHistoryData.m_pairId = (int)field[i].GetField("p_po_id").n;
						}
						else if (gachaHistoryData.m_pairKind == 2)
						{
							gachaHistoryData.m_pairId = (int)field[i].GetField("p_ri_id").n;
						}
						gachaHistoryData.m_date = (long)field[i].GetField("p_created").n;
						gachaHistoryData.m_pairFlag = 1;
					}
					// `from` is optional; when it is missing, `m_senderName` keeps its default.
					if (field[i].GetField("from") != null)
					{
						gachaHistoryData.m_senderName = field[i].GetField("from").str;
					}
					m_historyList.Add(gachaHistoryData);
				}
			}
			m_phaseComGachaHist++;
			break;
		}
		case 2:
			m_phaseComGachaHist = 0;
			m_phase = PHASE.START;
			break;
		}
	}
}
