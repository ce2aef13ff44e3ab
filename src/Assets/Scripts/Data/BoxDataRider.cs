/*
 * Holds one owned rider and derives its ability and skill state from the master RiderData and from
 * DatabaseManager. Ability counts come from the six m_mdata.m_ability slots, where 0 marks an
 * empty slot.
 */
using System.Collections.Generic;

/* BOXデータ */
public class BoxDataRider
{
	public ulong		m_boxID;		/* BOXのID */
	public int			m_id;			/* ライダーのID */
	public int			m_lv;			/* レベル */
	public int			m_exp;			/* EXP */
	public int			m_plusKP;		/* KP強化 */
	public int			m_ability;		/* 特性 */
	public int			m_itemSlot;		/* アイテム */
	public int			m_skillLv;		/* スキルLv */
	public int			m_lock;			/* ロックフラグ */
	public long			m_time;			/* 取得日時 */
	public RiderData	m_mdata;		/* マスターデータ */
	public int			m_gValue;		/* INDEX画面の最大Gで使用 */
	
	public BoxDataRider()
	{
	}
	
	/// <summary>
	/// m_mdata is shared with the source rather than duplicated.
	/// </summary>
	public BoxDataRider getCopy()
	{
		BoxDataRider res	= new BoxDataRider();
		res.m_boxID			= m_boxID;		/* BOXのID */
		res.m_id			= m_id;			/* ライダーのID */
		res.m_lv			= m_lv;			/* レベル */
		res.m_exp			= m_exp;		/* EXP */
		res.m_plusKP		= m_plusKP;		/* KP強化 */
		res.m_ability		= m_ability;	/* 特性 */
		res.m_itemSlot		= m_itemSlot;	/* アイテム */
		res.m_skillLv		= m_skillLv;	/* スキルLv */
		res.m_lock			= m_lock;		/* ロックフラグ */
		

		//これは共通ライブラリから参照してるので、一定なら持たないほうがいいかも
		res.m_mdata			= m_mdata;		/* マスターデータ */
		
		res.m_gValue		= m_gValue;		/* INDEX画面の最大Gで使用 */
		return res;
	}

	public int getAbilityActive()
	{
		int countAbility = 0;
		for( int i=0;i<6;i++ )
		{
			if(m_mdata.m_ability[i] != 0) countAbility++;
		}
		
		int res = 0;
		// Abilities unlock by level: 30 gives 1, 40 gives 2, 50 gives 3, 60 gives 4, 70 gives 5
		// and 99 gives 6, capped at the number of non-empty slots. Example: level 65 gives 4, but
		// a rider with only 3 abilities gets 3.
		if     ( 99<=m_lv ) res = 6;
		else if( 70<=m_lv ) res = 5;
		else if( 60<=m_lv ) res = 4;
		else if( 50<=m_lv ) res = 3;
		else if( 40<=m_lv ) res = 2;
		else if( 30<=m_lv ) res = 1;
		else	res = 0;
		if( countAbility < res )
		{
			res = countAbility;
		}
		return res;
	}
	
	public int getAbilityLock()
	{
		int countAbility = 0;
		for( int i=0;i<6;i++ )
		{
			if(m_mdata.m_ability[i] != 0) countAbility++;
		}
		// Non-empty slots minus the released count, floored at 0.
		int now = countAbility - m_ability; 
		if(now < 0) now = 0;
		return now;
	}
	
	public int getAbilityRelease()
	{
		return m_ability;
	}
	
	public List<SkillData> getAbilityList(bool activeFlag = false)
	{
		List<SkillData> res = new List<SkillData>();
		int lock_ = getAbilityActive();
		int nProc = m_ability;
		// The limit is the smaller of the level-based active count and m_ability. With activeFlag
		// set, the loop stops at that slot index, so empty slots before the limit still count
		// toward it.
		int pParam = lock_;
		if(pParam > nProc) pParam = nProc;
		
		for( int i=0;i<6;i++ )
		{
			if(activeFlag == true && i >= pParam) break;
			if(m_mdata.m_ability[i] != 0)
			{
				res.Add(DatabaseManager.getSkillData( m_mdata.m_ability[i] ));
			}
		}
		return res;
	}
	public int getSkillLvRemain()
	{
		// Returns 0 when the master skill can't be found.
		SkillData data = DatabaseManager.getSkillData(m_mdata.m_skill);
		if(data == null)
		{
			return 0;
		}
		int now = data.m_maxLv - m_skillLv; 
		if(now < 0) now = 0;
		return now;
	}
	
	public bool checkPowerUp()
	{
		int maxLv = DatabaseManager.getMaxLvRarity(m_mdata.m_rarity);
		if(m_lv < maxLv) return true;
		if(m_itemSlot < 2) return true;
		if(m_plusKP < 50) return true;
		// Also true while fewer abilities are released than the master count, or while skill
		// levels remain.
		if(m_mdata.m_abilityCount > getAbilityRelease()) return true;
		if(getSkillLvRemain() > 0) return true;
		return false;
	}
	
	public bool checkPlusKpMax()
	{
		if(m_plusKP < 50)
		{
			return false;
		}
		return true;
	}
}
