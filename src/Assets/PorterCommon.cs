/*
 * Holds shared constants and plain data holders for a runner game, plus a small amount of setup
 * and replay logic. RunPorterData and RunRiderData copy a character's stats, and optionally up to
 * two equipped items, from BoxManager box records, an OrgPair or FriendData; PRSetData pairs one
 * of each. RunnerCorrectParam holds correction values that reset() returns to neutral before item
 * effects are applied again. RunnerFrameParam walks the per-frame key bytes of its RunnerSaveInfo
 * using m_playFrame as the cursor. The remaining classes are integer code tables and bit flags for
 * sequences, keys, special states and damage categories.
 */
using UnityEngine;
using System.Collections.Generic;

public class SEQ_PORTER {
	/// <summary>
	/// These are mutable static fields, not const, so C# does not allow them as switch case labels.
	/// </summary>
	public static int WAIT = 0;
	public static int RUN = 1;
	public static int JUMP_UP = 2;
	public static int JUMP_DOWN = 3;
};

/// <summary>
/// Each action is a separate bit, so several can be combined in one value, e.g. JUMP | ITEM gives
/// 6. All four bits fit in the byte that getKey returns.
/// </summary>
public class KEY_ACTION 
{
	public const uint		START = (1 << 0);	//!< スタート(or フィーバ)
	public const uint		JUMP  = (1 << 1);	//!< ジャンプ
	public const uint		ITEM  = (1 << 2);	//!< アイテム
	public const uint		SKILL = (1 << 3);	//!< 固有技
};


/// 固定定数
public class RUNNER_FIXED_PARAM
{
	public const float		GRAVITY  = 9.8f;
	public const float		SPD_ACC  = 0.1f;	//!< ベース速度からの加速
	public const float		SPD_DEC  = 0.1f;	//!< ベース速度からの減速
	public const float		JUMP_UP_ATT = 0.3f;
	public const float		JUMP_DOWN_ATT = 0.3f;
	public const float		JUMP_DOWN_MAX = 10f;

	public const float		FALL_DOWN = 0f;	//!< 落下時の弾かれ力
};

/// キャラ共通のスタート時データ
public class RunnerCommonParam
{
	public int				m_skillID = 0;				//!< スキルID

	public int				m_kpP = 0;					//!< ポーターのKP
	public int				m_kpR = 0;					//!< ライダーのKP

	public float			m_speed = 10f;				//!< 通常移動の速さ
	public float			m_jumpPow = 20f;			//!< ジャンプ威力
	/// <summary>
	/// The jump limit counts the first jump as well, so the default of 2 allows one extra jump in
	/// the air.
	/// </summary>
	public int				m_jumpCountMax = 2;			//!< ジャンプできる回数（2の場合は２段ジャンプ）
	public int				m_dashTimeMax = 300;			//!< ダッシュする時間

	public float			m_pwidth = 32f;
	public float			m_pheight = 32f;
	public float			m_rwidth = 32f;
	public float			m_rheight = 32f;

	public List<int>		m_abilityIDList = new List<int>();
}


//------------------

/// ポーター個別データ
public class RunPorterData
{
	public int		m_id;				//!< キャラID
	public int		m_lv;				//!< レベル
	public int		m_ability;			//!< アビリティレベル
	public int		m_kpAdd;			//!< 個別KP割合
	public int		m_spdAdd;			//!< 個別スピード割合

	/// <summary>
	/// Only the count is stored. The item arrays below keep their fixed length of 2 whatever this
	/// value is.
	/// </summary>
	public int		m_itemSlot;				//!< アイテムスロット数
	// アイテムIDは配列（スロット数と同じ分だけ持つ）
	public int[]	m_itemID = new int[2];	//!< 持っているアイテムID（無い場合は0）
	public int[]	m_itemCount = new int[2];	//!< そのアイテム個数
	public ulong[]	m_itemBoxID = new ulong[2];	//!< 持っているアイテムID

