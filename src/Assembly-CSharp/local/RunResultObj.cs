/// <summary>
/// Lays out the run result panel: distance, prize money, user rank and, when crystals were gained,
/// a crystal panel, plus up to four runner cards, all built in setup from one RunResultParam and
/// parented to this object. setup parks the panel at x 1136, and exec runs fadeMoveExec each frame
/// before updating the children. start begins the counting effects of the money, rank and crystal
/// panels, and skip completes them at once. checkFinishEffect returns true only when every one of
/// those panels that exists has finished. draw layers all panel graphics first, then runner icons,
/// icon parts and level-up marks, and then all text.
/// </summary>
public class RunResultObj : FadeMoveObj  //ランプレイの結果の管理クラス
{
    // member
    protected RunResultParam m_result;              //表彰に使ったデータ
    protected RunResultDistanceObj m_distanceObj;   //ゴール時の距離表示用のデータ
    protected RunResultMoneyObj m_moneyObj;         //獲得賞金表示用のデータ
    protected RunResultUserRankObj m_userRankObj;   //ゴール時のユーザーランク表示用のデータ
    protected RunResultCrystalObj m_crystalObj;     //獲得クリスタル表示用のデータ

    /// <summary>
    /// Fixed at four slots; slots at or past MapData.m_needRunner stay null and are skipped by
    /// every loop.
    /// </summary>
    protected RunResultRunnerObj[] m_runnerObj;             //リザルトのランナーデータ

    // accesser

    // constructor / destructor
    public RunResultObj()
    {

    }

    // function
    public override void init()
    {

    }

    public override void exec()
    {
        fadeMoveExec();
        calcMatrix();

        if (m_distanceObj != null)
        {
            m_distanceObj.exec();
        }
        if (m_moneyObj != null)
        {
            m_moneyObj.exec();
        }
        if (m_userRankObj != null)
        {
            m_userRankObj.exec();
        }
        if (m_crystalObj != null)
        {
            m_crystalObj.exec();
        }

        // m_runnerObj is created in setup, so exec and draw need setup to have run first.
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].exec();
            }
        }
    }

    public override void draw()
    {
        if (m_distanceObj != null)
        {
            m_distanceObj.drawResult();
        }
        if (m_moneyObj != null)
        {
            m_moneyObj.drawResult();
        }
        if (m_userRankObj != null)
        {
            m_userRankObj.drawResult();
        }
        if (m_crystalObj != null)
        {
            m_crystalObj.drawResult();
        }
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].drawResult();
            }
        }

        // Each runner layer is drawn for all cards before the next layer, so one card's icons
        // never fall under a neighbouring card.
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].drawIcon();
            }
        }
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].drawIconParts();
            }
        }
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].drawLvup();
            }
        }
        if (m_distanceObj != null)
        {
            m_distanceObj.drawFont();
        }
        if (m_moneyObj != null)
        {
            m_moneyObj.drawFont();
        }
        if (m_userRankObj != null)
        {
            m_userRankObj.drawFont();
        }
        if (m_crystalObj != null)
        {
            m_crystalObj.drawFont();
        }
        for (int i = 0; i < 4; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].drawFont();
            }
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
        m_result = param;

        m_distanceObj = new RunResultDistanceObj();
        m_distanceObj.setup(m_result);
        m_distanceObj.setTransTopXYZ(-264.0f, -144.0f, 0.0f);
        m_distanceObj.setParentObj(this);

        m_moneyObj = new RunResultMoneyObj();
        m_moneyObj.setup(m_result);
        m_moneyObj.setTransTopXYZ(264.0f, -144.0f, 0.0f);
        m_moneyObj.setParentObj(this);

        m_userRankObj = new RunResultUserRankObj();
        m_userRankObj.setup(m_result);
        m_userRankObj.setTransTopXYZ(-264.0f, -212.0f, 0.0f);
        m_userRankObj.setParentObj(this);

        // The crystal panel exists only when m_crystalAdd is positive; start, skip and
        // checkFinishEffect ignore it otherwise.
        if (m_result.m_crystalAdd > 0)
        {
            m_crystalObj = new RunResultCrystalObj();
            m_crystalObj.setup(m_result);
            m_crystalObj.setTransTopXYZ(264.0f, -212.0f, 0.0f);
            m_crystalObj.setParentObj(this);
        }

        m_runnerObj = new RunResultRunnerObj[4];
        m_runnerObj[0] = null;
        m_runnerObj[1] = null;
        m_runnerObj[2] = null;
        m_runnerObj[3] = null;
        for (int i = 0; i < MapData.m_needRunner; ++i)
        {
            m_runnerObj[i] = new RunResultRunnerObj();

            // The slot equal to MapData.m_guestRunNum takes the guest data when that data is
            // present; all other slots read their runner from the result param.
            if (MapData.m_guestRunNum == i && MapData.m_guestRunData != null)
            {
                m_runnerObj[i].setupGuest(i, MapData.m_guestRunData);
            }
            else
            {
                m_runnerObj[i].setup(i, m_result);
            }

            // Cards are spaced 256 apart from -384, which places four cards at x -384, -128, 128
            // and 384.
            m_runnerObj[i].setTransTopXYZ(-384.0f + i * 256, -364.0f, 0.0f);
            m_runnerObj[i].setParentObj(this);
        }

        // 右端へ追いやっとく
        m_trans.x = 1136.0f;
    }

    public void updataRunner()
    {
        // Calls updata on each card with its slot index again; only slots below
        // MapData.m_needRunner are visited.
        for (int i = 0; i < MapData.m_needRunner; ++i)
        {
            if (m_runnerObj[i] != null)
            {
                m_runnerObj[i].updata(i);
            }
        }
    }

    /// <summary>
    /// 数字演出開始
    /// </summary>
    public void start()
    {
        if (m_moneyObj != null)
        {
            m_moneyObj.start();
        }
        if (m_userRankObj != null)
        {
            m_userRankObj.start();
        }
        if (m_crystalObj != null)
        {
            m_crystalObj.start();
        }
    }
    /// <summary>
    /// 数値表示をスキップさせ、数値の表示をすぐに完了させます。
    /// </summary>
    public void skip()
    {
        if (m_moneyObj != null)
        {
            m_moneyObj.skip();
        }
        if (m_userRankObj != null)
        {
            m_userRankObj.skip();
        }
        if (m_crystalObj != null)
        {
            m_crystalObj.skip();
        }
    }
    /// <summary>
    /// 数字演出が終わっているか確認します
    /// </summary>
    public bool checkFinishEffect()
    {
        // The distance panel is not checked, since start does not run an effect on it.
        if (m_moneyObj != null && !m_moneyObj.checkFinish())
        {
            return false;
        }

        if (m_userRankObj != null && !m_userRankObj.checkFinish())
        {
            return false;
        }
        if (m_crystalObj != null && !m_crystalObj.checkFinish())
        {
            return false;
        }
        return true;
    }
}
