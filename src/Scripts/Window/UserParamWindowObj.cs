/*
 * Shows a user status panel: current and maximum stamina with a fill gauge, a minute:second
 * countdown for stamina recovery, and currency counts. The home layout adds a rank gauge, the
 * rank, the experience still needed and the user name. setup must run first: it picks one of two
 * layouts, creates each child object with this object as its parent, and seeds the cached values
 * from UserInfo. Each exec then reads UserInfo, moves the shown stamina one step toward the live
 * value, writes only changed values to the child number objects, and runs every child. draw paints
 * the children in a fixed order, and exit unregisters the plus button.
 */
using UnityEngine;

public class UserParamWindowObj : BaseObj {
  /// <summary>
  /// Layout chosen by setup. UPWTYPE.HOME builds the detailed layout, and any other value builds
  /// the simple one.
  /// </summary>
  protected int m_type;

  /// <summary>
  /// Stamina values currently on screen. exec moves each by at most one per call toward the live
  /// UserInfo value, so a jump from 10 to 13 is shown as 11, 12 and 13 over three calls.
  /// </summary>
  protected int m_staminaShowNow;
  protected int m_staminaShowMax;

  /// <summary>
  /// Stamina values last written to the number objects and gauge. They are compared with the shown
  /// values so the children are only rewritten when a step happened. Both setups replace the -1
  /// start values.
  /// </summary>
  protected int m_staminaNow = -1;
  protected int m_staminaMax = -1;
  /// <summary>
  /// Recovery seconds last split into the minute and second digits. The digits are only rewritten
  /// when the live value differs from this.
  /// </summary>
  protected int m_recSec = -1;

  /// <summary>
  /// Currency values last written to their number objects. Setup leaves these at -1, so the first
  /// exec writes each present number again unless the count itself is -1.
  /// </summary>
  protected int m_keepSpherePay = -1;
  protected int m_keepSphereFree = -1;
  protected int m_keepMoney = -1;
  protected int m_keepCrystal = -1;

  protected SS5AnimeObj m_baseObj;
  protected MenuButtonObj m_plusButtonObj;

  /// <summary>
  /// The rank gauge and its background exist only in the home layout. The cost gauge pair exists in
  /// both layouts.
  /// </summary>
  protected SS5GaugeObj m_gaugeRankObj;
  protected SS5AnimeObj m_gaugeFilterRankObj;
  protected SS5GaugeObj m_gaugeCostObj;
  protected SS5AnimeObj m_gaugeFilterCostObj;

  /// <summary>
  /// Rank, rank experience and name are created only by setupHome, and crystal only by setupSimple.
  /// That is why exec and draw check every child for null.
  /// </summary>
  protected NumObj m_numRankObj;
  protected NumObj m_numRankExpObj;
  protected NumObj m_numSpherePayObj;
  protected NumObj m_numSphereFreeObj;
  protected NumObj m_numMoneyObj;
  protected NumObj m_numCrystalObj;
  protected NumObj m_numCostNowObj;
  protected NumObj m_numCostMaxObj;
  protected SS5AnimeObj m_numCostSlashObj;
  protected NumObj m_numCostTimeMinuteObj;
  protected NumObj m_numCostTimeSecondObj;
  protected SS5AnimeObj m_numCostTimeColonOjb;

  protected FontObj m_nameObj;

  public UserParamWindowObj() {
  }

  public override void init() {
  }

