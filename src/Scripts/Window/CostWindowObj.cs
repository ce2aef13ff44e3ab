/*
 * Shows the player's stamina as "now/max" and the time to the next single recovery, on top of a
 * base animation. setup must run before exec or draw, because it creates the base and both text
 * objects and seeds every value from UserInfo. Each exec moves the shown numbers one step toward
 * the real ones, rewrites text only when something changed, then runs the children.
 */
using UnityEngine;

public class CostWindowObj : BaseObj {
  /// <summary>
  /// Displayed stamina, which moves at most one unit per exec toward the real value, so changes
  /// count up or down over frames.
  /// </summary>
  protected int m_staminaShowNow;
  protected int m_staminaShowMax;

  protected SS5AnimeObj m_baseObj;
  protected FontObj m_costObj;
  protected FontObj m_recTimeObj;

  /// <summary>
  /// Values last written into the text, starting at -1.
  /// </summary>
  protected int m_staminaNow = -1;
  protected int m_staminaMax = -1;
  protected int m_recSec = -1;

  public CostWindowObj() {
  }

  public override void init() {
  }

  public override void exec() {
    int staminaNow = UserInfo.getStamina();
    int staminaMax = UserInfo.STAMINA_MAX;
    int recSec = UserInfo.getStaminaOneRecoverTime();

    // Example: real stamina 10 with 7 shown becomes 8, 9, then 10 over three frames.
    if (staminaNow < m_staminaShowNow) {
      m_staminaShowNow--;
    }
    else if (staminaNow > m_staminaShowNow) {
      m_staminaShowNow++;
    }

    if (staminaMax < m_staminaShowMax) {
      m_staminaShowMax--;
    }
    else if (staminaMax > m_staminaShowMax) {
      m_staminaShowMax++;
    }

    // Text is rebuilt only when the shown pair has moved since the last write.
    if (m_staminaNow != m_staminaShowNow || m_staminaMax != m_staminaShowMax) {
      m_staminaNow = m_staminaShowNow;
      m_staminaMax = m_staminaShowMax;

      m_costObj.text(m_staminaNow.ToString() + "/" + m_staminaMax.ToString());
    }

    if (m_recSec != recSec) {
      m_recSec = recSec;

      // Example: 125 seconds gives 2 and 5, written as "2:05".
      int min = m_recSec / 60;
      int sec = m_recSec % 60;
      m_recTimeObj.text(string.Format("{0}:{1:00}", min, sec));
    }

    calcMatrix();

    m_baseObj.exec();

    if (m_costObj != null)
      m_costObj.exec();

    if (m_recTimeObj != null)
      m_recTimeObj.exec();
  }

  public override void draw() {
    m_baseObj.draw();

    if (m_costObj != null)
      m_costObj.draw();

    if (m_recTimeObj != null)
      m_recTimeObj.draw();
  }

  public override void exit() {
  }

  
  /* =================================================================
   * Setup
   */
  public void setup() {
    // Base
    m_baseObj = new SS5AnimeObj();
    m_baseObj.load("Graphics/Ss5Res/anim/common.bytes");
    m_baseObj.setTransXYZ(0,0,0);
    m_baseObj.changeSeq((int)Anim.COSTWINDOW_BASE, false);
    m_baseObj.setParentObj(this);

    // コスト
    m_costObj = new FontObj();
    m_costObj.setTransXYZ(16, 13, -1);
    m_costObj.setPlacement(FontObj.PLACE.LEFT);
    m_costObj.setParentObj(this);
    m_costObj.setSize(22);
    m_costObj.setColor(0, 0, 0, 1);
    m_costObj.text(string.Empty);

    // 時間
    m_recTimeObj = new FontObj();
    m_recTimeObj.setTransXYZ(148, 13, -1);
    m_recTimeObj.setPlacement(FontObj.PLACE.LEFT);
    m_recTimeObj.setParentObj(this);
    m_recTimeObj.setSize(22);
    m_recTimeObj.setColor(0, 0, 0, 1);
    m_recTimeObj.text(string.Empty);


    // 値のセットアップ
    int staminaNow = UserInfo.getStamina();
    int staminaMax = UserInfo.STAMINA_MAX;
    int recSec = UserInfo.getStaminaOneRecoverTime();
    int recMin = recSec / 60;
    int recSecExcludeMin = recSec % 60;

    // Shown and written values start equal to the real ones, so the window opens without counting
    // up from zero.
    m_staminaNow = m_staminaShowNow = staminaNow;
    m_staminaMax = m_staminaShowMax = staminaMax;
    m_costObj.text(m_staminaNow.ToString() + "/" + m_staminaMax.ToString());

    m_recSec = recSec;
    m_recTimeObj.text(string.Format("{0}:{1:00}", recMin, recSecExcludeMin));
  }
}
