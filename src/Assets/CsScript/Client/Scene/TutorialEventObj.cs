/*
 * Runs a tutorial script given to load. next carries out lines until a msg line opens or refills
 * the message window; exec then waits until the text has finished and a touch arrives before going
 * on. While the window is up, every frame sleeps all buttons; when the script runs out, the window
 * is dropped, the buttons wake and checkEnd turns true.
 */
using UnityEngine;

//----------------------------------------------------------
//	チュートリアルのイベント (スクリプトを上から実行する)
//	スクリプトは一行一命令、命令と引数はタブ区切り
//		msg		文章 (\n で改行)	メッセージを出してタッチを待つ (その間ボタンは止める)
//		scene	シーンのクラス名	シーンを切り替える
//		finish					チュートリアルを終える
//----------------------------------------------------------
public class TutorialEventObj : BaseObj
{
	// スクリプトの読み込み (読み込みは StBaseEvent のまま)
	class Script : StBaseEvent
	{
		public string[] getLines()
		{
			return m_codeBuf == null ? new string[0] : System.Text.Encoding.UTF8.GetString(m_codeBuf).Split('\n');
		}
	}

	protected string[] m_lines = new string[0];
	protected int m_line;
	protected MsgWindowObj m_windowObj;

	public override void init()
	{
	}

	public override void exec()
	{
		// A null window means no message is waiting, so the first exec after load runs straight on
		// to the first msg.
		if (m_windowObj == null || (m_windowObj.checkEndMsg() && StTouch.getTrigger(0)))
		{
			next();
		}
		calcMatrix();
		if (m_windowObj != null)
		{
			ButtonManager.sleepAll(true);
			m_windowObj.exec();
		}
	}

	public override void draw()
	{
		if (m_windowObj != null) { m_windowObj.draw(); }
	}

	public void load(string path)
	{
		Script script = new Script();
		script.start(path);
		m_lines = script.getLines();
		m_line = 0;
	}

	// 次のメッセージまで実行する
	protected void next()
	{
		while (m_line < m_lines.Length)
		{
			// TrimEnd strips the CR of CRLF files; blank lines and unknown commands match no case
			// and are skipped.
			string[] cmd = m_lines[m_line++].TrimEnd('\r').Split('\t');
			switch (cmd[0])
			{
			case "msg":
				if (m_windowObj == null)
				{
					m_windowObj = new MsgWindowObj();
					m_windowObj.open();
					m_windowObj.setTransBottomXYZ(0, 130, 0);
					m_windowObj.setParentObj(this);
				}
				m_windowObj.text(cmd[1].Replace("\\n", "\n"));
				return;
			case "scene":
				SceneManager.changeScene((GameSceneBase)System.Activator.CreateInstance(System.Type.GetType(cmd[1])));
				break;
			case "finish":
				TutorialManager.finish();
				break;
			}
		}
		if (m_windowObj != null)
		{
			m_windowObj = null;
			ButtonManager.sleepAll(false);
		}
	}

	public bool checkEnd()
	{
		return m_line >= m_lines.Length && m_windowObj == null;
	}
}
