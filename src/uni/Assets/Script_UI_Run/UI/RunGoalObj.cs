//----------------------------------------------------------
//	ゴール演出 (GOAL と順位)
//----------------------------------------------------------
public class RunGoalObj : SS5AnimeObj
{
	protected SS5AnimeObj	m_rankObj;

	public override void exec()
	{
		base.exec();
		// The rank object is updated and drawn only through these calls. Calling them before setup
		// would fail, because m_rankObj stays null until then.
		m_rankObj.exec();
	}

	public override void draw()
	{
		base.draw();
		m_rankObj.draw();
	}

	public void setup(int rank)
	{
		load(PATH_ANIM.RUN_SIGNAL);
		changeSeq(3, false);
		setTick(GameGlobal.m_tickAnimeRunGame);

		m_rankObj = new SS5AnimeObj();
		m_rankObj.load(PATH_ANIM.RUN_UI);
		// A rank of 1 selects sub-sequence 0, and the rank image sits 128 units below, placed
		// relative to this object as its parent.
		m_rankObj.changeSeq2(26, rank - 1, false);
		m_rankObj.setTransXYZ(0f, -128f, 0f);
		m_rankObj.setParentObj(this);
	}

	// 演出終了
	public bool checkFinish()
	{
		return checkAnimEnd();
	}
}
