//----------------------------------------------------------
//	重力ギミック (触れたランナーの重力を5秒変える)
//----------------------------------------------------------
public class RunGimmickGravityObj : RunGimmickBaseObj
{
	// type 0:重力低下 1:重力増加
	public void setup(int type)
	{
		load(MapData.m_gimmickPath);
		changeSeq2(SEQ_GIMMICK.GRAVITY, type, false);
		setRect(-32f, 64f, 32f, 0f);

		m_paramD = new DamageParam();
		// Type 0 gives EF_GRAVITY_U and any other value gives EF_GRAVITY_D, while changeSeq2 uses
		// type directly as the sub-sequence index.
		m_paramD.m_category = type == 0 ? DamageParam.CATEGORY.EF_GRAVITY_U : DamageParam.CATEGORY.EF_GRAVITY_D;
		// The effect lasts a fixed 5 seconds, converted to frames, whatever the map event holds.
		m_paramD.m_pow = RaceDefine.convertSecondToFrame(5);	// 効果フレーム数
	}

	public override void hit(PorterBaseObj obj)
	{
		obj.damage(m_paramD);
	}
}
