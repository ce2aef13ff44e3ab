using UnityEngine;


// ソートの種類
public class SORT_TYPE
{
	public const int LIST_PORTER			= 0;	// ポーターリスト
	public const int LIST_RIDER				= 1;	// ライダーリスト
	public const int LIST_ITEM_N			= 2;	// アイテムN
	public const int LIST_ITEM_SP			= 3;	// アイテムSP
	public const int LIST_FRIEND			= 4;	// 友達リスト
	public const int LIST_FRIEND_HELP		= 5;	// 友達リスト(help)
	public const int LIST_RECEIVE_BOX		= 6;	// 受け取りボックス
	public const int LIST_PORTER_COLLECTION	= 7;	// ポーターリスト
	public const int LIST_RIDER_COLLECTION	= 8;	// ライダーリスト

	public const int MAX		= 9;
};

// ソートするもの
public class SORT_LIST
{
	public const int NONE			= -1;
	public const int LV				= 0;	// Lv順
	public const int KP				= 1;	// kp順
	public const int WEIGHT			= 2;	// 重量順
	public const int RARITY			= 3;	// レアリティ順
	public const int SPEED			= 4;	// Speed順
	public const int FAVORITE_LOCK	= 5;	// お気に入りとロック
	public const int PORTER_ITEM	= 6;	// ポーターアイテム
	public const int RIDER_ITEM		= 7;	// ライダーアイテム
	public const int LOGIN			= 8;	// ログイン時間
	public const int USER_RANK		= 9;	// ユーザーランク
	public const int KIND			= 10;	// ポーターとライダー
	public const int REGIST			= 11;	// 登録時間
	public const int NEW			= 12;	// 新規配達員
	public const int CAPACITY		= 13;	// 容量
	public const int DEFAULT		= 14;	// デフォルト
	public const int FRIEND			= 15;	// 友達
	public const int PORTER			= 16;	// 配達員
	public const int RIDER			= 17;	// 騎手
	public const int ITEM			= 18;	// アイテム
};
