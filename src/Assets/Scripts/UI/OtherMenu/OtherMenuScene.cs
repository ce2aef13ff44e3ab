/*
 * Runs the "other" menu screen as a scene: init builds a background, top bar, menu object and side
 * menu into one task manager, and each frame exec advances a two-level state machine before
 * running tasks. Phase START fades in once, then SELECT waits on button keys and jumps
 * m_phaseSelect to numbered blocks: 1–2 home, 10–11 collection list, 20s user info, 30s config,
 * 40s take-over, 50 external browser, 60s title confirmation, 100s in-game webview. Both phase
 * methods do nothing while a fade is running, so every scene change happens only after its fade
 * has finished.
 */
using UnityEngine;

public class OtherMenuScene : GameSceneBase
{

    private TaskManager m_taskMan;
    private PHASE m_phase;
    /// <summary>
    /// Sub-step counter for the START phase: 0 issues the fade, 1 switches to SELECT.
    /// </summary>
    private int m_phaseStart;
    /// <summary>
    /// Sub-step counter for SELECT; its values are block numbers, and each block ends by changing
    /// scene or returning to 0.
    /// </summary>
    private int m_phaseSelect;
    private OtherMenuObj m_otherMenuObj;
    /// <summary>
    /// Filled in step 0 when a link button is pressed, then read later by step 50 or step 100.
    /// </summary>
    private string m_webviewUrl = string.Empty;
    private WebviewWindowObj m_webWindowObj;
    /// <summary>
    /// Only the webview buttons set this; step 50 opens the link without it.
    /// </summary>
    private int m_webviewType;
    private OtherToTitleWindowObj m_toTitkeWindowObj;

    public enum PHASE
    {
        START,
        SELECT,
        MAX,
    }

    public override void init()
    {
        // Sets the fade state before any objects exist; phaseStart then fades OUT from it.
        SceneManager.setFade(0,0,0,1);
        ButtonManager.init();
        ScrollManager.init();

        // Every object in this scene goes through this manager, so exec, draw and exit all depend
        // on this field being set here.
        m_taskMan = new TaskManager(6,6);

        TexObj bgTex = new TexObj();
        bgTex.load(PATH_TEX.MENU_BG((int)TEX_INDEX.BG_2));
        bgTex.setTransXYZ(0,0,50);
        bgTex.setCentering(true);
        m_taskMan.addTail(bgTex,0,0);

        TopBarObj topBarObj = new TopBarObj();
        topBarObj.setup();
        topBarObj.pageTitle((int)StrDraw.ID.OTHER_MENU);
        m_taskMan.addTail(topBarObj,2,2);

        m_otherMenuObj = new OtherMenuObj();
        m_otherMenuObj.setup();
        m_taskMan.addTail(m_otherMenuObj,1,1);

        // MenuSideController.create is paired with MenuSideController.delete in exit.
        MenuSideController.create();
        MenuSideDummyObj msdo = null;
        msdo = new MenuSideDummyObj();
        msdo.setup();
        m_taskMan.addTail(msdo,2,2);
    }
    public override void exec()
    {
        GameMain.ortho();
        // The phase logic runs before execTask, so objects added by a step this frame are included
        // in the same frame's execTask.
        switch(m_phase){
        case PHASE.START: phaseStart(); break;
        case PHASE.SELECT: phaseSelect(); break;
        }
        m_taskMan.execTask();
    }
    public override void draw()
    {
        m_taskMan.drawTask();
        // Tasks flagged for removal are cleared after drawing, once per frame.
        m_taskMan.removeKillFlagTask();
    }
    public override void exit()
    {
        // Drops the task manager and clears shared resources; nothing in this scene may run exec
        // or draw after this.
        m_taskMan = null;
        ResourceBinder.clearAll();
        MenuSideController.delete();
    }







