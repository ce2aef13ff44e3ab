/*
 * Builds a vertically scrolling stage-select list for ghost battles, in which each area panel
 * holds three stage buttons. StageSelectGhostObj.setup reads the area records from DatabaseManager
 * and creates one StageSelectSingleObj per area, spaced 424 units apart. Each panel in turn
 * creates three SmlButtonObj whose touch keys are their stage IDs as strings. Every frame, the
 * list object runs exec in this order: scroll, fade, its own matrix, then the children. Its draw
 * pass renders every panel's sprites before any panel's text. A pressed key is stored and later
 * parsed back into a stage ID to look up the stage or area record. The scroll offset is kept in a
 * static field, so a rebuilt list reopens at the last position.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 小ボタンクラス
/// </summary>
public class SmlButtonObj : ButtonBaseObj 
{
    /* 変数 */
    protected int           m_state = 0;

    /// <summary>
    /// Button sprite. exec returns at once while this is null, so a button does nothing until setup
    /// or setupRanking has run.
    /// </summary>
    protected SS5AnimeObj   m_ssaObj = null;		// SS5再生オブジェ
    /// <summary>
    /// Crown sprite, created in setup only when the stage's m_recordRank is 1.
    /// </summary>
    protected SS5AnimeObj   m_crownObj = null;
    /// <summary>
    /// Reward marker, created in setupRanking only when the stage qualifies for a ranking reward.
    /// </summary>
    protected SS5AnimeObj   m_rewardObj = null;
    /// <summary>
    /// Updated and drawn only when non-null, like the other optional parts.
    /// </summary>
    protected FontObj       m_nameObj = null;
    /// <summary>
    /// Record text, which shows a placeholder until a non-zero record time is formatted into it.
    /// </summary>
    protected FontObj       m_recordObj = null;

    /// <summary>
    /// Stage record this button stands for, kept from setup or setupRanking.
    /// </summary>
    protected StageDataGSingle m_data = null;

    protected Vector3       m_baseScale = new Vector3();
	/**
	 * コンストラクタ
	 */
    public SmlButtonObj()
    {
    }

	/**
	 * 初期設定
	 */
    public override void init()
    {
    }

	/**
	 * 実行
	 */
    public override void exec()
    {
        // Without the sprite there is no position to test touches against, so the whole update is
        // skipped.
        if (m_ssaObj == null)
        {
            return;
        }

        // Cleared every frame, so press() is true only in the single frame where a release inside
        // the button was detected.
        m_pressFlag = false;
        // An inactive button still refreshes its matrix and children so it stays drawn in place,
        // but skips touch handling and keeps its current m_state and scale.
        if (!isActive())
        {
            calcMatrix();
            m_ssaObj.exec();

            if (m_crownObj != null){
                m_crownObj.exec();
            }

            if (m_rewardObj != null){
                m_rewardObj.exec();
            }

            if (m_nameObj != null)
            {
                m_nameObj.exec();
            }
            if (m_recordObj != null)
            {
                m_recordObj.exec();
            }
            return;
        }

        // The touch test uses the sprite's world translation (m03, m13). When a trace camera
        // exists, its position is subtracted so the test is made relative to the camera.
        Vector2 pos = new Vector2(m_ssaObj.getMatrix().m03, m_ssaObj.getMatrix().m13);
        if (CameraManager.m_traseCamera != null)
        {
            pos.x -= CameraManager.m_traseCamera.transform.position.x;
            pos.y -= CameraManager.m_traseCamera.transform.position.y;
        }

        // State 0 waits for a touch that starts inside the rect; 1 means pressed and held inside;
        // 2 means the touch left the button and waits for the finger to lift. Trace: touch down
        // inside goes to 1, lifting inside fires a press and returns to 0; sliding out while held
        // goes to 2, then lifting anywhere returns to 0 without a press.
        switch(m_state){
        case 0:
            if (checkRectTrigger(pos.x, pos.y, m_width, m_height))
                m_state++;
             break;

        case 1:
            // Still held inside the rect, so the button stays pressed with no change.
            if (checkRectHold(pos.x, pos.y, m_width, m_height))
            {
                break;
            }

            // No longer held inside: either this is a release inside the rect, which counts as a
            // press, or the touch moved out.
            if(checkTriggerRelease(pos.x, pos.y, m_width, m_height))
            {
                m_pressFlag = true;
                m_state = 0;
            }
            else
            {
                m_state++;
            }
            break;

        case 2:
            // Touch index 0 is watched; the button stays locked in state 2 until that touch is no
            // longer held.
            if (!StTouch.getHold(0))
                m_state = 0;
            break;
        }

        // The pressed state shrinks the button to 90 percent and every other state shows it at
        // full size, which gives visible feedback while the finger is down.
        m_scale.x = ((m_state == 1) ? 0.9f : 1.0f);
        m_scale.y = ((m_state == 1) ? 0.9f : 1.0f);

        // The matrix is recomputed after the scale change so the sprite and children use this
        // frame's scale.
        calcMatrix();
        m_ssaObj.exec();

        if (m_crownObj != null){
            m_crownObj.exec();
        }

        if (m_rewardObj != null){
            m_rewardObj.exec();
        }

        if (m_nameObj != null)
        {
            m_nameObj.exec();
        }
        if (m_recordObj != null)
        {
            m_recordObj.exec();
        }
    }

	/**
	 * 描画
	 */
    public override void draw()
    {
    }

    /// <summary>
    /// Draws sprite layers only. Text is drawn separately by drawFont so the owning list can draw
    /// all sprites before any text.
    /// </summary>
    public void drawS()
    {
        if (m_ssaObj != null)
        {
            m_ssaObj.draw();
        }

        if (m_crownObj != null){
            m_crownObj.draw();
        }


        if (m_rewardObj != null){
            m_rewardObj.draw();
        }
    }

    public void drawFont()
    {
        if (m_nameObj != null)
        {
            m_nameObj.draw();
        }
        if (m_recordObj != null)
        {
            m_recordObj.draw();
        }
    }

	/**
	 * 終了
	 */
    public override
    void exit()
    {
        // Only the base exit runs; the child objects are not released here.
        base.exit();
    }
     
    public override bool press()
    {
        // Reads the flag set by exec, so this must be called after exec in the same frame.
        return m_pressFlag;
    }

    /* セットアップ */
    public void setup(StageDataGSingle data, int idx = 0)
    {
        // Game-mode setup. It builds the sprite, an optional crown and the record text, but no
        // reward marker.
        m_data = data;
        m_ssaObj = new SS5AnimeObj();
        m_ssaObj.load("Graphics/UI/anim/stageselect.bytes");
        // The button's slot index is passed as the second argument, so the chosen sprite depends
        // on which of the three positions the button fills.
        m_ssaObj.changeSeq2(2, idx);
        m_ssaObj.setUVSqueezeFlag(true, 1.0f);
        m_ssaObj.setParentObj(this);

        // The crown is created only for a record rank of exactly 1.
        if (m_data.m_recordRank == 1)
        {
            m_crownObj = new SS5AnimeObj();
            m_crownObj.load("Graphics/UI/anim/stageselect.bytes");
            m_crownObj.setTransXYZ(112, -24, 0);
            m_crownObj.changeSeq(10);
            m_crownObj.setParentObj(this);
        }

        m_recordObj = new FontObj();
        m_recordObj.setTransXYZ(38.0f, -25.0f, 0.0f);
        m_recordObj.setSize(24);
        m_recordObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        // Placeholder shown when the stage has no record, that is when m_recordTime is 0.
        m_recordObj.text("―:―.―");
        m_recordObj.setPlacement(FontObj.PLACE.CENTER);
        m_recordObj.setParentObj(this);
        // m_recordTime is read as decimal MMSSCC. Example: 12345 gives m = 1, s = (12345 - 10000)
        // / 100 = 23 and c = 45, shown as "01:23.45".
        if (m_data.m_recordTime != 0)
        {
            int m = m_data.m_recordTime / 10000;
            int s = (m_data.m_recordTime - m * 10000) / 100;
            int c = m_data.m_recordTime % 100;
            m_recordObj.text(string.Format("{0:00}:{1:00}.{2:00}", m, s, c));
        }

        // Sets the button extent. exec tests touches with m_width and m_height.
        setSize(300, 116);
    }

    /* セットアップ */
    public void setupRanking(StageDataGSingle data, int idx = 0)
    {
        // Ranking-mode setup. It uses a different sprite sequence and may add a reward marker
        // instead of a crown.
        m_data = data;
        m_ssaObj = new SS5AnimeObj();
        m_ssaObj.load("Graphics/UI/anim/stageselect.bytes");
        m_ssaObj.changeSeq2(21, idx);
        m_ssaObj.setUVSqueezeFlag(true, 1.0f);
        m_ssaObj.setParentObj(this);

        bool wReward = false;
        // In the daily category, the stage earns a reward if its ID appears in the daily reward
        // list. Any other category checks the period reward map instead.
        if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
        {
            for (int ii = 0; ii < UserInfo.RANKING_DAILY_REWARD_STAGE_LIST.Count; ii++)
            {
                if (UserInfo.RANKING_DAILY_REWARD_STAGE_LIST[ii] == m_data.m_stageID)
                {
                    wReward = true;
                    break;
                }
            }
        }
        else
        {
            // Entries idx and idx + 3 are both checked, and either one equal to 1 marks a reward.
            // With idx up to 2 the map needs at least six entries.
            if (UserInfo.RANKING_PERIOD_REWARD_MAP[idx] == 1)
            {
                wReward = true;
            }
            if (UserInfo.RANKING_PERIOD_REWARD_MAP[idx + 3] == 1)
            {
                wReward = true;
            }
        }

        if (wReward)
        {
            m_rewardObj = new SS5AnimeObj();
            m_rewardObj.load("Graphics/UI/anim/stageselect.bytes");
            m_rewardObj.changeSeq(23);
            // Places the reward marker 76 units above the button's origin.
            m_rewardObj.setTransXYZ(0, 76, 0);
            m_rewardObj.setParentObj(this);
        }

        m_recordObj = new FontObj();
        m_recordObj.setTransXYZ(38.0f, -25.0f, 0.0f);
        m_recordObj.setSize(24);
        m_recordObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_recordObj.text("―:―.―");
        m_recordObj.setPlacement(FontObj.PLACE.CENTER);
        m_recordObj.setParentObj(this);
        // Uses the same MMSSCC decoding as setup, with 0 meaning no record.
        if (m_data.m_recordTime != 0)
        {
            int m = m_data.m_recordTime / 10000;
            int s = (m_data.m_recordTime - m * 10000) / 100;
            int c = m_data.m_recordTime % 100;
            m_recordObj.text(string.Format("{0:00}:{1:00}.{2:00}", m, s, c));
        }

        setSize(300, 116);
    }

    /* 変更 */
    public void changeSeq(int seq)
    {
    }
}

