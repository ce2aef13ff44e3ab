/*
 * Holds one pending login bonus filled by LoginDataManager.createList: its day in the table, the
 * streak, two rewards with their amounts, and the table itself.
 */
using System.Collections.Generic;

//--------------------------------------------
// ログインボーナス( 1件 )
//--------------------------------------------
public class LoginBonus
{
	public int	m_day;				// 表の何日目か( 1～10 )
	public int	m_cday;				// 連続ログイン日数
	public int	m_item1;
	public int	m_item1Num;
	public int	m_item2;
	public int	m_item2Num;
	public List<LoginBonusMapSingle>	m_bonusMap = new List<LoginBonusMapSingle>();	// 10日分の表
}
