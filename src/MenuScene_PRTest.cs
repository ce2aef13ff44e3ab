/*
 * Builds a porter-and-rider preview over a switchable background and drives it from on-screen
 * debug buttons. init creates the background, two button columns and the first pair; exec runs the
 * phase handler and then the task manager. phaseSelect acts on at most one button or tap per
 * frame: it steps through porter and rider IDs that have a run animation, changes animation
 * sequences, swaps backgrounds, cycles a gimmick animation, toggles the hit-box editor, or opens
 * the detail screen. The ID fields are shared between the search methods and createPR, and exit
 * writes them back to MapData so the next visit starts from them.
 */
using System;

public class PRTestScene : GameSceneBase
{
    /// <summary>
    /// START switches straight to SELECT. DETAIL is entered after a detail screen is opened and
    /// goes back to SELECT the next time it runs.
    /// </summary>
    private enum PHASE
    {
        START = 0,			// スタート
        SELECT,				// 選択中
        DETAIL,
        MAX
    };

    /// <summary>
    /// Only two layers exist: the backgrounds in BG and everything else in OBJ.
    /// </summary>
    private enum DRAW_ORDER
    {
        BG = 0,
        OBJ,
        MAX
    };

    private enum EXEC_ORDER
    {
        BG = 0,
        OBJ,
        MAX
    };

    private TaskManager     m_taskMan;			// タスクマネージャ
    private PHASE           m_phase;			// フェイズ
    private int             m_phaseStart;		// スタートフェイズ
    private int             m_phaseSelect;		// 選択中フェイズ
    private int             m_phaseDetail;

    /// <summary>
    /// Counts the frames a step key has been held. createPR resets it to 0, and the repeat logic in
    /// phaseSelect then sets it to 55.
    /// </summary>
    private int             m_holdTime;         //ボタン長押し時間
    /// <summary>
    /// Both IDs start from the MapData statics and are normalised by getNowPorter and getNowRider
    /// before first use.
    /// </summary>
    private int             m_porterID = MapData.m_debugPID;
    private int             m_riderID = MapData.m_debugRID;
    /// <summary>
    /// Starts at 1001 to match the background paths loaded in init. getNextBGID advances it from
    /// there.
    /// </summary>
    private int             m_bgID = 1001;

    private int             m_porterID_old;
    private int             m_riderID_old;

    /// <summary>
    /// 0 or 1, flipped by hitBox. createPR calls setHitBox again on each new MenuPRObj while it is
    /// nonzero.
    /// </summary>
    private int             m_hitBoxFlag;

    /// <summary>
    /// Gimmick sequence index, cycled through 0 to 25 by createGimmick.
    /// </summary>
    private int             m_gimID;

    /// <summary>
    /// Hit-box sizes last written to the labels. phaseSelect compares them each frame and rewrites
    /// the text only when one of them changes.
    /// </summary>
    private int             m_keepPW;
    private int             m_keepPH;
    private int             m_keepRW;
    private int             m_keepRH;

    private TexObj          m_bgf;  //前景
    private TexObj          m_bgn;  //中景
    private TexObj          m_chip; //街

    /// <summary>
    /// Stays null until the "ギミック" button is first pressed; createGimmick uses null to decide
    /// between loading the animation and stepping it.
    /// </summary>
    private SS5AnimeObj     m_gimmickObj;

    private MenuPRObj       m_prObj;

    private TexObj          m_porterTexObj;
    private TexObj          m_riderTexObj;

    private FontObj         m_fontPObj;
    private FontObj         m_fontRObj;

    private DebugButtonObj  m_randamPRButtonObj;     //PR使用キャラランダム切り替えボタン
   
    /// <summary>
    /// Exist only while the hit-box editor is on; hitBox allocates them and sets them back to null.
    /// </summary>
    private DebugButtonObj[]    m_hitBoxPButtonObj;
    private DebugButtonObj[]    m_hitBoxRButtonObj;

