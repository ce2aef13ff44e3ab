// ------------------------------------------------
// ギミックオブジェクト(独自障害物)
// ------------------------------------------------

using UnityEngine;

//----------------------------------------
// ギミック地雷オブジェクト(接触ダメージ + 走行者ダメージ)
//----------------------------------------
public class RunGimMineObj : RunGimmickBaseObj
{
    /// <summary>
    /// Mine state: 0 means armed and waiting for the first contact, and 1 means exploding. No other
    /// value is ever assigned.
    /// </summary>
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Result of checkLandUD taken in setup. A value of 0 selects the upright floor layout and any
    /// other value selects the flipped layout. hit reads it again so the widened box grows in the
    /// same direction.
    /// </summary>
    protected int        m_ud;

    // コンストラクタ
    public RunGimMineObj()
    {
        m_hitType = 1;
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }

        // フェーズ別処理
        switch (m_phase) {
        case 0:
            break;

        case 1:     // 爆発
            // Phase 1 is entered only from hit. When the explosion animation reports its end, the
            // mine kills itself and unregisters, so it can deal damage only while that animation
            // plays.
            if (checkAnimEnd()){
                kill();
                registOut();
            }
            break;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);

        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.MINE, false);

        // Left at 0 here. hit copies GameGlobal.m_tickAnimeRunGame into m_tick when the mine is
        // first touched.
        m_tick = 0;
        
        // マップ情報取得
        m_dbParam = param;

        // 地面の状態取得
        m_ud = checkLandUD();
        // Upright layout: the box is centred on x and rises from the ground line. For example,
        // width 96 and height 40 give left -48, right 48, top 40, bottom 0.
        if (m_ud == 0) {
            float    width = (m_dbParam.width / 2.0f);

            m_rect = new StRectF(-width, m_dbParam.height, width, 0.0f);
        }
        else {
            // Flipped layout: the sprite is turned 180 degrees and lifted 64, and the box hangs
            // downward from 0 to -height.
            m_rotate.z = 180.0f;
            m_trans.y += 64.0f;

            // 当たり判定
            float    width = (m_dbParam.width / 2.0f);

            m_rect = new StRectF(-width, 0.0f, width, -m_dbParam.height);
        }

        // 基本ダメージ
        m_paramD = new DamageParam();
        m_paramD.m_category = DamageParam.CATEGORY.DMG_RIDER_FALL;
        if (m_dbParam == null) {
            m_paramD.m_pow = 50;
        }
        else {
            m_paramD.m_pow = m_dbParam.pow;
        }

        // 接触判定用ボックス作成
        createHitBox();
        return;
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // The first contact deals no damage. It widens the box to 128 by 128 on the same side as
        // the layout, starts the tick and moves to phase 1. Only contacts made while exploding
        // call damage.
        switch (m_phase){
        case 0:
            // 当たり判定を広げる
            if (m_ud == 0) {
                m_rect = new StRectF(-64.0f, 128.0f, 64.0f, 0.0f);
            }
            else {
                m_rect = new StRectF(-64.0f, 0.0f, 64.0f, -128.0f);
            }

            m_tick = GameGlobal.m_tickAnimeRunGame;
            m_phase++;
            break;
            
        case 1:
            // Contacts in phase 1 can reach this line again on later frames, with no cooldown in
            // this class.
            obj.damage(m_paramD);
            break;

        default:
            break;
        }

        return;
    }
}

