/*
 * Works like the burner gimmick: it drops its MapData registration after animation frame 58, waits
 * m_wait+1 counted frames, then restarts and registers again. It uses sequence 10 and deals POISON
 * damage, with the power taken from the map event.
 */
using UnityEngine;

public class RunGimPoisonObj : RunGimmickBaseObj
{
  protected int m_phase;
  protected int m_timer;
  protected int m_wait = 120;
  public override void init()
  {
  }
  public override void exec()
  {
    if (!checkExecFrame()) {
        return;
    }
    switch (m_phase) {
        case 0:
            // A lower frame threshold than the burner, so the harmless pause starts earlier in the
            // animation.
            if (getFrame() > 58) {
                registOut();
                m_tick = 0f;
                m_phase++;
            }
            break;
        case 1:
            m_timer++;
            if (m_timer > m_wait) {
                changeSeq(getSeqNum(), false);
                regist();
                m_timer = 0;
                m_tick = GameGlobal.m_tickAnimeRunGame;
                m_phase = 0;
            }
            break;
    }
    base.exec();
  }
  public override void draw()
  {
    base.draw();
  }
  public override void exit()
  {
    base.exit();
  }
  public override void setup(Db_MapEventInfo param)
  {
    load(MapData.m_gimmickPath);
    changeSeq(10, false);
    setTick(GameGlobal.m_tickAnimeRunGame);
    m_dbParam = param;
    int a = checkLandUD();
    if (a == 0) {
        float b = m_dbParam.width / 2f;
        m_rect = new StRectF(-b, (float)m_dbParam.height, b, 0f);
    } else {
        m_rotate.z = 180f;
        m_trans.y += 64f;
        float c = m_dbParam.width / 2f;
        m_rect = new StRectF(-c, 0f, c, (float)(-(float)m_dbParam.height));
    }
    m_paramD = new DamageParam();
    m_paramD.m_category = DamageParam.CATEGORY.POISON;
    if (m_dbParam == null) {
        m_paramD.m_pow = 50;
    } else {
        m_paramD.m_pow = m_dbParam.pow;
    }
    createHitBox();
  }
  public override bool checkDamage()
  {
    return true;
  }
  public override void hit(PorterBaseObj obj)
  {
    // Unlike the burner and rock, this does not set m_x or m_y, so the damage keeps whatever
    // position the parameter already held.
    obj.damage(m_paramD);
  }
}
