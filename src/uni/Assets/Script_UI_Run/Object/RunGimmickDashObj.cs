//----------------------------------------------------------
//	個人無敵ダッシュ (触れたランナーを frame の間 無敵で加速させる)
//----------------------------------------------------------
public class RunGimmickDashObj : RunGimmickBaseObj
{
	public override void setup(Db_MapEventInfo param)
	{
		base.setup(param);
		load(MapData.m_gimmickPath);
		changeSeq(SEQ_GIMMICK.DASH, false);
		setRect(0f, 64f, 64f, 0f);

		m_paramD = new DamageParam();
		m_paramD.m_category = DamageParam.CATEGORY.EF_DASH_FORCE;
		// m_pow takes the event's frame count, and every hit passes this same DamageParam instance
		// to the touching runner's damage.
		m_paramD.m_pow = param.frame;
	}

	public override void hit(PorterBaseObj obj)
	{
		obj.damage(m_paramD);
	}
}
