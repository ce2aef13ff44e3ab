//----------------------------------------------------------
//	タスクの標準の実行順・描画順 (通常と上乗せ)
//----------------------------------------------------------
public class TaskCtrlMain
{
	/// <summary>
	/// MAX equals the number of real entries, so it can size TaskManager's lists.
	/// </summary>
	public enum UP { NORMAL, OVER, MAX }
	public enum DRAW { NORMAL, OVER, MAX }
}
