/*
 * Shows the result grid of a gacha pull. setup lays out one GachaResultSingleObj for each porter
 * and then each rider from GachaSceneManager. phase walks through them in order, changing each
 * icon or pausing at phase 10 so that the single-character performance can run. checkPerfom
 * reports that pause, getSelectID gives its character and restartResult resumes. checkFinish turns
 * true from phase 100, where a column-by-column shine sweep starts. checkToPerformance decides
 * which results need the performance and records first-time IDs in m_newPRList, which
 * addNewCollection later marks as collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaResultObj : BaseObj
{
    //新フェーズ
    protected int m_cPhaseNew;
    /// <summary>
    /// Shared by all instances; exec moves its alpha 1 to 0 to 1 in steps of 0.05, about 20 frames
    /// each way.
    /// </summary>
    public static IconRefColor m_newColor = new IconRefColor();
    //フェーズ
    protected int m_phase;
    //待ちフレーム
    protected int m_waitFrame;
    //結果リスト
    protected List<GachaResultSingleObj> m_resultList;
    //選択したキャラのID
    protected int m_selectID;
    //結果ごとのカウント
    protected int m_resultCnt;
    //新規取得キャラのリスト
    protected List<int> m_newPRList;
    

    public override void init()
    {

    }//end init

    /**
     * 実行
     */
    public override void exec()
    {
        // Each instance's exec steps this same static color.
        switch (m_cPhaseNew)
        {
            case 0:
                m_newColor.a -= 0.05f;
                if (m_newColor.a <= 0.0f)
                {
                    m_newColor.a = 0.0f;
                    m_cPhaseNew++;
                }
                break;
            case 1:
                m_newColor.a += 0.05f;
                if (m_newColor.a > 1.0f)
                {
                    m_newColor.a = 1.0f;
                    m_cPhaseNew = 0;
                }
                break;
        }//end switch - m_cPhaseNew
        phase();
        calcMatrix();
        if (m_resultList != null)
        {
            for (int i = 0; i < m_resultList.Count; i++)
            {
                m_resultList[i].exec();
            }//end i
        }
    }//end exec

    /**
     * 描画
     */
    public override void draw()
    {
        // The grid is not drawn while paused at phase 10.
        if (m_phase == 10)
        {
            return;
        }
        if (m_resultList != null)
        {
            for (int i = 0; i < m_resultList.Count; i++)
            {
                m_resultList[i].draw();
            }//end i
        }
    }//end draw

    /**
     * 解放
     */
    public override void exit()
    {

    }//end exit

    /**
     * セレクトIDの取得
     */
    public int getSelectID()
    {
        return m_selectID;
    }//end getSelectID

    /**
     * セットアップ
     */
    public void setup()
    {
        List<BoxDataPorter> porterList = GachaSceneManager.m_getPorterList;
        List<BoxDataRider> riderList = GachaSceneManager.m_getRiderList;
        m_resultList = new List<GachaResultSingleObj>();
        GachaResultSingleObj resultObj = null;
        //個数
        int tmp = 0;
        //新規取得キャラのリスト
        m_newPRList = new List<int>();
        for (int i = 0; i < porterList.Count; i++)
        {
            resultObj = new GachaResultSingleObj();
            resultObj.setupP(porterList[i]);
            //5個ごとに改行
            resultObj.setTransXYZ(144 * ((tmp % 5) - 2), 72 - ((tmp / 5) * 144), 0.0f);
            // Staggers the drops by 5 frames per result, so the 10th starts 45 frames after the
            // first.
            resultObj.setupWait(tmp * 5);
            resultObj.setParentObj(this);
            m_resultList.Add(resultObj);
            tmp++;
        }//end i
        // Riders continue the same count, so they follow the porters in the grid.
        for (int i = 0; i < riderList.Count; i++)
        {
            resultObj = new GachaResultSingleObj();
            resultObj.setupR(riderList[i]);
            //5個ごとに改行
            resultObj.setTransXYZ(144 * ((tmp % 5) - 2), 72 - ((tmp / 5) * 144), 0.0f);
            resultObj.setupWait(tmp * 5);
            resultObj.setParentObj(this);
            m_resultList.Add(resultObj);
            tmp++;
        }//end i
        //召喚が1回の時
        if (tmp == 1)
        {
            m_selectID = m_resultList[0].getCharaID();
            m_resultList[0].setupWait(0);
            m_resultList[0].changeIcon(true);
            m_phase = 10;
        }
    }//end setup

    /**
     * セットアップ-ペア
     */
    public void setupPair()
    {
        // Builds one result from whichever of the porter or rider lists holds exactly one entry,
        // checking porters first. It gives that result no layout or wait and goes straight to
        // phase 100.
        m_resultList = new List<GachaResultSingleObj>();
        GachaResultSingleObj resultObj = null;
        resultObj = new GachaResultSingleObj();
        //ポーターリスト取得
        if (GachaSceneManager.m_getPorterList.Count == 1)
        {
            resultObj.setupP(GachaSceneManager.m_getPorterList[0]);
        }//end if
        //ライダーリスト取得
        else if (GachaSceneManager.m_getRiderList.Count == 1)
        {
            resultObj.setupR(GachaSceneManager.m_getRiderList[0]);
        }//end else if
        resultObj.setParentObj(this);
        m_resultList.Add(resultObj);
        m_selectID = m_resultList[0].getCharaID();
        m_phase = 100;
    }//end setupPair

    /**
     * フェーズ
     */
    public void phase()
    {
        if (!SceneManager.checkFadeEnd())
        {
            return;
        }
        switch (m_phase)
        {
            // Moves on only when every result reports that its drop has finished.
            case 0: //落下待ち
                {
                    int cnt = 0;
                    for (int i = 0; i < m_resultList.Count; i++)
                    {
                        if (m_resultList[i].checkFallFinish())
                        {
                            cnt++;
                        }
                    }//end i
                    if (cnt == m_resultList.Count)
                    {
                        m_phase++;
                    }
                }
                break;
            case 1: //結果が出来てボールが落ちた
                // m_resultCnt indexes the next unrevealed result; the reveal ends when it reaches
                // the pull count from GachaSceneManager.
                if (m_resultCnt == GachaSceneManager.m_getCount)
                {
                    m_phase = 100;
                }else{
                    m_phase++;
                }
                break;
            case 2: //単一ガチャ演出チェック
                m_selectID = m_resultList[m_resultCnt].getCharaID();
                // checkToPerformance changes m_newPRList, so it is called only once per result,
                // here.
                if (checkToPerformance(m_selectID))
                {
                    // Phase 10 idles until restartResult moves it to 11.
                    m_phase = 10;
                }else{
                    m_phase = 5;
                }
                break;
            case 5: //各リストごとの反転を開始
                m_resultList[m_resultCnt].changeIcon(true);
                m_phase++;
                break;
            case 6: //アイコン変化待ち
                if (m_resultList[m_resultCnt].checkIconFinish())
                {
                    m_resultCnt++;
                    // Returns to 1 to check the next result.
                    m_phase = 1;
                }
                break;
            case 10:
                break;
            case 11:
                // After a performance the icon change is started with false instead of true, and
                // the result then goes through phase 6 like any other.
                m_resultList[m_resultCnt].changeIcon(false);
                m_phase = 6;
                break;
            case 100: //終了動作開始
                m_resultCnt = 0;
                m_phase++;
                break;
            case 101: //光る1
                // Sweeps by column: each step lights every result whose column equals m_resultCnt,
                // with steps 4 frames apart through phase 102. Counts 0 to 4 light the columns, 5
                // lights nothing, and at 6 the phase moves to 110, which has no case and stays
                // idle.
                for (int i = 0; i < m_resultList.Count; i++)
                {
                    if (i % 5 == m_resultCnt)
                    {
                        m_resultList[i].changeShineIcon();
                    }
                }//end i
                m_phase++;
                if (m_resultCnt > 5)
                {
                    m_phase = 110;
                }
                break;
            case 102: //光る1待ち
                m_waitFrame++;
                // The counter goes up to 4 before the check passes, so the wait lasts four frames.
                if (m_waitFrame > 3)
                {
                    m_waitFrame = 0;
                    m_resultCnt++;
                    m_phase= 101;
                }
                break;
        }
    }//end phase

    /**
     * 終了チェック
     */
    public bool checkFinish()
    {
        // True from 100 on, so the shine sweep may still be running when this reports finished.
        if (m_phase >= 100)
        {
            return true;
        }
        return false;
    }//end checkFinish

    /**
     * スキップを作成する
     */
    public void createSkip()
    {
        // Starts every icon change at once, with no drop delay.
        for (int i = 0; i < m_resultList.Count; i++)
        {
            m_resultList[i].changeIcon(true);
            m_resultList[i].setupWait(0);
        }//end i
        //単一ガチャ演出ならセレクトIDはセットしない
        if (GachaSceneManager.m_getCount == 1)
        {
            // A one-result pull pauses at phase 10 for the performance; larger pulls go straight
            // to the closing sweep.
            m_phase = 10;
        }
        else
        {
            m_phase = 100;
        }
    }//end createSkip

    /**
     * 単一ガチャ演出チェック
     */
    public bool checkPerfom()
    {
        if (m_phase == 10)
        {
            return true;
        }
        return false;
    }//end checkPerfom

    /**
     * 結果を再開させる
     */
    public void restartResult()
    {
        // Only a pause at phase 10 can be resumed; calls at any other phase do nothing.
        if (m_phase != 10)
        {
            return;
        }
        m_phase++;
    }//end restartResult

    /**
     * ポーターのタップ判定を取得
     */
    public BoxDataPorter checkTouchIconP()
    {
        for (int i = 0; i < m_resultList.Count; i++)
        {
            // The first result that reports a porter tap wins, and its check is called a second
            // time for the return value.
            if (m_resultList[i].checkTouchIconP() != null)
            {
                return m_resultList[i].checkTouchIconP();
            }
        }//end i
        return null;
    }//end checkTouchIconP

    /**
     * ライダーのタップ判定を取得
     */
    public BoxDataRider checkTouchIconR()
    {
        for (int i = 0; i < m_resultList.Count; i++)
        {
            if (m_resultList[i].checkTouchIconR() != null)
            {
                return m_resultList[i].checkTouchIconR();
            }
        }//end i
        return null;
    }//end checkTouchIconR

    /**
     * 演出が必要かチェック
     */
    public bool checkToPerformance(int id)
    {
        // Rarity 4 and above always get the performance, even if owned or pulled twice, and an
        // unowned ID is still recorded as new. Below rarity 4, owned IDs are skipped and only the
        // first copy in this pull plays; an unowned rarity 3 pulled twice returns true, then
        // false.
        if (DatabaseManager.getRarity(id) >= 4)
        {
            //取得済みでも演出実行
            if (DatabaseManager.checkCollectionP(id) || DatabaseManager.checkCollectionR(id))
            {
                return true;
            }else{
                //今取ったリストに入っているか確認
                for (int i = 0; i < m_newPRList.Count; i++)
                {
                    //入っていても演出実行
                    if (m_newPRList[i] == id)
                    {
                        return true;
                    }
                }//end i
                //入っていなかったらリストに入れて演出実行
                m_newPRList.Add(id);
                return true;
            }
        }//end if - 演出実行判定
        else
        {
            //取得済みなら飛ばす
            if (DatabaseManager.checkCollectionP(id) || DatabaseManager.checkCollectionR(id))
            {
                return false;
            }else{
                //今取ったリストに入っているか確認
                for (int i = 0; i < m_newPRList.Count; i++)
                {
                    //入っていたら演出省略
                    if (m_newPRList[i] == id)
                    {
                        return false;
                    }
                }//end i
                //入っていなかったらリストに入れて演出実行
                m_newPRList.Add(id);
                return true;
            }
        }//end else - 演出実行判定
    }//end checkToPerformance

    /**
     * 新規取得キャラの図鑑完成度を1にする
     */
    public void addNewCollection()
    {
        // Stays null until setup runs; setupPair alone does not create the list.
        if (m_newPRList == null)
        {
            return;
        }
        //本来図鑑に入っていなければならないのだが、一応チェック
        for (int i = 0; i < m_newPRList.Count; i++)
        {
            // Each ID is looked up as a porter first, then as a rider; an ID found in neither is
            // skipped.
            if (DatabaseManager.getPorter(m_newPRList[i]) != null)
            {
                DatabaseManager.getPorter(m_newPRList[i]).m_collection = 1;
            }
            else if (DatabaseManager.getRider(m_newPRList[i]) != null)
            {
                DatabaseManager.getRider(m_newPRList[i]).m_collection = 1;
            }
        }//end i
    }//end addNewCollection
}//end class
