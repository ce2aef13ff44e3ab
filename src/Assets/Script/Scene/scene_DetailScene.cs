/*
 * Shows the detail screen for one porter, rider, item or special item, chosen from the static
 * fields of DetailSceneManager. init picks the background, top-bar counter and DetailObj contents
 * from m_detailType. exec then hides the hints, runs one phase of a state machine and executes the
 * tasks. Each phase has its own step counter, and most hand control back to SELECT, or to LEVEL_UP
 * after the forced level-up request. Lock and forced level-up go through StWWW requests polled
 * each frame. Going back sets m_returnSceneFlag, which makes exec call returnScene and
 * restoreScene.
 */
using UnityEngine;

public class DetailScene : GameSceneBase
{
	// 使用不可フラグの番号 (DETAIL_NO_USE の別名を含む)
	public class NO_USE : DETAIL_NO_USE
	{
		/// <summary>
		/// Several names here alias inherited DETAIL_NO_USE constants, so LVUP and BUTTON_LVUP
		/// share one value.
		/// </summary>
		public const int DOUKANYOU = EXP;
		public const int SELL = SALE;
		public const int POWERUP = POWER_UP;
		public const int EVOLUTION = EVOL;
		public const int ITEM = ITEM_SLOT;
		public const int LVUP = LEVEL_UP;
		public const int BUTTON_LVUP = LEVEL_UP;
		public const int KIRO = 7;
		public const int CHANGE_TEAM = 8;
		public const int STR_EVOLUTION = 9;
	}

	// 使用不可フラグのテンプレート (DetailSceneManager.setNoUseFlagTemplate)
	public class NO_USE_TEMPLATE
	{
		/// <summary>
		/// The aliases below map caller names onto these values; for example COLOSSEUM, NO_LOCK and
		/// ORG_TIPS all equal 5.
		/// </summary>
		public const int GUEST = 0;
		public const int MY_P = 1;
		public const int MY_R = 2;
		public const int MY_IN = 3;
		public const int POWERUP = 4;
		public const int POWERUP_MATERIAL = 5;
		public const int DOUKANYOU = 6;
		public const int NOT_DOUKANYOU_KIRO = 7;
		public const int TUTORIAL = 100;
		// 呼び出し元ごとの別名
		public const int COLLECTION = MY_P;
		public const int RECEIVEBOX = MY_P;
		public const int NO_SELL = GUEST;
		public const int GACHA_RESULT = POWERUP;
		public const int NO_LOCK = POWERUP_MATERIAL;
		public const int COLOSSEUM = POWERUP_MATERIAL;
		public const int ORG_TIPS = POWERUP_MATERIAL;
	}

	public enum PHASE
	{
		START = 0,
		SELECT,
		POWER_UP,
		LEVEL_UP,
		COM_LOCK,
		COM_FORCELEVELUP,
		MAX
	}
	
	private TaskManager m_taskMan = null;

	private ListSceneManager.TYPE m_listType;

	// フェーズ関係
	private PHASE m_phase;
	/// <summary>
	/// One step counter per phase. SELECT step 21 sets its counter to 22 before switching to
	/// COM_LOCK, so the return resumes at the restore step.
	/// </summary>
	private int m_phaseStart;
	private int m_phaseSelect;
	private int m_phasePowerUp;
	private int m_phaseLevelUp;
	private int m_phaseComLock;
	private int m_phaseComForceLevelUp;

	/// <summary>
	/// Set in select step 11; exec then returns to the previous scene after that frame's tasks have
	/// run.
	/// </summary>
	private bool m_returnSceneFlag;
	/// <summary>
	/// 0 waits for a short tap anywhere to go back. 1 means a tap was seen, so go back next frame.
	/// 2 means a control was used, so wait until the finger lifts before taps count again.
	/// </summary>
	private int m_touchBackPhase;

	/// <summary>
	/// Box sent in the lock request; porter and rider are exclusive, and phaseComLock flips its
	/// m_lock on success.
	/// </summary>
	private BoxDataPorter m_lockPorter;
	private BoxDataRider m_lockRider;
	/// <summary>
	/// Targets of the forced level-up request, set when the level-up window opens.
	/// </summary>
	private BoxDataPorter m_luPorter;
	private BoxDataRider m_luRider;
	/// <summary>
	/// The quantity picked in the count window; its presence lets sell step 50 go on to the sell
	/// scene.
	/// </summary>
	private BoxDataItemSp m_sellItemSp;

