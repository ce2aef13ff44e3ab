/*
 * Defines the integer IDs that callers pass to StSound. BGM and jingle IDs index the BGM clip
 * list, SE IDs index the SE clip list, and the negative IDs are control requests for the BGM.
 * Jingles share the BGM list, shifted by a fixed offset. A per-SE volume table sits next to the
 * IDs.
 */
using UnityEngine;

//====================================================================================
// サウンド定義
//====================================================================================
public class SOUND_DEF
{
	// BGM ランダムで他にも追加があるかも
	public const int BGM_TITLE  = 1;
	public const int BGM_MENU   = 2;
	public const int BGM_GAME_01 = 3;
	public const int BGM_GAME_02 = 4;
	public const int BGM_GAME_03 = 5;
	public const int BGM_GAME_04 = 6;	
	/// <summary>
	/// BGM IDs run from 1 to 7 and are used unchanged as the BGM clip list index, so the list needs
	/// at least 8 entries before BGM_RESULT can play.
	/// </summary>
	public const int BGM_RESULT = 7;	
	
	// ジングル
	public const int JINGLE_GOAL = 1;
	/// <summary>
	/// Jingle IDs overlap the BGM IDs. StSound.playJingle adds 20 before use, so JINGLE_GOAL 1
	/// plays list entry 21 and JINGLE_GACHA_C 6 plays entry 26.
	/// </summary>
	public const int JINGLE_GAMEOVER = 2;
	public const int JINGLE_MUTEKI = 3;
	public const int JINGLE_GACHA_A = 4;
	public const int JINGLE_GACHA_B = 5;
	public const int JINGLE_GACHA_C = 6;
	
	// SE
	public const int SE_DECIDE = 1;
	/// <summary>
	/// SE IDs start at 1 because StSound.playSe ignores any ID of 0 or below, and each ID is used
	/// directly as the SE clip list index.
	/// </summary>
	public const int SE_CANCEL = 2;
	public const int SE_SELECT = 3;
	public const int SE_ERROR = 4;
	
	public const int SE_DIALOG = 5;
	public const int SE_SIDEMENU = 6;
	
	public const int SE_TAB = 7;
	public const int SE_SLIDE = 8;
	public const int SE_SLIDE_ICON = 9;
	
	public const int SE_REWARD = 10;
	public const int SE_DROP_ITEM = 11;
	public const int SE_LEVEL_UP = 12;

	public const int SE_TAP = 13;
	public const int SE_JUMP = 14;
	public const int SE_JUMPS = 15;

	public const int SE_DASH = 16;
	public const int SE_ITEM_SHUFFLE = 17;
	public const int SE_ITEM_USE = 18;
	public const int SE_SKILL = 19;
	public const int SE_TRESURE = 20;
	public const int SE_CRYSTAL = 21;		// > 取ったとき3で出る
	public const int SE_DAMAGE = 22;
	public const int SE_PAUSE = 23;

	public const int SE_COUNT = 24;
	public const int SE_MISSION_CLEAR = 25;
	public const int SE_GET_RARE_01 = 26;
	public const int SE_GET_RARE_02 = 27;
	public const int SE_GET_RARE_03 = 28;
	public const int SE_LOCK = 29;	
	public const int SE_LOCK_RELEASE = 30;
	public const int SE_GAUGE_UP = 31;
	public const int SE_RAIN = 32;			// 雨
	public const int SE_THUNDER = 33;		// 落雷
	public const int SE_COST_UP = 34;
	public const int SE_RACE_START_COUNT = 35;
	public const int SE_RACE_START = 36;
	public const int SE_RIDER_RETURN = 37;
	
	public const int SE_SMOKE = 38;
	public const int SE_STEP_GIANT = 39;
	public const int SE_CHECKPOINT = 40;
	public const int SE_BAD_STATE = 41;
	public const int SE_ITEM_SHUFFLE_S = 42;
	
	public const int SE_FOG = 43;
	public const int SE_DAMAGE_FLOOR = 44;
	public const int SE_WHITE_OUT = 45;
	public const int SE_DROP_WATER = 46;
	public const int SE_FLUSH_01 = 47;
	public const int SE_FLUSH_02 = 48;	
	public const int SE_GACHA_APPER = 49;
	
	/// <summary>
	/// SE_MAX is one past the last SE ID, 49, and matches the fifty entries of SE_VOLUME. The only
	/// entry below 1.0 is at index 17, which is the ID of SE_ITEM_SHUFFLE.
	/// </summary>
	public const int SE_MAX = 50;	// 最大数

	// SEの音量用
	public static float[] SE_VOLUME = {	1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
										1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 0.4f, 1.0f, 1.0f,
										1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
										1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
										1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f
									};
	
	//====================================================================================
	// サウンド定義
	//====================================================================================
	// サウンドの番号
	public const int STOP_ID  = -101; 	// サウンドを止める
	/// <summary>
	/// The control IDs are negative so they cannot clash with a clip index. StSound.stopBgm,
	/// pauseBgm and pauseEndBgm write them into the pending BGM ID.
	/// </summary>
	public const int PAUSE_ID = -100;	// サウンドを一時停止する
	public const int PAUSE_END_ID = -99;// サウンドの一時停止を解除する
	/// <summary>
	/// Same value as the 20 that StSound.playJingle adds to jingle IDs.
	/// </summary>
	public const int JINGLE_OFFSET = 20;// ジングルオフセット
}
