/*
 * Builds and draws the ranking list on the run result screen, with one row for each ghost entry
 * returned by RunGhostManager.getResultGhostList. RunResultRankingObj.setup creates a
 * RunResultRankingSingleObj for each entry, stacks the rows vertically and, when there are more
 * than three rows, places the whole list under a ScrollBaseObj. Each row owns its animation parts,
 * character icons and text. The list runs each row and draws all rows in three passes (row
 * graphics, icons, text), so the layers of different rows never interleave. Tapping an add-friend
 * button is detected through its registered key, which stores the row index that getGhostUserData
 * and updataSelectData read later, so checkTouchFriendSend must return true before either is
 * called.
 */
using System.Collections.Generic;

public class RunResultRankingSingleObj : BaseObj  //ランキング表示の管理クラス
{
    // member
    protected int m_num;
    /// <summary>
    /// Entry shown by this row; setup and updata read its retire, player, friend, rank, frame and
    /// name fields.
    /// </summary>
    protected GhostUserData m_guData;

    /// <summary>
    /// Base animation of the row; most other parts are parented to it so they move with the row.
    /// </summary>
    protected SS5AnimeObj m_baseObj;
    protected SS5AnimeObj m_nameBaseObj;
    protected SS5AnimeObj m_rankingObj;
    protected SS5AnimeObj m_friendObj;
    protected SS5AnimeObj m_rankObj;
    protected SS5AnimeObj m_timeObj;
    protected SS5AnimeObj m_youObj;
    protected SS5AnimeObj m_newRecordObj;
    /// <summary>
    /// setup creates this only for non-player rows whose friend state is not 1, and updata always
    /// rebuilds it; it is registered for touch only when the friend state is 0.
    /// </summary>
    protected MenuButtonObj m_friendButtonObj;
    protected IconSingleObj m_porterIconObj;
    protected IconSingleObj m_riderIconObj;
   
    protected FontObj m_nameFontObj;
    protected FontObj m_rankFontObj;
    protected FontObj m_timeFontObj;

    // constructor / destructor
    public RunResultRankingSingleObj()
    {
    }

    // function
    public override void init()
    {
    }

    public override void exec()
    {
        // The row matrix is refreshed before the children run, so parts parented to this row use
        // this frame's position.
        calcMatrix();

        if (m_baseObj != null)
        {
            m_baseObj.exec();
        }
        if (m_nameBaseObj != null)
        {
            m_nameBaseObj.exec();
        }
        if (m_rankingObj != null)
        {
            m_rankingObj.exec();
        }
        if (m_friendObj != null)
        {
            m_friendObj.exec();
        }
        if (m_rankObj != null)
        {
            m_rankObj.exec();
        }
        if (m_timeObj != null)
        {
            m_timeObj.exec();
        }
        if (m_friendButtonObj != null)
        {
            m_friendButtonObj.exec();
        }
        if (m_youObj != null)
        {
            m_youObj.exec();
        }
        if (m_newRecordObj != null)
        {
            m_newRecordObj.exec();
        }
        if (m_porterIconObj != null)
        {
            m_porterIconObj.exec();
        }
        if (m_riderIconObj != null)
        {
            m_riderIconObj.exec();
        }

        if (m_nameFontObj != null)
        {
            m_nameFontObj.exec();
        }
        if (m_rankFontObj != null)
        {
            m_rankFontObj.exec();
        }
        if (m_timeFontObj != null)
        {
            m_timeFontObj.exec();
        }
    }