/// <summary>
/// One area panel. In GAME mode it holds a banner, header parts, cost, weather, a clear badge, an
/// announcement and three stage buttons; in RANKING mode it holds only the base, banner, area name
/// and buttons.
/// </summary>
public class StageSelectSingleObj : BaseObj
{
    /// <summary>
    /// Selects which setup path the panel and its buttons take.
    /// </summary>
    public enum MODE
    {
        GAME,
        RANKING,
        MAX,
    }
    protected MODE m_mode = MODE.GAME;

    /// <summary>
    /// Area data; getStageData hands it back to the list for the daily and period checks.
    /// </summary>
    protected StageDataG m_dataG = null;

    protected SS5AnimeObj   m_baseObj = null;		// SS5再生オブジェ
    protected SS5AnimeObj   m_areaNameBaseObj = null;
    protected SS5AnimeObj   m_costBaseObj = null;
    protected SS5AnimeObj   m_weatherBaseObj = null;
    protected SS5AnimeObj   m_terrainBaseObj = null;
    protected SS5AnimeObj   m_needRunObj = null;
    protected SS5AnimeObj   m_needRunTeamObj = null;
    protected SS5AnimeObj   m_needRunNumObj = null;
    protected TexObj        m_bannerObj = null;
    /// <summary>
    /// Created only in GAME mode.
    /// </summary>
    protected SSelectRankingAnnounceObj m_announceObj = null;
    protected SS5AnimeObj   m_clearObj = null;
    protected SSelectWeatherObj m_weatherObj = null;
    /// <summary>
    /// Always holds three buttons; every loop over it assumes exactly three, and setup reads
    /// m_stage[0..2] of the area.
    /// </summary>
    protected SmlButtonObj[] m_smlObj = null;
    protected FontObj       m_aereNameObj = null;
    protected FontObj       m_terrainObj = null;
    protected FontObj       m_costObj = null;
    /// <summary>
    /// Recomputed in every exec from the panel's world y; all draw methods return early while it is
    /// false.
    /// </summary>
    protected bool          m_drawFlag = true;
	/**
	 * コンストラクタ
	 */
    public StageSelectSingleObj()
    {
    }

