//----------------------------------------------------------
//	崩れる床 (乗られて delay フレーム後に speed で落ちて消える)
//----------------------------------------------------------
public class RunGimmickMapFloorFallObj : RunGimmickMapFloorMoveObj
{
	protected int		m_fallTimer = -1;	// 崩れるまで (-1 は乗られていない)
	protected float		m_fallSpeed;

	public override void exec()
	{
		if (!checkExecFrame())
		{
			return;
		}
		// The post-decrement counts down the delay set in hit and ends at -1, so the floor is
		// released only once. With delay 3, it starts falling on the fourth executed frame after
		// the hit.
		if (m_fallTimer >= 0 && m_fallTimer-- == 0)
		{
			m_speed = m_fallSpeed;
		}

		// 縦に動く床として落とす
		base.exec();

		// 落ちきったら消える
		if (m_phase != 0)
		{
			registOut();
			kill();
		}
	}

	public new void setup(Db_MapEventInfo param, int linkCount)
	{
		base.setup(param, linkCount);
		// The event's speed is saved and then zeroed, so the floor stays still until it is hit;
		// direction 1 over distance 1280 then becomes the fall.
		m_fallSpeed = m_speed;
		m_speed = 0f;
		m_dir = 1;
		m_dist = 1280f;
	}

	// ランナーが乗った
	public override void hit(PorterBaseObj obj)
	{
		// Checking m_speed keeps a new hit from restarting the timer once the floor is already
		// falling.
		if (m_fallTimer < 0 && m_speed == 0f)
		{
			m_fallTimer = m_dbParam.delay;
		}
	}
}