  /// <summary>
  /// Per-frame update. It requires setup first: m_gaugeCostObj is used without a null check
  /// whenever the stamina values change, and before setup the -1 cache differs from the zero shown
  /// values, so that branch would run.
  /// </summary>
  public override void exec() {
    int staminaNow = UserInfo.getStamina();
    int staminaMax = UserInfo.STAMINA_MAX;
    int recSec = UserInfo.getStaminaOneRecoverTime();

    if (staminaNow < m_staminaShowNow) {
      m_staminaShowNow--;
    }
    else if (staminaNow > m_staminaShowNow) {
      m_staminaShowNow++;
    }

    // The maximum is stepped the same way, so a raised stamina cap also counts up by one per call.
    if (staminaMax < m_staminaShowMax) {
      m_staminaShowMax--;
    }
    else if (staminaMax > m_staminaShowMax) {
      m_staminaShowMax++;
    }

    // Numbers and gauge are only rewritten after a step. Placement is set again after each setNum,
    // in the same order setup uses.
    if (m_staminaNow != m_staminaShowNow || m_staminaMax != m_staminaShowMax) {
      m_staminaNow = m_staminaShowNow;
      m_staminaMax = m_staminaShowMax;

      if (m_numCostNowObj != null) {
        m_numCostNowObj.setNum(m_staminaNow);
        m_numCostNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
      }

      if (m_numCostMaxObj != null) {
        m_numCostMaxObj.setNum(m_staminaMax);
        m_numCostMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
      }

      // The fill is capped at a full gauge when stamina exceeds the maximum, so 120 of 100 shows 1
      // rather than 1.2. Otherwise 45 of 100 gives 0.45.
      if (m_staminaNow > m_staminaMax) {
        m_gaugeCostObj.setGauge(1);
      }
      else {
        m_gaugeCostObj.setGauge((float)m_staminaNow / (float)m_staminaMax);
      }
    }

    // For example, 125 seconds splits into 2 minutes and 5 seconds. Setup stores the current value
    // here but leaves both digit objects at 0, so the digits first change when the live recovery
    // time next differs.
    if (m_recSec != recSec) {
      m_recSec = recSec;

      int min = m_recSec / 60;
      int sec = m_recSec % 60;

      if (m_numCostTimeMinuteObj != null) {
        m_numCostTimeMinuteObj.setNum(min, false);
      }

      if (m_numCostTimeSecondObj != null) {
        m_numCostTimeSecondObj.setNum(sec, false);
      }
    }

    // Each currency is refreshed only when its object exists and the live value changed. In the
    // home layout the crystal object is null, so that block is skipped.
    if (m_numSpherePayObj != null && m_keepSpherePay != UserInfo.SPHERE_PAY) {
      m_keepSpherePay = UserInfo.SPHERE_PAY;
      m_numSpherePayObj.setNum(UserInfo.SPHERE_PAY);
    }

    if (m_numSphereFreeObj != null && m_keepSphereFree != UserInfo.SPHERE_FREE) {
      m_keepSphereFree = UserInfo.SPHERE_FREE;
      m_numSphereFreeObj.setNum(UserInfo.SPHERE_FREE);
    }

    if (m_numMoneyObj != null && m_keepMoney != UserInfo.MONEY) {
      m_keepMoney = UserInfo.MONEY;
      m_numMoneyObj.setNum(UserInfo.MONEY);
    }

    if (m_numCrystalObj != null && m_keepCrystal != UserInfo.CRYSTAL) {
      m_keepCrystal = UserInfo.CRYSTAL;
      m_numCrystalObj.setNum(UserInfo.CRYSTAL);
    }

    // Runs before the children's exec calls. Each child was given this object as its parent in
    // setup.
    calcMatrix();

    // Every child is advanced each frame, whether or not its value changed.
    if (m_gaugeRankObj != null)
      m_gaugeRankObj.exec();
    if (m_gaugeFilterRankObj != null)
      m_gaugeFilterRankObj.exec();

    if (m_gaugeCostObj != null)
      m_gaugeCostObj.exec();

    if (m_gaugeFilterCostObj != null)
      m_gaugeFilterCostObj.exec();

    if (m_baseObj != null)
      m_baseObj.exec();

    if (m_plusButtonObj != null) {
      m_plusButtonObj.exec();
    }

    if (m_numRankObj != null) {
      m_numRankObj.exec();
    }

    if (m_numRankExpObj != null) {
      m_numRankExpObj.exec();
    }

    if (m_numSpherePayObj != null) {
      m_numSpherePayObj.exec();
    }
    if (m_numSphereFreeObj != null) {
      m_numSphereFreeObj.exec();
    }
    if (m_numMoneyObj != null) {
      m_numMoneyObj.exec();
    }
    if (m_numCrystalObj != null) {
      m_numCrystalObj.exec();
    }
    if (m_numCostNowObj != null) {
      m_numCostNowObj.exec();
    }
    if (m_numCostMaxObj != null) {
      m_numCostMaxObj.exec();
    }
    if (m_numCostSlashObj != null) {
      m_numCostSlashObj.exec();
    }
    if (m_numCostTimeMinuteObj != null) {
      m_numCostTimeMinuteObj.exec();
    }
    if (m_numCostTimeSecondObj != null) {
      m_numCostTimeSecondObj.exec();
    }
    if (m_numCostTimeColonOjb != null) {
      m_numCostTimeColonOjb.exec();
    }

    if (m_nameObj != null)
      m_nameObj.exec();
  }

