//----------------------------------------------------------
//	タイトル演出 (title.bytes のシーケンス)
//----------------------------------------------------------
public class TitlePerformanceAnimeObj
{
	/// <summary>
	/// Cell indices inside the title animation, given as fixed values.
	/// </summary>
	public enum CELL
	{
		TOUCH_SCREEN = 11,
		RESOURCE_REPAIR = 12,
	}
}
