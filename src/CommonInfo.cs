using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------
//---------------------------------------------------------------------
public class CommonInfo
{
	public static int DISPLAY_WIDTH = 1136;								// 仮想解像度 幅
	public static int DISPLAY_HEIGHT = 640;								// 仮想解像度 高さ
	public static int DISPLAY_RATIO_W = 16;								// 画面比率 幅
	public static int DISPLAY_RATIO_H = 9;								// 画面比率 高さ
	public static int DISPLAY_WIDTH_MAX = 1136;							// 画面比率 幅 最終
	public static int DISPLAY_HEIGHT_MAX = 720;							// 画面比率 高さ 最終

    public const int		DELAY_FRAME = 4;							// 同期を取るフレーム数

    public const float GRAVITY			= -8.0f;							// 重力


	public const float P_SPD			= 20.0f;							// P速度
	public const float P_SPD_DAMAGE	= 6.0f;								// P速度 ダメージ
	public const float P_JUMP_POW		= -28.0f;							// P 初速度
	public const float P_JUMP_POW_DAMAGE = -8f;							// P 初速度 ダメージ
	public const float P_JUMP_POW_DEC_A	= 1.2f;							// P 初速度 減衰スピード A
	public const float P_JUMP_POW_DEC_B	= 2.9f;							// P 初速度 減衰スピード B
	public const float P_JUMP_POW_DEC_C	= 2.0f;							// P 初速度 減衰スピード C
	public const float P_SPD_ADD		= 2.0f;								// P速度 入水・加速
	public const float P_SPD_ADD_DASH	= 4.0f;							// P速度 入水・加速：ダッシュジャンプ
	public const float P_SPD_LOWEST	= 2.0f;								// P速度 水中・減速：最低速
	public const float P_SPD_ZERO_STAMINA	= 15.0f;						// P速度 体力無
	public const float P_SPD_SLOPE_ATTRIBUTE_45	= 8.0f;					// P速度 斜面45
	public const float P_SPD_SLOPE_ATTRIBUTE_30	= 6.0f;					// P速度 斜面30
	public const float P_SPD_SLOPE_ATTRIBUTE_15	= 4.0f;					// P速度 斜面15

	public const float P_ENDLESS_SPEED_MAX	= 500.0f;						// エンドレスのP速度 最大値

	public const int ITEM_KIND_MAX			= 13;							// アイテム全体の数


	public static TaskManager	m_taskMan	= null;							// thread.
	public static bool m_serverFlag			= false;						// 通信 大会場登録
	public static bool m_connectFlag		= false;						// 同期経過
	public static bool m_frameProgressFlag	= false;						// 進行OK
	public static bool m_playerConnect		= false;						// プレイヤー数同期済

	public static int m_player01_pad_hold	= 0;							// Player01 ボタン
	public static int m_player02_pad_hold	= 0;							// Player02 ボタン

	public static int m_asyncCounter	= 0;								// ラグ・カウンタ.

	public static bool m_keyInFlag		= false;							// キー入力用フラグ
	public static List<int> m_keyListP1	= new List<int>();					// Player01 入力用キー
	public static List<int> m_keyListP2	= new List<int>();					// Player02 入力用キー
	
	public static int m_frameCounter	= 0;								// 経過フレーム・カウンタ

	public static bool m_vScrollFlag	= true;								// 更新


	public static int m_startPosNum		= 0;								// ゲームの進行脳
	public static float m_startSpeed	= 10.0f;							// 開始時のスピード
	public static float m_accMag		= 1.5f;								// 開始時の加速度
	
	public static bool m_fpsFlag		= false;							// リプレイ時のFPS
	public static bool m_ghostCountFlag	= false;							// カウント追加ゴースト
	public static bool m_recordingFlag	= false;							// ストーリー撮影用.

	public static bool m_timeFlag		= false;							// タイムの表記

	public static bool m_collisionObstacleFlag	= true;						// 障害物との判定 on

	public static bool m_halfFps		= true;								// FPS
}

//---------------------------------------------------------------------
// Structure Class of RunGame.
//---------------------------------------------------------------------
public class RUNGAME_STRUCT
{
	public enum MODE
	{
		GHOST = 0,											// ゴースト
		SURVIVAL,											// サバイバル
		MEDAL,												// メダル
		GUERRILLA,											// ゲリラ
												
		MAX		
	}
}

//---------------------------------------------------------------------
// StageInfo for Debug.
//---------------------------------------------------------------------
public class DebugStageInfo
{
	public static string	STAGE_FILE_NAME = "ファイル名";		// ファイル名.
	public static string	STAGE_BG_ID = "1001";				// 背景ID
}

//---------------------------------------------------------------------
// Display Position.
//---------------------------------------------------------------------
public class DisplayPos
{
	public static Vector2	LT = new Vector2();							// 左上
	public static Vector2	RT = new Vector2();							// 右上
	public static Vector2	LB = new Vector2();							// 左下
	public static Vector2	RB = new Vector2();							// 右下
	public static Vector2	CENTER = new Vector2();						// 中心

	public static float		TOP		= 0.0f;								// 上
	public static float		BOTTOM	= 0.0f;								// 下
	public static float		LEFT	= 0.0f;								// 左
	public static float		RIGHT	= 0.0f;								// 右
	
