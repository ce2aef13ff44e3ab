/*
 * Runs a paid-plan menu screen: `init` builds a background, top bar, user info window, plan object
 * and side menu as tasks, and `exec` then drives a two-phase state machine before executing those
 * tasks each frame. `draw` renders the tasks and drops any flagged as killed, so objects killed
 * during `exec` vanish after that frame's draw. The START phase starts a fade-in and hands over to
 * SELECT. SELECT polls buttons to leave for the shop menu, open one of two web pages in a webview
 * window, or hand off to the sphere purchase scene and come back. `init` must run before `exec` or
 * `draw`, since both use the task manager it creates.
 */
using System;
using UnityEngine;

public class PaidPlanScene : GameSceneBase
{
    /// <summary>
    /// `MAX` in each enum is the slot count passed to the `TaskManager` constructor, so a new slot
    /// must be added before `MAX`.
    /// </summary>
    private enum DRAW_ORDER { BG, OBJ, TYOP, MAX }
    private enum EXEC_ORDER { BG, OBJ, TYOP, MAX }
    public enum PHASE
    {
        START = 0,			// スタート
        SELECT,				// 選択中
        MAX
    };

    private TaskManager m_taskMan;			// タスクマネージャ
    private PHASE m_phase;					// フェイズ
    /// <summary>
    /// Holds the phase that was active before the latest `changeComPhase` call.
    /// </summary>
    private PHASE m_phaseReturn;			// 復帰記録用フェイズ
    /// <summary>
    /// Sub-step counters inside each phase; `m_phaseSelect` uses 0, 1–2, 100–102 and 110–111 as
    /// separate flows.
    /// </summary>
    private int m_phaseStart;				// スタートフェイズ
    private int m_phaseSelect;				// 選択中フェイズ

    private PaidPlanObj m_ppObj;

    private WebviewWindowObj m_webWindowObj;   //ウェブビューウィンドウObj
    /// <summary>
    /// The webview type and URL are set by a button branch in `phaseSelect` and read in step 100 on
    /// a later frame.
    /// </summary>
    private int m_webviewType;                  //ウィンドウの種類
    private String m_webviewUrl = String.Empty;        //表示するページのURl

    //**********************************************************
    //
    // 有料プランステイシス
    //
    //*********************************************************/
    public PaidPlanScene()
    {
    }