//----------------------------------------
// ギミック地面演出オブジェクト(床全体攻撃)
//----------------------------------------
public class RunGimDamageFloorObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Number of extra RunGimmickLinkObj segments to the right of the body. It sizes both the hit
    /// box and m_gimLinkObj.
    /// </summary>
    protected int        m_linkCount;

    /// <summary>
    /// Cooldown length copied from m_dbParam.frame in setup. It is restored into m_dmgInterval
    /// after every damage.
    /// </summary>
    protected int        m_dmgIntervalMaster;
    protected int        m_dmgInterval;
    protected RunGimmickLinkObj[] m_gimLinkObj;

    // コンストラクタ
    public RunGimDamageFloorObj()
    {
        m_hitType = 1;
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // フェーズ別処理
        switch (m_phase) {
        // This switch runs before checkExecFrame, so the countdown drops on every exec call,
        // including frames that are skipped for sync. m_dmgInterval starts at 0, so the first exec
        // moves straight to phase 1 and the floor is live from the start.
        case 0:
            // 次ダメージまで待ち
            m_dmgInterval--;
            // Example: with frame 30, after a hit the floor ignores contact for 30 exec calls,
            // then re-arms.
            if (m_dmgInterval <= 0){
                m_dmgInterval = 0;
                m_phase++;
            }
            break;

        case 1:     // 当たり有効中
            break;
        }

        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }

        // 親オブジェクト
        base.exec();

        // リンク先
        if (m_gimLinkObj != null) {
            // Links are registered with setFixed and driven only through these loops, so they
            // advance and draw exactly when the parent does.
            for (int ii=0; ii<m_linkCount; ii++) {
                m_gimLinkObj[ii].exec();
            }
        }
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // When the parent is outside the draw check, neither the parent nor any link segment is
        // drawn.
        if (!checkDraw()) {
            return;
        }

        // 親オブジェクト
        base.draw();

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

    // データセットアップ
    public void setup(Db_MapEventInfo param, int linkCount = 0)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.DAMAGE_FLOOR, false);

        setTick(GameGlobal.m_tickAnimeRunGame);

        // マップ情報取得
        m_dbParam = param;

        // リンク数
        m_linkCount = linkCount;

        // 地面の状態取得
        int     ud = checkLandUD();
        if (ud == 0) {
            float    width = (m_dbParam.width / 2.0f);
            // The box spans the body plus every link. For example, width 64 and linkCount 3 give
            // left -32 and right 32 + 3 * 64 = 224.
            m_rect = new StRectF(-width, m_dbParam.height, width + m_linkCount * m_dbParam.width, 0.0f);
        }
        else {
            // Flipped layout: a negative y scale mirrors the sprite and the body moves down 64.
            // The box then covers height both above and below the origin.
            m_scale.y = -1.0f;
            m_trans.y -= 64.0f;

            float    width = (m_dbParam.width / 2.0f);
            m_rect = new StRectF(-width, m_dbParam.height, width + m_linkCount * m_dbParam.width, -m_dbParam.height);
        }

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.DMG_INTERVAL_INVALID;
        m_paramD.m_pow = m_dbParam.pow;
        m_paramD.m_seID = 44;

        // Stored before the links are built; hit reads it for both the cooldown and the effect
        // length.
        m_dmgIntervalMaster = m_dbParam.frame;

        // リンクに本体のSSAプレイヤーを設定
        if (m_linkCount > 0) {
            // Every link shares the body's SSA player so all segments animate in step. They sit at
            // x offsets 64, 128, and so on, with camera tracing off and this object as parent.
            m_gimLinkObj = new RunGimmickLinkObj[m_linkCount];
            for (int ii=0; ii<m_linkCount; ii++) {
                m_gimLinkObj[ii] = new RunGimmickLinkObj();

                m_gimLinkObj[ii].setAnimePlayer(getSsaPlayer());
                m_gimLinkObj[ii].setTransX((ii + 1) * 64);
                m_gimLinkObj[ii].setCameraTrase(false);
                
                // 親オブジェクト設定
                m_gimLinkObj[ii].setParentObj(this);

                // 独自登録
                m_gimLinkObj[ii].setFixed(true);
            }
        }

        // 接触判定用ボックス作成
        createHitBox();
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        switch (m_phase){
        // Contacts during the cooldown phase are ignored.
        case 0:
            break;

        case 1:
            // 当たった演出
            obj.efRunEffectTrace(GlobalDefine.RunEfId.DMG_WORLD, 0, 1, m_dmgIntervalMaster+1, 0.0f, 0.0f);
            obj.damage(m_paramD);

            // ダメージが入って無敵時間を設定されるまで当たり無効
            m_dmgInterval = m_dmgIntervalMaster;

            // ダメージ待ちへ
            m_phase = 0;
            break;

        default:
            break;
        }

        return;
    }
}