	public static void init()
	{
		LT.x = 0.0f;
		LT.y = 0.0f;
		
		RT.x = (float)CommonInfo.DISPLAY_WIDTH;
		RT.y = 0.0f;
		
		LB.x = 0.0f;
		LB.y = (float)CommonInfo.DISPLAY_HEIGHT;
		
		RB.x = (float)CommonInfo.DISPLAY_WIDTH;
		RB.y = (float)CommonInfo.DISPLAY_HEIGHT;

		CENTER.x = (float)CommonInfo.DISPLAY_WIDTH / 2.0f;
		CENTER.y = (float)CommonInfo.DISPLAY_HEIGHT / 2.0f;
	}
}

//---------------------------------------------------------------------
// GameGlobal.
//---------------------------------------------------------------------
public class GameGlobal
{
		//---------------------------------------------------------------------
		// 実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	DRAW_ORDER
		{
				OBJ = 0,
				MENU,
				FADE,
				
				MAX
		};

		
		//---------------------------------------------------------------------
		// 実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	EXEC_ORDER
		{
				OBJ = 0,
				MENU,
				FADE,
				
				MAX
		};
	
	
		//---------------------------------------------------------------------
		// ランゲーム実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	GAME_DRAW_ORDER
		{
				BG = 0,
				
				MAP_B,
				OBJ_GIMMICK_B,
				
				MAP_F,
				OBJ_GIMMICK_F,
				OBJ_ITEM,
				
				OBJ_RUNNER_GHOST,
				OBJ_RUNNER_PLAYER,
				OBJ,
				
				EFFECT,
				EFFECT_DISPLAY,
				WEATHER,
				
				OBJ_GAUGE,
				
				RUN_FONT,

				MENU,
				MENU_2,
				MENU_DEBUG,
				FADE,
				
				MAX
		};

		
		//---------------------------------------------------------------------
		// ランゲーム実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	GAME_EXEC_ORDER
		{
				BG = 0,
				
				MAP,
				OBJ_GIMMICK,
				OBJ_ITEM,
				OBJ_RUNNER,
				OBJ,
				
				EFFECT,
				EFFECT_DISPLAY,
				WEATHER,
				
				OBJ_GAUGE,
				
				RUN_FONT,
				
				MENU,
				MENU_2,
				MENU_DEBUG,
				FADE,
				
				MAX
		};


		//---------------------------------------------------------------------
		// メニュー実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	MENU_DRAW_ORDER
		{
				BG = 0,
				OBJ,
				OBJ_TOP,
				FADE,
				
				TEST_01,
				TEST_02,
				
				MAX
		};

		
		//---------------------------------------------------------------------
		// メニュー実行インデックス用 列挙型
		//---------------------------------------------------------------------
		public enum	MENU_EXEC_ORDER
		{
				BG = 0,
				OBJ,
				OBJ_TOP,
				FADE,
				
				TEST_01,
				TEST_02,

				MAX
		};


	public static GhostData		m_ghostData = null;						// 読み込んだ最強ゴースト to メニュー

	public static int			m_goalFlag	= 0;						// Player01 ゴールフラグ to メニュー
	public static int			m_goalRank	= 0;						// Player01 ゴールしたときのゲーム内順位 to メニュー
	public static int			m_retireDist = 0;						// 走破距離 to メニュー
	public static int			m_goalTime	= 0;						// ゴール時のタイム (ms) to メニュー

	
	public static int[]			m_treasureCount = new int[10];			// 宝箱・取得数 to メニュー
	public static int			m_crystalCount	= 0;					// クリスタル・取得数 to メニュー
	
	public static List<ulong>	m_useEquipItemList = null;				// 消費したアイテム to メニュー

	public static FriendData	m_helperData = null;					// 選択したヘルパー to ゲーム

	public static float			m_tickAnimeRunGame	= 0.5f;				// ランゲームの楽曲 ティック(bar)
	public static int			m_gameFpsFlag		= 0;				// ゲームの fps 60 or 30


	//---------------------------------------------------------------------
	// static func.
	//---------------------------------------------------------------------
	public static void	initRun()
	{
		m_ghostData	= null;						// 読み込んだ最強ゴースト to メニュー

		m_goalFlag		= 0;					// Player01 ゴールフラグ
		m_goalRank		= 0;					// Player01 ゴールしたときのゲーム内順位
		m_retireDist	= 0;					// 走破距離
		
		for(int i=0; i<10; i++)
		{
			m_treasureCount[i] = 0;				// 宝箱・取得数
		}
		m_crystalCount = 0;						// クリスタル・取得数

		m_useEquipItemList = null;
	}

	public static void	initPreparation()
	{
		m_helperData = null;
	}

	public static void	resetGhostData()
	{
		m_ghostData = null;
	}

	public static int	getTreasureCount()
	{
		int		cnt = 0;
		
		for(int i=0; i<10; i++)
		{
			cnt += m_treasureCount[i];
		}
		
		return cnt;
	}
	
	/// <summary>
	/// ランゲームをやり直すときの宝箱リセット
	/// </summary>
	public static void	resetTreasure()
	{
		for(int i=0; i<10; i++)
		{
			m_treasureCount[i] = 0;					// 宝箱・取得数
		}
	}
}