    //全部同じZ順になってしまっているのでdrawResult,drawIconに分ける
    public override void draw()
    {
        // Draws every part of this row in one go, whereas the list calls drawResult, drawIcon and
        // drawFont as separate passes over all rows.
        if (m_baseObj != null)
        {
            m_baseObj.draw();
        }
        if (m_nameBaseObj != null)
        {
            m_nameBaseObj.draw();
        }
        if (m_rankingObj != null)
        {
            m_rankingObj.draw();
        }
        if (m_friendObj != null)
        {
            m_friendObj.draw();
        }
        if (m_rankObj != null)
        {
            m_rankObj.draw();
        }
        if (m_timeObj != null)
        {
            m_timeObj.draw();
        }
        if (m_friendButtonObj != null)
        {
            m_friendButtonObj.draw();
        }
        if (m_youObj != null)
        {
            m_youObj.draw();
        }
        if (m_newRecordObj != null)
        {
            m_newRecordObj.draw();
        }
        if (m_porterIconObj != null)
        {
            // Icons are drawn through drawIcon rather than draw.
            m_porterIconObj.drawIcon();
        }
        if (m_riderIconObj != null)
        {
            m_riderIconObj.drawIcon();
        }

        if (m_nameFontObj != null)
        {
            m_nameFontObj.draw();
        }
        if (m_rankFontObj != null)
        {
            m_rankFontObj.draw();
        }
        if (m_timeFontObj != null)
        {
            m_timeFontObj.draw();
        }
    }

    public override void exit()
    {
    }

    /// <summary>
    /// First of the three layered passes; it draws only the row graphics and leaves icons and text
    /// to drawIcon and drawFont.
    /// </summary>
    public void drawResult()
    {
        if (m_baseObj != null)
        {
            m_baseObj.draw();
        }
        if (m_nameBaseObj != null)
        {
            m_nameBaseObj.draw();
        }
        if (m_rankingObj != null)
        {
            m_rankingObj.draw();
        }
        if (m_friendObj != null)
        {
            m_friendObj.draw();
        }
        if (m_rankObj != null)
        {
            m_rankObj.draw();
        }
        if (m_timeObj != null)
        {
            m_timeObj.draw();
        }
        if (m_friendButtonObj != null)
        {
            m_friendButtonObj.draw();
        }
        if (m_youObj != null)
        {
            m_youObj.draw();
        }
        if (m_newRecordObj != null)
        {
            m_newRecordObj.draw();
        }
    }

    public void drawIcon()
    {
        if (m_porterIconObj != null)
        {
            m_porterIconObj.drawIcon();
        }
        if (m_riderIconObj != null)
        {
            m_riderIconObj.drawIcon();
        }

    }

    public void drawFont()
    {
        if (m_nameFontObj != null)
        {
            m_nameFontObj.draw();
        }
        if (m_rankFontObj != null)
        {
            m_rankFontObj.draw();
        }
        if (m_timeFontObj != null)
        {
            m_timeFontObj.draw();
        }
    }

