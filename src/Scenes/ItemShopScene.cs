/*
 * Runs an item shop screen as a per-frame state machine: init adds the background, title bar, user
 * parameter window and side menu as tasks, and exec calls the handler for m_phase, then runs the
 * tasks. Each handler keeps its own step counter and advances it across frames while it waits on
 * fades, windows or requests. Server calls are separate COM phases entered through changeComPhase,
 * which saves the current phase so the call can return to it. The caller has already advanced its
 * step, so it resumes at the next one. Most failed calls jump to the buy phase's failure window,
 * which shows m_msg and then goes to SELECT.
 */
using UnityEngine;
using System;

public class ItemShopScene : GameSceneBase
{
	public enum PHASE
	{
		START = 0,
		SELECT,
		BUY,
		BUY_SPHERE,
		COM_GETSHOP,
		COM_MERCHDATA,
		COM_BUYITEM,
		COM_OPENSHOP,
		COM_BOXDATA,
		MAX,
	}

	/// <summary>
	/// Owns every task object of the scene; exec runs it after the phase handler, and draw draws it
	/// and then removes tasks whose kill flag is set.
	/// </summary>
	TaskManager m_taskMan;
	PHASE m_phase = PHASE.START;
	/// <summary>
	/// Phase to go back to once a COM or BUY_SPHERE phase finishes; only changeComPhase sets it.
	/// </summary>
	PHASE m_phaseReturn;

	/// <summary>
	/// One step counter per phase handler. A handler that hands control back sets its own counter
	/// to 0 first, so its next entry starts from the beginning.
	/// </summary>
	int m_phaseBuySphere = 0;
	int m_phaseStart = 0;
	int m_phaseSelect = 0;
	int m_phaseBuy = 0;
	int m_phaseComGetShop = 0;
	int m_phaseComMerchData = 0;
	int m_phaseComBuyItem = 0;
	int m_phaseComOpenShop = 0;
	int m_phaseComBoxData = 0;

	/// <summary>
	/// Index of the weekday key chosen in SELECT (0 to 7). m_selectModePre holds the last index
	/// loaded, so pressing the same key again does not reload. m_modeID is the shop id sent to the
	/// server and used to look up m_selectShop.
	/// </summary>
	int m_selectMode;
	int m_selectModePre;
	int m_modeID;
	/// <summary>
	/// Sent as "iu" to openShop.php: 0 when a shop is opened with spheres, 1 when it is opened with
	/// the held item.
	/// </summary>
	int m_itemUse;

	ShopData m_selectShop;

	/// <summary>
	/// Text for the result, failure and buy-sphere windows; failed requests overwrite it with their
	/// own text before jumping to the failure window.
	/// </summary>
	string m_msg = string.Empty;
	
	WeekChangeObj m_wbObj;
	ItemShopObj m_isObj;
	MerchantData m_selectData;
	/// <summary>
	/// Balance that m_selectData.m_price is compared against, taken from UserInfo according to the
	/// item's m_pay type.
	/// </summary>
	int m_selectPay;
	/// <summary>
	/// Comma-separated string from m_isObj.checkTouchIcon. Field 0 is parsed as the icon id and
	/// field 2 is compared with "TRIG", so it needs at least three fields.
	/// </summary>
	string m_returnStr;
	int m_selectIconID;
	/// <summary>
	/// Merchandise id sent as "mdid" to buyItem.php; buy step 0 sets it only when the balance
	/// covers the price.
	/// </summary>
	string m_receiveMerchID;

	string m_webviewUrl = string.Empty;
	WebviewWindowObj m_webWindowObj;
	int m_webviewType = 0;

	/// <summary>
	/// Set in buy step 0 for sphere-paid items, so a shortfall goes to the buy-sphere offer instead
	/// of the plain failure window. It is cleared again before that step ends.
	/// </summary>
	private bool m_BuySphereFlag = false;
	private bool m_tryBuySphereFlag = false;

	BoxOverWindowObj m_boxOverWindowObj = null;

	/// <summary>
	/// The single request in flight. Only one phase runs per frame, so each COM phase creates it,
	/// queues it and polls it until COMPLETE before another phase can replace it.
	/// </summary>
	StWWW m_stWWW;
	