  public override void draw() {
    // Children are drawn in a fixed order that differs from exec: each gauge background comes
    // before its gauge, then the base frame, the plus button, the numbers and separators, and the
    // name last.
    if (m_gaugeFilterRankObj != null)
      m_gaugeFilterRankObj.draw();
    if (m_gaugeRankObj != null)
      m_gaugeRankObj.draw();

    if (m_gaugeFilterCostObj != null)
      m_gaugeFilterCostObj.draw();

    if (m_gaugeCostObj != null)
      m_gaugeCostObj.draw();

    if (m_baseObj != null)
      m_baseObj.draw();

    if (m_plusButtonObj != null) {
      m_plusButtonObj.draw();
    }
    if (m_numRankObj != null) {
      m_numRankObj.draw();
    }
    if (m_numRankExpObj != null) {
      m_numRankExpObj.draw();
    }
    if (m_numSpherePayObj != null) {
      m_numSpherePayObj.draw();
    }
    if (m_numSphereFreeObj != null) {
      m_numSphereFreeObj.draw();
    }
    if (m_numMoneyObj != null) {
      m_numMoneyObj.draw();
    }
    if (m_numCrystalObj != null) {
      m_numCrystalObj.draw();
    }
    if (m_numCostNowObj != null) {
      m_numCostNowObj.draw();
    }
    if (m_numCostMaxObj != null) {
      m_numCostMaxObj.draw();
    }
    if (m_numCostSlashObj != null) {
      m_numCostSlashObj.draw();
    }
    if (m_numCostTimeMinuteObj != null) {
      m_numCostTimeMinuteObj.draw();
    }
    if (m_numCostTimeSecondObj != null) {
      m_numCostTimeSecondObj.draw();
    }
    if (m_numCostTimeColonOjb != null) {
      m_numCostTimeColonOjb.draw();
    }
    if (m_nameObj != null)
      m_nameObj.draw();
  }

  public override void exit() {
    // Undoes the regist call made on the plus button in either setup. No other child is
    // registered.
    if (m_plusButtonObj != null) {
      m_plusButtonObj.registOut();
    }
  }

  
  /* =================================================================
   * Setup
   */
  public void setup(int type = (int)UPWTYPE.HOME) {
    // The default argument selects the home layout. Any value other than UPWTYPE.HOME falls
    // through to setupSimple.
    m_type = type;

    if (m_type == (int)UPWTYPE.HOME) {
      setupHome();
    }
    else {
      setupSimple();
    }
  }