//----------------------------------------
// ギミック打上げオブジェクト(接触ダメージ)
//----------------------------------------
public class RunGimFlyOutObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Number of frames counted by shot for the climb to reach 480 under a gravity of 0.3 per
    /// frame. It sets the horizontal speed.
    /// </summary>
    protected int        m_topFrame;

    /// <summary>
    /// Position captured at the end of setup. Launch point, arc and fall-out limit are all measured
    /// from it.
    /// </summary>
    protected Vector2    m_baseTrans = new Vector2();
    protected Vector2    m_moveVec = new Vector2();
    protected Vector2    m_moveSpeed = new Vector2();
    
    protected float      m_speed = 8.0f;

    protected Vector2    m_tpos = new Vector2();

    /// <summary>
    /// Horizontal distance covered between the launch point and the top of the arc.
    /// </summary>
    private const float MOVE_X = 160.0f;

    // コンストラクタ
    public RunGimFlyOutObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }

        // フェーズ別処理
        switch (m_phase) {
        // Phase 0 lasts one synced frame: it launches and immediately moves into flight.
        case 0:
            shot();
            m_phase++;
            break;

        case 1:
            // Position moves first, then gravity lowers the vertical speed by 0.3. The first step
            // therefore uses the full launch speed.
            m_trans.x += m_moveSpeed.x;
            m_trans.y += m_moveSpeed.y;
            m_moveSpeed.y -= 0.3f;

            // Once it falls 480 below the base, the object unregisters and phase 0 relaunches it
            // on the next synced frame, so the arc repeats without end.
            if (m_trans.y <= (m_baseTrans.y - 480.0f)) {
                registOut();

                // 最初に戻る
                m_phase = 0;
            }

            // 動くベクトルの回転
            moveVecRotate();
            break;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更(常にオン状態)
        changeSeq(SEQ_GIMMICK.FLYOUT, false);

        // マップ情報取得
        m_dbParam = param;

        float    width = (m_dbParam.width / 2.0f);
        float    height = (m_dbParam.height / 2.0f);
        m_rect = new StRectF(-width, height, width, -height);

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.DMG_RIDER_FALL;
        if (m_dbParam == null) {
            m_paramD.m_pow = 5;
        }
        else {
            m_paramD.m_pow = m_dbParam.pow;
        }

        // Must follow placement of m_trans, because shot and the fall-out test measure from this
        // copy.
        m_baseTrans.Set(m_trans.x, m_trans.y);

        // 接触判定用ボックス作成
        createHitBox();
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // プレイヤー・ギミック当たり判定
        Vector2     p;
        Vector2     g;

        // The damage point is the midpoint between a point 80 above the player and a point 32
        // above the gimmick. Both branches give the same midpoint. For example, p.x 100 and g.x
        // 200 give 150.
        p = new Vector2(obj.getTrans().x, obj.getTrans().y + 80.0f);
        g = new Vector2(m_trans.x, m_trans.y + 32.0f);

        if (p.x < g.x) {
            m_paramD.m_x = p.x + (g.x - p.x) / 2;
        }
        else {
            m_paramD.m_x = g.x + (p.x - g.x) / 2;
        }
        if (p.y < g.y) {
            m_paramD.m_y = p.y + (g.y - p.y) / 2;
        }
        else {
            m_paramD.m_y = g.y + (p.y - g.y) / 2;
        }
        obj.damage(m_paramD);

        return;
    }

    // 撃ち出し
    public void shot()
    {
        // Launch starts 160 to the right and 416 below the base (64 - 480).
        m_trans.x = m_baseTrans.x + MOVE_X;
        m_trans.y = m_baseTrans.y + 64.0f - 480.0f;

        m_topFrame = 0;

        float    my = 0.0f;
        float    ty = 0.0f;

        // Simulates the climb. After n steps my is 0.3n and ty is 0.3·n(n+1)/2. ty first reaches
        // 480 at n = 57 (57·58 = 3306 ≥ 3200), giving m_topFrame 57 and a launch speed of about
        // 17.1.
        while (true) {
            my += 0.3f;
            ty += my;

            m_topFrame++;
            if (ty >= 480.0f) {
                break;
            }
        }

        // Dividing -160 by m_topFrame closes the 160 offset in that many frames. With 57 frames
        // the speed is about -2.81, so the object is back over the base x near the top of its arc.
        m_moveSpeed.x = -MOVE_X / m_topFrame;
        m_moveSpeed.y = my;

        regist();
    }

    // 移動ベクトルを三角関数で回転
    public void moveVecRotate()
    {
        // Points the sprite along the current velocity, offset by 90.
        m_rotate.z = StMath.getAngle2DU(m_moveSpeed) + 90.0f;
    }
}

