/*
 * Scene for selling porters, riders, items or special items. init builds the display tasks and
 * moves the sell targets from DetailSceneManager into SellSceneManager. Each exec runs one step of
 * a phase machine and then updates the tasks. START fades in and seeds the sell list from a single
 * target, or opens the list picker. SELECT handles back and confirm. The confirm path runs one of
 * four COM_SELL phases, picked by the kind of the first list entry: it posts the sale, updates
 * money and the box, shows the result and returns to SELECT.
 */
using UnityEngine;

public class SellScene : GameSceneBase {
	
	
	
	/// <summary>
	/// Owns every display object of the scene; exec and draw drive it each frame.
	/// </summary>
	private TaskManager m_taskMan;
	
	/// <summary>
	/// Top-level phase; the three ints below are step indices inside their phase, and any step with
	/// no case does nothing.
	/// </summary>
	private PHASE	m_phase;
	private int		m_phaseStart;
	private int		m_phaseSelect;
	private int		m_phaseComSell;
	
	private int m_sellType;
	/// <summary>
	/// Summary text built when the server answers and shown in the result window.
	/// </summary>
	private string m_sellStr;
	private TopBarObj m_topBarObj;
	/// <summary>
	/// Created as a dummy in init and switched to confirm mode by createList.
	/// </summary>
	private BottomBarSellSelectObj m_bottomBarObj;
	/// <summary>
	/// Stays null until the first createList, so steps that call into it must come after one.
	/// </summary>
	private SellListObj m_sellObj;
	
	/// <summary>
	/// The pending request, polled each frame until COMPLETE; its m_error is shown on failure.
	/// </summary>
	private StWWW m_stWWW;
	
	
	
	
	/// <summary>
	/// The order matches the cases in exec; MAX has no case there.
	/// </summary>
	public enum PHASE : int {
		START = 0,
		SELECT,
		COM_SELL_P,
		COM_SELL_R,
		COM_SELL_IN,
		COM_SELL_IS,
		
		MAX,
	}
	
	
	
	public SellScene() {
		
	}
	
	
	
	/// <summary>
	/// All phase ints and m_phase start at 0 (START), so the first exec begins at phaseStart step
	/// 0.
	/// </summary>
	public override void init() {
		StSound.playBgm(2, true);

		SceneManager.setFade( 0, 0, 0, 0 );
		
		ButtonManager.init();
		ScrollManager.init();
		
		m_taskMan = new TaskManager(6, 6);
		
		TexObj to = new TexObj();
		to.load(PATH_TEX.MENU_BG(2));
		to.setTransXYZ(0, 0, 50);
		to.setCentering(true);
		m_taskMan.addTail(to, 0, 0);
		
		TopBarObj tbo = new TopBarObj();
		tbo.setup();
		tbo.pageTitle(0);
		m_taskMan.addTail(tbo, 2, 2);
		m_topBarObj = tbo;
		
		m_bottomBarObj = new BottomBarSellSelectObj();
		m_bottomBarObj.setupDummy();
		m_taskMan.addTail(m_bottomBarObj, 2, 2);

		MenuSideController.create(null);
		MenuSideDummyObj msObj = null;
		msObj = new MenuSideDummyObj();
		msObj.setup();
		m_taskMan.addTail(msObj, 2, 2);
		
		ListSceneManager.resetNoSelectBoxIDList();
		// Hand-off: the targets are copied and the DetailSceneManager fields cleared, so a later
		// SellScene does not pick up the same target again.
		SellSceneManager.m_targetPorter = DetailSceneManager.m_sellTargetPorter;
		SellSceneManager.m_targetRider = DetailSceneManager.m_sellTargetRider;
		SellSceneManager.m_targetItem = DetailSceneManager.m_sellTargetItem;
		SellSceneManager.m_targetItemSp = DetailSceneManager.m_sellTargetItemSp;
		DetailSceneManager.m_sellTargetPorter = null;
		DetailSceneManager.m_sellTargetRider = null;
		DetailSceneManager.m_sellTargetItem = null;
		DetailSceneManager.m_sellTargetItemSp = null;
	}
	
