/// <summary>
/// TASKFLAG names bits for a task's flag word, and BaseTask is a base whose init, exec, draw and
/// exit hooks do nothing until overridden. kill sets the same bit as TASKFLAG.KILL and checkKill
/// tests it. The skip booleans are kept apart from the flag bits.
/// </summary>
public class TASKFLAG
{
	public const uint LINKEXEC = 1u;
	public const uint LINKDRAW = 2u;
	public const uint SKIPEXEC = 4u;
	public const uint SKIPDRWA = 8u;
	public const uint SKIPEXEC_ONCE = 16777216u;
	public const uint SKIPDRAW_ONCE = 33554432u;
	public const uint KILL = 1073741824u;
}
public class BaseTask
{
	protected uint m_flag;
	protected int m_id;
	protected int m_execOrder;
	protected int m_drawOrder;
	protected int m_order;
	protected bool m_skipExec;
	protected bool m_skipDraw;
	public BaseTask()
	{
		this.m_flag = 0u;
		this.m_id = 0;
		// Exec and draw orders start at -1, while the general order starts at 0.
		this.m_execOrder = -1;
		this.m_drawOrder = -1;
		this.m_order = 0;
		this.m_skipExec = false;
		this.m_skipDraw = false;
	}
	public virtual void init()
	{
	}
	public virtual void exec()
	{
	}
	public virtual void draw()
	{
	}
	public virtual void exit()
	{
	}
	public void kill()
	{
		this.m_flag |= 1073741824u;
	}
	public bool checkKill()
	{
		return (this.m_flag & 1073741824u) != 0u;
	}
	public virtual float getPriority()
	{
		return 0f;
	}
	/// <summary>
	/// This replaces the whole word, so it can clear a KILL bit that kill set earlier.
	/// </summary>
	public void setFlag(uint flag)
	{
		this.m_flag = flag;
	}
	public uint getFlag()
	{
		return this.m_flag;
	}
	public void setId(int id)
	{
		this.m_id = id;
	}
	public int getId()
	{
		return this.m_id;
	}
	public void setOrder(int order)
	{
		this.m_order = order;
	}
	public void setExecOrder(int order)
	{
		this.m_execOrder = order;
	}
	public void setDrawOrder(int order)
	{
		this.m_drawOrder = order;
	}
	public int getOrder()
	{
		return this.m_order;
	}
	public int getExecOrder()
	{
		return this.m_execOrder;
	}
	public int getDrawOrder()
	{
		return this.m_drawOrder;
	}
	public void setSkipExec(bool flag)
	{
		this.m_skipExec = flag;
	}
	public bool getSkipExec()
	{
		return this.m_skipExec;
	}
	public void setSkipDraw(bool flag)
	{
		this.m_skipDraw = flag;
	}
	public bool getSkipDraw()
	{
		return this.m_skipDraw;
	}
	/// <summary>
	/// Sets both skip switches together; use setSkipExec or setSkipDraw to change only one.
	/// </summary>
	public void setSkipFlag(bool flag)
	{
		this.m_skipExec = flag;
		this.m_skipDraw = flag;
	}
}
