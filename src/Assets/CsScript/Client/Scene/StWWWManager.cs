/*
 * Keeps the process-wide request lists. add sends a request that is still in START and queues it,
 * checkConnect reports true while anything is queued, and init empties all three lists.
 */
using System.Collections.Generic;

//=========================================
//クラス：通信マネージャ
// 一覧の通信は CommonScene が毎フレーム確認し、エラー・タイムアウトの一覧へ移して送り直す
//=========================================
public class StWWWManager
{
	public static List<StWWW> m_wwwList = new List<StWWW>();
	public static List<StWWW> m_wwwErrorList = new List<StWWW>();
	public static List<StWWW> m_wwwTimeOutList = new List<StWWW>();

	public static void init()
	{
		m_wwwList.Clear();
		m_wwwErrorList.Clear();
		m_wwwTimeOutList.Clear();
	}

	// 一覧に加える (未送信なら送る)
	public static void add(StWWW www)
	{
		if (www.m_state == StWWW.STATE.START) { www.resetResult(); }
		m_wwwList.Add(www);
	}

	// 通信中か
	public static bool checkConnect() { return m_wwwList.Count != 0; }
}