  // 詳細ウィンドウ
  public void setupHome() {
    // Base
    m_baseObj = new SS5AnimeObj();
    // Every child loads the same animation file and picks its piece by sequence. Positions are
    // relative to this object, which each child takes as its parent.
    m_baseObj.load("Graphics/UI/anim/common.bytes");
    m_baseObj.setTransXYZ(0, 0, 0);
    m_baseObj.changeSeq((int)Anim.BTN_USER_PARAM, false);
    m_baseObj.setParentObj(this);

    // スフィアボタン
    m_plusButtonObj = new MenuButtonObj();
    m_plusButtonObj.load("Graphics/UI/anim/common.bytes");
    m_plusButtonObj.setTransXYZ(-106, 20, 0);
    m_plusButtonObj.changeSeq((int)Anim.BTN_USER_PARAM_PLUS);
    m_plusButtonObj.setParentObj(this);
    m_plusButtonObj.setSize(64, 64);
    // Registered under a label here and unregistered in exit.
    m_plusButtonObj.regist("スフィア購入");

    // ランクゲージ下地
    m_gaugeFilterRankObj = new SS5AnimeObj();
    m_gaugeFilterRankObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeFilterRankObj.setTransXYZ(-169, -20, 0);
    // Each background and its gauge sit 68 apart in x: -169 and -237 here, 311 and 243 for cost,
    // and 203 and 135 in the simple layout. Keep that offset when moving either one.
    m_gaugeFilterRankObj.setScaleX(136);
    m_gaugeFilterRankObj.changeSeq((int)Anim.GAUGE_BG_STAMINA, false);
    m_gaugeFilterRankObj.setParentObj(this);

    // ランクゲージ
    m_gaugeRankObj = new SS5GaugeObj();
    m_gaugeRankObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeRankObj.setTransXYZ(-237, -20, 0);
    // Starts full and is overwritten by the rank progress computed near the end of this method.
    m_gaugeRankObj.setGauge(1.0f);
    m_gaugeRankObj.setDiagonal(-10);
    m_gaugeRankObj.changeSeq((int)Anim.GAUGE_STAMINA, false);
    m_gaugeRankObj.setParentObj(this);

    // スタミナゲージ下地
    m_gaugeFilterCostObj = new SS5AnimeObj();
    m_gaugeFilterCostObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeFilterCostObj.setTransXYZ(311, -20, 0);
    m_gaugeFilterCostObj.setScaleX(136);
    m_gaugeFilterCostObj.changeSeq((int)Anim.GAUGE_BG_STAMINA, false);
    m_gaugeFilterCostObj.setParentObj(this);

    // スタミナゲージ
    m_gaugeCostObj = new SS5GaugeObj();
    m_gaugeCostObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeCostObj.setTransXYZ(243, -20, 0);
    // Starts empty and is set from stamina at the end of this method.
    m_gaugeCostObj.setGauge(0);
    m_gaugeCostObj.setDiagonal(-10);
    m_gaugeCostObj.changeSeq((int)Anim.GAUGE_CHARGE, false);
    m_gaugeCostObj.setParentObj(this);

    // ランク
    m_numRankObj = new NumObj(3, 14);
    m_numRankObj.load("Graphics/UI/anim/common.bytes");
    m_numRankObj.setNumTransXYZ(-354, -20, 0);
    m_numRankObj.setNumSeq((int)Anim.NUM_02);
    // Rank, experience and the rank gauge are set only during setup. exec never refreshes them.
    m_numRankObj.setNum(UserInfo.RANK);
    m_numRankObj.setParentObj(this);

    // 経験値
    int next = DatabaseManager.getRankNextExp(UserInfo.RANK) - UserInfo.EXP;
    // Experience still needed for the next rank, clamped so it never shows negative. For example,
    // threshold 250 with EXP 260 gives -10, which is shown as 0.
    if (next < 0) {
      next = 0;
    }
    m_numRankExpObj = new NumObj(8, 14);
    m_numRankExpObj.load("Graphics/UI/anim/common.bytes");
    m_numRankExpObj.setNumTransXYZ(-130, -20, 0);
    m_numRankExpObj.setNumSeq((int)Anim.NUM_02);
    m_numRankExpObj.setNum(next);
    m_numRankExpObj.setParentObj(this);
    

    // しふぁー（有償）
    m_numSpherePayObj = new NumObj(6, 14);
    m_numSpherePayObj.load("Graphics/UI/anim/common.bytes");
    m_numSpherePayObj.setNumTransXYZ(-44, 21, 0);
    m_numSpherePayObj.setNumSeq((int)Anim.NUM_02);
    m_numSpherePayObj.setNum(UserInfo.SPHERE_PAY);
    m_numSpherePayObj.setParentObj(this);

    // にふぁー（無償）
    m_numSphereFreeObj = new NumObj(6, 14);
    m_numSphereFreeObj.load("Graphics/UI/anim/common.bytes");
    m_numSphereFreeObj.setNumTransXYZ(116, 21, 0);
    m_numSphereFreeObj.setNumSeq((int)Anim.NUM_02);
    m_numSphereFreeObj.setNum(UserInfo.SPHERE_FREE);
    m_numSphereFreeObj.setParentObj(this);

    // やらあー
    m_numMoneyObj = new NumObj(9, 14);
    m_numMoneyObj.load("Graphics/UI/anim/common.bytes");
    m_numMoneyObj.setNumTransXYZ(284, 21, 0);
    m_numMoneyObj.setNumSeq((int)Anim.NUM_02);
    m_numMoneyObj.setNum(UserInfo.MONEY);
    m_numMoneyObj.setParentObj(this);

    // コストの現在値
    m_numCostNowObj = new NumObj(3, 14);
    m_numCostNowObj.load("Graphics/UI/anim/common.bytes");
    // The current value is placed to the right at x 106 and the maximum to the left at x 134, on
    // either side of the slash at 120.
    m_numCostNowObj.setNumTransXYZ(106, -20, 0);
    m_numCostNowObj.setNumSeq((int)Anim.NUM_02);    
    m_numCostNowObj.setNum(UserInfo.getStamina());
    m_numCostNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
    m_numCostNowObj.setParentObj(this);

    // コストの最大値
    m_numCostMaxObj = new NumObj(3, 14);
    m_numCostMaxObj.load("Graphics/UI/anim/common.bytes");
    m_numCostMaxObj.setNumTransXYZ(134, -20, 0);
    m_numCostMaxObj.setNumSeq((int)Anim.NUM_02);
    m_numCostMaxObj.setNum(UserInfo.STAMINA_MAX);
    m_numCostMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
    m_numCostMaxObj.setParentObj(this);

    // スラッシュ
    m_numCostSlashObj = new SS5AnimeObj();
    m_numCostSlashObj.load("Graphics/UI/anim/common.bytes");
    m_numCostSlashObj.setTransXYZ(120, -20, 0);
    // The slash and the colon each show a single frame of the same number sequence the digits use,
    // not a separate animation.
    m_numCostSlashObj.changeSeq2((int)Anim.NUM_02, 11, false);
    m_numCostSlashObj.setParentObj(this);

    // 時間/分
    m_numCostTimeMinuteObj = new NumObj(1, 14);
    m_numCostTimeMinuteObj.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeMinuteObj.setNumTransXYZ(362, -20, 0);
    m_numCostTimeMinuteObj.setNumSeq((int)Anim.NUM_02);
    // Both time digits start at 0. exec only rewrites them once the recovery time changes after
    // setup.
    m_numCostTimeMinuteObj.setNum(0);
    m_numCostTimeMinuteObj.setParentObj(this);

    // 時間/秒
    m_numCostTimeSecondObj = new NumObj(2, 14);
    m_numCostTimeSecondObj.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeSecondObj.setNumTransXYZ(390, -20, 0);
    m_numCostTimeSecondObj.setNumSeq((int)Anim.NUM_02);
    m_numCostTimeSecondObj.setNum(0, false);
    m_numCostTimeSecondObj.setParentObj(this);

    // 時間/コロン
    m_numCostTimeColonOjb = new SS5AnimeObj();
    m_numCostTimeColonOjb.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeColonOjb.setTransXYZ(376, -20, 0);
    m_numCostTimeColonOjb.changeSeq2((int)Anim.NUM_02, 10, false);
    m_numCostTimeColonOjb.setParentObj(this);

    // ユーザー名
    m_nameObj = new FontObj();
    m_nameObj.setTransXYZ(-350, 22, -1);
    m_nameObj.setPlacement(FontObj.PLACE.LEFT);
    m_nameObj.setParentObj(this);
    m_nameObj.setSize(22);
    m_nameObj.setColor(1, 1, 1, 1);
    m_nameObj.setShadow(FontObj.SHADOW.EDGE);
    m_nameObj.setShadowColor(0, 0, 0, 1);
    // The name text is set only here. exec never reads UserInfo.NAME again.
    m_nameObj.text(UserInfo.NAME);


    // ランクゲージのセットアップ
    float max = DatabaseManager.getRankNextExp(UserInfo.RANK) - DatabaseManager.getRankNextExp(UserInfo.RANK - 1);
    // Progress within the current rank spans from the previous rank's threshold to this rank's.
    // For example, thresholds 100 and 250 with EXP 160 give now 60 and max 150, a 0.4 fill.
    float now = UserInfo.EXP - DatabaseManager.getRankNextExp(UserInfo.RANK - 1);

    
    // カンストなら変更
    if (DatabaseManager.getRankNextExp(UserInfo.RANK) == 0) {
      now = 0;
      max = 100;
      
    }

    m_gaugeRankObj.setGauge(now / max);

    DebugLog.Log(now);
    DebugLog.Log(max);


    // コスト/回復のセットアップ
    int staminaNow = UserInfo.getStamina();
    int staminaMax = UserInfo.STAMINA_MAX;
    int recSec = UserInfo.getStaminaOneRecoverTime();
    int recMin = recSec / 60;
    int recSecExcludeMin = recSec % 60;

    // The shown and cached stamina values start equal to the live ones, so the first exec neither
    // counts up from 0 nor rewrites the numbers.
    m_staminaNow = m_staminaShowNow = staminaNow;
    m_staminaMax = m_staminaShowMax = staminaMax;
    m_recSec = recSec;
    if (m_staminaNow > m_staminaMax) {
      m_gaugeCostObj.setGauge(1);
    }
    else {
      m_gaugeCostObj.setGauge((float)m_staminaNow / (float)m_staminaMax);
    }
  }