    //**********************************************************
    // 有料プラン画面初期化処理です
    //*********************************************************/
    public override void init()
    {
        //---------------------------------
        // シーン情報初期化
        //---------------------------------
        SceneManager.setFade(0.0f, 0.0f, 0.0f, 1.0f);//1:フェードイン設定

        //---------------------------------
        // マネージャを初期化
        //---------------------------------
        ButtonManager.init();		//ボタンマネージャ

        ScrollManager.init();       //スクロールマネージャ

        //---------------------------------
        // タスクマネージャ設定
        //---------------------------------
        m_taskMan = new TaskManager((int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX);

        //---------------------------------
        // 背景設定
        //---------------------------------
        TexObj bg = new TexObj();
        bg.load(PATH_TEX.MENU_BG(2));
        bg.setTransXYZ(0.0f, 0.0f, 0.0f);
        bg.setCentering(true);
        // The webview window opened in `phaseSelect` later joins the `TYOP` slot used by the top
        // bar and user window, not this one.
        m_taskMan.addTail(bg, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);

        //----------------------------------
        // トップバーを作る
        //----------------------------------
        TopBarObj tObj = new TopBarObj();
        tObj.setup();
        tObj.pageTitle(52);//ページタイトル指定
        m_taskMan.addTail(tObj, (int)EXEC_ORDER.TYOP, (int)DRAW_ORDER.TYOP);

        //----------------------------------
        // ユーザー情報ウィンドウを作る
        //----------------------------------
        UserParamWindowObj upObj = new UserParamWindowObj();
        upObj.setTransTopXYZ(128.0f, -42.0f, 0.0f);
        upObj.setup(1);
        m_taskMan.addTail(upObj, (int)EXEC_ORDER.TYOP, (int)DRAW_ORDER.TYOP);


        // 有料プランオブジェクト
        m_ppObj = new PaidPlanObj();
        m_ppObj.setup();
        m_taskMan.addTail(m_ppObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);


        //----------------------------------
        // サイドメニューを作る
        //----------------------------------
        MenuSideController.create(null);
    }

    //**********************************************************
    // 有料プラン画面処理です
    //*********************************************************/
    public override void exec()
    {
        // Switches to the 2D projection before the phase logic and task execution run each frame.
        GameMain.ortho();		// 2D表示に切り替え

        //---------------------------------
        // フェイズ管理
        //---------------------------------
        switch (m_phase)
        {
            case PHASE.START: phaseStart(); break;	// スタートフェイズ
            case PHASE.SELECT: phaseSelect(); break;  // 選択中フェイズ
        }


        //---------------------------------
        // タスク実行
        //---------------------------------
        m_taskMan.execTask();
    }
    //**********************************************************
    // 有料プラン画面描画処理です
    //*********************************************************/
    public override void draw()
    {
        //---------------------------------
        // タスク描画
        //---------------------------------
        m_taskMan.drawTask();
        // Runs after drawing, so a task killed in `exec`, such as the closed webview window, is
        // drawn in its last frame and removed afterwards.
        m_taskMan.removeKillFlagTask();
    }

    //**********************************************************
    // 有料プラン画面終了処理です
    //*********************************************************/
    public override void exit()
    {
        //---------------------------------
        // シーン情報破棄
        //---------------------------------
        m_taskMan = null;

        //---------------------------------
        // リソースバインダーの公開している資源を破棄
        //---------------------------------
        ResourceBinder.clearAll();

        // Pairs with the `MenuSideController.create` call in `init`.
        MenuSideController.delete();

    }

    /// <summary>
    /// Saves the current phase before overwriting it; the sub-step counters are not reset, so the
    /// new phase resumes at whatever step it last held.
    /// </summary>
    public void changeComPhase(PHASE phase)
    {
        m_phaseReturn = m_phase;
        m_phase = phase;

    }

    //==========================================================
    //
    // フェイズ管理エリア
    //
    //==========================================================
    //**********************************************************
    // 有料プランスタートフェイズ管理処理です
    //*********************************************************/
    public void phaseStart()
    {
        // Nothing advances while a fade is running, so step 1 waits until the fade-in started in
        // step 0 has finished.
        if (SceneManager.checkFadeEnd() == false) return;

        switch (m_phaseStart)
        {
            //--------------------------------------
            // フェイドイン
            //--------------------------------------
            case 0:
                // The first argument 1 selects the fade-in, as the `init` comment states, and 8 is
                // the same fade time used for the fade-out in `phaseSelect`.
                SceneManager.fade(1, 8);
                m_phaseStart++;
                break;

            //--------------------------------------
            // 選択フェイズへ移行する
            //--------------------------------------
            case 1:
                m_phase = PHASE.SELECT;
                // Resetting the counter lets a later return to START begin with the fade-in again.
                m_phaseStart = 0;
                break;
        }
    }


    //**********************************************************
    // 有料プラン選択中フェイズ管理処理です
    //*********************************************************/
    public void phaseSelect()
    {
        // The same fade gate holds back the scene change in step 2 until the fade-out from step 1
        // ends.
        if (SceneManager.checkFadeEnd() == false) return;

        switch (m_phaseSelect)
        {
            case 0:

                // The checks are an else-if chain, so only the first matching button is handled in
                // a frame.
                if (ButtonManager.checkPressKey("戻る", true) == true)
                {
                    //フェイドアウト
                    m_phaseSelect++;
                }
                else if (ButtonManager.checkPressKey("SH特定商取引法", true) == true)
                {
                    //特定商取引法ページ
                    m_webviewUrl = "https://www.game-site.example/webview/ibostl.html";
                    m_webviewType = 4;
                    // The switch breaks here, so the window is created in step 100 on the next
                    // frame, using the URL and type stored just now.
                    m_phaseSelect = 100;
                }
                else if (ButtonManager.checkPressKey("SH資金決済法", true) == true)
                {
                    //資金決済法ページ
                    m_phaseSelect = 100;
                    m_webviewUrl = "https://www.game-site.example/webview/nbotfsm.html";
                    m_webviewType = 3;
                    m_phaseSelect = 100;
                }
                else if (ButtonManager.checkPressKey("スフィア購入", true) == true)
                {
                    //スフィア購入ページ
                    m_phaseSelect = 110;
                }
                break;
            //-------------------------
            //-システム終了
            //-------------------------
            case 1:
                //***************************************
                // フェイド開始
                // 2:フェードアウト
                // 8:フェード時間
                //***************************************
                SceneManager.fade(2, 8);
                m_phaseSelect++;
                break;

            case 2:
                SceneManager.changeScene(new ShopMenuScene());
                break;


            //-------------------------
            //-WEBページ処理
            //-------------------------
            case 100:

                // A new window object is made for each opening and kept in a field so that steps
                // 101 and 102 can close and kill it.
                m_webWindowObj = new WebviewWindowObj();
                m_webWindowObj.open(m_webviewUrl, m_webviewType);
                m_taskMan.addTail(m_webWindowObj, (int)EXEC_ORDER.TYOP, (int)DRAW_ORDER.TYOP);
                m_phaseSelect++;
                break;

            case 101:
                // The window can be closed by the close button, the Escape key, or a `CLOSE` order
                // reported by `WebviewMsgReciver`.
                if (ButtonManager.checkPressKey("閉じる", true) == true ||
                    Input.GetKeyDown(KeyCode.Escape) == true ||
                    WebviewMsgReciver.checkOrder("CLOSE") == true)
                {
                    m_webWindowObj.close();
                    m_phaseSelect++;
                }
                break;
                
            case 102:
                // Waits across frames until `checkCloseEnd` is true, then kills the task so
                // `removeKillFlagTask` in `draw` removes it, and returns to button polling at step
                // 0.
                if (m_webWindowObj.checkCloseEnd() == true)
                {
                    m_webWindowObj.kill();
                    m_webWindowObj = null;

                    m_phaseSelect = 0;
                }
                break;

            case 110:      
                // Step 111 runs the next time this scene's `phaseSelect` runs, restoring the scene
                // and returning to button polling.
                BuySphereSceneManager.changeScene();
                m_phaseSelect++;
                break;

            case 111:
                BuySphereSceneManager.restoreScene();
                m_phaseSelect = 0;
                break;

        }
    }
}
