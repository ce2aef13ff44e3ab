// ------------------------------------------------
// ギミックオブジェクト(床板)
// ------------------------------------------------

using UnityEngine;

//----------------------------------------------------------------
// 地面ギミック(独自床板)
//------------------------------------------------
public class RunGimmickMapFloorObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Count of extra 64-wide segments drawn and run through m_gimLinkObj.
    /// </summary>
    protected int        m_linkCount;

    /// <summary>
    /// List used by the moving floor's regist and registOut in place of the MapData gimmick list.
    /// </summary>
    protected System.Collections.Generic.List<RunGimmickBaseObj>    m_myRegistList;
    protected RunGimmickLinkObj[] m_gimLinkObj;
    /// <summary>
    /// Pause at each end of travel, replaced from map data in the moving floor's map-data setups.
    /// </summary>
    protected int        m_timeMax = 60;

    protected float      m_speed = 8.0f;
    protected float      m_speedMax = 12.0f;
    
    /// <summary>
    /// Distance travelled either side of m_baseTrans.
    /// </summary>
    protected float      m_dist = 200.0f;

    protected Vector2    m_baseTrans = new Vector2();

    protected Vector2    m_transOld = new Vector2();
    /// <summary>
    /// Position change over the last synced frame, returned by getMoveOneFrame.
    /// </summary>
    protected Vector2    m_moveOneFrame = new Vector2();

    // コンストラクタ
    public RunGimmickMapFloorObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここでリターンして抜ける
        if (!checkExecFrame()) {
            return;
        }

        // 親オブジェクト
        base.exec();

        // リンク先
        if (m_gimLinkObj != null) {
            for (int ii=0; ii<m_linkCount; ii++) {
                m_gimLinkObj[ii].exec();
            }
        }

        // 1Ｆ動いた移動量を算出(データは前処理でclearされる)
        m_moveOneFrame.x = m_trans.x - m_transOld.x;
        // For example, moving from x 300 to 292 gives -8. The current position is then kept for
        // the next frame's difference.
        m_moveOneFrame.y = m_trans.y - m_transOld.y;
        m_transOld.x = m_trans.x;
        m_transOld.y = m_trans.y;
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();

        // The base object still draws when this check fails; only the link segments are culled.
        if (!checkDraw()) {
            return;
        }

        // リンク先
        if (m_gimLinkObj != null) {
            for (int ii=0; ii<m_linkCount; ii++) {
                m_gimLinkObj[ii].draw();
            }
        }
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // 登録
    public override void regist()
    {
        // The flag keeps repeated regist calls from adding the floor to the map list twice.
        if (!m_registFlag) {
            MapData.gimmickMapAdd(this);
            m_registFlag = true;
        }
    }

    // 登録解除
    public override void registOut()
    {
        if (m_registFlag) {
            MapData.gimmickMapRemove(this);
            m_registFlag = false;
        }
    }

    // 登録リスト取得
    public void setRegistList(System.Collections.Generic.List<RunGimmickBaseObj> list)
    {
        // Must be set before regist on the moving subclass; while it is null, regist only flips
        // the flag.
        m_myRegistList = list;
    }

    // 移動量を取得
    public override Vector2 getMoveOneFrame()
    {
        return m_moveOneFrame;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
    }

    // フレーム同期時の実行チェック
    public override bool checkExecFrame()
    {
        // An m_ghostID of -1 follows the shared MapData.m_gimExecFlag. Any other value indexes
        // that ghost's own flag in MapData.m_ghostExecFlag.
        if (m_ghostID == -1) {
            if (MapData.m_gimExecFlag == 1) {
                return true;
            }
        }
        else {
            if (MapData.m_ghostExecFlag[m_ghostID] == 1) {
                return true;
            }
        }
        return false;
    }
}

//----------------------------------------------------------------
// 地面ギミック(独自床板 : 動作)
//------------------------------------------------
public class RunGimmickMapFloorMoveObj : RunGimmickMapFloorObj
{
    /// <summary>
    /// Chosen in the map-data setups: 0 when m_dbParam.angle is 0, otherwise 1.
    /// </summary>
    protected int        m_dir;         // 移動方向 0:横 1:縦

    // コンストラクタ
    public RunGimmickMapFloorMoveObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここでリターンして抜ける
        if (!checkExecFrame()) {
            return;
        }

