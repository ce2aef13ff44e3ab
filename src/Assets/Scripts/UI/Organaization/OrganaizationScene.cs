/*
 * Drives the team organisation screen as a per-frame state machine: exec runs the handler chosen
 * by m_phase, then updates the task objects created in init, and draw renders them and drops
 * killed tasks. The SELECT handler reads icon touches from the organisation view, opens list,
 * detail and dialog screens, and edits pairs locally. When a change must reach the server, it
 * switches m_phase to one of the COM_ handlers. Each COM_ handler has its own step counter, sends
 * one StWWW request, waits for it to complete, then resets its counter and returns to SELECT,
 * where m_phaseSelect resumes at the step it was left on. A nonzero response status sends control
 * to COM_ERROR, which ends at the title scene.
 */
using UnityEngine;

public class OrganaizationScene : GameSceneBase
{
    private TaskManager m_taskMan;
    /// <summary>
    /// Selects which phase handler exec calls each frame; starts at START because that is the
    /// enum's first member and the field's default.
    /// </summary>
    private PHASE m_phase;
    /// <summary>
    /// Step counters for the phase handlers. m_phaseSelect is not reset when a COM_ phase is
    /// entered, so SELECT resumes at whatever step it set before switching; COM_SETTEAM and
    /// COM_SETTEAM_ALL share m_phaseComSetTeam.
    /// </summary>
    private int m_phaseStart;
    private int m_phaseSelect;
    private int m_phaseComSetTeam;
    private int m_phaseComTeamExchange;
    private int m_phaseComSetUsingTeam;
    private int m_phaseComSetHome;
    private int m_phaseComError;
    /// <summary>
    /// Last icon touch string from the organisation view, comma separated as team index, run index,
    /// kind (P, R, PR or other) and touch type ("TRIG" or not).
    /// </summary>
    private string m_returnStr;
    private string[] m_returnStrSplit;
    private int m_selectTeamID;
    private int m_selectRunID;
    /// <summary>
    /// Touched icon kind: 0 for P, 1 for R, 2 for PR, 3 for anything else.
    /// </summary>
    private int m_selectPR;
    /// <summary>
    /// 0 when the touch type is "TRIG" (tap), 1 for any other value (hold).
    /// </summary>
    private int m_selectTouchType;
    /// <summary>
    /// Last TEAM_USE value shown in the top bar counter; compared each SELECT tick so the counter
    /// is only rewritten when TEAM_USE changes.
    /// </summary>
    private int m_keepTeamNum;
    /// <summary>
    /// Run index of the first pair picked in swap mode (steps 200 to 203); the second pick is
    /// stored in m_selectRunID.
    /// </summary>
    private int m_changeBaseRunID;

    /// <summary>
    /// TEAM_USE as it was on entry; when leaving, a different current value triggers a setUsingTeam
    /// request first.
    /// </summary>
    private int m_inUsingTeam;

    private TopBarObj m_topBarObj;
    private OrganaizationObj m_orgObj;
    private OrgTipsObj m_tipsObj;

    /// <summary>
    /// Request of the current COM_ phase; each phase replaces it with a new one and polls it until
    /// complete.
    /// </summary>
    private StWWW m_stWWW;


    /// <summary>
    /// Top-level phases dispatched by exec; MAX has no handler.
    /// </summary>
    public enum PHASE
    {
        START,
        SELECT,
        COM_SETTEAM,
        COM_SETTEAM_ALL,
        COM_TEAM_EXCHANGE,
        COM_SETUSINGTEAM,
        COM_SETHOME,
        COM_ERROR,
        MAX,
    }





