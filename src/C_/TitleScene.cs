/*
 * Runs the title screen as a per-frame state machine: exec() calls the handler chosen by m_phase,
 * and each handler keeps its own integer step counter so it can wait across frames for fades,
 * windows, keyboards, a worker thread or web requests. Control goes from the caution screen and
 * opening through a server version check to the title, then to new-user name entry and
 * registration or to account inheritance, and both paths end in login. Login fetches a TUID,
 * master data and a resource list, then downloads missing packages. phaseFinish then runs the
 * loading and data requests one after another before changing scene. Every request handler reuses
 * the single m_stWWW field, so phaseError shows the error text of whichever request ran last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Every visual object this scene creates is registered on m_taskMan. The task manager runs those
/// objects after the phase handler each frame and removes killed ones after drawing.
/// </summary>
public class TitleScene : GameSceneBase
{
    /// <summary>
    /// Holds every task object of the scene. It is created in init with one layer per DRAW_ORDER
    /// and EXEC_ORDER entry and is dropped in exit.
    /// </summary>
    private TaskManager m_taskMan;

    /// <summary>
    /// Top-level state read by exec. Handlers assign it to pass control to another handler, and
    /// several handlers set it back to FINISH, NAME_ENTRY, CONTINUE_ENTRY or OPENING to return to
    /// the caller.
    /// </summary>
    private PHASE m_phase;
    /// <summary>
    /// One step counter per handler. A handler that hands off to another phase usually advances its
    /// own counter first, so when m_phase comes back it resumes at the next step. Counters go back
    /// to 0 only where a handler does that explicitly; otherwise they keep their last value.
    /// </summary>
    private int m_phaseStart;
    private int m_phaseCaution;
    private int m_phaseOpening;
    private int m_phaseTitle;
    private int m_phaseNewSelect;
    private int m_phaseNameEntry;
    private int m_phaseContinueEntry;
    private int m_phaseFinish;
    private int m_phaseLoadResource;
    /// <summary>
    /// phaseOpening enters the version check in the middle of its own sequence. This counter is
    /// reset to 0 before control returns, so a later visit to OPENING checks the version again.
    /// </summary>
    private int m_phaseComJudgeVersion;
    private int m_phaseComCheckResource;
    private int m_phaseComRegist;
    private int m_phaseComLogin;
    private int m_phaseComMasterData;
    private int m_phaseComBoxData;
    private int m_phaseComTeamData;
    private int m_phaseComUserData;
    private int m_phaseComGetTelop;
    private int m_phaseComGetCampaign;
    private int m_phaseComGetAlbam;
    private int m_phaseComDownload;
    private int m_phaseComInherit;
    /// <summary>
    /// Steps of the error dialog; the dialog ends by restarting the whole scene, so this counter is
    /// never reset here.
    /// </summary>
    private int m_phaseError;

    /// <summary>
    /// Frame counter for the caution screen. A touch jumps it straight to the 90-frame limit, so
    /// the screen closes on the same frame.
    /// </summary>
    private int m_waitTime;
    /// <summary>
    /// Set to 1 when phaseCaution finds a local user save. It then adds the ID line to the version
    /// text, adds the saved uuid to the version request, and lets the title go straight to login
    /// instead of new-user selection.
    /// </summary>
    private int m_checkUserData;

    /// <summary>
    /// Name read from the entry object when the player confirms. It is posted to createUser.php and
    /// copied into UserInfo.NAME only after registration succeeds.
    /// </summary>
    private string m_entryName = string.Empty;
    /// <summary>
    /// UUID posted to getTuid.php. It comes from the local save (title), from registration
    /// (phaseComRegist), or from inheritance (continue entry step 6).
    /// </summary>
    private string m_entryUUID = string.Empty;
    /// <summary>
    /// TUID returned by login; every later data request posts it as the "tuid" field.
    /// </summary>
    private string m_entryTUID = string.Empty;
    /// <summary>
    /// Open and close IDs from the registration response, held until the next registration step
    /// copies them into UserInfo and the local save.
    /// </summary>
    private string m_openID = string.Empty;
    private string m_closeID = string.Empty;
    private string m_resVer = string.Empty;
    /// <summary>
    /// Master-data location returned by getMasterVer.php; the next step downloads it as raw text
    /// rather than JSON.
    /// </summary>
    private string m_masterUrl = string.Empty;

    /// <summary>
    /// Packages listed by checkResource.php with a type below 100. phaseComDownload drops the ones
    /// already cached, then removes each remaining entry from the front as it is saved, so the list
    /// is empty when downloading ends.
    /// </summary>
    private List<DLResourceData> m_resData;
    /// <summary>
    /// Entries from the same response with type 100 or more, kept out of the download list.
    /// </summary>
    private List<DLResourceData> m_resAssetBundleData;
    /// <summary>
    /// IDs of every entry in m_resData, taken before the download step trims it. Because of that,
    /// phaseLoadResource also registers packages that were already in the cache.
    /// </summary>
    private List<int> m_resID;

    private FontObj m_verFontObj;
    private SS5PerformanceAnimeObj m_titleAnimeObj;

    private TexObj m_bgObj;
    private SS5AnimeObj m_touchScreenObj;
    private TitleCautionObj m_cautionObj;
    private TitleNewSelectObj m_newSelectObj;
    private TitleNameEntryObj m_nameEntryObj;
    private ContinueEntryObj m_continueEntryObj;
    private MenuButtonObj m_resRepairButtonObj;
    private TopBarObj m_topBarObj;
    /// <summary>
    /// Progress window shown only while at least one package needs downloading; it is killed when
    /// the list runs out.
    /// </summary>
    private DownloadWindowObj m_dlWindowObj;
    private WebviewWindowObj m_webWindowObj;
    private ResourceRepairWindowObj m_resRepairWindowObj;
    private List<DebugButtonObj> m_debugButtonList;

    /// <summary>
    /// Native keyboard opened for a text field; the entry steps poll its active flag each frame and
    /// read its text once it closes.
    /// </summary>
    private TouchScreenKeyboard m_keyBoard;
    /// <summary>
    /// Parses master data off the main loop; phaseComMasterData polls it until it finishes.
    /// </summary>
    private StThread m_stThread;
    /// <summary>
    /// Request object shared by all request steps. Each new request replaces it, and the error and
    /// status handlers read whatever it holds at that moment.
    /// </summary>
    private StWWW m_stWWW;
    /// <summary>
    /// Raw master-data text. It is set before m_stThread starts, because funcMasterDataCreate reads
    /// it from the worker thread.
    /// </summary>
    private string m_masterStr;

    private Vector3 m_cameraPos = new Vector3();

    /// <summary>
    /// Layer indexes passed to addTail. MAX is the layer count given to TaskManager, so a new layer
    /// has to be added before MAX.
    /// </summary>
    private enum DRAW_ORDER
    {
        BG,
        OBJ,
        WEBVIEW,
        MAX,
    };

    /// <summary>
    /// Execution layers, kept in step with DRAW_ORDER; each addTail call passes matching entries of
    /// both.
    /// </summary>
    private enum EXEC_ORDER
    {
        BG,
        OBJ,
        WEBVIEW,
        MAX,
    };

    /// <summary>
    /// Prepares shared managers for the title and applies the initial fade values, which
    /// phaseCaution later opens. It then builds the task manager and a full-screen backdrop.
    /// </summary>
    public override void init()
    {
        // Cleared here so resources are not read through the outside packages until
        // phaseLoadResource registers them and sets this flag again.
        ResourceBinder.m_outsideFlag = false;
        LCViewController.reset();
        ButtonManager.initTitle();
        ScrollManager.initTitle();
        SceneManager.setFade(0f, 0f, 0f, 1.0f);

        // TaskManager is sized from the MAX entries, so every layer index used in addTail must be
        // below MAX.
        m_taskMan = new TaskManager((int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX);
        m_taskMan.m_drawCallBack = this.drawCallBack;

        // A 1x1 white texture scaled to 1136 by 720 and centred gives a plain full-area backdrop
        // on the background layer, behind the objects added later.
        TexObj t_obj = new TexObj();
        t_obj.load("Graphics/Image/white01.png");
        t_obj.setSize(1, 1);
        t_obj.setTransXYZ(0, 0.0f, 0.0f);
        t_obj.setScaleXYZ(1136.0f, 720.0f, 1.0f);
        t_obj.setCentering(true);
        m_taskMan.addTail(t_obj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

        createObject();
    }

    /// <summary>
    /// Sets the orthographic projection, runs the current handler, then executes tasks. Objects
    /// that a handler adds with addTail therefore also run in the same frame.
    /// </summary>
    public override void exec()
    {
        GameMain.ortho();

        // exec has no case for COM_LOGINCHECK or MAX; if m_phase ever holds either value, only the
        // task manager runs.
        switch (m_phase)
        {
            case PHASE.START: phaseStart(); break;
            case PHASE.CAUTION: phaseCaution(); break;
            case PHASE.OPENING: phaseOpening(); break;
            case PHASE.TITLE: phaseTitle(); break;
            case PHASE.NEW_SELECT: phaseNewSelect(); break;
            case PHASE.NAME_ENTRY: phaseNameEntry(); break;
            case PHASE.CONTINUE_ENTRY: phaseContinueEntry(); break;
            case PHASE.FINISH: phaseFinish(); break;
            case PHASE.LOAD_RESOURCE: phaseLoadResource(); break;
            case PHASE.COM_JUDGE_VERSION: phaseComJudgeVersion(); break;
            case PHASE.COM_REGIST: phaseComRegist(); break;
            case PHASE.COM_LOGIN: phaseComLogin(); break;
            case PHASE.COM_MASTERDATA: phaseComMasterData(); break;
            case PHASE.COM_BOXDATA: phaseComBoxData(); break;
            case PHASE.COM_TEAMDATA: phaseComTeamData(); break;
            case PHASE.COM_USERDATA: phaseComUserData(); break;
            case PHASE.COM_GETTELOP: phaseComGetTerop(); break;
            case PHASE.COM_GETCAMPAIGN: phaseComGetCampaign(); break;
            case PHASE.COM_GETALBAM: phaseComGetAlbam(); break;
            case PHASE.COM_CHECKRESOURCE: phaseComCheckResource(); break;
            case PHASE.COM_INHERIT: phaseComInherit(); break;
            case PHASE.COM_DOWNLOAD: phaseComDownload(); break;
            case PHASE.ERROR: phaseError(); break;
        }

        m_taskMan.execTask();
    }

    /// <summary>
    /// Turns culling and depth testing off before drawing the 2D layers.
    /// </summary>
    public override void draw()
    {
        StRenderer.setCullingFlag(false);
        StRenderer.setDepthFlag(false);

        m_taskMan.drawTask();
        // Runs after drawTask, so an object killed during this frame is still drawn once and then
        // removed.
        m_taskMan.removeKillFlagTask();
    }

    /// <summary>
    /// Drops the task manager reference and clears every binding held by ResourceBinder.
    /// </summary>
    public override void exit()
    {
        m_taskMan = null;
        ResourceBinder.clearAll();
    }

    public override void applicationPause()
    {
    }

    public override void applicationResume()
    {

    }

    public void drawCallBack(int order)
    {
    }

    public void createObject()
    {

    }

    /// <summary>
    /// Builds the bottom-right version text and kills any previous one first, so phaseTitle step 0
    /// can call this again without stacking copies. The text is "Version  " plus APP_VERSION and a
    /// newline, followed by "ID  " plus OPEN_ID when a saved user was found.
    /// </summary>
    public void createAppVersion()
    {
        if (m_verFontObj != null)
        {
            m_verFontObj.kill();
            m_verFontObj = null;
        }

        string t_string = "";
        t_string += "Version  " + UserInfo.APP_VERSION + "\n";
        if (m_checkUserData == 1) { t_string += "ID  " + UserInfo.OPEN_ID; }

        m_verFontObj = new FontObj();
        m_verFontObj.setTransBottomXYZ(540.0f, 64.0f, 0);
        m_verFontObj.setSize(20);
        m_verFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_verFontObj.text(t_string);
        // Right placement with x at 540 puts the right edge of the text near the right side of the
        // 1136-wide area.
        m_verFontObj.setPlacement(FontObj.PLACE.RIGHT);
        m_taskMan.addTail(m_verFontObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);
    }

    /// <summary>
    /// Kills the version text if it exists. It is safe to call when none is shown, because it
    /// checks for null first.
    /// </summary>
    public void deleteAppVersion()
    {
        if (m_verFontObj != null)
        {
            m_verFontObj.kill();
            m_verFontObj = null;
        }
    }

    /// <summary>
    /// Shows the repair button only when the resource cache folder exists, since there is nothing
    /// to repair otherwise. An existing button is unregistered and killed first, so repeated calls
    /// leave a single key registered with ButtonManager.
    /// </summary>
    public void createResRepairButton()
    {
        if (!FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER)) { return; }

        if (m_resRepairButtonObj != null)
        {
            m_resRepairButtonObj.registOut();
            m_resRepairButtonObj.kill();
            m_resRepairButtonObj = null;
        }

        m_resRepairButtonObj = new MenuButtonObj();
        m_resRepairButtonObj.load("Graphics/UI/anim/title.bytes");
        m_resRepairButtonObj.setTransBottomXYZ(-492.0f, 80.0f, 0f);
        m_resRepairButtonObj.changeSeq((int)TitlePerformanceAnimeObj.CELL.RESOURCE_REPAIR);
        m_resRepairButtonObj.setSize(96.0f, 96.0f);
        // This key string is the one phaseTitle checks with ButtonManager.checkPressKey to start
        // the repair dialog.
        m_resRepairButtonObj.regist("リソース修復");
        m_taskMan.addTail(m_resRepairButtonObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
    }

    /// <summary>
    /// Unregisters the key before killing, so ButtonManager no longer reports presses for a button
    /// that is gone.
    /// </summary>
    public void deleteResRepairButton()
    {
        if (m_resRepairButtonObj == null) { return; }
        m_resRepairButtonObj.registOut();
        m_resRepairButtonObj.kill();
        m_resRepairButtonObj = null;
    }

    /// <summary>
    /// Replaces any existing background, then creates a new top bar and an entry object set up for
    /// typing a name. deleteNameEntryObj releases all three.
    /// </summary>
    public void createNameEntryObj()
    {
        if (m_bgObj != null)
        {
            m_bgObj.kill();
            m_bgObj = null;
        }
        m_bgObj = new TexObj();
        m_bgObj.load(PATH_TEX.MENU_BG((int)TEX_INDEX.BG_2));
        m_bgObj.setTransXYZ(0f, 0f, 0f);
        m_bgObj.setCentering(true);
        m_taskMan.addTail(m_bgObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

        m_topBarObj = new TopBarObj();
        m_topBarObj.setup();
        m_topBarObj.pageTitle((int)SimpleTexSS5.CELL.OTHER_HERO_NAME);
        m_taskMan.addTail(m_topBarObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);

        m_nameEntryObj = new TitleNameEntryObj();
        m_nameEntryObj.setupEntry();
        m_taskMan.addTail(m_nameEntryObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
    }

    /// <summary>
    /// Kills and clears each of the three objects if present. It is safe to call when only some of
    /// them exist.
    /// </summary>
    public void deleteNameEntryObj()
    {
        if (m_bgObj != null)
        {
            m_bgObj.kill();
            m_bgObj = null;
        }

        if (m_topBarObj != null)
        {
            m_topBarObj.kill();
            m_topBarObj = null;
        }

        if (m_nameEntryObj != null)
        {
            m_nameEntryObj.kill();
            m_nameEntryObj = null;
        }
    }

    /// <summary>
    /// Returns true when there is no entry object or when FontManager.checkFontStr leaves the name
    /// unchanged. If filtering changes the name, it writes the filtered string back into the entry
    /// object and returns false, which makes phaseNameEntry show a notice.
    /// </summary>
    public bool checkName()
    {
        if (m_nameEntryObj == null) { return true; }

        string t_str = m_nameEntryObj.getName();
        string t_str2 = FontManager.checkFontStr(t_str);
        if (t_str == t_str2) { return true; }
        else { m_nameEntryObj.setName(t_str2); return false; }
    }

    /// <summary>
    /// Same layout as the name entry but with the whereabouts page title and an entry object for
    /// user ID, support ID and code.
    /// </summary>
    public void createContinuentryObj()
    {
        if (m_bgObj != null)
        {
            m_bgObj.kill();
            m_bgObj = null;
        }
        m_bgObj = new TexObj();
        m_bgObj.load(PATH_TEX.MENU_BG((int)TEX_INDEX.BG_2));
        m_bgObj.setTransXYZ(0f, 0f, 0f);
        m_bgObj.setCentering(true);
        m_taskMan.addTail(m_bgObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

        m_topBarObj = new TopBarObj();
        m_topBarObj.setup();
        m_topBarObj.pageTitle((int)SimpleTexSS5.CELL.OTHER_WHEREABOUTS);
        m_taskMan.addTail(m_topBarObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);

        m_continueEntryObj = new ContinueEntryObj();
        m_continueEntryObj.setupEntry();
        m_taskMan.addTail(m_continueEntryObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
    }

    /// <summary>
    /// Counterpart of createContinuentryObj; each object is killed only if present.
    /// </summary>
    public void deleteCOntinueEntryObj()
    {
        if (m_bgObj != null)
        {
            m_bgObj.kill();
            m_bgObj = null;
        }

        if (m_topBarObj != null)
        {
            m_topBarObj.kill();
            m_topBarObj = null;
        }

        if (m_continueEntryObj != null)
        {
            m_continueEntryObj.kill();
            m_continueEntryObj = null;
        }
    }

    /// <summary>
    /// Worker-thread body started by phaseComMasterData; it parses m_masterStr into the database.
    /// </summary>
    public void funcMasterDataCreate()
    {
        DatabaseManager.createData(m_masterStr);
    }

    /// <summary>
    /// Deletes every file listed in the resource cache folder, leaving the folder itself. It
    /// returns true on both paths.
    /// </summary>
    public bool deletePackageResource()
    {
        if (!FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER)) { return true; }
        string[] t_tbl = FileManager.getFileListDirectryCaches(FilePackerManager.RESOURCE_FOLDER);
        for (int ii = 0; ii < t_tbl.Length; ii++) { FileManager.deleteFile(t_tbl[ii]); }
        return true;
    }

    /// <summary>
    /// Only moves on to the caution screen; m_phase starts here because START is the first enum
    /// value.
    /// </summary>
    public void phaseStart()
    {
        m_phase = PHASE.CAUTION;
    }

    /// <summary>
    /// Top-level states. COM_LOGINCHECK and MAX are not handled by exec.
    /// </summary>
    public enum PHASE
    {
        START,
        CAUTION,
        OPENING,
        TITLE,
        NEW_SELECT,
        NAME_ENTRY,
        CONTINUE_ENTRY,
        FINISH,
        LOAD_RESOURCE,
        COM_JUDGE_VERSION,
        COM_REGIST,
        COM_LOGIN,
        COM_MASTERDATA,
        COM_BOXDATA,
        COM_TEAMDATA,
        COM_USERDATA,
        COM_LOGINCHECK,
        COM_GETTELOP,
        COM_GETCAMPAIGN,
        COM_GETALBAM,
        COM_CHECKRESOURCE,
        COM_DOWNLOAD,
        COM_INHERIT,
        ERROR,
        MAX,
    };

    /// <summary>
    /// Every step waits for any running fade to finish, so each fade started here completes before
    /// the next step runs.
    /// </summary>
    public void phaseCaution()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseCaution)
        {
            case 0:
                // Stops any background music still playing when the title starts.
                StSound.stopBgm(0);

                m_cautionObj = new TitleCautionObj();
                m_cautionObj.setup(0);
                m_taskMan.addTail(m_cautionObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                SceneManager.fade(SceneManager.TYPE.O, SceneManager.TIME_FAST);
                m_phaseCaution++;
                break;
            case 1:
                // The wait is 1*60+30 = 90 frames. A touch sets the counter to 90, the increment
                // makes it 91, and 91 > 90 advances on that same frame.
                if (StTouch.getTrigger(0)) { m_waitTime = 1 * 60 + 30; }
                m_waitTime++;
                if (m_waitTime > 1 * 60 + 30) { m_waitTime = 0; m_phaseCaution++; }
                break;
            case 2:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseCaution++;
                break;
            case 3:
                // Runs after the close fade has finished. When a local user save exists, its UUID
                // and IDs are loaded into UserInfo, and m_checkUserData is set for the version
                // check and the title.
                if (LocalSaveData.checkData_user())
                {
                    LocalSaveData.load_all();
                    UserInfo.UUID = LocalSaveData.SAVE_DATA_USER.Uuid;
                    UserInfo.OPEN_ID = LocalSaveData.SAVE_DATA_USER.OpenID;
                    UserInfo.CLOSE_ID = LocalSaveData.SAVE_DATA_USER.CloseID;
                    m_checkUserData = 1;
                }
                m_phaseCaution++;
                break;
            case 4:
                // The caution object is killed while the screen is faded out; the opening then
                // fades back in.
                m_cautionObj.kill();
                m_cautionObj = null;
                m_phase = PHASE.OPENING;
                break;
        }
    }

    /// <summary>
    /// Plays the title animation, then makes a round trip to the version check before showing the
    /// title. Step 2 advances the counter to 3 before handing off, so when the version check sets
    /// OPENING again, step 3 resets the counter and goes to TITLE.
    /// </summary>
    public void phaseOpening()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseOpening)
        {
            case 0:
                SceneManager.setTouchEffectFlag(true);

                // Replaces any earlier title animation. A return from name or continue entry comes
                // back here with the counter at 0, so the animation is rebuilt and the version is
                // checked again.
                if (m_titleAnimeObj != null)
                {
                    m_titleAnimeObj.kill();
                    m_titleAnimeObj = null;
                }

                m_titleAnimeObj = new SS5PerformanceAnimeObj();
                m_titleAnimeObj.load("Graphics/effect_op/anim/op_title.bytes");
                m_titleAnimeObj.setTransXYZ(0, 0, 0);
                m_taskMan.addTail(m_titleAnimeObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

                SceneManager.fade(SceneManager.TYPE.O, SceneManager.TIME_FAST);
                m_phaseOpening++;
                break;
            case 1:
                // Either the intro sequence ending or a touch switches the animation to sequence 1
                // and starts background music 1 on loop.
                if (m_titleAnimeObj.checkAnimEnd() || StTouch.getTrigger(0))
                {
                    m_titleAnimeObj.changeSeq(1, false);
                    StSound.playBgm(1, true);
                    m_phaseOpening++;
                }
                break;
            case 2:
                m_phase = PHASE.COM_JUDGE_VERSION;
                m_phaseOpening++;
                break;
            case 3:
                m_phaseOpening = 0;
                m_phase = PHASE.TITLE;
                break;
        }
    }

    /// <summary>
    /// Waits for fades, then shows the touch prompt and handles three inputs. Touching the screen
    /// routes the player onward. Escape opens a quit dialog in steps 10 to 13. The repair button
    /// runs a delete-and-confirm dialog in steps 20 to 24. Both dialogs come back to step 0, which
    /// rebuilds the prompt, version text and repair button.
    /// </summary>
    public void phaseTitle()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseTitle)
        {
            case 0:
                // Replaces any earlier prompt, so re-entering step 0 after a dialog does not leave
                // two prompts running.
                if (m_touchScreenObj != null)
                {
                    m_touchScreenObj.kill();
                    m_touchScreenObj = null;
                }

                m_touchScreenObj = new SS5AnimeObj();
                m_touchScreenObj.load("Graphics/UI/anim/title.bytes");
                m_touchScreenObj.changeSeq2((int)TitlePerformanceAnimeObj.CELL.TOUCH_SCREEN, 0, false);
                m_touchScreenObj.setTransXYZ(0f, -224f, 0f);
                m_taskMan.addTail(m_touchScreenObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);

                // Both create calls remove their previous objects first. That matters because the
                // dialogs return here without deleting the version text or the button.
                createAppVersion();
                createResRepairButton();
                m_phaseTitle++;
                break;
            case 1:
                // Escape and repair are checked before the touch area, so they win if both happen
                // in one frame. Each path sets the prompt's skip flag.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    m_phaseTitle = 10;
                    if (m_touchScreenObj != null) { m_touchScreenObj.setSkipFlag(true); }
                }
                else if (ButtonManager.checkPressKey("リソース修復"))
                {
                    m_phaseTitle = 20;
                    if(m_touchScreenObj != null) { m_touchScreenObj.setSkipFlag(true); }
                }
                else if (StTouch.touchRectTrigger(0, 0f, 0f, 864f, DisplayPos.TOP - DisplayPos.BOTTOM - 160f))
                {
                    m_phaseTitle++;
                    if (m_touchScreenObj != null) { m_touchScreenObj.setSkipFlag(true); }
                    deleteAppVersion();
                    deleteResRepairButton();
                    StSound.playSe((int)SE_INDEX.SYSTEM_OK);
                }
                break;
            case 2:
                // A saved user with a non-empty UUID logs in directly with that UUID; anyone else
                // gets the new-or-login choice.
                if (m_checkUserData == 1 && UserInfo.UUID != string.Empty)
                {
                    m_entryUUID = UserInfo.UUID;
                    m_phaseTitle = 0;
                    m_phase = PHASE.COM_LOGIN;
                }
                else
                {
                    m_phaseTitle = 0;
                    m_phase = PHASE.NEW_SELECT;
                }
                break;
            // Quit confirmation: open the dialog, wait until it is fully open, then confirm to
            // quit the application or cancel to close it.
            case 10:
                CommonWindowController.open(CommonWindowObj.TYPE.DC, "アプリを終了します。", null);
                m_phaseTitle++;
                break;
            case 11:
                if (CommonWindowController.checkOpen()) { m_phaseTitle++; }
                break;
            case 12:
                if (ButtonManager.checkPressKey("基本決定")) { Application.Quit(); }
                else if (ButtonManager.checkPressKey("基本キャンセル"))
                {
                    CommonWindowController.close();
                    m_phaseTitle++;
                }
                break;
            // After the dialog has closed, going back to step 0 rebuilds the title objects, and
            // the prompt's skip flag is cleared.
            case 13:
                if (CommonWindowController.checkClose())
                {
                    m_phaseTitle = 0;
                    if (m_touchScreenObj != null) { m_touchScreenObj.setSkipFlag(false); }
                }
                break;
            case 20:
                // All buttons are put to sleep while the repair window is shown. Every exit path
                // from these steps wakes them again.
                ButtonManager.sleepAll(true);
                m_resRepairWindowObj = new ResourceRepairWindowObj();
                m_resRepairWindowObj.setup(ResourceRepairWindowObj.TYPE.CHECK);
                m_taskMan.addTail(m_resRepairWindowObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                m_phaseTitle++;
                break;
            case 21:
                // Confirming closes and kills the check window. The next step deletes the cached
                // packages, and a second window reports completion.
                if (ButtonManager.checkPressKey("決定"))
                {
                    m_resRepairWindowObj.close();
                    m_resRepairWindowObj.kill();
                    m_resRepairWindowObj = null;
                    m_phaseTitle++;
                }
                else if (ButtonManager.checkPressKey("キャンセル"))
                {
                    m_resRepairWindowObj.close();
                    m_resRepairWindowObj.kill();
                    m_resRepairWindowObj = null;
                    ButtonManager.sleepAll(false);
                    m_phaseTitle = 0;
                }
                break;
            case 22:
                // Removes every cached package file; the next login finds them missing and
                // downloads them again.
                deletePackageResource();

                m_phaseTitle++;
                break;
            case 23:
                m_resRepairWindowObj = new ResourceRepairWindowObj();
                m_resRepairWindowObj.setup(ResourceRepairWindowObj.TYPE.OK);
                m_taskMan.addTail(m_resRepairWindowObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                m_phaseTitle++;
                break;
            case 24:
                // The OK window returns to step 0, where createResRepairButton finds no cache
                // folder files and does not show the button if the folder is gone.
                if (ButtonManager.checkPressKey("OK"))
                {
                    m_resRepairWindowObj.close();
                    m_resRepairWindowObj.kill();
                    m_resRepairWindowObj = null;
                    ButtonManager.sleepAll(false);
                    m_phaseTitle = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Offers new registration or login with an existing account. A new registration must pass the
    /// terms webview before name entry. Login goes to the continue entry. Escape returns to the
    /// title with its counter reset to 0.
    /// </summary>
    public void phaseNewSelect()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseNewSelect)
        {
            case 0:
                m_newSelectObj = new TitleNewSelectObj();
                m_newSelectObj.setup();
                m_newSelectObj.setTransXYZ(0f, 0f, 0f);
                m_taskMan.addTail(m_newSelectObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                m_phaseNewSelect++;
                break;
            case 1:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    m_phaseNewSelect = 30;
                }
                else if (ButtonManager.checkPressKey("新規"))
                {
                    m_phaseNewSelect++;
                }
                else if (ButtonManager.checkPressKey("ログイン"))
                {
                    m_phaseNewSelect = 20;
                }
                break;
            case 2:
                // Opens the terms page in a webview on its own layer above the other objects.
                m_webWindowObj = new WebviewWindowObj();
                m_webWindowObj.open("https://www.game-portal.example/webview/tos.html", 1);
                m_taskMan.addTail(m_webWindowObj, (int)DRAW_ORDER.WEBVIEW, (int)EXEC_ORDER.WEBVIEW);
                m_phaseNewSelect++;
                break;
            case 3:
                if (ButtonManager.checkPressKey("閉じる"))
                {
                    m_phaseNewSelect = 10;
                }
                else if(WebviewMsgReciver.checkOrder("BUTTON") && WebviewMsgReciver.getOrderItem() == "TOS")
                {
                    m_phaseNewSelect++;
                }
                break;
            case 4:
                m_webWindowObj.close();
                m_phaseNewSelect++;
                break;
            case 5:
                // The webview is killed only after its close finishes, then the screen fades out
                // before switching to name entry.
                if (m_webWindowObj.checkCloseEnd())
                {
                    m_webWindowObj.kill();
                    m_webWindowObj = null;
                    m_phaseNewSelect++;
                }
                break;
            case 6:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseNewSelect++;
                break;
            case 7:
                m_newSelectObj.kill();
                m_newSelectObj = null;
                m_phaseNewSelect = 0;
                m_phase = PHASE.NAME_ENTRY;
                break;
            case 10:
                m_webWindowObj.close();
                m_phaseNewSelect++;
                break;
            case 11:
                if (m_webWindowObj.checkCloseEnd())
                {
                    m_webWindowObj.kill();
                    m_webWindowObj = null;
                    m_phaseNewSelect = 1;
                }
                break;
            case 20:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseNewSelect++;
                break;
            case 21:
                m_newSelectObj.kill();
                m_newSelectObj = null;
                m_phaseNewSelect = 0;
                m_phase = PHASE.CONTINUE_ENTRY;
                break;
            // Step 30 leaves the selection and sets m_phaseTitle to 0, so the title rebuilds its
            // prompt, version text and repair button.
            case 30:
                if (m_newSelectObj != null)
                {
                    m_newSelectObj.kill();
                    m_newSelectObj = null;
                }
                m_phaseNewSelect = 0;
                m_phaseTitle = 0;
                m_phase = PHASE.TITLE;
                break;
        }
    }

    /// <summary>
    /// Name entry. Step 1 waits for back, confirm or a touch on the name field. Steps 10 to 12 edit
    /// the name with the native keyboard. Step 20 sends a non-empty name to registration, which
    /// returns at step 21 to show the result. Steps 30 to 33 report removed characters.
    /// </summary>
    public void phaseNameEntry()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseNameEntry)
        {
            case 0:
                createNameEntryObj();
                SceneManager.fade(SceneManager.TYPE.O, SceneManager.TIME_FAST);
                m_phaseNameEntry++;
                break;
            case 1:
                // Back fades out, deletes the entry objects and returns to OPENING, which replays
                // the opening and the version check.
                if (ButtonManager.checkPressKey("戻る"))
                {
                    m_phaseNameEntry++;
                }
                else if (ButtonManager.checkPressKey("決定"))
                {
                    m_phaseNameEntry = 20;
                }
                else if (m_nameEntryObj.checkTouchName())
                {
                    m_phaseNameEntry = 10;
                }
                break;
            case 2:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseNameEntry++;
                break;
            case 3:
                deleteNameEntryObj();
                m_phaseNameEntry = 0;
                m_phase = PHASE.OPENING;
                break;
            case 10:
                // Screen rotation is fixed while the keyboard is open and released at step 12 when
                // the keyboard closes.
                SceneManager.screenRotateFixEnable();
                m_phaseNameEntry++;
                break;
            case 11:
                m_keyBoard = TouchScreenKeyboard.Open(m_nameEntryObj.getName(), TouchScreenKeyboardType.Default, false, false);
                m_phaseNameEntry++;
                break;
            case 12:
                // The keyboard is polled each frame. Once it is no longer active its text replaces
                // the name, and checkName filters out characters the font cannot show.
                if (!m_keyBoard.active)
                {
                    m_nameEntryObj.setName(m_keyBoard.text);
                    m_phaseNameEntry = 1;
                    SceneManager.screenRotateFixDisable();
                    if (!checkName())
                    {
                        m_phaseNameEntry = 30;
                    }
                }
                break;
            case 20:
                m_entryName = m_nameEntryObj.getName();
                // Empty names go back to waiting at step 1. Otherwise step 21 is set before
                // handing off, so a successful registration comes back to the result screen. A
                // failed one sets this counter to 1 from phaseComRegist.
                if (m_entryName.Length > 0)
                {
                    m_phaseNameEntry++;
                    m_phase = PHASE.COM_REGIST;
                    break;
                }
                else { m_phaseNameEntry = 1; break; }
            case 21:
                // The typing object is replaced by a result object built with setupResult, and the
                // top bar's back button is removed so the player cannot go back after registering.
                if (m_nameEntryObj != null)
                {
                    m_nameEntryObj.kill();
                    m_nameEntryObj = null;
                }
                if (m_topBarObj != null) { m_topBarObj.deleteBack(); }

                m_nameEntryObj = new TitleNameEntryObj();
                m_nameEntryObj.setupResult();
                m_taskMan.addTail(m_nameEntryObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                m_phaseNameEntry++;
                break;
            case 22:
                if (ButtonManager.checkPressKey("チュートリアル"))
                {
                    m_phaseNameEntry++;
                }
                else if (ButtonManager.checkPressKey("メール"))
                {
                    string t_to = string.Empty;
                    string t_subject = "【バディランナー】ユーザー情報";
                    string t_body = string.Empty;
                    t_body += "「バディランナー」よりお知らせです。\n";
                    t_body += "ユーザー情報は以下の通りです。\n\n";
                    t_body += "ユーザー名:" + UserInfo.NAME + "\n";
                    t_body += "ユーザーID:" + UserInfo.OPEN_ID + "\n";
                    t_body += "サポートID:" + UserInfo.CLOSE_ID + "\n\n";
                    t_body += "これらのユーザー情報は、ログインやお問い合わせなどで必要な情報です。\n";
                    t_body += "絶対に忘れたり、他人に教えたりしないようにお願い致します。";
                    Application.OpenURL("mailto:" + t_to + "?subject=" + t_subject + "&body=" + t_body);
                }
                break;
            case 23:
                // Buttons sleep while login and loading run; this step stays at 23 from then on.
                ButtonManager.sleepAll(true);
                m_phase = PHASE.COM_LOGIN;
                break;
            case 30:
                // Reached when checkName changed the typed name; this notice dialog returns to
                // step 1 once it has fully closed.
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "使用できない文字を削除しました。", null);
                m_phaseNameEntry++;
                break;
            case 31:
                if (CommonWindowController.checkOpen()) { m_phaseNameEntry++; }
                break;
            case 32:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseNameEntry++;
                }
                break;
            case 33:
                if (CommonWindowController.checkClose())
                {
                    m_phaseNameEntry = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Account inheritance. Step 1 waits for back, confirm or a touch on one of the three fields.
    /// Steps 10, 20 and 30 each open a number-pad keyboard for one field. Step 5 hands off to
    /// inheritance, which returns at step 6 on success or at step 1 on failure.
    /// </summary>
    public void phaseContinueEntry()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseContinueEntry)
        {
            case 0:
                createContinuentryObj();
                SceneManager.fade(SceneManager.TYPE.O, SceneManager.TIME_FAST);
                m_phaseContinueEntry++;
                break;
            case 1:
                if (ButtonManager.checkPressKey("戻る"))
                {
                    m_phaseContinueEntry++;
                }
                else if (ButtonManager.checkPressKey("決定"))
                {
                    m_phaseContinueEntry = 5;
                }
                else if (m_continueEntryObj.checkTouchUserID())
                {
                    m_phaseContinueEntry = 10;
                }
                else if (m_continueEntryObj.checkTouchSupportID())
                {
                    m_phaseContinueEntry = 20;
                }
                else if (m_continueEntryObj.checkTouchCode())
                {
                    m_phaseContinueEntry = 30;
                }
                break;
            case 2:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseContinueEntry++;
                break;
            case 3:
                deleteCOntinueEntryObj();
                m_phaseContinueEntry = 0;
                m_phase = PHASE.OPENING;
                break;
            case 5:
                // The counter is set to 6 before handing off, so a successful inheritance resumes
                // at step 6.
                m_phase = PHASE.COM_INHERIT;
                m_phaseContinueEntry++;
                break;
            case 6:
                {
                    // Inheritance has filled UserInfo. Writing its UUID and IDs to the local save
                    // lets later launches log in directly from the title.
                    LocalSaveData.SAVE_DATA_USER.Uuid = UserInfo.UUID;
                    LocalSaveData.SAVE_DATA_USER.OpenID = UserInfo.OPEN_ID;
                    LocalSaveData.SAVE_DATA_USER.CloseID = UserInfo.CLOSE_ID;
                    LocalSaveData.save_user();
                    m_entryUUID = UserInfo.UUID;

                    if (m_topBarObj != null) { m_topBarObj.deleteBack(); }
                    // The entry object is replaced by a result object, and the back button is
                    // removed, so the player cannot leave after the account has been inherited.
                    m_continueEntryObj.kill();
                    m_continueEntryObj = null;
                    m_continueEntryObj = new ContinueEntryObj();
                    m_continueEntryObj.setupResult();
                    m_taskMan.addTail(m_continueEntryObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);

                    m_phaseContinueEntry++;
                }
                break;
            case 7:
                // Going home starts login with the inherited UUID, set into m_entryUUID at step 6.
                if (ButtonManager.checkPressKey("ホームへ"))
                {
                    ButtonManager.sleepAll(true);
                    m_phase = PHASE.COM_LOGIN;
                }
                break;
            case 10:
                SceneManager.screenRotateFixEnable();
                m_phaseContinueEntry++;
                break;
            case 11:
                // The user ID, support ID and code are each edited with a number pad using the
                // same three-step pattern. The edited text is stored when the keyboard closes, and
                // the steps then return to 1.
                m_keyBoard = TouchScreenKeyboard.Open(m_continueEntryObj.getUserID(), TouchScreenKeyboardType.NumberPad, false, false);
                m_phaseContinueEntry++;
                break;
            case 12:
                if (!m_keyBoard.active)
                {
                    m_continueEntryObj.setUserID(m_keyBoard.text);
                    m_phaseContinueEntry = 1;
                    SceneManager.screenRotateFixDisable();
                }
                break;
            case 20:
                SceneManager.screenRotateFixEnable();
                m_phaseContinueEntry++;
                break;
            case 21:
                m_keyBoard = TouchScreenKeyboard.Open(m_continueEntryObj.getSupportID(), TouchScreenKeyboardType.NumberPad, false, false);
                m_phaseContinueEntry++;
                break;
            case 22:
                if (!m_keyBoard.active)
                {
                    m_continueEntryObj.setSupportID(m_keyBoard.text);
                    m_phaseContinueEntry = 1;
                    SceneManager.screenRotateFixDisable();
                }
                break;
            case 30:
                SceneManager.screenRotateFixEnable();
                m_phaseContinueEntry++;
                break;
            case 31:
                m_keyBoard = TouchScreenKeyboard.Open(m_continueEntryObj.getCode(), TouchScreenKeyboardType.NumberPad, false, false);
                m_phaseContinueEntry++;
                break;
            case 32:
                if (!m_keyBoard.active)
                {
                    m_continueEntryObj.setCode(m_keyBoard.text);
                    m_phaseContinueEntry = 1;
                    SceneManager.screenRotateFixDisable();
                }
                break;
        }
    }

    /// <summary>
    /// Hands off to one loading phase per step. Each loading phase sets FINISH again when done, and
    /// since the counter was already advanced, the next step runs. The order is resource loading,
    /// user data, box data, telop, campaign and album, then the scene changes.
    /// </summary>
    public void phaseFinish()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseFinish)
        {
            case 0: m_phase = PHASE.LOAD_RESOURCE; m_phaseFinish++; break;
            case 1: m_phase = PHASE.COM_USERDATA; m_phaseFinish++; break;
            case 2: m_phase = PHASE.COM_BOXDATA; m_phaseFinish++; break;
            // Step 3 only advances and starts no request.
            case 3: m_phaseFinish++; break;
            case 4: m_phase = PHASE.COM_GETTELOP; m_phaseFinish++; break;
            case 5: m_phase = PHASE.COM_GETCAMPAIGN; m_phaseFinish++; break;
            case 6: m_phase = PHASE.COM_GETALBAM; m_phaseFinish++; break;
            case 7:
                // Starts a closing fade only when the screen is not already faded out. Step 8 runs
                // after the fade ends, because the handler waits at the top.
                if (!SceneManager.checkFadeOut())
                {
                    SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                }
                m_phaseFinish++;
                break;
            case 8:
                // If the tutorial progress is below OVER, the tutorial is started at step 20;
                // otherwise the scene changes to the home menu.
                if (UserInfo.TUTORIAL < (int)TUTORIAL_INDEX.OVER)
                {
                    m_phaseFinish = 20;
                }
                else
                {
                    SceneManager.changeScene(new MenuHomeScene());
                    break;
                }
                break;
            case 20:
                // After starting the tutorial the counter becomes 21. No step matches 21, so this
                // handler does nothing more.
                TutorialManager.startMain();
                m_phaseFinish++;
                break;
        }
    }

    /// <summary>
    /// Resets the package list and registers the package file of every ID in m_resID, downloaded or
    /// already cached. It then sets outsideFlag so resources are read from those packages, and
    /// returns to FINISH.
    /// </summary>
    public void phaseLoadResource()
    {
        switch (m_phaseLoadResource)
        {
            case 0:
                FilePackerManager.initPack();
                for (int ii = 0; ii < m_resID.Count; ii++)
                {
                    DebugLog.Log(m_resID[ii]);
                    FilePackerManager.addPack(PATH_PACKAGE.RESOURCE(m_resID[ii]));
                }
                ResourceBinder.m_outsideFlag = true;
                m_phaseLoadResource++;
                break;
            case 1:
                m_phase = PHASE.FINISH;
                break;
        }
    }


    /// <summary>
    /// Sends platform, OS and app version, plus the saved uuid if any, to judgeVersion.php. Status
    /// 0 without "mainte" returns to the opening. A "mainte" field shows a maintenance notice
    /// (steps 200 to 203). Any other status shows a version or error dialog (steps 100 and 101).
    /// Both of those end by restarting the scene.
    /// </summary>
    public void phaseComJudgeVersion()
    {
        switch (m_phaseComJudgeVersion)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldPID();
                m_stWWW.addFieldOSV();
                m_stWWW.addFieldAPPV();
                if (m_checkUserData == 1) { m_stWWW.addField("uuid", UserInfo.UUID); }
                m_stWWW.setApiUrl("judgeVersion.php");
                StWWWManager.add(m_stWWW);
                m_phaseComJudgeVersion++;
                break;
            case 1:
                // Waits until the request completes. A non-zero status logs the response "msg"
                // field and goes to the error dialog.
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        if (t_json.GetField("mainte") != null)
                        {
                            m_phaseComJudgeVersion = 200;
                            break;
                        }
                        m_phaseComJudgeVersion++;
                        break;
                    }
                    else
                    {
                        DebugLog.Log(t_json.GetField("msg").str);
                        m_phaseComJudgeVersion = 100;
                    }
                }
                break;
            case 2:
                m_phaseComJudgeVersion = 0;
                m_phase = PHASE.OPENING;
                break;
            case 100:
                string t_string = m_stWWW.m_error;
                // The request's own error text is shown unless the status is 101 or 102
                // (unsupported OS, application quits) or 103 (newer version, store page opens).
                switch (m_stWWW.m_jsonSts)
                {
                    case 101:
                    case 102:
                        t_string = "お手持ちの端末のOSには対応しておりません。\nアプリケーションを終了します。";
                        break;
                    case 103:
                        t_string = "アプリの新しいバージョンがあります。\nストアへ移動します。";
                        break;
                }
                CommonWindowController.open(CommonWindowObj.TYPE.OK, t_string, null);
                m_phaseComJudgeVersion++;
                break;
            case 101:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    // For 103 the step stays at 101 after opening the store page, so the dialog
                    // stays open. Statuses other than 101 to 103 close the dialog and go to 202,
                    // which fades out and restarts the scene.
                    switch (m_stWWW.m_jsonSts)
                    {
                        case 101:
                        case 102:
                            Application.Quit();
                            break;
                        case 103:
                            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.eldavia.BR");
                            break;
                        default:
                            CommonWindowController.close();
                            m_phaseComJudgeVersion = 202;
                            break;
                    }
                }
                break;
            case 200:
                {
                    // The maintenance text may contain literal backslash escapes, which become
                    // real line breaks. The first line becomes the dialog title and the rest the
                    // message. For example, "Title\nA\nB" written with backslashes gives the title
                    // "Title" and the message "A", newline, "B".
                    JSONObject t_json = m_stWWW.m_json;
                    string t_str = t_json.GetField("mainte").str;
                    string t_str2 = t_str.Replace("\\r\\n", "\n");
                    t_str2 = t_str2.Replace("\\n", "\n");
                    string[] t_sTbl = t_str2.Split('\n');
                    string t_title = t_sTbl[0];
                    string t_msg = string.Empty;
                    for (int ii = 1; ii < t_sTbl.Length; ii++)
                    {
                        t_msg += t_sTbl[ii];
                        // A newline is added after every line except the last, so the message has
                        // no trailing line break.
                        if (ii + 1 != t_sTbl.Length) { t_msg += "\n"; }
                    }
                    CommonWindowController.openCentering(CommonWindowObj.TYPE.OK, t_msg, t_title);
                    m_phaseComJudgeVersion++;
                }
                break;
            case 201:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseComJudgeVersion++;
                }
                break;
            case 202:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseComJudgeVersion++;
                break;
            // The maintenance and error paths both rebuild the title scene from the start, which
            // repeats the version check.
            case 203:
                SceneManager.changeScene(new TitleScene());
                break;
        }
    }

    /// <summary>
    /// Registers a new user with device fields and the entered name. It stores the returned uuid,
    /// openuid and closeuid in UserInfo and the local save, then returns to name entry at step 21.
    /// On failure it shows the error and returns to name entry at step 1.
    /// </summary>
    public void phaseComRegist()
    {
        switch (m_phaseComRegist)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldPID();
                m_stWWW.addFieldOSV();
                m_stWWW.addFieldAPPV();
                m_stWWW.addFieldRESV();
                m_stWWW.addFieldMODEL();
                m_stWWW.addField("name", (string)m_entryName);
                m_stWWW.setApiUrl("createUser.php");
                StWWWManager.add(m_stWWW);
                m_phaseComRegist++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        m_entryUUID = t_json.GetField("uuid").str;
                        m_openID = t_json.GetField("openuid").str;
                        m_closeID = t_json.GetField("closeuid").str;
                        m_phaseComRegist++;
                    }
                    else
                    {
                        m_phaseComRegist = 100;
                    }
                }
                break;
            case 2:
                UserInfo.NAME = (string)m_entryName;
                UserInfo.UUID = m_entryUUID;
                UserInfo.OPEN_ID = m_openID;
                UserInfo.CLOSE_ID = m_closeID;

                // Saving the IDs locally is what lets later launches skip new-user selection and
                // log in from the title.
                LocalSaveData.SAVE_DATA_USER.Uuid = UserInfo.UUID;
                LocalSaveData.SAVE_DATA_USER.OpenID = UserInfo.OPEN_ID;
                LocalSaveData.SAVE_DATA_USER.CloseID = UserInfo.CLOSE_ID;
                LocalSaveData.save_user();

                MyFoxManager.sendLtv(9321);
                MyFoxManager.sendEvent("regist_user");

                m_phaseComRegist++;
                break;
            case 3:
                // phaseNameEntry already holds 21, set before the handoff, so name entry continues
                // with the result screen.
                m_phase = PHASE.NAME_ENTRY;
                break;
            case 100:
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
                m_phaseComRegist++;
                break;
            case 101:
                if (CommonWindowController.checkOpen()) { m_phaseComRegist++; }
                break;
            case 102:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseComRegist++;
                }
                break;
            case 103:
                // Resets this counter so the next registration attempt sends a new request, and
                // puts name entry back at its input step.
                if (CommonWindowController.checkClose())
                {
                    m_phaseComRegist = 0;
                    m_phase = PHASE.NAME_ENTRY;
                    m_phaseNameEntry = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Exchanges m_entryUUID for a TUID at getTuid.php and stores it in UserInfo, then moves on to
    /// master data. A non-zero status goes to the shared error phase.
    /// </summary>
    public void phaseComLogin()
    {
        switch (m_phaseComLogin)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("uuid", m_entryUUID);
                m_stWWW.setApiUrl("getTuid.php");
                StWWWManager.add(m_stWWW);
                m_phaseComLogin++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        m_entryTUID = t_json.GetField("tuid").str;
                        m_phaseComLogin++;
                    }
                    else
                    {
                        m_phaseComLogin = 100;
                    }
                }
                break;
            case 2:
                UserInfo.TUID = m_entryTUID;
                m_phaseComLogin++;
                break;
            case 3:
                m_phase = PHASE.COM_MASTERDATA;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Gets the master-data version and download location, downloads the data as plain text, and
    /// parses it on a worker thread before checking resources. m_connecting is set only while the
    /// thread runs.
    /// </summary>
    public void phaseComMasterData()
    {
        switch (m_phaseComMasterData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", m_entryTUID);
                m_stWWW.setApiUrl("getMasterVer.php");
                StWWWManager.add(m_stWWW);
                m_phaseComMasterData++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    // A non-zero status skips reading "masv" and "mas_url", which a failed
                    // response need not contain.
                    if (t_sts != 0)
                    {
                        m_phaseComMasterData = 100;
                        break;
                    }
                    UserInfo.MASTER_DATA_VERSION = t_json.GetField("masv").str;
                    m_masterUrl = t_json.GetField("mas_url").str;
                    m_phaseComMasterData++;
                }
                break;
            case 2:
                m_stWWW = new StWWW();
                // m_jsonDataFlag is false because the body is raw master data; the text is read
                // directly from m_www.
                m_stWWW.m_jsonDataFlag = false;
                m_stWWW.setUrl(m_masterUrl);
                StWWWManager.add(m_stWWW);
                m_phaseComMasterData++;
                break;
            case 3:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // m_masterStr must be set before the thread starts, because
                    // funcMasterDataCreate reads it on the worker thread.
                    m_masterStr = m_stWWW.m_www.text;
                    m_stThread = new StThread();
                    m_stThread.start(funcMasterDataCreate);
                    m_phaseComMasterData++;
                    LCViewController.m_connecting = true;
                }
                break;
            case 4:
                // Polled every frame until the parse thread finishes; only then are the thread
                // reference and the connecting flag cleared.
                if (m_stThread.checkFinish())
                {
                    m_stThread = null;
                    m_phase = PHASE.COM_CHECKRESOURCE;
                    LCViewController.m_connecting = false;
                }
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Four requests run in order, each posting the TUID: porter, rider, item box and items. Each
    /// success builds its part of BoxManager from the response before the next request starts. Any
    /// non-zero status goes to the shared error phase, and finishing returns to FINISH.
    /// </summary>
    public void phaseComBoxData()
    {
        switch (m_phaseComBoxData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getPorter.php");
                StWWWManager.add(m_stWWW);
                m_phaseComBoxData++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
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
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getRider.php");
                StWWWManager.add(m_stWWW);
                m_phaseComBoxData++;
                break;
            case 3:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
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
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getItemBox.php");
                StWWWManager.add(m_stWWW);
                m_phaseComBoxData++;
                break;
            case 5:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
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
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getItems.php");
                StWWWManager.add(m_stWWW);
                m_phaseComBoxData++;
                break;
            case 7:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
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
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Fetches team data with the TUID and builds OrganaizationManager from it, then returns to
    /// FINISH; a non-zero status goes to the error phase.
    /// </summary>
    public void phaseComTeamData()
    {
        switch (m_phaseComTeamData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getTeam.php");
                StWWWManager.add(m_stWWW);
                m_phaseComTeamData++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        OrganaizationManager.create(m_stWWW.m_json);
                        m_phaseComTeamData++;
                    }
                    else
                    {
                        m_phaseComTeamData = 100;
                    }
                }
                break;
            case 2:
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Fetches user data. On success the same response builds both UserInfo and
    /// OrganaizationManager before returning to FINISH.
    /// </summary>
    public void phaseComUserData()
    {
        switch (m_phaseComUserData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.setApiUrl("getUserData.php");
                StWWWManager.add(m_stWWW);
                m_phaseComUserData++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        UserInfo.createData(m_stWWW.m_json);
                        OrganaizationManager.create(m_stWWW.m_json);
                        m_phaseComUserData++;
                    }
                    else
                    {
                        m_phaseComUserData = 100;
                    }
                }
                break;
            case 2:
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Fetches telop data into TelopManager with the TUID, then returns to FINISH.
    /// </summary>
    public void phaseComGetTerop()
    {
        switch (m_phaseComGetTelop)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", m_entryTUID);
                m_stWWW.setApiUrl("getTelop.php");
                StWWWManager.add(m_stWWW);
                m_phaseComGetTelop++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;
                    if (t_sts == 0)
                    {
                        TelopManager.create(m_stWWW.m_json);
                        m_phaseComGetTelop++;
                    }
                    else
                    {
                        m_phaseComGetTelop = 100;
                    }
                }
                break;
            case 2:
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Fetches campaign data into the campaign database, then returns to FINISH.
    /// </summary>
    public void phaseComGetCampaign()
    {
        switch (m_phaseComGetCampaign)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", m_entryTUID);
                m_stWWW.setApiUrl("getCampaign.php");
                StWWWManager.add(m_stWWW);
                m_phaseComGetCampaign++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;
                    if (t_sts == 0)
                    {
                        DatabaseManager.createCampaignDB(m_stWWW.m_json);
                        m_phaseComGetCampaign++;
                    }
                    else
                    {
                        m_phaseComGetCampaign = 100;
                    }
                }
                break;
            case 2:
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Requests the album twice with the same TUID, first with "k" set to "1" and then "2". The
    /// first response builds createCollectionP and the second createCollectionR. Either failure
    /// goes to the error phase.
    /// </summary>
    public void phaseComGetAlbam()
    {
        switch (m_phaseComGetAlbam)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.addField("k", "1");
                m_stWWW.setApiUrl("getAlbum.php");
                StWWWManager.add(m_stWWW);
                m_phaseComGetAlbam++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;
                    if (t_sts == 0)
                    {
                        DatabaseManager.createCollectionP(m_stWWW.m_json);
                        m_phaseComGetAlbam++;
                    }
                    else
                    {
                        m_phaseComGetAlbam = 100;
                    }
                }
                break;
            case 2:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", (string)m_entryTUID);
                m_stWWW.addField("k", "2");
                m_stWWW.setApiUrl("getAlbum.php");
                StWWWManager.add(m_stWWW);
                m_phaseComGetAlbam++;
                break;
            case 3:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    int t_sts = m_stWWW.m_jsonSts;
                    if (t_sts == 0)
                    {
                        DatabaseManager.createCollectionR(m_stWWW.m_json);
                        m_phaseComGetAlbam++;
                    }
                    else
                    {
                        m_phaseComGetAlbam = 100;
                    }
                }
                break;
            case 4:
                m_phase = PHASE.FINISH;
                break;
            case 100:
                m_phase = PHASE.ERROR;
                break;
        }
    }

    /// <summary>
    /// Asks checkResource.php which packages apply, always posting "00" as the resource version. On
    /// a non-zero status it reads parallel arrays of IDs, types, versions and CRCs, plus URLs keyed
    /// by ID, and splits them by type. It then lists the package IDs and moves to the download
    /// phase.
    /// </summary>
    public void phaseComCheckResource()
    {
        switch (m_phaseComCheckResource)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("tuid", m_entryTUID);
                m_stWWW.addFieldPID();
                m_stWWW.addFieldAPPV();
                m_stWWW.addField("resv", "00");
                m_stWWW.setApiUrl("checkResource.php");
                StWWWManager.add(m_stWWW);
                m_phaseComCheckResource++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    // A fresh list is created on every response, so a status of 0 leaves it empty
                    // and nothing is downloaded or registered.
                    m_resData = new List<DLResourceData>();
                    if (t_sts == 0)
                    {
                        m_phaseComCheckResource++;
                    }
                    else
                    {
                        m_resAssetBundleData = new List<DLResourceData>();
                        DLResourceData t_resData = null;

                        UserInfo.RESOURCE_DATA_VERSION = t_json.GetField("res_ver").str;

                        JSONObject t_resIdTbl = t_json.GetField("ress");
                        JSONObject t_resUrlTbl = t_json.GetField("resUrl");
                        JSONObject t_resTypeTbl = t_json.GetField("types");
                        JSONObject t_resVerTbl = t_json.GetField("vers");
                        JSONObject t_resCrcTbl = t_json.GetField("crcs");
                        // Entries are matched by index across "ress", "types", "vers" and "crcs",
                        // so all four arrays are read at the same positions. The URL is looked up
                        // by the ID's decimal text, for example "12" for ID 12.
                        for (int ii = 0; ii < t_resIdTbl.Count; ii++)
                        {
                            t_resData = new DLResourceData();
                            t_resData.m_id = (int)(t_resIdTbl[ii].n);
                            t_resData.m_type = (int)(t_resTypeTbl[ii].n);
                            t_resData.m_ver = (int)(t_resVerTbl[ii].n);
                            t_resData.m_crc = (int)(t_resCrcTbl[ii].n);
                            t_resData.m_url = t_resUrlTbl.GetField(t_resData.m_id.ToString()).str;
                            // Types below 100 become package downloads; 100 and above go to
                            // m_resAssetBundleData.
                            if (t_resData.m_type < 100)
                            {
                                m_resData.Add(t_resData);
                            }
                            else
                            {
                                m_resAssetBundleData.Add(t_resData);
                            }
                        }

                        m_phaseComCheckResource++;
                    }
                }
                break;
            case 2:
                // The IDs are captured here, before phaseComDownload removes cached or downloaded
                // entries from m_resData.
                m_resID = new List<int>();
                for (int ii = 0; ii < m_resData.Count; ii++) { m_resID.Add(m_resData[ii].m_id); }
                m_phase = PHASE.COM_DOWNLOAD;
                break;
        }
    }

    /// <summary>
    /// Posts the typed user ID, support ID and code with device fields to inherit.php. On success
    /// it fills UserInfo with the returned uuid and name and the typed IDs, then returns to the
    /// continue entry at step 6. On failure it shows a status-specific message and sends the player
    /// back to step 1.
    /// </summary>
    public void phaseComInherit()
    {
        switch (m_phaseComInherit)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addField("ouid", m_continueEntryObj.getUserID());
                m_stWWW.addField("cuid", m_continueEntryObj.getSupportID());
                m_stWWW.addField("trc", m_continueEntryObj.getCode());
                m_stWWW.addFieldPID();
                m_stWWW.addFieldOSV();
                m_stWWW.addFieldAPPV();
                m_stWWW.addFieldRESV();
                m_stWWW.addFieldMODEL();
                m_stWWW.setApiUrl("inherit.php");
                StWWWManager.add(m_stWWW);
                m_phaseComInherit++;
                break;
            case 1:
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    JSONObject t_json = m_stWWW.m_json;
                    int t_sts = m_stWWW.m_jsonSts;

                    if (t_sts == 0)
                    {
                        UserInfo.UUID = t_json.GetField("uuid").str;
                        UserInfo.NAME = t_json.GetField("name").str;
                        UserInfo.OPEN_ID = m_continueEntryObj.getUserID();
                        UserInfo.CLOSE_ID = m_continueEntryObj.getSupportID();
                        m_phaseComInherit++;
                    }
                    else
                    {
                        m_phaseComInherit = 100;
                    }
                }
                break;
            case 2:
                m_phase = PHASE.CONTINUE_ENTRY;
                break;
            case 100:
                // Statuses 401, 402 and 403 each get their own message, and any other failure gets
                // a general input-error message.
                if (m_stWWW.m_jsonSts == 401) { CommonWindowController.open(CommonWindowObj.TYPE.OK, "ユーザーID、またはサポートIDが間違っています。", null); }
                else if (m_stWWW.m_jsonSts == 402) { CommonWindowController.open(CommonWindowObj.TYPE.OK, "引継コードが発行されていないか期限が切れています。", null); }
                else if (m_stWWW.m_jsonSts == 403) { CommonWindowController.open(CommonWindowObj.TYPE.OK, "引継コードが一致しません。", null); }
                else { CommonWindowController.open(CommonWindowObj.TYPE.OK, "入力情報に誤りがあります。", null); }
                m_phaseComInherit++;
                break;
            case 101:
                if (CommonWindowController.checkOpen()) { m_phaseComInherit++; }
                break;
            case 102:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseComInherit++;
                }
                break;
            // After the dialog closes, this counter is reset for the next attempt, and the
            // continue entry resumes at its input step.
            case 103:
                if (CommonWindowController.checkClose())
                {
                    m_phase = PHASE.CONTINUE_ENTRY;
                    m_phaseComInherit = 0;
                    m_phaseContinueEntry = 1;
                }
                break;
        }
    }

    /// <summary>
    /// Removes already-cached packages from m_resData, deletes cache files that match no listed
    /// package, then downloads the remaining packages one at a time into the cache. The screen is
    /// kept awake while downloading. A failed folder creation or save shows a storage message and
    /// quits the application.
    /// </summary>
    public void phaseComDownload()
    {
        switch (m_phaseComDownload)
        {
            case 0:

                if (!FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER)) { m_phaseComDownload++; }
                else
                {
                    string[] t_tbl = FileManager.getFileListDirectryCaches(FilePackerManager.RESOURCE_FOLDER);
                    bool t_flag = false;
                    // Each cached file name is compared with "Package" plus the ID padded to five
                    // digits plus ".dat", so ID 12 matches "Package00012.dat". A match marks that
                    // entry's m_dl as 0; a file matching no entry is deleted.
                    for (int ii = 0; ii < t_tbl.Length; ii++)
                    {
                        t_flag = true;
                        for (int jj = 0; jj < m_resData.Count; jj++)
                        {
                            if (t_tbl[ii].Contains(string.Format("Package{0:00000}.dat", m_resData[jj].m_id)))
                            {
                                t_flag = false;
                                m_resData[jj].m_dl = 0;
                                break;
                            }
                        }
                        if (t_flag) { FileManager.deleteFile(t_tbl[ii]); }
                    }

                    m_phaseComDownload++;
                    break;
                }
                break;
            case 1:
                // Entries marked 0 are removed; ii is decremented after RemoveAt so the element
                // shifted into that index is checked too.
                if (m_resData != null)
                {
                    for (int ii = 0; ii < m_resData.Count; ii++)
                    {
                        if (m_resData[ii].m_dl == 0)
                        {
                            m_resData.RemoveAt(ii);
                            ii--;
                        }
                    }
                }
                // The progress window is created once, sized to the number of packages left.
                if (m_resData.Count > 0 && m_dlWindowObj == null)
                {
                    m_dlWindowObj = new DownloadWindowObj();
                    m_dlWindowObj.setup();
                    m_taskMan.addTail(m_dlWindowObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
                    m_dlWindowObj.setMaxDL(m_resData.Count);
                }
                m_phaseComDownload++;
                break;
            case 2:
                // This step is the loop head. Steps 3 to 5 download the first entry, remove it and
                // come back here until the list is empty. The step then restores the system sleep
                // setting and returns to FINISH.
                if (m_resData == null || m_resData.Count == 0)
                {
                    if (m_dlWindowObj != null)
                    {
                        m_dlWindowObj.kill();
                        m_dlWindowObj = null;
                    }
                    m_phase = PHASE.FINISH;
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
                else
                {
                    m_phaseComDownload++;
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
                break;
            case 3:
                LCViewController.m_progressNum = true;
                m_stWWW = new StWWW();
                // The package is raw bytes, so JSON parsing is off, and the 600-second timeout
                // allows for large files.
                m_stWWW.m_jsonDataFlag = false;
                m_stWWW.m_timeOutSecond = 600.0f;
                m_stWWW.setUrl(m_resData[0].m_url);
                StWWWManager.add(m_stWWW);
                m_phaseComDownload++;
                break;
            case 4:
                // Progress is pushed to the window every frame while the request runs.
                m_dlWindowObj.setProgress(m_stWWW.m_www.progress);
                if (m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    LCViewController.m_progressNum = false;
                    // The folder is created before saving because the cache may have been removed
                    // by the repair dialog or never made. Either failure goes to the storage
                    // message.
                    if (!FileManager.createDirectryCaches(FilePackerManager.RESOURCE_FOLDER))
                    {
                        m_phaseComDownload = 100;
                        break;
                    }
                    if (!FileManager.saveByteDataCaches(PATH_PACKAGE.RESOURCE(m_resData[0].m_id), m_stWWW.m_www.bytes))
                    {
                        m_phaseComDownload = 100;
                        break;
                    }
                    m_phaseComDownload++;
                }
                break;
            case 5:
                // The request is disposed and garbage collection is forced before the next
                // download, so each package's bytes can be freed. The downloaded entry is then
                // removed from the front.
                m_stWWW.dispose();
                System.GC.Collect();
                m_dlWindowObj.addNowDL(1);
                m_resData.RemoveAt(0);
                m_phaseComDownload = 2;
                break;
            case 100:
                // Removes the file at the target path of the package that failed to save, so no
                // partial package remains in the cache.
                FileManager.deleteFileCaches(PATH_PACKAGE.RESOURCE(m_resData[0].m_id));
                CommonWindowController.open(CommonWindowObj.TYPE.OK, "本体ストレージの空き容量が不足しています。", null);
                m_phaseComDownload++;
                break;
            case 101:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseComDownload++;
                }
                break;
            case 102:
                if (CommonWindowController.checkClose())
                {
                    // The application quits once the storage message has been acknowledged and
                    // closed.
                    Application.Quit();
                }
                break;
        }
    }

    /// <summary>
    /// Shared error handler for login, master data and the data requests. It shows m_stWWW's error
    /// text, waits for the dialog to be acknowledged and closed, fades out, and rebuilds the title
    /// scene from the start.
    /// </summary>
    public void phaseError()
    {
        if (!SceneManager.checkFadeEnd()) { return; }

        switch (m_phaseError)
        {
            case 0:
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
                m_phaseError++;
                break;
            case 1:
                if (CommonWindowController.checkOpen()) { m_phaseError++; }
                break;
            case 2:
                if (ButtonManager.checkPressKey("基本OK"))
                {
                    CommonWindowController.close();
                    m_phaseError++;
                }
                break;
            case 3:
                if (CommonWindowController.checkClose())
                {
                    m_phaseError++;
                }
                break;
            case 4:
                SceneManager.fade(SceneManager.TYPE.C, SceneManager.TIME_FAST);
                m_phaseError++;
                break;
            case 5:
                // A new TitleScene starts again from the caution screen, with every step counter
                // and field back at its initial value.
                SceneManager.changeScene(new TitleScene());
                break;
        }
    }
}
