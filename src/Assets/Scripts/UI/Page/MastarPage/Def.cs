//--------------------------------------------
// 画面共通の定義
//--------------------------------------------
public class Def
{
	public const string PATH_UI_SS5_COMMON = PATH_ANIM.MENU_COMMON;

	// common.bytes のシーケンス
	public enum COMMON_ANIME_SEQ
	{
		TOP_BASE_SEQ				= 0,	// 上部バー
		MAIN_PAGE_TITLE_BASE_SEQ	= 1,	// ページタイトル枠
		MAIN_COUNT_PARTS_BASE_SEQ	= 2,	// 所持数などの枠
		BOTTOM_DUMMY_BASE_SEQ		= 5,	// 下部バー
		MAIN_NUM_MIN_MAX			= 7,	// 数字
	}

	// MAIN_COUNT_PARTS_BASE_SEQ のセル
	public enum MAIN_COUNT_PARTS
	{
		POSSESSION,
		NUMBER,
		FRIEND,
		TEAM,
		GACHAPOINT,
		PAIRGACHAPOINT,
	}

	// MAIN_NUM_MIN_MAX のスラッシュのセル
	public enum NEW_NUM_SLASH
	{
		SEQ		= 11,
	}
}
