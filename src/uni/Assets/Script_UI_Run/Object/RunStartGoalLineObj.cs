//----------------------------------------------------------
//	スタートライン・ゴールライン
//----------------------------------------------------------
public class RunStartGoalLineObj : RunGimmickBaseObj
{
	public void setupStart() { setupLine(0); }
	public void setupGoal() { setupLine(1); }

	/// <summary>
	/// type picks the START_GOAL sub-sequence, 0 for start and 1 for goal; no hit rect or damage is
	/// set.
	/// </summary>
	protected void setupLine(int type)
	{
		load(MapData.m_gimmickPath);
		changeSeq2(SEQ_GIMMICK.START_GOAL, type, false);
	}
}
