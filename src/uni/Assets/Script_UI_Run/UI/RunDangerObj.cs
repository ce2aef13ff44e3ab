/*
 * A warning animation pinned to a base position. It fades in while the porter is vertically near
 * that position and fades out otherwise, and it is held at least 128 above the screen bottom. Once
 * its x falls below the porter's x plus 256, it fades out completely and kills itself.
 */
using UnityEngine;

public class RunDangerObj : SS5AnimeObj
{
  private int m_phase;
  private PorterBaseObj m_porterObj;
  private Vector3 m_baseTrans = default(Vector3);
  public override void init()
  {
  }
  public override void exec()
  {
    // The base position is restored every frame, so the bottom clamp below never builds up.
    m_trans.x = m_baseTrans.x;
    m_trans.y = m_baseTrans.y;
    m_trans.z = m_baseTrans.z;
    float num = m_trans.y - CameraManager.m_traseCamera.transform.position.y;
    if (num < DisplayPos.BOTTOM + 128f)
    {
      // For example, a height of BOTTOM+100 relative to the camera is raised by 28, to BOTTOM+128.
      m_trans.y += DisplayPos.BOTTOM + 128f - num;
    }
    switch (m_phase)
    {
      case 0:
        if (checkDraw())
        {
          if (m_color.a < 1f)
          {
            m_color.a += 0.1f;
          }
        }
        else if (m_color.a > 0f)
        {
          m_color.a -= 0.1f;
        }
        if (m_trans.x < m_porterObj.getTrans().x + 256f)
        {
          m_phase++;
        }
        break;
      case 1:
        m_color.a -= 0.1f;
        if (m_color.a <= 0f)
        {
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
    m_porterObj = pobj;
    load("Graphics/UI_Run/anim/skillanim2.bytes");
    setCameraTrase(false);
    changeSeq(0, false);
    m_color.a = 0f;
  }
  public void setBaseTransXYZ(float x, float y, float z)
  {
    m_baseTrans.Set(x, y, z);
  }
  /// <summary>
  /// Visible while the porter's y lies between 128 below and 480 above the base y, inclusive.
  /// </summary>
  public bool checkDraw()
  {
    float y = m_porterObj.getTrans().y;
    if (y + 128f < m_baseTrans.y)
    {
      return false;
    }
    if (y > m_baseTrans.y + 480f)
    {
      return false;
    }
    return true;
  }
}
