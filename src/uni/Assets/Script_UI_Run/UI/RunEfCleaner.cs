/// <summary>
/// The cleaner effect attached to a porter. It plays an opening sequence, holds sequence 2 while
/// the porter has special state 120, then plays sequence 1 in reverse and kills itself. During the
/// hold it sets MapData.m_cleanerFlag and finishes any fog every frame. It also publishes the
/// absorption area and point from its world matrix every frame.
/// </summary>
public class RunEfCleaner : RunEffectBaseObj
{
  private int m_phase;
  private int m_timer;
  private PorterBaseObj m_porterObj;
  public override void init()
  {
  }
  public override void exec()
  {
    switch (m_phase) {
    case 0:
      if (checkAnimEnd()) {
        changeSeq(2, false);
        m_phase++;
      }
      break;
    case 1:
      if (!m_porterObj.checkCharaSpState(120)) {
        changeSeqRevers(1, false);
        m_phase++;
      }
      MapData.m_cleanerFlag = 1;
      RunEffectManager.itemFogFinish();
      break;
    case 2:
      // Clears the flag so gimmicks stop being absorbed while the closing animation plays.
      MapData.m_cleanerFlag = 0;
      if (checkAnimEnd()) {
        kill();
        m_phase++;
      }
      break;
    }
    base.exec();
    // With a world x of 1000, the area spans x 496 to 2200; the point sits 64 right of and 48
    // below the effect.
    MapData.m_cleanerArea.m_left = m_mat.m03 - 568f + 64f;
    MapData.m_cleanerArea.m_right = m_mat.m03 + 1136f + 64f;
    MapData.m_cleanerArea.m_bottom = m_mat.m13 - 640f - 48f;
    MapData.m_cleanerArea.m_top = m_mat.m13 + 640f - 48f;
    MapData.m_cleanerPoint.x = m_mat.m03 + 64f;
    MapData.m_cleanerPoint.y = m_mat.m13 - 48f;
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
    m_porterObj = pobj;
    load("Graphics/UI_Run/anim/RunItemEffect.bytes");
    setTransXYZ(224f, 64f, 0f);
    setCameraTrase(false);
    changeSeq(1, false);
    setTick(GameGlobal.m_tickAnimeRunGame);
    setParentObj(m_porterObj);
  }
}
