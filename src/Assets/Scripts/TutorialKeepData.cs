/*
 * Lists of the four box kinds, the team arrays with the selected team index, and rank, stamina,
 * currency and gacha point values. Every field is public and has no logic, so filling and
 * restoring them is up to callers.
 */
using System.Collections.Generic;

//--------------------------------------------
// チュートリアル中に退避したユーザーデータ
//--------------------------------------------
public class TutorialKeepData
{
	public List<BoxDataPorter>	m_porter;
	public List<BoxDataRider>	m_rider;
	public List<BoxDataItem>	m_item;
	public List<BoxDataItemSp>	m_itemSp;

	public int					m_useTeam;
	public OrgTeam[]			m_orgTeam;
	public OrgTeam[]			m_orgKeepTeam;

	public int					m_rank;
	public int					m_exp;
	public int					m_stamina;
	public int					m_staminaMax;
	public int					m_money;
	public int					m_sphere_free;
	public int					m_sphere_pay;
	public int					m_crystal;
	public int					m_gacha_point;
	public int					m_gacha_point_pair;
}