	/**
	 * 初期設定
	 */
    public override void init()
    {
    }

	/**
	 * 実行
	 */
    public override void exec()
    {
        // The panel's matrix is computed first so every child reads the parent's current
        // transform.
        calcMatrix();
        if (m_baseObj != null)
        {
            m_baseObj.exec();
        }
        if (m_areaNameBaseObj != null)
        {
            m_areaNameBaseObj.exec();
        }
        if (m_costBaseObj != null)
        {
            m_costBaseObj.exec();
        }
        if (m_weatherBaseObj != null)
        {
            m_weatherBaseObj.exec();
        }
        if (m_terrainBaseObj != null)
        {
            m_terrainBaseObj.exec();
        }
        if (m_needRunObj != null)
        {
            m_needRunObj.exec();
        }
        if (m_needRunTeamObj != null)
        {
            m_needRunTeamObj.exec();
        }
        if (m_needRunNumObj != null)
        {
            m_needRunNumObj.exec();
        }
        if (m_announceObj != null)
        {
            m_announceObj.exec();
        }
        if (m_bannerObj != null)
        {
            m_bannerObj.exec();
        }
        if (m_clearObj != null)
        {
            m_clearObj.exec();
        }
        if (m_weatherObj != null)
        {
            m_weatherObj.exec();
        }
        if (m_smlObj != null)
        {
            for (int ii = 0; ii < 3; ++ii)
            {
                m_smlObj[ii].exec();
            }
        }
        if (m_aereNameObj != null)
        {
            m_aereNameObj.exec();
        }
        if (m_terrainObj != null)
        {
            m_terrainObj.exec();
        }
        if (m_costObj != null)
        {
            m_costObj.exec();
        }

        // Off-screen culling. A panel whose world y lies more than 200 above DisplayPos.TOP or
        // more than 200 below DisplayPos.BOTTOM is not drawn, though it is still updated. For
        // example, a panel at TOP + 250 is skipped.
        m_drawFlag = true;
        if (getMatrix().m13 > DisplayPos.TOP + 200.0f)
        {
            m_drawFlag = false;
        }

        if (getMatrix().m13 < DisplayPos.BOTTOM - 200.0f)
        {
            m_drawFlag = false;
        }
    }