//----------------------------------------
// ギミック隕石オブジェクト(接触ダメージ)
//----------------------------------------
public class RunGimMeteorObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Distance travelled in phase 2, counted by adding m_speed each frame.
    /// </summary>
    protected float      m_dist;

    protected Vector2    m_baseTrans = new Vector2();
    protected Vector2    m_moveVec = new Vector2();
    protected float      m_speed = 8.0f;
    /// <summary>
    /// Default is replaced by m_dbParam.moveCell in setup. The start point lies this far back along
    /// the path, and the run ends after twice this distance.
    /// </summary>
    protected float      m_distMax = 1136.0f;

    // コンストラクタ
    public RunGimMeteorObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }

        // フェーズ別処理
        switch (m_phase) {
        // Stays hidden at alpha 0 for 121 synced frames, then jumps back to the start of the path.
        case 0:     // データセット待ち
            m_timer++;

            if (m_timer > 120) {
                m_trans.x = m_baseTrans.x - m_moveVec.x * m_distMax;
                m_trans.y = m_baseTrans.y - m_moveVec.y * m_distMax;

                m_dist = 0;

                m_timer = 0;
                m_phase++;
            }
            break;

        case 1:
            // Fades in over 20 frames at 0.05 per frame, and becomes hittable only once fully
            // opaque.
            m_color.a += 0.05f;
            if (m_color.a >= 1.0f) {
                m_color.a = 1.0f;

                regist();

                m_phase++;
            }
            break;

        case 2:
            m_trans.x += m_moveVec.x * m_speed;
            m_trans.y += m_moveVec.y * m_speed;

            m_dist += m_speed;
            // Example: speed 8 and distMax 1136 stop after 285 frames, because 8·284 = 2272 is not
            // greater than 2272 and 8·285 = 2280 is.
            if (m_dist > (m_distMax * 2.0f)) {
                registOut();

                m_phase++;
            }
            break;

        case 3:     // リセットまで待ち
            // Fades out over 10 frames while sinking straight down by m_speed, whatever the travel
            // angle.
            m_color.a -= 0.1f;
            if (m_color.a <= 0.0f) {
                m_color.a = 0.0f;

                m_phase++;
            }
            m_trans.y -= m_speed;
            break;

        case 4:     // リセット終了
            m_color.a = 0.0f;

            m_phase = 0;
            break;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup()
    {
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.METEOR, false);

        // マップ情報取得
        m_dbParam = param;

        float    width = (m_dbParam.width / 2.0f);
        float    height = (m_dbParam.height / 2.0f);
        m_rect = new StRectF(-width, height, width, -height);

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
        m_paramD.m_pow = m_dbParam.pow;

        // Both values come from map data, so the class defaults apply only if setup is never
        // called.
        m_speed = m_dbParam.speed;
        m_distMax = m_dbParam.moveCell;

        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;

        // Starts invisible so the phase 0 wait shows nothing.
        m_color.a = 0.0f;

        // 移動先の角度から、ベクトルを算出
        m_moveVec = StMath.getAngleVecU(m_dbParam.angle);

        // 移動先の角度で画像を回転
        m_rotate.z = m_dbParam.angle;

        // 移動方向を加味して開始位置を修正
        m_trans.x -= m_moveVec.x * m_distMax;
        m_trans.y -= m_moveVec.y * m_distMax;

        // 接触判定用ボックス作成
        createHitBox();
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // プレイヤー・ギミック当たり判定
        Vector2     p;
        Vector2     g;

        p = new Vector2(obj.getTrans().x, obj.getTrans().y + 80.0f);
        g = new Vector2(m_trans.x, m_trans.y + 32.0f);

        if (p.x < g.x) {
            m_paramD.m_x = p.x + (g.x - p.x) / 2;
        }
        else {
            m_paramD.m_x = g.x + (p.x - g.x) / 2;
        }
        if (p.y < g.y) {
            m_paramD.m_y = p.y + (g.y - p.y) / 2;
        }
        else {
            m_paramD.m_y = g.y + (p.y - g.y) / 2;
        }
        obj.damage(m_paramD);
    }
}

