//----------------------------------------------------------
//	一文字ずつ出していくメッセージ
//----------------------------------------------------------
public class MsgObj : FontObj
{
	protected string m_msg = "";
	protected int m_showLength = 0;		// 出した文字数
	protected bool m_arrowFlag = true;	// 出しきったら矢印を出すか

	public override void exec()
	{
		// Shows one more character on each exec while text remains, resending the whole prefix
		// each time, so "abc" takes three frames.
		if (isActive()) { text(m_msg.Substring(0, ++m_showLength)); }
		base.exec();
	}

	public void start(string msg)
	{
		m_msg = msg;
		m_showLength = 0;
		text("");
	}

	public void clear() { start(""); }

	public void showAll()
	{
		m_showLength = m_msg.Length;
		text(m_msg);
	}

	// 出している途中か
	public bool isActive() { return m_showLength < m_msg.Length; }
	public int getMsgShowLength() { return m_showLength; }
	public void setArrowFlag(bool flag) { m_arrowFlag = flag; }
	/// <summary>
	/// The arrow appears only when the whole message is out and the flag allows it; an empty
	/// message counts as finished at once.
	/// </summary>
	public bool isArrow() { return m_arrowFlag && !isActive(); }
}