	/// <summary>
	/// The phase step runs before execTask, so objects added or changed by it are updated in the
	/// same frame.
	/// </summary>
	public override void exec() {
		GameMain.ortho();
		
		switch(m_phase) {
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.COM_SELL_P:
			phaseComSellP();
			break;
		case PHASE.COM_SELL_R:
			phaseComSellR();
			break;
		case PHASE.COM_SELL_IN:
			phaseComSellIN();
			break;
		case PHASE.COM_SELL_IS:
			phaseComSellIS();
			break;
		}
		
		
		m_taskMan.execTask();
	}
	
	public override void draw() {
		m_taskMan.drawTask();
		// Tasks flagged for removal are dropped only after drawing, so they still appear this
		// frame.
		m_taskMan.removeKillFlagTask();
	}
	
	/// <summary>
	/// m_taskMan becomes null, so exec and draw must not run after exit.
	/// </summary>
	public override void exit() {
		m_taskMan = null;
		ListSceneManager.m_sellCategory = 0;
		SellSceneManager.reset();
		ResourceBinder.clearAll();
		MenuSideController.delete();
	}
	
	
	
	/// <summary>
	/// The list object is made once and reused. Every call refills it, puts the bottom bar in
	/// confirm mode and sets page title 24. The null check on the bottom bar covers a list created
	/// without init's bar.
	/// </summary>
	public void createList() {
		if (m_sellObj == null) {
			m_sellObj = new SellListObj();
			m_taskMan.addTail(m_sellObj, 1, 1);
			if (m_bottomBarObj == null) {
				m_bottomBarObj = new BottomBarSellSelectObj();
				m_taskMan.addTail(m_bottomBarObj, 2, 2);
			}
		}
		
		m_sellObj.setupSellList();
		m_bottomBarObj.setupConfirm();
		m_topBarObj.pageTitle(24);
	}
	
	/// <summary>
	/// In the tutorial the input state is left untouched.
	/// </summary>
	public void buttonScrollSleep(bool flag) {
		if (TutorialManager.checkExecMain()) {
			return;
		}

		ButtonManager.sleepAll(flag);
		ScrollManager.sleepAll(flag);
	}

	/// <summary>
	/// Every step waits for the running fade to end. Step 0 starts type 1, a fade from black, over
	/// 10 frames.
	/// </summary>
	public void phaseStart() {
		if( !SceneManager.checkFadeEnd() )	return;
		
		switch(m_phaseStart) {
		case 0:
			SceneManager.fade(1, 10);
			++m_phaseStart;
			break;
		case 1:
			// Only the first non-null target is added, in the order porter, rider, item, special
			// item, and category becomes 0, 1, 2 or 3. With no target the player picks from the
			// list screen (select step 10).
			ListSceneManager.resetSellList();
			if (SellSceneManager.m_targetPorter != null) {
				ListSceneManager.addSellList(SellSceneManager.m_targetPorter);
				ListSceneManager.m_sellCategory = 0;
				m_phaseStart = 10;
			} else
			if (SellSceneManager.m_targetRider != null) {
				ListSceneManager.addSellList(SellSceneManager.m_targetRider);
				ListSceneManager.m_sellCategory = 1;
				m_phaseStart = 10;
			} else
			if (SellSceneManager.m_targetItem != null) {
				ListSceneManager.m_sellCategory = 2;
				ListSceneManager.addSellList(SellSceneManager.m_targetItem);
				m_phaseStart = 10;
			} else
			if (SellSceneManager.m_targetItemSp != null) {
				ListSceneManager.m_sellCategory = 3;
				ListSceneManager.addSellList(SellSceneManager.m_targetItemSp);
				m_phaseStart = 10;
			} else {
				m_phaseSelect = 10;
				m_phase = PHASE.SELECT;
			}
			break;
		case 2:
			break;
		case 10:
			// Select step 12 waits for the list fade-in and then wakes input.
			createList();
			m_sellObj.fadeIn();
			m_phaseSelect = 12;
			m_phase = PHASE.SELECT;
			break;
		}
	}
	