//----------------------------------------
// ギミック岩落としオブジェクト(接触ダメージ)
//----------------------------------------
public class RunGimFallRockObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    protected float      m_speed;

    protected Vector2    m_baseTrans = new Vector2();

    /// <summary>
    /// Top falling speed. setup replaces it with m_dbParam.speed.
    /// </summary>
    protected float      m_speedMax = 12.0f;
    /// <summary>
    /// Pause between fade-in and falling, in synced frames.
    /// </summary>
    protected int        m_timeWaitMax = 60;

    // コンストラクタ
    public RunGimFallRockObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }

        // フェーズ別処理
        switch (m_phase) {
        case 0:     // データセット待ち
            m_timer++;

            // Waits 121 synced frames, then puts the rock back at its original height.
            if (m_timer > 120) {
                m_trans.y = m_baseTrans.y;
                m_timer = 0;
                m_phase++;
            }
            break;

        case 1:     // フェードイン
            // Fades in over 20 frames and registers for hits only once fully visible.
            m_color.a += 0.05f;
            if (m_color.a >= 1.0f) {
                m_color.a = 1.0f;

                regist();

                m_phase++;
            }
            break;

        case 2:     // 落下開始まで待ち
            m_timer++;

            // With the default of 60, the rock hangs for 61 synced frames before falling.
            if (m_timer > m_timeWaitMax) {
                m_timer = 0;
                m_phase++;
            }
            break;

        case 3:     // 落下処理
            // The check happens before the 0.4 is added, so the final speed can exceed m_speedMax
            // by less than 0.4.
            if (m_speed < m_speedMax) {
                m_speed += 0.4f;
            }
            m_trans.y -= m_speed;

            // Falls until 640 below its start, then stops being hittable.
            if (m_trans.y <= (m_baseTrans.y - 640.0f)) {
                registOut();

                m_phase++;
            }
            break;

        case 4:     // リセットまで待ち
            // Fades out over 10 frames while still falling at the last speed.
            m_color.a -= 0.1f;
            if (m_color.a <= 0.0f) {
                m_color.a = 0.0f;

                m_phase++;
            }
            m_trans.y -= m_speed;
            break;

        case 5:     // リセット終了
            // Clears the speed so the next drop starts again from rest.
            m_speed = 0.0f;
            m_color.a = 0.0f;

            m_phase = 0;
            break;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup()
    {
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.ROCK, false);

        // マップ情報取得
        m_dbParam = param;

        float    width = (m_dbParam.width / 2.0f);
        float    height = (m_dbParam.height / 2.0f);
        m_rect = new StRectF(-width, height, width, -height);

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
        m_paramD.m_pow = m_dbParam.pow;

        m_speedMax = m_dbParam.speed;

        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;

        m_color.a = 0.0f;

        // 接触判定用ボックス作成
        createHitBox();
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // プレイヤー・ギミック当たり判定
        Vector2     p;
        Vector2     g;

        p = new Vector2(obj.getTrans().x, obj.getTrans().y + 80.0f);
        g = new Vector2(m_trans.x, m_trans.y + 32.0f);

        if (p.x < g.x) {
            m_paramD.m_x = p.x + (g.x - p.x) / 2;
        }
        else {
            m_paramD.m_x = g.x + (p.x - g.x) / 2;
        }
        if (p.y < g.y) {
            m_paramD.m_y = p.y + (g.y - p.y) / 2;
        }
        else {
            m_paramD.m_y = g.y + (p.y - g.y) / 2;
        }
        obj.damage(m_paramD);
    }
}