    /// <summary>
    /// Builds every part of the row from the entry; exec and the draw passes skip null parts, so
    /// nothing of the row appears until this has run.
    /// </summary>
    public void setup(int num, GhostUserData data)
    {
        m_num = num;
        m_guData = data;

        // Rows 0, 1 and 2 get their own cell; every other index, including 3 and above, shares
        // cell 3.
        int cellNum = 0;
        if (num == 0)
        {
            cellNum = 0;
        }
        else if (num == 1)
        {
            cellNum = 1;
        }
        else if (num == 2)
        {
            cellNum = 2;
        }
        else
        {
            cellNum = 3;
        }

        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/result.bytes");
        m_baseObj.changeSeq2(2, cellNum, false);
        m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
        m_baseObj.setUVSqueezeFlag(true, 1.0f);
        // The base hangs from the row, so the row position set by the list moves all the other
        // parts.
        m_baseObj.setParentObj(this);

        //名前の背景
        m_nameBaseObj = new SS5AnimeObj();
        m_nameBaseObj.load("Graphics/UI/anim/result.bytes");
        m_nameBaseObj.changeSeq2(6, cellNum, false);
        m_nameBaseObj.setTransXYZ(118.0f, 42.0f, 0.0f);
        m_nameBaseObj.setParentObj(m_baseObj);

        //1〜4位
        m_rankingObj = new SS5AnimeObj();
        m_rankingObj.load("Graphics/UI/anim/result.bytes");
        m_rankingObj.setTransXYZ(-350.0f, 0.0f, 0.0f);
        m_rankingObj.setUVSqueezeFlag(true, 1.0f);
        m_rankingObj.setParentObj(m_baseObj);

        // A retired entry shows sequence 31 cell 0 in place of its place; otherwise sequence 30
        // uses the row index directly as the cell.
        if (m_guData.m_retireFlag == 1)
        {
            m_rankingObj.changeSeq2(31, 0, false);
        }
        else
        {
            m_rankingObj.changeSeq2(30, num, false);
        }

        // Flag 0 marks another user's entry, which gets a friend status and possibly a button; any
        // other value marks the local player's row, which gets the you marker and possibly a
        // new-record badge.
        if (m_guData.m_playerFlag == 0)
        {
            //フレンド状態
            m_friendObj = new SS5AnimeObj();
            m_friendObj.load("Graphics/UI/anim/result.bytes");
            m_friendObj.setTransXYZ(12.0f, 0.0f, 0.0f);
            if (m_guData.m_friend == 1)
            {
                m_friendObj.changeSeq2(32, 1, false);
            }
            else
            {
                m_friendObj.changeSeq2(32, 0, false);
            }
            m_friendObj.setParentObj(m_baseObj);

            //addfriendボタン
            if (m_guData.m_friend == 1)
            {
                //友達なら並べない
            }
            else if (m_guData.m_friend == 0)
            {
                m_friendButtonObj = new MenuButtonObj();
                m_friendButtonObj.load("Graphics/UI/anim/result.bytes");
                m_friendButtonObj.setTransXYZ(340.0f, 0.0f, 0.0f);
                m_friendButtonObj.setSize(192.0f, 80.0f);
                m_friendButtonObj.setTouchAreaRestrictTopBottomBar();
                m_friendButtonObj.setParentObj(m_baseObj);
                m_friendButtonObj.changeSeq2(21, 1);
                // The key is e.g. "2,FRIEND_SEND" for row 2; checkTouchFriendSend rebuilds the
                // same string to find which row was pressed.
                m_friendButtonObj.regist(num + ",FRIEND_SEND");
            }
            else
            {
                // A friend value other than 0 or 1 gets a button shown in cell 0 that is never
                // registered, so it can never be reported as pressed.
                m_friendButtonObj = new MenuButtonObj();
                m_friendButtonObj.load("Graphics/UI/anim/result.bytes");
                m_friendButtonObj.setTransXYZ(340.0f, 0.0f, 0.0f);
                m_friendButtonObj.setSize(192.0f, 80.0f);
                m_friendButtonObj.setTouchAreaRestrictTopBottomBar();
                m_friendButtonObj.setParentObj(m_baseObj);
                m_friendButtonObj.changeSeq2(21, 0);
                m_friendButtonObj.setTouchScaleMode(MenuButtonObj.TOUCH_SCALE_MODE.new_leg);
            }
        }
        else
        {
            m_youObj = new SS5AnimeObj();
            m_youObj.load("Graphics/UI/anim/result.bytes");
            m_youObj.setTransXYZ(338.0f, 40.0f, 0.0f);
            m_youObj.changeSeq(27, false);
            m_youObj.setParentObj(m_baseObj);

            if (m_guData.m_retireFlag != 1)
            {
                // The badge appears only when the entry's frame count is strictly below the stored
                // record time; an equal time shows no badge.
                if (MapData.m_dataG.m_recordTime > m_guData.m_frame)
                {
                    m_newRecordObj = new SS5AnimeObj();
                    m_newRecordObj.load("Graphics/UI/anim/result.bytes");
                    m_newRecordObj.setTransXYZ(324.0f, -24.0f, 0.0f);
                    m_newRecordObj.changeSeq2(24, 1, false);
                    m_newRecordObj.setParentObj(m_baseObj);
                }
            }
        }

        //Rank
        m_rankObj = new SS5AnimeObj();
        m_rankObj.load("Graphics/UI/anim/result.bytes");
        m_rankObj.setTransXYZ(72.0f, 0.0f, 0.0f);
        m_rankObj.changeSeq2(37, 18, false);
        m_rankObj.setParentObj(m_baseObj);


        //Time
        m_timeObj = new SS5AnimeObj();
        m_timeObj.load("Graphics/UI/anim/result.bytes");
        m_timeObj.setTransXYZ(72.0f, -36.0f, 0.0f);
        m_timeObj.changeSeq2(37, 8, false);
        m_timeObj.setParentObj(m_baseObj);

        m_porterIconObj = new IconSingleObj();
        m_porterIconObj.setTransXYZ(-180.0f, 0.0f, 0.0f);
        // Both icons take their id from the porter and rider data nested in the entry.
        m_porterIconObj.setupSimpleP(m_guData.m_gdata.m_pdata.m_id);
        m_porterIconObj.setParentObj(m_baseObj);

        m_riderIconObj = new IconSingleObj();
        m_riderIconObj.setTransXYZ(-64.0f, 0.0f, 0.0f);
        m_riderIconObj.setupSimpleR(m_guData.m_gdata.m_rdata.m_id);
        m_riderIconObj.setParentObj(m_baseObj);


        //ユーザー名

        m_nameFontObj = new FontObj();
        m_nameFontObj.setTransXYZ(-98.0f, 0.0f, 0.0f);
        m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
        // The name text hangs from the name backing rather than the base, so it follows that
        // plate.
        m_nameFontObj.setParentObj(m_nameBaseObj);
        m_nameFontObj.setSize(20);
        m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_nameFontObj.text(m_guData.m_name);

        m_rankFontObj = new FontObj();
        m_rankFontObj.setTransXYZ(132.0f, 0.0f, 0.0f);
        m_rankFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_rankFontObj.setParentObj(m_baseObj);
        m_rankFontObj.setSize(20);
        m_rankFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
        m_rankFontObj.text("" + (m_guData.m_rank));


        // The frame value is split as minutes = value / 10000, seconds = remainder / 100 and
        // hundredths = value % 100; e.g. 12345 gives 1, 23 and 45, shown as "01:23.45".
        int timeMin = m_guData.m_frame / (100 * 100);
        int timeSec = (m_guData.m_frame - timeMin * (100 * 100)) / 100;
        int timeMSec = m_guData.m_frame % 100;
        m_timeFontObj = new FontObj();
        m_timeFontObj.setTransXYZ(132.0f, -34.0f, 0.0f);
        m_timeFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_timeFontObj.setParentObj(m_baseObj);
        m_timeFontObj.setSize(20);
        m_timeFontObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
        if (m_guData.m_retireFlag == 1)
        {
            // Retired entries show dashes, and the split computed above goes unused.
            m_timeFontObj.text("--:--.--");
        }
        else
        {
            m_timeFontObj.text(string.Format("{0:00}:{1:00}.{2:00}", timeMin, timeSec, timeMSec));
        }
    }