	/**
	 * 描画
	 */
    public override void draw()
    {
        // Nothing else is drawn here; the list draws panels through drawS and drawFont.
        if (!m_drawFlag)
        {
            return;
        }
    }

    public void drawS()
    {
        if (!m_drawFlag)
        {
            return;
        }

        // Order sets the layering: base, then banner, then the header plates, with the buttons
        // drawn last so they sit on top.
        if (m_baseObj != null)
        {
            m_baseObj.draw();
        }
        if (m_bannerObj != null)
        {
            m_bannerObj.draw();
        }
        if (m_areaNameBaseObj != null)
        {
            m_areaNameBaseObj.draw();
        }
        if (m_costBaseObj != null)
        {
            m_costBaseObj.draw();
        }
        if (m_announceObj != null)
        {
            m_announceObj.draw();
        }
        if (m_weatherBaseObj != null)
        {
            m_weatherBaseObj.draw();
        }
        if (m_terrainBaseObj != null)
        {
            m_terrainBaseObj.draw();
        }
        if (m_needRunObj != null)
        {
            m_needRunObj.draw();
        }
        if (m_needRunTeamObj != null)
        {
            m_needRunTeamObj.draw();
        }
        if (m_needRunNumObj != null)
        {
            m_needRunNumObj.draw();
        }
        if (m_clearObj != null)
        {
            m_clearObj.draw();
        }
        if (m_weatherObj != null)
        {
            m_weatherObj.draw();
        }
        if (m_smlObj != null)
        {
            for (int ii = 0; ii < 3; ++ii)
            {
                m_smlObj[ii].drawS();
            }
        }
    }

