/// <summary>
/// Skill record of ints and two strings that start empty rather than null.
/// </summary>
public class SkillData {
	public int m_id;
	public string m_name=string.Empty;
	public string m_inst=string.Empty;
	public int m_rarity;
	public int m_value;
	public int m_reqDist;
	public int m_maxLv;
	public int m_effectType;
	public int m_effectTime;
}
