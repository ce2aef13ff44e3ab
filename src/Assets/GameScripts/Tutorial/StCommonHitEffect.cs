//----------------------------------------------------------
//	共通エフェクト (Ss3Res/common.bytes のシーケンス)
//----------------------------------------------------------
public class StCommonHitEffect
{
	public enum ANIME_SEQ
	{
		/// <summary>
		/// The values are used as sequence numbers as they stand, so they must match the animation
		/// data.
		/// </summary>
		STAR_BASE = 15,
		STAR = 16,
	}
}
