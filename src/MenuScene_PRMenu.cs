//**********************************************************
// PRメニューシーンです
//*********************************************************/
public class PRMenuScene : GameSceneBase
{
    /// <summary>
    /// Both enums give the layer indices passed to addTail, and MAX is the layer count given to the
    /// TaskManager constructor in init, so a new layer has to go before MAX.
    /// </summary>
    private enum DRAW_ORDER { BG, OBJ, TYOP, MAX }
    private enum EXEC_ORDER { BG, OBJ, TYOP, MAX }
    /// <summary>
    /// exec dispatches on this value. START hands over to SELECT once its fade has finished, and
    /// MAX is never assigned.
    /// </summary>
    public enum PHASE
    {
        START = 0,			// スタート
        SELECT,				// 選択中
        MAX
    };
    
    /// <summary>
    /// Holds every object built in init for execution and drawing. It is created in init and set to
    /// null in exit, so exec and draw rely on init having run first.
    /// </summary>
    private TaskManager     m_taskMan;			// タスクマネージャ
    private PHASE           m_phase;			// フェイズ
    /// <summary>
    /// Step counter inside START: 0 starts the fade-in and 1 moves the scene to SELECT. It starts
    /// at the default 0.
    /// </summary>
    private int             m_phaseStart;		// スタートフェイズ
    /// <summary>
    /// Step counter inside SELECT. 0 polls the buttons; each other destination uses a pair of
    /// values where the first starts a fade and the next changes scene (1/2, 10/11, 30/31, 40/41,
    /// 50/51, 60/61). 20/21 is the list-screen round trip, which returns to 0.
    /// </summary>
    private int				m_phaseSelect;		// 選択中フェイズ
    /// <summary>
    /// Kept as a field so that case 21 of phaseSelect can call updataBoxOver on it after coming
    /// back from the list screen.
    /// </summary>
    private PRMenuObj		m_prMenuObj;		// PRメニュー
    
    //**********************************************************
    //
    // PRメニューステイシス
    //
    //*********************************************************/
    public PRMenuScene()
    {
    }
    
    //**********************************************************
    // PRメニュー初期化処理です
    //*********************************************************/
    public override void init()
    {
        m_sceneKey = "ポーター&ライダー";
        
        // Starts this scene's BGM with the arguments 2 and true as soon as the scene is
        // initialised.
        StSound.playBgm(2, true);
        
        //---------------------------------
        // シーン情報初期化
        //---------------------------------
        SceneManager.setFade(0.0f, 0.0f, 0.0f, 1.0f);//1:フェードイン設定
        
        //---------------------------------
        // マネージャを初期化
        //---------------------------------
        ButtonManager.init();		//ボタンマネージャ
        // Both managers are reset before any object below is set up, so whatever those objects do
        // during setup happens after the reset.
        ScrollManager.init();		//スクロールマネージャ
        
        //---------------------------------
        // タスクマネージャ設定
        //---------------------------------
        m_taskMan = new TaskManager((int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX);
        
        //---------------------------------
        // 背景設定
        //---------------------------------
        TexObj bg = new TexObj();
        // The background is pushed to z 50 and centred, then placed in the BG execution and draw
        // layer.
        bg.load(PATH_TEX.MENU_BG(2));
        bg.setTransXYZ(0.0f, 0.0f, 50.0f);
        bg.setCentering(true);
        m_taskMan.addTail(bg, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);
        
        //----------------------------------
        // トップバーを作る
        //----------------------------------
        TopBarObj tObj = new TopBarObj();
        tObj.setup();
        tObj.pageTitle(8);//ページタイトル指定
        // The top bar shares the TYOP layer with the side-menu object added at the end of init;
        // because both use addTail, that object follows it within the layer.
        m_taskMan.addTail(tObj, (int)EXEC_ORDER.TYOP, (int)DRAW_ORDER.TYOP);

        // PRメニューオブジェクト
        m_prMenuObj = new PRMenuObj();
        m_prMenuObj.setup();
        // The menu object goes in the OBJ layer, between the background and the TYOP objects in
        // the enum order.
        m_taskMan.addTail(m_prMenuObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);

        //----------------------------------
        // サイドメニューを作る
        //----------------------------------
        MenuSideController.create(null);
        
        //----------------------------------
        // サイドメニュー用汎用Obj
        //----------------------------------
        MenuSideDummyObj MSDO = null;
        // MSDO is only a local; from here on the task manager is what keeps the object alive.
        MSDO = new MenuSideDummyObj();
        MSDO.setup();
        m_taskMan.addTail(MSDO, (int)EXEC_ORDER.TYOP, (int)DRAW_ORDER.TYOP);

        
    }
    
    //**********************************************************
    // PRメニュー処理です
    //*********************************************************/
    public override void exec()
    {
        // Phase logic runs before execTask. A scene change requested by phaseSelect is therefore
        // made before this frame's tasks execute.
        GameMain.ortho();		// 2D表示に切り替え
        
        //---------------------------------
        // フェイズ管理
        //---------------------------------
        switch (m_phase)
        {
            // m_phase is never set in init, so the first frame lands here with the default START.
            case PHASE.START:   phaseStart();  break;	// スタートフェイズ
            case PHASE.SELECT:	phaseSelect();  break;  // 選択中フェイズ
        }
        
        
        //---------------------------------
        // タスク実行
        //---------------------------------
        m_taskMan.execTask();
    }
    
    //**********************************************************
    // PRメニュー描画処理です
    //*********************************************************/
    public override void draw()
    {
        //---------------------------------
        // タスク描画
        //---------------------------------
        m_taskMan.drawTask();
        // Killed tasks are purged only after both execTask (in exec) and drawTask have run, which
        // keeps removal out of both passes.
        m_taskMan.removeKillFlagTask();
    }
    
    //**********************************************************
    // PRメニュー終了処理です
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
        
        // Pairs with MenuSideController.create(null) in init.
        MenuSideController.delete();
        
    }
    
