//--------------------------------------------
// フレンドヘルプボーナス( 自分がヘルパーとして使われた分 )
//--------------------------------------------
public class FriendHelpBonusManager
{
	static int	m_helpCount;		// 使用された回数
	static int	m_bonusCount;		// ポイントが付いた回数
	static int	m_gachaPoint;		// 獲得フリーガチャポイント
	static int	m_pairGachaPoint;	// 獲得バディガチャポイント

	//--------------------------------------------
	// ユーザーデータの "hbonus" ( 1回ごとに hgp, hpgp ) を加算
	//--------------------------------------------
	public static void createList(JSONObject jo)
	{
		// A missing hbonus field leaves the totals as they are.
		JSONObject list = jo.GetField("hbonus");
		if(list == null)	return;

		for(int i = 0; i < list.Count; i++)
		{
			int gp	= (int)list[i].GetField("hgp").n;
			int pgp	= (int)list[i].GetField("hpgp").n;
			// Totals add to what is already held until reset, so passing the same data twice
			// counts it twice. Example: entries (3,0) and (0,0) give help 2, bonus 1 and points 3.
			m_helpCount++;
			if(gp + pgp > 0)	m_bonusCount++;
			m_gachaPoint		+= gp;
			m_pairGachaPoint	+= pgp;
		}
	}

	public static int getHelpCount()		{ return m_helpCount; }
	public static int getBonusCount()		{ return m_bonusCount; }
	public static int getGachaPoint()		{ return m_gachaPoint; }
	public static int getPairGachaPoint()	{ return m_pairGachaPoint; }

	//--------------------------------------------
	// 表示済み
	//--------------------------------------------
	public static void reset()
	{
		// Clears all four totals together.
		m_helpCount = m_bonusCount = m_gachaPoint = m_pairGachaPoint = 0;
	}
}
