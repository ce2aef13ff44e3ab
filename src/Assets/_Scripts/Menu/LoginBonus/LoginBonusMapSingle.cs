//--------------------------------------------
// ログインボーナス表の1日分
//--------------------------------------------
public class LoginBonusMapSingle
{
	/// <summary>
	/// Set from "item1" and "item2" of one "map" entry.
	/// </summary>
	public int	m_item1;
	public int	m_item2;
}