    //==========================================================
    //
    // フェイズ管理エリア
    //
    //==========================================================
    //**********************************************************
    // PRメニューに遷移するスタートフェイズ管理処理です
    //*********************************************************/
    public void phaseStart()
    {
        // Every step waits for the current fade to end. Case 1 therefore runs only once the fade
        // started in case 0, fade(1, 8), has completed.
        if( SceneManager.checkFadeEnd() == false ) return;
        
        // Example: on the first frame case 0 starts the fade and moves to 1. Later frames return
        // at the guard until the fade ends, and then case 1 switches m_phase to SELECT.
        switch (m_phaseStart)
        {
            //--------------------------------------
            // フェイドイン
            //--------------------------------------
            case 0:
                //***************************************
                // フェイド開始
                // 1:フェードイン
                // 8:フェード時間
                //***************************************
                SceneManager.fade(1, 8);
                m_phaseStart++;
                break;
                
            //--------------------------------------
            // 選択中フェイズへ移行する
            //--------------------------------------
            case 1:
                // From the next exec onward, phaseSelect runs instead of this method.
                m_phase = PHASE.SELECT;
                break;
        }
    }
    
    //**********************************************************
    // PRメニューに遷移してからの選択中フェイズ管理処理です
    //*********************************************************/
    public void phaseSelect()
    {
        // This guard is what makes each fade started in a 1/10/30/40/50/60 step finish before the
        // matching changeScene step runs.
        if( SceneManager.checkFadeEnd() == false ) return;
        
        // Trace: pressing "PR強化" sets 30. The next frame calls fade(2, 8) and moves to 31. After
        // the fade ends, 31 calls changeScene with a new PowerUpScene.
        switch (m_phaseSelect)
        {
            // Keys are tested in else-if order, so at most one button is acted on per frame. If no
            // key matches, the step stays at 0 and polling repeats on the next frame.
            case 0:
                //-------------------------
                //-システム選択
                //-------------------------
                if( ButtonManager.checkPressKey("戻る", true) == true )
                {//戻る

                    //フェイドアウト
                    m_phaseSelect++;
                }
                else if( ButtonManager.checkPressKey("PR編成", true) == true )
                {//PR編成

                    //フェイドアウト
                    m_phaseSelect = 10;
                }
                else if( ButtonManager.checkPressKey("PRポーターBOX", true) == true )
                {//PRポーターBOX

                    //リストに使うBOXタイプを指示
                    ListSceneManager.m_listType = ListSceneManager.TYPE.BOX_P;
                    
                    //リスト画面に遷移開始
                    m_phaseSelect = 20;
                }
                else if( ButtonManager.checkPressKey("PRライダーBOX", true) == true )
                {//PRライダーBOX

                    //リストに使うBOXタイプを指示
                    ListSceneManager.m_listType = ListSceneManager.TYPE.BOX_R;
                    
                    //リスト画面に遷移開始
                    m_phaseSelect = 20;
                }
                else if( ButtonManager.checkPressKey("PRアイテムBOX", true) == true )
                {//PRアイテムBOX

                    //リストに使うBOXタイプを指示
                    ListSceneManager.m_listType = ListSceneManager.TYPE.BOX_NI;
                    
                    //リスト画面に遷移開始
                    m_phaseSelect = 20;
                }
                else if( ButtonManager.checkPressKey("PR強化", true) == true )
                {//PR強化

                    //フェイドアウト
                    m_phaseSelect = 30;
                }
                else if( ButtonManager.checkPressKey("PR売却", true) == true )
                {//PR売却

                    //フェイドアウト
                    m_phaseSelect = 40;
                }
                else if( ButtonManager.checkPressKey("PR進化", true) == true )
                {//PR進化

                    //フェイドアウト
                    m_phaseSelect = 50;
                }
                else if( ButtonManager.checkPressKey("PRユーザーアビリティ", true) == true )
                {//PRユーザーアビリティ

                    //フェイドアウト
                    m_phaseSelect = 60;
                }
                // The three BOX buttons differ only in the list type they store in
                // ListSceneManager.m_listType before all jumping to 20. The list screen reads that
                // static, so it must be set before case 20 runs.
                break;
                
                


            //-------------------------
            //-ホームへ遷移
            //-------------------------
            case 1:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // The next pass, once the fade has ended, reaches case 2 and changes to the home
                // scene.
                m_phaseSelect++;
                break;
                
            case 2://ホームへ遷移
                // Once this step is reached, m_phaseSelect stays at 2.
                SceneManager.changeScene(new MenuHomeScene());
                break;
                
            //-------------------------
            //-PR編成へ遷移
            //-------------------------
            case 10:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // Same two-step pattern as 1/2: start the fade, then change scene in 11 after the
                // guard sees the fade end.
                m_phaseSelect++;
                break;
                
            case 11://PR編成へ遷移
                SceneManager.changeScene(new OrganaizationScene());
                break;
                
            //-------------------------
            //-リスト画面に遷移
            //-------------------------
            case 20:
                
                //リスト画面を開始
                ListSceneManager.changeListScene();
                
                //復帰フェイズへ遷移
                m_phaseSelect++;
                // changeListScene is called only once; the following pass through this method
                // lands in case 21.
                break;
                
            // Unlike the other destinations, the list screen neither fades nor uses changeScene.
            // It is entered and left through ListSceneManager and then control comes back here.
            case 21:
      
                //リスト画面から復帰
                ListSceneManager.restoreScene();
                
                // PRメニューオブジェクト
                m_prMenuObj.updataBoxOver();
                
                //システム選択に戻る
                m_phaseSelect = 0;
                // Returning to 0 resumes button polling. ListSceneManager.m_listType keeps
                // whatever type was last chosen.
                break;

            //-------------------------
            //-PR強化へ遷移
            //-------------------------
            case 30:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // Same pattern: the fade starts here and case 31 changes scene after it ends.
                m_phaseSelect++;
                break;
                
            case 31://PR強化へ遷移
                SceneManager.changeScene(new PowerUpScene());
                break;
                
            //-------------------------
            //-PR売却へ遷移
            //-------------------------
            case 40:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // Same pattern for the sell screen: the fade starts here and case 41 changes
                // scene.
                m_phaseSelect++;
                break;
                
            case 41://PR売却へ遷移
                SceneManager.changeScene(new SellScene());
                break;
                
            //-------------------------
            //-PR進化へ遷移
            //-------------------------
            case 50:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // Same pattern for evolution: the fade starts here and case 51 changes scene.
                m_phaseSelect++;
                break;
                
            case 51://PR進化へ遷移
                SceneManager.changeScene(new EvolutionScene());
                break;
                
            //-------------------------
            //-PRユーザーアビリティへ遷移
            //-------------------------
            case 60:
                //---------------------------
                //フェイド開始
                //---------------------------
                SceneManager.fade(2, 8);
                // Same pattern for the user-ability screen: the fade starts here and case 61
                // changes scene.
                m_phaseSelect++;
                break;

            case 61://PRユーザーアビリティへ遷移
                SceneManager.changeScene(new UserAbilityScene());
                break;
                
        }
    }

}
