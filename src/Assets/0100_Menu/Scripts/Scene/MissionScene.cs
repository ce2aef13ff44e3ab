/*
 * Runs the mission menu scene as a per-frame state machine. exec calls the handler for the current
 * PHASE, each handler moves its own integer step counter forward by one case per frame, and the
 * task manager then updates and draws the scene objects. The START and SELECT phases hand off to
 * one of four server-communication phases through changeComPhase. That call remembers the caller,
 * so the communication phase can resume it at the step it has already moved past. Fetched data
 * goes into MissionManager's static members, and the list object is rebuilt with resetup after
 * each fetch. On exit, mission IDs gathered in MissionManager are merged into LocalSaveData, which
 * is written at most once.
 */
using UnityEngine;

using System.Collections.Generic;

using System;
using System.Xml.Serialization;




//------------------------------------------------------------------------------
// MissionScene
public class MissionScene : GameSceneBase
{
    /// <summary>
    /// Top-level states of the scene. The four COM_ values each run one server request sequence and
    /// then go back to the phase saved in m_phaseReturn. exec has no case for MAX.
    /// </summary>
    public enum PHASE
    {
        START,
        SELECT,

        COM_MISSION_ALL_DATA,
        COM_MISSION_DATA,
        COM_RECIVE_MIS_REW,
        COM_COMPLETE_DATA,

        MAX
    }

	private		TaskManager				m_taskMan;
    /// <summary>
    /// Current top-level state, switched on once per frame in exec.
    /// </summary>
    private     PHASE       m_phase = PHASE.START;
    /// <summary>
    /// Phase to resume when a communication phase ends. Only changeComPhase sets it, and the reward
    /// error path skips it by going straight to SELECT.
    /// </summary>
    private     PHASE       m_phaseReturn = PHASE.START;
    /// <summary>
    /// Step counters for START and SELECT. Each call runs the case that matches the counter, so a
    /// chain of steps takes one frame per step.
    /// </summary>
    private     int         m_phaseStart = 0;
    private     int         m_phaseSelect = 0;

    private     int         m_phaseComMisAllData     = 0;
    /// <summary>
    /// Step counter used by both phaseComMissionAllData and phaseComMissionData. Each resets it to
    /// 0 before returning to the caller.
    /// </summary>
    private     int         m_phaseComMissionData     = 0;
    /// <summary>
    /// Step counters for the reward and completed-data requests, reset to 0 whenever their phase
    /// returns.
    /// </summary>
    private     int         m_phaseComReceiveMisRew  = 0;
    private     int         m_phaseComComplete       = 0;

    private     MissionListObj      m_mlObj = null;
    /// <summary>
    /// Type switcher: change(0) is used for the normal view and change(1) for the daily view. exec
    /// polls it every frame for the daily display time limit.
    /// </summary>
    private     MissionListChangeObj    m_mlChangeObj = null;
    /// <summary>
    /// View switcher: change(0) is used for the mission list and change(1) for the completed list.
    /// </summary>
    private     AchievementListChangeObj    m_alChangeObj = null;

    /// <summary>
    /// Icon ID parsed from the touch result string and passed to the detail scene.
    /// </summary>
    private     int                 m_selectIconID = 0;

    /// <summary>
    /// Box-full window while it is open. It is killed and cleared once it reports finished.
    /// </summary>
    private     BoxOverWindowObj    m_boxOverWindowObj = null;

    /// <summary>
    /// Mission ID whose rewards are being claimed; the reward request sends it as mid.
    /// </summary>
    private     int         m_selectMissionId = 0;
    /// <summary>
    /// Reward item IDs expanded to one entry per unit, used by the overflow checks and passed to
    /// the overflow windows.
    /// </summary>
    private     List<int>   m_selectIdList = null;

    /// <summary>
    /// Comma-separated touch result from checkTouchIcon, decoded at SELECT step 50.
    /// </summary>
    private     string      m_returnStr = string.Empty;
    /// <summary>
    /// Claim time captured when a daily reward button is pressed. The reward request sends it as
    /// utc only when the current type is daily.
    /// </summary>
    private     string      m_rewUnixUtcTime = string.Empty;

    /// <summary>
    /// One request object shared by every communication phase. Each phase replaces it in its first
    /// step, and the error steps read m_error from it.
    /// </summary>
    private     StWWW       m_stWWW = null;
    /// <summary>
    /// Message for the reward error window: fixed text for status 404, otherwise the request's own
    /// error.
    /// </summary>
    private     string      m_ererrStr = null;