    private FontObj m_hitBoxFontPObj;
    private FontObj m_hitBoxFontRObj;
   
    //**********************************************************
    //
    // PRテストシーンステイシス
    //
    //*********************************************************/
    public PRTestScene()
    {
    }

    //**********************************************************
    // PRテスト初期化処理です
    //*********************************************************/
    public override void init()
    {
       
        SceneManager.setFade(0.0f, 0.0f, 0.0f, 0.0f);
        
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
        m_bgf = new TexObj();
        m_bgf.load(PATH_TEX.BG_F(1001));
        m_bgf.setTransXYZ(0.0f, -80.0f, 50.0f);
        m_bgf.setCentering(true);
        m_taskMan.addTail(m_bgf, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);

        m_bgn = new TexObj();
        m_bgn.load(PATH_TEX.BG_N(1001));
        m_bgn.setTransXYZ(0.0f, -80.0f, 50.0f);
        m_bgn.setCentering(true);
        m_taskMan.addTail(m_bgn, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);

        m_chip = new TexObj();
        // Unlike createBG, this uses a literal chip path. The size and UV (0.5, 13/16, 1, 1) match
        // those createBG applies to its replacement.
        m_chip.load("MapData/MapChip/chip_1001.png");
        m_chip.setTransXYZ(-256f, -160.0f, 50.0f);
        m_chip.setSize(512, 192);
        m_chip.setTextureUV((float)(1.0f / 2.0f), 13.0f / 16.0f, 1f, 1f);
        m_taskMan.addTail(m_chip, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);

        //----------------------------------
        //デバッグボタン
        //----------------------------------
        DebugButtonObj DBObj = null;
        String[] keyList = new string[]
        {
            "ライダー前" ,
            "ポーター前" ,
            "待機"      ,
            "走り"      ,
            "ジャンプ上昇" ,
            "ジャンプ下降" ,
            "着地" 
        };

        // Seven buttons in one column at x -442. y falls by 88 per button: 280, 192, 104, 16, -72,
        // -160, -248. Each label is also its registered key, and phaseSelect polls by that key.
        for (int i = 0; i < 7; i++)
        {
            DBObj = new DebugButtonObj();
            DBObj.setTransXYZ(-442.0f, 280.0f - (88 * i), 0.0f);
            DBObj.setup(keyList[i]);
            DBObj.regist(keyList[i]);
            m_taskMan.addTail(DBObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        }

        String[] keyList2 = new string[]
        {
            "ライダー次" ,
            "ポーター次" ,
            "背景切替"      ,
            "ギミック"      ,
            "判定表示" 
        };

        // The second column sits at x -288, with y at 280, 192, 104, 16 and -72.
        for(int i = 0 ; i < 5;i++)
        {
            DBObj = new DebugButtonObj();
            DBObj.setTransXYZ(-288.0f, 280.0f - (88 * i), 0.0f);
            DBObj.setup(keyList2[i]);
            DBObj.regist(keyList2[i]);
            m_taskMan.addTail(DBObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        }

        m_randamPRButtonObj = new DebugButtonObj();
        m_randamPRButtonObj.setTransXYZ(302.0f, -224.0f, 0.0f);

        // The label shows the MapData flag as it stood on entry. The key registered below is
        // "ランダム切り替え", which is not the label text, and phaseSelect flips both the flag and the
        // label.
        if(MapData.m_debugCharactorUseFlag == false)
        {
            m_randamPRButtonObj.setup("使用キャラ:OFF");
        }
        else
        {
            m_randamPRButtonObj.setup("使用キャラ:ON");
        }

        m_randamPRButtonObj.regist("ランダム切り替え");
        m_taskMan.addTail(m_randamPRButtonObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);

        // The two getters run first and move the stored IDs to the nearest ones whose run
        // animation exists. Only those IDs reach createPR.
        createPR(getNowPorter(), getNowRider());
        
        //----------------------------------
        // サイドメニューを作る
        //----------------------------------
        MenuSideController.create(null);
    }

    //**********************************************************
    // PRテスト処理です
    //*********************************************************/
    public override void exec()
    {
        GameMain.ortho();		// 2D表示に切り替え

        //---------------------------------
        // フェイズ管理
        //---------------------------------
        switch (m_phase)
        {
            case PHASE.START: phaseStart(); break;		// スタートフェイズ
            case PHASE.SELECT: phaseSelect(); break;    // 選択中フェイズ
            case PHASE.DETAIL:
                phaseDetail();
                break;

        }

        //---------------------------------
        // タスク実行
        //---------------------------------
        m_taskMan.execTask();
    }
    
    //**********************************************************
    // PRテスト描画処理です
    //*********************************************************/
    public override void draw()
    {
        // Culling and depth testing are switched off before every draw of this scene.
        StRenderer.setCullingFlag(false);
        StRenderer.setDepthFlag(false);

        //---------------------------------
        // タスク描画
        //---------------------------------
        m_taskMan.drawTask();
        m_taskMan.removeKillFlagTask();
    }
    
    //**********************************************************
    // PRテスト終了処理です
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

        MenuSideController.delete();

        // Saving the IDs lets the next PRTestScene start from the pair shown last.
        MapData.m_debugPID = m_porterID;
        MapData.m_debugRID = m_riderID;
    }

    public override void frameRate()
    {
        // Targets 30 frames per second, which is the frame rate the hold thresholds in phaseSelect
        // count in.
        UnityEngine.Application.targetFrameRate = (int)(30);
    }

    // PRを作る
    public void createPR(int pid,int rid)
    {
        // A previous pair exists on every call except the first. Its resources are released first,
        // and each detail texture path is read before its TexObj is killed and set to null;
        // clearCache then runs after the individual destroyTexture calls.
        if( m_prObj != null )
        {
            m_prObj.deletePRes();
            m_prObj.deleteRRes();
            m_prObj.kill();
            m_prObj = null;

            ResourceBinder.destroyTexture(m_porterTexObj.getTexturePath());
            m_porterTexObj.kill();
            m_porterTexObj = null;
            ResourceBinder.destroyTexture(m_riderTexObj.getTexturePath());
            m_riderTexObj.kill();
            m_riderTexObj = null;

            m_fontPObj.kill();
            m_fontPObj = null;
            m_fontRObj.kill();
            m_fontRObj = null;

            ResourceBinder.clearCache();
        }
        // Resetting here means the repeat logic in phaseSelect has to write 55 after createPR
        // returns.
        m_holdTime = 0;

        // These lookups are used only for the names in the labels below.
        PorterData porterData = DatabaseManager.getPorter(pid);
        RiderData riderData = DatabaseManager.getRider(rid);

        m_prObj = new MenuPRObj();
        m_prObj.setTransXYZ(0f, -160f, 0f);
        m_prObj.setup(pid, rid, false);
        m_taskMan.addTail(m_prObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        m_prObj.setTick(1.0f);

        // This is how the hit box survives a character change while the editor is on.
        if( m_hitBoxFlag != 0 )
        {
            m_prObj.setHitBox();
        }


        //----------------------------------
        // ポーター確認ボタン
        //----------------------------------

        m_porterTexObj = new TexObj();
        // The two detail images also act as tap targets: phaseSelect tests an 80x80 touch rect at
        // each one's matrix position. They sit at x 300 and x 464, scaled to 0.4.
        m_porterTexObj.load(PATH_TEX.DETAIL_PORTER(pid));
        m_porterTexObj.setTransXYZ(300.0f, 0.0f, 0.0f);
        m_porterTexObj.setScaleXYZ(0.4f, 0.4f, 1.0f);
        m_porterTexObj.setCentering(true);
        m_taskMan.addTail(m_porterTexObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);

        //----------------------------------
        // ライダー確認ボタン
        //----------------------------------
        m_riderTexObj = new TexObj();
        m_riderTexObj.load(PATH_TEX.DETAIL_RIDER(rid));
        m_riderTexObj.setTransXYZ(464.0f, 0.0f, 0.0f);
        m_riderTexObj.setScaleXYZ(0.4f, 0.4f, 1.0f);
        m_riderTexObj.setCentering(true);
        m_taskMan.addTail(m_riderTexObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);

        m_fontRObj = new FontObj();
        m_fontRObj.setTransXYZ(128f, 280f, 0.0f);
        m_fontRObj.setColor(1f, 1f, 1f, 1f);
        m_taskMan.addTail(m_fontRObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        // The rider label sits 60 units above the porter label, and each shows its ID on one line
        // and the database name on the next.
        m_fontRObj.text("RID : " + rid.ToString() + "\n" + riderData.m_name);
        m_fontRObj.setShadow(FontObj.SHADOW.EDGE);
        m_fontRObj.setShadowColor(0f, 0f, 0f, 1f);

        m_fontPObj = new FontObj();
        m_fontPObj.setTransXYZ(128f, 220f, 0.0f);
        m_fontPObj.setColor(1f, 1f, 1f, 1f);
        m_taskMan.addTail(m_fontPObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        m_fontPObj.text("PID : " + pid.ToString() + "\n" + porterData.m_name);
        m_fontPObj.setShadow(FontObj.SHADOW.EDGE);
        m_fontPObj.setShadowColor(0f, 0f, 0f, 1f);

    }

    public void hitBox()
    {
        // When off, this builds the editor: eight size buttons and two labels. When on, it removes
        // them again.
        if( m_hitBoxFlag == 0 )
        {
            m_hitBoxFlag = 1;
            m_prObj.setHitBox();

            m_hitBoxPButtonObj = new DebugButtonObj[4];
            m_hitBoxRButtonObj = new DebugButtonObj[4];

            String[] keyListP = new string[]
            {
                "PW-" ,
                "PW+" ,
                "PH-" ,
                "PH+" ,
            };

            String[] keyListR = new string[]
            {
                "RW-" ,
                "RW+" ,
                "RH-" ,
                "RH+" ,
            };

            for(int i = 0 ; i<4;i++)
            {
                m_hitBoxPButtonObj[i] = new DebugButtonObj();
                // x is -256, -168, -80 and 8 for i = 0..3; with the 80x40 size this leaves an
                // 8-unit gap. The P row is at y -248 and the R row at -200.
                m_hitBoxPButtonObj[i].setTransXYZ((-256f + (i * 88)) , -248f , 0.0f);
                m_hitBoxPButtonObj[i].setup(keyListP[i]);
                m_hitBoxPButtonObj[i].regist(keyListP[i]);
                m_hitBoxPButtonObj[i].setDebugButtonSize(80.0f,40.0f);
                m_taskMan.addTail(m_hitBoxPButtonObj[i], (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);

                m_hitBoxRButtonObj[i] = new DebugButtonObj();
                m_hitBoxRButtonObj[i].setTransXYZ((-256f + (i * 88)) , -200f , 0.0f);
                m_hitBoxRButtonObj[i].setup(keyListR[i]);
                m_hitBoxRButtonObj[i].regist(keyListR[i]);
                m_hitBoxRButtonObj[i].setDebugButtonSize(80.0f,40.0f);
                m_taskMan.addTail(m_hitBoxRButtonObj[i], (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
            }

            m_hitBoxFontPObj = new FontObj();
            m_hitBoxFontPObj.setTransXYZ(-112f, 212.0f, 0.0f);
            m_hitBoxFontPObj.setColor(1f, 1f, 1f, 1f);
            m_taskMan.addTail(m_hitBoxFontPObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
            m_hitBoxFontPObj.text("PW : " + m_prObj.getHitBoxPW().ToString() + "\n\nPH : " + m_prObj.getHitBoxPH().ToString());
            m_hitBoxFontPObj.setShadow(FontObj.SHADOW.EDGE);
            m_hitBoxFontPObj.setShadowColor(0f, 0f, 0f, 1f);

            m_hitBoxFontRObj = new FontObj();
            m_hitBoxFontRObj.setTransXYZ(0.0f, 212.0f, 0.0f);
            m_hitBoxFontRObj.setColor(1f, 1f, 1f, 1f);
            m_taskMan.addTail(m_hitBoxFontRObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
            m_hitBoxFontRObj.text("RW : " + m_prObj.getHitBoxRW().ToString() + "\n\nRH : " + m_prObj.getHitBoxRH().ToString());
            m_hitBoxFontRObj.setShadow(FontObj.SHADOW.EDGE);
            m_hitBoxFontRObj.setShadowColor(0f, 0f, 0f, 1f);

            // These replace the texts set just above with the layout phaseSelect writes on every
            // change: RW/PW in the left label and RH/PH in the right one.
            m_hitBoxFontPObj.text("RW : " + m_prObj.getHitBoxRW().ToString() + "\n\nPW : " + m_prObj.getHitBoxPW().ToString());
            m_hitBoxFontRObj.text("RH : " + m_prObj.getHitBoxRH().ToString() + "\n\nPH : " + m_prObj.getHitBoxPH().ToString());
        }
        else
        {
            m_hitBoxFlag = 0;
            m_prObj.deleteHitBox();
            // registOut comes before kill for every button, so the eight keys are withdrawn from
            // ButtonManager along with the objects.
            for(int i = 0;i<4;i++)
            {
                m_hitBoxPButtonObj[i].registOut();
                m_hitBoxPButtonObj[i].kill();
                m_hitBoxRButtonObj[i].registOut();
                m_hitBoxRButtonObj[i].kill();
            }
            m_hitBoxPButtonObj = null;
            m_hitBoxRButtonObj = null;

            m_hitBoxFontPObj.kill();
            m_hitBoxFontPObj = null;
            m_hitBoxFontRObj.kill();
            m_hitBoxFontRObj = null;
        }
    }

    /// <summary>
    /// Lifts an ID below 10000000 to 10000000, then searches upward from the current ID, including
    /// it, for one whose RUN_PORTER animation exists. Past 10020000 the search wraps to 10000000.
    /// Example: a stored value of 5 becomes 10000000; if only 10000002 exists in that
    /// neighbourhood, the loop returns 10000002.
    /// </summary>
    public int getNowPorter()
    {
        if(m_porterID < 10000000)
        {
            m_porterID = 10000000;
        }

        m_porterID_old = m_porterID;

        while(true)
        {
            if (FilePackerManager.checkExist(PATH_ANIM.RUN_PORTER(m_porterID)) == true)
            {
                break;
            }
            m_porterID++;
            if (m_porterID > 10020000)
            {
                m_porterID = 10000000;
            }
            else if (m_porterID < 10000000)
            {
                m_porterID = 10020000;
            }
        }

        return m_porterID;
    }

    /// <summary>
    /// Applies add before the first check, so the current ID is not returned unless the search
    /// wraps back to it. Example with add -5 from 10000003: 9999998 fails and wraps to 10020000,
    /// which is not checked itself because the next pass first subtracts 5 and tests 10019995.
    /// </summary>
    public int getNextPorter(int add = 1)
    {
        if (m_porterID < 10000000)
        {
            m_porterID = 10000000;
        }

        m_porterID_old = m_porterID;

        while(true)
        {
            m_porterID += add;

            if (FilePackerManager.checkExist(PATH_ANIM.RUN_PORTER(m_porterID)) == true)
            {
                break;
            }

            if (m_porterID > 10020000)
            {
                m_porterID = 10000000;
            }
            else if (m_porterID < 10000000)
            {
                m_porterID = 10020000;
            }
        }

        return m_porterID;
    }

    /// <summary>
    /// Rider version of getNowPorter over 20000000 to 20020000, using RUN_RIDER.
    /// </summary>
    public int getNowRider()
    {
        if(m_riderID < 20000000)
        {
            m_riderID = 20000000;
        }

        m_riderID_old = m_riderID;

        while(true)
        {
            if (FilePackerManager.checkExist(PATH_ANIM.RUN_RIDER(m_riderID)) == true)
            {
                break;
            }
            m_riderID++;
            if (m_riderID > 20020000)
            {
                m_riderID = 20000000;
            }
            else if (m_riderID < 20000000)
            {
                m_riderID = 20020000;
            }
        }

        return m_riderID;
    }

    /// <summary>
    /// Rider version of getNextPorter over the same rider range; add may be negative.
    /// </summary>
    public int getNextRider(int add = 1)
    {
        if (m_riderID < 20000000)
        {
            m_riderID = 20000000;
        }

        m_riderID_old = m_riderID;

        while(true)
        {
            m_riderID += add;

            if (FilePackerManager.checkExist(PATH_ANIM.RUN_RIDER(m_riderID)) == true)
            {
                break;
            }

            if (m_riderID > 20020000)
            {
                m_riderID = 20000000;
            }
            else if (m_riderID < 20000000)
            {
                m_riderID = 20020000;
            }
        }

        return m_riderID;
    }

    /// <summary>
    /// The three current textures are destroyed by path first. The foreground and middle objects
    /// then reload in place, while the chip is replaced by a new TexObj added at the tail of the BG
    /// layer.
    /// </summary>
    public void createBG(int id)
    {
        ResourceBinder.destroyTexture(m_bgf.getTexturePath());
        ResourceBinder.destroyTexture(m_bgn.getTexturePath());
        ResourceBinder.destroyTexture(m_chip.getTexturePath());

        m_bgf.load(PATH_TEX.BG_F(id));
        m_bgn.load(PATH_TEX.BG_N(id));
        
        m_chip.kill();
        m_chip = null;
        m_chip = new TexObj();
        m_chip.load(PATH_TEX.MAPCHIP(id));
        m_chip.setTransXYZ(-256f, -160.0f, 50.0f);
        m_chip.setSize(512, 192);
        m_chip.setTextureUV((float)(1.0f / 2.0f), 13.0f / 16.0f, 1f, 1f);
        m_taskMan.addTail(m_chip, (int)EXEC_ORDER.BG, (int)DRAW_ORDER.BG);
    }

    /// <summary>
    /// Increments before checking, so the current ID is never returned directly. Example: from
    /// 4900, 4901 fails and resets to 1000, and the next pass tests 1001.
    /// </summary>
    public int getNextBGID()
    {
        while (true)
        {
            m_bgID++;
            if (FilePackerManager.checkExist(PATH_TEX.BG_F(m_bgID)) == true)
            {
                break;
            }

            if (m_bgID > 4900)
            {
                m_bgID = 1000;
            }
        }

        return m_bgID;
    }

    /// <summary>
    /// The preview is shifted left to x -80 to make room for the gimmick at x 80.
    /// </summary>
    public void createGimmick(int id)
    {
        m_prObj.setTransXYZ(-80f, -160f, 0f);

        if (m_gimmickObj == null)
        {
            m_gimmickObj = new SS5AnimeObj();
            m_gimmickObj.load("Graphics/gimmick/anim/gim_test.bytes");
            
            m_gimmickObj.changeSeq2(0,0,false);

            m_gimmickObj.setTransXYZ(80.0f, -120f, 0.0f);
            m_taskMan.addTail(m_gimmickObj, (int)EXEC_ORDER.OBJ, (int)DRAW_ORDER.OBJ);
        }
        else
        {
            // Example: when m_gimID is 25 it becomes 26, exceeds 25 and is reset to 0. The
            // sequence index therefore cycles from 1 up to 25 and then 0.
            m_gimID++;

            if (m_gimID > 25)
            {
                m_gimID = 0;
            }
            m_gimmickObj.changeSeq2(0,m_gimID,false);
        }
    }

    //==========================================================
    //
    // フェイズ管理エリア
    //
    //==========================================================
    //**********************************************************
    // PRテストスタートフェイズ管理処理です
    //*********************************************************/
    public void phaseStart()
    {
        // There is no fade or wait here; the first exec goes straight to button polling.
        m_phase = PHASE.SELECT;

    }


    //**********************************************************
    // PRテスト選択中フェイズ管理処理です
    //*********************************************************/
    public void phaseSelect()
    {
        // Hold checks come before the press checks for the same keys. Past 60 held frames a step
        // of 5 is repeated, and setting 55 makes each further repeat fire 6 frames later (56 to
        // 61).
        if (ButtonManager.checkHoldKey("ライダー前") == true)
        {
            m_holdTime++;
            if (m_holdTime > 60)
            {
                // Only the rider changes here; the porter is passed through unchanged as
                // m_porterID.
                createPR(m_porterID, getNextRider(-5));
                m_holdTime = 55;//ちょっと速度を遅くする
            }
        }
        else if (ButtonManager.checkHoldKey("ポーター前") == true)
        {
            m_holdTime++;
            if (m_holdTime > 60)
            {
                createPR(getNextPorter(-5), m_riderID);
                m_holdTime = 55;//ちょっと速度を遅くする
            }
        }
        else if (ButtonManager.checkHoldKey("ライダー次") == true)
        {
            m_holdTime++;
            if (m_holdTime > 60)
            {
                createPR(m_porterID, getNextRider(5));
                m_holdTime = 55;//ちょっと速度を遅くする
            }
        }
        else if (ButtonManager.checkHoldKey("ポーター次") == true)
        {
            m_holdTime++;
            if (m_holdTime > 60)
            {
                createPR(getNextPorter(5), m_riderID);
                m_holdTime = 55;//ちょっと速度を遅くする
            }
        }
        else if (ButtonManager.checkPressKey("ライダー前", true) == true)
        {
            // A single press steps one existing ID in the chosen direction and rebuilds the pair.
            createPR(m_porterID, getNextRider(-1));
        }
        else if (ButtonManager.checkPressKey("ポーター前", true) == true)
        {
            createPR(getNextPorter(-1), m_riderID);
        }
        else if (ButtonManager.checkPressKey("ライダー次", true) == true)
        {
            createPR(m_porterID, getNextRider(1));
        }
        else if (ButtonManager.checkPressKey("ポーター次", true) == true)
        {
            createPR(getNextPorter(1), m_riderID);
        }
        else if (ButtonManager.checkPressKey("待機", true) == true)
        {
            // The first argument picks the sequence. "着地" reuses sequence 3 with a second argument
            // of 1.
            m_prObj.changeSeq(0, 0);
        }
        else if (ButtonManager.checkPressKey("走り", true) == true)
        {
            m_prObj.changeSeq(1, 0);
        }
        else if (ButtonManager.checkPressKey("ジャンプ上昇", true) == true)
        {
            m_prObj.changeSeq(2, 0);
        }
        else if (ButtonManager.checkPressKey("ジャンプ下降", true) == true)
        {
            m_prObj.changeSeq(3, 0);
        }
        else if (ButtonManager.checkPressKey("着地", true) == true)
        {
            m_prObj.changeSeq(3, 1);
        }
        else if (ButtonManager.checkPressKey("背景切替", true) == true)
        {
            createBG(getNextBGID());
        }
        else if (ButtonManager.checkPressKey("ギミック", true) == true)
        {
            createGimmick(1);
        }
        else if(ButtonManager.checkPressKey("ランダム切り替え",true) == true)
        {
            // This updates the shared MapData flag as well as the label; exit does not touch the
            // flag.
            if(MapData.m_debugCharactorUseFlag == false)
            {
                m_randamPRButtonObj.buttonText("使用キャラ:ON");
                MapData.m_debugCharactorUseFlag = true;
            }
            else
            {
                m_randamPRButtonObj.buttonText("使用キャラ:OFF");
                MapData.m_debugCharactorUseFlag = false;
            }
        }
        else if(StTouch.touchRectTrigger(m_porterTexObj.getMatrix().m03,m_porterTexObj.getMatrix().m13,80.0f,80.0f) == true)
        {
            DetailSceneManager.setNoUseFlagTemplate(1);
            DetailSceneManager.changeDetailScene(DatabaseManager.getDummyPorterMax(m_porterID));
            // The next exec calls phaseDetail rather than phaseSelect.
            m_phase = PHASE.DETAIL;
        }
        else if (StTouch.touchRectTrigger(m_riderTexObj.getMatrix().m03, m_riderTexObj.getMatrix().m13, 80.0f, 80.0f) == true)
        {
            DetailSceneManager.setNoUseFlagTemplate(1);
            DetailSceneManager.changeDetailScene(DatabaseManager.getDummyRiderMax(m_riderID));
            m_phase = PHASE.DETAIL;
        }
        else if( ButtonManager.checkPressKey("判定表示",true) == true )
        {
            // While the editor is off, the hold checks below only act on keys that hitBox has
            // registered.
            hitBox();
        }
        else if( ButtonManager.checkHoldKey("PW+") == true )
        {
            // Each frame a key is held adds 1.0 or -1.0 to that dimension.
            m_prObj.addHitBoxPW(1.0f);
        }
        else if( ButtonManager.checkHoldKey("PW-") == true )
        {
            m_prObj.addHitBoxPW(-1.0f);
        }
        else if( ButtonManager.checkHoldKey("PH+") == true )
        {
            m_prObj.addHitBoxPH(1.0f);
        }
        else if( ButtonManager.checkHoldKey("PH-") == true )
        {
            m_prObj.addHitBoxPH(-1.0f);
        }
        else if( ButtonManager.checkHoldKey("RW+") == true )
        {
            m_prObj.addHitBoxRW(1.0f);
        }
        else if( ButtonManager.checkHoldKey("RW-") == true )
        {
            m_prObj.addHitBoxRW(-1.0f);
        }
        else if( ButtonManager.checkHoldKey("RH+") == true )
        {
            m_prObj.addHitBoxRH(1.0f);
        }
        else if( ButtonManager.checkHoldKey("RH-") == true )
        {
            m_prObj.addHitBoxRH(-1.0f);
        }

        // The labels are refreshed only when a size differs from the cached copy. The null test
        // covers both labels because hitBox creates and removes them together.
        if( m_keepPW != m_prObj.getHitBoxPW() || m_keepPH != m_prObj.getHitBoxPH() || m_keepRW != m_prObj.getHitBoxRW() || m_keepRH != m_prObj.getHitBoxRH() )
        {
            m_keepPW = m_prObj.getHitBoxPW();
            m_keepPH = m_prObj.getHitBoxPH();
            m_keepRW = m_prObj.getHitBoxRW();
            m_keepRH = m_prObj.getHitBoxRH();

            if( m_hitBoxFontPObj != null )
            {
                m_hitBoxFontPObj.text("RW : " + m_prObj.getHitBoxRW().ToString() + "\n\nPW : " + m_prObj.getHitBoxPW().ToString());
                m_hitBoxFontRObj.text("RH : " + m_prObj.getHitBoxRH().ToString() + "\n\nPH : " + m_prObj.getHitBoxPH().ToString());
            }
        }
    }

    /// <summary>
    /// Runs on the first exec after a detail screen opens: it restores the scene through
    /// DetailSceneManager and returns to SELECT.
    /// </summary>
    public void phaseDetail()
    {
        switch(m_phaseDetail)
        {
            case 0:
                DetailSceneManager.restoreScene();
                m_phase = PHASE.SELECT;
                break;
        }
    }
}
