/// <summary>
/// Shows the rank-up popup: a dimming filter, an intro animation, then old-to-new rows for rank,
/// stamina cap and friend cap, plus a notice line when the new rank changes the count returned by
/// DatabaseManager.getUserAbilityDataRankCount. setup reads the old values from UserInfo and the
/// new ones from the RunResultParam, then plays a sound. Until the intro animation ends, draw shows
/// only the filter and that animation, and checkTouch ignores taps. After it ends, the prompt, rows
/// and text appear and a tap makes checkTouch return true.
/// </summary>
public class RunResultRankUpObj : BaseObj  //ランクアップ表示したときの管理クラス
{
    // member
    protected TexObj m_filterObj;                       //表示時のテクスチャ
    protected SS5AnimeObj m_animeObj;                   //ランクアップ時用のテクスチャ
    protected SS5AnimeObj m_touchObj;                   //ランクアップ時用のテクスチャ
    protected SS5AnimeObj m_rankObj;                    //ランク用のテクスチャ
    protected SS5AnimeObj m_costObj;                    //スタミナ用のテクスチャ
    protected SS5AnimeObj m_friendObj;                  //フレンド用のテクスチャ
    protected FontObj[] m_rankFontObj;                  //表示ランク用のフォント
    protected FontObj[] m_costFontObj;                  //コスト用のフォント
    protected FontObj[] m_friendFontObj;                //フレンド用のフォント

    /// <summary>
    /// Created only when the ability count differs between the old and new rank; it stays null
    /// otherwise.
    /// </summary>
    protected FontObj m_uaFontObj;

    // accesser

    // constructor / destructor
    public RunResultRankUpObj()
    {

    }

    // function
    public override void init()
    {

    }

    public override void exec()
    {
        calcMatrix();

        if (m_filterObj != null)
        {
            m_filterObj.exec();
        }
        if (m_animeObj != null)
        {
            m_animeObj.exec();
        }
        if (m_touchObj != null)
        {
            m_touchObj.exec();
        }
        if (m_rankObj != null)
        {
            m_rankObj.exec();
        }
        if (m_costObj != null)
        {
            m_costObj.exec();
        }
        if (m_friendObj != null)
        {
            m_friendObj.exec();
        }
        // The font arrays are made in setup, so exec and draw need setup to have run first.
        for (int i = 0; i < 3; ++i)
        {
            if (m_rankFontObj[i] != null)
            {
                m_rankFontObj[i].exec();
            }
            if (m_costFontObj[i] != null)
            {
                m_costFontObj[i].exec();
            }
            if (m_friendFontObj[i] != null)
            {
                m_friendFontObj[i].exec();
            }

        }
        if (m_uaFontObj != null)
        {
            m_uaFontObj.exec();
        }

    }

    public override void draw()
    {
        if (m_filterObj != null)
        {
            m_filterObj.draw();
        }
        if (m_animeObj != null)
        {
            m_animeObj.draw();
            // This early return keeps the prompt, rows and text hidden while the intro animation
            // plays.
            if (!m_animeObj.checkAnimEnd())
            {
                return;
            }
        }
        if (m_touchObj != null)
        {
            m_touchObj.draw();
        }
        if (m_rankObj != null)
        {
            m_rankObj.draw();
        }
        if (m_costObj != null)
        {
            m_costObj.draw();
        }
        if (m_friendObj != null)
        {
            m_friendObj.draw();
        }
        for (int i = 0; i < 3; ++i)
        {
            if (m_rankFontObj[i] != null)
            {
                m_rankFontObj[i].draw();
            }
            if (m_costFontObj[i] != null)
            {
                m_costFontObj[i].draw();
            }
            if (m_friendFontObj[i] != null)
            {
                m_friendFontObj[i].draw();
            }

        }
        if (m_uaFontObj != null)
        {
            m_uaFontObj.draw();
        }
    }