    /// <summary>
    /// Starts the BGM, sets the fade, resets button and scroll managers, puts the organisation
    /// manager in BASE mode, and registers background, top bar, side menu dummy, organisation view
    /// and tips objects with the task manager so exec and draw drive them.
    /// </summary>
    public override void init()
    {
        m_sceneKey = "編成";
        StSound.playBgm((int)SoundResourceManager.BGM.ORGANAIZATION);
        SceneManager.setFade(0,0,0,1);
        ButtonManager.init();
        ScrollManager.init();

        OrganaizationManager.m_mode = OrganaizationManager.MODE.BASE;

        m_taskMan = new TaskManager(6,6);

        TexObj bgTex = new TexObj();
        bgTex.load(PATH_TEX.MENU_BG((int)TEX_INDEX.BG_2));
        bgTex.setTransXYZ(0,0,50);
        bgTex.setCentering(true);
        m_taskMan.addTail(bgTex,0,0);

        TopBarObj topBarObj = new TopBarObj();
        topBarObj.setup();
        topBarObj.pageTitle((int)StrDraw.ID.ORGANAIZATION);
        m_taskMan.addTail(topBarObj,2,2);
        m_topBarObj = topBarObj;
        // The top bar shows a team counter seeded with TEAM_USE; phaseSelect refreshes it whenever
        // TEAM_USE changes.
        m_topBarObj.setupCounter(TopBarObj.COUNT_TYPE.TEAM);
        m_topBarObj.setNum(UserInfo.TEAM_USE);

        MenuSideController.create();
        MenuSideDummyObj msdo = null;
        msdo = new MenuSideDummyObj();
        msdo.setup();
        m_taskMan.addTail(msdo,2,2);

        m_orgObj = new OrganaizationObj();
        m_orgObj.setup();
        m_taskMan.addTail(m_orgObj,1,1);

        m_tipsObj = new OrgTipsObj();
        m_tipsObj.setup();
        m_tipsObj.setTypeMovePhase((int)OrgTipsObj.TYPE.MOVE_PHASE.FADE);
        m_taskMan.addTail(m_tipsObj, 1, 1);

        m_inUsingTeam = UserInfo.TEAM_USE;
    }
    /// <summary>
    /// The phase handler runs before the task update within the same call.
    /// </summary>
    public override void exec()
    {
        GameMain.ortho();
        switch(m_phase){
        case PHASE.START: phaseStart(); break;
        case PHASE.SELECT: phaseSelect(); break;
        case PHASE.COM_SETTEAM: phaseComSetTeam(); break;
        case PHASE.COM_SETTEAM_ALL: phaseComSetTeamAll(); break;
        case PHASE.COM_TEAM_EXCHANGE: phaseComTeamExchange(); break;
        case PHASE.COM_SETUSINGTEAM: phaseComSetUsingTeam(); break;
        case PHASE.COM_SETHOME: phaseComSetHomePR(); break;
        case PHASE.COM_ERROR: phaseComError(); break;
        }
        m_taskMan.execTask();
    }
    /// <summary>
    /// Killed tasks are removed after drawing, at the end of each frame.
    /// </summary>
    public override void draw()
    {
        m_taskMan.drawTask();
        m_taskMan.removeKillFlagTask();
    }
    /// <summary>
    /// Drops the task manager reference and bound resources, deletes the side menu created in init,
    /// and resets the organisation manager's missing-team state.
    /// </summary>
    public override void exit()
    {
        m_taskMan = null;
        ResourceBinder.clearAll();
        MenuSideController.delete();
        OrganaizationManager.resetMissingTeam();

    }


    //編成の更新
    public void comSetUsingTeam()
    {
        // Queues a setUsingTeam request for the current TEAM_USE without keeping track of its
        // completion; phaseComSetUsingTeam sends the same request as a polled phase.
        int teamNum = UserInfo.TEAM_USE;

        m_stWWW = new StWWW();
        m_stWWW.addFieldTUID();
        m_stWWW.setApiUrl("setUsingTeam.php");
        m_stWWW.addField("gr",teamNum.ToString());
        StWWWManager.add(m_stWWW);
    }








