/*
 * A short effect that follows a porter or a fixed point. Each exec kills it when the animation
 * ends or when the optional frame countdown runs out. It then places the effect at the porter plus
 * m_offsetTrans, optionally copying the porter's y scale and z rotation. Without a porter, the
 * offset is used as the position itself. setup loads no animation; it only sets the porter, camera
 * tracing and tick.
 */
using UnityEngine;

public class RunEfOneShot : RunEffectBaseObj
{
  private PorterBaseObj m_porterObj;
  private bool m_rotateFlag = true;
  private int m_actFrame = -1;
  private Vector2 m_offsetTrans = default(Vector2);
  public override void init()
  {
  }
  public override void exec()
  {
    if (checkAnimEnd()) {
        kill();
    }
    // -1 turns the countdown off. setActFrame(3) kills the effect on the third exec, and 0 or 1
    // kills it on the first.
    if (this.m_actFrame != -1) {
        this.m_actFrame--;
        if (this.m_actFrame <= 0) {
            kill();
        }
    }
    if (this.m_porterObj != null) {
        if (this.m_porterObj.getScale().y > 0f) {
            this.setTransXYZ(this.m_porterObj.getTrans().x + this.m_offsetTrans.x, this.m_porterObj.getTrans().y + this.m_offsetTrans.y, this.m_trans.z);
            if (this.m_rotateFlag) {
                this.setScaleY(this.m_porterObj.getScale().y);
                this.setRotateZ(this.m_porterObj.getRotate().z);
            }
        } else {
            // When the porter's y scale is zero or negative, the y offset is subtracted, so the
            // effect mirrors with the porter.
            this.setTransXYZ(this.m_porterObj.getTrans().x + this.m_offsetTrans.x, this.m_porterObj.getTrans().y - this.m_offsetTrans.y, this.m_trans.z);
            if (this.m_rotateFlag) {
                this.setScaleY(this.m_porterObj.getScale().y);
                this.setRotateZ(this.m_porterObj.getRotate().z);
            }
        }
    } else {
        this.setTransXYZ(this.m_offsetTrans.x, this.m_offsetTrans.y, this.m_trans.z);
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
  public void setup(PorterBaseObj pobj = null)
  {
    this.m_porterObj = pobj;
    setCameraTrase(false);
    setTick(GameGlobal.m_tickAnimeRunGame);
  }
  public void setPorter(PorterBaseObj pobj)
  {
    this.m_porterObj = pobj;
  }
  public void setOffsetTrans(float x, float y)
  {
    this.m_offsetTrans.x = x;
    this.m_offsetTrans.y = y;
  }
  public void setOffsetTransX(float x)
  {
    this.m_offsetTrans.x = x;
  }
  public void setOffsetTransY(float y)
  {
    this.m_offsetTrans.y = y;
  }
  public void setRotateFlag(bool flag)
  {
    this.m_rotateFlag = flag;
  }
  public void setActFrame(int frame)
  {
    this.m_actFrame = frame;
  }
}
