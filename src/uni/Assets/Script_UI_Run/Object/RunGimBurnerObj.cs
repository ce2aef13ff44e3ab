/*
 * A map gimmick that deals NORMAL damage and cycles its registration with MapData. Its animation
 * plays until frame 65. It then unregisters, freezes with tick 0 and waits, and after that it
 * restarts the sequence and registers again. setup sizes the hit rectangle from the map event's
 * width and height. When checkLandUD finds no floor below, setup turns the rectangle and sprite
 * upside down and raises the gimmick by 64.
 */
using UnityEngine;

public class RunGimBurnerObj : RunGimmickBaseObj
{
  protected int m_phase;
  protected int m_timer;
  protected int m_wait = 120;
  public override void init()
  {
  }
  public override void exec()
  {
    // Skips the whole update, base.exec included, unless MapData.m_gimExecFlag is 1, so m_timer
    // only counts frames where gimmicks run.
    if (!checkExecFrame()) {
        return;
    }
    switch (m_phase) {
        case 0:
            if (getFrame() > 65) {
                registOut();
                m_tick = 0f;
                m_phase++;
            }
            break;
        case 1:
            m_timer++;
            // The test is strictly greater, so with m_wait 120 the pause lasts 121 counted frames.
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
    changeSeq(11, false);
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
    m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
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
    // The damage point is the midpoint between the porter point (80 above the porter) and the
    // burner point (64 above the burner). For example, a porter at (100,0) and a burner at (200,0)
    // give (150,72).
    Vector2 vector = new Vector2(obj.getTrans().x, obj.getTrans().y + 80f);
    Vector2 vector2 = new Vector2(this.m_trans.x, this.m_trans.y + 64f);
    if (vector.x < vector2.x)
    {
      this.m_paramD.m_x = vector.x + (vector2.x - vector.x) / 2f;
    }
    else
    {
      this.m_paramD.m_x = vector2.x + (vector.x - vector2.x) / 2f;
    }
    if (vector.y < vector2.y)
    {
      this.m_paramD.m_y = vector.y + (vector2.y - vector.y) / 2f;
    }
    else
    {
      this.m_paramD.m_y = vector2.y + (vector.y - vector2.y) / 2f;
    }
    obj.damage(this.m_paramD);
  }
}