	/// <summary>
	/// Like phaseStart, every step waits for any fade to end first.
	/// </summary>
	public void phaseSelect() {
		if( !SceneManager.checkFadeEnd() )	return;
		
		switch(m_phaseSelect) {
		case 0:
			// Input sleeps right after a press, so one tap cannot trigger a second action on the
			// next frame. Confirm needs a non-empty list, which makes the m_sellList[0] read in
			// step 24 valid.
			if (ButtonManager.checkPressKey("戻る", true)) {
				++m_phaseSelect;
				buttonScrollSleep(true);
			} else if (ButtonManager.checkPressKey("決定", true) && ListSceneManager.m_sellList.Count > 0) {
				m_phaseSelect = 20;
				buttonScrollSleep(true);
			}
			break;
		case 1:
			// Steps 1 and 2 fade the list out, reset the bar, and then reopen the picker at step
			// 10.
			m_sellObj.fadeOut();
			++m_phaseSelect;
			break;
		case 2:
			if (!m_sellObj.isFadeMoveActive()) {
				m_bottomBarObj.resetConfirm();
				m_phaseSelect = 10;
			}
			break;
		case 10:
			ListSceneManager.m_listType = ListSceneManager.TYPE.SELL;
			ListSceneManager.changeListScene();
			++m_phaseSelect;
			break;
		case 11:
			// Step 11 runs on the next exec of this scene after changeListScene. BACK leads to
			// step 15, a fade to black (type 2, 8 frames), and then PRMenuScene. Any other return
			// rebuilds the list and fades it in.
			ListSceneManager.restoreScene();
			buttonScrollSleep(true);
			if (ListSceneManager.m_returnType == ListSceneManager.RETURN_TYPE.BACK) {
				m_phaseSelect = 15;
			} else {
				createList();
				m_sellObj.fadeIn();
				++m_phaseSelect;
			}
			break;
		case 12:
			if (!m_sellObj.isFadeMoveActive()) {
				m_phaseSelect = 0;
				buttonScrollSleep(false);
			}
			break;
		case 15:
			SceneManager.fade(2, 8);
			++m_phaseSelect;
			break;
		case 16:
			// The step is not advanced, so changeScene is repeated on each exec this scene still
			// gets.
			SceneManager.changeScene(new PRMenuScene());
			break;
		case 20:
			// Yes/no window: steps 21–23 wait for it to open, read the answer and wait for the
			// close.
			CommonWindowController.open(CommonWindowObj.TYPE.YN, "売却してもよろしいですか？\n※売却したものは元に戻りません。", null);
			++m_phaseSelect;
			break;
		case 21:
			if (CommonWindowController.checkOpen()) {
				++m_phaseSelect;
			}
			break;
		case 22:
			if (ButtonManager.checkPressKey("基本決定", true)) {
				CommonWindowController.close();
				++m_phaseSelect;
			} else if (ButtonManager.checkPressKey("基本キャンセル", true)) {
				CommonWindowController.close();
				m_phaseSelect = 0;
				buttonScrollSleep(false);
			}
			break;
		case 23:
			if (CommonWindowController.checkClose()) {
				++m_phaseSelect;
			}
			break;
		case 24:
			// The request phase is chosen from the first entry only, on the basis that the list
			// holds one category. When porter, rider and item are all null, the special-item path
			// is taken.
			if (ListSceneManager.m_sellList[0].m_porter != null) {
				m_phase = PHASE.COM_SELL_P;
				
			} else if (ListSceneManager.m_sellList[0].m_rider != null) {
				m_phase = PHASE.COM_SELL_R;
				
			} else if (ListSceneManager.m_sellList[0].m_item != null) {
				m_phase = PHASE.COM_SELL_IN;
				
			} else {
				m_phase = PHASE.COM_SELL_IS;
				
			}
			break;	
		}
	}
	