	/// ボックスデータで初期化
	public void setupBox(ulong boxID)
	{
		BoxDataPorter	porter = BoxManager.getPorterBoxID(boxID);

		m_id = porter.m_id;
		m_lv = porter.m_lv;
		m_ability = porter.m_ability;
		m_kpAdd = porter.m_plusKP;
		m_spdAdd = porter.m_plusSpeed;
		m_itemSlot = porter.m_itemSlot;
	}

	/// ボックスデータで初期化
	public void setupBox(BoxDataPorter porter)
	{
		m_id = porter.m_id;
		m_lv = porter.m_lv;
		m_ability = porter.m_ability;
		m_kpAdd = porter.m_plusKP;
		m_spdAdd = porter.m_plusSpeed;
		m_itemSlot = porter.m_itemSlot;
	}
	
	/// OrgPairから作成
	public void setupOrgPair(OrgPair pair)
	{
		BoxDataPorter		porter = BoxManager.getPorterBoxID( pair.m_pBoxNum );

		m_id = porter.m_id;
		m_lv = porter.m_lv;
		m_ability = porter.m_ability;
		m_kpAdd = porter.m_plusKP;
		m_spdAdd = porter.m_plusSpeed;
		m_itemSlot = porter.m_itemSlot;
		BoxDataItem		item;
		item = BoxManager.getItemBoxID( pair.m_pItemBoxNum[0] );
		if( item != null ) {
			m_itemID[0] = item.m_id;
			m_itemCount[0] = item.m_tou;
			m_itemBoxID[0] = item.m_boxID;
		}
		item = BoxManager.getItemBoxID( pair.m_pItemBoxNum[1] );
		if( item != null ) {
			m_itemID[1] = item.m_id;
			m_itemCount[1] = item.m_tou;
			m_itemBoxID[1] = item.m_boxID;
		}
	}

	/// FriendDataから作成
	public void setupFriendData(FriendData fdata)
	{
		m_id = fdata.m_pID;
		m_lv = fdata.m_pLevel;
		m_ability = fdata.m_pAbility;
		m_kpAdd = fdata.m_pKpAdd;
		m_spdAdd = fdata.m_pSpdAdd;
		m_itemSlot = fdata.m_pItemSlot;
	}
}

//-----------

public class RunRiderData
{
	public int		m_id;				//!< キャラID
	public int		m_lv;				//!< レベル
	public int		m_ability;			//!< アビリティレベル
	public int		m_skillLv;			//!< スキルレベル
	public int		m_kpAdd;			//!< 個別KP割合
	public int		m_itemSlot;			//!< アイテムスロット数
	// アイテムIDは配列（スロット数と同じ分だけ持つ）
	public int[]	m_itemID = new int[2];	//!< 持っているアイテムID（無い場合は0）
	public int[]	m_itemCount = new int[2];	//!< そのアイテム個数
	public ulong[]	m_itemBoxID = new ulong[2];	//!< 持っているアイテムID

	/// ボックスデータで初期化
	public void setupBox(ulong boxID)
	{
		BoxDataRider	rider = BoxManager.getRiderBoxID(boxID);

		m_id = rider.m_id;
		m_lv = rider.m_lv;
		m_kpAdd = rider.m_plusKP;
		m_skillLv = rider.m_skillLv;
		m_ability = rider.m_ability;
		m_itemSlot = rider.m_itemSlot;
	}

	/// ボックスデータで初期化
	public void setupBox(BoxDataRider rider)
	{
		m_id = rider.m_id;
		m_lv = rider.m_lv;
		m_kpAdd = rider.m_plusKP;
		m_skillLv = rider.m_skillLv;
		m_ability = rider.m_ability;
		m_itemSlot = rider.m_itemSlot;
	}