    /// <summary>
    /// Set when the daily display time limit passes. SELECT step 0 then routes to the day-change
    /// refresh at step 100.
    /// </summary>
    private     bool        m_updatedFlag = false;

    /// <summary>
    /// Set in exit whenever something must be written to local save data, so save_mission runs only
    /// once.
    /// </summary>
    private     bool        m_saveFlag = false;

    //------------------------------------------------------
    // init
	public		override void	init()
	{
        // root set
        SceneManager.setFade(0.0f,0.0f,0.0f, 1.0f);
        // Button and scroll state is reset before the objects that are checked with checkPressKey
        // are created in the START phase.
        ButtonManager.init();
        ScrollManager.init();

        // task
		m_taskMan = new TaskManager( 6, 6 );

        //-----------------------------------------------------------
        // ２重生成に注意！
	    // common
        //-----------------------------------------------------------
        // make lib

        TexObj  bg = new TexObj();
        bg.load(PATH_TEX.MENU_BG(2));
        bg.setTransXYZ(0.0f,0.0f,50.0f);
        bg.setCentering(true);
        m_taskMan.addTail(bg, 0, 0 );


        TopBarObj   topBar = new TopBarObj();
        topBar.setup();
        topBar.pageTitle(46);
        m_taskMan.addTail(topBar, 2,2 );


        // ミッション完了切り替えを、シーン変更時にも反映させる対策
        MissionManager.m_completeFlag = false;
        // Daily (type 1) is the starting view. phaseStart switches to normal (type 0) when no
        // daily data comes back.
        MissionManager.m_missionType = 1;

        // 未セーブリスト 初期化
        MissionManager.m_unsavedIdList = new List<int>();

    }


    // exec
    public      override void    exec()
    {
        // ortho set.
        GameMain.ortho();

        // 表示リミット時間の切り替わりチェック
        if(m_mlChangeObj != null)
        {
            // This is checked every frame in every phase, but the flag only acts when SELECT step
            // 0 runs. A limit reached during a transition waits until the scene is idle.
            if(m_mlChangeObj.checkEndTimeLimit() == true)
            {
                m_updatedFlag = true;
            }
        }

        //------------------------------------------------
        // phase
        switch(m_phase)
        {
            case PHASE.START:       {   phaseStart();                   }   break;
            case PHASE.SELECT:      {   phaseSelect();                  }   break;
            case PHASE.COM_MISSION_ALL_DATA:     {   phaseComMissionAllData();   }   break;
            case PHASE.COM_MISSION_DATA:     {   phaseComMissionData();   }   break;
            case PHASE.COM_RECIVE_MIS_REW:  {   phaseComReceiveMisRew();    }   break;
            case PHASE.COM_COMPLETE_DATA:     {   phaseComCompleteData();   }   break;
        }


		// exec
		m_taskMan.execTask();
    }


    // draw
    public      override void    draw()
    {
		m_taskMan.drawTask();
		// Tasks carrying the kill flag are removed only after this frame's draw pass.
		m_taskMan.removeKillFlagTask();
    }


    // exit
	public		override	void	exit()
	{
		// to nil
		m_taskMan = null;
		ResourceBinder.clearAll();
        MenuSideController.delete();


        // セーブフラグチェック
        if((LocalSaveData.SAVE_DATA_MISSION.m_missionWeek != MissionManager.m_saveWeek) ||
           (UserInfo.getUnixTimeSubNow(LocalSaveData.SAVE_DATA_MISSION.m_lastDailySaveUnixUtc) > /* 6日 */ 518400L))
        {
            // The week and the last save time are refreshed together, so the next exit saves only
            // if the week changes or more than 518400 seconds pass again. Example: a last save
            // 604800 seconds ago exceeds the limit and triggers a save.
            LocalSaveData.SAVE_DATA_MISSION.m_missionWeek = MissionManager.m_saveWeek;
            LocalSaveData.SAVE_DATA_MISSION.m_lastDailySaveUnixUtc = UserInfo.getUnixUtcTimeNow();
            m_saveFlag = true;
        }

        int missionId = 0;

        // Newly seen IDs are added only if not already stored, so duplicates in the list do no
        // harm. The list is then cleared so a later exit does not add them again.
        if(MissionManager.m_unsavedIdList.Count != 0)
        {
            for (int i = 0; i < MissionManager.m_unsavedIdList.Count; i++ )
            {
                missionId = MissionManager.m_unsavedIdList[i];
                if(LocalSaveData.checkMissionId(missionId) == false)
                {
                    LocalSaveData.addMissionId(missionId);
                }
            }

            MissionManager.m_unsavedIdList.Clear();
            m_saveFlag = true;
        }

        // Same merge for completed mission IDs. Unlike m_unsavedIdList, this list is not created
        // in init, so it must already be non-null on MissionManager.
        if(MissionManager.m_unsaveCompleteIdList.Count != 0)
        {
            for(int i=0; i < MissionManager.m_unsaveCompleteIdList.Count; i++)
            {
                missionId = MissionManager.m_unsaveCompleteIdList[i];
                if(LocalSaveData.checkCompleteMissionId(missionId) == false)
                {
                    LocalSaveData.addCompleteMissionId(missionId);
                }
            }

            MissionManager.m_unsaveCompleteIdList.Clear();
            m_saveFlag = true;
        }

        // One write covers the week stamp and both ID merges.
        if(m_saveFlag == true)
        {
            LocalSaveData.save_mission();
        }
	}


