/// <summary>
/// Rank and level experience rows, the level row carrying eight rarity columns, plus a holder for a
/// level and its remaining exp.
/// </summary>
public class RankExperienceTable {
	public int m_rank;
	public int m_exp;
	public int m_cost;
	public int m_friend;
	public int m_ability;
}

public class LvExperienceTable {
	public int m_level;
	public int[] m_rarityExp=new int[8];
}

public class LvExpCalc {
	public int m_lv;
	public int m_expRemain;
	public int m_expRemainOver;
}
