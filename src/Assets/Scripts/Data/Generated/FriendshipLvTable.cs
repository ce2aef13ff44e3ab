/// <summary>
/// Per-level friendship row holding exp, gacha points and two three-slot reward arrays.
/// </summary>
public class FriendshipLvTable {
	public int m_level;
	public int m_exp;
	public int m_gachaPoint;
	public int[] m_reward=new int[3];
	public int[] m_rewardNum=new int[3];
}
