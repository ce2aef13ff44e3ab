//--------------------------------------------
// 全体の定義
//--------------------------------------------
public class GlobalDefine
{
	// 走行エフェクトID
	public static class RunEfId
	{
		/// <summary>
		/// The only constant in RunEfId, and a const, so its value is compiled into every caller;
		/// changing it means rebuilding the code that reads it.
		/// </summary>
		public const int DMG_WORLD = 0;		// 地形ダメージ
	}
}
