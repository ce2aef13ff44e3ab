/*
 * Plays the single-pull gacha reveal. setup builds a large ball with a burst effect, the character
 * portrait and a rarity caption; exec then runs phaseBall until the ball is gone and phaseChara
 * until the portrait and caption settle. m_phaseBall also switches what exec and draw process:
 * below 100 the ball and effect, at 100 the portrait and caption. m_phase goes 0 (ball), 1
 * (character), 2, then 100, which checkFinish reports; a tap during the drop or a call to
 * createSkip jumps ahead. setupRarity stores the rarity jingle and playGachaJingle plays it once.
 */
using UnityEngine;

public class GachaPerfomObj : BaseObj
{
    //フェーズ
    protected int m_phase;
    //ボールフェーズ
    protected int m_phaseBall;
    //キャラフェーズ
    protected int m_phaseChara;
    //BGM停止時間
    public float m_stopBgmTime;
    //ボールアニメーションオブジェクト
    protected SS5AnimeObj m_ballObj;
    //エフェクトアニメーションオブジェクト
    protected SS5AnimeObj m_effectObj;
    //キャラアニメーションオブジェクト
    protected SS5PerformanceAnimeObj m_charaObj;
    //レアリティ文字オブジェクト
    protected SS5PerformanceAnimeObj m_starObj;
    //レアリティ
    protected int m_rarity;
    //ジングル再生用ID
    protected int m_jangleID = -1;

    public override void init()
    {

    }//end init

    /**
     * 実行
     */
    public override void exec()
    {
        // Case 2 is reached from phaseChara or createSkip and waits one frame before marking the
        // performance finished.
        switch (m_phase)
        {
            case 0:
                phaseBall();
                break;
            case 1:
                phaseChara();
                break;
            case 2:
                m_phase = 100;
                break;
        }
        calcMatrix();
        if (m_phaseBall != 100)
        {
            if (m_ballObj != null)
            {
                m_ballObj.exec();
            }
            // The effect stays frozen until the ball lands, which is when phaseBall leaves 0.
            if (m_effectObj != null && m_phaseBall > 0)
            {
                m_effectObj.exec();
            }
        }else{
            if (m_charaObj != null)
            {
                m_charaObj.exec();
            }
            if (m_starObj != null)
            {
                m_starObj.exec();
            }
        }
    }//end exec

    /**
     * 描画
     */
    public override void draw()
    {
        if (m_phaseBall != 100)
        {
            if (m_ballObj != null)
            {
                m_ballObj.draw();
            }
            if (m_effectObj != null && m_phaseBall > 0)
            {
                m_effectObj.draw();
            }
        }else{
            if (m_charaObj != null)
            {
                m_charaObj.draw();
            }
            if (m_starObj != null)
            {
                m_starObj.draw();
            }
        }
    }//end draw

    /**
     * 解放
     */
    public override void exit()
    {

    }//end exit

    /**
     * キャラの絵をセットアップ
     */
    public void setupCharaPic(string path, int rea)
    {
        m_charaObj = new SS5PerformanceAnimeObj();
        m_charaObj.load("Graphics/effect_gacha/anim/gacha_chara.bytes");
        //テクスチャ反映
        m_charaObj.setTexturePath(0, path);
        m_charaObj.setTransXYZ(0.0f, 48.0f, 0.0f);
        //レア度登録
        if (rea >= 3)
        {
            m_charaObj.changeSeq(2, false);
        }else{
            m_charaObj.changeSeq(0, false);
        }
        m_charaObj.setParentObj(this);
    }//end setupCharaPic

    /**
     * キャラのレアリティをセットアップ
     */
    public void setupRarity(int num)
    {
        // setupCharaPic must run first because the caption is parented to the portrait.
        if (m_charaObj == null) return;
        m_starObj = new SS5PerformanceAnimeObj();
        m_starObj.load("Graphics/effect_gacha/anim/gacha_moji.bytes");
        // The caption uses sequence 5 + 2*num, so rarity 3 gives 11; the sequence after it plays
        // when the caption leaves in phaseChara or createSkip.
        m_starObj.changeSeq(5 + (num * 2), false);
        m_starObj.setTransXYZ(0.0f, -256.0f, 0.0f);
        m_starObj.setParentObj(m_charaObj);
        m_starObj.getTextureInfo(2);
        //ジングル設定
        if ( num > 2 ) {
            m_jangleID = 1 + num;
        }
    }//end setupRarity

    /**
     * セットアップ
     */
    public void setup(int id)
    {
        //レア度
        m_rarity = DatabaseManager.getRarity(id);
        // Rarity 1 and rarity 2 share ball sequence 5; rarity 4 gives 5 + 2*2 = 9, and the landing
        // then plays sequence 10.
        int seqRarity = m_rarity - 2;
        if (seqRarity < 0) {
            seqRarity = 0;
        }
        m_ballObj = new SS5AnimeObj();
        m_ballObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
        m_ballObj.changeSeq(5 + seqRarity * 2, false);
        m_ballObj.setTransXYZ(0.0f, 0.0f, 0.0f);
        m_ballObj.setParentObj(this);
        //エフェクト
        m_effectObj = new SS5AnimeObj();
        m_effectObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
        // Sequence 13 of the same file is the burst; parenting it to the ball makes it follow the
        // ball.
        m_effectObj.changeSeq(13, false);
        m_effectObj.setTransXYZ(0.0f, 0.0f, 0.0f);
        m_effectObj.setParentObj(m_ballObj);
        //立ち絵
        setupCharaPic(PATH_TEX.DETAIL(id), m_rarity);
        //レアリティ
        setupRarity(m_rarity);
    }//end setup