	public
	override void	init()
	{
		// phaseStart waits for SceneManager.checkFadeEnd before any of its steps run, so the scene
		// starts behind this fade.
		SceneManager.setFade(0.0f,0.0f,0.0f,1.0f);

		ButtonManager.init();
		ScrollManager.init();
		m_taskMan = new TaskManager(6,6);

		TexObj bgObj = new TexObj();
		bgObj.load(PATH_TEX.MENU_BG(2));
		bgObj.setTransXYZ(0,0,50);
		bgObj.setCentering(true);//X軸中央配置
		m_taskMan.addTail(bgObj, 0,0);


		TopBarObj titleObj = new TopBarObj();
		titleObj.setup();
		titleObj.pageTitle(51);
		m_taskMan.addTail(titleObj, 2,	2);

		UserParamWindowObj upwObj = new UserParamWindowObj();
		upwObj.setTransTopXYZ(	128,-42,0);
		upwObj.setup(1);	//shop mode
		m_taskMan.addTail(upwObj, 2,2);

		MenuSideDummyObj mObj;
		mObj = new MenuSideDummyObj();
		mObj.setup();
		m_taskMan.addTail(mObj, 2,2);
	}

	public
	override void	exec()
	{
		GameMain.ortho();

		// Only one handler runs per frame; a handler that changes m_phase hands over control from
		// the next frame on.
		switch(m_phase){
		case PHASE.START:
			phaseStart();
			break;			
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.BUY:
			phaseBuy();
			break;
		case PHASE.BUY_SPHERE:
			phaseBuySphere();
			break;
		case PHASE.COM_GETSHOP:
			phaseComGetShop();
			break;
		case PHASE.COM_MERCHDATA:
			phaseComMerchData();
			break;
		case PHASE.COM_BUYITEM:
			phaseComBuyItem();
			break;
		case PHASE.COM_OPENSHOP:
			phaseComOpenShop();
			break;
		case PHASE.COM_BOXDATA:
			phaseComBoxData();
			break;
		}

		m_taskMan.execTask();
	} 

	public
	override void	draw()
	{
		m_taskMan.drawTask();
		// Killed tasks, such as a closed webview or box-over window, are removed only after they
		// have been drawn this frame.
		m_taskMan.removeKillFlagTask();
	}

	public
	override	void	exit()
	{
		// Clears shared resources, the side menu and the merchandise list that the COM phases
		// filled, so none of this shop's data is left for the next scene.
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();
		ShopManager.m_merch.Clear();
	}

	/// <summary>
	/// Callers advance their own step right after this call. When the called phase sets m_phase
	/// back, they therefore carry on at the next step; for example, SELECT step 12 fetches
	/// merchandise and resumes at step 13.
	/// </summary>
	public void changeComPhase(PHASE phase)
	{
		m_phaseReturn = m_phase;
		m_phase = phase;
	}