	/// OrgPairから作成
	public void setupOrgPair(OrgPair pair)
	{
		BoxDataRider	rider = BoxManager.getRiderBoxID( pair.m_rBoxNum );

		m_id = rider.m_id;
		m_lv = rider.m_lv;
		m_kpAdd = rider.m_plusKP;
		m_skillLv = rider.m_skillLv;
		m_ability = rider.m_ability;
		m_itemSlot = rider.m_itemSlot;
		BoxDataItem		item;
		item = BoxManager.getItemBoxID( pair.m_rItemBoxNum[0] );
		if( item != null ) {
			m_itemID[0] = item.m_id;
			m_itemCount[0] = item.m_tou;
			m_itemBoxID[0] = item.m_boxID;
		}
		item = BoxManager.getItemBoxID( pair.m_rItemBoxNum[1] );
		if( item != null ) {
			m_itemID[1] = item.m_id;
			m_itemCount[1] = item.m_tou;
			m_itemBoxID[1] = item.m_boxID;
		}
	}

	/// FriendDataから作成
	public void setupFriendData(FriendData fdata)
	{
		m_id = fdata.m_rID;
		m_lv = fdata.m_rLevel;
		m_kpAdd = fdata.m_rKpAdd;
		m_skillLv = fdata.m_rSkillLevel;
		m_ability = fdata.m_rAbility;
		m_itemSlot = fdata.m_rItemSlot;
	}
}

//---------------

public class PRSetData
{
	public RunPorterData	m_pdata;		//!< ポーター個別データ
	public RunRiderData		m_rdata;		//!< ライダー個別データ
}

//-----------

/// 能力データ
public class RunActiveAbility
{
	public int			m_id;		//!< アビリティマスターＩＤ
	public SkillData	m_data;		//!< アビリティマスター
}

//-----------

/// アイテムデータ
/// ポーターと同様のデータを持たせる
public class RunEqiupItem
{
	public int			m_id;		//!< アイテム個別ID
	public int			m_count;	//!< アイテム所持数
	public ulong		m_boxID;	//!< BOXID
	public ItemData		m_data;		//!< アイテムマスター
}

//--------------

/// ユーザー、サポートの能力リスト
public class RunUserAbilityData
{
	/// <summary>
	/// Both arrays have a fixed length of 9.
	/// </summary>
	public int[]		m_user = new int[9];		//!< プレイヤーの能力
	public int[]		m_support = new int[9];	//!< フレンドの能力
}

//---
public class RiderCommonParam
{
	public int				m_id;				//!< ライダー（キャラクター）番号

	public int				m_skillID = 0;		//!< スキルID
	public int				m_kp = 0;			//!< ライダーのKP

	public List<int>		m_abilityIDList = new List<int>();

	public float			m_width = 128f;
	public float			m_height = 64f;
}

//--------------
/// スタートから持ち越すパラメータ
/// 一部パラメータはアイテムと補正が合わさった結果を格納する場面があるので、
/// アイテム照合前に値を戻す必要あり(reset)
public class RunnerCorrectParam
{
	public int		m_kp;						//!< 現在のKP(長く持続するアイテムの場合は影響を受けない)
	public float	m_damageMag = 1f;			//!< ダメージ倍率
	public float	m_speed;					//!< 移動加速
	public float	m_speed_sp;					//!< 地形加速

	public float	m_recoveryKpMag;			//!< KP回復倍率(jumpTouchでKPが回復する)
	public int		m_recoveryKpAuto;			//!< 時間でKPが回復する
	public float	m_jumpPow;					//!< ジャンプ威力倍率