    /// <summary>
    /// Waits for any running fade, starts a fade OUT, and moves to SELECT only once that fade has
    /// ended, since the early return holds step 1 back until then.
    /// </summary>
    public void phaseStart()
    {
        if( SceneManager.checkFadeEnd() == false ){ return; }
        switch(m_phaseStart){
        case 0:
            SceneManager.fade(SceneManager.TYPE.OUT,8);
            m_phaseStart++;
            break;
        case 1:
            m_phase = PHASE.SELECT;
            break;
        }
    }
    /// <summary>
    /// Main input loop. Nothing here runs while a scene fade or the organisation view's fade move
    /// is active, so every step below sees a settled screen.
    /// </summary>
    public void phaseSelect()
    {
        if( SceneManager.checkFadeEnd() == false ){ return; }
        if( m_orgObj.isFadeMoveActive() == true ){ return; }
        if( m_keepTeamNum != UserInfo.TEAM_USE ){
            m_keepTeamNum = UserInfo.TEAM_USE;
            m_topBarObj.setNum(UserInfo.TEAM_USE);
        }

        // Step ranges: 0 waits for input, 1 to 6 leave the screen, 10 and 11 decode a touch, 20
        // and 21 the list, 30 the box detail, 40 and 41 the organisation detail, 50 to 63 home
        // setting, 200 to 263 swap mode and its dialogs.
        switch(m_phaseSelect){
        case 0:
            // A back press takes priority over an icon touch in the same frame.
            if( ButtonManager.checkPressKey("戻る",true) == true ){
                m_phaseSelect++;
            }else if( m_orgObj.checkTouchIcon() != null ){
                m_returnStr = m_orgObj.checkTouchIcon();
                m_phaseSelect = 10;
            }
            break;
        case 1:
            // With a missing pair, a confirmation dialog is shown before leaving; otherwise step 2
            // leaves directly.
            if( OrganaizationManager.checkMissingTeam() == true ){
                m_phaseSelect = 5;
            }else{
                m_phaseSelect++;
            }
            break;
        case 2:
            SceneManager.fade(SceneManager.TYPE.IN,8);
            // If the used team changed since init, the setUsingTeam phase runs first;
            // m_phaseSelect still advances to 3, so the scene change happens once that phase
            // returns to SELECT.
            if( m_inUsingTeam != UserInfo.TEAM_USE ){
                m_phase = PHASE.COM_SETUSINGTEAM;
            }
            m_phaseSelect++;
            break;
        case 3:
            SceneManager.changeScene(new PRMenuScene());
            break;

        case 5:
            CommonWindowController.open(CommonWindowObj.TYPE.DC,"ポーター、ライダーのどちらかが空の組み合わせは\n破棄されます。");
            m_phaseSelect++;
            break;
        case 6:
            // Confirm goes on to step 2 and leaves; cancel returns to step 0 and stays on this
            // screen.
            if( ButtonManager.checkPressKey("基本決定",true) == true ){
                CommonWindowController.close();
                m_phaseSelect = 2;
            }else if( ButtonManager.checkPressKey("基本キャンセル",true) == true ){
                CommonWindowController.close();
                m_phaseSelect = 0;
            }
            break;

        case 10:
            // Decodes the touch; e.g. "0,3,PR,TRIG" gives team 0, run 3, m_selectPR 2 and touch
            // type 0, so step 11 treats it as a tap on a PR icon. Kind 3 skips step 11 and goes to
            // the home-setting steps at 50.
            string[] splitStr = m_returnStr.Split(',');

            m_selectTeamID = int.Parse(splitStr[0]);
            m_selectRunID = int.Parse(splitStr[1]);

            if( splitStr[2] == "P" ){
                m_selectPR = 0;
            }else if( splitStr[2] == "R" ){
                m_selectPR = 1;
            }else if( splitStr[2] == "PR" ){
                m_selectPR = 2;
            }else{
                m_selectPR = 3;
            }

            m_selectTouchType = (splitStr[3] == "TRIG")? 0 : 1;
            m_phaseSelect++;

            if( m_selectPR == 3 ){
                m_phaseSelect = 50;
                StSound.playSe((int)SoundResourceManager.SE.ORGANAIZATION_NON_SELECT);

            }else{
                StSound.playSe((int)SoundResourceManager.SE.ORGANAIZATION_TOUCH_1);
            }
            
            break;
        case 11:
            // A tap on P or R excludes all four porter or rider box numbers of the team from the
            // list, sets the list type and target slot, and fades the views out; step 20 then
            // waits for that fade before opening the list.
            if( m_selectTouchType == 0 ){
                // Trigger Tap(一覧)
                if( m_selectPR == 0 || m_selectPR == 1 ){ //Porter or Rider
                    ListSceneManager.resetNoSelectBoxIDList();
                    if( m_selectPR == 0 ){
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,0).m_pBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,1).m_pBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,2).m_pBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,3).m_pBoxNum);
                        ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_P;
                    }else{
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,0).m_rBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,1).m_rBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,2).m_rBoxNum);
                        ListSceneManager.addNoSelectBoxID(OrganaizationManager.getPair(m_selectTeamID,3).m_rBoxNum);
                        ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_R;
                    }
                    ListSceneManager.m_orgTeamNum = m_selectTeamID;
                    ListSceneManager.m_orgRunNum = m_selectRunID;
                    m_orgObj.fadeOut();
                    m_tipsObj.fadeOut();
                    m_phaseSelect = 20;

                }else if( OrganaizationManager.checkSetTeamPare(m_selectTeamID,m_selectRunID) == true ){//編成等の組み合わせがそろっている
                    // A tap on a PR icon opens the organisation detail only for a complete pair;
                    // otherwise the touch is dropped and input resumes.
                    m_phaseSelect = 40;
                }else{
                    m_phaseSelect = 0;
                }

            }else if( m_selectTouchType == 1 ){
//Trigger Hold(詳細)
                DetailSceneManager.setNoUseFlagTemplate( (int)ScrollManager.TEMPLATE.ORG_TIPS ); 
                // A hold on P or R opens the detail of that box; a hold on PR enters swap mode at
                // step 200.
                if( m_selectPR == 0 ){
                    DetailSceneManager.changeDetailScene(OrganaizationManager.getBoxPorter(m_selectTeamID,m_selectRunID));
                    m_phaseSelect = 30;
                }else if( m_selectPR == 1 ){
                    DetailSceneManager.changeDetailScene(OrganaizationManager.getBoxRider(m_selectTeamID,m_selectRunID));
                    m_phaseSelect = 30;
                }else{
                    m_phaseSelect = 200;
                }
            }
            break;



        case 20: //Exex List
            ListSceneManager.changeListScene();
            m_phaseSelect++;
            break;
        // Back from the list: restores this scene, reloads the team display, fades the views in
        // and switches to COM_SETTEAM to send the chosen pair. m_phaseSelect is already 0, so
        // input resumes after the request.
        case 21:
            ListSceneManager.restoreScene();
            m_orgObj.resetupTeamAllExGuest();
            m_orgObj.fadeIn();
            m_tipsObj.fadeIn();
            m_phaseSelect = 0;
            m_phase = PHASE.COM_SETTEAM;
            break;



        case 30: //Exec Detail
            // Restores from the box detail and reloads the team display before waiting for input
            // again.
            DetailSceneManager.restoreScene();
            m_orgObj.resetupTeamAllExGuest();
            m_phaseSelect = 0;
            break;

        case 40: //Exec organaization detail
            // The organisation detail reads its type, team and run from these static fields, so
            // they are set before changeDetailScene.
            OrganaizationDetailSceneManager.m_detailType = OrganaizationDetailSceneManager.TYPE.MY_PR_ORG;
            OrganaizationDetailSceneManager.m_teamID = m_selectTeamID;
            OrganaizationDetailSceneManager.m_runID = m_selectRunID;
            OrganaizationDetailSceneManager.changeDetailScene();
            m_phaseSelect++;
            break;
        case 41:
            m_orgObj.resetupTeamAllExGuest();
            OrganaizationDetailSceneManager.restoreScene();
            m_phaseSelect = 0;
            break;

        case 50://Exec set To Home PR
            // A home pair needs both porter and rider; an incomplete pair goes to the error dialog
            // at 60.
            if( OrganaizationManager.checkSetTeamPare(m_selectTeamID,m_selectRunID) == true ){
                m_phaseSelect++;
            }else{//編成等の組み合わせがそろっていない
                m_phaseSelect = 60;
            }
            break;
        case 51:
            // Advances to 52 before the request, so the local home setting and view update in step
            // 52 run only after COM_SETHOME returns to SELECT, and not at all if it fails and goes
            // to COM_ERROR.
            m_phaseSelect++;
            m_phase = PHASE.COM_SETHOME;
            break;
        case 52:
            UserInfo.setHomePR(m_selectTeamID,m_selectRunID);
            m_orgObj.updataHome();
            m_phaseSelect = 0;
            break;

        case 60://Error
            // Steps 60 to 63 show an OK dialog, wait for it to open, wait for "基本OK", then wait
            // for it to close before returning to step 0; steps 250 to 253 and 260 to 263 follow
            // the same pattern.
            CommonWindowController.open(CommonWindowObj.TYPE.OK,"「ポーター」と「ライダー」が編成されていないため、\nホームキャラクターに設定することができません。");
            m_phaseSelect++;
            break;
        case 61:
            if( CommonWindowController.checkOpen()== true ){
                m_phaseSelect++;
            }
            break;
        case 62:
            if( ButtonManager.checkPressKey("基本OK",true) == true ){
                CommonWindowController.close();
                m_phaseSelect++;
            }
            break;
        case 63:
            if( CommonWindowController.checkClose() == true ){
                m_phaseSelect = 0;
            }
            break;

