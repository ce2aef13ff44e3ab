/*
 * Works out a pair's combined stats. The box overload reads the porter's and rider's levels and
 * bonuses through DatabaseManager and passes the results to the value overload. That overload sums
 * KP, takes speed as given, and copies mount and terrain ratings from the porter data and weight
 * from the rider data.
 */
using System.Collections.Generic;

//--------------------------------------------
// 編成ペアの能力値計算
//--------------------------------------------
public class OrgCalcParam
{
	public int		m_totalKp;
	public float	m_totalSpeed;
	public int		m_mount;		// 搭載数
	public int		m_weight;		// 重さ
	public int		m_land;			// 地形適性 0:× 1:△ 2:○ 3:◎
	public int		m_sea;
	public int		m_sky;

	int				m_weather;		// 走る場所の天候( 0:指定なし )
	int				m_terrain;		// 走る場所の地形( 0:指定なし )

	public void init()
	{
		// setup writes mount, ratings and weight only when the master entry exists, so call init
		// before reuse or an earlier pair's values remain.
		m_totalKp = m_mount = m_weight = m_land = m_sea = m_sky = 0;
		m_totalSpeed = 0.0f;
		m_weather = WEATHER.NONE;
		m_terrain = TERRAIN.NONE;
	}

	public void setWeather(int weather)	{ m_weather = weather; }
	public void setTerrain(int terrain)	{ m_terrain = terrain; }

	//--------------------------------------------
	// BOXのペアから( どちらかが未編成のこともある )
	//--------------------------------------------
	public void setup(BoxDataPorter porter, BoxDataRider rider, List<int> itemIDs)
	{
		int kpP = 0, kpR = 0;
		float speed = 0.0f;
		if(porter != null)
		{
			kpP		= DatabaseManager.getKpPorter(porter.m_id, porter.m_lv, porter.m_plusKP);
			// Speed is divided by 100, so 1250 becomes 12.5.
			speed	= DatabaseManager.getSpeedPorter(porter.m_id, porter.m_lv, porter.m_plusSpeed) / 100.0f;
		}
		if(rider != null)
		{
			kpR		= DatabaseManager.getKpRider(rider.m_id, rider.m_lv, rider.m_plusKP);
		}
		// A missing member is passed as ID 0 with 0 KP, and the favor flag is set when the
		// porter's ability state is 2.
		setup(porter != null ? porter.m_id : 0, rider != null ? rider.m_id : 0, kpP, kpR, speed,
			  porter != null && porter.getAbilityState() == 2, rider != null ? rider.getAbilityList(true) : null, itemIDs);
	}

	//--------------------------------------------
	// 能力値から
	//--------------------------------------------
	public void setup(int porterID, int riderID, int kpP, int kpR, float speed, bool favorFlag, List<SkillData> abilityList, List<int> itemIDs)
	{
		m_totalKp		= kpP + kpR;
		m_totalSpeed	= speed;

		PorterData pd = DatabaseManager.getPorter(porterID);
		if(pd != null)
		{
			m_mount	= pd.m_maxaMount;
			m_land	= pd.m_land;
			m_sea	= pd.m_sea;
			m_sky	= pd.m_sky;
		}
		RiderData rd = DatabaseManager.getRider(riderID);
		if(rd != null)
		{
			m_weight = rd.m_weight;
		}
	}
}
