/// <summary>
/// Two identically shaped per-level rows, each with its own six-entry int array.
/// </summary>
public class KpGrowTable {
	public int m_level;
	public int[] m_type=new int[6];
}

public class SpeedGrowTable {
	public int m_level;
	public int[] m_type=new int[6];
}
