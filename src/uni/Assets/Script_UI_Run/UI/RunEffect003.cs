/// <summary>
/// Spins and drifts left, then drops a small damage or poison hit area. After a hit or a timeout it
/// plays a burst with a wider hit area, removes the hit area and kills itself. The exec phases run
/// 0, 1, 2, and the hit area follows the effect every frame.
/// </summary>
public class RunEffect003 : RunEffectBaseObj
{
  private int m_type;
  private int m_phase;
  private int m_timer;
  private int m_regChk;
  private float m_rotateZ;
  private PorterBaseObj m_porterObj;
  private RunGimDamageObj m_damageGim;
  public override void init()
  {
  }
  public override void exec()
  {
    switch (m_phase) {
        case 0:
            setTransX(m_trans.x - 1f);
            // The spin is 12 degrees per frame and wraps past 360, so 372 becomes 12.
            m_rotateZ += 12f;
            if (m_rotateZ > 360f) {
                m_rotateZ -= 360f;
            }
            setRotateZ(m_rotateZ);
            m_timer++;
            // Phase 0 lasts at most 60 frames. At frame 10 the hit area is created, and a hit
            // (state 1) ends the phase early.
            if (m_timer > 60) {
                m_phase++;
            } else {
                if (m_timer == 10) {
                    if (m_type == 0) {
                        addGimDamage();
                    } else {
                        addGimPoison();
                    }
                    m_regChk = 1;
                }
                if (m_damageGim != null && m_damageGim.checkHitState() == 1) {
                    m_phase++;
                }
            }
            break;
        case 1:
            if (m_regChk == 0) {
                MapData.gimmickAdd(m_damageGim);
                m_regChk = 1;
            }
            setRotateZ(0f);
            changeSeq(1, false);
            // The hit area widens from 64x64 to 256x256 for the burst.
            m_damageGim.setRect(-128f, 128f, 128f, -128f);
            m_phase++;
            break;
        case 2:
            // The hit area is unregistered from MapData only here, once the burst animation ends.
            if (checkAnimEnd()) {
                MapData.gimmickRemove(m_damageGim);
                kill();
            }
            break;
    }
    base.exec();
    // The hit area is moved to the effect's position and updated. It stays null before frame 10.
    if (m_damageGim != null) {
        m_damageGim.setTransXYZ(m_trans.x, m_trans.y, 0f);
        m_damageGim.exec();
    }
  }
  public override void draw()
  {
    base.draw();
  }
  public override void exit()
  {
  }
  public void setup(PorterBaseObj pobj, int id, int type = 0)
  {
    // A type of 0 selects the damage hit area, and any other value selects poison.
    m_porterObj = pobj;
    m_type = type;
  }
  /// <summary>
  /// Creates a 64x64 area centred on the effect that deals normal damage with power 50, and
  /// registers it with MapData immediately.
  /// </summary>
  public void addGimDamage()
  {
    DamageParam damageParam = new DamageParam();
    damageParam.m_pow = 50;
    damageParam.m_category = DamageParam.CATEGORY.NORMAL;
    m_damageGim = new RunGimDamageObj();
    m_damageGim.setup();
    m_damageGim.setDamageParam(damageParam);
    m_damageGim.setRect(-32f, 32f, 32f, -32f);
    MapData.gimmickAdd(m_damageGim);
  }
  /// <summary>
  /// Works like addGimDamage but uses power 0 with the poison category.
  /// </summary>
  public void addGimPoison()
  {
    DamageParam damageParam = new DamageParam();
    damageParam.m_pow = 0;
    damageParam.m_category = DamageParam.CATEGORY.POISON;
    m_damageGim = new RunGimDamageObj();
    m_damageGim.setup();
    m_damageGim.setDamageParam(damageParam);
    m_damageGim.setRect(-32f, 32f, 32f, -32f);
    MapData.gimmickAdd(m_damageGim);
  }
}
