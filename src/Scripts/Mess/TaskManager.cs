/*
 * Keeps tasks in two arrays of lists, one indexed by execution order and one by draw order, so a
 * task added here sits in one list of each. execTask and drawTask walk the lists from index 0
 * upward and run each task that is not killed or skipped. Killed tasks stay listed until
 * removeKillFlagTask calls their exit and drops them. Both passes iterate over a snapshot, so
 * tasks added or removed during a pass do not disturb it and newly added ones first run next pass.
 */
using System.Collections.Generic;

//----------------------------------------------------------
//	タスク管理 (実行順・描画順ごとのリスト)
//----------------------------------------------------------
public class TaskManager
{
	/// <summary>
	/// Called with each draw order index just before that order's tasks are drawn.
	/// </summary>
	public delegate void DrawCallBack(int order);

	// 重ね描きの描画順
	public enum OVL
	{
		MAPOVL = 8,		// マップの上 (天候など)
	}

	public DrawCallBack m_drawCallBack = null;

	List<BaseTask>[] m_drawList;
	List<BaseTask>[] m_execList;
	/// <summary>
	/// Bit i set skips execution order i. Only orders 0 to 31 can be skipped; a flag of 0x2 skips
	/// order 1.
	/// </summary>
	uint m_execSkipFlag = 0;		// 止める実行順のビット

	public TaskManager(int execMax, int drawMax)
	{
		// Every order passed later must be below these sizes, or the list lookup throws.
		m_drawList = new List<BaseTask>[drawMax];
		m_execList = new List<BaseTask>[execMax];
		for (int i = 0; i < drawMax; i++) m_drawList[i] = new List<BaseTask>();
		for (int i = 0; i < execMax; i++) m_execList[i] = new List<BaseTask>();
	}

	//----------------------------------------------------------
	//	登録
	//----------------------------------------------------------
	public void addTail(BaseTask task, int execOrder, int drawOrder)
	{
		add(task, execOrder, drawOrder, false);
	}

	public void addHead(BaseTask task, int execOrder, int drawOrder)
	{
		add(task, execOrder, drawOrder, true);
	}

	void add(BaseTask task, int execOrder, int drawOrder, bool head)
	{
		// The task records its orders before insertion, and init runs only after it is in both
		// lists.
		task.setDrawOrder(drawOrder);
		task.setExecOrder(execOrder);
		if (head) { m_drawList[drawOrder].Insert(0, task); m_execList[execOrder].Insert(0, task); }
		else { m_drawList[drawOrder].Add(task); m_execList[execOrder].Add(task); }
		task.init();
	}

	// 指定タスクの後ろに登録
	public void addTaskBack(BaseTask task, BaseTask back)
	{
		List<BaseTask> draw = m_drawList[back.getDrawOrder()];
		List<BaseTask> exec = m_execList[back.getExecOrder()];
		task.setDrawOrder(back.getDrawOrder());
		task.setExecOrder(back.getExecOrder());
		// If back is missing from a list, IndexOf gives -1 and the new task lands at that list's
		// head.
		draw.Insert(draw.IndexOf(back) + 1, task);
		exec.Insert(exec.IndexOf(back) + 1, task);
		task.init();
	}

	public void remove(BaseTask task)
	{
		// Every list is searched because the task's stored orders are not consulted. exit is not
		// called here, unlike the kill path.
		foreach (List<BaseTask> list in m_drawList) list.Remove(task);
		foreach (List<BaseTask> list in m_execList) list.Remove(task);
	}

	//----------------------------------------------------------
	//	実行・描画
	//----------------------------------------------------------
	public void setExecSkipFlag(uint flag)
	{
		m_execSkipFlag = flag;
	}

	public void execTask()
	{
		for (int i = 0; i < m_execList.Length; i++)
		{
			// Orders from 32 up have no bit and always run.
			if (i < 32 && (m_execSkipFlag & (1u << i)) != 0) continue;
			// ToArray takes a snapshot, so a task that adds or removes tasks from exec does not
			// break the loop.
			foreach (BaseTask task in m_execList[i].ToArray())
			{
				// A killed task is skipped at once, even before removeKillFlagTask drops it.
				if (!task.checkKill() && !task.getSkipExec()) task.exec();
			}
		}
	}

	public void drawTask()
	{
		for (int i = 0; i < m_drawList.Length; i++)
		{
			if (m_drawCallBack != null) m_drawCallBack(i);
			foreach (BaseTask task in m_drawList[i].ToArray())
			{
				if (!task.checkKill() && !task.getSkipDraw()) task.draw();
			}
		}
	}

	// kill されたタスクを外して終了処理を呼ぶ
	public void removeKillFlagTask()
	{
		// exit is called only while walking the execution lists, so a task gets it once even
		// though it also sits in a draw list. Killed tasks are gathered first so exit runs before
		// any removal.
		foreach (List<BaseTask> list in m_execList)
		{
			List<BaseTask> killList = new List<BaseTask>();
			foreach (BaseTask task in list)
			{
				if (task.checkKill()) killList.Add(task);
			}
			foreach (BaseTask task in killList) task.exit();
			removeKill(list);
		}
		foreach (List<BaseTask> list in m_drawList) removeKill(list);
	}

	static void removeKill(List<BaseTask> list)
	{
		// Walking backward keeps RemoveAt from shifting entries not yet visited.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i].checkKill()) list.RemoveAt(i);
		}
	}
}