//----------------------------------------
// ギミック振り子オブジェクト(接触ダメージ)
//----------------------------------------
public class RunGimPendulumObj : RunGimmickBaseObj
{
    /// <summary>
    /// Current world position of the animated collision point. hit uses it as the gimmick's
    /// position.
    /// </summary>
    protected Vector2        m_cPos = new Vector2();

    // コンストラクタ
    public RunGimPendulumObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 同期の場合、ここで判断
        if (!checkExecFrame()) {
            return;
        }
        
        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // 共通処理
    public override void updataCommon()
    {
        // Reads the "collision" part of the animation. Columns m03 and m13 of a Unity Matrix4x4
        // hold its x and y translation, so the box follows the swinging part each frame.
        SS5PrioSet      ps = getPrioSet("collision");
        // If the part is missing, both m_cPos and m_rectHit keep their previous values.
        if (ps == null) {
            return;
        }
        
        Matrix4x4       mtx = ps.mtx;
        m_cPos.x = m_trans.x + mtx.m03;
        m_cPos.y = m_trans.y + mtx.m13;

        // The stored box offsets from setup are applied around the swinging point instead of
        // around m_trans.
        m_rectHit.m_top    = m_trans.y + mtx.m13 + m_rect.m_top;
        m_rectHit.m_bottom = m_trans.y + mtx.m13 + m_rect.m_bottom;
        m_rectHit.m_left   = m_trans.x + mtx.m03 + m_rect.m_left;
        m_rectHit.m_right  = m_trans.x + mtx.m03 + m_rect.m_right;

        return;
    }

    // データセットアップ
    public override void setup()
    {
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.PENDULUM, false);

        // Unlike the timed gimmicks, the pendulum's motion comes entirely from its animation
        // ticking at the run game's rate.
        setTick(GameGlobal.m_tickAnimeRunGame);

        // マップ情報取得
        m_dbParam = param;

        float    width = (m_dbParam.width / 2.0f);
        float    height = (m_dbParam.height / 2.0f);
        m_rect = new StRectF(-width, height, width, -height);

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
        m_paramD.m_pow = m_dbParam.pow;

        // リセットフレームまでスキップ數
        setFrame(m_dbParam.delay);

        // 接触判定用ボックス作成
        createHitBox();
    }

    // 描画するかどうかの判定
    public override bool checkDraw()
    {
        // 指定エリア以外なら描画しない
        float       x = (m_trans.x - CameraManager.m_traseCamera.transform.position.x);
        float       y = (m_trans.y - CameraManager.m_traseCamera.transform.position.y);

        // Culls beyond 568 (8.875 × 64) outside the left and right display edges and 400 (6.25 ×
        // 64) outside the top and bottom.
        if (x < (DisplayPos.LEFT - 64 * 8.875f))    return false;
        if ((DisplayPos.RIGHT + 64 * 8.875f) < x)   return false;
        if (y < (DisplayPos.BOTTOM - 64 * 6.25f))   return false;
        if ((DisplayPos.TOP + 64 * 6.25f) < y)      return false;

        return true;
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // プレイヤー・ギミック当たり判定
        Vector2     p;
        Vector2     g;

        p = new Vector2(obj.getTrans().x, obj.getTrans().y + 80.0f);
        // The gimmick's reference point is the swinging collision point, so the damage position
        // follows the blade.
        g = new Vector2(m_cPos.x, m_cPos.y + 32.0f);

        if (p.x < g.x) {
            m_paramD.m_x = p.x + (g.x - p.x) / 2;
        }
        else {
            m_paramD.m_x = g.x + (p.x - g.x) / 2;
        }
        if (p.y < g.y) {
            m_paramD.m_y = p.y + (g.y - p.y) / 2;
        }
        else {
            m_paramD.m_y = g.y + (p.y - g.y) / 2;
        }
        obj.damage(m_paramD);
    }
}

