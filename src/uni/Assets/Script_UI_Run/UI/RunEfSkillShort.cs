/*
 * Plays sequence 6 of skillanim once, attached 96 above a porter, and kills itself when the
 * animation ends. It draws only when the porter's checkDraw allows.
 */
using UnityEngine;

public class RunEfSkillShort : RunEffectBaseObj
{
  private PorterBaseObj m_porterObj;
  private bool m_rotateFlag = true;
  private Vector2 m_offsetTrans = default(Vector2);
  public override void init()
  {
  }
  public override void exec()
  {
    if (checkAnimEnd()) {
        kill();
    }
    base.exec();
  }
  public override void draw()
  {
    if (!this.m_porterObj.checkDraw()) {
        return;
    }
    base.draw();
  }
  public override void exit()
  {
  }
  public void setup(PorterBaseObj pobj)
  {
    this.m_porterObj = pobj;
    this.m_offsetTrans.x = 0f;
    this.m_offsetTrans.y = 96f;
    load("Graphics/UI_Run/anim/skillanim.bytes");
    // The offset is applied once here, as the position relative to the parent porter.
    this.setTransXYZ(this.m_offsetTrans.x, this.m_offsetTrans.y, 0f);
    setCameraTrase(false);
    changeSeq(6, false);
    this.setParentObj(this.m_porterObj);
  }
  public void setOffsetTrans(float x, float y)
  {
    this.m_offsetTrans.x = x;
    this.m_offsetTrans.y = y;
  }
  public void setRotateFlag(bool flag)
  {
    this.m_rotateFlag = flag;
  }
}