	private MenuButtonObj m_buttonSaleObj;
	private MenuButtonObj m_buttonStrObj;
	private MenuButtonObj m_buttonEvoObj;
	private TopBarObj m_topBarObj;
	private DetailObj m_detObj;
	private DetailAbilityExObj m_detAbilityExObj;
	private DetailHintObj m_hintCharacteristicObj;
	private DetailHintObj m_hintAbilityObj;
	private DetailLeveleUpWindowObj m_lvUpWindowObj;
	private CountWindowObj m_countWindowObj;

	private StWWW m_stWWW;

	/// <summary>
	/// Touch rectangle values, replaced with 0, 0, 1136, 580 when power-up playback ends.
	/// </summary>
	private float m_touchX = -284.0f;
	private float m_touchY = 96.0f;
	private float m_touchW = 568.0f;
	private float m_touchH = 480.0f;

	//------------------------------------------------------------
	public override void init()
	{
		m_sceneKey = "詳細";
		ResourceBinder.setResourceGroup("DetailScene");
		m_listType = ListSceneManager.m_listType;

		m_taskMan = new TaskManager(1 + 5, 1 + 5);

		// 背景画像
		TexObj bg = new TexObj();
		// Porter types use menu background 3, rider types 4, and every other type 2.
		switch (DetailSceneManager.m_detailType)
		{
		case DetailSceneManager.TYPE.MY_P:
		case DetailSceneManager.TYPE.GUEST_P:
		case DetailSceneManager.TYPE.PW_P:
			bg.load(PATH_TEX.MENU_BG(3));
			break;
		case DetailSceneManager.TYPE.MY_R:
		case DetailSceneManager.TYPE.GUEST_R:
		case DetailSceneManager.TYPE.PW_R:
			bg.load(PATH_TEX.MENU_BG(4));
			break;
		default:
			bg.load(PATH_TEX.MENU_BG(2));
			break;
		}
		bg.setTransXYZ(0, 0, 50);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		// ---所持数と戻るボタン / 手持ち~
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		switch (DetailSceneManager.m_detailType)
		{
		case DetailSceneManager.TYPE.MY_P:
			m_topBarObj.pageTitle(28);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_A);
			// Shows how many copies the player owns for this box's id.
			m_topBarObj.setNum(BoxManager.getPossessionCount(DetailSceneManager.m_porterBox.m_id), -1);
			break;
		case DetailSceneManager.TYPE.MY_R:
			m_topBarObj.pageTitle(29);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_A);
			m_topBarObj.setNum(BoxManager.getPossessionCount(DetailSceneManager.m_riderBox.m_id), -1);

