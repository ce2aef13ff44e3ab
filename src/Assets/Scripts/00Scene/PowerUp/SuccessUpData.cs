//--------------------------------------------
// 強化の成功度
//--------------------------------------------
public class SuccessUpData
{
	// 結果( 演出のシーケンス番号 )
	public enum ResultSituation
	{
		/// <summary>
		/// Only member, with value 0 as the first enum entry.
		/// </summary>
		NORMAL,
	}
}