	public float	m_damageSpeedDownMiti;		//!< ダメージ時のスロー軽減
	public float	m_speed_slope;				//!< 上り下り加速
	public int		m_land;						//!< 砂地アイテム(int)(現在は利用有無のみ)
	public int		m_sea;						//!< 水辺アイテム(int)(現在は利用有無のみ)
	public int		m_sky;						//!< 雲アイテム(int)(現在は利用有無のみ)
	public int		m_maxaMount;				//!< 肉まんアイテム(int)(現在は利用有無のみ。極度の速度低下)
	public int		m_weight;					//!< バーベルアイテム(int)(現在は利用有無のみ)
	public float	m_fWindMag = 1f;			//!< 上昇下昇風倍率
	public float	m_bWindMag = 1f;			//!< 上昇下昇風倍率
	public float	m_fWindSpeed;				//!< 上昇風速度
	public float	m_bWindSpeed;				//!< 下昇風速度
	public int		m_rebornHoleProb;			//!< 穴リボーン確率0:使用不可(int)(現在は利用有無のみ)
	public int		m_itemSupportDash;			//!< 一定時間無敵ダッシュ
	public int		m_itemSupportMuteki;		//!< 一定時間無敵
	public int		m_spRecoveryKpJump;			//!< 特殊妖精[火事場]

	/// 初期化
	public void reset()
	{
		m_kp = 0;
		m_speed = 0;
		m_speed_sp = 0;
		m_recoveryKpMag = 0f;
		m_recoveryKpAuto = 0;
		m_jumpPow = 0f;
		m_damageMag = 1f;
		m_damageSpeedDownMiti = 0;
		m_speed_slope = 0;
		m_land = 0;
		m_sea = 0;
		m_sky = 0;
		m_maxaMount = 0;
		m_weight = 0;
		m_fWindMag = 1f;
		m_bWindMag = 1f;
		m_fWindSpeed = 0;
		m_bWindSpeed = 0;
		m_rebornHoleProb = 0;
		m_itemSupportDash = 0;
		m_itemSupportMuteki = 0;
		m_spRecoveryKpJump = 0;
	}
}

/// <summary>
/// Has a subset of the RunnerCorrectParam fields, plus skill shortening. It has no reset method,
/// and every field except m_damageMag starts at 0.
/// </summary>
public class RunnerCorrectDefaultParam
{
	public int		m_kp;						//!< 現在のKP(長く持続するアイテムの場合は影響を受けない)
	public float	m_speed;					//!< 移動加速
	public float	m_recoveryKpMag;			//!< KP回復倍率(jumpTouchでKPが回復する)
	public int		m_recoveryKpAuto;			//!< 時間でKPが回復する
	public float	m_jumpPow;					//!< ジャンプ威力倍率
	public float	m_damageMag = 1f;			//!< ダメージ倍率
	public float	m_damageSpeedDownMiti;		//!< ダメージ時のスロー軽減

	public int		m_skillShorten;				//!< スキルの短縮
	public int		m_itemSupportDash;			//!< 一定時間ダッシュ
	public int		m_itemSupportMuteki;		//!< 一定時間無敵
}

public class RunnerUserAbilityParam
{
	public float	m_kpup_per;
	public float	m_speedup_per;
	public int		m_skillShort;
	public int		m_dashSec;
	public int		m_recoveryKpAuto;
	/// <summary>
	/// Defaults to 1f, a neutral multiplier, while the other fields default to 0.
	/// </summary>
	public float	m_damageMag = 1f;
}

/// フレーム情報
public class RunnerFrameParam
{
	/// デフォルト値
	public int		m_playFrame = 0;		//!< プレイ中のフレーム数
	public int		m_lostFrame = 0;		//!< FPSに掛かるプレイ時間(60f超え）
	public int		m_damageIndex = 0;		//!< ダメージリストのインデックス
	public int		m_skillUseIndex =0;		//!< スキル使用リストのインデックス
	public int		m_itemGetIndex = 0;		//!< 取得アイテムリストのインデックス
	public int		m_itemUseIndex =0;		//!< アイテム使用リストのインデックス

	/// <summary>
	/// Starts at -1, which can never equal a play frame counted up from 0.
	/// </summary>
	public int		m_playFrame_Old = -1;	//!< プレイ中のフレーム数

	// 再生情報
	public RunnerSaveInfo	m_saveInfo = new RunnerSaveInfo();

	/// キーリストの終了を調べる
	public bool checkKeyEnd()
	{
		if( m_saveInfo.m_keyList.Count <= m_playFrame ) {
			return true;
		}
		return false;
	}