	public void phaseComSellP() {


		switch(m_phaseComSell) {
		case 0:
			// Box IDs are joined with commas, e.g. IDs 12, 7 and 30 give "12,7,30"; k is 1 here
			// and 2 for riders on the same endpoint.
			string bids = string.Empty;
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				if (i == 0) {
					bids = ListSceneManager.m_sellList[i].m_porter.m_boxID.ToString();
				} else {
					bids = bids + "," + ListSceneManager.m_sellList[i].m_porter.m_boxID.ToString();
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "1");
			m_stWWW.addField("bids", bids);
			m_stWWW.setApiUrl("chrSell.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSell;
			break;
		case 1:
			// Waits until the request completes. Status 0 is success: money is taken from "money",
			// and the summary shows the entry count, "addmoney" and the new total. Any other
			// status goes to the error steps at 100.
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject json = m_stWWW.m_json;
				int jsonSts = m_stWWW.m_jsonSts;
				if (jsonSts == 0) {
					UserInfo.MONEY = (int)json.GetField("money").n;
					m_sellStr =		"\n";
					m_sellStr = m_sellStr + "売却数 : "+ListSceneManager.m_sellList.Count.ToString()+"\n";
					m_sellStr = m_sellStr + "売却価格 : "+((int)json.GetField("addmoney").n).ToString()+"\n";
					m_sellStr = m_sellStr + "所持ゴールド : "+((int)json.GetField("money").n).ToString()+"\n";
					++m_phaseComSell;
				} else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 2:
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				// Local boxes are changed only after the server confirmed the sale.
				BoxManager.removePorter(ListSceneManager.m_sellList[i].m_porter);
			}
			++m_phaseComSell;
			break;
		case 3:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_sellStr, "売却しました。");
			++m_phaseComSell;
			break;
		case 4:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 5:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 6:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 7:
			// Resets the sub-step for the next sale. Select step 1 fades the list out and reopens
			// the picker, and input stays asleep until select step 12 wakes it.
			m_phaseComSell = 0;
			ListSceneManager.resetSellList();
			m_phaseSelect = 1;
			m_phase = PHASE.SELECT;
			break;
		
		case 100:
			// Error path: shows the server message and waits for OK. Step 104 returns to select
			// step 0 with the list kept and input awake.
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			++m_phaseComSell;
			break;
		case 101:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 104:
			m_phaseComSell = 0;
			m_phaseSelect = 0;
			m_phase = PHASE.SELECT;
			buttonScrollSleep(false);
			break;
		}
	}
	
	/// <summary>
	/// Same flow as phaseComSellP, but for riders: k is 2 and removeRider updates the box.
	/// </summary>
	public void phaseComSellR() {

		
		switch(m_phaseComSell) {
		case 0:
			string bids = string.Empty;
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				if (i == 0) {
					bids = ListSceneManager.m_sellList[i].m_rider.m_boxID.ToString();
				} else {
					bids = bids + "," + ListSceneManager.m_sellList[i].m_rider.m_boxID.ToString();
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("k", "2");
			m_stWWW.addField("bids", bids);
			m_stWWW.setApiUrl("chrSell.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSell;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject json = m_stWWW.m_json;
				int jsonSts = m_stWWW.m_jsonSts;
				if (jsonSts == 0) {
					UserInfo.MONEY= (int)json.GetField("money").n;
					m_sellStr =		"\n";
					m_sellStr = m_sellStr + "売却数 : "+ListSceneManager.m_sellList.Count.ToString()+"\n";
					m_sellStr = m_sellStr + "売却価格 : "+((int)json.GetField("addmoney").n).ToString()+"\n";
					m_sellStr = m_sellStr + "所持ゴールド : "+((int)json.GetField("money").n).ToString()+"\n";
					++m_phaseComSell;
				} else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 2:
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				// Runs only after a status-0 reply, like the porter path.
				BoxManager.removeRider(ListSceneManager.m_sellList[i].m_rider);
			}
			++m_phaseComSell;
			break;
		case 3:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_sellStr, "売却しました。");
			++m_phaseComSell;
			break;
		
		case 4:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 5:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 6:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 7:
			m_phaseComSell = 0;
			ListSceneManager.resetSellList();
			m_phaseSelect = 1;
			m_phase = PHASE.SELECT;
			break;
		
		case 100:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			++m_phaseComSell;
			break;
		case 101:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 104:
			m_phaseComSell = 0;
			m_phaseSelect = 0;
			m_phase = PHASE.SELECT;
			buttonScrollSleep(false);
			break;
		}
	}

	/// <summary>
	/// Same flow as the porter phase, but on itemSell.php with the field ibids and no k.
	/// </summary>
	public void phaseComSellIN() {

		switch(m_phaseComSell) {
		case 0:
			string bids = string.Empty;
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				if (i == 0) {
					bids = ListSceneManager.m_sellList[i].m_item.m_boxID.ToString();
				} else {
					bids = bids + "," + ListSceneManager.m_sellList[i].m_item.m_boxID.ToString();
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("ibids", bids);
			m_stWWW.setApiUrl("itemSell.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSell;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject json = m_stWWW.m_json;
				int jsonSts = m_stWWW.m_jsonSts;
				if (jsonSts == 0) {
					UserInfo.MONEY = (int)json.GetField("money").n;
					m_sellStr =		"\n";
					m_sellStr = m_sellStr + "売却数 : "+ListSceneManager.m_sellList.Count.ToString()+"\n";
					m_sellStr = m_sellStr + "売却価格 : "+((int)json.GetField("addmoney").n).ToString()+"\n";
					m_sellStr = m_sellStr + "所持ゴールド : "+((int)json.GetField("money").n).ToString()+"\n";
					++m_phaseComSell;
				} else {
					m_phaseComSell = 100;
				}
			}
			break;
		case 2:
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				// Each sold item is removed from the local box after the server confirmed.
				BoxManager.removeItem(ListSceneManager.m_sellList[i].m_item);
			}
			++m_phaseComSell;
			break;
		case 3:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_sellStr, "売却しました。");
			++m_phaseComSell;
			break;
		case 4:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 5:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 6:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 7:
			m_phaseComSell = 0;
			ListSceneManager.resetSellList();
			m_phaseSelect = 1;
			m_phase = PHASE.SELECT;
			break;

		case 100:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			++m_phaseComSell;
			break;
		case 101:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 104:
			m_phaseComSell = 0;
			m_phaseSelect = 0;
			m_phase = PHASE.SELECT;
			buttonScrollSleep(false);
			break;
		}
	}



	/// <summary>
	/// Same flow again for special items, on itemsSell.php with the field itids.
	/// </summary>
	public void phaseComSellIS() {

		switch(m_phaseComSell) {
		case 0:
			string itids = string.Empty;
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				if (i == 0) {
					// Each entry adds an id and a count pair, flattened: entries (5,3) and (9,1)
					// give "5,3,9,1".
					itids = ListSceneManager.m_sellList[i].m_itemSp.m_id.ToString();
					itids = itids + "," + ListSceneManager.m_sellList[i].m_itemSp.m_num.ToString();
				} else {
					itids = itids + "," + ListSceneManager.m_sellList[i].m_itemSp.m_id.ToString();
					itids = itids + "," + ListSceneManager.m_sellList[i].m_itemSp.m_num.ToString();
				}
			}
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("itids", itids);
			m_stWWW.setApiUrl("itemsSell.php");
			StWWWManager.add(m_stWWW);
			++m_phaseComSell;
			break;
		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject json = m_stWWW.m_json;
				int jsonSts = m_stWWW.m_jsonSts;
				if (jsonSts == 0) {
					UserInfo.MONEY = (int)json.GetField("money").n;
					// The sold count is the sum of the quantities, not the number of entries: for
					// the example above, 3 + 1 = 4.
					int sellNum = 0;
					for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
						sellNum = sellNum + ListSceneManager.m_sellList[i].m_itemSp.m_num;
					}
					m_sellStr =		"\n";
					m_sellStr = m_sellStr + "売却数 : "+sellNum.ToString()+"\n";
					m_sellStr = m_sellStr + "売却価格 : "+((int)json.GetField("addmoney").n).ToString()+"\n";
					m_sellStr = m_sellStr + "所持ゴールド : "+((int)json.GetField("money").n).ToString()+"\n";
					++m_phaseComSell;
				} else {
					m_phaseComSell = 100;
				}
			}
			break;

		case 2:
			for (int i=0; i<ListSceneManager.m_sellList.Count; i++) {
				// Removal is by id and quantity, matching the pairs that were sent.
				BoxManager.removeItemSp(ListSceneManager.m_sellList[i].m_itemSp.m_id, ListSceneManager.m_sellList[i].m_itemSp.m_num);
			}
			++m_phaseComSell;
			break;
		case 3:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_sellStr, "売却しました。");
			++m_phaseComSell;
			break;
		case 4:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 5:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 6:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 7:
			m_phaseComSell = 0;
			ListSceneManager.resetSellList();
			m_phaseSelect = 1;
			m_phase = PHASE.SELECT;
			break;

		case 100:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			++m_phaseComSell;
			break;
		case 101:
			if (CommonWindowController.checkOpen()) {
				++m_phaseComSell;
			};
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true)) {
				CommonWindowController.close();
				++m_phaseComSell;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose()) {
				++m_phaseComSell;
			}
			break;
		case 104:
			// Back to select step 0 with the list intact, so the player can retry or change it.
			m_phaseComSell = 0;
			m_phaseSelect = 0;
			m_phase = PHASE.SELECT;
			buttonScrollSleep( false );
			break;
		}
	}
}
