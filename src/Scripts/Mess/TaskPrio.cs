//----------------------------------------------------------
//	実行順の段階
//----------------------------------------------------------
public class TaskPrio
{
	public class Prio
	{
		/// <summary>
		/// Used as an execution order, a higher value runs later in execTask.
		/// </summary>
		public const int TLC_1 = 1;
		public const int TLC_5 = 5;
	}
}