    /// <summary>
    /// Rebuilds the friend button from m_guData as it is now, so the entry must already hold the
    /// new friend state when this is called.
    /// </summary>
    public void updata()
    {
        // 削除　抹消
        if (m_friendButtonObj != null)
        {
            // The old button is unregistered first, so its key no longer answers while the new
            // button is registered under the same key.
            m_friendButtonObj.registOut();
            m_friendButtonObj = null;
        }

        //ボタン押した後にランキングを更新したことでボタンの状態を更新
        m_friendButtonObj = new MenuButtonObj();
        m_friendButtonObj.load("Graphics/UI/anim/result.bytes");
        m_friendButtonObj.setTransXYZ(340.0f, 0.0f, 0.0f);
        m_friendButtonObj.setSize(192.0f, 80.0f);
        m_friendButtonObj.setTouchAreaRestrictTopBottomBar();
        m_friendButtonObj.setParentObj(m_baseObj);

        // Unlike setup, a friend state of 1 still gets a button here (the unregistered cell 0
        // one), and the player flag is not checked.
        if (m_guData.m_friend == 0)
        {
            m_friendButtonObj.changeSeq2(21, 1);
            m_friendButtonObj.regist(m_num + ",FRIEND_SEND");
        }
        else
        {
            m_friendButtonObj.changeSeq2(21, 0);
            m_friendButtonObj.setTouchScaleMode(MenuButtonObj.TOUCH_SCALE_MODE.new_leg);
        }
    }

}

