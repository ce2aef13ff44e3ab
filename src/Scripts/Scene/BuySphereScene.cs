/*
 * Runs the paid-sphere purchase screen as a state machine that advances one step per frame: exec
 * calls the method for the current m_phase, and each phase method moves through its own step
 * counter. At startup the scene checks account status, fetches the item list, initializes the
 * store and only then shows the products. A purchase goes through UnityStore, and each pending
 * purchase event is then confirmed by the server and confirmed with the store. The status,
 * leak-check and receipt sub-flows are entered through the shift methods, which record the calling
 * phase and return to it, so the caller's step counter resumes where it stopped. Errors open a
 * common OK dialog, and startup failures fade out and return to the previous scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class BuySphereScene : GameSceneBase
{
	/// <summary>
	/// Top-level states that exec dispatches on; a value with no case in exec, such as MAX, runs no
	/// phase logic, though tasks still execute.
	/// </summary>
	public enum PHASE
	{
		START,
		SELECT,
		IAP_INITIALIZE,
		CHECK_CONSUM_LEAK,
		COM_GETACCITEMS,
		COM_CONFIRMRECEIPT,
		COM_GETACCSTATUS,
		MAX
	}

	private TaskManager m_taskMan;

	private BuySphereScene.PHASE m_phase;

	/// <summary>
	/// Step counters, one per phase method; each method switches on its own counter, and a sub-flow
	/// resets its counter to 0 when it hands control back.
	/// </summary>
	private int m_phaseStart;

	private int m_phaseSelect;

	private int m_phaseIapInit;

	private int m_phaseCheckConsumeLeak;

	/// <summary>
	/// Return targets written by the shift methods from the phase active at the time of the shift,
	/// and restored when the sub-flow finishes.
	/// </summary>
	private BuySphereScene.PHASE m_returnPhaseComGetAccStatus;

	private BuySphereScene.PHASE m_returnPhaseCheckConsumeLeak;

	private BuySphereScene.PHASE m_returnPhaseComConfirmReceipt;

	private int m_phaseComAccItems;

	private int m_phaseComConfirmReceipt;

	private int m_phaseComGetAccStatus;

	/// <summary>
	/// Once set, exec calls SceneManager.returnScene after running tasks on every later frame.
	/// </summary>
	private bool m_returnSceneFlag;

	/// <summary>
	/// Set when receipt confirmation fails with a status other than 304; the next consume step then
	/// skips confirmPendingPurchase for that event and clears the flag, but still removes the event
	/// from the list.
	/// </summary>
	private bool m_errorNoExhaustionFlag;

	/// <summary>
	/// Paid sphere balance taken when a purchase starts; step 50 compares it with the balance left
	/// by receipt confirmation to decide whether the finish window appears.
	/// </summary>
	private int m_keepSphere;

	private PayProductInfo m_selectProductInfo;

	/// <summary>
	/// Purchase events waiting for processing; they are handled from the front, and
	/// phaseComConfirmReceipt reads element 0, so the list must not be empty when that phase is
	/// entered.
	/// </summary>
	private List<PurchaseEventArgs> m_peaList;

	private TopBarObj m_topBarObj;

	private PayProductObj m_payProductObj;

	private BuySphereFinishWindowObj m_buyFinishWindowObj;

	private WebviewWindowObj m_webWindowObj;

	private StWWW m_stWWW;

	public override void init()
	{
		ResourceBinder.setResourceGroup("BuySphereScene");
		this.m_taskMan = new TaskManager(6, 6);
		TexObj texObj = new TexObj();
		texObj.load(PATH_TEX.MENU_BG(2));
		texObj.setTransXYZ(0f, 0f, 50f);
		texObj.setCentering(true);
		this.m_taskMan.addTail(texObj, 0, 0);
		this.m_topBarObj = new TopBarObj();
		this.m_topBarObj.setup();
		this.m_topBarObj.pageTitle(53);
		this.m_taskMan.addTail(this.m_topBarObj, 2, 2);
		UserParamWindowObj userParamWindowObj = new UserParamWindowObj();
		userParamWindowObj.setTransTopXYZ(128f, -42f, 0f);
		userParamWindowObj.setup(1);
		this.m_taskMan.addTail(userParamWindowObj, 2, 2);
		MenuSideController.create(null);
		// The store wrapper is set up here, but products are registered later in
		// phaseIapInitialize, after phaseComGetAccItems has built the product info.
		UnityStore.initialize();
	}

	public override void exec()
	{
		GameMain.ortho();
		switch (this.m_phase)
		{
		case BuySphereScene.PHASE.START:
			this.phaseStart();
			break;
		case BuySphereScene.PHASE.SELECT:
			this.phaseSelect();
			break;
		case BuySphereScene.PHASE.IAP_INITIALIZE:
			this.phaseIapInitialize();
			break;
		case BuySphereScene.PHASE.CHECK_CONSUM_LEAK:
			this.phaseCheckConsumeLeak();
			break;
		case BuySphereScene.PHASE.COM_GETACCITEMS:
			this.phaseComGetAccItems();
			break;
		case BuySphereScene.PHASE.COM_CONFIRMRECEIPT:
			this.phaseComConfirmReceipt();
			break;
		case BuySphereScene.PHASE.COM_GETACCSTATUS:
			this.phaseComGetAccStatus();
			break;
		}
		// Tasks run after the phase logic, so objects added by a phase this frame also execute
		// this frame.
		this.m_taskMan.execTask();
		if (this.m_returnSceneFlag)
		{
			SceneManager.returnScene();
		}
	}

	public override void draw()
	{
		this.m_taskMan.drawTask();
		// Tasks marked by kill() are removed only here, after drawing.
		this.m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		this.m_taskMan = null;
		ResourceBinder.deleteResourceGroup("BuySphereScene");
		ResourceBinder.clearCache();
		MenuSideController.delete();
	}

	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("BuySphereScene");
	}

	public void createObjct()
	{
		this.m_payProductObj = new PayProductObj();
		// Depends on product info built by phaseComGetAccItems, so it may only run after that
		// phase, as in phaseStart step 4.
		this.m_payProductObj.setup(BuySphereSceneManager.getPayProductInfo());
		this.m_taskMan.addTail(this.m_payProductObj, 1, 1);
	}

	public void buttonScrollSleep(bool flag)
	{
		// During the main tutorial, input locking is left alone; the callers that use
		// ButtonManager.sleepAll directly do not have this check.
		if (TutorialManager.checkExecMain())
		{
			return;
		}
		ButtonManager.sleepAll(flag);
		ScrollManager.sleepAll(flag);
	}

	public void shiftCheckComGetAccStatus()
	{
		// Calling a shift overwrites the stored return phase, so the same sub-flow must not be
		// shifted into again before it returns.
		this.m_returnPhaseComGetAccStatus = this.m_phase;
		this.m_phase = BuySphereScene.PHASE.COM_GETACCSTATUS;
	}

	public void shiftCheckConsumeLeak()
	{
		this.m_returnPhaseCheckConsumeLeak = this.m_phase;
		this.m_phase = BuySphereScene.PHASE.CHECK_CONSUM_LEAK;
	}

	public void shiftComConfirmReceipt()
	{
		this.m_returnPhaseComConfirmReceipt = this.m_phase;
		this.m_phase = BuySphereScene.PHASE.COM_CONFIRMRECEIPT;
	}

	public void phaseStart()
	{
		// Every startup step waits for any running fade to finish first.
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		// The counter is advanced before each handoff, so every sub-phase that comes back to START
		// resumes at the next step: status check, then item fetch, then IAP init, then the product
		// list.
		switch (this.m_phaseStart)
		{
		case 0:
			SceneManager.fade(1, 8);
			this.buttonScrollSleep(true);
			this.m_phaseStart++;
			break;
		case 1:
			// phaseComGetAccStatus returns to START through m_returnPhaseComGetAccStatus, and this
			// switch then continues at step 2.
			this.shiftCheckComGetAccStatus();
			this.m_phaseStart++;
			break;
		case 2:
			// phaseComGetAccItems sets START itself on success instead of using a return field.
			this.m_phase = BuySphereScene.PHASE.COM_GETACCITEMS;
			this.m_phaseStart++;
			break;
		case 3:
			// phaseIapInitialize sets START only once the store reports WAIT; a CHECK_RECEIPT
			// state first runs the leak check, which returns to IAP_INITIALIZE so that the state
			// is polled again.
			this.m_phase = BuySphereScene.PHASE.IAP_INITIALIZE;
			this.m_phaseStart++;
			break;
		case 4:
			this.buttonScrollSleep(false);
			this.createObjct();
			this.m_phase = BuySphereScene.PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		switch (this.m_phaseSelect)
		{
		case 0:
			// Pending store events take priority over any button: they are settled by the leak
			// check, which returns here with the counter at 60 so that input is unlocked on the
			// next frame.
			if (UnityStore.getPurcheseEventCount() > 0)
			{
				this.shiftCheckConsumeLeak();
				this.buttonScrollSleep(true);
				this.m_phaseSelect = 60;
			}
			else if (ButtonManager.checkPressKey("戻る", true))
			{
				this.m_phaseSelect = 10;
			}
			else if (ButtonManager.checkPressKey("特定商取引", true))
			{
				this.m_phaseSelect = 30;
			}
			else if (ButtonManager.checkPressKey("資金決済法", true))
			{
				this.m_phaseSelect = 40;
			}
			else if (this.m_payProductObj.checkButtonBuy())
			{
				this.m_phaseSelect = 20;
				// The status check runs before the buy; it returns to SELECT with the counter
				// already at 20, so a failing status ends in the sale-stop dialog and the scene is
				// left without a purchase.
				this.shiftCheckComGetAccStatus();
				ButtonManager.sleepAll(true);
				ScrollManager.sleepAll(true);
			}
			break;
		case 10:
			SceneManager.fade(2, 8);
			this.m_phaseSelect++;
			break;
		case 11:
			this.m_returnSceneFlag = true;
			SceneManager.fade(1, 8);
			break;
		case 20:
			this.m_selectProductInfo = this.m_payProductObj.getSelectProductInfo();
			UnityStore.buy(this.m_selectProductInfo.m_productID, UserInfo.CLOSE_ID);
			this.m_phaseSelect++;
			// The balance is taken in the same frame as the buy request; UserInfo.SPHERE_PAY
			// changes only when phaseComConfirmReceipt reads ticket_p.
			this.m_keepSphere = UserInfo.SPHERE_PAY;
			ButtonManager.sleepAll(true);
			ScrollManager.sleepAll(true);
			break;
		case 21:
			// Polls the store each frame; a user cancel returns silently to the idle step, and any
			// other failure opens the reason dialog at step 100.
			if (UnityStore.getState() == UnityStore.STORE_STATE.CHECK_RECEIPT)
			{
				this.m_phaseSelect++;
			}
			else if (UnityStore.getState() == UnityStore.STORE_STATE.ERROR)
			{
				if (UnityStore.getPurchaseFailureReason() == PurchaseFailureReason.UserCancelled)
				{
					UnityStore.resetError();
					this.m_phaseSelect = 0;
					ButtonManager.sleepAll(false);
					ScrollManager.sleepAll(false);
				}
				else
				{
					this.m_phaseSelect = 100;
				}
			}
			break;
		case 22:
			// Steps 22–24 loop once per event: confirm the receipt with the server, confirm it
			// with the store unless the error flag is set, drop the head, and check again. An
			// empty list finishes receipt checking and goes to the balance comparison.
			this.m_peaList = UnityStore.getPurcheseEventList();
			if (this.m_peaList.Count > 0)
			{
				this.m_phaseSelect++;
			}
			else
			{
				UnityStore.finishCheckReceipt();
				this.m_phaseSelect = 50;
			}
			break;
		case 23:
			this.shiftComConfirmReceipt();
			this.m_phaseSelect++;
			break;
		case 24:
			if (this.m_errorNoExhaustionFlag)
			{
				this.m_errorNoExhaustionFlag = false;
			}
			else
			{
				// Confirmation uses the head event before it is removed below, so these steps must
				// stay in this order.
				UnityStore.confirmPendingPurchase(this.m_peaList[0]);
			}
			// The receipt is JSON whose Payload field is itself JSON carrying json and signature;
			// here both are only logged.
			ReceiptData receiptData = JsonUtility.FromJson<ReceiptData>(this.m_peaList[0].purchasedProduct.receipt);
			ReceiptPayloadData receiptPayloadData = JsonUtility.FromJson<ReceiptPayloadData>(receiptData.Payload);
			DebugLog.Log(receiptPayloadData.json);
			DebugLog.Log(receiptPayloadData.signature);
			this.m_peaList.RemoveAt(0);
			this.m_phaseSelect = 22;
			break;
		case 30:
			// Steps 30–32 and 40–42 are the same open, wait-for-close and teardown sequence for
			// two different web pages.
			this.m_webWindowObj = new WebviewWindowObj();
			this.m_webWindowObj.open("https://www.sphere-shop.example/webview/ibostl.html", 4);
			this.m_taskMan.addTail(this.m_webWindowObj, 2, 2);
			this.m_phaseSelect++;
			break;
		case 31:
			// The window closes on the close button, the Escape key (which Unity also reports for
			// the Android back key), or a CLOSE message from the page.
			if (ButtonManager.checkPressKey("閉じる", true) || Input.GetKeyDown(KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE"))
			{
				// close() only starts the closing; the window is killed in the next step once
				// checkCloseEnd reports that closing is done.
				this.m_webWindowObj.close();
				this.m_phaseSelect++;
			}
			break;
		case 32:
			if (this.m_webWindowObj.checkCloseEnd())
			{
				this.m_webWindowObj.kill();
				this.m_webWindowObj = null;
				this.m_phaseSelect = 0;
			}
			break;
		case 40:
			this.m_webWindowObj = new WebviewWindowObj();
			this.m_webWindowObj.open("https://www.sphere-shop.example/webview/nbotfsm.html", 3);
			this.m_taskMan.addTail(this.m_webWindowObj, 2, 2);
			this.m_phaseSelect++;
			break;
		case 41:
			if (ButtonManager.checkPressKey("閉じる", true) || Input.GetKeyDown(KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE"))
			{
				this.m_webWindowObj.close();
				this.m_phaseSelect++;
			}
			break;
		case 42:
			if (this.m_webWindowObj.checkCloseEnd())
			{
				this.m_webWindowObj.kill();
				this.m_webWindowObj = null;
				this.m_phaseSelect = 0;
			}
			break;
		case 50:
			// For example, a kept balance of 100 with a new balance of 100 returns to idle with no
			// window, while 100 and a new balance of 160 opens the finish window showing both
			// values.
			if (UserInfo.SPHERE_PAY <= this.m_keepSphere)
			{
				this.m_phaseSelect = 0;
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);
			}
			else
			{
				this.m_phaseSelect++;
			}
			break;
		case 51:
			this.m_buyFinishWindowObj = new BuySphereFinishWindowObj();
			this.m_buyFinishWindowObj.setup(this.m_keepSphere, UserInfo.SPHERE_PAY);
			this.m_taskMan.addTail(this.m_buyFinishWindowObj, 2, 2);
			this.m_phaseSelect++;
			break;
		case 52:
			if (ButtonManager.checkPressKey("OK", true))
			{
				this.m_buyFinishWindowObj.keepButtonScroll(false);
				this.m_buyFinishWindowObj.kill();
				this.m_buyFinishWindowObj = null;
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);
				this.m_phaseSelect = 0;
			}
			break;
		case 60:
			this.buttonScrollSleep(false);
			this.m_phaseSelect = 0;
			break;
		case 100:
		{
			DebugLog.Log("ERROR Dialog");
			string message = string.Empty;
			// A reason without a case, including UserCancelled, leaves the message empty; steps
			// 101–103 wait for the dialog to open, for OK and for the close, then unlock input.
			switch (UnityStore.getPurchaseFailureReason())
			{
			case PurchaseFailureReason.PurchasingUnavailable:
				message = "システムの購入機能が利用できません。";
				break;
			case PurchaseFailureReason.ExistingPurchasePending:
				message = "新たに購入をリクエストしましたが、すでに購入処理中でした。";
				break;
			case PurchaseFailureReason.ProductUnavailable:
				message = "ストアで購入できる商品ではありません。";
				break;
			case PurchaseFailureReason.SignatureInvalid:
				message = "課金レシートのシグネチャ検証に失敗しました。";
				break;
			case PurchaseFailureReason.PaymentDeclined:
				message = "支払いに問題がありました。";
				break;
			case PurchaseFailureReason.Unknown:
				message = "システムエラーが発生しました。";
				break;
			}
			CommonWindowController.open(CommonWindowObj.TYPE.OK, message, null);
			this.m_phaseSelect++;
			break;
		}
		case 101:
			if (CommonWindowController.checkOpen())
			{
				this.m_phaseSelect++;
			}
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				this.m_phaseSelect++;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose())
			{
				this.m_phaseSelect = 0;
				ButtonManager.sleepAll(false);
				ScrollManager.sleepAll(false);
			}
			break;
		}
	}

	public void phaseIapInitialize()
	{
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		switch (this.m_phaseIapInit)
		{
		case 0:
			// Registers the products built from the server item list with the store; m_connecting
			// stays true until one of the outcomes below clears it.
			UnityStore.setProduct(BuySphereSceneManager.getPayProductInfo());
			this.m_phaseIapInit++;
			LCViewController.m_connecting = true;
			break;
		case 1:
			if (UnityStore.getState() == UnityStore.STORE_STATE.CHECK_RECEIPT)
			{
				this.shiftCheckConsumeLeak();
				this.buttonScrollSleep(true);
				LCViewController.m_connecting = false;
			}
			else if (UnityStore.getState() == UnityStore.STORE_STATE.WAIT)
			{
				// m_phaseIapInit stays at 1, and phaseStart carries on at step 4 to build the
				// product list.
				this.m_phase = BuySphereScene.PHASE.START;
				this.buttonScrollSleep(false);
				LCViewController.m_connecting = false;
			}
			else if (UnityStore.getState() == UnityStore.STORE_STATE.ERROR)
			{
				// Unlike the purchase error path, this dialog ends in steps 104–105 with a
				// fade-out and a return to the previous scene.
				this.m_phaseIapInit = 100;
				LCViewController.m_connecting = false;
			}
			break;
		case 100:
		{
			DebugLog.Log("ERROR Dialog");
			string message = string.Empty;
			switch (UnityStore.getPurchaseFailureReason())
			{
			case PurchaseFailureReason.PurchasingUnavailable:
				message = "システムの購入機能が利用できません。";
				break;
			case PurchaseFailureReason.ExistingPurchasePending:
				message = "新たに購入をリクエストしましたが、すでに購入処理中でした。";
				break;
			case PurchaseFailureReason.ProductUnavailable:
				message = "ストアで購入できる商品ではありません。";
				break;
			case PurchaseFailureReason.SignatureInvalid:
				message = "課金レシートのシグネチャ検証に失敗しました。";
				break;
			case PurchaseFailureReason.PaymentDeclined:
				message = "支払いに問題がありました。";
				break;
			case PurchaseFailureReason.Unknown:
				message = "システムエラーが発生しました。";
				break;
			}
			CommonWindowController.open(CommonWindowObj.TYPE.OK, message, null);
			this.m_phaseIapInit++;
			break;
		}
		case 101:
			if (CommonWindowController.checkOpen())
			{
				this.m_phaseIapInit++;
			}
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				this.m_phaseIapInit++;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose())
			{
				this.m_phaseIapInit++;
			}
			break;
		case 104:
			SceneManager.fade(2, 8);
			this.m_phaseIapInit++;
			break;
		case 105:
			this.m_returnSceneFlag = true;
			SceneManager.fade(1, 8);
			break;
		}
	}

	public void phaseCheckConsumeLeak()
	{
		// Unlike the other phases, this one does not wait for fades; it reads the event list again
		// after each event is processed and ends when the list is empty.
		switch (this.m_phaseCheckConsumeLeak)
		{
		case 0:
			this.m_peaList = UnityStore.getPurcheseEventList();
			if (this.m_peaList.Count > 0)
			{
				this.m_phaseCheckConsumeLeak++;
			}
			else
			{
				this.m_phaseCheckConsumeLeak = 10;
			}
			break;
		case 1:
			this.shiftComConfirmReceipt();
			this.m_phaseCheckConsumeLeak++;
			break;
		case 2:
			if (this.m_errorNoExhaustionFlag)
			{
				this.m_errorNoExhaustionFlag = false;
			}
			else
			{
				// The store is confirmed after the server round trip in phaseComConfirmReceipt,
				// which returns here at step 2.
				UnityStore.confirmPendingPurchase(this.m_peaList[0]);
			}
			ReceiptData receiptData = JsonUtility.FromJson<ReceiptData>(this.m_peaList[0].purchasedProduct.receipt);
			ReceiptPayloadData receiptPayloadData = JsonUtility.FromJson<ReceiptPayloadData>(receiptData.Payload);
			DebugLog.Log("消費漏れ清算");
			DebugLog.Log(receiptPayloadData.json);
			DebugLog.Log(receiptPayloadData.signature);
			this.m_peaList.RemoveAt(0);
			this.m_phaseCheckConsumeLeak = 0;
			break;
		case 10:
			// Resetting the counter lets the next shiftCheckConsumeLeak start again at reading the
			// list.
			UnityStore.finishCheckReceipt();
			this.m_phase = this.m_returnPhaseCheckConsumeLeak;
			this.m_phaseCheckConsumeLeak = 0;
			break;
		case 11:
			break;
		}
	}

	public void phaseComGetAccItems()
	{
		switch (this.m_phaseComAccItems)
		{
		case 0:
			this.m_stWWW = new StWWW();
			// The request carries only the TUID and PID fields, and a successful response is
			// handed whole to BuySphereSceneManager to build the product info.
			this.m_stWWW.addFieldTUID();
			this.m_stWWW.addFieldPID();
			this.m_stWWW.setApiUrl("getAccItems.php");
			StWWWManager.add(this.m_stWWW);
			this.m_phaseComAccItems++;
			break;
		case 1:
			if (this.m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				JSONObject json = this.m_stWWW.m_json;
				int jsonSts = this.m_stWWW.m_jsonSts;
				if (jsonSts != 0)
				{
					// Any nonzero status sends this phase to step 100, which takes no action.
					this.m_phaseComAccItems = 100;
				}
				else
				{
					BuySphereSceneManager.createPayProduct(this.m_stWWW.m_json);
					this.m_phaseComAccItems++;
				}
			}
			break;
		case 2:
			this.m_phaseComAccItems = 0;
			this.m_phase = BuySphereScene.PHASE.START;
			break;
		case 100:
			break;
		}
	}

	public void phaseComConfirmReceipt()
	{
		switch (this.m_phaseComConfirmReceipt)
		{
		case 0:
			this.m_stWWW = new StWWW();
			this.m_stWWW.addFieldTUID();
			ReceiptData receiptData = JsonUtility.FromJson<ReceiptData>(this.m_peaList[0].purchasedProduct.receipt);
			ReceiptPayloadData receiptPayloadData = JsonUtility.FromJson<ReceiptPayloadData>(receiptData.Payload);
			// Sends the payload's json and signature fields from the head event to the server; the
			// event itself is removed by the caller.
			this.m_stWWW.addField("signed_data", receiptPayloadData.json);
			this.m_stWWW.addField("signature", receiptPayloadData.signature);
			this.m_stWWW.setApiUrl("confirmReceipt.php");
			StWWWManager.add(this.m_stWWW);
			this.m_phaseComConfirmReceipt++;
			break;
		case 1:
			if (this.m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				JSONObject json = this.m_stWWW.m_json;
				int jsonSts = this.m_stWWW.m_jsonSts;
				if (jsonSts != 0)
				{
					DebugLog.Log(this.m_stWWW.m_error);
					this.m_phaseComConfirmReceipt = 100;
				}
				else
				{
					if (json.GetField("ticket_p") != null)
					{
						// ticket_p replaces the local paid balance with the server value rather
						// than adding to it.
						UserInfo.SPHERE_PAY = (int)json.GetField("ticket_p").n;
					}
					int num = 0;
					if (json.GetField("addticketp") != null)
					{
						num = (int)json.GetField("addticketp").n;
					}
					if (num > 0)
					{
						// The product is looked up by the amount added; analytics are sent only
						// when the amount is positive and a product matches.
						PayProductInfo productInfoSphere = BuySphereSceneManager.getProductInfoSphere(num);
						if (productInfoSphere != null)
						{
							DebugLog.Log("スフィア追加数 : " + num.ToString());
							MyFoxManager.sendLtvPurchase(productInfoSphere.m_price);
							MyFoxManager.sendEventPurchase(productInfoSphere.m_inst, productInfoSphere.m_price);
						}
					}
					this.m_phaseComConfirmReceipt++;
				}
			}
			break;
		case 2:
			this.m_phaseComConfirmReceipt = 0;
			this.m_phase = this.m_returnPhaseComConfirmReceipt;
			break;
		case 100:
		{
			string message = string.Empty;
			int jsonSts2 = this.m_stWWW.m_jsonSts;
			// Status 304 returns at once with no dialog and the error flag left clear, so the
			// caller confirms the event with the store as in the success path.
			if (jsonSts2 == 304)
			{
				this.m_phaseComConfirmReceipt = 0;
				this.m_phase = this.m_returnPhaseComConfirmReceipt;
				return;
			}
			else
			{
				message = this.m_stWWW.m_jsonSts.ToString() + "\n" + this.m_stWWW.m_error;
				// Every other failure shows the status and error text and sets the flag, so the
				// caller skips store confirmation for this event.
				this.m_errorNoExhaustionFlag = true;
			}
			CommonWindowController.open(CommonWindowObj.TYPE.OK, message, null);
			this.m_phaseComConfirmReceipt++;
			break;
		}
		case 101:
			if (CommonWindowController.checkOpen())
			{
				this.m_phaseComConfirmReceipt++;
			}
			break;
		case 102:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				this.m_phaseComConfirmReceipt++;
			}
			break;
		case 103:
			if (CommonWindowController.checkClose())
			{
				this.m_phaseComConfirmReceipt = 0;
				this.m_phase = this.m_returnPhaseComConfirmReceipt;
			}
			break;
		}
	}

	public void phaseComGetAccStatus()
	{
		// Steps wait for any running fade, so this check starts only after the opening fade or a
		// fade started earlier has finished.
		if (!SceneManager.checkFadeEnd())
		{
			return;
		}
		switch (this.m_phaseComGetAccStatus)
		{
		case 0:
			this.m_stWWW = new StWWW();
			this.m_stWWW.setApiUrl("getAccStatus.php");
			StWWWManager.add(this.m_stWWW);
			this.m_phaseComGetAccStatus++;
			break;
		case 1:
			if (this.m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				JSONObject json = this.m_stWWW.m_json;
				int jsonSts = this.m_stWWW.m_jsonSts;
				// Only status 0 returns to the recorded phase; any other status opens a fixed
				// message dialog and ends by leaving the scene.
				if (jsonSts == 0)
				{
					this.m_phaseComGetAccStatus++;
				}
				else
				{
					this.m_phaseComGetAccStatus = 100;
				}
			}
			break;
		case 2:
			this.m_phaseComGetAccStatus = 0;
			this.m_phase = this.m_returnPhaseComGetAccStatus;
			break;
		case 100:
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "現在、有償スフィアの販売を停止しています。", null);
			this.m_phaseComGetAccStatus++;
			break;
		case 101:
			if (ButtonManager.checkPressKey("基本OK", true))
			{
				CommonWindowController.close();
				this.m_phaseComGetAccStatus++;
				// Input is locked after OK so nothing can be pressed while the scene fades out.
				this.buttonScrollSleep(true);
			}
			break;
		case 102:
			// A fade-out starts only if one is not already running; step 103 then sets the return
			// flag, and exec leaves the scene.
			if (!SceneManager.checkFadeOut())
			{
				SceneManager.fade(2, 8);
				this.m_phaseComGetAccStatus++;
			}
			break;
		case 103:
			this.m_returnSceneFlag = true;
			SceneManager.fade(1, 8);
			break;
		}
	}
}
