/*
 * Keeps one static name-to-TaskManager table for the whole program; adding with an existing key
 * replaces the old manager, and getManager returns null for an unknown key instead of throwing.
 */
using System.Collections.Generic;

//----------------------------------------------------------
//	名前でタスクマネージャを引けるようにする
//----------------------------------------------------------
public class TaskManBinder
{
	static Dictionary<string, TaskManager> m_managerList = new Dictionary<string, TaskManager>();

	public static void add(string key, TaskManager taskMan) { m_managerList[key] = taskMan; }
	public static void remove(string key) { m_managerList.Remove(key); }
	public static TaskManager getManager(string key)
	{
		TaskManager taskMan;
		return m_managerList.TryGetValue(key, out taskMan) ? taskMan : null;
	}
}