    //------------------------------------------------------
    // phase
    //------------------------------------------------------
    // changePhase
    public void changeComPhase(PHASE phase)
    {
        // Saves the caller's phase so the communication phase can return to it. Callers bump their
        // own step counter right after, so on return they resume at the next step instead of
        // repeating the request.
        m_phaseReturn = m_phase;
        m_phase = phase;
    }

    // phaseStart
    public void phaseStart()
    {
        // fade待ち
        if(SceneManager.checkFadeEnd() == false)
        {
            // Nothing moves forward until the fade set up in init, or started by fade(), has
            // finished.
            return;
        }

        switch(m_phaseStart)
        {
            case 0:
	            // Both mission types are fetched first. This phase resumes at step 1 once the
	            // fetch returns, even if the fetch ended in an error.
	            changeComPhase(PHASE.COM_MISSION_ALL_DATA);

                m_phaseStart++;
                break;

            case 1:
                // With no daily missions and no daily achievements, the daily start view is
                // replaced by normal. Example: counts 0 and 0 give type 0; counts 3 and 0 keep
                // type 1.
                if((MissionManager.m_dailyData.Count + MissionManager.m_dailyAchvData.Count) == 0)
                {
                    MissionManager.m_missionType = 0;
                }

		        // The list objects are created one per frame, and only after the data fetch has
		        // returned.
		        m_mlObj = new MissionListObj();
		        m_mlObj.setup();
		        m_taskMan.addTail(m_mlObj, 1,1 );

                m_phaseStart++;
                break;

            case 2:
		        m_mlChangeObj = new MissionListChangeObj();
		        m_mlChangeObj.setup();
		        m_taskMan.addTail(m_mlChangeObj, 2,2 );

                m_phaseStart++;
                break;

            case 3:
		        m_alChangeObj = new AchievementListChangeObj();
		        m_alChangeObj.setup();
                m_alChangeObj.setTransTopXYZ(-472.0f, -164.0f,0.0f);
		        m_taskMan.addTail(m_alChangeObj, 1,1 );

                m_phaseStart++;
                break;

            case 4:
		        MenuSideController.create(null);


                MissionWindowObj    missionWindow = new MissionWindowObj();
                m_taskMan.addTail(missionWindow, 2,2 );
                // The window is stored on MissionWindowController before SELECT starts, because
                // every open, openOver and close call in this scene goes through that controller.
                MissionWindowController.m_missionWindowObj = missionWindow;

                // フェードイン
                SceneManager.fade(1, 8);

                m_phaseStart++;
                break;

            case 5:
                // The step counter stays at 5; nothing in this scene sets m_phase back to START.
                m_phase = PHASE.SELECT;
                break;
        }
    }


