/// <summary>
/// Plain data holder with two parallel ID, level and experience sets, prefixed p and r; m_pAbility
/// alone starts at -1.
/// </summary>
public class ResultPRExp
{
	public ulong m_pbID;
	public int m_pblv;
	public int m_plv;
	public int m_pbexp;
	public int m_pexp;
	public int m_pAbility = -1;
	public ulong m_rbID;
	public int m_rblv;
	public int m_rlv;
	public int m_rbexp;
	public int m_rexp;
}
