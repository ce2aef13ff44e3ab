/*
 * Animates a group of balls, one per drawn porter or rider, for the gacha results. setup reads the
 * scene manager's result lists into a list of rarities and builds one child ball per rarity,
 * placed on a unit-size layout that is mostly scaled by 80. Each exec call advances a phase
 * counter and moves either this object (gacha kind 3) or the child balls (any other kind), then
 * rebuilds the matrix and runs every child. draw only draws the children, and checkFinish reports
 * true once the phase reaches 5, which skipJump forces directly. For kinds other than 3, setup
 * must run before the first exec, because that path reads the ball list without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each GachaFlyBallSingleObj child receives this object through setParentObj, and this object's
/// exec and draw calls run the children's.
/// </summary>
public class GachaFlyBall : BaseObj
{
    //フェーズ
    protected int m_phase;
    //速さ
    protected float m_speed = 8.0f;
    //円のオフセット
    protected float m_offset;
    //レアリティリスト
    protected List<byte> m_rarityList;
    //円のリスト
    protected List<GachaFlyBallSingleObj> m_ballList;
    //待ちフレーム
    protected int m_waitFrame;
    //回転数
    protected float m_rotation = 5.0f;
    //作るボールの数
    protected int m_ballNum;
    //開始のボールの数
    protected int m_ballStart;


    /// <summary>
    /// Nothing is prepared here; state comes from the field initialisers and from setup, setSpeed
    /// and setOffset.
    /// </summary>
    public override void init()
    {

    }//end init

    /**
     * 実行
     */
    public override void exec()
    {
        // Kind 3 slides this whole object in from the right while spinning it; other kinds keep
        // this object in place and fly the child balls in one after another.
        if (GachaSceneManager.m_gachaKind == 3 ) { // フィグラ
            switch (m_phase)
            {
                case 0:
                    // Start 1200 units to the right of the resting x given by setOffset.
                    m_trans.x = 1200.0f + m_offset;
                    m_phase++;
                    break;
                case 1:
                    m_trans.x -= m_speed;
                    // Phase 5 begins eight steps before the resting point, so checkFinish is
                    // already true while the last stretch slides. With speed 8 and offset 0, x
                    // runs 1200, 1192, … and phase 5 starts once x <= 64.
                    if (m_trans.x <= m_offset + (m_speed * 8))
                    {
                        m_phase = 5;
                    }
                    break;
                case 5:
                    m_trans.x -= m_speed;
                    // Overshoot is clamped so the object stops exactly at m_offset; phase 6 has no
                    // case, so the slide ends there.
                    if (m_trans.x < m_offset)
                    {
                        m_trans.x = m_offset;
                        m_phase++;
                    }
                    break;
            }
            // The spin is added on every frame of this branch, including after the slide has
            // stopped.
            m_rotate.z += m_rotation;
        }else{ // 通常ガシャ
            switch (m_phase)
            {
                case 0:
                    // This object sits 160 to the right of the offset, and every child starts at x
                    // 540, flying left toward 0.
                    m_trans.x = m_offset + 160.0f;
                    for (int i = 0; i < m_ballList.Count; i++)
                    {
                        m_ballList[i].m_trans.x = 540.0f;
                    }
                    m_phase++;
                    break;
                case 1:
                    //ボール移動
                    for (int i = m_ballStart; i <= m_ballNum; i++)
                    {
                        // Only balls from m_ballStart to m_ballNum inclusive are in flight: lower
                        // indices have landed, higher ones are not released yet. At 30 per frame a
                        // ball starting at 540 reaches exactly 0 after 18 frames, which is not
                        // below 0, so it lands on the 19th.
                        m_ballList[i].m_trans.x -= 30.0f;
                        if (m_ballList[i].m_trans.x < 0)
                        {
                            // Balls are released in index order and all move at the same speed, so
                            // the ball that lands is the one at m_ballStart, which lets that
                            // counter advance by one.
                            m_ballList[i].m_trans.x = 0.0f;
                            m_ballList[i].setUpDown(true);
                            StSound.playSe(13);
                            m_ballStart++;
                        }
                    }
                    m_waitFrame++;
                    // A new ball is released every eight frames (the counter must exceed 7) until
                    // the last index is in flight. m_ballNum starts at 0, so ball 0 flies from the
                    // first frame of this phase and ball 1 from the ninth.
                    if (m_ballNum < m_ballList.Count - 1)
                    {
                        //生成するレアリティフレーム
                        if (m_waitFrame > 7)
                        {
                            m_ballNum++;
                            m_waitFrame = 0;
                        }
                    }
                    //終了
                    if (m_ballStart > m_ballNum)
                    {
                        // Reached when every released ball up to m_ballNum has landed; the counter
                        // is reset for phase 2.
                        m_waitFrame = 0;
                        m_phase++;
                    }
                    break;
                case 2:
                    m_waitFrame++;
                    // The counter was reset to 0, so after the increment it is 1, the test passes
                    // on the first call and phase 2 lasts a single frame.
                    if (m_waitFrame > 0)
                    {
                        m_phase = 5;
                    }
                    break;
            }
        }
        // Runs after this frame's position and rotation changes and before the children's exec
        // calls. The null check below lets a kind-3 gacha run without setup, since that branch
        // never touches the ball list.
        calcMatrix();
        if (m_ballList != null)
        {
            for (int i = 0; i < m_ballList.Count; i++)
            {
                m_ballList[i].exec();
            }
        }
    }

    /**
     * 描画
     */
    public override void draw()
    {
        // Only the children are drawn; this object draws nothing of its own here.
        if (m_ballList != null)
        {
            for (int i = 0; i < m_ballList.Count; i++)
            {
                m_ballList[i].draw();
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
     * スピードをセット
     */
    public void setSpeed(float spd)
    {
        // Used only by the kind-3 slide; the child balls always move 30 per frame.
        m_speed = spd;
    }//end setSpeed

    /**
     * オフセットをセット
     */
    public void setOffset(float ofs)
    {
        // Base x in phase 0 for both branches, and for kind 3 also the stop point checked on every
        // later frame.
        m_offset = ofs;
    }//end setOffset

    /**
     * ジャンプスキップ
     */
    public void skipJump()
    {
        // checkFinish becomes true at once. In the kind-3 branch the slide still runs on to the
        // offset, while the other branch has no case for phase 5, so any ball in flight stops
        // where it is.
        m_phase = 5;
    }//end skipJump

    /**
     * 終了チェック
     */
    public bool checkFinish()
    {
        // Phases 5 and 6 both count as finished.
        if (m_phase >= 5)
        {
            return true;
        }
        return false;
    }//end checkFinish

    /**
     * セットアップ
     */
    public void setup(bool pairFlag)
    {
        // Porter rarities come first, then rider rarities, so child indices follow that order.
        List<BoxDataPorter> porterList = GachaSceneManager.m_getPorterList;
        List<BoxDataRider> riderList = GachaSceneManager.m_getRiderList;
        m_rarityList = new List<byte>();
        byte rarity = 0;
        for (int i = 0; i < porterList.Count; i++)
        {
            rarity = porterList[i].m_mdata.m_rarity;
            m_rarityList.Add(rarity);
        }//end i
        for (int i = 0; i < riderList.Count; i++)
        {
            rarity = riderList[i].m_mdata.m_rarity;
            m_rarityList.Add(rarity);
        }//end i
        // Created before setupSingle or setupMultiple runs, because both return early when it is
        // null.
        m_ballList = new List<GachaFlyBallSingleObj>();
        // Two or more results get a ring of balls; otherwise one ball, plus a second ball when
        // pairFlag is set.
        if (m_rarityList.Count > 1)
        {
            setupMultiple();
        }else{
            setupSingle();
            if (pairFlag)
            {
                if (GachaSceneManager.m_getPairPorter != null)
                {
                    // The pair porter is checked before the pair rider. Its rarity is appended
                    // before getBallsPos(1), so the count is 2 and the second ball goes to (0, -1,
                    // 0) * 80, 80 below centre, while the first ball was placed for a count of 1.
                    m_rarityList.Add(GachaSceneManager.m_getPairPorter.m_mdata.m_rarity);
                }else if (GachaSceneManager.m_getPairRider != null)
                {
                    m_rarityList.Add(GachaSceneManager.m_getPairRider.m_mdata.m_rarity);
                }
                //2個目のボールセット
                GachaFlyBallSingleObj pairBallObj = new GachaFlyBallSingleObj();
                pairBallObj.setup(getBallsPos(1) * 80, 1);
                // Rarities 1 and 2 both select sequence 0; higher rarities select rarity - 2, so
                // rarity 4 selects sequence 2.
                if (m_rarityList[1] == 1)
                {
                    pairBallObj.changeSeq(0);
                }else{
                    pairBallObj.changeSeq(m_rarityList[1] - 2);
                }
                pairBallObj.setParentObj(this);
                m_ballList.Add(pairBallObj);
            }
        }
    }//end setup

    /**
     * 一個の場合
     */
    public void setupSingle()
    {
        if (m_rarityList == null) {
            return;
        }
        if (m_ballList == null) {
            return;
        }
        // For a count of 1, getBallsPos(0) is the zero vector, so this ball sits at the centre;
        // unlike setupMultiple, the position is not scaled by 80.
        GachaFlyBallSingleObj ballObj = new GachaFlyBallSingleObj();
        //位置登録
        ballObj.setup(getBallsPos(0), 1);
        //レア度登録
        if (m_rarityList[0] == 1)
        {
            ballObj.changeSeq(0);
        }else{
            ballObj.changeSeq(m_rarityList[0] - 2);
        }
        ballObj.setParentObj(this);
        m_ballList.Add(ballObj);
    }//end setupSingle

    /**
     * 複数の場合
     */
    public void setupMultiple()
    {
        if (m_rarityList == null) {
            return;
        }
        if (m_ballList == null) {
            return;
        }
        GachaFlyBallSingleObj ballObj = null;
        // One child per rarity in list order; layout point i is scaled by 80, so with three
        // results ball 1 sits at (-69.28, -40, 0).
        for (int i = 0; i < m_rarityList.Count; i++)
        {
            ballObj = new GachaFlyBallSingleObj();
            //位置登録
            ballObj.setup(getBallsPos(i) * 80, 1);
            //レア度登録
            if (m_rarityList[i] == 1)
            {
                ballObj.changeSeq(0);
            }else{
                ballObj.changeSeq(m_rarityList[i] - 2);
            }
            ballObj.setParentObj(this);
            m_ballList.Add(ballObj);
        }//end i
    }//end setupMultiple

    /**
     * ボールの位置取得
     */
    public Vector3 getBallsPos(int num)
    {
        Vector3 ballPos = new Vector3();
        // Layout depends on the rarity count at call time; any count outside 1 to 10, or any index
        // past the count, leaves the zero vector.
        switch (m_rarityList.Count)
        {
            case 1:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 0.0f, 0.0f);
                }
                break;
            // Two balls stacked vertically, top then bottom.
            case 2:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.0f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(0.0f, -1.0f, 0.0f);
                }
                break;
            // Triangle from the top, then lower left and lower right, at 90°, 210° and 330°.
            case 3:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.0f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.866f, -0.500f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(0.866f, -0.500f, 0.0f);
                }
                break;
            // Square on the diagonals, counter-clockwise from the upper right.
            case 4:
                if (num == 0)
                {
                    ballPos.Set(0.7071f, 0.7071f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.7071f, 0.7071f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-0.7071f, -0.7071f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(0.7071f, -0.7071f, 0.0f);
                }
                break;
            // Pentagon from the top, counter-clockwise in 72° steps; the top point uses y 1.1
            // rather than 1.
            case 5:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.1f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.9511f, 0.309f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-0.5878f, -0.809f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(0.5878f, -0.809f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(0.9511f, 0.309f, 0.0f);
                }
                break;
            // The same pentagon as five, with the sixth ball at the centre.
            case 6:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.1f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.9511f, 0.309f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-0.5878f, -0.809f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(0.5878f, -0.809f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(0.9511f, 0.309f, 0.0f);
                }else if (num == 5)
                {
                    ballPos.Set(0.0f, 0.0f, 0.0f);
                }
                break;
            // Hexagon starting at 60°, counter-clockwise in 60° steps, with the seventh ball at
            // the centre.
            case 7:
                if (num == 0)
                {
                    ballPos.Set(0.5f, 0.866f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.5f, 0.866f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-1.0f, 0.0f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(-0.5f, -0.866f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(0.5f, -0.866f, 0.0f);
                }else if (num == 5)
                {
                    ballPos.Set(1.0f, 0.0f, 0.0f);
                }else if (num == 6)
                {
                    ballPos.Set(0.0f, 0.0f, 0.0f);
                }
                break;
            // Octagon from the top, counter-clockwise in 45° steps.
            case 8:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.0f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.7071f, 0.70710f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-1.0f, 0.0f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(-0.7071f, -0.7071f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(0.0f, -1.0f, 0.0f);
                }else if (num == 5)
                {
                    ballPos.Set(0.7071f, -0.7071f, 0.0f);
                }else if (num == 6)
                {
                    ballPos.Set(1.0f, 0.0f, 0.0f);
                }else if (num == 7)
                {
                    ballPos.Set(0.7071f, 0.7071f, 0.0f);
                }
                break;
            // Nine points from the top, counter-clockwise in 40° steps: 90°, 130°, 170° and so on.
            case 9:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.0f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.6428f, 0.766f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-0.9848f, 0.1736f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(-0.866f, -0.500f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(-0.342f, -0.9397f, 0.0f);
                }else if (num == 5)
                {
                    ballPos.Set(0.342f, -0.9397f, 0.0f);
                }else if (num == 6)
                {
                    ballPos.Set(0.866f, -0.500f, 0.0f);
                }else if (num == 7)
                {
                    ballPos.Set(0.9848f, 0.1736f, 0.0f);
                }else if (num == 8)
                {
                    ballPos.Set(0.6428f, 0.766f, 0.0f);
                }
                break;
            // The same nine-point ring, with the tenth ball at the centre.
            case 10:
                if (num == 0)
                {
                    ballPos.Set(0.0f, 1.0f, 0.0f);
                }else if (num == 1)
                {
                    ballPos.Set(-0.6428f, 0.766f, 0.0f);
                }else if (num == 2)
                {
                    ballPos.Set(-0.9848f, 0.1736f, 0.0f);
                }else if (num == 3)
                {
                    ballPos.Set(-0.866f, -0.500f, 0.0f);
                }else if (num == 4)
                {
                    ballPos.Set(-0.342f, -0.9397f, 0.0f);
                }else if (num == 5)
                {
                    ballPos.Set(0.342f, -0.9397f, 0.0f);
                }else if (num == 6)
                {
                    ballPos.Set(0.866f, -0.500f, 0.0f);
                }else if (num == 7)
                {
                    ballPos.Set(0.9848f, 0.1736f, 0.0f);
                }else if (num == 8)
                {
                    ballPos.Set(0.6428f, 0.766f, 0.0f);
                }else if (num == 9)
                {
                    ballPos.Set(0.0f, 0.0f, 0.0f);
                }
                break;
        }
        // setupMultiple and the pair ball scale this by 80, while setupSingle uses it as is.
        return ballPos;
    }//end getBallsPos
}//end class