    // phaseSelect
    public void phaseSelect()
    {
        // fade待ち
        if(SceneManager.checkFadeEnd() == false)
        {
            // No input is read while a fade runs. This is also what holds back the scene change at
            // step 2 until the fade-out from step 1 ends.
            return;
        }

        switch(m_phaseSelect)
        {
            case 0:
                // The day-change route is taken only while the side menu is inactive. The button
                // checks below still run in the same frame and can replace 100 with another step.
                if(m_updatedFlag == true)
                {
                    // 曜日更新
                    if(MenuSideController.isActive() == false)
                    {
                        m_phaseSelect = 100;
                    }
                }

                // Only one of the back and tab buttons is taken per frame, checked in this order.
                if(ButtonManager.checkPressKey("戻る",true) == true)
                {
                    m_phaseSelect++;
                }
                else if(ButtonManager.checkPressKey("一覧",false) == true)
                {
                    m_phaseSelect = 10;
                }
                else if(ButtonManager.checkPressKey("完了",false) == true)
                {
                    m_phaseSelect = 20;
                }
                else if(ButtonManager.checkPressKey("ノーマル",false) == true)
                {
                     m_phaseSelect = 30;
                }
                else if (ButtonManager.checkPressKey("デイリー", false) == true)
                {
                    m_phaseSelect = 40;
                }
                else
                {
                    // アイコンタッチチェック
                    if(StTouch.getTriggerPos(0).y > (DisplayPos.TOP-95.0f))
                    {
                        break;
                    }
                    // A non-null result is the comma-separated string that step 50 decodes.
                    string type = m_mlObj.checkTouchIcon();
                    if(type != null)
                    {
                        m_returnStr = type;
                        m_phaseSelect = 50;
                    }
                }
                // Each claim button key is the claim label with the mission ID appended, e.g.
                // mission 12 appends 12. The daily loop runs after this one, so its match wins if
                // both report a press.
                if (MissionManager.m_normalAchvData != null)
                {
                    for (int i = 0; i < MissionManager.m_normalAchvData.Count; i++)
                    {
                        string buttonKey = MissionManager.m_normalAchvData[i].m_missionID.ToString();
                        if (ButtonManager.checkPressKey(("一括報酬受取り" + buttonKey), true) == true)
                        {
                            m_selectMissionId = MissionManager.m_normalAchvData[i].m_missionID;
                            m_phaseSelect = 60;
                            break;
                        }
                    }
                }
                if (MissionManager.m_dailyAchvData != null)
                {
                    for (int i = 0; i < MissionManager.m_dailyAchvData.Count; i++)
                    {
                        string buttonKey = MissionManager.m_dailyAchvData[i].m_missionID.ToString();
                        if (ButtonManager.checkPressKey(("一括報酬受取り" + buttonKey), true) == true)
                        {
                            m_selectMissionId = MissionManager.m_dailyAchvData[i].m_missionID;
                            // Only daily claims record the current time. A normal claim keeps
                            // whatever value was stored earlier.
                            m_rewUnixUtcTime = UserInfo.getUnixUtcTimeNowCS().ToString();
                            m_phaseSelect = 60;
                            break;
                        }
                    }
                }

                break;

            case 1:
		        // Fade out before going to the home menu. Step 2 runs once the fade ends.
		        SceneManager.fade(2, 8);
                m_phaseSelect++;
                break;

            case 2:
		        SceneManager.changeScene(new MenuHomeScene());
                break;

            case 10:
                // List tab: ignored if the list view is already shown; otherwise the list fades
                // out and the view switches.
                if(MissionManager.m_completeFlag == false)
                {
                    m_phaseSelect = 0;
                }
                else
                {
                    StSound.playSe(3);
                    m_mlObj.fadeOut();
                    m_phaseSelect++;
                }
                break;

            case 11:
                // The completed-view flag is cleared, then the current type's missions are
                // refetched. On return the counter is already at 12.
                MissionManager.m_completeFlag = false;

                changeComPhase(PHASE.COM_MISSION_DATA);

                m_phaseSelect++;
                break;
            case 12:
                // The rebuild waits until the fade-out has finished, so the list is not rebuilt
                // while its fade is still moving.
                if(m_mlObj.isFadeMoveActive() == false)
                {
                    m_mlObj.resetup();
                    m_mlObj.fadeIn();

                    m_phaseSelect++;
                }
                break;
            case 13:
                // Index 0 marks the list view; step 23 uses 1 for the completed view.
                m_alChangeObj.change(0);

                m_phaseSelect = 0;
                break;

            case 20:
                // Completed tab, mirroring steps 10 to 13 but fetching completed data.
                if(MissionManager.m_completeFlag == true)
                {
                    m_phaseSelect = 0;
                }
                else
                {
                    StSound.playSe(3);
                    m_mlObj.fadeOut();
                    m_phaseSelect++;
                }
                break;
            case 21:
                MissionManager.m_completeFlag = true;

                changeComPhase(PHASE.COM_COMPLETE_DATA);

                m_phaseSelect++;
                break;
            case 22:
                if(m_mlObj.isFadeMoveActive() == false)
                {
                    m_mlObj.resetup();
                    m_mlObj.fadeIn();

                    m_phaseSelect++;
                }
                break;
            case 23:
                m_alChangeObj.change(1);

                m_phaseSelect = 0;
                break;


            //-------------------------------------
            // daily ,normal
            //-------------------------------------
            case 30:
                // Normal tab (type 0); ignored if normal is already the current type.
                if(MissionManager.m_missionType == 0)
                {
                    m_phaseSelect = 0;
                }
                else
                {
                    StSound.playSe(3);
                    m_mlObj.fadeOut();
                    m_phaseSelect++;
                }
                break;
            case 31:
                // The type is set before the fetch because phaseComMissionData sends it as the d
                // field.
                MissionManager.m_missionType = 0;

                changeComPhase(PHASE.COM_MISSION_DATA);

                m_phaseSelect++;
                break;
            case 32:
                // In the completed view, a completed-data fetch follows the mission fetch, so both
                // match the new type before the rebuild.
                if(MissionManager.m_completeFlag == true)
                {
                    changeComPhase(PHASE.COM_COMPLETE_DATA);
                }
                m_phaseSelect++;
                break;
            case 33:
                if(m_mlObj.isFadeMoveActive() == false)
                {
                    m_mlObj.resetup();
                    m_mlObj.fadeIn();

                    m_phaseSelect++;
                }
                break;
            case 34:
                // 0 selects normal and 1 selects daily, matching m_missionType.
                m_mlChangeObj.change(0);

                m_phaseSelect = 0;
                break;

            case 40:
                // Daily tab (type 1), mirroring steps 30 to 34.
                if(MissionManager.m_missionType == 1)
                {
                    m_phaseSelect = 0;
                }
                else
                {
                    StSound.playSe(3);
                    m_mlObj.fadeOut();
                    m_phaseSelect++;
                }
                break;
            case 41:
                MissionManager.m_missionType = 1;

                changeComPhase(PHASE.COM_MISSION_DATA);

                m_phaseSelect++;
                break;
            case 42:
                if(MissionManager.m_completeFlag == true)
                {
                    changeComPhase(PHASE.COM_COMPLETE_DATA);
                }
                m_phaseSelect++;
                break;
            case 43:
                if(m_mlObj.isFadeMoveActive() == false)
                {
                    m_mlObj.resetup();
                    m_mlObj.fadeIn();

                    m_phaseSelect++;
                }
                break;
            case 44:
                m_mlChangeObj.change(1);

                m_phaseSelect = 0;
                break;

            //-------------------------------------------------
            // content
            case 50:
                // s:選択ID,p43:450*211上起点(300*291)タッチ範囲,ボタン状態(TRIG,PR,LRLS)
                string[] returnArray = m_returnStr.Split(',');
                // The result needs at least three fields with a numeric first one. Example:
                // 15,x,TRIG gives icon 15 and goes back to idle; any other third field opens the
                // detail scene for icon 15.
                m_selectIconID = int.Parse(returnArray[0]);
                
                if(returnArray[2] == "TRIG")
                {
                    m_phaseSelect = 0;
                }
                else
                {
                    m_phaseSelect++;
                }
                break;
            case 51:
                // The detail flow sets the template flag, switches to the detail scene for the
                // icon, then restores this scene, one step per frame.
                DetailSceneManager.setNoUseFlagTemplate(3);

                m_phaseSelect++;
                break;
            case 52:
                DetailSceneManager.changeDetailScene(m_selectIconID);

                m_phaseSelect++;
                break;

            case 53:
                DetailSceneManager.restoreScene();

                m_phaseSelect = 0;
                break;

            //-----------------------------------
            // mission button
            // 任意達成全て受取るチェック
            case 60:
                // The claim's rewards are expanded to one ID per unit. Example: rewards (id 5, num
                // 2) and (id 7, num 1) give the list 5, 5, 7.
                m_selectIdList = new List<int>();

                List<MissionRewardData> returnList = MissionManager.getMisRewDataFromAchieve(m_selectMissionId);
                for(int i=0; i<returnList.Count; i++)
                {
                    for(int j=0; j<returnList[i].m_num; j++)
                    {
                        m_selectIdList.Add(returnList[i].m_id);
                    }
                }

                // 球がmax値になってしないか？
                if((MissionManager.checkShpereFreeOver(m_selectIdList) == true) || (MissionManager.checkShperePayOver(m_selectIdList) == true))
                {
                    // Sphere overflow is checked first and its window offers only a close button,
                    // so the claim is dropped.
                    m_phaseSelect = 90;
                }
                else
                {
                    m_phaseSelect++;
                }
                break;
            case 61:
                // A full box also drops the claim once its window is closed.
                if(MissionManager.checkBoxOver(m_selectMissionId) == true)
                {
                    m_phaseSelect = 70;
                }
                else 
                {
                    m_phaseSelect++;
                }
                break;
            // さざれ石チェック
            case 62:

                // This overflow is only a warning: step 81 lets the user receive anyway (back to
                // 63) or cancel.
                if ((m_selectIdList != null) && (MissionManager.checkRewSpOver(m_selectIdList) == true))
                {
                    m_phaseSelect = 80;
                }
                else 
                {
                    m_phaseSelect++;
                }
                break;

            // 個数がrewmaxにならない場合
            case 63:
                // Reached when every check passed or the user accepted the warning. The side menu
                // is put to sleep and the reward request runs; on success it resumes at step 64.
                MenuSideController.sleep(true);

                changeComPhase(PHASE.COM_RECIVE_MIS_REW);

                m_phaseSelect++;
                break;

            case 64:
                // After a claim, the list fades out, the current type's missions are refetched,
                // the list is rebuilt and the switcher counts refreshed, then the list fades in.
                m_mlObj.fadeOut();
                m_phaseSelect++;
                break;

            case 65:
                changeComPhase(PHASE.COM_MISSION_DATA);

                m_phaseSelect++;
                break;
            
            case 66:
                m_mlObj.resetup();
                m_mlChangeObj.changeNum();

                m_phaseSelect++;
                break;
            case 67:
                m_mlObj.fadeIn();

                m_phaseSelect = 0;
                break;

            //--------------------------------
            // あふれウインドウ開く
            // 箱満タン
            case 70:
                m_boxOverWindowObj = new BoxOverWindowObj();
                m_boxOverWindowObj.open(1);
                m_taskMan.addTail(m_boxOverWindowObj, 2, 2 );
                m_phaseSelect++;
                break;
            // 戻り待ち
            case 71:
                // The window is killed and the reference dropped only once it reports finished.
                if(m_boxOverWindowObj.checkFinish() == true)
                {
                    m_boxOverWindowObj.kill();
                    m_boxOverWindowObj = null;
                    m_phaseSelect = 0;
                }
                break;
            // さざれ石 あふれ
            case 80:
                MissionWindowController.openOver(MissionWindowObj.TYPE.SP_OVER, m_selectIdList);
                m_phaseSelect++;
                break;

            // 受取るか、戻るボタン　
            case 81:
                if(ButtonManager.checkPressKey("任務受取り",true) == true)
                {
                    MissionWindowController.close();
                    // Receiving anyway goes back to step 63, skipping the checks that already ran.
                    m_phaseSelect = 63;
                }
                else if(ButtonManager.checkPressKey("任務キャンセル",true) == true)
                {
                    MissionWindowController.close();
                    m_phaseSelect = 0;
                }
                break;

            // 球 あふれ
            case 90:
                MissionWindowController.openOver(MissionWindowObj.TYPE.SHPERE_OVER, m_selectIdList);
                m_phaseSelect++;
                break;

            // 閉じるボタン
            case 91:
                if(ButtonManager.checkPressKey("任務閉じる",true) == true)
                {
                    MissionWindowController.close();
                    m_phaseSelect = 0;
                }
                break;

            case 100:
                // A day change matters only in the daily view; in the normal view the flag is
                // simply cleared.
                if(MissionManager.m_missionType == 1)
                {
                    m_phaseSelect++;   
                }
                else
                {
                    m_updatedFlag = false;
                    m_phaseSelect = 0;
                }
                break;

            case 101:
                // Tells the user the day changed. The refresh starts only after the user closes
                // this window.
                MissionWindowController.open(MissionWindowObj.TYPE.CLOSE, "曜日が変わりました。\nデイリーミッションを更新します。");
                m_phaseSelect++;
                break;
            
            case 102:
		       if(ButtonManager.checkPressKey("任務閉じる",true) == true)
                {
                    MissionWindowController.close();
                    m_phaseSelect++;
                }
                break;
            
            case 103:
                m_mlObj.fadeOut();
                m_phaseSelect++;
                break;

            case 104:
                // In the list view both types are refetched; in the completed view only completed
                // data is fetched.
                if(MissionManager.m_completeFlag == false)
                {
                    changeComPhase(PHASE.COM_MISSION_ALL_DATA);
                }
                else
                {
                    changeComPhase(PHASE.COM_COMPLETE_DATA);
                }

                m_phaseSelect++;
                break;

            case 105:
                m_mlObj.resetup();
                // The daily tab is selected again and counts refreshed.
                m_mlChangeObj.change(1);
                m_mlChangeObj.changeNum();

                m_phaseSelect++;
                break;

            case 106:
                // The flag is cleared only here, so a time-limit hit reported during the refresh
                // does not start a second one.
                m_updatedFlag = false;
                m_mlObj.fadeIn();

                m_phaseSelect = 0;
                break;
        }
    }

