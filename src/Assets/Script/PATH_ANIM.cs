/*
 * Holds the relative paths of the .bytes animation data files used by touch feedback, the run
 * screen, the message window, the download screen, the title and the menus and effects. Most
 * entries are fixed string constants. The numbered families of porters, riders, enemies, enemy
 * icons, gimmicks, game effects, stage titles and weather instead take a number and build their
 * path, so one method covers a whole family of files. The class declares no access modifier, so it
 * is internal to its assembly, and it holds no state.
 */
using UnityEngine;

/**
 * AnimeData path
 */
class PATH_ANIM
{
	/*
	 * touch
	 */
	public const string TOUCH = "Graphics/UI/anim/touch.bytes";	// 基本

	/*
	 * run ( atlas )
	 */
	public const string RUN_UI = "Graphics/UI_Run/anim/RunUIanim.bytes";	// run  UI
	/// <summary>
	/// Like the other RUN_ constants, this points into Graphics/UI_Run/anim, while the menu and
	/// window paths use Graphics/UI/anim.
	/// </summary>
	public const string RUN_ITEM = "Graphics/UI_Run/anim/RunItem.bytes";	//  run item
	public const string RUN_ITEM_ICON = "Graphics/UI_Run/anim/RunItemIcon.bytes";	//  run item icon
	public const string RUN_SIGNAL = "Graphics/UI_Run/anim/RunSignal.bytes";	//  run signal
	public const string RUN_SIGNAL2 = "Graphics/UI_Run/anim/RunSignal2.bytes";	//  run signal2
	public const string RUN_PAUSE = "Graphics/UI_Run/anim/pause.bytes";	//  run pause
	public const string RUN_ITEM_EF = "Graphics/UI_Run/anim/RunItemEffect.bytes";	//  run iu item get effect
	public const string RUN_SKILLANIM = "Graphics/UI_Run/anim/skillanim.bytes";	//  run skill top 
	public const string RUN_SKILLANIM2 = "Graphics/UI_Run/anim/skillanim2.bytes";	//  run skill2 top 
	/// <summary>
	/// The number is appended without padding, so RUN_WEATHER(3) gives
	/// "Graphics/UI_Run/anim/weatheranim3.bytes" and RUN_WEATHER(12) gives
	/// "...weatheranim12.bytes".
	/// </summary>
	public static string RUN_WEATHER( int num ){	return "Graphics/UI_Run/anim/weatheranim"+num+".bytes";	}	//  run weather
	public const string RUN_WEARHER_RAIN = "Graphics/UI_Run/anim/weatherRain.bytes";	//  run weather effect rain
	public const string RUN_RUN_EFFECT = "Graphics/UI_Run/anim/RunEffect.bytes";	//  run run effect
	/// <summary>
	/// The format pads to eight digits, so RUN_PORTER(12) gives
	/// "Graphics/run_porter/anim/run00000012.bytes". A number with more than eight digits prints in
	/// full, and -5 gives "run-00000005".
	/// </summary>
	public static string RUN_PORTER( int num ){	return string.Format( "Graphics/run_porter/anim/run{0:00000000}.bytes",num );	}	//  run porter
	/// <summary>
	/// Same eight-digit name pattern as RUN_PORTER, but under Graphics/run_rider/anim, so a porter
	/// and a rider can share a number without their files clashing.
	/// </summary>
	public static string RUN_RIDER( int num ){	return string.Format( "Graphics/run_rider/anim/run{0:00000000}.bytes",num );	}	//  run rider
	/// <summary>
	/// The number is padded to three digits, so RUN_ENEMY(7) gives
	/// "Graphics/enemy/anim/enemy_007.bytes". Values of 1000 or more keep all their digits.
	/// </summary>
	public static string RUN_ENEMY( int num ){	return string.Format( "Graphics/enemy/anim/enemy_{0:000}.bytes",num );	}	//  enemy
	/// <summary>
	/// Shares the enemy folder and three-digit padding with RUN_ENEMY, adding "icon_" to the name:
	/// ICON_ENEMY(7) gives "enemy_icon_007.bytes".
	/// </summary>
	public static string ICON_ENEMY( int num ){	return string.Format( "Graphics/enemy/anim/enemy_icon_{0:000}.bytes",num );	}	//  enemy icon
	/// <summary>
	/// Keyed by bgID rather than a plain index and padded to four digits, so GIMMICK(25) gives
	/// "Graphics/map_graphics/gimmick/anim/gim_0025.bytes".
	/// </summary>
	public static string GIMMICK( int bgID ){ 	return string.Format( "Graphics/map_graphics/gimmick/anim/gim_{0:0000}.bytes", bgID );	}	// gimmick
	/// <summary>
	/// Three-digit padding: GAME_EFFECT(40) gives
	/// "Graphics/game_effect/anim/game_effect_040.bytes".
	/// </summary>
	public static string GAME_EFFECT( int num ){	return string.Format( "Graphics/game_effect/anim/game_effect_{0:000}.bytes",num );	}	//  game effect
	/// <summary>
	/// Four-digit padding: STAGE_TITLE(5) gives "Graphics/stagetitle/anim/stagetitle_0005.bytes".
	/// </summary>
	public static string STAGE_TITLE( int num ){	return string.Format( "Graphics/stagetitle/anim/stagetitle_{0:0000}.bytes",num );	}	//  stage title

