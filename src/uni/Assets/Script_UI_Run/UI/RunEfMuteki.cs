/// <summary>
/// Plays sequence 5 of skillanim, attached to a porter. It stays while the porter keeps special
/// state 100 and its run has not ended, then fades by 0.1 alpha per frame and kills itself at zero.
/// </summary>
public class RunEfMuteki : RunEffectBaseObj
{
  private int m_phase;
  private PorterBaseObj m_porterObj;
  public override void init()
  {
  }
  public override void exec()
  {
    switch (m_phase) {
        case 0:
            if (!m_porterObj.checkCharaSpState(100)) {
                m_phase++;
            } else if (m_porterObj.checkRunEnd()) {
                m_phase++;
            }
            break;
        case 1:
            m_color.a -= 0.1f;
            if (m_color.a <= 0f) {
                kill();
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
  }
  public void setup(PorterBaseObj pobj)
  {
    this.m_porterObj = pobj;
    load("Graphics/UI_Run/anim/skillanim.bytes");
    setTransXYZ(0f, 0f, 0f);
    setCameraTrase(false);
    changeSeq(5, false);
    this.setParentObj(this.m_porterObj);
  }
}