    public void drawFont()
    {
        if (!m_drawFlag)
        {
            return;
        }

        if (m_aereNameObj != null)
        {
            m_aereNameObj.draw();
        }
        if (m_terrainObj != null)
        {
            m_terrainObj.draw();
        }
        if (m_costObj != null)
        {
            m_costObj.draw();
        }
        if (m_smlObj != null)
        {
            for (int ii = 0; ii < 3; ++ii)
            {
                m_smlObj[ii].drawFont();
            }
        }
    }

	/**
	 * 終了
	 */
    public override
    void exit()
    {
    }

    //  セットアップ
    public void setup(StageDataG data, MODE mode = MODE.GAME)
    {
        m_dataG = data;
        m_mode = mode;

        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/stageselect.bytes");
        m_baseObj.changeSeq2(1, 0);
        m_baseObj.setUVSqueezeFlag(true, 1.0f);
        m_baseObj.setParentObj(this);

        m_bannerObj = new TexObj();
        // The banner texture is chosen from the background of the area's first stage.
        m_bannerObj.load(PATH_TEX.BANNER_STAGE(data.m_stage[0].m_bg));
        m_bannerObj.setSize(922, 218);
        m_bannerObj.setTransXYZ(0.0f, 36.0f, 0.0f);
        m_bannerObj.setTextureUV(0.0f, 0.1484375f, 0.9003906f, 1.0f);
        m_bannerObj.setCentering(true);
        m_bannerObj.setParentObj(this);

        // Each button is set up for the mode and placed in a row, and it registers its stage ID as
        // its touch key.
        m_smlObj = new SmlButtonObj[3];
        for (int ii = 0; ii < 3; ++ii)
        {
            m_smlObj[ii] = new SmlButtonObj();
            if (m_mode == MODE.RANKING)
            {
                m_smlObj[ii].setupRanking(m_dataG.m_stage[ii], ii);
            }
            else
            {
                m_smlObj[ii].setup(m_dataG.m_stage[ii], ii);
            }
            // x positions are -312, 0 and 312, which gives an even row spaced 312 apart.
            m_smlObj[ii].setTransXYZ(-312 + 312 * ii, -140.0f, 0.0f);
            m_smlObj[ii].setParentObj(this);
            // The key is the stage ID string. StageSelectGhostObj builds the same strings into
            // m_keyList so that checkButton can find the press.
            m_smlObj[ii].regist(m_dataG.m_stage[ii].m_stageID.ToString());
            // Limits button touches to the screen width between 96 below the top edge and the
            // bottom edge.
            m_smlObj[ii].setTouchAreaRestrict(-568.0f, DisplayPos.TOP - 96.0f, 568.0f, DisplayPos.BOTTOM);
        }

        m_aereNameObj = new FontObj();
        m_aereNameObj.setTransXYZ(-450.0f, 175.0f, 0.0f);
        m_aereNameObj.setSize(24);
        m_aereNameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_aereNameObj.text(m_dataG.m_name);
        m_aereNameObj.setStrWidthLimit(416.0f);
        m_aereNameObj.setParentObj(this);

        // RANKING mode stops here, so the fields built after this point stay null and the null
        // checks in exec and draw skip them.
        if (m_mode == MODE.RANKING)
        {
            return;
        }

        m_costBaseObj = new SS5AnimeObj();
        m_costBaseObj.load("Graphics/UI/anim/stageselect.bytes");
        m_costBaseObj.changeSeq(6);
        m_costBaseObj.setTransXYZ(64.0f, 177.0f, 0.0f);
        m_costBaseObj.setParentObj(this);

        m_weatherBaseObj = new SS5AnimeObj();
        m_weatherBaseObj.load("Graphics/UI/anim/stageselect.bytes");
        m_weatherBaseObj.changeSeq2(18, 0);
        m_weatherBaseObj.setTransXYZ(232.0f, 177.0f, 0.0f);
        m_weatherBaseObj.setParentObj(this);

        m_terrainBaseObj = new SS5AnimeObj();
        m_terrainBaseObj.load("Graphics/UI/anim/stageselect.bytes");
        m_terrainBaseObj.changeSeq2(18, 1);
        m_terrainBaseObj.setTransXYZ(392.0f, 177.0f, 0.0f);
        m_terrainBaseObj.setParentObj(this);

        m_needRunObj = new SS5AnimeObj();
        m_needRunObj.load("Graphics/UI/anim/stageselect.bytes");
        m_needRunObj.changeSeq2(20, 0);
        m_needRunObj.setTransXYZ(-396.0f, -52.0f, 0.0f);
        m_needRunObj.setParentObj(this);

        m_needRunTeamObj = new SS5AnimeObj();
        m_needRunTeamObj.load("Graphics/UI/anim/stageselect.bytes");
        m_needRunTeamObj.changeSeq2(20, 1);
        m_needRunTeamObj.setTransXYZ(-256.0f, -52.0f, 0.0f);
        m_needRunTeamObj.setParentObj(this);

        m_needRunNumObj = new SS5AnimeObj();
        m_needRunNumObj.load("Graphics/UI/anim/stageselect.bytes");
        m_needRunNumObj.changeSeq2(19, 1);
        m_needRunNumObj.setTransXYZ(-306.0f, -48.0f, 0.0f);
        m_needRunNumObj.setParentObj(this);

        m_weatherObj = new SSelectWeatherObj();
        m_weatherObj.setup(m_dataG.m_weather);
        m_weatherObj.setTransXYZ(270.0f, 176.0f, 0.0f);
        m_weatherObj.setParentObj(this);

        // The clear badge appears only when all three stages have a non-zero record time.
        if (m_dataG.m_stage[0].m_recordTime != 0 &&
            m_dataG.m_stage[1].m_recordTime != 0 &&
            m_dataG.m_stage[2].m_recordTime != 0)
        {
            m_clearObj = new SS5AnimeObj();
            m_clearObj.load("Graphics/UI/anim/stageselect.bytes");
            m_clearObj.changeSeq(12);
            m_clearObj.setUVSqueezeFlag(true, 1.0f);
            m_clearObj.setTransXYZ(386.0f, -36.0f, 0.0f);
            m_clearObj.setParentObj(this);
        }

        m_terrainObj = new FontObj();
        m_terrainObj.setTransXYZ(409.0f, 177.0f, 0.0f);
        m_terrainObj.setSize(20);
        m_terrainObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_terrainObj.text(DatabaseManager.getStageTerrainStr(m_dataG.m_geo));
        m_terrainObj.setParentObj(this);

        // Displayed cost: it is halved with integer division while campaign 23 is open, the user's
        // ability bonus is subtracted, and the result is clamped to at least 1. Example: 15
        // becomes 7, then with a bonus of 3 it becomes 4; 2 becomes 1, then with a bonus of 1 it
        // becomes 0, clamped to 1.
        int wCost = m_dataG.m_cost;
        if (DatabaseManager.checkCampaignOpen(23))
        {
            wCost = wCost / 2;
        }
        wCost = wCost - UserInfo.getUserAbilityBonusCost();

        if (wCost < 1)
        {
            wCost = 1;
        }

        m_costObj = new FontObj();
        m_costObj.setTransXYZ(101.0f, 176.0f, 0.0f);
        m_costObj.setSize(30);
        m_costObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_costObj.setPlacement(FontObj.PLACE.CENTER);
        m_costObj.text(wCost.ToString());
        m_costObj.setParentObj(this);

        m_announceObj = new SSelectRankingAnnounceObj();
        m_announceObj.setTransXYZ(-348.0f, 64.0f, 0.0f);
        m_announceObj.setup(m_dataG);
        m_announceObj.setParentObj(this);
    }