	/*
	 * windowmessage
	 */
	public const string WINDOW = "Graphics/UI/anim/log.bytes";	// window

	/*
	 * download
	 */
	public const string DOWNLOAD = "Graphics/UI/anim/download.bytes";	// download

	/*
	 * title
	 */
	public const string EFFECT_TITLE = "Graphics/effect_op/anim/op_title.bytes";
	/// <summary>
	/// The title screen uses two files from different folders: EFFECT_TITLE is under effect_op,
	/// while this one sits with the other UI animations.
	/// </summary>
	public const string MENU_TITLE = "Graphics/UI/anim/title.bytes";
	/*
	 * menu
	 */

	public const string MENU_COMMON = "Graphics/UI/anim/common.bytes";
	public const string MENU_SIDE = "Graphics/UI/anim/sidemenu.bytes";
	public const string MENU_HOME = "Graphics/UI/anim/home.bytes";	// ベース
	public const string MENU_GAMESELECT = "Graphics/UI/anim/gameselect.bytes";
	public const string MENU_PORTER_RIDER = "Graphics/UI/anim/porterridermenu.bytes";
	public const string MENU_STAGESELECT = "Graphics/UI/anim/stageselect.bytes";
	public const string MENU_LISTSYSTEM = "Graphics/UI/anim/listsystem.bytes";
	public const string MENU_ORGANAIZATION = "Graphics/UI/anim/organization.bytes";
	public const string MENU_ORGANAIZATION_DETAIL = "Graphics/UI/anim/organization_detail.bytes";// 	詳細ロック（フリック解除ボタンなど）
	public const string MENU_PREPARATION = "Graphics/UI/anim/preparation.bytes";
	public const string MENU_FRIEND = "Graphics/UI/anim/friend.bytes";
	public const string MENU_DETAIL = "Graphics/UI/anim/detail.bytes";
	/// <summary>
	/// Both power-up paths point at the str_evo files, not at files named powerup.
	/// </summary>
	public const string MENU_POWERUP = "Graphics/UI/anim/str_evo.bytes";
	public const string MENU_POWERUP2 = "Graphics/UI/anim/str_evo2.bytes";
	public const string MENU_RECEIVEBOX = "Graphics/UI/anim/receivesBOX.bytes";
	public const string MENU_SHOP1 = "Graphics/UI/anim/shop1.bytes";
	public const string MENU_SHOP2 = "Graphics/UI/anim/shop2.bytes";
	public const string MENU_GACHA = "Graphics/UI/anim/gacha.bytes";
	public const string MENU_RANKING = "Graphics/UI/anim/ranking.bytes";
	public const string MENU_USERABILITY = "Graphics/UI/anim/userability.bytes";
	public const string MENU_USERABILITY_ITEM = "Graphics/UI/anim/user_ability_item.bytes";
	/// <summary>
	/// The user-ability item animations are separate numbered files, from user_ability_item through
	/// user_ability_item4, each its own constant.
	/// </summary>
	public const string MENU_USERABILITY_ITEM2 = "Graphics/UI/anim/user_ability_item2.bytes";
	public const string MENU_USERABILITY_ITEM3 = "Graphics/UI/anim/user_ability_item3.bytes";
	public const string MENU_USERABILITY_ITEM4 = "Graphics/UI/anim/user_ability_item4.bytes";
	public const string MENU_RESULT = "Graphics/UI/anim/result.bytes";
	public const string MENU_SORT = "Graphics/UI/anim/sort.bytes";
	public const string MENU_SORT_BUTTON = "Graphics/UI/anim/sort_item.bytes";
	public const string MENU_MISSION = "Graphics/UI/anim/mission.bytes";
	public const string MENU_OTHER = "Graphics/UI/anim/other.bytes";
	public const string MENU_USERINFOMATION = "Graphics/UI/anim/user_information.bytes";
	public const string MENU_TAKEOVERCODE = "Graphics/UI/anim/takeover_code.bytes";
	public const string MENU_CONFIG = "Graphics/UI/anim/configuration.bytes";
	public const string MENU_LOGINBONUS = "Graphics/UI/anim/login_bonus.bytes";
	public const string MENU_LOGINBONUS2 = "Graphics/UI/anim/login_bonus2.bytes";
	public const string MENU_TUTORIAL = "Graphics/UI/anim/tutorial.bytes";
	/// <summary>
	/// CAMPAIGN_STAGE and DETAIL_TYPE_ICON lack the MENU_ prefix but live in the same
	/// Graphics/UI/anim folder as the menu entries.
	/// </summary>
	public const string CAMPAIGN_STAGE = "Graphics/UI/anim/campaign_stage.bytes";
	public const string DETAIL_TYPE_ICON = "Graphics/UI/anim/icon_type.bytes";
	public const string MENU_WEBVIEW = "Graphics/UI/anim/webview.bytes";
	public const string MENU_NOTIFICATION = "Graphics/UI/anim/notification.bytes";