//-------------------------------------------------------------
//-------------------------------------------------------------
//-------------------------------------------------------------
public class RunResultRankingObj : FadeMoveObj  //ランキング表示の管理クラス
{
    // member
    protected int m_selectIndex;
    /// <summary>
    /// Entries in row order; index i matches m_rankingList[i] and the button key "i,FRIEND_SEND".
    /// </summary>
    protected List<GhostUserData> m_gudList;
    protected List<RunResultRankingSingleObj> m_rankingList;
    /// <summary>
    /// Created only when there are more than three rows; exec and draw skip it otherwise.
    /// </summary>
    protected ScrollBaseObj m_scrollObj;

    // constructor / destructor
    public RunResultRankingObj()
    {
    }

    // function
    public override void init()
    {
    }

    public override void exec()
    {
        // The scroll object runs before this object's fade move and matrix update, because the
        // list is parented to it whenever it exists.
        if (m_scrollObj != null)
        {
            m_scrollObj.exec();
        }
        fadeMoveExec();
        calcMatrix();

        // m_rankingList is created in setup, so exec and draw need setup to have run first.
        for (int i = 0; i < m_rankingList.Count; ++i)
        {
            m_rankingList[i].exec();
        }
    }

    public override void draw()
    {
        // Three separate loops keep every row's graphics under every row's icons, and those under
        // all the text; the scroll object is drawn last, on top.
        for (int i = 0; i < m_rankingList.Count; ++i)
        {
            m_rankingList[i].drawResult();
        }
        
        for (int i = 0; i < m_rankingList.Count; ++i)
        {
            m_rankingList[i].drawIcon();
        }
        for (int i = 0; i < m_rankingList.Count; ++i)
        {
            m_rankingList[i].drawFont();
        }

        if (m_scrollObj != null)
        {
            m_scrollObj.draw();
        }
    }

    public override void exit()
    {
    }

    public void setup()
    {
        m_gudList = RunGhostManager.getResultGhostList();
        m_rankingList = new List<RunResultRankingSingleObj>();
        RunResultRankingSingleObj tmpObj = null;
        for (int i = 0; i < m_gudList.Count; ++i)
        {
            tmpObj = new RunResultRankingSingleObj();
            tmpObj.setup(i, m_gudList[i]);
            // Rows start at y -172 and step down by 144; row 2, for example, sits at -460.
            tmpObj.setTransTopXYZ(0.0f, -172.0f - i * (144), 0.0f);
            tmpObj.setParentObj(this);
            m_rankingList.Add(tmpObj);
        }

        if (m_rankingList.Count > 3)
        {
            m_scrollObj = new ScrollBaseObj();
            m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 96.0f, DisplayPos.RIGHT, DisplayPos.BOTTOM + 96.0f);
            // The scroll range covers the rows past the first three at 136 each, plus 24; five
            // rows give (5-3)*136+24 = 296.
            m_scrollObj.setVirtical((m_rankingList.Count - 3) * 136 + 24.0f, 0);
            m_scrollObj.regist("順位");
            m_scrollObj.createBarV(400.0f);
            m_scrollObj.setBarTrans(532.0f, 0.0f, 0.0f);

            //スクロールバーより前面に配置
            setParentObj(m_scrollObj);
        }
    }

    /// <summary>
    /// Returns true for the lowest-indexed row whose FRIEND_SEND key is pressed and stores that
    /// index; otherwise returns false and leaves the stored index unchanged.
    /// </summary>
    public bool checkTouchFriendSend()
    {
        for (int i = 0; i < m_rankingList.Count; ++i)
        {
            if (ButtonManager.checkPressKey((i + ",FRIEND_SEND"), true))
            {
                m_selectIndex = i;
                return true;
            }
        }
        return false;
    }

    public GhostUserData getGhostUserData()
    {
        // Uses the index from the last successful checkTouchFriendSend; before any such call the
        // field holds its default 0.
        return m_gudList[m_selectIndex];
    }

    public void updataSelectData()
    {
        // Same index rule; only the selected row's button is rebuilt.
        m_rankingList[m_selectIndex].updata();
    }

}
