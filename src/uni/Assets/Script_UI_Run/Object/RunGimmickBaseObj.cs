/*
 * Base class for run-game map gimmicks. Each exec rebuilds the world hit rectangle from m_rect
 * plus the position. In survival or medal mode it may also kill the gimmick once it falls far
 * behind the camera, and it updates the optional hit-box object. m_registFlag tracks registration
 * in MapData's gimmick list so each add and remove happens only once, and exit unregisters.
 * Subclasses override setup, checkDamage and hit. The helpers cover screen culling, floor
 * detection, distance to the player and the cleaner's absorption area.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunGimmickBaseObj : SS5AnimeObj
{
  /// <summary>
  /// Stays -1 unless ghostObj assigns an id.
  /// </summary>
  protected int m_ghostID = -1;
  protected Db_MapEventInfo m_dbParam;
  /// <summary>
  /// m_rect is an offset from m_trans; m_rectHit is the world-space copy that updataCommon
  /// rebuilds.
  /// </summary>
  protected StRectF m_rect = new StRectF();
  protected StRectF m_rectHit = new StRectF();
  /// <summary>
  /// Guards regist and registOut so MapData never gets a duplicate add or remove.
  /// </summary>
  protected bool m_registFlag;
  protected bool m_ghostSimpleFlag;
  protected int m_hitType;
  protected int m_typeBit;
  protected DamageParam m_paramD;
  protected TexObj m_hitBoxObj;
  public override void init()
  {
  }
  public override void exec()
  {
    base.exec();
    updataCommon();
    distanceOverDelete();
    if (m_hitBoxObj != null)
    {
      updataHitBox();
      m_hitBoxObj.exec();
    }
  }
  public override void draw()
  {
    if (!checkDraw())
    {
      return;
    }
    base.draw();
    // The hit box is drawn only while the gimmick is registered with MapData.
    if (m_hitBoxObj != null && m_registFlag)
    {
      m_hitBoxObj.draw();
    }
  }
  public override void exit()
  {
    registOut();
  }
  public virtual void regist()
  {
    if (!m_registFlag)
    {
      MapData.gimmickAdd(this);
      m_registFlag = true;
    }
  }
  public virtual void registOut()
  {
    if (m_registFlag)
    {
      MapData.gimmickRemove(this);
      m_registFlag = false;
    }
  }
  public virtual void setup()
  {
  }
  public virtual void setup(Db_MapEventInfo param)
  {
    m_dbParam = param;
  }
  /// <summary>
  /// For example, m_rect (-40,70,40,0) at position (500,200) gives left 460, right 540, top 270 and
  /// bottom 200.
  /// </summary>
  public virtual void updataCommon()
  {
    m_rectHit.m_top = m_trans.y + m_rect.m_top;
    m_rectHit.m_bottom = m_trans.y + m_rect.m_bottom;
    m_rectHit.m_left = m_trans.x + m_rect.m_left;
    m_rectHit.m_right = m_trans.x + m_rect.m_right;
  }
  public virtual bool checkExecFrame()
  {
    if (MapData.m_gimExecFlag == 1)
    {
      return true;
    }
    return false;
  }
  public virtual bool checkDamage()
  {
    return false;
  }
  public virtual bool checkAttackObject()
  {
    return false;
  }
  public virtual StRectF getRectHit()
  {
    return m_rectHit;
  }
  public virtual void hit(PorterBaseObj obj)
  {
  }
  public int getHitType()
  {
    return m_hitType;
  }
  public virtual Vector2 getMoveOneFrame()
  {
    return default(Vector2);
  }
  public void setRect(float l, float t, float r, float b)
  {
    m_rect.set(l, t, r, b);
  }
  public void setDamageParam(DamageParam param)
  {
    m_paramD = param;
  }
  /// <summary>
  /// Culls by position relative to the camera, with margins of 512 to the left and right and 256
  /// above and below the DisplayPos edges.
  /// </summary>
  public virtual bool checkDraw()
  {
    float x = m_trans.x - CameraManager.m_traseCamera.transform.position.x;
    float y = m_trans.y - CameraManager.m_traseCamera.transform.position.y;
    if (x < DisplayPos.LEFT - 512f)
    {
      return false;
    }
    if (DisplayPos.RIGHT + 512f < x)
    {
      return false;
    }
    if (y < DisplayPos.BOTTOM - 256f)
    {
      return false;
    }
    if (DisplayPos.TOP + 256f < y)
    {
      return false;
    }
    return true;
  }
  /// <summary>
  /// Tests a 128-unit vertical segment centred on the position against each front floor line. It
  /// returns 0 on the first crossing, which means the gimmick stands upright. It returns 1 when no
  /// line crosses, including when the list is empty, and subclasses then flip the gimmick.
  /// </summary>
  public virtual int checkLandUD()
  {
    int num = 0;
    List<TiledMapHitLineData> list = null;
    Vector2 s = new Vector2(m_trans.x, m_trans.y + 64f);
    Vector2 e = new Vector2(m_trans.x, m_trans.y - 64f);
    num = MapData.m_tiledData.m_hitLineFrontFloorData.Count;
    list = MapData.m_tiledData.m_hitLineFrontFloorData;
    for (int i = 0; i < num; i++)
    {
      Vector2 s2 = new Vector2((float)list[i].s_x, (float)list[i].s_y);
      Vector2 e2 = new Vector2((float)list[i].e_x, (float)list[i].e_y);
      if (StMath.checkIntersectLineAndLine(s, e, s2, e2))
      {
        return 0;
      }
    }
    return 1;
  }
  public float getDistPlayer()
  {
    Vector2 a = new Vector2(m_trans.x, m_trans.y);
    Vector2 b = new Vector2(MapData.m_targetObj.getTrans().x, MapData.m_targetObj.getTrans().y);
    return Vector2.Distance(a, b);
  }
  /// <summary>
  /// Returns -1 when the gimmick is left of the player; an equal x still counts as in front and
  /// gives the distance.
  /// </summary>
  public float getDistPlayerFront()
  {
    Vector2 a = new Vector2(m_trans.x, m_trans.y);
    Vector2 b = new Vector2(MapData.m_targetObj.getTrans().x, MapData.m_targetObj.getTrans().y);
    if (a.x < b.x)
    {
      return -1f;
    }
    return Vector2.Distance(a, b);
  }
  /// <summary>
  /// Kills the gimmick once its x is 1136 or more behind the camera x; in other modes nothing is
  /// deleted here.
  /// </summary>
  public virtual void distanceOverDelete()
  {
    if (MapData.m_mode == RUNGAME_STRUCT.MODE.SURVIVAL || MapData.m_mode == RUNGAME_STRUCT.MODE.MEDAL)
    {
      if (m_trans.x + 1136f <= CameraManager.m_traseCamera.transform.position.x)
      {
        kill();
      }
    }
  }
  public void ghostObj(int id)
  {
    m_ghostSimpleFlag = true;
    m_ghostID = id;
    setSkipDraw(true);
  }
  /// <summary>
  /// The bounds are strict, so a position exactly on an edge is outside; the result is false
  /// whenever m_cleanerFlag is 0.
  /// </summary>
  public virtual bool checkAbsorption()
  {
    if (MapData.m_cleanerFlag == 0)
    {
      return false;
    }
    if (MapData.m_cleanerArea.m_left < m_trans.x && m_trans.x < MapData.m_cleanerArea.m_right && MapData.m_cleanerArea.m_bottom < m_trans.y && m_trans.y < MapData.m_cleanerArea.m_top)
    {
      return true;
    }
    return false;
  }
  /// <summary>
  /// Spawns a separate animation that copies the current sequence and position onto the "RUN" task
  /// manager; this gimmick itself is not killed here.
  /// </summary>
  public virtual void createAbsorptionObj()
  {
    RunAbsorptionObj runAbsorptionObj = new RunAbsorptionObj();
    runAbsorptionObj.load(getAnimPath());
    runAbsorptionObj.changeSeq2(getSeqNum(), getSeq2Num(), false);
    runAbsorptionObj.setTransXYZ(m_trans.x, m_trans.y, 0f);
    runAbsorptionObj.setup();
    runAbsorptionObj.setCameraTrase(false);
    TaskManager manager = TaskManBinder.getManager("RUN");
    manager.addTail(runAbsorptionObj, 3, TaskPrio.Prio.TLC_1);
  }
  public void createHitBox()
  {
  }
  public virtual void updataHitBox()
  {
  }
}
