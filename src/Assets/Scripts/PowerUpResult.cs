/// <summary>
/// Holds the outcome of one power-up. It has a name, an id and a success value. Most stats come in
/// pairs, a b-prefixed field next to an unprefixed one. m_pr and m_waterRemain stand alone.
/// </summary>
public class PowerUpResult
{
	public string 	m_name		= string.Empty;
	public int		m_id		= 0 ;
	public int 		m_success 	= 0;
	public int 		m_bWater	= 0;
	public int 		m_Water		= 0;
	public int 		m_bGold		= 0;
	public int 		m_Gold		= 0;
	public int 		m_pr		= 0;
	public int 		m_bLevel	= 0;
	public int 		m_Level	    = 0;
	public int 		m_bExp		= 0;
	public int 		m_Exp		= 0;
	public int		m_bItemSlot = 0 ;
	public int		m_ItemSlot  = 0 ;
	public int 		m_bKpAdd	= 0;
	public int 		m_KpAdd		= 0;
	public int 		m_bSpdAdd	= 0;
	public int 		m_SpdAdd	= 0;
	public int 		m_bAbility	= 0;
	public int 		m_Ability	= 0;
	public int 		m_bSkillLv	= 0;
	public int 		m_SkillLv	= 0;
	public int 		m_waterRemain = 0;

	public PowerUpResult()
	{
	}
}