	/*
	 * effect
	 */
	public const string EFFECT_EVOL = "Graphics/effect_evol/anim/evol_move.bytes";
	/// <summary>
	/// The evol and str groups are parallel sets of four files (move, result, moji, skip), each set
	/// in its own effect folder.
	/// </summary>
	public const string EFFECT_EVOL_RESULT = "Graphics/effect_evol/anim/evol_result.bytes";
	public const string EFFECT_EVOL_MOJI = "Graphics/effect_evol/anim/evol_moji.bytes";
	public const string EFFECT_EVOL_SKIP = "Graphics/effect_evol/anim/evol_skip.bytes";
	public const string EFFECT_STR = "Graphics/effect_str/anim/powerup_move.bytes";
	public const string EFFECT_STR_RESULT = "Graphics/effect_str/anim/powerup_result.bytes";
	public const string EFFECT_STR_MOJI = "Graphics/effect_str/anim/powerup_moji.bytes";
	public const string EFFECT_STR_SKIP = "Graphics/effect_str/anim/powerup_skip.bytes";
	/// <summary>
	/// The gacha effect files all share the effect_gacha/anim folder and differ only by suffix.
	/// </summary>
	public const string EFFECT_GACHA_FLAG = "Graphics/effect_gacha/anim/gacha_flag.bytes";
	public const string EFFECT_GACHA_ARROW = "Graphics/effect_gacha/anim/gacha_arrow.bytes";
	public const string EFFECT_GACHA_BALL_S = "Graphics/effect_gacha/anim/gacha_ball_s.bytes";
	public const string EFFECT_GACHA_BALL_L = "Graphics/effect_gacha/anim/gacha_ball_l.bytes";
	public const string EFFECT_GACHA_BUTTON = "Graphics/effect_gacha/anim/gacha_button.bytes";
	public const string EFFECT_GACHA_CHARA = "Graphics/effect_gacha/anim/gacha_chara.bytes";
	public const string EFFECT_GACHA_MOJI = "Graphics/effect_gacha/anim/gacha_moji.bytes";
	/// <summary>
	/// The ranking banner uses its own banner_ranking folder, separate from MENU_RANKING under the
	/// UI folder.
	/// </summary>
	public const string BANNER_RANKING = "Graphics/banner_ranking/anim/ranking_banner.bytes";
}
