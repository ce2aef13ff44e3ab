using UnityEngine;

public class DETAIL_NO_USE
{
	public const int LOCK		= 0;	// ロック
	public const int EXP		= 1;	// 経験値
	public const int SALE		= 2;	// 売却
	public const int POWER_UP	= 3;	// 強化
	public const int EVOL		= 4;	// 進化
	public const int ITEM_SLOT	= 5;	// アイテムスロット
	public const int LEVEL_UP	= 6;	// レベルアップ(スフィア製
}