//Change HomeTeam-Teampare
        case 200:
            // Swap mode starts only from a complete pair; a pair with either box number 0 or less
            // gets the message at 250. Otherwise scrolling is locked, the base run is highlighted
            // and remembered.
            OrgPair tmpOrgPair = OrganaizationManager.getPair(m_selectTeamID,m_selectRunID);
            if( tmpOrgPair.m_pBoxNum <= 0 || tmpOrgPair.m_rBoxNum <= 0 ){
                m_phaseSelect = 250; //組していない事をトースト
            }else{
                m_orgObj.setScrollFix(true);
                m_orgObj.changeEffect(true,m_selectRunID);
                m_changeBaseRunID = m_selectRunID;
                m_phaseSelect++;
            }
            break;
        case 201:
            // In swap mode, back cancels and unlocks; only "TRIG" touches pick the second pair,
            // and holds are ignored.
            if( ButtonManager.checkPressKey("戻る",true) == true ){
                m_orgObj.setScrollFix(false);
                m_orgObj.changeEffect(false,-1);
                m_phaseSelect = 0;

            }else if( m_orgObj.checkTouchIcon() != null ){
                m_returnStr = m_orgObj.checkTouchIcon();
                m_returnStrSplit = m_returnStr.Split(',');

                if( m_returnStrSplit[3] == "TRIG" ){
                    // The team index also comes from the second touch, and step 202 swaps within
                    // that team.
                    m_selectTeamID = int.Parse(m_returnStrSplit[0]);
                    m_selectRunID = int.Parse(m_returnStrSplit[1]);
                    m_phaseSelect++;
                    StSound.playSe((int)SoundResourceManager.SE.ORGANAIZATION_TOUCH_1);
                }
            }
            break;
        case 202:
            OrgPair tmpPair = OrganaizationManager.getPair(m_selectTeamID,m_selectRunID);
            // An incomplete pair cannot be moved into run 0: when the base is run 0 and the target
            // is incomplete, step 260 shows a message and then returns to 201, still in swap mode.
            if( m_changeBaseRunID == 0 ){
                if( tmpPair.m_pBoxNum <= 0 || tmpPair.m_rBoxNum <= 0 ){
                    m_phaseSelect = 260;
                    break;
                }
            }
            
            // Picking the base run again cancels swap mode. Otherwise the pair is swapped locally
            // first, then COM_TEAM_EXCHANGE sends it; m_phaseSelect is 203 by then, so step 203
            // unlocks scrolling and redraws the team after the request.
            if( m_changeBaseRunID == m_selectRunID ){
                m_orgObj.setScrollFix(false);
                m_orgObj.changeEffect(false,-1);
                m_phaseSelect = 0;
            }else{
                OrganaizationManager.changeTeamPair(m_selectTeamID,m_changeBaseRunID,m_selectRunID);
                m_orgObj.changeEffect(false,-1);
                m_orgObj.resetupTeam(-1);
                m_phaseSelect++;
                m_phase = PHASE.COM_TEAM_EXCHANGE;
            }
            break;
        case 203:
            m_orgObj.setScrollFix(false);
            m_orgObj.resetupTeam(-1);
            m_phaseSelect = 0;
            break;

        case 250:
            CommonWindowController.open(CommonWindowObj.TYPE.OK,"編成されていない枠は入れ替えできません。");
            m_phaseSelect++;
            break;
        case 251:
            if( CommonWindowController.checkOpen()== true ){
                m_phaseSelect++;
            }
            break;
        case 252:
            if( ButtonManager.checkPressKey("基本OK",true) == true ){
                CommonWindowController.close();
                m_phaseSelect++;
            }
            break;
        case 253:
            if( CommonWindowController.checkClose() == true ){
                m_phaseSelect = 0;
            }
            break;



        case 260:
            CommonWindowController.open(CommonWindowObj.TYPE.OK,"編成されていない枠を先頭にはできません。");
            m_phaseSelect++;
            break;
        case 261:
            if( CommonWindowController.checkOpen()== true ){
                m_phaseSelect++;
            }
            break;
        case 262:
            if( ButtonManager.checkPressKey("基本OK",true) == true ){
                CommonWindowController.close();
                m_phaseSelect++;
            }
            break;
        case 263:
            if( CommonWindowController.checkClose() == true ){
                // Returns to 201 rather than 0, so the base pick and scroll lock stay in place for
                // another attempt.
                m_phaseSelect = 201;
            }
            break;
        }
    }

    /// <summary>
    /// Sends the single pair at m_selectTeamID and m_selectRunID to setTeam.php. While the tutorial
    /// runs, no request is made and control returns straight to SELECT.
    /// </summary>
    public void phaseComSetTeam()
    {
        switch(m_phaseComSetTeam){
        case 0:
            if( TutorialManager.checkExecMain() == true ){
                m_phaseComSetTeam = 0;
                m_phase = PHASE.SELECT;
                return;
            }

            // The server team number is the index plus one, e.g. index 0 is sent as gr=1; the run
            // index is sent as is.
            int inputTeamID = m_selectTeamID + 1;
            int inputRunID = m_selectRunID;
            ulong inputPortID = OrganaizationManager.getPair(m_selectTeamID,m_selectRunID).m_pBoxNum;
            ulong inputRiderID = OrganaizationManager.getPair(m_selectTeamID,m_selectRunID).m_rBoxNum;

            // A half pair is sent as empty: porter 12 with rider 0 becomes pbid=0 and rbid=0, and
            // likewise when only the porter is 0.
            if( inputPortID == 0 ){
                inputRiderID = 0;
            }else if( inputRiderID == 0 ){
                inputPortID = 0;
            }

            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.setApiUrl("setTeam.php");
            m_stWWW.addField("gr",inputTeamID.ToString());
            m_stWWW.addField("num",inputRunID.ToString());
            m_stWWW.addField("pbid",inputPortID.ToString());
            m_stWWW.addField("rbid",inputRiderID.ToString());
            StWWWManager.add(m_stWWW);
            m_phaseComSetTeam++;
            break;
        case 1:
            // Polls each frame until the request completes; a nonzero status goes through step 100
            // to COM_ERROR on the next frame.
            if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
                int getSts = m_stWWW.m_jsonSts;
                if( getSts != 0 ){
                    m_phaseComSetTeam = 100;
                    return;
                }
                
                m_phaseComSetTeam++;
            }
            break;
        case 2:
            m_phaseComSetTeam = 0;
            m_phase = PHASE.SELECT;

            // When the edited pair is the home pair, COM_SETHOME sends the home setting again,
            // reading the same m_selectTeamID and m_selectRunID.
            if( m_selectTeamID == UserInfo.getHomePRTeam() && m_selectRunID == UserInfo.getHomePRTeamRun() ){
                m_phase = PHASE.COM_SETHOME;
            } 
            break;
        case 100:
            m_phase = PHASE.COM_ERROR;
            break;
        }
    }


    /// <summary>
    /// Sends all four pairs of the selected team in one setTeam.php request with keys pbid0 to
    /// pbid3 and rbid0 to rbid3, applying the same half-pair rule as phaseComSetTeam and sharing
    /// its step counter.
    /// </summary>
    public void phaseComSetTeamAll()
    {
        switch(m_phaseComSetTeam){
        case 0:
            if( TutorialManager.checkExecMain() == true ){
                m_phaseComSetTeam = 0;
                m_phase = PHASE.SELECT;
                return;
            }

            int inputTeamID = 0;
            ulong inputPortID = 0;
            ulong inputRiderID = 0;

            inputTeamID = m_selectTeamID + 1;
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.setApiUrl("setTeam.php");
            m_stWWW.addField("gr",inputTeamID.ToString());

            for( int i = 0 ; i < 4 ; i++ ){
                inputPortID = OrganaizationManager.getPair(m_selectTeamID,i).m_pBoxNum;
                inputRiderID = OrganaizationManager.getPair(m_selectTeamID,i).m_rBoxNum;
                if( inputPortID == 0 ){
                    inputRiderID = 0;
                }else if( inputRiderID == 0 ){
                    inputPortID = 0;
                }
                
                m_stWWW.addField("pbid"+i.ToString(),inputPortID.ToString());
                m_stWWW.addField("rbid"+i.ToString(),inputRiderID.ToString());

            }
            StWWWManager.add(m_stWWW);
            m_phaseComSetTeam++;
            break;
        case 1:
            if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
                int getSts = m_stWWW.m_jsonSts;
                if( getSts != 0 ){
                    m_phaseComSetTeam = 100;
                    return;
                }
                
                m_phaseComSetTeam++;
            }
            break;
        case 2:
            m_phaseComSetTeam = 0;
            m_phase = PHASE.SELECT;

//編成のバラ
            OrgPair tmpOrgPair = OrganaizationManager.getPair(UserInfo.HOME_TEAM-1,UserInfo.HOME_TEAM_RUN);
            // HOME_TEAM is one-based here, so HOME_TEAM-1 gives the team index. If the home pair
            // is now incomplete, the home run falls back to 0 and COM_SETHOME sends that team and
            // run.
            if( tmpOrgPair.m_pBoxNum <= 0 || tmpOrgPair.m_rBoxNum <= 0 ){
                UserInfo.HOME_TEAM_RUN = 0;
                m_selectTeamID = UserInfo.HOME_TEAM-1;
                m_selectRunID = UserInfo.HOME_TEAM_RUN;
                m_phase = PHASE.COM_SETHOME;
            } 
            break;
        case 100:
            m_phase = PHASE.COM_ERROR;
            break;
        }
    }



    /// <summary>
    /// Sends the swap already done locally in step 202: a is the base run, b the second pick, gr
    /// the one-based team number.
    /// </summary>
    public void phaseComTeamExchange()
    {
        switch(m_phaseComTeamExchange){
        case 0:
            if( TutorialManager.checkExecMain() == true ){
                m_phaseComSetTeam = 0;
                m_phase = PHASE.SELECT;
                return;
            }

            int inputTeamID = m_selectTeamID + 1;
            int sceFirst = m_changeBaseRunID;
            int sceSecond = m_selectRunID;

            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.setApiUrl("teamExchange.php");
            m_stWWW.addField("gr",inputTeamID.ToString());
            m_stWWW.addField("a",sceFirst.ToString());
            m_stWWW.addField("b",sceSecond.ToString());
            StWWWManager.add(m_stWWW);
            m_phaseComTeamExchange++;
            break;
        case 1:
            if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
                int getSts = m_stWWW.m_jsonSts;

                if( getSts != 0 ){
                    m_phaseComTeamExchange = 100;
                    return;
                }

                // When the response carries a homegn field, its number is cast to int and stored
                // as HOME_TEAM_RUN.
                JSONObject jsonData = m_stWWW.m_json;
                if( jsonData.GetField("homegn") == true ){
                    UserInfo.HOME_TEAM_RUN = (int)jsonData.GetField("homegn").n;
                }

                m_phaseComTeamExchange++;
            }
            break;
        case 2:
            m_phaseComTeamExchange = 0;
            m_phase = PHASE.SELECT;
            break;
        case 100:
            m_phase = PHASE.COM_ERROR;
            break;
        }
    }


    /// <summary>
    /// Sends TEAM_USE when leaving with a changed used team. It moves on as soon as the request
    /// completes and has no error step.
    /// </summary>
    public void phaseComSetUsingTeam()
    {
        switch(m_phaseComSetUsingTeam){
        case 0:
            if( TutorialManager.checkExecMain() == true ){
                m_phaseComSetUsingTeam = 0;
                m_phase = PHASE.SELECT;
                return;
            }

            int teamNum = UserInfo.TEAM_USE;

            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.setApiUrl("setUsingTeam.php");
            m_stWWW.addField("gr",teamNum.ToString());
            StWWWManager.add(m_stWWW);
            m_phaseComSetUsingTeam++;
            break;
        case 1:
            if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
                m_phaseComSetUsingTeam++;
            }
            break;
        case 2:
            m_phaseComSetUsingTeam = 0;
            m_phase = PHASE.SELECT;
            break;
        }
    }



    /// <summary>
    /// Sends the home pair choice from m_selectTeamID and m_selectRunID with the one-based team
    /// number. The local home value is not changed here; SELECT step 52 does that when this phase
    /// was entered from step 51.
    /// </summary>
    public void phaseComSetHomePR()
    {
        switch(m_phaseComSetHome){
        case 0:
            if( TutorialManager.checkExecMain() == true ){
                m_phaseComSetHome = 0;
                m_phase = PHASE.SELECT;
                return;
            }

            int inputTeamID = m_selectTeamID + 1;
            int runID = m_selectRunID;

            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.setApiUrl("setHomePR.php");
            m_stWWW.addField("gr",inputTeamID.ToString());
            m_stWWW.addField("num",runID.ToString());
            StWWWManager.add(m_stWWW);
            m_phaseComSetHome++;
            break;
        case 1:
            if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
                if( m_stWWW.m_jsonSts != 0 ){
                    m_phaseComSetHome = 100;
                    return;
                }
                
                m_phaseComSetHome++;
            }
            break;
        case 2:
            m_phaseComSetHome = 0;
            m_phase = PHASE.SELECT;
            break;
        case 100:
            m_phase = PHASE.COM_ERROR;
            break;
        }
    }






    /// <summary>
    /// Waits for any fade, shows a system error OK dialog, and after "基本OK" fades and switches to
    /// the title scene; nothing here returns to SELECT.
    /// </summary>
    public void phaseComError()
    {
        if( SceneManager.checkFadeEnd() == false ){ return; }

        switch(m_phaseComError){
        case 0:
            CommonWindowController.open(CommonWindowObj.TYPE.OK,"タイトル画面に戻ります。","システムエラー");
            m_phaseComError++;
            break;
        case 1:
            if( ButtonManager.checkPressKey("基本OK",true) == true ){
                CommonWindowController.close();
                m_phaseComError++;
            }
            break;
        case 2:
            SceneManager.fade(SceneManager.TYPE.IN,8);
            m_phaseComError++;
            break;
        case 3:
            SceneManager.changeScene(new TitleScene());
            break;
        }
    }

}
