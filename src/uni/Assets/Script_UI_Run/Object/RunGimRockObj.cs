/*
 * A static obstacle gimmick with no phase cycle that deals NORMAL damage on contact. setup() gives
 * it a fixed rectangle and power 120. setup(param) sizes the rectangle from the map event, flips
 * the gimmick when it has no floor below, takes the power from the event and calls createHitBox.
 */
using UnityEngine;

public class RunGimRockObj : RunGimmickBaseObj
{
  public override void init()
  {
  }
  public override void exec()
  {
    base.exec();
  }
  public override void draw()
  {
    base.draw();
  }
  public override void exit()
  {
    base.exit();
  }
  public override void setup()
  {
    // The rectangle is relative to position, spanning x -40..40 and y 0..70; updataCommon turns it
    // into world space every frame.
    this.m_rect = new StRectF(-40f, 70f, 40f, 0f);
    load(MapData.m_gimmickPath);
    this.changeSeq(13, false);
    this.m_paramD = new DamageParam();
    this.m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
    this.m_paramD.m_pow = 120;
  }
  public override void setup(Db_MapEventInfo param)
  {
    this.m_dbParam = param;
    load(MapData.m_gimmickPath);
    this.changeSeq(13, false);
    int num = checkLandUD();
    if (num == 0)
    {
      float num2 = (float)((double)this.m_dbParam.width / 2.0);
      this.m_rect = new StRectF(-num2, (float)this.m_dbParam.height, num2, 0f);
    }
    else
    {
      this.m_rotate.z = 180f;
      this.m_trans.y += 64f;
      float num3 = (float)((double)this.m_dbParam.width / 2.0);
      this.m_rect = new StRectF(-num3, 0f, num3, (float)(-(float)this.m_dbParam.height));
    }
    this.m_paramD = new DamageParam();
    this.m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
    this.m_paramD.m_pow = this.m_dbParam.pow;
    createHitBox();
  }
  public override bool checkDamage()
  {
    return true;
  }
  public override void hit(PorterBaseObj obj)
  {
    Vector2 vector = new Vector2(obj.getTrans().x, obj.getTrans().y + 80f);
    // The rock point sits 32 above its position. A porter at (0,0) and a rock at (100,0) give the
    // damage point (50,56).
    Vector2 vector2 = new Vector2(this.m_trans.x, this.m_trans.y + 32f);
    if (vector.x < vector2.x)
    {
      this.m_paramD.m_x = vector.x + (vector2.x - vector.x) / 2f;
    }
    else
    {
      this.m_paramD.m_x = vector2.x + (vector.x - vector2.x) / 2f;
    }
    if (vector.y < vector2.y)
    {
      this.m_paramD.m_y = vector.y + (vector2.y - vector.y) / 2f;
    }
    else
    {
      this.m_paramD.m_y = vector2.y + (vector.y - vector2.y) / 2f;
    }
    obj.damage(this.m_paramD);
  }
}