    //----------------------------------------
    // phaseComMissionAllData
    public void phaseComMissionAllData()
    {
        // Steps through m_phaseComMissionData, the same counter phaseComMissionData uses. It is
        // reset to 0 before each return.
        switch(m_phaseComMissionData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                // d is the mission type: 0 here and 1 at step 2. Each response is parsed into
                // MissionManager under the same type.
                m_stWWW.addField("d", "0");

                m_stWWW.setApiUrl("getMission.php");    
                StWWWManager.add(m_stWWW);
                m_phaseComMissionData++;
                break;

            case 1:
                // Polled each frame until the request completes. A nonzero m_jsonSts counts as
                // failure and skips any request still to come.
                if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // HTTP returnの取得
                    int     returnHttpCode  = m_stWWW.m_jsonSts;
                    if(returnHttpCode != 0)
                    {
                        m_phaseComMissionData = 100;
                        break;
                    }

                    MissionManager.createMissionList(m_stWWW.m_json,0);

                    m_phaseComMissionData++;
                }
                break;

            case 2:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                m_stWWW.addField("d", "1");

                m_stWWW.setApiUrl("getMission.php");    
                StWWWManager.add(m_stWWW);
                m_phaseComMissionData++;
                break;

            case 3:
                if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // HTTP returnの取得
                    int     returnHttpCode  = m_stWWW.m_jsonSts;
                    if(returnHttpCode != 0)
                    {
                        m_phaseComMissionData = 100;
                        break;
                    }

                    MissionManager.createMissionList(m_stWWW.m_json,1);

                    m_phaseComMissionData++;
                }
                break;