    public StageDataG getStageData()
    {
        return m_dataG;
    }

    /// ボタンの解放.
    public void releaseButton()
    {
        // Unregisters all three buttons' touch keys.
        for(int ii = 0; ii < 3; ++ii)
        {
            m_smlObj[ii].registOut();
        }
    }

    /// ボタン押下確認.
    public bool checkPressDaily()
    {
        // Delegates to the announcement object, which is created only in GAME mode.
        return m_announceObj.checkPressDaily();
    }

    /// ボタン押下確認.
    public bool checkPressPeriod()
    {
        return m_announceObj.checkPressPeriod();
    }
}

//  ゴーストバトルステージ選択オブジェクト.
public class StageSelectGhostObj : FadeMoveObj
{
    /// <summary>
    /// Panels in display order, where index i sits at y = -424 * i.
    /// </summary>
    protected List<StageSelectSingleObj> m_stageListObj = null;//  ボタンデータリスト.
    /// <summary>
    /// Created only when there is more than one panel.
    /// </summary>
    protected ScrollBaseObj m_scrollObj = null;
    /// <summary>
    /// Touch keys for all buttons, three per panel in panel order, matching the keys the buttons
    /// register.
    /// </summary>
    protected List<string> m_keyList = new List<string>();
    /// <summary>
    /// Key of the last detected press; empty until checkButton succeeds.
    /// </summary>
    protected string m_pressKey = string.Empty;