    /**
     * ボール落下パターン
     */
    public void phaseBall()
    {
        //フェードが終わるまで待つ
        if (!SceneManager.checkFadeEnd())
        {
            return;
        }
        //タップスキップ
        if (!TutorialManager.checkExecMain() && m_phaseBall < 1)
        {
            if (StTouch.getRelease(0) && !ButtonManager.checkPressKey("ガチャスキップ", false))
            {
                playGachaJingle();
                m_phaseBall = 10;
            }
        }
        //実行
        switch (m_phaseBall)
        {
            case 0:
                // Keeps the effect at frame 0 so that it starts from the beginning once case 1
                // lets exec run it.
                m_effectObj.setFrame(0);
                if (m_ballObj.checkAnimEnd())
                {
                    // When the drop ends, the landing sequence and sound play, and the phase
                    // change unfreezes the effect in exec.
                    m_ballObj.changeSeq(m_ballObj.getSeqNum() + 1, false);
                    //再生SE
                    StSound.playSe(47);
                    m_phaseBall++;
                }
                break;
            case 1:
                if (m_effectObj.checkAnimEnd())
                {
                    m_phaseBall++;
                }
                break;
            case 2:
                if (SceneManager.checkFadeEnd())
                {
                    // Case 3 runs only after this fade ends, because phaseBall returns early while
                    // a fade is running.
                    SceneManager.fade(3, 8);
                    m_phaseBall++;
                }
                break;
            case 3:
                m_ballObj.kill();
                m_ballObj = null;
                m_effectObj.kill();
                m_effectObj = null;
                // Setting 100 switches exec and draw over to the portrait and caption.
                m_phaseBall = 100;
                m_phase++; //次のフェーズへ
                break;
            case 10:
                // Skip path: start one fade; once it ends, remove the ball, start the other fade
                // and move the portrait to its next sequence.
                SceneManager.fade(4, 8);
                m_phaseBall++;
                break;
            case 11:
                if (SceneManager.checkFadeEnd())
                {
                    SceneManager.fade(3, 8);
                    if (m_ballObj != null)
                    {
                        m_ballObj.kill();
                        m_ballObj = null;
                    }
                    if (m_effectObj != null)
                    {
                        m_effectObj.kill();
                        m_effectObj = null;
                    }
                    m_charaObj.changeSeq(m_charaObj.getSeqNum() + 1, false);
                    m_phaseBall = 100;
                    // m_phaseChara 2 bypasses cases 0 and 1: the jingle was already played at the
                    // tap, and the caption goes straight to its next sequence.
                    m_phaseChara = 2;
                    m_phase++; //次のフェーズへ
                }
                break;
        }
    }//end phaseBall

    /**
     * キャラのパターン
     */
    public void phaseChara()
    {
        if (!SceneManager.checkFadeEnd())
        {
            return;
        }
        switch (m_phaseChara)
        {
            case 0:
                // Called every frame here, but it plays only once because it clears m_jangleID.
                playGachaJingle();
                // Sound 28 fires on one caption frame for rarity 1 (frame 29) and for rarity 2
                // (frame 34); rarity 3 and above get the jingle instead.
                if (m_rarity == 1 && m_starObj.getFrame() == 29)
                {
                    StSound.playSe(28);
                }
                if (m_charaObj.checkAnimEnd())
                {
                    m_charaObj.changeSeq(m_charaObj.getSeqNum() + 1, false);
                    m_phaseChara++;
                }
                break;
            case 1:
                if (m_rarity == 2 && m_starObj.getFrame() == 34)
                {
                    StSound.playSe(28);
                }
                // Advances once fewer than 15 caption frames remain; with 60 frames in total that
                // is at frame 46.
                if (m_starObj.getFrame() > (int)m_starObj.getFrameTotal() - 15)
                {
                    m_phaseChara++;
                }
                break;
            case 2:
                m_starObj.changeSeq(m_starObj.getSeqNum() + 1, false);
                m_phaseChara++;
                break;
            case 3:
                // m_phase becomes 2, and case 2 in exec turns it into 100 on the next frame.
                m_phaseChara = 100;
                m_phase++;
                break;
        }
    }//end phaseChara

    /**
     * ボールが落ちたチェック
     */
    public bool checkFallBall()
    {
        // Also true on the skip path, whose phases 10, 11 and 100 are all at least 2.
        if (m_phaseBall >= 2)
        {
            return true;
        }
        return false;
    }//end checkFallBall

    /**
     * 終了チェック
     */
    public bool checkFinish()
    {
        if (m_phase >= 100)
        {
            return true;
        }
        return false;
    }//end checkFinish

    /**
     * ガシャのジングルを再生
     */
    public void playGachaJingle()
    {
        if (m_jangleID == -1)
        {
            return;
        }
        // m_jangleID is cleared after playing, so the jingle plays once for each setupRarity call.
        StSound.setStopBgmTime();
        StSound.playJingle(m_jangleID, false);
        m_jangleID = -1;
    }//end playGachaJingle

    /**
     * スキップを作成する
     */
    public void createSkip(int id)
    {
        //レア度
        int rarity = DatabaseManager.getRarity(id);
        //立ち絵
        setupCharaPic(PATH_TEX.DETAIL(id), rarity);
        //レアリティ
        setupRarity(rarity);
        // The killed ball stays referenced, but exec and draw ignore it because m_phaseBall is set
        // to 100 below.
        if (m_ballObj != null)
        {
            m_ballObj.kill();
        }
        // Portrait and caption jump straight to their next sequences. m_phase 2 ends the
        // performance on the next exec without running phaseBall or phaseChara.
        m_charaObj.changeSeq(m_charaObj.getSeqNum() + 1, false);
        m_starObj.changeSeq(m_starObj.getSeqNum() + 1, false);
        m_phaseBall = 100;
        m_phase = 2;
    }//end createSkip
}//end GachaPerfomObj