            case 4:
                m_phaseComMissionData = 0;
                // Resumes the caller, whose step counter was already advanced.
                m_phase = m_phaseReturn;
                break;

            //----------------------------------------
            // error
            case 100:
                // The error text comes from the request. After OK the caller resumes as if the
                // fetch had succeeded, carrying on with whatever MissionManager holds.
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
                m_phaseComMissionData++;
                break;

            case 101:
                if(ButtonManager.checkPressKey("基本OK",true) == true)
                {
                    CommonWindowController.close();

                    m_phaseComMissionData = 0;
                    m_phase = m_phaseReturn;
                }
                break;
        }
    }

    //----------------------------------------
    // phaseComMissionData
    public void phaseComMissionData()
    {
        switch(m_phaseComMissionData)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                // d carries the current m_missionType, so callers must set the type before
                // switching here.
                m_stWWW.addField("d",MissionManager.m_missionType.ToString());

                m_stWWW.setApiUrl("getMission.php");    
                StWWWManager.add(m_stWWW);
                m_phaseComMissionData++;
                break;

            case 1:
                if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // HTTP returnの取得
                    int     returnHttpCode  = m_stWWW.m_jsonSts;
                    if(returnHttpCode != 0)
                    {
                        m_phaseComMissionData = 100;
                        break;
                    }

                    // The response is parsed under the same type that was requested.
                    MissionManager.createMissionList(m_stWWW.m_json,MissionManager.m_missionType);

                    m_phaseComMissionData++;
                }
                break;

            case 2:
                m_phaseComMissionData = 0;
                // Back to the caller, which resumes at its next step.
                m_phase = m_phaseReturn;
                break;

            //----------------------------------------
            // error
            case 100:
                // Same error handling as the all-data fetch: after OK the caller resumes normally.
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
                m_phaseComMissionData++;
                break;

            case 101:
                if(ButtonManager.checkPressKey("基本OK",true) == true)
                {
                    CommonWindowController.close();

                    m_phaseComMissionData = 0;
                    m_phase = m_phaseReturn;
                }
                break;
        }
    }

    //----------------------------------------
    // phaseComReceiveMisRew
    public void phaseComReceiveMisRew()
    {
        switch(m_phaseComReceiveMisRew)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                // Sends the type and the mission ID chosen in SELECT, plus the claim time for the
                // daily type only.
                m_stWWW.addField("d",MissionManager.m_missionType.ToString());
                m_stWWW.addField("mid",m_selectMissionId.ToString());

                if(MissionManager.m_missionType == 1)
                {
                    m_stWWW.addField("utc", m_rewUnixUtcTime);
                }

                m_stWWW.setApiUrl("receiveMisRew.php");    
                StWWWManager.add(m_stWWW);
                m_phaseComReceiveMisRew++;
                break;

            case 1:
                if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // HTTP returnの取得
                    int     returnHttpCode  = m_stWWW.m_jsonSts;
                    if(returnHttpCode != 0)
                    {
                        // Status 404 gets a fixed expired-mission message; any other failure uses
                        // the request's error text.
                        if(returnHttpCode == 404)
                        {
                            m_ererrStr = "ミッション期限が終了しているため、\n報酬は受取れません。";
                        }
                        else
                        {
                            m_ererrStr = m_stWWW.m_error;
                        }
                        m_phaseComReceiveMisRew = 100;
                        break;
                    }

                    // The response is applied through MissionManager, which also sets
                    // m_rewardCount for the result window.
                    MissionManager.receiveMissionReward(m_stWWW.m_json);

                    m_phaseComReceiveMisRew++;
                }
                break;
            
            // 受取り結果ウインドウ開く
            case 2:
                // The #,0 format adds group separators, e.g. 12345 shows as 12,345.
                MissionWindowController.open(MissionWindowObj.TYPE.CLOSE, MissionManager.m_rewardCount.ToString("#,0")+"個受取りました。");
                m_phaseComReceiveMisRew++;
                break;
            // 戻り待ち
		    case 3:
                if(ButtonManager.checkPressKey("任務閉じる",true) == true)
                {
                    MissionWindowController.close();
                    m_phaseComReceiveMisRew++;
                }
                break;
            case 4:
                // Waits until CommonWindowController reports closed before resuming.
                if(CommonWindowController.checkClose() == true)
                {
                    m_phaseComReceiveMisRew++;
                }
                break;
            case 5:
                m_phaseComReceiveMisRew = 0;
                // Returns to SELECT, which resumes at step 64 to refresh the list.
                m_phase = m_phaseReturn;
                break;

            //-------------------------------
             // error
            case 100:
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_ererrStr, null);
                m_phaseComReceiveMisRew++;
                break;

            case 101:
                if(ButtonManager.checkPressKey("基本OK",true) == true)
                {
                    CommonWindowController.close();

                    m_phaseComReceiveMisRew = 0;
                    // After an error, SELECT restarts from step 0 instead of resuming through
                    // m_phaseReturn, so the post-claim refresh in steps 64 to 67 does not run.
                    m_phaseSelect = 0;
                    m_phase = PHASE.SELECT;
                }
                break;
        }
    }

    //----------------------------------------
    // phaseComCompleteData
    public void phaseComCompleteData()
    {
        switch(m_phaseComComplete)
        {
            case 0:
                m_stWWW = new StWWW();
                m_stWWW.addFieldTUID();
                m_stWWW.addField("d",MissionManager.m_missionType.ToString());

                // Requests completed missions for the current type; the response builds the
                // completed list through createCompleMission.
                m_stWWW.setApiUrl("getAcMission.php");    
                StWWWManager.add(m_stWWW);
                m_phaseComComplete++;
                break;

            case 1:
                if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
                {
                    // HTTP returnの取得
                    int     returnHttpCode  = m_stWWW.m_jsonSts;
                    if(returnHttpCode != 0)
                    {
                        m_phaseComComplete = 100;
                        break;
                    }

                    MissionManager.createCompleMission(m_stWWW.m_json);

                    m_phaseComComplete++;
                }
                break;

            case 2:
                m_phaseComComplete = 0;
                // Back to the caller, whose counter was already advanced past the request step.
                m_phase = m_phaseReturn;
                break;

            //---------------------------
            //error
            case 100:
                CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
                m_phaseComComplete++;
                break;

            case 101:
                if(ButtonManager.checkPressKey("基本OK",true) == true)
                {
                    CommonWindowController.close();

                    m_phaseComComplete = 0;
                    // Even after an error the caller resumes and rebuilds from the data
                    // MissionManager already holds.
                    m_phase = m_phaseReturn;
                }
                break;
        }
    }
}
