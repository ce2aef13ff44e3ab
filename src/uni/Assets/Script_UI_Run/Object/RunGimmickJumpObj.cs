//----------------------------------------------------------
//	ジャンプ台 (触れたランナーを pow の力で打ち上げる)
//----------------------------------------------------------
public class RunGimmickJumpObj : RunGimmickBaseObj
{
	public override void setup(Db_MapEventInfo param)
	{
		base.setup(param);
		load(MapData.m_gimmickPath);
		changeSeq(SEQ_GIMMICK.JUMP, false);
		setRect(-32f, 32f, 32f, 0f);

		m_paramD = new DamageParam();
		m_paramD.m_category = DamageParam.CATEGORY.EF_JUMP_FORCE;
		// The launch strength comes from the map event's pow, and hit hands the same DamageParam
		// to each runner touching the pad.
		m_paramD.m_pow = param.pow;
	}

	public override void hit(PorterBaseObj obj)
	{
		obj.damage(m_paramD);
	}
}