    public override void exit()
    {
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void setup(RunResultParam param)
    {
        int nowRank = UserInfo.RANK;
        // The new rank comes from the param and the current rank from UserInfo.
        int maxRank = param.m_rank;
        int nowCost = UserInfo.STAMINA_MAX;
        int maxCost = UserInfo.STAMINA_MAX;
        // A zero m_staminaMax means no change, so both sides show the current cap; m_friendMax
        // follows the same rule below.
        if (param.m_staminaMax != 0)
        {
            maxCost = param.m_staminaMax;
        }
        int nowFriend = UserInfo.FRIEND_MAX;
        int maxFriend = UserInfo.FRIEND_MAX;
        if (param.m_friendMax != 0)
        {
            maxFriend = param.m_friendMax;
        }

        // A 1x1 white texture scaled to 1136x900 and tinted black at 0.4 alpha darkens the screen
        // behind the popup.
        m_filterObj = new TexObj();
        m_filterObj.load("Graphics/Image/white01.png");
        m_filterObj.setSize(1, 1);
        m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
        m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
        m_filterObj.setCentering(true);

        m_animeObj = new SS5AnimeObj();
        m_animeObj.load("Graphics/UI/anim/result.bytes");
        m_animeObj.changeSeq(39, false);
        m_animeObj.setTransXYZ(0.0f, 0.0f, 0.0f);
        m_animeObj.setParentObj(this);
        // Both the intro and the prompt animation play with tick 2.
        m_animeObj.setTick(2.0f);

        m_touchObj = new SS5AnimeObj();
        m_touchObj.load("Graphics/UI/anim/result.bytes");
        m_touchObj.changeSeq(25, false);
        m_touchObj.setTransXYZ(0.0f, -280.0f, 0.0f);
        m_touchObj.setUVSqueezeFlag(true, 1.0f);
        m_touchObj.setParentObj(this);
        m_touchObj.setTick(2.0f);

        m_rankObj = new SS5AnimeObj();
        m_rankObj.load("Graphics/UI/anim/result.bytes");
        m_rankObj.changeSeq2(37, 19, false);
        m_rankObj.setTransXYZ(-80.0f, -14.0f, 0.0f);
        m_rankObj.setParentObj(this);

        m_costObj = new SS5AnimeObj();
        m_costObj.load("Graphics/UI/anim/result.bytes");
        m_costObj.changeSeq2(37, 4, false);
        m_costObj.setTransXYZ(-80.0f, -46.0f, 0.0f);
        m_costObj.setParentObj(this);

        m_friendObj = new SS5AnimeObj();
        m_friendObj.load("Graphics/UI/anim/result.bytes");
        m_friendObj.changeSeq2(37, 12, false);
        m_friendObj.setTransXYZ(-80.0f, -78.0f, 0.0f);
        m_friendObj.setParentObj(this);
        
        // Each row is three centred texts at x 16, 54 and 90 (old value, arrow, new value); the
        // rows sit at y -14, -46 and -78, beside their label animations at x -80.
        m_rankFontObj = new FontObj[3];

        m_rankFontObj[0] = new FontObj();
        m_rankFontObj[0].setTransXYZ(16.0f, -14.0f, 0.0f);
        m_rankFontObj[0].setPlacement(FontObj.PLACE.CENTER);
        m_rankFontObj[0].setParentObj(this);
        m_rankFontObj[0].setSize(20);
        m_rankFontObj[0].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_rankFontObj[0].text("" + nowRank);

        m_rankFontObj[1] = new FontObj();
        m_rankFontObj[1].setTransXYZ(54.0f, -14.0f, 0.0f);
        m_rankFontObj[1].setPlacement(FontObj.PLACE.CENTER);
        m_rankFontObj[1].setParentObj(this);
        m_rankFontObj[1].setSize(20);
        m_rankFontObj[1].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_rankFontObj[1].text("→");

        m_rankFontObj[2] = new FontObj();
        m_rankFontObj[2].setTransXYZ(90.0f, -14.0f, 0.0f);
        m_rankFontObj[2].setPlacement(FontObj.PLACE.CENTER);
        m_rankFontObj[2].setParentObj(this);
        m_rankFontObj[2].setSize(20);
        m_rankFontObj[2].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_rankFontObj[2].text("" + maxRank);

        m_costFontObj = new FontObj[3];

        m_costFontObj[0] = new FontObj();
        m_costFontObj[0].setTransXYZ(16.0f, -46.0f, 0.0f);
        m_costFontObj[0].setPlacement(FontObj.PLACE.CENTER);
        m_costFontObj[0].setParentObj(this);
        m_costFontObj[0].setSize(20);
        m_costFontObj[0].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_costFontObj[0].text("" + (nowCost));

        m_costFontObj[1] = new FontObj();
        m_costFontObj[1].setTransXYZ(54.0f, -46.0f, 0.0f);
        m_costFontObj[1].setPlacement(FontObj.PLACE.CENTER);
        m_costFontObj[1].setParentObj(this);
        m_costFontObj[1].setSize(20);
        m_costFontObj[1].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_costFontObj[1].text("→");

        m_costFontObj[2] = new FontObj();
        m_costFontObj[2].setTransXYZ(90.0f, -46.0f, 0.0f);
        m_costFontObj[2].setPlacement(FontObj.PLACE.CENTER);
        m_costFontObj[2].setParentObj(this);
        m_costFontObj[2].setSize(20);
        m_costFontObj[2].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_costFontObj[2].text("" + maxCost);

        m_friendFontObj = new FontObj[3];

        m_friendFontObj[0] = new FontObj();
        m_friendFontObj[0].setTransXYZ(16.0f, -78.0f, 0.0f);
        m_friendFontObj[0].setPlacement(FontObj.PLACE.CENTER);
        m_friendFontObj[0].setParentObj(this);
        m_friendFontObj[0].setSize(20);
        m_friendFontObj[0].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        // UserInfo.FRIEND_ADD is added to both sides; e.g. caps 30 and 35 with an add of 5 show 35
        // → 40.
        m_friendFontObj[0].text("" + (nowFriend + UserInfo.FRIEND_ADD));

        m_friendFontObj[1] = new FontObj();
        m_friendFontObj[1].setTransXYZ(54.0f, -78.0f, 0.0f);
        m_friendFontObj[1].setPlacement(FontObj.PLACE.CENTER);
        m_friendFontObj[1].setParentObj(this);
        m_friendFontObj[1].setSize(20);
        m_friendFontObj[1].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_friendFontObj[1].text("→");

        m_friendFontObj[2] = new FontObj();
        m_friendFontObj[2].setTransXYZ(90.0f, -78.0f, 0.0f);
        m_friendFontObj[2].setPlacement(FontObj.PLACE.CENTER);
        m_friendFontObj[2].setParentObj(this);
        m_friendFontObj[2].setSize(20);
        m_friendFontObj[2].setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_friendFontObj[2].text("" + (maxFriend + UserInfo.FRIEND_ADD));
        
        // The counts for the old and new rank are compared, and only a difference adds the notice
        // text.
        int nowUaRank = DatabaseManager.getUserAbilityDataRankCount(nowRank);
        int afterUaRank = DatabaseManager.getUserAbilityDataRankCount(maxRank);
        if (nowUaRank != afterUaRank)
        {
            m_uaFontObj = new FontObj();
            m_uaFontObj.setTransXYZ(0.0f, -110.0f, 0.0f);
            m_uaFontObj.setPlacement(FontObj.PLACE.CENTER);
            m_uaFontObj.setParentObj(this);
            m_uaFontObj.setSize(20);
            m_uaFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
            m_uaFontObj.text("新しいユーザーアビリティを獲得しました。");            
        }

        StSound.playSe(11);
    }

    public bool checkTouch()
    {
        // m_animeObj is created in setup, so this needs setup first; taps before the intro ends
        // are ignored.
        if (!m_animeObj.checkAnimEnd())
        {
            return false;
        }

        // Plays sound 3 and returns true on the frame the trigger fires.
        if (StTouch.getTrigger(-1))
        {
            StSound.playSe(3);
            return true;
        }

        return false;
    }
}