			break;
		case DetailSceneManager.TYPE.MY_IN:
			m_topBarObj.pageTitle(30);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_A);

			// Ids whose ten-millions digit is 7 (e.g. 70000123 / 10000000 = 7) are looked up in
			// m_itemExDB, and the count shown is for its m_subID. If no entry matches, the counter
			// is hidden.
			if (DetailSceneManager.m_itemBox.m_id / 10000000 == 7)
			{
				int itemId = 0;
				for(int i = 0; i < DatabaseManager.m_itemExDB.Count; ++i)
				{
					if(DatabaseManager.m_itemExDB[i].m_id == DetailSceneManager.m_itemBox.m_id)
					{
						itemId = DatabaseManager.m_itemExDB[i].m_subID;
						//_subIDに一般アイテムIdが入っています
						break;
					}
				}

				if(itemId != 0)
				{
					m_topBarObj.setNum(BoxManager.getPossessionCount(itemId), -1);
				}
				else
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				}
			}
			else
			{
				m_topBarObj.setNum(BoxManager.getPossessionCount(DetailSceneManager.m_itemBox.m_id), -1);
			}

			break;
		case DetailSceneManager.TYPE.MY_IS:
			m_topBarObj.pageTitle(30);
			m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.POSSESSION_A);
			// The two digits above the fifth (id / 100000 % 100) mark an evolution material. tmpId
			// removes them: for 1230045, 1230045 / 100000 % 100 = 12 and 1230045 - 1200000 =
			// 30045, whose count is shown.
			if (DetailSceneManager.m_itemSpBox.m_id / (10 * 1000 * 10) % 100 != 0)
			{
				// 進化素材
				int tmpId = DetailSceneManager.m_itemSpBox.m_id - (DetailSceneManager.m_itemSpBox.m_id / (10 * 1000 * 10) % 100 * (10 * 1000 * 10));
				if (tmpId != 0)
				{
					m_topBarObj.setNum(BoxManager.getPossessionCount(tmpId), -1);
				}
				else
				{
					m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.NONE);
				}
			}
			else
			{
				// その他
				m_topBarObj.setNum(BoxManager.getPossessionCount(DetailSceneManager.m_itemSpBox.m_id), -1);
			}
			break;
		case DetailSceneManager.TYPE.PW_P:
		case DetailSceneManager.TYPE.PW_R:
			// Power-up result screens show page title 13 and set up no counter.
			m_topBarObj.pageTitle(13);
			break;
		}
		m_taskMan.addTail(m_topBarObj, 2, 2);	// TopBarObj

		// ----------------------
		m_detObj = new DetailObj();
		// For the PW types the panel shows the before-power-up box, which phasePowerUp then moves
		// toward the new values.
		m_taskMan.addTail(m_detObj, 1, 1);
		switch (DetailSceneManager.m_detailType)
		{
		case DetailSceneManager.TYPE.MY_P:
			m_detObj.setup(DetailSceneManager.m_porterBox);
			break;
		case DetailSceneManager.TYPE.MY_R:
			m_detObj.setup(DetailSceneManager.m_riderBox);
			break;
		case DetailSceneManager.TYPE.MY_IN:
			m_detObj.setup(DetailSceneManager.m_itemBox);
			break;
		case DetailSceneManager.TYPE.MY_IS:
			m_detObj.setup(DetailSceneManager.m_itemSpBox);
			break;
		case DetailSceneManager.TYPE.PW_P:
			m_detObj.setup(DetailSceneManager.m_porterBeforeBox);
			break;
		case DetailSceneManager.TYPE.PW_R:
			m_detObj.setup(DetailSceneManager.m_riderBeforeBox);
			break;
		}
		m_detObj.setupButton();

		// ----------------------
		m_detAbilityExObj = new DetailAbilityExObj();
		m_detAbilityExObj.setup(DetailAbilityExObj.TYPE.RIDER);
		m_taskMan.addTail(m_detAbilityExObj, 1, 1);

		// ----------------------
		m_hintCharacteristicObj = new DetailHintObj();
		m_hintCharacteristicObj.setup(DetailHintObj.TYPE.CHARACTERISTIC);
		m_taskMan.addTail(m_hintCharacteristicObj, 1, 1);

		// ----------------------
		m_hintAbilityObj = new DetailHintObj();
		m_hintAbilityObj.setup(DetailHintObj.TYPE.ABILITY);
		m_taskMan.addTail(m_hintAbilityObj, 1, 1);
	}

	//------------------------------------------------------------
	public override void exec()
	{
		// Hints are hidden every frame; phaseSelect shows them again only while their key is held,
		// so they vanish on release.
		m_hintAbilityObj.drawOff();
		m_hintCharacteristicObj.drawOff();

		GameMain.ortho();

		switch (m_phase)
		{
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.POWER_UP:
			phasePowerUp();
			break;
		case PHASE.LEVEL_UP:
			phaseLevelUp();
			break;
		case PHASE.COM_LOCK:
			phaseComLock();
			break;
		case PHASE.COM_FORCELEVELUP:
			phaseComForceLevelUp();
			break;
		}

		m_taskMan.execTask();

		// Checked after execTask, so the frame that set the flag still runs its tasks.
		if (m_returnSceneFlag)
		{
			SceneManager.returnScene();
			DetailSceneManager.restoreScene();
		}
	}

	//------------------------------------------------------------
	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	//------------------------------------------------------------
	public override void exit()
	{
		// Clears the shared DetailSceneManager state and no-use flags and drops this scene's
		// resource group.
		m_taskMan = null;
		DetailSceneManager.reset();
		DetailSceneManager.resetNoUseFlag();
		ResourceBinder.deleteResourceGroup("DetailScene");
		ResourceBinder.clearCache();
	}

	/// <summary>
	/// Re-selects this scene's resource group when the scene resumes after another scene.
	/// </summary>
	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("DetailScene");
	}

	//------------------------------------------------------------
	public void phaseStart()
	{
		// Every step waits for a running fade to end: step 0 starts fade(1, 8), and step 1 routes
		// once that fade is done.
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch (m_phaseStart)
		{
		case 0:
			SceneManager.fade(1, 8);
			m_phaseStart++;
			break;

		case 1:
			switch (DetailSceneManager.m_detailType)
			{
			case DetailSceneManager.TYPE.PW_P:
			case DetailSceneManager.TYPE.PW_R:
				// Buttons sleep during power-up playback; power-up step 2 wakes them.
				ButtonManager.sleepAll(true);
				m_phase = PHASE.POWER_UP;
				m_detObj.updataPW();				// 更新
				break;
			default:
				m_phase = PHASE.SELECT;
				break;
			}
			break;
		}
	}

	//------------------------------------------------------------
	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}

		// Steps come in groups of ten: 10 back, 20 lock, 30 power-up scene, 40 evolution scene, 50
		// sell, and 60 a quantity window for special items.
		switch (m_phaseSelect)
		{
		case 0:
			// Checks run in order and only the first match acts each frame. Control touches set
			// m_touchBackPhase to 2 so the same touch is not taken as a back tap.
			if (ButtonManager.checkPressKey("戻る", true))
			{
				m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("ロック", true))
			{
				m_phaseSelect = 20;
				m_touchBackPhase = 2;
			}
			else if (ButtonManager.checkPressKey("強化", true))
			{
				m_phaseSelect = 30;
			}
			else if (ButtonManager.checkPressKey("進化", true))
			{
				m_phaseSelect = 40;
			}
			else if (ButtonManager.checkPressKey("売却", true))
			{
				m_phaseSelect = 50;
			}
			else if (m_detObj.checkTouchAbility())
			{
				m_detAbilityExObj.setStr(m_detObj.getTouchAbilityStr());
				m_touchBackPhase = 2;
			}
			else if (ButtonManager.checkPressKey("レベルアップ", true))
			{
				m_phase = PHASE.LEVEL_UP;
				m_touchBackPhase = 2;
			}
			else if (ButtonManager.checkHoldKey("特性ヒント"))
			{
				m_hintCharacteristicObj.drawOn();
				m_touchBackPhase = 2;
			}
			else if (ButtonManager.checkHoldKey("アビリティヒント"))
			{
				m_hintAbilityObj.drawOn();
				m_touchBackPhase = 2;
			}
			else if (m_touchBackPhase == 0)
			{
				// A full-screen release counts as a back tap only when its release time is below 8
				// and checkMinDrag(0, 8) reports no drag.
				if (StTouch.touchRectTriggerRelease(0, 0, 0, DisplayPos.RIGHT - DisplayPos.LEFT, DisplayPos.TOP - DisplayPos.BOTTOM)
				    && StTouch.getTriggerReleaseTime(0) < 8
				    && !StTouch.checkMinDrag(0, 8))
				{
					m_touchBackPhase = 1;
				}
			}
			else if (m_touchBackPhase == 1)
			{
				// Plays sound 2 and goes to step 10 one frame after the tap was seen.
				m_phaseSelect = 10;
				StSound.playSe(2);
			}
			else if (m_touchBackPhase == 2)
			{
				if (!StTouch.getHold(0))
				{
					m_touchBackPhase = 0;
				}
			}
			break;

		case 1:
			break;

		case 10:
			// Fades out; the early return holds step 11 until the fade ends.
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;

		case 11:
			// Raises the return flag and starts fade(1, 8).
			m_returnSceneFlag = true;
			SceneManager.fade(1, 8);
			break;

		case 20:
			{
				// Scene buttons and scrolls are put to sleep and their lists saved under one key;
				// step 22 restores and deletes that key.
				ButtonManager.sleepAll(true);
				ButtonManager.keepList("ロック待ち");
				ButtonManager.reset();
				ScrollManager.sleepAll(true);
				ScrollManager.keepList("ロック待ち");
				ScrollManager.reset();
				m_phaseSelect++;
			}
			break;

		case 21:
			{
				m_lockPorter = null;
				m_lockRider = null;
				// Type 0 sets the porter target and type 1 the rider; any other type leaves both
				// null.
				if (m_detObj.getType() == 0)					// ポーター
				{
					m_lockPorter = m_detObj.getBoxPorter();
				}
				else if (m_detObj.getType() == 1)				// ライダー
				{
					m_lockRider = m_detObj.getBoxRider();
				}

				m_phaseSelect++;
				m_phase = PHASE.COM_LOCK;
			}
			break;

		case 22:
			ButtonManager.restoreList("ロック待ち", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("ロック待ち");
			ScrollManager.restoreList("ロック待ち");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("ロック待ち");

			if (m_lockPorter != null)
			{
				// Runs after phaseComLock, so it reads m_lock after any server-confirmed flip:
				// sound 30 when m_lock is 0, 29 otherwise.
				if (m_lockPorter.m_lock == 0)
				{
					StSound.playSe(30);		// ロック
				}
				else
				{
					StSound.playSe(29);		// アンロック
				}
			}
			else if (m_lockRider != null)
			{
				if (m_lockRider.m_lock == 0)
				{
					StSound.playSe(30);		// ロック
				}
				else
				{
					StSound.playSe(29);		// アンロック
				}
			}
			m_detObj.updataLock();
			m_detObj.updataButton();
			m_phaseSelect = 0;
			break;

		case 30:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;

		case 31:
			{
				// When both boxes are set, the porter is the one passed on.
				if (DetailSceneManager.m_porterBox != null)
				{
					DetailSceneManager.m_strEvolTargetPorter = DetailSceneManager.m_porterBox;
				}
				else if (DetailSceneManager.m_riderBox != null)
				{
					DetailSceneManager.m_strEvolTargetRider = DetailSceneManager.m_riderBox;
				}
				SceneManager.changeScene(new PowerUpScene());
			}
			break;

		case 40:
			SceneManager.fade(2, 8);
			m_phaseSelect++;
			break;

		case 41:
			{
				if (DetailSceneManager.m_porterBox != null)
				{
					DetailSceneManager.m_strEvolTargetPorter = DetailSceneManager.m_porterBox;
				}
				else if (DetailSceneManager.m_riderBox != null)
				{
					DetailSceneManager.m_strEvolTargetRider = DetailSceneManager.m_riderBox;
				}
				SceneManager.changeScene(new EvolutionScene());
			}
			break;

		case 50:
			// A special item first goes through the quantity window (step 60). Once a positive
			// count is chosen, step 62 returns here with m_sellItemSp set, so the else branch
			// fades out.
			if (DetailSceneManager.m_itemSpBox != null && m_sellItemSp == null)
			{
				m_phaseSelect = 60;
			}
			else
			{
				SceneManager.fade(2, 8);
				m_phaseSelect++;
			}
			break;

		case 51:
			{
				if (DetailSceneManager.m_porterBox != null)
				{
					DetailSceneManager.m_sellTargetPorter = DetailSceneManager.m_porterBox;
				}
				else if (DetailSceneManager.m_riderBox != null)
				{
					DetailSceneManager.m_sellTargetRider = DetailSceneManager.m_riderBox;
				}
				else if (DetailSceneManager.m_itemBox != null)
				{
					DetailSceneManager.m_sellTargetItem = DetailSceneManager.m_itemBox;
				}
				else if (DetailSceneManager.m_itemSpBox != null)
				{
					// For special items only the chosen quantity, not the whole box, becomes the
					// sell target.
					DetailSceneManager.m_sellTargetItemSp = m_sellItemSp;
				}
				SceneManager.changeScene(new SellScene());
			}
			break;

		case 60:
			{
				ButtonManager.sleepAll(true);
				ButtonManager.keepList("個数選択待機");
				ButtonManager.reset();
				ScrollManager.sleepAll(true);
				ScrollManager.keepList("個数選択待機");
				ScrollManager.reset();
				// Quantity window for the special item; the second argument is 0.
				m_countWindowObj = new CountWindowObj();		// 強化個数ウィンドウオブジェクト
				m_countWindowObj.setup(DetailSceneManager.m_itemSpBox, 0);
				m_taskMan.addTail(m_countWindowObj, 2, 2);
				m_phaseSelect++;
			}
			break;

		case 61:
			if (ButtonManager.checkPressKey("決定", true))
			{
				m_phaseSelect++;
			}
			else if (ButtonManager.checkPressKey("キャンセル", true))
			{
				m_phaseSelect = 65;
			}
			break;

		case 62:
			{
				// The selection is read before the window is killed.
				m_sellItemSp = m_countWindowObj.getSelectData();
				if (m_countWindowObj != null)
				{
					m_countWindowObj.kill();
					m_countWindowObj = null;
				}
				// A null result or a count of 0 is treated as a cancel.
				if (m_sellItemSp != null && m_sellItemSp.m_num > 0)
				{
					m_phaseSelect = 50;
				}
				else
				{
					m_sellItemSp = null;
					m_phaseSelect = 65;
				}
			}
			break;

		case 65:
			{
				// Also reached straight from the cancel in step 61, while the window still exists.
				if (m_countWindowObj != null)
				{
					m_countWindowObj.kill();
					m_countWindowObj = null;
				}

				ButtonManager.restoreList("個数選択待機", false);
				ButtonManager.sleepAll(false);
				ButtonManager.deleteList("個数選択待機");
				ScrollManager.restoreList("個数選択待機");
				ScrollManager.sleepAll(false);
				ScrollManager.deleteList("個数選択待機");
				m_phaseSelect = 0;
			}
			break;
		}
	}

	// 強化
	public void phasePowerUp()
	{
		switch (m_phasePowerUp)
		{
		case 0:
			// A tap skips the animation by copying the final level and exp into the before box, so
			// the finish check below succeeds this same frame.
			if (StTouch.getTrigger(0))
			{
				if (DetailSceneManager.m_detailType == DetailSceneManager.TYPE.PW_P)
				{
					// ポーター
					BoxDataPorter porter = DetailSceneManager.m_porterBeforeBox;
					BoxDataPorter porter2 = DetailSceneManager.m_porterBox;
					porter.m_lv = porter2.m_lv;
					porter.m_exp = porter2.m_exp;
				}
				else if (DetailSceneManager.m_detailType == DetailSceneManager.TYPE.PW_R)
				{
					// ライダー
					BoxDataRider rider = DetailSceneManager.m_riderBeforeBox;
					BoxDataRider rider2 = DetailSceneManager.m_riderBox;
					rider.m_lv = rider2.m_lv;
					rider.m_exp = rider2.m_exp;
				}
			}

			if (DetailSceneManager.m_detailType == DetailSceneManager.TYPE.PW_P)
			{
				// ポーター
				BoxDataPorter porter = DetailSceneManager.m_porterBeforeBox;
				BoxDataPorter porter2 = DetailSceneManager.m_porterBox;
				// Each frame adds 1/30 of the exp needed for the next level, at least 1. For
				// example, 300 needed gives 10 per frame (30 frames a level), and 20 needed gives
				// 20 / 30 = 0, raised to 1.
				int wkNextExp = DatabaseManager.getNextLvExp(porter.m_lv, porter.m_mdata.m_rarity, 0);
				int totalExpWork = wkNextExp / 30;
				if (totalExpWork <= 0 ) totalExpWork = 1;
				porter.m_exp += totalExpWork;
				StSound.playSe(24);

				// On reaching the threshold, exp restarts at 0 and any excess is dropped.
				if (porter.m_exp >= wkNextExp)
				{
					porter.m_exp = 0;
					porter.m_lv++;
				}
				
				// Playback ends when the before box reaches the after box's level and exp, or
				// passes its level. The remaining stats are then copied over.
				if ((porter.m_exp >= porter2.m_exp && porter.m_lv == porter2.m_lv)
					|| porter.m_lv > porter2.m_lv)
				{
					porter.m_lv = porter2.m_lv;
					porter.m_exp = porter2.m_exp;
					porter.m_ability = porter2.m_ability;
					porter.m_plusKP = porter2.m_plusKP;
					porter.m_plusSpeed = porter2.m_plusSpeed;
					porter.m_itemSlot = porter2.m_itemSlot;
					m_phasePowerUp++;
				}
			}
			else if (DetailSceneManager.m_detailType == DetailSceneManager.TYPE.PW_R)
			{
				// ライダー
				BoxDataRider rider = DetailSceneManager.m_riderBeforeBox;
				BoxDataRider rider2 = DetailSceneManager.m_riderBox;
				int wkNextExp = DatabaseManager.getNextLvExp(rider.m_lv, rider.m_mdata.m_rarity, 0);
				int totalExpWork = wkNextExp / 30;
				if (totalExpWork <= 0 ) totalExpWork = 1;
				rider.m_exp += totalExpWork;
				StSound.playSe(24);

				if (rider.m_exp >= wkNextExp)
				{
					rider.m_exp = 0;
					rider.m_lv++;
				}

				if ((rider.m_exp >= rider2.m_exp && rider.m_lv == rider2.m_lv)
				    || rider.m_lv > rider2.m_lv)
				{
					rider.m_lv = rider2.m_lv;
					rider.m_exp = rider2.m_exp;
					rider.m_ability = rider2.m_ability;
					rider.m_skillLv = rider2.m_skillLv;
					rider.m_plusKP = rider2.m_plusKP;
					rider.m_itemSlot = rider2.m_itemSlot;
					m_phasePowerUp++;
				}
			}

			// If unused water remains, a notice (step 10) is shown before playback finishes.
			if (m_phasePowerUp > 0 && ListSceneManager.m_powerUpWaterRemain > 0)
			{
				m_phasePowerUp = 10;
			}
			m_detObj.updataPW();				// 更新
			break;
		case 1:
			// Waits for release so the tap that skipped playback is not read by the woken buttons.
			if (StTouch.getHold(0))
			{
				break;
			}
			m_phasePowerUp++;
			break;
		case 2:
			ButtonManager.sleepAll(false);
			// The rectangle becomes 0, 0, 1136, 580 when playback ends.
			m_touchX = 0.0f;
			m_touchY = 0.0f;
			m_touchW = 1136.0f;
			m_touchH = 580.0f;
			m_phasePowerUp = 0;
			m_phase = PHASE.SELECT;
			break;
		case 10:
			// 未使用分はもとの瓶へ移動いたしました
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "未使用 : " + ListSceneManager.m_powerUpWaterRemain.ToString(), "未使用分の経験値の水を、魔法の瓶に戻しました。");
			m_phasePowerUp++;
			break;
		case 11:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				// Goes back to step 1, which waits for the touch to be released.
				m_phasePowerUp = 1;	// 時間差なしで作動しておくれ
			}
			break;
		}
	}

	// レベルアップ
	public void phaseLevelUp()
	{
		switch (m_phaseLevelUp)
		{
		case 0:
			{
				// The window is built for the porter box if set, else the rider box. The target is
				// kept in m_luPorter or m_luRider for the request.
				m_detObj.updataPW();				// 情報更新

				m_lvUpWindowObj = new DetailLeveleUpWindowObj();
				// Paired with keepButtonScroll(false) before every kill below.
				m_lvUpWindowObj.keepButtonScroll(true);
				if (DetailSceneManager.m_porterBox != null)
				{
					m_luPorter = DetailSceneManager.m_porterBox;
					m_luRider = null;
					m_lvUpWindowObj.setup(m_luPorter);
				}
				else if (DetailSceneManager.m_riderBox != null)
				{
					m_luPorter = null;
					m_luRider = DetailSceneManager.m_riderBox;
					m_lvUpWindowObj.setup(m_luRider);
				}
				m_taskMan.addTail(m_lvUpWindowObj, 2, 2);
			}
			m_phaseLevelUp++;
			break;

		case 1:
			if (ButtonManager.checkPressKey("決定", true))
			{
				m_lvUpWindowObj.keepButtonScroll(false);
				m_lvUpWindowObj.kill();
				m_lvUpWindowObj = null;
				m_phaseLevelUp++;
			}
			else if (ButtonManager.checkPressKey("キャンセル", true))
			{
				m_lvUpWindowObj.keepButtonScroll(false);
				m_lvUpWindowObj.kill();
				m_lvUpWindowObj = null;
				m_phaseLevelUp = 0;
				m_phase = PHASE.SELECT;
			}
			else if (ButtonManager.checkPressKey("スフィア購入", true))
			{
				m_lvUpWindowObj.keepButtonScroll(false);
				m_lvUpWindowObj.kill();
				m_lvUpWindowObj = null;
				ButtonManager.sleepAll(true);
				m_phaseLevelUp = 100;
			}
			break;
		
		case 2:
			{
				// Hands off to COM_FORCELEVELUP, which always returns to LEVEL_UP. Step 3 then
				// refreshes the panel and step 4 wakes the buttons.
				ButtonManager.sleepAll(true);
				m_phaseLevelUp++;
				m_phase = PHASE.COM_FORCELEVELUP;
			}
			break;
		
		case 3:
			m_detObj.updataPW();				// 情報更新
			m_phaseLevelUp++;
			break;
		
		case 4:
			ButtonManager.sleepAll(false);
			m_phaseLevelUp = 0;
			m_phase = PHASE.SELECT;
			break;

		// スフィア購入経由
		case 100:
			// Steps 100 and 101 switch to the sphere purchase scene and, when this scene runs
			// again, restore it and return to SELECT.
			BuySphereSceneManager.changeScene();
			m_phaseLevelUp++;
			break;
		case 101:
			BuySphereSceneManager.restoreScene();
			ButtonManager.sleepAll(false);
			m_phaseLevelUp = 0;
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//------------------------------------------------------------
	public void phaseComLock()
	{
		switch (m_phaseComLock)
		{
		case 0:
			{
				// Sends k = 1 for a porter or 2 for a rider, m = 1 when m_lock is 0 and 2
				// otherwise, and the box id as bid.
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				if (m_lockPorter != null)
				{
					m_stWWW.addField("k", "1");
					if (m_lockPorter.m_lock == 0)
					{
						m_stWWW.addField("m", "1");
					}
					else
					{
						m_stWWW.addField("m", "2");
					}
					m_stWWW.addField("bid", m_lockPorter.m_boxID.ToString());
				}
				else
				{
					m_stWWW.addField("k", "2");
					if (m_lockRider.m_lock == 0)
					{
						m_stWWW.addField("m", "1");
					}
					else
					{
						m_stWWW.addField("m", "2");
					}
					m_stWWW.addField("bid", m_lockRider.m_boxID.ToString());
				}
				m_stWWW.setApiUrl("lock.php");
				StWWWManager.add(m_stWWW);
			}
			m_phaseComLock++;
			break;

		case 1:
			// Polled every frame until COMPLETE. The local m_lock flips only when m_jsonSts is 0;
			// on any other status the phase still returns to SELECT without a change.
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				// json
				JSONObject jsonObject = m_stWWW.m_json;
				int rtn = m_stWWW.m_jsonSts;

				if (rtn == 0)
				{
					if (m_lockPorter != null)
					{
						if (m_lockPorter.m_lock == 0)
						{
							m_lockPorter.m_lock = 1;
						}
						else
						{
							m_lockPorter.m_lock = 0;
						}
					}
					else if (m_lockRider != null)
					{
						if (m_lockRider.m_lock == 0)
						{
							m_lockRider.m_lock = 1;
						}
						else
						{
							m_lockRider.m_lock = 0;
						}
					}
				}

				m_phaseComLock++;
			}
			break;

		case 2:
			m_phaseComLock = 0;
			m_phase = PHASE.SELECT;
			break;
		}
	}

	/// <summary>
	/// Asks the server to level up the chosen box and applies the fields it returns.
	/// </summary>
	public void phaseComForceLevelUp()
	{
		switch (m_phaseComForceLevelUp)
		{
		case 0:
			{
				// Sends kind = 1 for a porter or 2 for a rider, plus bid.
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				if (m_luPorter != null)
				{
					m_stWWW.addField("kind", "1");
					m_stWWW.addField("bid", m_luPorter.m_boxID.ToString());
				}
				else if (m_luRider != null)
				{
					m_stWWW.addField("kind", "2");
					m_stWWW.addField("bid", m_luRider.m_boxID.ToString());
				}
				m_stWWW.setApiUrl("forceLevelUp.php");
				StWWWManager.add(m_stWWW);
			}
			m_phaseComForceLevelUp++;
			break;

		case 1:
			if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				// json
				JSONObject jsonObject = m_stWWW.m_json;
				int rtn = m_stWWW.m_jsonSts;

				// A non-zero status shows m_error in an OK window (steps 100 to 103), then returns
				// to LEVEL_UP.
				if (rtn != 0)
				{
					m_phaseComForceLevelUp = 100;
					break;
				}

				// Only fields present in the response are applied, and ability is read only for
				// porters.
				if (m_luPorter != null)
				{
					if (jsonObject.GetField("level") != null)
					{
						m_luPorter.m_lv = (int)jsonObject.GetField("level").n;
					}
					if (jsonObject.GetField("exp") != null)
					{
						m_luPorter.m_exp = (int)jsonObject.GetField("exp").n;
					}
					if (jsonObject.GetField("ability") != null)
					{
						m_luPorter.m_ability = (int)jsonObject.GetField("ability").n;
					}
				}
				else if (m_luRider != null)
				{
					if (jsonObject.GetField("level") != null)
					{
						m_luRider.m_lv = (int)jsonObject.GetField("level").n;
					}
					if (jsonObject.GetField("exp") != null)
					{
						m_luRider.m_exp = (int)jsonObject.GetField("exp").n;
					}
				}
				// The ticket_g and ticket_p values replace the free and paid sphere counts in
				// UserInfo.
				if (jsonObject.GetField("ticket_g") != null)
				{
					UserInfo.SPHERE_FREE = (int)jsonObject.GetField("ticket_g").n;
				}
				if (jsonObject.GetField("ticket_p") != null)
				{
					UserInfo.SPHERE_PAY = (int)jsonObject.GetField("ticket_p").n;
				}

				m_phaseComForceLevelUp++;
			}
			break;

		case 2:
			m_phaseComForceLevelUp = 0;
			m_phase = PHASE.LEVEL_UP;
			break;
		case 100:
			{
				CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
				m_phaseComForceLevelUp++;
			}
			break;
		case 101:
			// Waits for the window to finish opening before accepting OK.
			if (CommonWindowController.checkOpen())
			{
				m_phaseComForceLevelUp++;
			}
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				m_phaseComForceLevelUp++;
			}
			break;
		case 103:
			// Goes back to LEVEL_UP only after the window has fully closed.
			if (CommonWindowController.checkClose())
			{
				m_phaseComForceLevelUp = 0;
				m_phase = PHASE.LEVEL_UP;
			}
			break;
		}
	}
}
