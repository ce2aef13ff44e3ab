//----------------------------------------------------------
//	リスポン地点の目印
//----------------------------------------------------------
public class RunCheckPointObj : RunGimmickBaseObj
{
	/// <summary>
	/// This is the parameterless setup, so no map event data, hit rect or damage is set here.
	/// </summary>
	public override void setup()
	{
		load(MapData.m_gimmickPath);
		changeSeq(SEQ_GIMMICK.CHECK_POINT, false);
	}
}
