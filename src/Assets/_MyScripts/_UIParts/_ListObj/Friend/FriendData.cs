/*
 * Holds one friend's or helper's profile, friendship state, and the porter and rider they use,
 * with unit stats stored as flat fields. The two getters rebuild BoxDataPorter and BoxDataRider
 * from those fields plus master data looked up by ID, for detail views.
 */
using System.Collections.Generic;

//--------------------------------------------
// フレンド( ヘルパー )データ
//--------------------------------------------
public class FriendData
{
	public uint		m_openID;			// 公開ID
	public string	m_name = string.Empty;
	public int		m_rank;
	public int		m_frend;			// 0:他人 1:フレンド 2:申請中 3:申請者
	public int		m_fLevel;			// 友情度レベル
	public int		m_fExp;				// 友情度経験値
	public int		m_pointFlag;		// 0:ガチャポイントを獲得できる
	public int		m_registNum;		// 登録番号
	public long		m_date;				// 最終ログイン
	public long		m_dateSend;			// 申請日時

	public int		m_pID;
	public int		m_pLevel;
	public int		m_pAbility;
	public int		m_pSpdAdd;
	public int		m_pKpAdd;
	public int		m_pItemSlot;

	public int		m_rID;
	public int		m_rLevel;
	public int		m_rAbility;
	public int		m_rSkillLevel;
	public int		m_rKpAdd;
	public int		m_rItemSlot;

	/// <summary>
	/// Starts empty rather than null, so it can be iterated without a check.
	/// </summary>
	public List<UserAbilitySetData>	m_uaSetData = new List<UserAbilitySetData>();

	//--------------------------------------------
	// 詳細表示用のダミーBOX
	//--------------------------------------------
	public BoxDataPorter getDummyBoxPorter()
	{
		BoxDataPorter box	= new BoxDataPorter();
		box.m_id			= m_pID;
		box.m_lv			= m_pLevel;
		box.m_ability		= m_pAbility;
		box.m_plusSpeed		= m_pSpdAdd;
		box.m_plusKP		= m_pKpAdd;
		box.m_itemSlot		= m_pItemSlot;
		box.m_mdata			= DatabaseManager.getPorter(m_pID);
		return box;
	}

	public BoxDataRider getDummyBoxRider()
	{
		BoxDataRider box	= new BoxDataRider();
		box.m_id			= m_rID;
		box.m_lv			= m_rLevel;
		box.m_ability		= m_rAbility;
		box.m_skillLv		= m_rSkillLevel;
		box.m_plusKP		= m_rKpAdd;
		box.m_itemSlot		= m_rItemSlot;
		box.m_mdata			= DatabaseManager.getRider(m_rID);
		return box;
	}
}
