//----------------------------------------------------------
//	画面の横から出入りする表示物の基底 (fadeIn で入り fadeOut で出る、exec から fadeMoveExec を呼ぶ)
//----------------------------------------------------------
public class FadeMoveObj : BaseObj
{
	public class TYPE
	{
		// 出入りの仕方 (右へ・左へ・透明度)
		public enum MOVE_PHASE { RIGHT, LEFT, FADE }
	}

	const int MOVE_FRAME = 10;			// 出入りのフレーム数
	const float MOVE_X = 1136f;			// 出た位置

	/// <summary>
	/// Holds a TYPE.MOVE_PHASE value. Any value other than LEFT or FADE moves right.
	/// </summary>
	protected int m_typeMovePhase = 0;
	protected int m_fadeMove = 0;		// 0:止まっている 1:入る 2:出る
	protected int m_fadeMoveCount = 0;

	public FadeMoveObj()
	{
	}

	public void setTypeMovePhase(int type) { m_typeMovePhase = type; }
	public bool isFadeMoveActive() { return m_fadeMove != 0; }

	public virtual void fadeIn()
	{
		m_fadeMove = 1;
		m_fadeMoveCount = 0;
		// Snaps fully out before the first frame, so fading in starts off-screen or transparent.
		fadeMoveSet(1f);
		fadeInStartExec();
	}

	public virtual void fadeOut()
	{
		m_fadeMove = 2;
		m_fadeMoveCount = 0;
		fadeOutStartExec();
	}

	public void fadeMoveExec()
	{
		if (m_fadeMove == 0) { return; }
		m_fadeMoveCount++;
		float rate = (float)m_fadeMoveCount / MOVE_FRAME;
		// Eases out. Example: at frame 5 of 10, a rate of 0.5 becomes 0.75.
		rate = rate * (2f - rate);			// 終わりほどゆっくり
		fadeMoveSet(m_fadeMove == 1 ? 1f - rate : rate);
		if (m_fadeMoveCount < MOVE_FRAME) { return; }

		// The phase is cleared before the finish hook runs, so the hook can start a new move.
		int move = m_fadeMove;
		m_fadeMove = 0;
		if (move == 1) { fadeInFinishExec(); }
		else { fadeOutFinishExec(); }
	}

	// 出ている度合い (0:元の位置 1:出きった) を位置か透明度にする
	void fadeMoveSet(float rate)
	{
		switch ((TYPE.MOVE_PHASE)m_typeMovePhase)
		{
		// FADE only changes alpha, leaving the position where it is.
		case TYPE.MOVE_PHASE.FADE: m_color.a = 1f - rate; break;
		case TYPE.MOVE_PHASE.LEFT: m_trans.x = -MOVE_X * rate; break;
		default: m_trans.x = MOVE_X * rate; break;
		}
	}

	public virtual void fadeInStartExec() { }
	public virtual void fadeInFinishExec() { }
	public virtual void fadeOutStartExec() { }
	public virtual void fadeOutFinishExec() { }
}
