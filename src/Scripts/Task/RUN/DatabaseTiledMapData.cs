/// <summary>
/// Plain data holders for tiled map hit rectangles, hit lines, events, objects and per-area layer
/// grids; they carry only public fields and no logic.
/// </summary>
public class TiledMapHitData
{
	public int attr;
	public int x;
	public int y;
	public int width;
	public int height;
}
/// <summary>
/// A segment from (s_x, s_y) to (e_x, e_y); RunnerCpuObj.checkHoleFront tests a vertical probe
/// against these and ignores segments whose attr is 7 or more.
/// </summary>
public class TiledMapHitLineData
{
	public int attr;
	public int s_x;
	public int s_y;
	public int e_x;
	public int e_y;
}
public class TiledMapEventData
{
	public int type;
	public int x;
	public int y;
	public int width;
	public int height;
}
public class TiledMapObjData
{
	public int type;
	public int eventNum;
	public int x;
	public int y;
}
public class TiledMapOneAreaData
{
	public int		m_index;
	public int		m_width;
	public int		m_height;
	public int		m_tileWidth;
	public int		m_tileHeight;
	public ushort[,] m_dataFront;
	public ushort[,] m_dataBack;
	public ushort[,] m_dataGuard;
	public int		m_dataOffsetW;
	public int		m_dataOffsetH;
	public int		m_startFloorH;
	public int 		m_lastFloorH;
	public int		m_hitLineFrontCountF;
	public int		m_hitLineFrontCountW;
	public int		m_hitLineFrontCountC;
	public int		m_hitLineBackCountF;
	public int		m_hitLineBackCountW;
	public int		m_hitLineBackCountC;
	public int		m_hitLineGuardCount;
}
