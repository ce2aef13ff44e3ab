//----------------------------------------------------------
//	common.bytes のシーケンス番号 (ユーザー情報・コストのウィンドウ)
//----------------------------------------------------------
public enum Anim
{
	COSTWINDOW_BASE			= 3,	// コストウィンドウ
	BTN_USER_PARAM			= 4,	// ユーザー情報 (詳細)
	BTN_USER_PARAM_PLUS		= 6,	// スフィア購入ボタン
	NUM_02					= 7,	// 数字 (10:コロン 11:スラッシュ)
	BTN_USER_PARAM_SIMPLE	= 8,	// ユーザー情報 (簡易)
	GAUGE_BG_STAMINA		= 9,	// ゲージ下地
	GAUGE_STAMINA			= 10,	// ランク・スタミナゲージ
	GAUGE_CHARGE			= 11,	// コストゲージ
}