        // Starts at the base and first moves toward the negative end. The first leg covers m_dist;
        // later legs cover twice that.
        if (m_dir == 0) {   // 横方向移動
            // フェーズ別処理
            switch (m_phase) {
            case 0:
                m_trans.x -= m_speed;
                // Example: dist 200 and speed 8 reach the clamp on the 26th frame, since 8·25
                // equals 200 and is not below it.
                if (m_trans.x < (m_baseTrans.x - m_dist)) {
                    m_trans.x = m_baseTrans.x - m_dist;
                    m_phase++;
                }
                break;

            case 1: // 待機
                // Each end pause lasts m_timeMax + 1 synced frames.
                m_timer++;

                // 最大値に達したら反転
                if (m_timer > m_timeMax) {
                    m_timer = 0;
                    m_phase++;
                }
                break;

            case 2:
                m_trans.x += m_speed;
                if (m_trans.x > (m_baseTrans.x + m_dist)) {
                    m_trans.x = m_baseTrans.x + m_dist;
                    m_phase++;
                }
                break;

            case 3: // 待機
                m_timer++;

                // 最大値に達したら反転
                if (m_timer > m_timeMax) {
                    m_timer = 0;
                    m_phase = 0;
                }
                break;
            }
        }
        else {              // 縦移動
            switch (m_phase) {
            case 0:
                m_trans.y -= m_speed;
                if (m_trans.y < (m_baseTrans.y - m_dist)) {
                    m_trans.y = m_baseTrans.y - m_dist;
                    m_phase++;
                }
                break;

            case 1: // 待機
                m_timer++;

                // 最大値に達したら反転
                if (m_timer > m_timeMax) {
                    m_timer = 0;
                    m_phase++;
                }
                break;

            case 2:
                m_trans.y += m_speed;
                if (m_trans.y > (m_baseTrans.y + m_dist)) {
                    m_trans.y = m_baseTrans.y + m_dist;
                    m_phase++;
                }
                break;

            case 3: // 待機
                m_timer++;

                // 最大値に達したら反転
                if (m_timer > m_timeMax) {
                    m_timer = 0;
                    m_phase = 0;
                }
                break;
            }
        }

        // 独自簡易(補正をかけるだけ)
        if (m_ghostSimpleFlag) {
            // 1Ｆ動いた移動量を算出(データは前処理でclearされる)
            m_moveOneFrame.x = m_trans.x - m_transOld.x;
            // The simple path works out the frame movement itself and returns. Otherwise base.exec
            // (RunGimmickMapFloorObj.exec) checks sync again, runs the links and works out the
            // same movement.
            m_moveOneFrame.y = m_trans.y - m_transOld.y;
            m_transOld.x = m_trans.x;
            m_transOld.y = m_trans.y;
            return;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 独自簡易(補正をかけるだけ)
        if (m_ghostSimpleFlag) {
            // A simple floor only moves; it is never drawn.
            return;
        }

        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // 登録
    public override void regist()
    {
        // Adds to the list from setRegistList rather than the MapData gimmick list.
        if (!m_registFlag) {
            if (m_myRegistList != null) {
                m_myRegistList.Add(this);
            }
            m_registFlag = true;
        }
    }

    // 登録解除
    public override void registOut()
    {
        if (m_registFlag) {
            if (m_myRegistList != null) {
                m_myRegistList.Remove(this);
            }
            m_registFlag = false;
        }
    }

    // データセットアップ
    public override void setup()
    {
        // A fixed box 448 wide and 32 tall. The current position becomes the centre of travel.
        m_rect = new StRectF(-224.0f, 0.0f, 224.0f, 32.0f);

        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // マップ情報取得
        m_dbParam = param;

        // This overload loads no animation and creates no links; only the movement data is read.
        m_rect = new StRectF(-224.0f, 0.0f, 224.0f, 32.0f);

        m_speed = m_dbParam.speed;
        m_timeMax = m_dbParam.frame;

        if (m_dbParam.angle == 0) {
            m_dir = 0;
        }
        else {
            m_dir = 1;
        }
        m_dist = m_dbParam.moveCell;

        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;
    }

    // データセットアップ
    public void setup(Db_MapEventInfo param, int linkCount)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);

        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.MAP_FLOOR, false);

        // マップ情報取得
        m_dbParam = param;

        // リンク数
        m_linkCount = linkCount;

        // The box covers the 64-wide body plus one 64 cell per link. For example, linkCount 2
        // gives left -32 and right 160.
        m_rect = new StRectF(-32.0f, 0.0f, 32.0f + m_linkCount * 64 , 32.0f);

        m_speed = m_dbParam.speed;
        m_timeMax = m_dbParam.frame;

        if (m_dbParam.angle == 0) {
            m_dir = 0;
        }
        else {
            m_dir = 1;
        }
        m_dist = m_dbParam.moveCell;

        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;

        // リンクに本体のSSAプレイヤーを設定
        if (m_linkCount > 0) {
            m_gimLinkObj = new RunGimmickLinkObj[m_linkCount];
            for (int ii=0; ii<m_linkCount; ii++) {
                m_gimLinkObj[ii] = new RunGimmickLinkObj();
                
                m_gimLinkObj[ii].setAnimePlayer(getSsaPlayer());
                m_gimLinkObj[ii].setTransX((ii + 1) * 64);
                m_gimLinkObj[ii].setCameraTrase(false);
                m_gimLinkObj[ii].setParentObj(this);
                m_gimLinkObj[ii].setFixed(true);
            }
        }
   }

    // 描画するかどうかの判定
    public override bool checkDraw()
    {
        // 指定エリア以外なら描画しない
        float       x = (m_trans.x - CameraManager.m_traseCamera.transform.position.x);
        float       y = (m_trans.y - CameraManager.m_traseCamera.transform.position.y);

        // Culls beyond 704 (11 cells) left, 512 (8 cells) right and 256 (4 cells) above or below
        // the display. The wider left margin suits a floor whose links extend to the right.
        if (x < (DisplayPos.LEFT - 64 * 11))    return false;
        if ((DisplayPos.RIGHT + 64 * 8) < x)    return false;
        if (y < (DisplayPos.BOTTOM - 64 * 4))   return false;
        if ((DisplayPos.TOP + 64 * 4) < y)      return false;

        return true;
    }

    // 移動量を取得
    public override Vector2 getMoveOneFrame()
    {
        return m_moveOneFrame;
    }
}
