/*
 * Provides a shared scene layer. It owns a TaskManager holding the side menu, the common and shop
 * windows, the fade, the loading and connecting indicators and touch effects, and each exec call
 * drives several independent phase machines before the tasks themselves run. The machines poll
 * shared static state such as SceneManager flags, ButtonManager presses and the StWWWManager
 * request lists, and most of them do nothing until checkFadeEnd reports that no fade is active.
 * networkConnectExec sorts finished requests into success, error and timeout lists and then leads
 * the user through error windows, resends, a TUID refresh handled by errorComGetTUID, or a return
 * to the title. File saving and resource loading are started on background threads by polling
 * methods, and each thread reports completion through a finish flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;



//=========================================
//クラス：コモンシーン
//=========================================
public class CommonScene : GameSceneBase
{
    //==============================
    // enum
    //==============================
    private enum DRAW_ORDER
    {
        /// <summary>
        /// Layer indices handed to m_taskMan for drawing. MAX is never used as a layer; it only
        /// supplies the layer count to the TaskManager constructor in init.
        /// </summary>
        SIDE_MENU,
        EVENT,
        FADE,
        WINDOW,
        EFFECT,
        LOADING,
        DEBUG,
        MAX,
    };
    /// <summary>
    /// Execution layers, ordered differently from DRAW_ORDER: EVENT runs after WINDOW here but is
    /// drawn before FADE there. A task's update slot and its draw slot are therefore chosen
    /// independently. MAX gives the count passed to TaskManager.
    /// </summary>
    private enum EXEC_ORDER
    {
        SIDE_MENU,
        FADE,
        WINDOW,
        EVENT,
        EFFECT,
        LOADING,
        DEBUG,
        MAX,
    };
    /// <summary>
    /// CONNECT has the value 0 and is compared against m_jsonSts in networkConnectExec, so an
    /// errored request whose status is 0 is treated as a connection failure. The other statuses
    /// handled there are written as plain numbers.
    /// </summary>
    public enum COM_ERROR_TYPE
    {
        CONNECT,
        TIME_OUT,
        PARAM,
        MAX,
    };

    //==============================
    // メンバ変数
    //==============================
    /// <summary>
    /// タスクマネージャ
    /// </summary>
    TaskManager     m_taskMan;
    /// <summary>
    /// フェイドオブジェクト
    /// </summary>
    FadeObj         m_fadeObj;
    /// <summary>
    /// リソースロードスレッド終了フラグ
    /// </summary>
    bool m_resourceLoadThreadFinishFlag;
    /// <summary>
    /// リソースロードスレッド
    /// </summary>
    Thread m_resourceLoadThread;
    /// <summary>
    /// ファイルセーブスレッド終了フラグ
    /// </summary>
    bool m_fileSaveThreadFinishFlag;
    /// <summary>
    /// ファイルセーブスレッド
    /// </summary>
    Thread m_fileSaveThread;
    /// <summary>
    /// ロード完了
    /// </summary>
    bool m_nowLoadingFlag;
    /// <summary>
    /// ロード未設定
    /// </summary>
    bool m_nowLoadingNotFlag;
    /// <summary>
    /// メンテナンスメッセージ
    /// </summary>
    string m_maintenanceMsg;
    /// <summary>
    /// デバッグ：フェイズ
    /// </summary>
    int m_phaseDebug;
    /// <summary>
    /// デバッグ：デバッグメニューオブジェクト
    /// </summary>
    DebugMenuObj m_debugMenuObj;
    /// <summary>
    /// 接続：フェーズ
    /// </summary>
    int m_phaseConnect;
    /// <summary>
    /// 接続：TUID取得フェーズ
    /// </summary>
    int m_phaseGetTUID;
    /// <summary>
    /// リソース確認フェーズ
    /// </summary>
    int m_phaseCheckResource;
    /// <summary>
    /// ローディング表示タイマー
    /// </summary>
    int m_nowLoadingTimer;
    /// <summary>
    /// 通信開始表示タイマー
    /// </summary>
    int m_nowConnectingTimer;
    /// <summary>
    /// ローディングオブジェクト
    /// </summary>
	SS5AnimeObj m_loadingObj;
    /// <summary>
    /// 接続中オブジェクト
    /// </summary>
	SS5AnimeObj m_connectingObj;
	/// <summary>
	/// チェックデイフェーズ
	/// </summary>
	int m_phaseCheckDay;
    /// <summary>
    /// サイドメニューフェーズ
    /// </summary>
    int m_phaseMenuSide;
    /// <summary>
    /// サイドメニュー次の遷移
    /// </summary>
    int m_phaseMenuSideNext;
    /// <summary>
    /// webviewフェーズ
    /// </summary>
    int m_phaseWebview;
    /// <summary>
    /// コモンウィンドウオブジェクト
    /// </summary>
    CommonWindowObj m_windowObj;
    /// <summary>
    /// 進捗オブジェクト
    /// </summary>
    NumObj m_progressObj;
    /// <summary>
    /// チュートリアルイベントオブジェクト
    /// </summary>
    TutorialEventObj m_tutorialEventObj;
    /// <summary>
    /// ボックスが最大になってるか確認ウィンドウオブジェクト
    /// </summary>
    BoxOverWindowObj m_boxOverWindowObj;
    /// <summary>
    /// webウィンドウオブジェクト
    /// </summary>
    WebviewWindowObj m_webWindowObj;
    /// <summary>
    /// チェックリソースwww
    /// </summary>
    StWWW m_checkResWWW;
    /// <summary>
    /// エラーwww
    /// </summary>
    StWWW m_errorWWW;
    /// <summary>
    /// TUID受信www
    /// </summary>
    StWWW m_recWWW;
    /// <summary>
    /// 通信維持www
    /// </summary>
    StWWW m_keepWWW;
    /// <summary>
    /// デバッグ用www
    /// </summary>
    StWWW m_debugWWW;

    //==============================
    // コンストラクタ
    //==============================
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CommonScene()
    {
    }


    //==============================
    // パブリック関数（外から呼ばれる関数）
    //==============================
    /// <summary>
    /// 初期化
    /// </summary>
    public override void init()
    {
        // Both enums have seven layers before MAX, so either count covers every layer value that
        // addTail receives in this class.
        m_taskMan = new TaskManager((int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX);

		// These paths are registered before createObject runs, because the fade, the download
		// indicators, the progress digits and the touch effects load these same files by path.
		ResourceBinder.addTextureAlways("Graphics/Image/white01.png");
		ResourceBinder.addTextureAlways("Graphics/Image/mask.png");

        ResourceBinder.addSs5Always("Graphics/UI/anim/touch.bytes");
        ResourceBinder.addTextureAlways("Graphics/UI/tex/touch.png");

        ResourceBinder.addSs5Always("Graphics/UI/anim/common.bytes");
        ResourceBinder.addTextureAlways("Graphics/UI/tex/common.png");

        ResourceBinder.addSs5Always("Graphics/UI/anim/log.bytes");
        ResourceBinder.addTextureAlways("Graphics/UI/tex/log.png");

        ResourceBinder.addSs5Always("Graphics/UI/anim/download.bytes");
        ResourceBinder.addTextureAlways("Graphics/UI/tex/download.png");

		ResourceBinder.addTextureAlways(PATH_TEX.MENU_BG(2));
        createObject();
    }
    /// <summary>
    /// 実行
    /// </summary>
    public override void exec()
    {
        GameMain.ortho();

        // The helper steps run in a fixed order before m_taskMan.execTask, so windows and tasks
        // they open or add this frame are updated in the same frame. nowconnectingExec runs before
        // networkConnectExec, so the indicator reflects the request list as it stood before this
        // frame's finished requests were removed.
        touchEffect();
        backKeyExec();
		dayCheckExec();
        menuSideExec();
        checkResourceExec();
        nowloadingExec();
        nowconnectingExec();
        networkConnectExec();
        errorComGetTUID();
        asyncSaveFile();
        m_taskMan.execTask();

        //フォトライブWebviewのメッセージがあるならチェック
        if (WebviewMsgReciver.checkOrder("URL"))
        {
            Application.OpenURL(WebviewMsgReciver.getOrderItem());
            WebviewMsgReciver.resetOrder();
        }
    }

    public override void draw()
    {
        // Culling and depth testing are switched off before drawing, so overlap between tasks is
        // decided by drawing order rather than by depth.
        StRenderer.setCullingFlag(false);
        StRenderer.setDepthFlag(false);

        m_taskMan.drawTask();

        // Tasks flagged by kill() are purged here, after both execTask and drawTask have run for
        // the frame, rather than in the middle of either loop.
        m_taskMan.removeKillFlagTask();
    }

    public override void exit()
    {
        // Only the task manager reference is dropped. The static controller fields set in
        // createObject keep their objects.
        m_taskMan = null;
    }

    /// <summary>
    /// パラメータを初期化出来る唯一の場所
    /// </summary>
    public void resetParam()
    {
        // Returns every menu, connection, TUID, resource and day-check machine to phase 0 and
        // drops their request handles. The generic error path calls it at phase 305 just before
        // the title scene, so no half-finished flow resumes afterwards. m_phaseDebug and the
        // thread fields are not touched here.
        m_nowLoadingFlag = false;
        m_nowLoadingNotFlag = false;
        m_phaseConnect = 0;
        m_phaseGetTUID = 0;
        m_phaseCheckResource = 0;
        m_nowLoadingTimer = 0;
        m_nowConnectingTimer = 0;
		m_phaseCheckDay = 0;
        m_phaseMenuSide = 0;
        m_phaseMenuSideNext = 0;
        m_phaseWebview = 0;
        m_checkResWWW = null;
        m_errorWWW = null;
        m_recWWW = null;
        m_keepWWW = null;
    }
    /// <summary>
    /// オブジェクト生成
    /// </summary>
    public void createObject()
    {
        // Each object is added to m_taskMan and also published through a static controller field.
        // That field is how other code opens and closes the side menu and the windows without
        // holding a reference to this scene.
        MenuSideObj menuSideObj = new MenuSideObj();
        m_taskMan.addTail(menuSideObj, (int)DRAW_ORDER.SIDE_MENU, (int)EXEC_ORDER.SIDE_MENU);
        MenuSideController.m_menuSideObj = menuSideObj;

        CommonWindowObj commonWindowObj = new CommonWindowObj();
        m_taskMan.addTail(commonWindowObj, (int)EXEC_ORDER.WINDOW, (int)DRAW_ORDER.WINDOW);
        CommonWindowController.m_commonWindowObj = commonWindowObj;

        ShopWindowObj shopWindowObj = new ShopWindowObj();
        m_taskMan.addTail(shopWindowObj, (int)EXEC_ORDER.WINDOW, (int)DRAW_ORDER.WINDOW);
        ShopWindowController.m_shopWindowObj = shopWindowObj;

		// フェイドオブジェクト生成
		m_fadeObj = new FadeObj();
		// The fade is the white texture scaled to 1136 by 1136. Its starting colour is opaque
		// black (r 0, g 0, b 0, a 1), in the same argument order that setFade uses.
		m_fadeObj.load("Graphics/Image/white01.png");
		m_fadeObj.setScaleXYZ(1136f, 1136f, 1f);
		m_fadeObj.set(0f, 0f, 0f, 1f);
		m_taskMan.addTail(m_fadeObj, (int)EXEC_ORDER.FADE, (int)DRAW_ORDER.FADE);

        // 接続中アニメ
        m_connectingObj = new SS5AnimeObj();
        // Both indicators load the same download animation at the same bottom position (452, 96)
        // and differ only in sequence: 2 for connecting, 3 for loading. setSkipFlag(true) starts
        // them skipped, and nowconnectingExec and nowloadingExec rewrite the flag on every frame.
        m_connectingObj.load("Graphics/UI/anim/download.bytes");
        m_connectingObj.setTransBottomXYZ(452f, 96f, 0f);
        m_connectingObj.changeSeq(2, false);
        m_connectingObj.setColor(1f, 1f, 1f, 0.8f);
        m_taskMan.addTail(m_connectingObj, (int)DRAW_ORDER.LOADING, (int)EXEC_ORDER.LOADING);
        m_connectingObj.setSkipFlag(true);

        // ロード中アニメ
		m_loadingObj = new SS5AnimeObj();
		m_loadingObj.load("Graphics/UI/anim/download.bytes");
		m_loadingObj.setTransBottomXYZ(452f, 96f, 0f);
        m_loadingObj.changeSeq(3, false);
        m_loadingObj.setColor(1f, 1f, 1f, 0.8f);
        m_taskMan.addTail(m_loadingObj, (int)DRAW_ORDER.LOADING, (int)EXEC_ORDER.LOADING);
        m_loadingObj.setSkipFlag(true);

        // 進捗率
        m_progressObj = new NumObj(3, 16f);
        // The digits sit below the indicators at y 32 and start at 0. nowconnectingExec writes the
        // first request's percentage into them.
        m_progressObj.load("Graphics/UI/anim/common.bytes");
        m_progressObj.setNumTransBottomXYZ(452f, 32f, 0f);
        m_progressObj.setNumSeq(7);
        m_progressObj.setNum(0, true);
        m_taskMan.addTail(m_progressObj, (int)DRAW_ORDER.LOADING, (int)EXEC_ORDER.LOADING);
        m_progressObj.setSkipFlag(true);
    }
    /// <summary>
    /// フェード色設定
    /// </summary>
    public void setFade(float r, float g, float b, float a)
    {
        m_fadeObj.set(r, g, b, a);
    }
    /// <summary>
    /// フェード実行
    /// </summary>
    public void startFade(int type, int frame = 8)
    {
        // frame defaults to 8. This class only ever passes type 2, before a scene change, and
        // detects the end of the fade with checkFadeEnd.
        m_fadeObj.start(type, frame);
    }
    /// <summary>
    /// フェードが終了しているか
    /// </summary>
    public bool checkFadeEnd()
    {
        // A fade counts as ended whenever the fade object is inactive, whether it finished faded
        // in or faded out. The phase machines use this as their gate.
        if (m_fadeObj.isActive())
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// フェードインしているか
    /// </summary>
    public bool checkFadeIn()
    {
        return m_fadeObj.checkFadeIn();
    }
    /// <summary>
    /// フェードアウトしているか
    /// </summary>
    public bool checkFadeOut()
    {
        return m_fadeObj.checkFadeOut();
    }

    /// <summary>
    /// ロード完了フラグを立てる
    /// </summary>
    public void setNowLoadingFlag(bool flag)
    {
        m_nowLoadingFlag = flag;
    }
    /// <summary>
    /// ロード未設定フラグを立てる
    /// </summary>
    public void setNowLoadingNotFlag(bool flag)
    {
        m_nowLoadingNotFlag = flag;
    }

    /// <summary>
    /// タッチした時の演出
    /// </summary>
    public void touchEffect()
    {
        if (!SceneManager.m_touchEffectFlag) {
            return;
        }

        // One effect is spawned for each finger whose trigger fired this frame, so two fingers
        // touching down together produce two effects.
        for (int i = 0; i < StTouch.FINGER_MAX; i++) {
            if (StTouch.getTrigger(i)) {
                Vector2 touchPos = StTouch.getTriggerPos(i);

                //エフェクト生成
                TouchEffectObj touchEffectObj = new TouchEffectObj();
                touchEffectObj.load("Graphics/UI/anim/touch.bytes");
                touchEffectObj.setTransXYZ(touchPos.x, touchPos.y, 0f);
                touchEffectObj.changeSeq(0, false);
                touchEffectObj.setTick(2f);
                // No reference to the effect is kept, so this class never kills these effects
                // itself.
                m_taskMan.addTail(touchEffectObj, (int)DRAW_ORDER.EFFECT, (int)EXEC_ORDER.EFFECT);
            }
        }
    }

    /// <summary>
    /// バックキーの実行
    /// </summary>
    public void backKeyExec()
    {
        // チュートリアル中なら有効にしない
        if (TutorialManager.checkExecMain())
        {
            return;
        }

        // In Unity, Escape is also the Android back key. It is turned into presses of three named
        // buttons, so whichever of these buttons the current screen has can react.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonManager.press("戻る");
            ButtonManager.press("キャンセル");
            ButtonManager.press("基本キャンセル");
        }
    }

    /// <summary>
    /// 日付をまたいだか確認処理
    /// </summary>
    public void dayCheckExec()
    {
        // Waits until any fade has ended and no request is in flight, so the day-change notice
        // never interrupts a transition or a pending request.
        if (!checkFadeEnd())
        {
            return;
        }

        // 通信中は帰らない
        if (StWWWManager.checkConnect())
        {
            return;
        }

        // Phase 0 waits for SceneManager.m_nextDayFlag and phase 1 opens the OK window. Phase 2
        // waits for 基本OK, then puts all buttons and scrolls to sleep. Phase 3 starts fade type 2
        // over 8 frames. Phase 4 runs only after that fade ends, because of the gate above.
        switch (m_phaseCheckDay)
        {
            case 0:
                if (SceneManager.m_nextDayFlag) {
                    m_phaseCheckDay++;
                }
                break;
            // 日付が変わったことを伝える
            case 1:
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "日付が変わりました。", null);
                m_phaseCheckDay++;
                break;
            case 2:
                if (ButtonManager.checkPressKey("基本OK", true)) {
                    CommonWindowController.close();
                    ButtonManager.sleepAll(true);
                    ScrollManager.sleepAll(true);
                    m_phaseCheckDay++;
                }
                break;
            // フェードアウト
            case 3:
                SceneManager.fade(2, 8);
                m_phaseCheckDay++;
                break;
            // ホームへ戻りフェードイン
            case 4:
                SceneManager.changeScene(new MenuHomeScene());
                // The flag is cleared only after the scene change is requested, so each day change
                // is acted on once.
                SceneManager.m_nextDayFlag = false;
                m_phaseCheckDay = 0;
                break;
        }
    }

    /// <summary>
    /// リソース確認
    /// </summary>
    public void checkResourceExec()
    {
        if (!checkFadeEnd())
        {
            return;
        }

        switch (m_phaseCheckResource)
        {
            case 0:
                // The request flag is consumed on entry. If it is set again while a check is
                // running, another check starts after this one returns to phase 0.
                if (SceneManager.m_checkResourceFlag) {
                    SceneManager.m_checkResourceFlag = false;
                    m_phaseCheckResource = 10;
                }
                break;
            // 最新のリソースを確認する
            case 10:
                // The request carries the TUID, PID and app version fields plus the locally stored
                // resource version as resv.
                m_checkResWWW = new StWWW();
                m_checkResWWW.addFieldTUID();
                m_checkResWWW.addFieldPID();
                m_checkResWWW.addFieldAPPV();
                m_checkResWWW.addField("resv", UserInfo.RESOURCE_DATA_VERSION);
                m_checkResWWW.setApiUrl("checkResource.php");
                StWWWManager.add(m_checkResWWW);
                m_phaseCheckResource++;
                break;
            // 比較して処理を分ける
            case 11:
                // The same handle is polled on every frame. If the request errors,
                // networkConnectExec may reset and re-add this very object, so polling continues
                // on the same instance.
                if (m_checkResWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject json = m_checkResWWW.m_json;
                    int jsonSts = m_checkResWWW.m_jsonSts;
                    string masterVersion = json.GetField("masv").str;

                    // 通信成功
                    // マスターバージョンが違う
                    // リソースバージョンが違う
                    if (jsonSts == 0 && UserInfo.MASTER_DATA_VERSION == masterVersion) {
                        m_phaseCheckResource++;
                    } else {
                        if (json.GetField("res_ver") != null) {
                            UserInfo.RESOURCE_DATA_VERSION = json.GetField("res_ver").str;
                        }
                        m_phaseCheckResource = 20;
                    }
                }
                break;
            // www解放して終了
            case 12:
                m_checkResWWW = null;
                m_phaseCheckResource = 0;
                SceneManager.m_checkResourceFinishFlag = true;
                break;
            // フェード完了待ち
            case 20:
                // A fade out is started only if the screen is not already faded out. The next call
                // returns early until the fade ends, so phase 21 switches scenes behind a finished
                // fade.
                if (!checkFadeOut()) {
                    startFade(2);
                }
                m_phaseCheckResource++;
                break;
            // リソースダウンロードシーン開始前処理
            case 21:
                // The whole reply JSON is passed to ResourceDownloadSceneManager before the handle
                // is dropped. Both end branches set SceneManager.m_checkResourceFinishFlag, so the
                // requester sees completion either way.
                ResourceDownloadSceneManager.changeScene(m_checkResWWW.m_json);
                m_checkResWWW = null;
                m_phaseCheckResource = 0;
                SceneManager.m_checkResourceFinishFlag = true;
                break;
        }
    }

    /// <summary>
    /// menuside処理
    /// </summary>
    public void menuSideExec()
    {
        if (!checkFadeEnd())
        {
            return;
        }

        // 通信中は処理をしない
        if (StWWWManager.checkConnect())
        {
            return;
        }

        // Phase map: 0 is closed and 1 is open and waiting for a choice. 10–19 are scene changes
        // and 30–32 the news webview. 50–52 confirm the removal of incomplete teams, 60 fades and
        // then jumps to m_phaseMenuSideNext, and 100–101 show the box-full notice.
        switch (m_phaseMenuSide)
        {
            // メニューを開く
            case 0:
                // The press only asks the menu to open. The phase advances when checkOpen reports
                // the menu open, so phase 0 holds while the menu is still opening.
                if (ButtonManager.checkPressKey("SIDE_OPEN", true))
                {
                    MenuSideController.open();
                }
                if(MenuSideController.checkOpen())
                {
                    m_phaseMenuSide++;
                }
                break;
            // 各メニュー遷移
            case 1:
                // 閉じる
                if (ButtonManager.checkPressKey("SIDE_CLOSE", true))
                {
                    MenuSideController.close();
                }
                // Closing is checked before any item button, so when the close finishes in the
                // same frame as an item press, the press is not acted on.
                if (MenuSideController.checkClose())
                {
                    m_phaseMenuSide = 0;

                // メニュー
                } else if (ButtonManager.checkPressKey("SIDE_HOME", true)) {
                    menuSideNextScenePhase(10);
                } else if (ButtonManager.checkPressKey("SIDE_R&P", true)) {
                    menuSideNextScenePhase(11);
                } else if (ButtonManager.checkPressKey("SIDE_RUN", true)) {
                    // SIDE_RUN is the only item that checks box capacity. When BoxManager reports
                    // any type other than NON, the box-full window (phase 100) opens instead and
                    // the side menu stays open.
                    if(BoxManager.checkBoxOver() != BoxManager.BOX_TYPE.NON)
                    {
                        // ボックスが最大なら開かない
                        m_phaseMenuSide = 100;
                    } else {
                        menuSideNextScenePhase(12);
                    }
                } else if (ButtonManager.checkPressKey("SIDE_GAC", true)) {
                    menuSideNextScenePhase(13);
                } else if (ButtonManager.checkPressKey("SIDE_FRI", true)) {
                    menuSideNextScenePhase(14);
                } else if (ButtonManager.checkPressKey("SIDE_BOX", true)) {
                    menuSideNextScenePhase(15);
                } else if (ButtonManager.checkPressKey("SIDE_SHO", true)) {
                    menuSideNextScenePhase(16);
                } else if (ButtonManager.checkPressKey("SIDE_ETC", true)) {
                    menuSideNextScenePhase(17);
                } else if (ButtonManager.checkPressKey("SIDE_MIS", true)) {
                    menuSideNextScenePhase(18);
                } else if (ButtonManager.checkPressKey("SIDE_RANK", true)) {
                    menuSideNextScenePhase(19);

                // ニュースを開く
                } else if(ButtonManager.checkPressKey("SIDE_ANN", true)) {
                    m_phaseMenuSide = 30;
                }
                break;
            // ホームへ遷移
            case 10:
                // Each destination deletes the side menu, resets the phase to 0 and requests its
                // scene in the same frame. Case 12 also sets StageSelectManager.m_mode to HOME
                // before building its scene.
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new MenuHomeScene());
                break;
            // R&P開く
            case 11:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new PRMenuScene());
                break;
            // バトル開く
            case 12:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                StageSelectManager.m_mode = StageSelectManager.MODE.HOME;
                SceneManager.changeScene(new StageSelectScene());
                break;
            // ガチャ開く
            case 13:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new GachaScene());
                break;
            // フレンド開く
            case 14:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new FriendScene());
                break;
            // 受信BOX開く
            case 15:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new ReceiveBoxScene());
                break;
            // ショップ開く
            case 16:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new ShopMenuScene());
                break;
            // オプション開く
            case 17:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new OtherMenuScene());
                break;
            // ３迷宮開く
            case 18:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new MissionScene());
                break;
            // ランキング開く
            case 19:
                MenuSideController.delete();
                m_phaseMenuSide = 0;
                SceneManager.changeScene(new RankingStageSelectScene());
                break;

            // ニュースを開く
            case 30:
                // ニュース一覧を取る
                UserInfo.updataReadNewsList();
                // ウィンドウを開く
                m_webWindowObj = new WebviewWindowObj();
                // The webview window is added as a task and kept in m_webWindowObj, so phases
                // 31–32 can close and kill it.
                m_webWindowObj.openSide(StWWW.NEWS_SERVER_ADDRESS, WebviewWindowObj.SIDE_TYPE.NEWS);
                m_taskMan.addTail(m_webWindowObj, (int)EXEC_ORDER.WINDOW, (int)DRAW_ORDER.WINDOW);
                m_phaseMenuSide++;
                break;
            // 閉じるボタン待ち
            case 31:
                // Any of three signals closes the window: the 閉じる button, Escape read directly, or
                // a CLOSE order from the webview page. backKeyExec still turns the same Escape
                // press into its own button presses earlier in the frame.
                if (ButtonManager.checkPressKey("閉じる", true) || Input.GetKeyDown(KeyCode.Escape) || WebviewMsgReciver.checkOrder("CLOSE")) {
                    m_webWindowObj.close();
                    m_phaseMenuSide++;
                }
                break;
            // 閉じる
            case 32:
                // The kill waits until checkCloseEnd reports true, so the close finishes first.
                // The phase then returns to 1 with the side menu still open.
                if (m_webWindowObj.checkCloseEnd()) {
                    m_webWindowObj.kill();
                    m_webWindowObj = null;
                    m_phaseMenuSide = 1;
                }
                break;


            // メンバーが足りないチームは削除されることを伝える
            case 50:
                // Every destination passes through here first. If OrganaizationManager reports a
                // missing team, a confirm window warns that incomplete pairs are discarded;
                // otherwise phase 60 runs on the next frame. Example: SIDE_GAC stores 13, goes 50
                // → 60, then fades and opens GachaScene.
                if (OrganaizationManager.checkMissingTeam())
                {
                    m_phaseMenuSide++;
                }else{
                    m_phaseMenuSide = 60;
                    break;
                }
                break;
            case 51:
                CommonWindowController.open(CommonWindowObj.TYPE.DC, "ポーター、ライダーのどちらかが空の組み合わせは\n破棄されます。", null);
                    m_phaseMenuSide++;
                break;
            case 52:
                // Confirm continues to the fade. Cancel sets phase 0, and if checkOpen still
                // reports the menu open, case 0 moves straight back to 1 on the next frame.
                if (ButtonManager.checkPressKey("基本決定", true)) {
                    CommonWindowController.close();
                    m_phaseMenuSide = 60;
                } else if(ButtonManager.checkPressKey("基本キャンセル", true)) {
                    CommonWindowController.close();
                    m_phaseMenuSide = 0;
                }
                break;


            // フェード遷移
            case 60:
                // The fade starts and the phase jumps straight to the stored destination. Because
                // this method returns early until checkFadeEnd is true, the destination case (13
                // for Gacha, for example) runs only after the fade completes.
                startFade(2);
                m_phaseMenuSide = m_phaseMenuSideNext;
                break;

            // ボックスが最大だと告知
            case 100:
                m_boxOverWindowObj = new BoxOverWindowObj();
                m_boxOverWindowObj.open(0);
                m_taskMan.addTail(m_boxOverWindowObj, (int)EXEC_ORDER.WINDOW, (int)DRAW_ORDER.WINDOW);
                m_phaseMenuSide++;
                break;
            case 101:
                // The notice window is killed and released only after it reports finished, and the
                // phase returns to the open menu at 1.
                if (m_boxOverWindowObj.checkFinish())
                {
                    m_boxOverWindowObj.kill();
                    m_boxOverWindowObj = null;
                    m_phaseMenuSide = 1;
                }
                break;
        }
    }

    /// <summary>
    /// サイドメニュー次の遷移フェーズを立てる
    /// </summary>
    public void menuSideNextScenePhase(int phase)
    {
        m_phaseMenuSideNext = phase;
        m_phaseMenuSide = 50;
    }

    /// <summary>
    /// チュートリアルイベント開始
    /// </summary>
    public void eventStartTutorial(string path)
    {
        // Starting a tutorial event replaces any running one: the old event is killed first, so at
        // most one event object is held.
        if (m_tutorialEventObj != null)
        {
            m_tutorialEventObj.kill();
            m_tutorialEventObj = null;
        }

        m_tutorialEventObj = new TutorialEventObj();
        m_tutorialEventObj.load(path);
        m_taskMan.addTail(m_tutorialEventObj, (int)EXEC_ORDER.EVENT, (int)DRAW_ORDER.EVENT);
    }
    /// <summary>
    /// チュートリアルイベント終了
    /// </summary>
    public void eventFinishTutorial()
    {
        if (m_tutorialEventObj != null)
        {
            m_tutorialEventObj.kill();
            m_tutorialEventObj = null;
        }
    }
    /// <summary>
    /// チュートリアルイベント終了したか
    /// </summary>
    public bool checkEventEndTutorial()
    {
        // With no event object this reports ended, so a caller polling it does not wait when no
        // tutorial was started or after eventFinishTutorial.
        if (m_tutorialEventObj != null)
        {
            return m_tutorialEventObj.checkEnd();
        }

        return true;
    }

    /// <summary>
    /// UI演出用ロード中表示
    /// </summary>
    public void nowloadingExec()
    {
        // Copies LCViewController.m_loading into the loading animation's skip flag on every frame,
        // so the animation always follows the current value.
        if (LCViewController.m_loading) {
            m_loadingObj.setSkipFlag(false);
        } else {
            m_loadingObj.setSkipFlag(true);
        }
    }
    /// <summary>
    /// UI演出用ロード中表示
    /// </summary>
    public void nowconnectingExec()
    {
        // The connecting animation shows while StWWWManager.checkConnect is true or
        // LCViewController.m_connecting is set. The digits show only for real requests and only
        // when m_progressNum allows them.
        if (StWWWManager.checkConnect() || LCViewController.m_connecting) {
            m_connectingObj.setSkipFlag(false);


            if (StWWWManager.checkConnect())
            {
                // Only m_wwwList[0] is read, so with several queued requests the number follows
                // the first one. The multiply and int cast truncate: progress 0.456 becomes 45.
                m_progressObj.setNum((int)(StWWWManager.m_wwwList[0].m_www.progress * 100f), true);
                m_progressObj.setSkipFlag(!LCViewController.m_progressNum);
            } else {
                m_progressObj.setSkipFlag(true);
            }
        } else {
            m_connectingObj.setSkipFlag(true);
            m_progressObj.setSkipFlag(true);
        }
    }

    /// <summary>
    /// 通信エラー共通処理
    /// </summary>
    public void networkConnectExec()
    {
        // First every request in the shared list is classified by state. Then one error dialog at
        // a time is run from the error and timeout lists.
        List<StWWW> wwwList = StWWWManager.m_wwwList;
        StWWW stWww = null;

        // 全て確認してたまっているものを処理する
        for (int i = 0; i < wwwList.Count; i++)
        {
            // Removing at i and then decrementing i keeps the loop on the element that shifted
            // into slot i. Example: with [A, B], A completes, RemoveAt(0) leaves [B], i becomes
            // −1, and the loop increment brings it back to 0 to examine B.
            stWww = wwwList[i];
            switch (stWww.m_state)
            {
                case StWWW.STATE.COMPLETE_CONFIRM:
                    // エラー時は保留しておいて通信の事実だけ伝える
                    if (stWww.m_errorContinue) {
                        // With m_errorContinue set, the request is marked COMPLETE and leaves the
                        // list without any parsing, so its m_json and m_jsonSts stay as they were
                        // and its owner judges the result.
                        stWww.m_state = StWWW.STATE.COMPLETE;
                        wwwList.RemoveAt(i);
                        i--;
                    // 通信を成功にして、
                    } else if (stWww.m_jsonDataFlag) {
                        try {
                            // sts becomes m_jsonSts and an optional msg becomes m_error. Any
                            // exception thrown while parsing or reading sts sets status 100000 and
                            // keeps the raw body as the error, which phase 300 shows through
                            // openError.
                            stWww.m_json = new JSONObject(stWww.m_www.text, -2, false, false);
                            stWww.m_jsonSts = (int)stWww.m_json.GetField("sts").n;

                            if (stWww.m_json.GetField("msg") != null) {
                                stWww.m_error = stWww.m_json.GetField("msg").str;
                            }
                        } catch (System.Exception) {
                            stWww.m_jsonSts = 100000;
                            stWww.m_error = stWww.m_www.text;
                        }

                        // サーバーエラーはerrorリストに追加する
                        if (stWww.m_jsonSts >= 500) {
                            StWWWManager.m_wwwErrorList.Add(stWww);
                            wwwList.RemoveAt(i);
                            i--;

                        // 通信成功処理
                        } else {
                            stWww.m_state = StWWW.STATE.COMPLETE;
                            wwwList.RemoveAt(i);
                            i--;
                        }

                        // テキスト須サーバーエラー以外の全てだ
                    } else {
                        // Requests not flagged for JSON are completed without their body being
                        // inspected.
                        stWww.m_state = StWWW.STATE.COMPLETE;
                        wwwList.RemoveAt(i);
                        i--;
                    }
                    break;
                case StWWW.STATE.ERROR:
                    // 通信失敗
                    if (stWww.m_retryCount < 5) {
                        if (stWww.m_retryInterval < 30) {
                            stWww.m_retryInterval++;
                        }else {
                            stWww.m_retryInterval = 0;
                            stWww.m_retryCount++;
                            stWww.resetResult();
                            DebugLog.Log("リトライ : " + stWww.m_retryCount);
                        }
                    } else {
                        StWWWManager.m_wwwErrorList.Add(stWww);
                        wwwList.RemoveAt(i);
                        i--;
                        continue;
                    }
                    break;
                case StWWW.STATE.TIME_OUT:
                    // Timeouts are queued without any retry and leave the active list at once.
                    StWWWManager.m_wwwTimeOutList.Add(stWww);
                    wwwList.RemoveAt(i);
                    i--;
                    break;
            }
        }

        // エラーかタイムアウトが溜まっていたら処理開始
        if (StWWWManager.m_wwwErrorList.Count == 0 && StWWWManager.m_wwwTimeOutList.Count == 0) {
            // If both lists are empty, the dialog phases are not advanced this frame.
            return;
        }

        // 処理
        switch (m_phaseConnect)
        {
            case 0:
                // パラメータ処理以外は終わる前
                if (StWWWManager.m_wwwErrorList.Count != 0)
                {
                    // Only the head of the error list is handled, and errors take priority over
                    // timeouts. The entry stays in its list while its dialog runs, so later frames
                    // still see the same head.
                    m_errorWWW = StWWWManager.m_wwwErrorList[0];

                    switch (m_errorWWW.m_jsonSts)
                    {
                        // コネクトエラー
                        case (int)COM_ERROR_TYPE.CONNECT:
                            m_phaseConnect = 100;
                            break;
                        // TUID削除
                        case 800:
                            // TUIDを再度取得する処理へ
                            m_phaseGetTUID = 10;

                            // 元の通信の変数をクラス全体へ退避
                            m_keepWWW = m_errorWWW;
                            // For status 800, the original request is parked in m_keepWWW and
                            // removed from the error list at once, and errorComGetTUID takes over
                            // from its phase 10. m_phaseConnect stays 0, so another queued error
                            // can be shown meanwhile.
                            m_errorWWW = null;
                            StWWWManager.m_wwwErrorList.RemoveAt(0);
                            break;
                        // メンテナンス中
                        case 801:
                            // メンテナンスメッセージ取得
                            m_maintenanceMsg = null;
                            // Status 801 reads an optional mainte text. Without it, phase 1000
                            // shows a fixed maintenance message.
                            if (m_errorWWW.m_json.GetField("mainte") != null) {
                                m_maintenanceMsg = m_errorWWW.m_json.GetField("mainte").str;
                            }

                            m_phaseConnect = 1000;
                            break;
                        // チュートリアルをやり直す
                        case 802:
                            m_phaseConnect = 1010;
                            break;
                        // OS異常、バージョン異常
                        case 901:
                        // Statuses 901 and 902 share the unsupported-OS window, which ends in
                        // Application.Quit.
                        case 902:
                            m_phaseConnect = 1020;
                            break;
                        // ストア移動
                        case 903:
                            m_phaseConnect = 1030;
                            break;
                        // Every other status, including 100000 and any code of 500 or more without
                        // its own case, goes to the generic window at 300, which returns to the
                        // title.
                        default:
                            // その他のエラー
                            m_phaseConnect = 300;
                            break;
                    }

                // TOエラーならタイムアウト処理へ
                } else if (StWWWManager.m_wwwTimeOutList.Count != 0)
                {
                    // A timeout is handled only when the error list is empty.
                    m_errorWWW = StWWWManager.m_wwwTimeOutList[0];
                    m_phaseConnect = 200;
                }
                break;
            // 通信エラー
            case 100:
                // m_defaultActive is forced to true only while the window is opened and then
                // restored, so the window opens with that setting while other code sees the old
                // value afterwards. The same save, set and restore steps repeat in every dialog
                // opener below.
                bool temp = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;

                string err1 = "◆通信エラー◆";
                string sErr = string.Empty;
                sErr += "通信に失敗しました。\n"
                      + "通信環境の良い場所に移動するか、\n"
                      + "または、時間をおいて再度お試しください。";
                // The fixed connection message also overwrites m_errorWWW.m_error.
                m_errorWWW.m_error = sErr;
                CommonWindowController.open(CommonWindowObj.TYPE.OK, sErr, err1);

                ButtonManager.m_defaultActive = temp;
                m_phaseConnect++;
                break;
            // Phases 101 to 103 advance one condition per frame: the window finished opening, 基本OK
            // pressed, the window finished closing. The 200 and 300 series repeat this pattern.
            case 101:
                if (CommonWindowController.checkOpen())
                {
                    m_phaseConnect++;
                }
                break;
            case 102:
                if (ButtonManager.checkPressKey("基本OK", true))
                {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 103:
                if (CommonWindowController.checkClose())
                {
                    m_phaseConnect++;
                }
                break;
            case 104:
                // The same request object is reset and its retry counter cleared, giving it five
                // fresh automatic retries. It is re-added to the manager before leaving the error
                // list, so code polling that object keeps waiting on it.
                m_errorWWW.resetResult();
                m_errorWWW.resetRetryCount();
                StWWWManager.add(m_errorWWW);
                StWWWManager.m_wwwErrorList.RemoveAt(0);
                m_errorWWW = null;
                m_phaseConnect = 0;
                break;
            // タイムアウト
            case 200:
                bool temp1 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "接続がタイムアウトしました。\n"
                                          + "通信環境の良い場所に移動するか、\n"
                                          + "または、時間をおいて再度お試しください。", "◆タイムアウト◆");
                ButtonManager.m_defaultActive = temp1;
                m_phaseConnect++;
                break;
            case 201:
                if (CommonWindowController.checkOpen())
                {
                    m_phaseConnect++;
                }
                break;
            case 202:
                if (ButtonManager.checkPressKey("基本OK", true))
                {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 203:
                if (CommonWindowController.checkClose())
                {
                    m_phaseConnect++;
                }
                break;

            case 204:
                // Timeouts are resent without resetRetryCount, so any retry count from earlier
                // failures is kept.
                m_errorWWW.resetResult();
                StWWWManager.add(m_errorWWW);
                StWWWManager.m_wwwTimeOutList.RemoveAt(0);
                m_errorWWW = null;
                m_phaseConnect = 0;
                break;
            // エラー発生
            case 300:
                bool temp2 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;

                // Status 100000 marks a body that could not be read as JSON. Its raw text is shown
                // through openError instead of the normal window with the return-to-title line.
                if (m_errorWWW.m_jsonSts == 100000) {
                    CommonWindowController.openError(CommonWindowObj.TYPE.OK, m_errorWWW.m_error);
                } else {
                    CommonWindowController.open(CommonWindowObj.TYPE.OK, m_errorWWW.m_error + "\n\nタイトル画面に戻ります。", null);
                }
                ButtonManager.m_defaultActive = temp2;
                m_phaseConnect++;
                break;
            case 301:
                if (CommonWindowController.checkOpen())
                {
                    m_phaseConnect++;
                }
                break;
            case 302:
                if (ButtonManager.checkPressKey("基本OK", true))
                {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 303:
                if (CommonWindowController.checkClose())
                {
                    m_phaseConnect++;
                }
                break;
            case 304:
                // Maintenance (1002) and the data-transferred flow (1012) also jump here. The fade
                // is started unless the screen is already faded out, and 305 checks checkFadeEnd
                // itself because this method has no fade gate at its top.
                if (!checkFadeOut())
                {
                    startFade(2);
                }
                m_phaseConnect++;
                break;
            case 305:
                if (checkFadeEnd())
                {
                    // After the fade, the request is marked COMPLETE and dropped, every phase and
                    // handle is cleared through resetParam, and StWWWManager.init runs before the
                    // title scene is requested.
                    m_errorWWW.m_state = StWWW.STATE.COMPLETE;
                    StWWWManager.m_wwwErrorList.RemoveAt(0);
                    m_phaseConnect = 0;
                    m_errorWWW = null;
                    m_recWWW = null;
                    m_keepWWW = null;
                    resetParam();
                    m_phaseGetTUID = 0;
                    StWWWManager.init();
                    SceneManager.changeScene(new TitleScene());
                }
                break;
            // メンテナンス中
            case 1000:
                bool temp3 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;
                // メンテメッセージが設定されている場合
                if (m_maintenanceMsg != null)
                {
                    // Escaped text sequences (backslash r backslash n, then backslash n) become
                    // real newlines. The first line is the window title and the remaining lines
                    // form the body. Example: "A\nB\nC" gives title "A" and body "B" newline "C";
                    // a one-line message gives a title and an empty body.
                    string m = m_maintenanceMsg.Replace("\\r\\n", "\n");
                    m = m.Replace("\\n", "\n");
                    string[] maintes = m.Split('\n');
                    string title = maintes[0];
                    string mainte = string.Empty;
                    
                    for (int i = 1; i < maintes.Length; i++)
                    {
                        mainte += maintes[i];
                        // A newline goes between lines but not after the last one.
                        if (i + 1 != maintes.Length)
                        {
                            mainte += "\n";
                        }
                    }

                    CommonWindowController.openCentering(CommonWindowObj.TYPE.OK, mainte, title);
                }else{

                    CommonWindowController.open(CommonWindowObj.TYPE.OK, "\n\nメンテナンスをしています。", "メンテナンス中");
                }

                ButtonManager.m_defaultActive = temp3;
                m_phaseConnect++;
                break;
            case 1001:
                if (ButtonManager.checkPressKey("基本OK", true))
                {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 1002:
                if (CommonWindowController.checkClose())
                {
                    m_phaseConnect = 304;
                }
                break;
            // チュートリアルを最初からやり直す
            case 1010:
                // Status 802 wipes all local save data and reinitialises UserInfo before the
                // window opens, so the wipe has already happened by the time the prompt is shown.
                LocalSaveData.delete_all();
                UserInfo.init();

                bool temp4 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "すでにデータは引継済みです。\n新しい端末でバディランナーをお楽しみ下さい。", null);
                ButtonManager.m_defaultActive = temp4;
                m_phaseConnect++;
                break;
            case 1011:
                if (ButtonManager.checkPressKey("基本OK", true)) {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 1012:
                if (CommonWindowController.checkClose()) {
                    m_phaseConnect = 304;
                }
                break;
            // OS異常、引き継ぎ
            case 1020:
                bool temp5 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "お手持ちの端末のOSには対応しておりません。\n"
                                                                      + "アプリケーションを終了します。", null);
                ButtonManager.m_defaultActive = temp5;
                m_phaseConnect++;
                break;
            case 1021:
                if (ButtonManager.checkPressKey("基本OK", true))
                {
                    CommonWindowController.close();
                    m_phaseConnect++;
                }
                break;
            case 1022:
                if (CommonWindowController.checkClose())
                {
                    // Application.Quit is ignored inside the Unity editor, so there the phase
                    // stays at 1022.
                    Application.Quit();
                }
                break;
            // ストア移動
            case 1030:
                bool temp6 = ButtonManager.m_defaultActive;
                ButtonManager.m_defaultActive = true;
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "アプリの新しいバージョンがあります。\nストアへ移動します。", null);
                ButtonManager.m_defaultActive = temp6;
                m_phaseConnect++;
                break;
            case 1031:
                if (ButtonManager.checkPressKey("基本OK", true)) {
                    // Each 基本OK press opens the store page while the phase stays at 1031, so the
                    // window remains and the button can be pressed again.
                    Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.eldavia.BR");
                }
                break;
        }
    }

    /// <summary>
    /// TUID消えたら再度受け取って通信するのを行う共通処理
    /// </summary>
    public void errorComGetTUID()
    {
        // Phase 0 idles. Phase 10 is entered from networkConnectExec after a status-800 failure,
        // and phase 11 waits for the reply.
        switch (m_phaseGetTUID)
        {
            case 0:
                // 待機
                break;
                // TUID再发行通信開始
            case 10:
                // The TUID request sends only UserInfo.UUID and goes through the same StWWWManager
                // list, so its own failures pass through networkConnectExec like any other
                // request.
                m_recWWW = new StWWW();
                m_recWWW.addField("uuid", UserInfo.UUID);
                m_recWWW.setApiUrl("getTuid.php");
                StWWWManager.add(m_recWWW);
                m_phaseGetTUID++;
                break;
                // 通信受信
            case 11:
                if (m_recWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject json = m_recWWW.m_json;
                    int jsonSts = m_recWWW.m_jsonSts;
                    if (jsonSts == 0)
                    {
                        UserInfo.TUID = json.GetField("tuid").str;
                        // The new TUID is stored first. The parked request is then reset and
                        // re-added as the same object, so code still holding it keeps polling the
                        // same instance.
                        m_keepWWW.resetResult();
                        StWWWManager.add(m_keepWWW);
                        m_phaseGetTUID = 0;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 非同期リソースロード処理
    /// </summary>
    public void asyncResourceLoad()
    {
        // START_ORDER aborts any previous loader thread, moves ResourceBinder to EXEC and starts
        // funcLoadResource on a new thread. Later calls in EXEC wait for the finish flag, then
        // drop the thread and reset the async texture state.
        if (ResourceBinder.getAsyncState() == ResourceBinder.ASYNC_STATE.START_ORDER)
        {
            if ((m_resourceLoadThread != null))
            {
                m_resourceLoadThread.Abort();
                m_resourceLoadThread = null;
            }

            // The state changes before the thread starts, so the next call no longer sees
            // START_ORDER and does not launch a second thread.
            ResourceBinder.changeAcyncStateExec();
            m_resourceLoadThread = new Thread(funcLoadResource);
            m_resourceLoadThread.Start();
            m_resourceLoadThreadFinishFlag = false;
        }
        else if (ResourceBinder.getAsyncState() == ResourceBinder.ASYNC_STATE.EXEC && m_resourceLoadThreadFinishFlag)
        {
            m_resourceLoadThread = null;
            ResourceBinder.resetAsyncStateTexture();
        }
    }
    /// <summary>
    /// 非同期リソース
    /// </summary>
    public void funcLoadResource()
    {
        // Calls ResourceBinder.asyncLoad in a loop with no wait until the state reads FINISH, then
        // raises the flag that the polling method checks.
        while (true)
        {
            ResourceBinder.asyncLoad();

            if (ResourceBinder.getAsyncState() == ResourceBinder.ASYNC_STATE.FINISH) {
                break;
            }
        }

        m_resourceLoadThreadFinishFlag = true;
    }
    /// <summary>
    /// 非同期セーブ
    /// </summary>
    public void asyncSaveFile()
    {
        // Follows the same pattern as asyncResourceLoad for FileManager and is called from exec on
        // every frame. After the thread signals completion, resetSaveAsyncByteData runs on the
        // calling thread.
        if (FileManager.getAsyncState() == FileManager.ASYNC_STATE.START_ORDER)
        {
            if ((m_fileSaveThread != null))
            {
                m_fileSaveThread.Abort();
                m_fileSaveThread = null;
            }

            FileManager.changeAcyncStateExec();
            m_fileSaveThread = new Thread(funcSaveFile);
            m_fileSaveThread.Start();
            m_fileSaveThreadFinishFlag = false;
        }
        else if (FileManager.getAsyncState() == FileManager.ASYNC_STATE.EXEC && m_fileSaveThreadFinishFlag)
        {
            m_fileSaveThread = null;
            FileManager.resetSaveAsyncByteData();
        }
    }
    /// <summary>
    /// 非同期セーブメイン処理
    /// </summary>
    public void funcSaveFile()
    {
        while (true)
        {
            // Repeats saveAsyncByteDataExec until FileManager reports FINISH; the finish flag is
            // set only after the loop exits.
            FileManager.saveAsyncByteDataExec();

            if (FileManager.getAsyncState() == FileManager.ASYNC_STATE.FINISH) {
                break;
            }
        }

        m_fileSaveThreadFinishFlag = true;
    }

    /// <summary>
    /// デバッグの開始
    /// </summary>
    public void openDebugMenu()
    {
        // Opening does nothing while a menu exists, so at most one debug menu task is created.
        // setup and then updata fill the menu before it is added.
        if (m_debugMenuObj != null)
        {
            return;
        }

        m_debugMenuObj = new DebugMenuObj();
        m_debugMenuObj.setup();
        m_debugMenuObj.updata();
        m_taskMan.addTail(m_debugMenuObj, (int)DRAW_ORDER.DEBUG, (int)EXEC_ORDER.DEBUG);
    }

    /// <summary>
    /// 終了
    /// </summary>
    public void closeDebugMenu()
    {
        if (m_debugMenuObj == null)
        {
            return;
        }

        m_debugMenuObj.kill();
        m_debugMenuObj = null;
    }

    /// <summary>
    /// デバッグ
    /// </summary>
    public void phaseDebug()
    {
        // A swipe opens the debug menu. The release of finger 0 counts only when the touch began
        // at x ≤ −500, ended at x ≥ −360 and getTriggerReleaseTime was under 60. Example: a press
        // at −520 released at −300 after 20 opens the menu; a release at −400 is ignored.
        switch (m_phaseDebug)
        {
            // 待機
            case 0:
                // 左ギリギリからから右へ指を動かす事を検知する
                if (StTouch.getRelease(0))
                {
                    if (StTouch.getTriggerPos(0).x <= -500f)
                    {
                        if (StTouch.getReleasePos(0).x >= -360f && StTouch.getTriggerReleaseTime(0) < 60) {
                            openDebugMenu();
                            m_phaseDebug++;
                        }
                    }
                }
                break;


            // ボタンが押されるまで待機
            case 1:
                // Phase 1 acts on at most one named menu button per frame, checked in the listed
                // order. The toggles call updata so the menu shows the new flag values.
                if (m_debugMenuObj.checkPress("閉じる"))
                {
                    closeDebugMenu();
                    m_phaseDebug = 0;
                }else if (m_debugMenuObj.checkPress("タイトルへ戻る")) {
                    SceneManager.changeScene(new TitleScene());
                }else if (m_debugMenuObj.checkPress("FPS系表示ON・OFF")) {
                    UserInfo.DEB_OPT_FPS = !UserInfo.DEB_OPT_FPS;
                    m_debugMenuObj.updata();
                }else if (m_debugMenuObj.checkPress("キャラ判定表示ON・OFF")) {
                    UserInfo.DEB_OPT_HITBOX = !UserInfo.DEB_OPT_HITBOX;
                    m_debugMenuObj.updata();
                }else if (m_debugMenuObj.checkPress("コスト全快")) {
                    m_phaseDebug = 10;
                } else if (m_debugMenuObj.checkPress("ポーター・ライダー確認へ")) {
                    SceneManager.changeScene(new PRTestScene());
                } else if (m_debugMenuObj.checkPress("サウンドテスト")) {
                    SceneManager.changeScene(new SoundTestScene());
                } else if (m_debugMenuObj.checkPress("チュートリアル実行")) {
                    // The tutorial starts only when UserInfo.TUTORIAL is not FINISH; otherwise the
                    // press does nothing and the menu stays open.
                    if (UserInfo.TUTORIAL != TutorialManager.SEQ_DATA.FINISH) {
                        SceneManager.eventStartTutorial(PATH_SCRIPT.TUTORIAL(1));
                        TutorialManager.m_mainFlag = true;
                        closeDebugMenu();
                        m_phaseDebug = 0;
                    }
                } else if (m_debugMenuObj.checkPress("チュートリアル初期化")) {
                    // Clears the saved main tutorial progress, writes the user save, and sets the
                    // tutorial sequence back to TUTORIAL_1_ON.
                    LocalSaveData.SAVE_DATA_USER.TutorialMain = 0;
                    LocalSaveData.save_user();
                    TutorialManager.comSetTutorial(TutorialManager.SEQ_DATA.TUTORIAL_1_ON);
                } else if (m_debugMenuObj.checkPress("チュートリアル終了")) {
                    TutorialManager.finish();
                    SceneManager.changeScene(new MenuHomeScene());
                } else if (m_debugMenuObj.checkPress("データ消去")){
                    UserInfo.delete();
                    LocalSaveData.delete_all();
                }
                break;
            //cost回復
            case 10:
                // Phases 10–12 send testCostMax.php with the TUID. A status-0 reply copies cost,
                // the server time (also used as the stamina-max time) and randomplay into UserInfo
                // and recomputes local stamina. Any other status skips the copy, and both paths
                // return to phase 1 with the menu open.
                m_debugWWW = new StWWW();
                m_debugWWW.addFieldTUID();
                m_debugWWW.setApiUrl("testCostMax.php");
                StWWWManager.add(m_debugWWW);
                m_phaseDebug++;
                break;
            case 11:
                if (m_debugWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject json = m_debugWWW.m_json;
                    int jsonSts = m_debugWWW.m_jsonSts;
                    if (jsonSts == 0)
                    {
                        UserInfo.STAMINA_NOW = (int)json.GetField("cost").n;
                        UserInfo.SERVER_CONNECT_TIME = (long)json.GetField("now").n;
                        UserInfo.SERVER_STAMINAMAX_TIME = UserInfo.SERVER_CONNECT_TIME;
                        UserInfo.SURVIVAL_PLAY_NUM_NORMAL = (int)json.GetField("randomplay").n;
                        UserInfo.calcLocalStamina();

                        m_phaseDebug++;
                    }else{
                        m_phaseDebug++;
                    }
                }
                break;
            case 12:
                m_debugWWW = null;
                m_phaseDebug = 1;
                break;
        }
    }
}
