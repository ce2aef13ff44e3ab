/*
 * Declares five serializable save-data classes that hold settings, progress lists and serial
 * counters as public fields with defaults, so a fresh instance already holds valid values. Each
 * class carries its own Version field that starts at 1. The only behaviour is BRSaveDataB's copy
 * method; everything else is plain storage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

//---------------------------------------------------------------------
// セーブデータ用 クラス
//---------------------------------------------------------------------
[Serializable()]
public class BRSaveDataA
{
	public int		TutorialMain;

	public int		Version		= 1;

	public string	Uuid		= string.Empty;
	public string	OpenID		= string.Empty;
	public string	CloseID		= string.Empty;
}

[Serializable()]
public class BRSaveDataB
{
	public int		Version = 1;
	public int		Config_bgm	= 1;				// サウンド
	public int		Config_se	= 1;				// サウンド
	public int		Config_gName		= 1;		// ゴースト名
	public int		Config_gShadow		= 1;		// ゴースト 影
		
	/// <summary>
	/// The nine defaults line up by index with the nine categories listed here, and Sort_ud has the
	/// same length of 9, so index i in both arrays describes the same category.
	/// </summary>
	public int[]	Sort_category	= new int[]{14,14,14,14,8,15,14,14,14};		// 0:タイプ 1:ポーター 2:Gランク 3:装備アイテム 4:培養タンク 5:スキル 6:経過日数 7:攻撃力 8:防御力.
	public int[]	Sort_ud			= new int[9];								// 1:=> 0:<= 並び替え.
	
	// for save.
	public BRSaveDataB	Clone()
	{
		// MemberwiseClone makes a shallow copy. The int fields are copied, but the clone shares
		// the Sort_category and Sort_ud arrays with the original. Writing an element in either
		// object changes both.
		return (BRSaveDataB)this.MemberwiseClone();
	}
}

//---------------------------------------------------------------------
// セーブデータ用 クラス
//---------------------------------------------------------------------
[Serializable()]
public class BRSaveDataC
{
	public int						Version		= 1;
	
	public List<int>	m_conformPList	= new List<int>();		// 進化ポーター 
	public List<int>	m_conformRList	= new List<int>();		// 進化ライダー 
	public List<int>	m_checkPList	= new List<int>();		// チェック済みポーター
	public List<int>	m_checkRList	= new List<int>();		// チェック済みライダー
}

//---------------------------------------------------------------------
// セーブデータ用 クラス
//---------------------------------------------------------------------
[Serializable()]
public class BRSaveDataD
{
	public long		ListPorter		= 0;				// ポーター 一覧 最終シリアル
	public long		ListRider		= 0;				// ライダー 一覧 最終シリアル
	public long		ListItem		= 0;				// アイテム 一覧 最終シリアル
	public long		ListItemSp		= 0;				// 特別アイテム 一覧 最終シリアル
	public ulong	LastLoginCheck	= 0;				// ログイン促しをした最終日。毎日1回しか促ししないようにするため。
	
	public int		Version = 1;

	public List<uint>	m_friendOpenIDList = new List<uint>();

	public List<int>	NewsList = new List<int>();					//お知らせ既読未読
	public List<int>	NewsListAlreadyRead = new List<int>();		//お知らせ既読
}

//---------------------------------------------------------------------
// セーブデータ用 クラス
//---------------------------------------------------------------------
[Serializable()]
public class BRSaveDataE
{
	public List<int> m_missionNList		= new List<int>();							// ノーマル進行
	public List<int> m_missionCList		= new List<int>();							// 限定イベント進行
	
	public int		m_missionWeek		= 0;

	public long		m_lastDailySaveUnixUtc	= 0;

	public int		Version = 1;
}