//----------------------------------------
// ギミック地面トゲオブジェクト(接触ダメージ)
//----------------------------------------
public class RunGimNeedleObj : RunGimmickBaseObj
{
    protected int        m_phase;
    protected int        m_timer;

    /// <summary>
    /// Result of checkLandUD. A value of 0 runs the upward cycle in phases 0 to 3; any other value
    /// runs the mirrored cycle in phases 10 to 13.
    /// </summary>
    protected int        m_ud;

    protected Vector2    m_baseTrans = new Vector2();

    /// <summary>
    /// Wait length between moves. setup replaces it with m_dbParam.frame.
    /// </summary>
    protected int        m_timeMax = 120;

    // コンストラクタ
    public RunGimNeedleObj()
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

        // フェーズ別処理
        m_timer++;

        // m_timer rises before the switch, so it also counts during the moving phases; reaching a
        // stop resets it to 0.
        switch (m_phase) {
        case 0:     // 待機中
            if (m_timer > m_timeMax) {
                m_phase++;
            }
            break;

        case 1:
            // Rises 8 per frame and clamps at 52. This takes 7 frames, since 56 is the first step
            // above 52.
            m_trans.y += 8.0f;
            if (m_trans.y > (m_baseTrans.y + 52.0f)) {
                m_trans.y = m_baseTrans.y + 52.0f;

                m_timer = 0;
                m_phase++;

                // Spikes are registered for hits only while extended. Phase 3 unregisters them
                // when they retract.
                regist();
            }
            break;

        case 2:     // 待機中
            if (m_timer > m_timeMax) {
                m_phase++;
            }
            break;

        case 3:
            m_trans.y -= 8.0f;
            if (m_trans.y < m_baseTrans.y) {
                m_trans.y = m_baseTrans.y;

                m_timer = 0;
                m_phase = 0;

                registOut();
            }
            break;

        // Ceiling cycle: the same timing as phases 0 to 3, but the spikes move down 52 and then
        // back up.
        case 10:    // 待機中
            if (m_timer > m_timeMax) {
                m_phase++;
            }
            break;

        case 11:
            m_trans.y -= 8.0f;
            if (m_trans.y < (m_baseTrans.y - 52.0f)) {
                m_trans.y = (m_baseTrans.y - 52.0f);

                m_timer = 0;
                m_phase++;

                regist();
            }
            break;

        case 12:    // 待機中
            if (m_timer > m_timeMax) {
                m_phase++;
            }
            break;

        case 13:
            m_trans.y += 8.0f;
            if (m_trans.y > m_baseTrans.y) {
                m_trans.y = m_baseTrans.y;

                m_timer = 0;
                m_phase = 10;

                registOut();
            }
            break;
        }

        // 親オブジェクト
        base.exec();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
        // 親オブジェクト
        base.draw();
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup()
    {
    }