	public void phaseStart()
	{
		if(!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch(m_phaseStart){
			case 0:
				// The shop list comes first because the merchandise request checks
				// ShopManager.m_shop for error flags.
				changeComPhase(PHASE.COM_GETSHOP);
				m_phaseStart++;
				break;
			case 1:
				m_modeID = 2; // 現在は通常のショップへ固定
				changeComPhase(PHASE.COM_MERCHDATA);
				m_phaseStart++;
				break;
			case 2:
				// With no break, the last shop with a matching id wins; if none matches,
				// m_selectShop stays null and is passed to ItemShopObj as it is.
				for(int idx=0; idx<ShopManager.m_shop.Count; idx++)
				{
					if(ShopManager.m_shop[idx].m_id == m_modeID)
					{
						m_selectShop = ShopManager.m_shop[idx];
					}
				}

				m_wbObj = new WeekChangeObj();
				m_wbObj.setup();
				m_taskMan.addTail(m_wbObj,		2,	2);

				m_isObj = new ItemShopObj();
				m_isObj.setup(m_selectShop);
				m_taskMan.addTail(m_isObj,		1,	1);

				m_phaseStart++;
				break;
			case 3:
				MenuSideController.create(null);

				// SELECT also waits on checkFadeEnd, so input is ignored until this fade finishes.
				SceneManager.fade(1,8);
				m_phaseStart++;
				break;
			case 4:
				// m_phaseStart is never reset, so the start sequence runs once per scene.
				m_phase = PHASE.SELECT;
				break;
		}
	}

	public void phaseSelect()
	{
		if(!SceneManager.checkFadeEnd())
		{
			return;
		}

		switch(m_phaseSelect)
		{
		case 0:
			// The shop-end check runs only while the side menu is inactive. The key checks below
			// still run in the same frame, and a matching key replaces the step set here.
			if(MenuSideController.isActive()==false)
			{
				if(m_wbObj.checkEndShop())
				{
					m_phaseSelect = 20;
				}
			}

			if(ButtonManager.checkPressKey("戻る", true))
			{
				m_phaseSelect++;
			}
			else if(ButtonManager.checkPressKey("SH通常", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 0;
				// Every weekday key follows the same path: store its index, ask m_wbObj for the
				// matching shop id and go to step 10, which loads that shop.
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH月曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 1;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH火曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 2;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH水曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 3;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH木曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 4;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH金曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 5;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH土曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 6;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH日曜", false))
			{
				m_phaseSelect = 10;
				m_selectMode = 7;
				m_modeID = m_wbObj.getShopId(m_selectMode);
			}
			else if(ButtonManager.checkPressKey("SH特定商取引法", true) )
			{
				m_webviewUrl = "https://www.app.example/webview/ibostl.html";
				m_webviewType = 4;
				// Both of these keys only choose a URL and a window type; step 100 opens the
				// webview with them.
				m_phaseSelect = 100;
			}
			else if(ButtonManager.checkPressKey("SH資金決済法", true) )
			{
				m_webviewUrl = "https://www.app.example/webview/nbotfsm.html";
				m_webviewType = 3;
				m_phaseSelect = 100;
			}
			else if(ButtonManager.checkPressKey("スフィア購入", true)){
				// The sphere purchase runs as its own phase and returns to SELECT with this step
				// still at 0.
				changeComPhase(PHASE.BUY_SPHERE);
			}
			else if(StTouch.getTriggerPos(0).y <= DisplayPos.TOP - 95)
			{
				//アイテムのリストボタン
				if(m_isObj.checkTrigList())
				{
					// Only touches with y no greater than DisplayPos.TOP - 95 reach these checks.
					// A list hit stores the chosen merchandise and starts the buy flow, while an
					// icon hit goes to step 50.
					m_selectData = m_isObj.getSelectData();
					StSound.playSe(3);
					changeComPhase(PHASE.BUY);
				}
				else if(m_isObj.checkTouchIcon() != null)
				{ 
					m_returnStr = m_isObj.checkTouchIcon();
					m_phaseSelect = 50;
				}
			}
			break;

		case 1:
			SceneManager.fade(2,8);
			m_phaseSelect++;
			break;

		case 2:
			SceneManager.changeScene(new ShopMenuScene());
			break;

		//商店を解放中
		case 10:
			// Example: m_selectModePre starts at 0, so pressing the mode 0 key before any other
			// key just returns to step 0 without reloading.
			if(m_selectMode == m_selectModePre)
			{
				m_phaseSelect=0;
				return;
			}

			StSound.playSe(3);
			// Switches the tab and fades the list out; the merchandise fetch in step 12 overlaps
			// that fade.
			m_wbObj.change(m_selectMode);
			m_isObj.fadeOut();
			m_selectModePre = m_selectMode;
			m_phaseSelect++;
			break;

		case 11:
			// Retries every frame until a shop with m_modeID is found; if none exists, the step
			// never advances.
			for(int idx=0; idx<ShopManager.m_shop.Count; idx++)
			{
				if(ShopManager.m_shop[idx].m_id == m_modeID)
				{
					m_selectShop = ShopManager.m_shop[idx];
					m_phaseSelect++;
					break;
				}
			}
			break;

		case 12:

			changeComPhase(PHASE.COM_MERCHDATA);
			m_phaseSelect++;
			break;

		// フェード処理完全終了待ち
		case 13:
			// resetup waits until the fade-out has fully ended. By then the merchandise from step
			// 12 is in place, because the COM phase returns before this step runs.
			if(m_isObj.isFadeMoveActive()==false)
			{
				m_isObj.resetup( m_selectShop );
				m_isObj.fadeIn();
				m_phaseSelect++;
			}
			break;
		case 14:
			if(m_isObj.isFadeMoveActive()==false)
			{
				m_phaseSelect=0;
			}
			break;

		case 20:
			// Entered when m_wbObj.checkEndShop returned true: the shop list is fetched again, the
			// shop for the same mode is looked up and both display objects are rebuilt.
			changeComPhase(PHASE.COM_GETSHOP);
			m_phaseSelect++;
			break;
		case 21:
			for(int idx=0; idx<ShopManager.m_shop.Count; idx++)
			{
				if(ShopManager.m_shop[idx].m_id == m_modeID)
				{
					m_selectShop = ShopManager.m_shop[idx];
					m_phaseSelect++;
					break;
				}
			}
			break;
		case 22:
			m_wbObj.resetup(m_selectMode);
			changeComPhase(PHASE.COM_MERCHDATA);	
			m_isObj.resetup(m_selectShop);
			m_phaseSelect++;
			break;
		case 23:
			m_phaseSelect = 0;
			break;

		case 50:
			// Example: "12,x,TRIG" sets icon 12 and goes back to step 0, while any other third
			// field opens the detail view for that id. int.Parse throws if field 0 is not a whole
			// number.
			string[] str = m_returnStr.Split(',');
			m_selectIconID = int.Parse(str[0]);
			if(str[2] == "TRIG")
			{
				m_phaseSelect = 0;
			}
			else
			{
				m_phaseSelect++;
			}
			
			break;
		case 51:
			DetailSceneManager.setNoUseFlagTemplate(3);
			m_phaseSelect++;
			break;
		case 52:
			// restoreScene is called one frame later at step 53, after which input resumes at step
			// 0.
			DetailSceneManager.changeDetailScene( m_selectIconID );
			m_phaseSelect++;
			break;
		case 53:
			DetailSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;

		case 100:
			m_webWindowObj = new WebviewWindowObj();
			// The window stays open until the close key, Escape or a CLOSE message from the page
			// arrives; step 102 then waits for checkCloseEnd before killing it.
			m_webWindowObj.open(m_webviewUrl, m_webviewType);
			m_taskMan.addTail(m_webWindowObj, 2, 2);
			m_phaseSelect++;
			break;
		case 101:
			if( ButtonManager.checkPressKey("閉じる", true)
			|| Input.GetKeyDown(KeyCode.Escape)
			|| WebviewMsgReciver.checkOrder("CLOSE"))
			{
				m_webWindowObj.close();
				m_phaseSelect++;
			}
			break;
		case 102:
			if(m_webWindowObj.checkCloseEnd()==true)
			{
				m_webWindowObj.kill();
				m_webWindowObj = null;
				m_phaseSelect = 0;
			}
			break;
		}
	}

	public void phaseBuy()
	{
		switch(m_phaseBuy)
		{
		case 0:
			// Checks run in order: a locked shop (m_active 0) offers to open it, a full box goes
			// to the box-over window, and only then is the price checked. The open window takes
			// m_selectShop, but the text set here is used if step 70 later finds no spheres.
			if(m_selectShop != null && m_selectShop.m_active == 0)
			{
				m_msg = "スフィアが不足しているため\n開放できません。";
				m_phaseBuy = 60;
			}
			else if(ShopManager.checkOverSelectData(m_selectData.m_itemID))
			{
				m_phaseBuy = 110;
			}
			else
			{
				// m_pay chooses the balance and the window: 0 gold, 1 crystal, 2 free plus paid
				// spheres, 3 paid spheres only.
				if(m_selectData.m_pay == 0)
				{
					m_selectPay = UserInfo.MONEY;
					m_msg = "ゴールドが不足しているため\n購入できません。";
					m_phaseBuy = 10;
				}
				else if(m_selectData.m_pay == 1)
				{
					m_selectPay = UserInfo.CRYSTAL;
					m_msg = "クリスタルが不足しているため\n購入できません。";
					m_phaseBuy = 20;
				}
				else if(m_selectData.m_pay == 2)
				{
					m_selectPay = UserInfo.SPHERE_FREE + UserInfo.SPHERE_PAY;
					m_msg = "スフィアが不足しているため\n購入できません。";
					m_BuySphereFlag = true;
					m_phaseBuy = 30;
				}
				else if(m_selectData.m_pay == 3)
				{
					m_selectPay = UserInfo.SPHERE_PAY;
					m_msg = "有償スフィアが不足しているため\n購入できません。";
					m_BuySphereFlag = true;
					m_phaseBuy = 40;
				}

				// Example: m_pay 2 with 30 free and 20 paid spheres gives 50. A price of 50 goes
				// on to the sphere window, while a price of 60 goes to the buy-sphere offer. A
				// gold or crystal shortfall goes straight to the failure window.
				if(m_selectData.m_price > m_selectPay)
				{
					// 支払いが足りない場合。スフィア購入の場合
					if(m_BuySphereFlag == true)
					{
						m_phaseBuy = 120;
					}
					else
					{
						m_phaseBuy = 100;
					}
					
				}
				else
				{
					// Only an affordable item gets its id stored for buyItem.php.
					m_receiveMerchID = m_selectData.m_marchID.ToString();
				}
				if(m_BuySphereFlag == true)
				{
					m_BuySphereFlag = false;
				}
			}
			break;

		case 10:
			ShopWindowController.open(ShopWindowObj.TYPE.GOLD, m_selectData);
			m_phaseBuy++;
			break;
		case 11:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 12:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if(ButtonManager.checkPressKey("ゴールドで購入", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				// All four pay windows meet at step 50 after closing and putting the side menu to
				// sleep; their close key instead waits for the window to close and returns to
				// SELECT.
				m_phaseBuy = 50;
			}
			break;
		case 13:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;

		case 20:
			ShopWindowController.open(ShopWindowObj.TYPE.CRYSTAL, m_selectData);
			m_phaseBuy++;
			break;
		case 21:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 22:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if(ButtonManager.checkPressKey("クリスタルで購入", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				m_phaseBuy = 50;
			}
			break;
		case 23:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;


		case 30:
			ShopWindowController.open(ShopWindowObj.TYPE.SPHERE_FREE, m_selectData);
			m_phaseBuy++;
			break;
		case 31:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 32:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if(ButtonManager.checkPressKey("スフィアで購入", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				m_phaseBuy = 50;
			}
			break;
		case 33:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;


		case 40:
			ShopWindowController.open(ShopWindowObj.TYPE.SPHERE_PAY, m_selectData);
			m_phaseBuy++;
			break;
		case 41:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 42:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if(ButtonManager.checkPressKey("スフィアで購入", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				m_phaseBuy = 50;
			}
			break;
		case 43:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;



		case 50:
			// The sale state is checked at purchase time, so an item whose sale has ended goes to
			// the failure window without sending a request.
			if(m_wbObj.getSelectSale() == false)
			{
				m_msg = m_selectData.m_name + "\nの販売は終了しました。";
				m_phaseBuy = 100;
			}
			else
			{
				// The success text is set before the request. If buyItem.php fails,
				// phaseComBuyItem replaces the text and jumps to the failure window, so this text
				// is never shown.
				m_msg = m_selectData.m_name + "\nを購入しました。";
				m_phaseBuy++;
			}
			break;
		case 51:
			changeComPhase(PHASE.COM_BUYITEM);
			m_phaseBuy++;
			break;
		case 52:
			// Merchandise is reloaded after the purchase; the COM phase returns to step 53.
			changeComPhase(PHASE.COM_MERCHDATA);
			m_phaseBuy++;
			break;
		case 53:
			ShopWindowController.open(ShopWindowObj.TYPE.OK,m_msg);
			m_phaseBuy++;
			break;
		case 54:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 55:
			// Box data is refreshed while the result window is open; the OK key is checked only
			// after that fetch has returned.
			changeComPhase(PHASE.COM_BOXDATA);
			m_phaseBuy++;
			break;
		case 56:
			if(ButtonManager.checkPressKey("購入OK", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			break;
		case 57:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;

		case 60:
			ShopWindowController.open(ShopWindowObj.TYPE.OPEN,m_selectShop);
			m_phaseBuy++;
			break;
		case 61:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 62:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if(ButtonManager.checkPressKey("ショップ開放スフィア", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				// Opening with spheres checks the balance at step 70. Opening with the item skips
				// that check and goes straight to the request, but it needs at least one of item
				// 30090301 in the box; otherwise the key does nothing.
				m_itemUse = 0;
				m_phaseBuy = 70;
			}
			else if(ButtonManager.checkPressKey("ショップ開放アイテム", true))
			{
				//チケット有
				if(BoxManager.getPossessionCount(30090301) != 0)
				{
					ShopWindowController.close();
					MenuSideController.sleep(true);
					m_itemUse = 1;
					m_phaseBuy = 71;
				}
			}
			break;
		case 63:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;

		case 70:
			// With neither free nor paid spheres, the buy-sphere offer opens with the text set in
			// step 0 for the locked shop.
			if(UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0)
			{
				m_phaseBuy = 120;
			}
			else
			{
				m_phaseBuy++;
			}
			break;
		case 71:
			changeComPhase(PHASE.COM_OPENSHOP);
			m_phaseBuy++;
			break;
		case 72:
			// Reached only if openShop.php succeeded; a failure goes from the COM phase to the
			// failure window instead.
			m_msg = m_selectShop.m_name + "\nを開放しました。";
			ShopWindowController.open(ShopWindowObj.TYPE.OK,m_msg);
			m_phaseBuy++;
			break;
		case 73:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 74:
			if(ButtonManager.checkPressKey("購入OK", true))
			{
				ShopWindowController.close();
				MenuSideController.sleep(true);
				m_phaseBuy++;
			}
			break;
		case 75:
			// The shop list is fetched again and m_selectShop is re-resolved, so the shop's state
			// after opening comes from the server.
			changeComPhase(PHASE.COM_GETSHOP);
			m_phaseBuy++;
			break;
		case 76:
			for(int idx=0; idx<ShopManager.m_shop.Count; idx++)
			{
				if(ShopManager.m_shop[idx].m_id == m_modeID)
				{
					m_selectShop = ShopManager.m_shop[idx];
					m_phaseBuy++;
					break;
				}
			}
			break;
		case 77:
			m_wbObj.resetup(m_selectMode);	
			m_phaseBuy++;
			break;
		case 78:
			if(ShopWindowController.checkClose())
			{
				// m_phase stays BUY, so step 0 runs again for the same m_selectData and continues
				// into buying the item that led to the open-shop window.
				m_phaseBuy = 0;
			}
			break;

		//失敗系
		case 100:
			ShopWindowController.open(ShopWindowObj.TYPE.CLOSE,m_msg);
			m_phaseBuy++;
			break;
		case 101:
			if(ShopWindowController.checkOpen())
			{
				m_phaseBuy++;
			}
			break;
		case 102:
			if(ButtonManager.checkPressKey("閉じる", true))
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			break;
		case 103:
			if(ShopWindowController.checkClose())
			{
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;

		case 110:
			m_boxOverWindowObj = new BoxOverWindowObj();
			m_boxOverWindowObj.open(1);
			// Shown when ShopManager.checkOverSelectData returns true for the item; no request is
			// sent, and the flow returns to SELECT once the window finishes.
			m_taskMan.addTail(m_boxOverWindowObj, 2, 2);
			m_phaseBuy++;
			break;
		case 111:
			if(m_boxOverWindowObj.checkFinish() == true)
			{
				m_boxOverWindowObj.kill();
				m_boxOverWindowObj = null;
				m_phaseBuy = 0;
				m_phase = PHASE.SELECT;
			}
			break;

		case 120:
			ShopWindowController.open(ShopWindowObj.TYPE.BUY_SPHERE, m_msg);
			m_phaseBuy++;
			break;
		case 121:
			if( ButtonManager.checkPressKey("スフィア購入へ", true) )
			{
				ShopWindowController.close();
				m_phaseBuy++;
			}
			else if( ButtonManager.checkPressKey("閉じる", true) )
			{
				ShopWindowController.close();
				// Reuses step 103, which waits for the close and returns to SELECT.
				m_phaseBuy = 103;
			}
			break;
		case 122:
			// The sphere purchase runs as a phase of its own and returns to step 123 of this flow.
			changeComPhase(PHASE.BUY_SPHERE);
			m_phaseBuy++;
			break;
		case 123:
			if( ShopWindowController.checkClose() )
			{
				if(m_selectData.m_pay == 2)
				{
					// The balance is read again because the sphere counts in UserInfo may have
					// changed in the purchase scene.
					m_selectPay = UserInfo.SPHERE_FREE + UserInfo.SPHERE_PAY;
				}
				else if(m_selectData.m_pay == 3)
				{
					m_selectPay = UserInfo.SPHERE_PAY;
				}
				m_phaseBuy++;
			}
			break;
		case 124:
			if( (UserInfo.SPHERE_FREE == 0 && UserInfo.SPHERE_PAY == 0)
			|| ( (m_selectData.m_pay == 2 || m_selectData.m_pay == 3) && m_selectData.m_price > m_selectPay ))
			{
				// Example: a price of 60 against 30 free and 40 paid spheres now passes, and step
				// 0 retries the purchase. With no spheres at all, or still short for a sphere
				// item, the flow ends through step 103. Gold and crystal items only face the
				// zero-sphere test.
				m_phaseBuy = 103;
			}
			else
			{
				m_phaseBuy = 0;
			}
			break;
		}
	}

	public void phaseBuySphere()
	{
		switch(m_phaseBuySphere)
		{
			case 0:
				// The purchase scene is restored on the next exec, and only then does control
				// return to the saved phase.
				BuySphereSceneManager.changeScene();
				m_phaseBuySphere++;
				break;
			case 1:
				BuySphereSceneManager.restoreScene();
				m_phaseBuySphere = 0;
				m_phase = m_phaseReturn;
				break;
		}
	}

	public void phaseComGetShop()
	{
		switch(m_phaseComGetShop)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField ("kind", "2");
				m_stWWW.setApiUrl("getShop.php");
				StWWWManager.add(m_stWWW);
				m_phaseComGetShop++;
				break;
			case 1:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					int sts = m_stWWW.m_jsonSts;
					if(sts != 0)
					{
						m_phaseComGetShop = 100;
						break;
					}

					// On status 0 the shop list is rebuilt and checked on the next frame; any
					// other status goes to step 100.
					ShopManager.createShop(m_stWWW.m_json);
					m_phaseComGetShop++;
				}
				break;
			case 2:
				ShopManager.checkItemShopData();
				m_phaseComGetShop = 0;
				m_phase = m_phaseReturn;
				break;

			case 100:

				// The server's msg text is shown in the buy phase's failure window, which returns
				// to SELECT rather than to m_phaseReturn.
				m_msg = m_stWWW.m_json.GetField("msg").str;
				m_phaseComGetShop = 0;
				m_phase = PHASE.BUY;
				m_phaseBuy = 100;
				break;
		}
	}

	public void phaseComMerchData()
	{
		switch(m_phaseComMerchData)
		{
			case 0:
				// A shop flagged with m_errer skips the request: step 200 clears the merchandise
				// list and returns.
				for(int idx=0; idx<ShopManager.m_shop.Count; idx++)
				{
					if(m_modeID == ShopManager.m_shop[idx].m_id && ShopManager.m_shop[idx].m_errer == true)
					{
						m_phaseComMerchData = 200;
						return;
					}
				}
				m_phaseComMerchData++;
				break;
			case 1:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField ("shopid", m_modeID.ToString());
				m_stWWW.setApiUrl("getMerch.php");
				StWWWManager.add(m_stWWW);
				m_phaseComMerchData++;
				break;
			case 2:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject now = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;
					// A non-zero status shows no message; step 3 returns with the merchandise list
					// left unchanged.
					if(sts != 0)
					{
						m_phaseComMerchData++;
						break;
					}

					ShopManager.createMerch(m_stWWW.m_json);
					m_phaseComMerchData++;
				}
				break;
			case 3:
				m_phaseComMerchData = 0;
				m_phase = m_phaseReturn;
				break;

			case 100:
				m_phaseComMerchData = 0;
				m_phase = PHASE.BUY;
				m_phaseBuy = 100;
				break;

			case 200:
				ShopManager.m_merch.Clear();
				m_phaseComMerchData = 0;
				m_phase = m_phaseReturn;
				break;
		}
	}

	public void phaseComBuyItem()
	{
		switch(m_phaseComBuyItem)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField ("mdid", m_receiveMerchID);
				m_stWWW.setApiUrl("buyItem.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBuyItem++;
				break;
			case 1:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					int sts = m_stWWW.m_jsonSts;
					if(sts != 0)
					{
						// Statuses 402, 403, 404 and 406 get fixed texts, and any other non-zero
						// status uses the server's msg field. Every failure ends in the buy
						// phase's failure window.
						if( sts == 402 )
						{
							m_msg = "販売期間外の商品です。";
						}
						else if( sts == 403 )
						{
							m_msg = "対象外の商品です。";
						}
						else if( sts == 404 )
						{
							m_msg = "対象外の商品です。";
						}
						else if( sts == 406 )
						{
							m_msg = "金額が不足しているため、\n購入できません。";
						}
						else
						{
							m_msg = m_stWWW.m_json.GetField("msg").str;
						}
						m_phaseComBuyItem = 100;
						break;
					}

					// The purchase result goes to ShopManager.createBuyItem before control returns
					// to step 52 of the buy flow.
					ShopManager.createBuyItem(m_stWWW.m_json);
					m_phaseComBuyItem++;
				}
				break;
			case 2:
				m_phaseComBuyItem = 0;
				m_phase = m_phaseReturn;
				break;

			case 100:
	
				m_phaseComBuyItem = 0;
				m_phase = PHASE.BUY;
				m_phaseBuy = 100;
				break;
		}
	}

	public void phaseComOpenShop()
	{
		switch(m_phaseComOpenShop)
		{
			case 0:
				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.addField ("shid", m_modeID.ToString());
				m_stWWW.addField ("iu", m_itemUse.ToString());	//0:使用しない　1:使用する
				m_stWWW.setApiUrl("openShop.php");
				StWWWManager.add(m_stWWW);
				m_phaseComOpenShop++;
				break;
			case 1:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					int sts = m_stWWW.m_jsonSts;
					if(sts != 0)
					{
						m_phaseComOpenShop = 100;
						break;
					}

					JSONObject jsonData = m_stWWW.m_json;
					// Each balance is updated only when its field is present, and a present
					// "30090301" field removes one of that item from the box.
					if( jsonData.GetField("ticket_g") != null )
					{
						UserInfo.SPHERE_FREE = (int)jsonData.GetField("ticket_g").n;
					}
					if( jsonData.GetField("ticekt_p") != null )
					{
						UserInfo.SPHERE_PAY = (int)jsonData.GetField("ticekt_p").n;
					}
					if( jsonData.GetField("30090301") != null )
					{
						BoxManager.removeItemSp(30090301, 1);
					}

					m_phaseComOpenShop++;
				}
				break;
			case 2:
				m_phaseComOpenShop = 0;
				m_phase = m_phaseReturn;
				break;

			case 100:
				// Without a msg field, m_msg keeps the text it already held.
				if( m_stWWW.m_json.GetField("msg") != null)
				{
					m_msg = m_stWWW.m_json.GetField("msg").str;
				}
				m_phaseComOpenShop = 0;
				m_phase = PHASE.BUY;
				m_phaseBuy = 100;
				break;
		}
	}

	//ポーター
	//ライダー
	//アイテムボックス
	//アイテムボックスSP
	public void phaseComBoxData()
	{
		// Runs up to four fetches in fixed order (getPorter.php, getRider.php, getItemBox.php,
		// getItems.php), each only when its ShopManager receive flag is set. A cleared flag skips
		// to the next pair of steps, and any non-zero status ends at step 100.
		switch(m_phaseComBoxData)
		{
			case 0:
				if(ShopManager.m_receiveFlagP == false)
				{
					m_phaseComBoxData = 2;
					break;
				}

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getPorter.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;

				break;
			case 1:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject now = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;
					if(sts == 0)
					{
						BoxManager.createPorter(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else
					{
						m_phaseComBoxData = 100;
					}
				}

				break;

			case 2:
				if(ShopManager.m_receiveFlagR == false)
				{
					m_phaseComBoxData = 4;
					break;
				}

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getRider.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;

				break;
			case 3:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					JSONObject now = m_stWWW.m_json;
					int sts = m_stWWW.m_jsonSts;
					if(sts == 0)
					{
						BoxManager.createRider(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else
					{
						m_phaseComBoxData = 100;
					}
				}
				break;

			case 4:
				if(ShopManager.m_receiveFlagIN == false)
				{
					m_phaseComBoxData = 6;
					break;
				}

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getItemBox.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;

				break;
			case 5:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					int sts = m_stWWW.m_jsonSts;
					if(sts == 0)
					{
						BoxManager.createItem(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else
					{
						m_phaseComBoxData = 100;
					}
				}
				break;

			case 6:
				if(ShopManager.m_receiveFlagIS == false)
				{
					m_phaseComBoxData = 8;
					break;
				}

				m_stWWW = new StWWW();
				m_stWWW.addFieldTUID();
				m_stWWW.setApiUrl("getItems.php");
				StWWWManager.add(m_stWWW);
				m_phaseComBoxData++;

				break;
			case 7:
				if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
				{
					int sts = m_stWWW.m_jsonSts;
					if(sts == 0)
					{
						BoxManager.createItemSp(m_stWWW.m_json);
						m_phaseComBoxData++;
					}
					else
					{
						m_phaseComBoxData = 100;
					}
				}
				break;

			case 8:
				m_phaseComBoxData = 0;
				m_phase = m_phaseReturn;
				break;

			case 100:
				// The msg from the failed response is shown in the buy phase's failure window,
				// which then returns to SELECT.
				m_msg = m_stWWW.m_json.GetField("msg").str;
				m_phaseComBoxData = 0;
				m_phase = PHASE.BUY;
				m_phaseBuy = 100;
				break;
		}
	}

}