    /// <summary>
    /// Static, so it is shared by all instances and survives rebuilding the list. exec copies the
    /// scroll offset into it every frame and setup restores it.
    /// </summary>
    static protected float SCROLL_TAKE_OVER = 0.0f;

    //  初期設定.
    public override
    void init()
    {
    }

    //  実行.
    public override
    void exec()
    {
        // Scroll runs first so this frame's offset is stored and moves the list before the
        // matrices are computed.
        if (m_scrollObj != null)
        {
            m_scrollObj.exec();
            SCROLL_TAKE_OVER = m_scrollObj.getScrollY();
        }

        //  フェード移動.
        fadeMoveExec();

        //  行列計算.
        calcMatrix();
        if (m_stageListObj != null)
        {
            for (int ii = 0; ii < m_stageListObj.Count; ++ii)
            {
                m_stageListObj[ii].exec();
            }
        }
    }

    //  描画.
    public override
    void draw()
    {
        // Two passes so that no panel's sprites cover another panel's text.
        if (m_stageListObj != null)
        {
            for (int ii = 0; ii < m_stageListObj.Count; ++ii)
            {
                m_stageListObj[ii].drawS();
            }
            for (int ii = 0; ii < m_stageListObj.Count; ++ii)
            {
                m_stageListObj[ii].drawFont();
            }
        }
        // The scroll object is drawn last, after all panels.
        if (m_scrollObj != null)
        {
            m_scrollObj.draw();
        }
    }

    //  終了.
    public override
    void exit()
    {
        // Only the scroll registration is released; button keys are released by
        // releaseButtonScroll.
        if (m_scrollObj != null)
        {
            m_scrollObj.registOut();
        }
    }