    public void phaseStart()
    {
        // While a fade is running, no step advances, which gives the fade time to finish.
        if( SceneManager.checkFadeEnd() == false ){ return; }
        switch(m_phaseStart){
        case 0:
            SceneManager.fade(SceneManager.TYPE.OUT,8);
            m_phaseStart++;
            break;
        case 1:
            // m_phase is never set back to START, so the fade-in runs once per scene instance.
            m_phase = PHASE.SELECT;
            break;
        }
    }
    public void phaseSelect()
    {
        if( SceneManager.checkFadeEnd() == false ){ return; }

        switch(m_phaseSelect){
        case 0:
            // This is an else-if chain, so if more than one key is reported in a frame, only the
            // first one in this order is handled.
            if( ButtonManager.checkPressKey("戻る",true) == true ){
                m_phaseSelect++;
            }else if( ButtonManager.checkPressKey("図鑑",true) == true ){
                m_phaseSelect = 10;
            }else if( ButtonManager.checkPressKey("ユーザー情報",true) == true ){
                m_phaseSelect = 20;
            }else if( ButtonManager.checkPressKey("ゲーム設定",true) == true ){
                m_phaseSelect = 30;
            }else if( ButtonManager.checkPressKey("引継コード発行",true) == true ){
                m_phaseSelect = 40;
            }else if( ButtonManager.checkPressKey("ユーザーサポート",true) == true ){
                // Unlike the buttons below, this link opens outside the game through step 50, not
                // in the webview window.
                m_webviewUrl = "https://www.game-portal.example/inquiry.html";
                m_phaseSelect = 50;
            }else if( ButtonManager.checkPressKey("ヘルプ",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/helptop00.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.HELP;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("利用規約",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/tos2.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.WAHT_KIYAKU;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("プライバシーポリシー",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/privacypolicy.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.PRIVACY_POLICY;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("資金決済法",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/nbotfsm.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.KESSAIHO;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("特定商法取引",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/ibostl.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.IBOSTL;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("クレジット",true) == true ){
				m_webviewUrl = "https://www.game-portal.example/webview/staffcredit.html";
                m_webviewType = (int)WebviewWindowObj.TYPE.CREDIT;
                m_phaseSelect = 100;
            }else if( ButtonManager.checkPressKey("タイトルへ",true) == true ){
				m_phaseSelect = 60;
            }
            break;
        case 1:
            // Steps like 1→2 split fade and scene change over two frames; the early return on
            // checkFadeEnd holds step 2 until the fade is done.
            SceneManager.fade(SceneManager.TYPE.IN,8);
            m_phaseSelect++;
            break;
        case 2:
            SceneManager.changeScene(new MenuHomeScene());
            break;


        case 10:
            ListSceneManager.m_listType = ListSceneManager.TYPE.COLLECTION;
            ListSceneManager.changeListScene();
            // The extra semicolon is an empty statement and has no effect.
            m_phaseSelect++;;
            break;
        case 11:
            // Runs on a later frame after changeListScene, then returns to waiting on buttons.
            ListSceneManager.restoreScene();
            m_phaseSelect = 0;
            break;


        case 20:
            SceneManager.fade(SceneManager.TYPE.IN,8);
            m_phaseSelect++;
            break;
        case 21:
            SceneManager.changeScene(new UserInfoScene());
            break;


        case 30:
            SceneManager.fade(SceneManager.TYPE.IN,8);
            m_phaseSelect++;
            break;
        case 31:
            SceneManager.changeScene(new ConfigScene());
            break;

        case 40:
            SceneManager.fade(SceneManager.TYPE.IN,8);
            m_phaseSelect++;
            break;
        case 41:
            SceneManager.changeScene(new TakeOverScene());
            break;

        case 50:
			Application.OpenURL(m_webviewUrl);
			// Goes back to step 0 at once, with no fade and no state left behind.
			m_phaseSelect=0;
            break;

        case 60:
            m_toTitkeWindowObj = new OtherToTitleWindowObj();
            m_toTitkeWindowObj.setup();
            m_taskMan.addTail(m_toTitkeWindowObj, 2, 2);
            m_phaseSelect++;
            break;
        case 61:
            // Buttons are not read until the confirmation window reports that it is open.
            if (m_toTitkeWindowObj.checkOpen())
            {
                m_phaseSelect++;
            }
            break;
        case 62: //OK
            if( ButtonManager.checkPressKey("その他YES",true) == true ){
                m_toTitkeWindowObj.close();
                m_phaseSelect++;
            }else if( ButtonManager.checkPressKey("その他NO",true) == true ){
                m_toTitkeWindowObj.close();
                // Answering NO closes the window and returns to the menu without a fade.
                m_phaseSelect = 0;
            }
            break;
        case 63:
            SceneManager.fade(SceneManager.TYPE.IN, 8);
            m_phaseSelect++;
            break;
        case 64:
            // The menu's BGM is stopped only on this path to the title scene.
            StSound.stopBgm( (int)SoundResourceManager.BGM.OTHERMENU );
            SceneManager.changeScene(new TitleScene());
            break;



        case 100:
            m_webWindowObj = new WebviewWindowObj();
            // The window is created with the URL and type chosen in step 0.
            m_webWindowObj.open(m_webviewUrl,m_webviewType);
            m_taskMan.addTail(m_webWindowObj,2,2);
            m_phaseSelect++;
            break;
        case 101:
            // Any one of three close triggers works: the close button, the Escape key, or a CLOSE
            // order received from the web page.
            if( ButtonManager.checkPressKey("閉じる",true) == true || Input.GetKeyDown(KeyCode.Escape) == true || WebviewMsgReciver.checkOrder("CLOSE") == true ){
                m_webWindowObj.close();
                m_phaseSelect++;
            }
            break;
        case 102:
            // Keeps the object until its close finishes, then kills it and clears the field before
            // menu buttons work again.
            if( m_webWindowObj.checkCloseEnd() == true ){
                m_webWindowObj.kill();
                m_webWindowObj = null;
                m_phaseSelect = 0;
            }
            break;
        }
    }

}