	/// 現在のフレームで押されているキーを返す
	public byte getKey()
	{
		if( m_saveInfo.m_keyList.Count <= m_playFrame ) {
			return 0;
		}
		return m_saveInfo.m_keyList[m_playFrame];
	}

	/// 強制的にプレイフレームを最後までにする
	public void keyFinish() {
		m_playFrame = m_saveInfo.m_keyList.Count;
	}
}

/// 再生に必要な情報
public class RunnerSaveInfo
{
	public byte 	m_startDashFlag;		//!< 開始時にスキル・アイテムどちらを使ったか
	/// <summary>
	/// Holds one byte of KEY_ACTION bits for each frame, read by RunnerFrameParam at index
	/// m_playFrame.
	/// </summary>
	public List<byte>	m_keyList = new List<byte>();		//!< キーフレームごとにキーが記録されている
	public List<int>	m_damageCategoryList = new List<int>();		//!< ダメージ受けたカテゴリー
	public List<int>	m_damagePowList = new List<int>();			//!< ダメージ受けた量
	public List<int>	m_damageFrameList = new List<int>();		//!< ダメージ受けたフレーム
	public List<int>	m_skillUseFrameList = new List<int>();		//!< スキル利用したかフレーム
	public List<int>	m_skillUseValueList = new List<int>();		//!< スキルの変動値
	public List<int>	m_itemGetFrameList = new List<int>();		//!< アイテム取得したフレーム
	public List<int>	m_itemGetCategoryList = new List<int>();	//!< アイテムカテゴリー
	public List<int>	m_itemUseFrameList = new List<int>();		//!< アイテム利用したフレーム
	/// <summary>
	/// Of these lists, only this category list marks removal with the value -1.
	/// </summary>
	public List<int>	m_itemUseCategoryList = new List<int>();	//!< アイテムカテゴリー(-1で消滅)
}

/// 各システムで動作させるアイテム
public class ItemExecParam
{
	/// <summary>
	/// -1 is the starting value, outside the range of normal IDs.
	/// </summary>
	public int		m_id = -1;
}

// スキル実行パラム
public class SkillExecParam
{
	public int		m_id;				//!< スキルID
	public int		m_lv;				//!< スキルLv
	public int		m_distance_Need;	//!< 実行に必要な距離
	public int		m_distance_Next;	//!< 次に実行できる距離
	public int		m_distance_Rest;	//!< 必要な距離との残り距離
	public int		m_distance_Start;	//!< 実行を開始した距離
}

/// ディレイ動作可能なアイテム・スキル動作の管理フラグ
public class SUB_FLAG {
	/// <summary>
	/// Each flag is a single bit, so several pending actions can be held in one uint and tested
	/// separately with a bitwise AND.
	/// </summary>
	public const uint		USE_DASH = 0x00000001;		///< 無敵ダッシュ
	public const uint		USE_SKILL = 0x00000002;		///< スキル使用（移動加速）
	public const uint		USE_ITEM = 0x00000004;		///< アイテム（無敵）
};


/// <summary>
/// The codes are grouped in numeric bands (20s, 100s, 200s and so on), with variants of one effect
/// sharing the same hundred.
/// </summary>
public class CHARA_SP_STATE
{
	public const int		NONE = 0;

	public const int		BAD_POISON = 20;
	public const int		BAD_POISON_START = 22;

	public const int		MUTEKI = 100;		//!< 無敵
	public const int		DAMAGE_INVALID = 101;		//!< 一定回数ダメージを受けない
	public const int		DAMAGE_HALF = 102;			//!< ダメージを半分まで免除
	public const int		DAMAGE_SPEED_KEEP = 103;	//!< ダメージ時の減速を防ぐ

	public const int		KONJYO = 110;				//!< 狂乱状態(回避を何回でもできる)
	public const int		CLEANER = 120;				//!< クリーナー（狂乱状態解除）