    //  セットアップ.
    public void setup(StageSelectSingleObj.MODE mode = StageSelectSingleObj.MODE.GAME)
    {
        setTransTopY(-314);

        //  オブジェ生成.
        List<StageDataG> stageList = DatabaseManager.getStageDataG();

        m_stageListObj = new List<StageSelectSingleObj>();

        StageSelectSingleObj obj = null;
        // GAME mode shows every area in database order.
        if (mode == StageSelectSingleObj.MODE.GAME)
        {
            for (int ii = 0; ii < stageList.Count; ++ii)
            {
                obj = new StageSelectSingleObj();
                // Panels step 424 units downward from the list origin.
                obj.setTransXYZ(0.0f, 0.0f - ii * 424, 0.0f);
                obj.setup(stageList[ii], mode);
                obj.setParentObj(this);
                m_stageListObj.Add(obj);
                m_keyList.Add(stageList[ii].m_stage[0].m_stageID.ToString());
                m_keyList.Add(stageList[ii].m_stage[1].m_stageID.ToString());
                m_keyList.Add(stageList[ii].m_stage[2].m_stageID.ToString());
            }
        }
        else
        {
            // The PERIOD category keeps only areas whose ranking window contains the current UTC
            // time, with both ends inclusive (open <= now <= finish). Other ranking categories
            // keep every area.
            List<StageDataG> sortList = new List<StageDataG>();
            for (int ii = 0; ii < stageList.Count; ++ii)
            {
                //  期間内になければ含まれない.
                if (RankingSceneManager.m_category == RankingSceneManager.CATEGORY.PERIOD)
                {
                    long now = UserInfo.getUnixUtcTimeNow();
                    long ope = stageList[ii].m_open_date_ranking;
                    long fin = stageList[ii].m_finish_date_ranking;
                    if (now < ope) continue;
                    if (fin < now) continue;
                }

                sortList.Add(stageList[ii]);
            }

            for (int ii = 0; ii < sortList.Count; ++ii)
            {
                obj = new StageSelectSingleObj();
                obj.setTransXYZ(0.0f, 0.0f - ii * 424, 0.0f);
                obj.setup(sortList[ii], mode);
                obj.setParentObj(this);
                m_stageListObj.Add(obj);
                m_keyList.Add(sortList[ii].m_stage[0].m_stageID.ToString());
                m_keyList.Add(sortList[ii].m_stage[1].m_stageID.ToString());
                m_keyList.Add(sortList[ii].m_stage[2].m_stageID.ToString());
            }
        }

        // Scrolling is needed only when there is more than one panel. The range (count - 1) * 424
        // lets the last panel reach the origin; for example, 4 panels give 1272.
        if (m_stageListObj.Count > 1)
        {
            int SC = 424;

            m_scrollObj = new ScrollBaseObj();
            m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 88, DisplayPos.RIGHT, DisplayPos.BOTTOM);
            m_scrollObj.setVirtical((m_stageListObj.Count - 1) * SC, 0);
            m_scrollObj.regist("ステージセレクト");
            m_scrollObj.createBarV(496);
            m_scrollObj.setBarTrans(532, -40, 0);
            // The list becomes a child of the scroll object, so changing the scroll offset moves
            // every panel.
            setParentObj(m_scrollObj);
            // Restores the previous offset and runs exec once so it takes effect before the first
            // draw.
            m_scrollObj.setScrollY(SCROLL_TAKE_OVER);
            m_scrollObj.exec();
        }
    }

    /// ボタンが押されたか.
    public bool checkButton()
    {
        // Keys are checked in list order and the first pressed key wins; it is stored for the
        // getSelect methods.
        for (int ii = 0; ii < m_keyList.Count; ++ii)
        {
            if (ButtonManager.checkPressKey(m_keyList[ii], true))
            {
                m_pressKey = m_keyList[ii];
                return true;
            }
        }

        return false;
    }

    public StageDataGSingle getSelectStageData()
    {
        List<StageDataG> stageList = DatabaseManager.getStageDataG();

        // Must follow a checkButton call that returned true; with the initial empty key, int.Parse
        // throws a FormatException.
        int stageNo = int.Parse(m_pressKey);
        // Searches the full database list rather than only the displayed panels, looking at the
        // first three stages of each area.
        for (int ii = 0; ii < stageList.Count; ++ii)
        {
            if (stageList[ii].m_stage[0].m_stageID == stageNo)
            {
                return stageList[ii].m_stage[0];
            }
            else if (stageList[ii].m_stage[1].m_stageID == stageNo)
            {
                return stageList[ii].m_stage[1];
            }
            else if (stageList[ii].m_stage[2].m_stageID == stageNo)
            {
                return stageList[ii].m_stage[2];
            }
        }

        // Returned when no area holds the stored stage ID.
        return null;
    }

    public StageDataG getSelectStageAreaData()
    {
        List<StageDataG> stageList = DatabaseManager.getStageDataG();

        // Same search as getSelectStageData, but it returns the area that holds the stage.
        int stageNo = int.Parse(m_pressKey);
        for (int ii = 0; ii < stageList.Count; ++ii)
        {
            if (stageList[ii].m_stage[0].m_stageID == stageNo)
            {
                return stageList[ii];
            }
            else if (stageList[ii].m_stage[1].m_stageID == stageNo)
            {
                return stageList[ii];
            }
            else if (stageList[ii].m_stage[2].m_stageID == stageNo)
            {
                return stageList[ii];
            }
        }

        return null;
    }

    //  スクロールされているボタンの解放.
    public void releaseButtonScroll()
    {
        // Unregisters every panel's button keys, then the scroll registration.
        for (int ii = 0; ii < m_stageListObj.Count; ++ii)
        {
            m_stageListObj[ii].releaseButton();
        }

        if (m_scrollObj != null)
        {
            m_scrollObj.registOut();
        }
    }

    public StageDataG checkPressDaily()
    {
        // Returns the area of the first panel whose announcement reports a daily press, or null
        // when none does.
        for (int ii = 0; ii < m_stageListObj.Count; ++ii)
        {
            if (m_stageListObj[ii].checkPressDaily())
            {
                return m_stageListObj[ii].getStageData();
            }
        }
        return null;
    }

    public StageDataG checkPressPeriod()
    {
        // Same as checkPressDaily, for the period announcement.
        for (int ii = 0; ii < m_stageListObj.Count; ++ii)
        {
            if (m_stageListObj[ii].checkPressPeriod())
            {
                return m_stageListObj[ii].getStageData();
            }
        }
        return null;
    }
}