    // データセットアップ
    public override void setup(Db_MapEventInfo param)
    {
        // アニメSSAロード
        load(MapData.m_gimmickPath);
        
        // アニメーションシーケンス変更
        changeSeq(SEQ_GIMMICK.NEEDLE, false);

        // マップ情報取得
        m_dbParam = param;

        // 地面の状態取得
        m_ud = checkLandUD();

        if (m_ud == 0) {
            float    width = (m_dbParam.width / 2.0f);
            m_rect = new StRectF(-width, m_dbParam.height, width, 0.0f);

            // Floor spikes sit 12 higher. For ceiling spikes the sprite is turned 180 and the net
            // shift is +52 (64 - 12).
            m_trans.y += 12.0f;
        }
        else {
            m_rotate.z = 180.0f;
            m_trans.y += 64.0f;

            float    width = (m_dbParam.width / 2.0f);
            m_rect = new StRectF(-width, 0.0f, width, -m_dbParam.height);

            m_trans.y -= 12.0f;

            // Starts the ceiling cycle instead of the floor one.
            m_phase = 10;
        }

        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
        m_paramD.m_pow = m_dbParam.pow;

        // A delay no larger than the wait pre-advances the timer. With frame 120 and delay 30, the
        // first move comes after 91 synced frames instead of 121. A larger delay is ignored.
        m_timeMax = m_dbParam.frame;
        if (m_timeMax >= m_dbParam.delay) {
            m_timer = m_dbParam.delay;
        }

        // Captured after the layout offsets, so both cycles move relative to the adjusted resting
        // point.
        m_baseTrans.x = m_trans.x;
        m_baseTrans.y = m_trans.y;

        // 接触判定用ボックス作成
        createHitBox();
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // プレイヤー・ギミック当たり判定
        Vector2     p;
        Vector2     g;

        p = new Vector2(obj.getTrans().x, obj.getTrans().y + 80.0f);
        g = new Vector2(m_trans.x, m_trans.y + 32.0f);

        if (p.x < g.x) {
            m_paramD.m_x = p.x + (g.x - p.x) / 2;
        }
        else {
            m_paramD.m_x = g.x + (p.x - g.x) / 2;
        }
        if (p.y < g.y) {
            m_paramD.m_y = p.y + (g.y - p.y) / 2;
        }
        else {
            m_paramD.m_y = g.y + (p.y - g.y) / 2;
        }
        obj.damage(m_paramD);

        return;
    }
}

//----------------------------------------
// ギミック様々なダメージオブジェクト(アンドロマリウス専用)
public class RunGimDamageObj : RunGimmickBaseObj
{
    /// <summary>
    /// Set to 1 on the first successful hit. Nothing in this class sets it back.
    /// </summary>
    protected int        m_hitState;    // 0:無し 1:ヒット

    /// <summary>
    /// Objects already damaged. Nothing in this class clears it, so each object is damaged at most
    /// once.
    /// </summary>
    protected System.Collections.Generic.List<PorterBaseObj>
                         m_hitList = new System.Collections.Generic.List<PorterBaseObj>();

    // コンストラクタ
    public RunGimDamageObj()
    {
    }

    // 初期化
    public override void init()
    {
    }

    // 実行処理
    public override void exec()
    {
        // 共通処理
        updataCommon();
    }

    // 表示前処理(モデリング)
    public override void draw()
    {
    }

    // 描画直前処理
    public override void exit()
    {
        // 親オブジェクト
        base.exit();
    }

    // データセットアップ
    public override void setup()
    {
        // 基本ダメージ
        m_paramD = new DamageParam();

        m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
        // Fixed power; this setup takes no map data.
        m_paramD.m_pow = 20;
    }

    // プレイヤーに攻撃ダメージ判定があるかどうか
    public override bool checkDamage()
    {
        return true;
    }

    // 当たったとき
    public override void hit(PorterBaseObj obj)
    {
        // ヒット済み確認
        for (int ii=0; ii<m_hitList.Count; ii++) {
            // Linear scan by reference. An object seen before returns here without damage or a
            // state change.
            if (m_hitList[ii] == obj){
                // 登録済みのオブジェクトだった
                return;
            }
        }

        // リストに登録
        m_hitList.Add(obj);

        // 判定
        obj.damage(m_paramD);

        // ダメージまたは復活
        m_hitState = 1;
    }

    // ヒット状態取得
    public int checkHitState()
    {
        // Reports whether any object has been damaged since creation.
        return m_hitState;
    }
}
