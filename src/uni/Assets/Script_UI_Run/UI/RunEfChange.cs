/// <summary>
/// Plays sequence 2 of skillanim2 once, attached to a porter 80 above it at the run-game tick, and
/// kills itself when the animation ends.
/// </summary>
public class RunEfChange : RunEffectBaseObj
{
  private int m_phase;
  private PorterBaseObj m_porterObj;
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
    base.draw();
  }
  public override void exit()
  {
  }
  public void setup(PorterBaseObj pobj)
  {
    this.m_porterObj = pobj;
    load("Graphics/UI_Run/anim/skillanim2.bytes");
    setTransXYZ(0f, 80f, 0f);
    setCameraTrase(false);
    changeSeq(2, false);
    this.setParentObj(this.m_porterObj);
    setTick(GameGlobal.m_tickAnimeRunGame);
  }
}
