/// <summary>
/// Keeps at most one fog effect for the run game in m_spFogObj. itemFog either resets the existing
/// fog or creates one, queues it on the "RUN" task manager and plays a sound. itemFogFinish asks
/// the fog to finish, and exec kills it and clears the reference once it reports inactive.
/// </summary>
public class RunEffectManager
{
  public static SpFogObj m_spFogObj = null;

  public static void init()
  {
    m_spFogObj = null;
  }

  public static void exec()
  {
    if (m_spFogObj != null && !m_spFogObj.isActive())
    {
      m_spFogObj.kill();
      m_spFogObj = null;
    }
  }

  public static void itemFog()
  {
    if (RunEffectManager.m_spFogObj != null)
    {
      RunEffectManager.m_spFogObj.reset();
    }
    else
    {
      TaskManager manager = TaskManBinder.getManager("RUN");
      RunEffectManager.m_spFogObj = new SpFogObj();
      RunEffectManager.m_spFogObj.setup();
      manager.addTail(RunEffectManager.m_spFogObj, 7, TaskPrio.Prio.TLC_5);
      StSound.playSe(43);
    }
  }

  public static void itemFogFinish()
  {
    if (RunEffectManager.m_spFogObj != null)
    {
      RunEffectManager.m_spFogObj.finish();
    }
  }
}