	public const int		JUMP_PLUS = 200;			//!< ジャンプ力倍率
	public const int		JUMP_HIGH = 201;			//!< ひたすらジャンプ
	public const int		JUMP_FLY = 202;				//!< ひたすらジャンプ

	public const int		DASH = 210;					//!< 高速移動
	public const int		DASH_START = 211;			//!< 高速移動(スタート加速時)

	public const int		REVERS_G = 300;				//!< 反重力（落下しない事も含む）

	public const int		HOLE_GUARD = 310;			//!< 穴ガード
	public const int		HOLE_REBORN = 320;			//!< 穴かかったときリボーンさせる

	public const int		TIME_STOP = 400;			//!< 時間停止
	public const int		TIME_SLOW = 401;			//!< 時間低下

	public const int		SPEED_PLUS = 500;			//!< 速度アップ
	public const int		SPEED_PLUS_SLOPE_UP = 501;	//!< 速度アップ(上り坂のみ)
	public const int		SPEED_PLUS_SLOPE_DOWN = 502;//!< 速度アップ(下り坂のみ)
	public const int		SPEED_PLUS_JUMP_ONE = 510;	//!< 速度アップ(ジャンプした時のみ)
	public const int		SPEED_PLUS_KP_DOWN = 520;	//!< 速度アップ(KPゲージが減った時のみ)
	public const int		SPEED_PLUS_KPMAX_HALF = 530;//!< 速度アップ(KPが半分以上のときのみ)

	public const int		RIDER_GUARD_DOWN = 600;		//!< ライダーが狩られない

	public const int		WEIGHT_DOWN = 700;			//!< 重量低下

	public const int		ITEM_DOUBLE_MUTEKI = 800;	//!< アイテムを連続２回以上で無敵
	public const int		ITEM_DOUBLE_DASH = 801;		//!< アイテムを連続２回以上で無敵ダッシュ

	public const int		KP_RECOVER_UP = 900;		//!< KP回復力アップ
};

/// <summary>
/// These are the values stored in CharaSpParam.m_uType.
/// </summary>
public class CHARA_SP_USE_TYPE
{
	public const int		ITEM  = 0;	// アイテム
	public const int		SKILL  = 1;	// スキル
	public const int		GIMMICK  = 2;	// ギミック
}

public class CharaSpParam
{
	public int		m_state;//!< 状態
	public int		m_uType;//!< アイテムから使われたのは0、スキルは1、ギミック2

	public int		m_calcDistance;
	public int		m_startDistance;
	public int		m_startFrame;
	public int		m_finishFlag;
	public int		m_value_i;
	public float	m_value_f;

	/// <summary>
	/// The frame and distance counters below start at -1 rather than 0.
	/// </summary>
	public int		m_charaSpFrame = -1;
	public int		m_charaSpDistance = -1;
	public int		m_charaSpFrameMax = -1;
	public int		m_charaSpDistanceMax = -1;

	public int		m_seID = -1;
}

// ダメージの計算用
public class DamageParam
{
	/// <summary>
	/// NORMAL is 0 and the next five take 1 to 5 in order. The EF_ entries are set explicitly to
	/// 100 to 103 (0x64 to 0x67), so they stay apart from the damage codes if more are added after
	/// DMG_MUTEKI_ATTACK.
	/// </summary>
	public enum CATEGORY {
		NORMAL = 0x00,
		POISON,
		DMG_RIDER_FALL,			//!< ライダーが離れた場合のダメージ(５秒タイマー)
		DMG_INTERVAL_INVALID,
		DMG_THUNDER,

		DMG_MUTEKI_ATTACK,		//!< 無敵状態でのプレイヤーの攻撃

		EF_GRAVITY_U = 0x64,
		EF_GRAVITY_D = 0x65,
		EF_DASH_FORCE = 0x66,
		EF_JUMP_FORCE = 0x67,
	};

	public CATEGORY	m_category;
	public int		m_pow;
	public float	m_x;
	public float	m_y;

	public int		m_seID = 22;
}