  // シンプルウィンドウ
  public void setupSimple() {

    // 全て下げる
    float adjust = -4;

    // Base
    m_baseObj = new SS5AnimeObj();
    m_baseObj.load("Graphics/UI/anim/common.bytes");
    // The base uses its own y of -5. Every other child adds adjust to its y, so the plus button's
    // 20 becomes 16.
    m_baseObj.setTransXYZ(0, -5, 0);
    // This layout has no rank gauge, rank numbers or name. Those fields stay null here.
    m_baseObj.changeSeq((int)Anim.BTN_USER_PARAM_SIMPLE, false);
    m_baseObj.setParentObj(this);

    // スフィアボタン
    m_plusButtonObj = new MenuButtonObj();
    m_plusButtonObj.load("Graphics/UI/anim/common.bytes");
    m_plusButtonObj.setTransXYZ(-294, 20 + adjust, 0);
    m_plusButtonObj.changeSeq((int)Anim.BTN_USER_PARAM_PLUS);
    m_plusButtonObj.setParentObj(this);
    m_plusButtonObj.setSize(64, 64);
    m_plusButtonObj.regist("スフィア購入");

    // スタミナゲージ下地
    m_gaugeFilterCostObj = new SS5AnimeObj();
    m_gaugeFilterCostObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeFilterCostObj.setTransXYZ(203, -22 + adjust, 0);
    m_gaugeFilterCostObj.setScaleX(136);
    m_gaugeFilterCostObj.changeSeq((int)Anim.GAUGE_BG_STAMINA, false);
    m_gaugeFilterCostObj.setParentObj(this);

    // スタミナゲージ
    m_gaugeCostObj = new SS5GaugeObj();
    m_gaugeCostObj.load("Graphics/UI/anim/common.bytes");
    m_gaugeCostObj.setTransXYZ(135, -22 + adjust, 0);
    m_gaugeCostObj.setGauge(0);
    m_gaugeCostObj.setDiagonal(-10);
    m_gaugeCostObj.changeSeq((int)Anim.GAUGE_CHARGE, false);
    m_gaugeCostObj.setParentObj(this);

    // しふぁー（有償）
    m_numSpherePayObj = new NumObj(6, 14);
    m_numSpherePayObj.load("Graphics/UI/anim/common.bytes");
    m_numSpherePayObj.setNumTransXYZ(-232, 20 + adjust, 0);
    m_numSpherePayObj.setNumSeq((int)Anim.NUM_02);
    m_numSpherePayObj.setNum(UserInfo.SPHERE_PAY);
    m_numSpherePayObj.setParentObj(this);

    // にふぁー（無償）
    m_numSphereFreeObj = new NumObj(6, 14);
    m_numSphereFreeObj.load("Graphics/UI/anim/common.bytes");
    m_numSphereFreeObj.setNumTransXYZ(-72, 20 + adjust, 0);
    m_numSphereFreeObj.setNumSeq((int)Anim.NUM_02);
    m_numSphereFreeObj.setNum(UserInfo.SPHERE_FREE);
    m_numSphereFreeObj.setParentObj(this);

    // やらあー
    m_numMoneyObj = new NumObj(9, 14);
    m_numMoneyObj.load("Graphics/UI/anim/common.bytes");
    m_numMoneyObj.setNumTransXYZ(92, 21 + adjust, 0);
    m_numMoneyObj.setNumSeq((int)Anim.NUM_02);
    m_numMoneyObj.setNum(UserInfo.MONEY);
    m_numMoneyObj.setParentObj(this);

    // crystal
    m_numCrystalObj = new NumObj(9, 14);
    // The crystal count exists only in this layout. exec therefore checks it for null before
    // comparing it with m_keepCrystal.
    m_numCrystalObj.load("Graphics/UI/anim/common.bytes");
    m_numCrystalObj.setNumTransXYZ(-264, -20 + adjust, 0);
    m_numCrystalObj.setNumSeq((int)Anim.NUM_02);
    m_numCrystalObj.setNum(UserInfo.CRYSTAL);
    m_numCrystalObj.setParentObj(this);

    // コストの現在値
    m_numCostNowObj = new NumObj(3, 14);
    m_numCostNowObj.load("Graphics/UI/anim/common.bytes");
    m_numCostNowObj.setNumTransXYZ(-4, -20 + adjust, 0);
    m_numCostNowObj.setNumSeq((int)Anim.NUM_02);
    m_numCostNowObj.setNum(UserInfo.getStamina());
    m_numCostNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
    m_numCostNowObj.setParentObj(this);

    // コストの最大値
    m_numCostMaxObj = new NumObj(3, 14);
    m_numCostMaxObj.load("Graphics/UI/anim/common.bytes");
    m_numCostMaxObj.setNumTransXYZ(24, -20 + adjust, 0);
    m_numCostMaxObj.setNumSeq((int)Anim.NUM_02);
    m_numCostMaxObj.setNum(UserInfo.STAMINA_MAX);
    m_numCostMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
    m_numCostMaxObj.setParentObj(this);

    // スラッシュ
    m_numCostSlashObj = new SS5AnimeObj();
    m_numCostSlashObj.load("Graphics/UI/anim/common.bytes");
    m_numCostSlashObj.setTransXYZ(10, -20 + adjust, 0);
    m_numCostSlashObj.changeSeq2((int)Anim.NUM_02, 11, false);
    m_numCostSlashObj.setParentObj(this);

    // 時間/分
    m_numCostTimeMinuteObj = new NumObj(1, 14);
    m_numCostTimeMinuteObj.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeMinuteObj.setNumTransXYZ(252, -20 + adjust, 0);
    m_numCostTimeMinuteObj.setNumSeq((int)Anim.NUM_02);
    m_numCostTimeMinuteObj.setNum(0);
    m_numCostTimeMinuteObj.setParentObj(this);

    // 時間/秒
    m_numCostTimeSecondObj = new NumObj(2, 14);
    m_numCostTimeSecondObj.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeSecondObj.setNumTransXYZ(280, -20 + adjust, 0);
    m_numCostTimeSecondObj.setNumSeq((int)Anim.NUM_02);
    m_numCostTimeSecondObj.setNum(0, false);
    m_numCostTimeSecondObj.setParentObj(this);

    // 時間/コロン
    m_numCostTimeColonOjb = new SS5AnimeObj();
    m_numCostTimeColonOjb.load("Graphics/UI/anim/common.bytes");
    m_numCostTimeColonOjb.setTransXYZ(266, -20 + adjust, 0);
    m_numCostTimeColonOjb.changeSeq2((int)Anim.NUM_02, 10, false);
    m_numCostTimeColonOjb.setParentObj(this);


    // 値のセットアップ
    int staminaNow = UserInfo.getStamina();
    int staminaMax = UserInfo.STAMINA_MAX;
    int recSec = UserInfo.getStaminaOneRecoverTime();
    int recMin = recSec / 60;
    int recSecExcludeMin = recSec % 60;

    // Same cache seeding as setupHome, so the gauge matches the numbers before the first exec.
    m_staminaNow = m_staminaShowNow = staminaNow;
    m_staminaMax = m_staminaShowMax = staminaMax;
    m_recSec = recSec;
    if (m_staminaNow > m_staminaMax) {
      m_gaugeCostObj.setGauge(1);
    }
    else {
      m_gaugeCostObj.setGauge((float)m_staminaNow / (float)m_staminaMax);
    }
  }
}
