/* BOXデータ */
public class BoxDataPorter
{
	public ulong		m_boxID;		/* BOXのID */
	public int			m_id;			/* ポーターのID */
	public int			m_lv;			/* レベル */
	public int			m_exp;			/* EXP */
	public int			m_plusKP;		/* KP強化 */
	public int			m_plusSpeed;	/* スピード強化 */
	public int			m_ability;		/* 特性 */
	public int			m_itemSlot;		/* アイテム */
	public int			m_lock;
	public long			m_time;			/* 取得日時 */
	public PorterData	m_mdata;		/* マスターデータ */
	public int			m_gValue;		/* INDEX画面の最大Gで使用 */
	
	public BoxDataPorter()
	{
	}
	
	/// <summary>
	/// Copies the listed fields into a new instance. m_mdata ends up as the same master data
	/// object, not a duplicate.
	/// </summary>
	public BoxDataPorter getCopy()
	{
		BoxDataPorter res = new BoxDataPorter();
		res.m_boxID			= m_boxID;		/* BOXのID */
		res.m_id			= m_id;			/* ポーターのID */
		res.m_lv			= m_lv;			/* レベル */
		res.m_exp			= m_exp;		/* EXP */
		res.m_plusKP		= m_plusKP;		/* KP強化 */
		res.m_plusSpeed		= m_plusSpeed;	/* スピード強化 */
		res.m_ability		= m_ability;	/* 特性 */
		res.m_itemSlot		= m_itemSlot;	/* アイテム */
		res.m_lock			= m_lock;
		
		//これは共通ライブラリから参照してるので、一定なら持たないほうがいいかも
		res.m_mdata			= m_mdata;		/* マスターデータ */
		res.m_gValue		= m_gValue;		/* INDEX画面の最大Gで使用 */
		return res;
	}
	
	//能力欄開放
	public int getAbilityState()
	{
		// Returns 3 when no ability is unlocked but the porter is at the maximum level for its id.
		// Otherwise it returns the stored m_ability value.
		if( m_ability == 0 && m_lv == DatabaseManager.getMaxLvIdP ( m_id ) )
		{
			return 3;
		}
		return m_ability;
	}
	
	/// <summary>
	/// True while any upgrade remains: level below the rarity's cap, ability not 2, fewer than 2
	/// item slots, or a KP or speed bonus under 50.
	/// </summary>
	public bool checkPowerUp()
	{
		int maxLv = DatabaseManager.getMaxLvRarity(m_mdata.m_rarity);
		if( m_lv < maxLv ) return true;
		if( m_ability != 2 )	return true;
		if( m_itemSlot < 2 )	return true;
		if( m_plusKP < 50 )	return true;
		if( m_plusSpeed < 50 )	return true;
		return false;
	}
	
	public bool checkPlusKpMax()
	{
		// True once the KP bonus reaches 50; checkPlusSpeedMax applies the same threshold to the
		// speed bonus.
		if( m_plusKP < 50 )	return false;
		return true;
	}
	
	public bool checkPlusSpeedMax()
	{
		if( m_plusSpeed < 50 )	return false;
		return true;
	}
	
	public bool checkLockAbility()
	{
		if( m_ability == 0 ) return true;
		return false;
	}
}
