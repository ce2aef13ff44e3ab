/*
 * Plays sequence 5 of RunEffect with a sound, attached 96 above a porter. When the animation ends
 * the effect stays alive but skips exec and draw. It also draws only when the porter's checkDraw
 * allows.
 */
using UnityEngine;

public class RunEfPoison : RunEffectBaseObj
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
        return;
    }
    base.exec();
  }
  public override void draw()
  {
    if (checkAnimEnd()) {
        return;
    }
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
    load("Graphics/UI_Run/anim/RunEffect.bytes");
    this.setTransXYZ(this.m_offsetTrans.x, this.m_offsetTrans.y, 0f);
    setCameraTrase(false);
    changeSeq(5, false);
    this.setParentObj(this.m_porterObj);
    StSound.playSe(41);
  }
  /// <summary>
  /// Replays the sequence and sound only once the previous run has ended; a call mid-animation does
  /// nothing.
  /// </summary>
  public void restart()
  {
    if (checkAnimEnd()) {
        changeSeq(5, false);
        StSound.playSe(41);
    }
  }
}
