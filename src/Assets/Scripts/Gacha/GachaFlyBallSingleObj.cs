/*
 * Drives one small gacha ball sprite. setup loads its animation, picks a sequence from the rarity
 * and parents it to this object. Each exec spins the object, optionally bobs it along y,
 * recalculates the matrix and advances the child animation, which draw then renders.
 */
using UnityEngine;

public class GachaFlyBallSingleObj : BaseObj
{
    //フェーズ
    protected int m_phase;
    //ボールアニメーションオブジェクト
    protected SS5AnimeObj m_ballObj;
    //上下運動フラグ
    protected int m_upFlag = 0;
    //上下運動計算フレーム
    protected int m_moveFrame;

    public override void init()
    {
        
    }//end init

    /**
     * 実行
     */
    public override void exec()
    {
        // Flag 0 holds y still, while 1 and 2 swing it. m_moveFrame is not reset, so from 0 the
        // first swing lasts 10 frames (y -6.0). After that each swing lasts 20 frames (12.0) as
        // the counter runs between 10 and -10.
        switch (m_upFlag)
        {
            case 0:
                break;
            case 1:
                m_trans.y -= 0.6f;
                m_moveFrame++;
                if (m_moveFrame > 9)
                {
                    m_upFlag++;
                }
                break;
            case 2:
                m_trans.y += 0.6f;
                m_moveFrame--;
                if (m_moveFrame < -9)
                {
                    m_upFlag = 1;
                }
                break;
        }
        // The spin applies every frame whatever m_upFlag is, starting from the -120 that setup
        // sets.
        m_rotate.z -= 3f;
        calcMatrix();
        if (m_ballObj != null)
        {
            m_ballObj.exec();
        }
    }//end exec

    /**
     * 描画
     */
    public override void draw()
    {
        if (m_ballObj != null)
        {
            m_ballObj.draw();
        }
    }//end draw

    /**
     * 解放
     */
    public override void exit()
    {

    }//end exit

    /**
     * セットアップ
     */
    public void setup(Vector3 pos, int rarity = 1)
    {
        m_ballObj = new SS5AnimeObj();
        m_ballObj.load("Graphics/effect_gacha/anim/gacha_ball_s.bytes");
        m_ballObj.setTransXYZ(pos);
        m_ballObj.setScaleXYZ(0.5f, 0.5f, 0.0f);
        //レア度登録
        if (rarity == 1)
        {
            m_ballObj.changeSeq(0, false);
        }else{
            // Rarity 1 and rarity 2 both land on sequence 0, rarity 3 on sequence 1, and so on.
            m_ballObj.changeSeq(rarity - 2, false);
        }
        m_ballObj.setParentObj(this);
        m_rotate.z = -120f;
    }//end setup

    /**
     * アニメーションシーケンスを変更
     */
    public void changeSeq(int seq)
    {
        if (m_ballObj == null) {
            return;
        }
        m_ballObj.changeSeq(seq, false);
    }//end changeSeq

    public void setUpDown(bool flag)
    {
        // Turning bobbing off leaves y and m_moveFrame where they are, so turning it on again
        // resumes from there in the decreasing-y direction.
        if (flag)
        {
            m_upFlag = 1;
        }else{
            m_upFlag = 0;
        }
    }//end setUpDown
}//end class
