/*
 * Holds the run game's stage settings and live run-scene state as static fields that the whole
 * game reads and writes. A stage is chosen by calling one of the setStageData setters. Each setter
 * first clears all four stage-data references and sets m_mode. It then copies that stage's fields,
 * resolves the weather and terrain pairs through getWeather and getTerrain, and loads the item
 * table. initRunScene creates the object lists used by the add, remove and get helpers, setData or
 * setDataRandam sets the camera bounds, and exitRunScene tears the lists down again.
 * updataFrameParam is called per frame and decides when ghost runners and gimmicks may act,
 * through m_ghostExecFlag and m_gimExecFlag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップ情報
/// </summary>
public class MapData {
	/// <summary>
	/// Overwritten by every setStageData setter, so it always matches the last stage-data reference
	/// that was assigned.
	/// </summary>
	public static RUNGAME_STRUCT.MODE	m_mode = RUNGAME_STRUCT.MODE.GHOST;		// モード
	public static StageDataGSingle		m_dataG = null;							// ゴーストステージデータ
	public static StageDataM			m_dataM = null;							// メダルマップステージデータ
	public static StageDataR			m_dataR = null;							// サバイバルステージデータ
	public static StageDataGuSingle		m_dataGu = null;						// ゲリラステージデータ
	/// <summary>
	/// Only setStageDataTutorial sets this to 1, and initStageData puts it back to 0 whenever any
	/// stage setter runs.
	/// </summary>
	public static int					m_tutorial = 0;							// チュートリアルデータ　0:OFF 1:ON

	public static uint					m_startKey = 0;							// 走行開始時刻
	public static int					m_stageID = 31;							// ステージのID
	public static int					m_bgID = 0;								// 背景ID
	public static int				    m_bgmID = 0;							// マップのBGMのID
	public static int					m_itemTable = 1;						// アイテムテーブルのID
	public static string				m_stageName = null;						// ステージ名
	public static int					m_needRunner = 1;						// 必要なランナー数
	public static int					m_mapDist = 0;							// マップの距離
	public static int					m_enemyID = 0;							// サバイバルのエネミーID
	public static int					m_enemyHP = 0;							// サバイバルのエネミーのHP
	/// <summary>
	/// Each stage setter replaces this default with PATH_ANIM.GIMMICK(m_bgID).
	/// </summary>
	public static string				m_gimmickPath = "Graphics/gimmick/anim/gim_3001.bytes";   // ギミックのアニメーションデータパス
	public static int					m_width = 0;							// マップの幅
	public static int					m_height = 0;							// マップの高さ
	public static TiledMapData			m_tiledData = null;						// マップ・タイル用クラス
	public static Vector2				m_startPos = new Vector2(0, 0);			// 開始地点
	public static Vector2				m_goalPos = new Vector2(0, 0);			// 終了地点
	public static int					m_time = 0;								// タイム
	public static int					m_rankNow = 0;							// ランク
	/// <summary>
	/// Index 0 holds what getTerrain(0) returns and index 1 what getTerrain(1) returns. The stage
	/// setters write these elements in place, so the array object itself is never replaced.
	/// </summary>
	public static int[]					m_terrain = new int[]{ 2, 0 };			// サバイバルのエリア
	public static int[]					m_weather = new int[]{ 1, 0 };			// サバイバルの天候
	public static int					m_gimExecFlag = 1;						// ギミックの実行フラグ

	/// <summary>
	/// setData and setDataRandam set these bounds with top at 0 and bottom at the negative map
	/// height, so y decreases going down the map. updataData moves only m_right.
	/// </summary>
	public static float					m_top = 0;								// カメラの一番上の位置
	public static float					m_bottom = 0;							// カメラの一番下の位置
	public static float					m_left = 0;								// カメラの一番左の位置
	public static float					m_right = 0;							// カメラの一番右の位置
	public static int					m_shakeTime = 0;						// カメラを揺らす時間
	public static int					m_shakeX = 0;							// カメラを揺らす量　横
	public static int					m_shakeY = 0;							// カメラを揺らす量　縦
	
	public static int					m_cleanerFlag = 0;						// 掃除屋の出るフラグ
	public static Vector2				m_cleanerPoint = new Vector2(0, 0);		// 掃除屋の出る場所　座標
	public static StRectF				m_cleanerArea = new StRectF();			// 掃除屋の出るエリア
	public static float					m_survivalSpeed = 0;					// サバイバル用の進行スピード

	public static int					m_crystalStartScond = 0;				// クリスタルの制限時間開始秒数
	public static int					m_crystalLimitFrame = 0;				// クリスタルの制限時間フレーム数

	/// <summary>
	/// Only setStageDataGu allocates this array. Its non-zero prefix holds the switch distances,
	/// and the rest stays 0.
	/// </summary>
	public static int[]					m_guerrillaChangeDist = null;			// ゲリラ用スイッチ地点

	/// <summary>
	/// -1 means no guest lane, which is the value resetGuestRunner restores.
	/// </summary>
	public static int					m_guestRunNum = -1;						// ゲスト走者のレーンNo.
	public static FriendData			m_guestRunData = null;					// ゲスト走者のデータ

	public static int					m_enemyCount = 0;						// エネミーの数
	public static List<EnemyBaseObj>	m_enemyList = null;						// エネミークラスのリスト
	public static PorterBaseObj			m_targetObj = null;						// 敵が狙うオブジェのクラス
	public static RunWeatherControllerObj m_weatherContollerObj = null;			// 天候コントロール用インスタンス
	public static List<PorterBaseObj>	m_runnerList = null;					// ランナー達のリスト
	public static List<RunItemBoxObj>	m_itemBoxList = null;					// アイテム箱リスト
	public static List<RunGimmickBaseObj> m_gimmickList = null;					// ギミックリスト
	public static List<RunGimmickBaseObj> m_gimmickSpList = null;				// スペシャルアクションギミックリスト
	public static List<RunGimmickBaseObj> m_gimmickMapList = null;				// マップに配置されたギミックリスト
	public static List<MapBottomData>	  m_mapBottomList = null;				// マップの地形リスト
	public static List<MapEnvironmentData> m_mapEnvironmentList = null;							// マップの気候リスト
	public static List<RunCrystalObj>	m_crystalList = null;					// クリスタルリスト
	public static List<RunTreasureObj>	m_treasureList = null;					// 宝箱リスト
	public static List<int>				m_useEquipItemAnnounceList = null;		// 装備アイテム使用時に告知するアイテムリスト
	public static DB_ItemTable			m_itemTableDB = null;					// アイテムテーブルDB

	//ゴーストデータ
	public static int						m_ghostFrameCount = 0;					// フレームをカウントする
	/// <summary>
	/// These three lists are indexed together with m_runnerList by updataFrameParam, so entry i in
	/// each must belong to the same runner.
	/// </summary>
	public static List<GhostData>			m_ghostDataList = new List<GhostData>();			//ゴーストデータ
	public static List<RunnerFrameParam>	m_ghostFrameParamList = new List<RunnerFrameParam>();	// パラメーター
	public static List<int>					m_ghostExecFlag = new List<int>();				// 実行フラグ
	public static int						m_runObjectFrame = 1;					// 移動系オブジェの実行フレーム数

	// デバッグ用
	public static bool					m_debugCharactorUseFlag = false;		// デバッグキャラ使用フラグ
	public static int					m_debugPID = 0;							// デバッグ時の使用キャラクター
	public static int					m_debugRID = 0;							// デバッグ時のジョブ

	/// <summary>
	/// ステージ情報を初期化する
	/// </summary>
	public static void initStageData()
	{
		// Only the tutorial flag and the four stage references are reset. m_mode and the copied
		// stage fields keep their old values until a setter overwrites them.
		m_tutorial = 0;
		m_dataG = null;
		m_dataM = null;
		m_dataR = null;
		m_dataGu = null;
	}

	/// <summary>
	/// ステージ情報が設定されているか
	/// </summary>
	public static bool checkSetStageData()
	{
		// Returns true if any one of the four stage references is set, whichever mode it belongs
		// to.
		if (m_dataG != null) {
			return true;
		}
		if (m_dataM != null) {
			return true;
		}
		if (m_dataR != null) {
			return true;
		}
		if (m_dataGu != null) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ゴーストステージ用のデータを設定する
	/// </summary>
	public static void setStageDataG(StageDataGSingle data)
	{
		// Clearing first leaves m_dataG as the only non-null reference. getWeather and getTerrain
		// rely on this, because they read the first non-null reference in their own order.
		initStageData();

		m_mode = RUNGAME_STRUCT.MODE.GHOST;

		m_dataG = data;
		
		// マップ情報
		m_stageID   = m_dataG.m_stageID;
		m_bgID      = m_dataG.m_bg;
		m_bgmID     = m_dataG.m_bgm;
		m_stageName = m_dataG.m_name;
		m_needRunner = 1;
		m_mapDist   = data.m_distance;
		// Must come after m_dataG is assigned. If it ran before, getWeather would see no data and
		// fall back to its default value of 1.
		m_weather[0] = getWeather(0);
		m_weather[1] = getWeather(1);
		m_terrain[0] = getTerrain(0);
		m_terrain[1] = getTerrain(1);
		
		// アイテムテーブルDB
		m_itemTableDB = new DB_ItemTable();
		// The item table id comes from the stage data here. setStageDataM instead uses a fixed id.
		m_itemTableDB.init(PATH_DB.ITEM_TABLE(m_dataG.m_itemTable), true);
		
		m_gimmickPath = PATH_ANIM.GIMMICK(m_bgID);
	}
	
	/// <summary>
	/// メダルマップステージ用のデータを設定する
	/// </summary>
	public static void setStageDataM(StageDataM data)
	{
		initStageData ();

		m_mode = RUNGAME_STRUCT.MODE.MEDAL;

		m_dataM = data;
		
		// マップ情報
		m_stageID   = m_dataM.m_stageID;
		m_bgID      = m_dataM.m_bg;
		m_bgmID     = m_dataM.m_bgm;
		m_stageName = m_dataM.m_name;
		m_needRunner = 1;
		m_mapDist   = m_dataM.m_distance;
		m_crystalStartScond = m_dataM.m_time;

		// While campaign 16 is open, the crystal start seconds get 30 more. For example, m_time 60
		// becomes 90.
		if (DatabaseManager.checkCampaignOpen(16)) {
			m_crystalStartScond += 30;
		}
		
		m_weather[0] = getWeather(0);
		m_weather[1] = getWeather(1);
		m_terrain[0] = getTerrain(0);
		m_terrain[1] = getTerrain(1);
		
		// アイテムテーブルDB
		m_itemTableDB = new DB_ItemTable();
		// This mode always loads item table 2 and ignores any table id on the data.
		m_itemTableDB.init(PATH_DB.ITEM_TABLE(2), true);
		
		m_gimmickPath = PATH_ANIM.GIMMICK(m_bgID);
	}

	/// <summary>
	/// サバイバルステージ用のデータを設定する
	/// </summary>
	public static void setStageDataR(StageDataR data)
	{
		initStageData();
		
		m_mode = RUNGAME_STRUCT.MODE.SURVIVAL;
		
		m_dataR = data;
		
		// マップ情報
		m_stageID    = data.m_stageID;
		m_bgID       = m_dataR.m_bg;
		m_bgmID      = m_dataR.m_bgm;
		m_stageName  = m_dataR.m_name;
		m_needRunner = 1;
		// This setter copies the enemy id and HP. It does not touch m_mapDist, which keeps
		// whatever value the previous stage left there.
		m_enemyID    = m_dataR.m_en_id;
		m_enemyHP    = m_dataR.m_en_hp;
		
		m_weather[0] = getWeather(0);
		m_weather[1] = getWeather(1);
		m_terrain[0] = getTerrain(0);
		m_terrain[1] = getTerrain(1);
		
		// アイテムテーブルDB
		m_itemTableDB = new DB_ItemTable();
		m_itemTableDB.init(PATH_DB.ITEM_TABLE(m_dataR.m_itemTable), true);
		
		m_gimmickPath = PATH_ANIM.GIMMICK(m_bgID);
	}

	/// <summary>
	/// ゲリラ用のデータを設定する
	/// </summary>
	public static void setStageDataGu(StageDataGuSingle data)
	{
		initStageData();
		
		m_mode = RUNGAME_STRUCT.MODE.GUERRILLA;
		
		m_dataGu = data;
		
		// マップ情報
		m_stageID   = m_dataGu.m_stageID;
		m_bgID      = m_dataGu.m_bg;
		m_bgmID     = m_dataGu.m_bgm;
		m_stageName = m_dataGu.m_name;
		m_mapDist   = m_dataGu.m_distance;
		// The runner count starts at 0 and the loop raises it by one for each switch distance it
		// copies.
		m_needRunner = 0;
		m_guerrillaChangeDist = new int[4];
		// Copies m_distAlone up to its first zero, with at most 4 entries. For example, {500,
		// 1000, 0, 700} gives a change array of {500, 1000, 0, 0} and m_needRunner 2, so the 700
		// after the zero is ignored. m_distAlone needs 4 elements unless a zero appears earlier.
		for (int i = 0; i < 4; i++) {
			if (m_dataGu.m_distAlone[i] == 0) {
				break;
			}
			m_guerrillaChangeDist[i] = m_dataGu.m_distAlone[i];
			m_needRunner++;
		}
		
		m_weather[0] = getWeather(0);
		m_weather[1] = getWeather(1);
		m_terrain[0] = getTerrain(0);
		m_terrain[1] = getTerrain(1);
		
		// アイテムテーブルDB
		m_itemTableDB = new DB_ItemTable();
		m_itemTableDB.init(PATH_DB.ITEM_TABLE(m_dataGu.m_itemTable), true);
		
		m_gimmickPath = PATH_ANIM.GIMMICK(m_bgID);
	}

	/// <summary>
	/// 背景IDを取得する
	/// </summary>
	public static int getBgID()
	{
		return m_bgID;
	}

	/// <summary>
	/// 天候IDを取得する
	/// </summary>
	public static int getWeather(int num = 0)
	{
		// The source is checked in the order G, R, M, Gu, which differs from the field order. If
		// no reference is set, weather stays 1.
		int weather = 1;
		if (m_dataG != null) {
			weather = m_dataG.m_weather;
		} else if (m_dataR != null) {
			weather = m_dataR.m_weather;
		}  else if (m_dataM != null) {
			weather = m_dataM.m_weather;
		}  else if (m_dataGu != null) {
			weather = m_dataGu.m_weather;
		}

		int terrainIDFront = 1;
		int terrainIDBack = 1;
		// Maps one stored value to a pair of IDs. Values 1 to 4 give the same ID twice, and values
		// 5 to 16 give mixed pairs; for example, 9 gives front 2 and back 3. Value 0 or any
		// unlisted value keeps the 1/1 default.
		switch (weather) {
		case 0:
			break;
		case 1:
			terrainIDFront = 1;
			terrainIDBack = 1;
			break;
		case 2:
			terrainIDFront = 2;
			terrainIDBack = 2;
			break;
		case 3:
			terrainIDFront = 3;
			terrainIDBack = 3;
			break;
		case 4:
			terrainIDFront = 4;
			terrainIDBack = 4;
			break;
		case 5:
			terrainIDFront = 1;
			terrainIDBack = 2;
			break;
		case 6:
			terrainIDFront = 1;
			terrainIDBack = 3;
			break;
		case 7:
			terrainIDFront = 1;
			terrainIDBack = 4;
			break;
		case 8:
			terrainIDFront = 2;
			terrainIDBack = 1;
			break;
		case 9:
			terrainIDFront = 2;
			terrainIDBack = 3;
			break;
		case 10:
			terrainIDFront = 2;
			terrainIDBack = 4;
			break;
		case 11:
			terrainIDFront = 3;
			terrainIDBack = 1;
			break;
		case 12:
			terrainIDFront = 3;
			terrainIDBack = 2;
			break;
		case 13:
			terrainIDFront = 3;
			terrainIDBack = 4;
			break;
		case 14:
			terrainIDFront = 4;
			terrainIDBack = 1;
			break;
		case 15:
			terrainIDFront = 4;
			terrainIDBack = 2;
			break;
		case 16:
			terrainIDFront = 4;
			terrainIDBack = 3;
			break;
		}

		// Any num other than 0 returns the back ID, not only 1.
		if (num == 0) return terrainIDFront;
		return terrainIDBack;
	}
	
	/// <summary>
	/// 地形IDを取得する
	/// </summary>
	public static int getTerrain(int num = 0)
	{
		// Uses the same source priority and the same default of 1 as getWeather, but reads m_geo
		// instead.
		int terrain = 1;
		if (m_dataG != null) {
			terrain = m_dataG.m_geo;
		} else if (m_dataR != null) {
			terrain = m_dataR.m_geo;
		}  else if (m_dataM != null) {
			terrain = m_dataM.m_geo;
		}  else if (m_dataGu != null) {
			terrain = m_dataGu.m_geo;
		}
		
		int terrainIDFront = 1;
		int terrainIDBack = 1;
		// Values 1 to 3 give the same ID twice, and 4 to 9 give mixed pairs; for example, 7 gives
		// front 2 and back 3. Any other value falls back to 1/1.
		switch (terrain) {
		case 0:
			break;
		case 1:
			terrainIDFront = 1;
			terrainIDBack = 1;
			break;
		case 2:
			terrainIDFront = 2;
			terrainIDBack = 2;
			break;
		case 3:
			terrainIDFront = 3;
			terrainIDBack = 3;
			break;
		case 4:
			terrainIDFront = 1;
			terrainIDBack = 2;
			break;
		case 5:
			terrainIDFront = 1;
			terrainIDBack = 3;
			break;
		case 6:
			terrainIDFront = 2;
			terrainIDBack = 1;
			break;
		case 7:
			terrainIDFront = 2;
			terrainIDBack = 3;
			break;
		case 8:
			terrainIDFront = 3;
			terrainIDBack = 1;
			break;
		case 9:
			terrainIDFront = 3;
			terrainIDBack = 2;
			break;
		}
		
		if (num == 0) return terrainIDFront;
		return terrainIDBack;
	}

	/// <summary>
	/// ランバトの日の初期化をする
	/// </summary>
	public static void initRunScene()
	{
		// 初期化
		m_width				= 0;							// マップの幅
		m_height			= 0;							// マップの高さ
		m_shakeTime			= 0;							// カメラを揺らす時間
		m_shakeX			= 0;							// カメラを揺らす量　横
		m_shakeY			= 0;							// カメラを揺らす量　縦
		m_enemyCount		= 0;							// エネミーの数
		// Every list is replaced with a new empty instance. The add, remove and get helpers below
		// only work after this call, and exitRunScene needs it too, because it calls Clear on
		// these lists.
		m_enemyList			= new List<EnemyBaseObj>();		// エネミークラスのリスト
		// Left null until setData or setDataRandam stores a map.
		m_tiledData       	= null;   						// マップ・タイル用クラス
		m_startPos        	= new Vector2(0, 0);    		// 開始地点
		m_goalPos         	= new Vector2(0, 0);    		// 終了地点
		m_time            	= 0;                    		// タイム
		m_survivalSpeed     = 0;							// サバイバル用の進行スピード
		m_itemBoxList		= new List<RunItemBoxObj>();	// アイテム箱リスト
		m_gimmickList		= new List<RunGimmickBaseObj>();// ギミックリスト
		m_gimmickSpList		= new List<RunGimmickBaseObj>();// スペシャルアクションギミックリスト
		m_gimmickMapList	= new List<RunGimmickBaseObj>();// マップに配置されたギミックリスト
		m_mapBottomList		= new List<MapBottomData>();	// マップの地形リスト
		m_mapEnvironmentList= new List<MapEnvironmentData>();	// マップの気候リスト
		m_crystalList		= new List<RunCrystalObj>();// クリスタルリスト
		m_treasureList		= new List<RunTreasureObj>();// 宝箱リスト
		m_cleanerFlag 		= 0;							// 掃除屋出るフラグ
		m_cleanerPoint 		= new Vector2(0, 0);			// 掃除屋の出る場所　座標
		m_cleanerArea 		= new StRectF();				// 掃除屋の出るエリア
		m_useEquipItemAnnounceList	= new List<int>();		// 装備アイテム使用時に告知するアイテムリスト
		m_gimExecFlag				= 1;					// ギミックの実行フラグ
	}

	/// <summary>
	/// Clears each list before dropping the reference, so any caller still holding a list from a
	/// get helper sees it empty. m_runnerList is set to null without being cleared.
	/// </summary>
	public static void exitRunScene()
	{
		m_tiledData			= null;
		// This throws if initRunScene has not run since the last exit, because the list is null.
		m_enemyList.Clear();
		m_enemyList			= null;
		m_targetObj			= null;
		m_weatherContollerObj	= null;
		m_runnerList		= null;
		m_itemBoxList.Clear();
		m_itemBoxList		= null;
		m_gimmickList.Clear();
		m_gimmickList		= null;
		m_gimmickSpList.Clear();
		m_gimmickSpList		= null;
		m_mapBottomList.Clear();
		m_mapBottomList		= null;
		m_mapEnvironmentList.Clear();
		m_mapEnvironmentList= null;
		m_crystalList.Clear();
		m_crystalList		= null;
		m_treasureList.Clear();
		m_treasureList		= null;
		// Also resets the ghost frame state, so a following run starts counting from 0.
		initFrameParam();
	}

	/// <summary>
	/// ゲスト走者をクリアする
	/// </summary>
	public static void resetGuestRunner()
	{
		// ゲスト走者が必要の場合は、レーンNo.を出す
		m_guestRunNum = -1;

		// ゲスト走者のデータ
		m_guestRunData = null;
	}

	/// <summary>
	/// マップ情報を設定する
	/// </summary>
	public static void setData(TiledMapData data)
	{
		m_tiledData = data;
		// Pixel size is tiles times tile size. For example, 100 tiles wide with a tile width of 32
		// gives an m_width of 3200.
		m_width     = m_tiledData.m_width  * m_tiledData.m_tileWidth;
		m_height    = m_tiledData.m_height * m_tiledData.m_tileHeight;

		m_top    = 0;
		// The map hangs below y = 0, so a height of 640 puts m_bottom at -640.
		m_bottom = 0 - m_height;
		m_left   = 0;
		m_right  = m_width;
	}
	
	/// <summary>
	/// ランダムマップ情報を設定する
	/// </summary>
	public static void setDataRandam(TiledMapData data)
	{
		m_tiledData = data;
		List<TiledMapOneAreaData> areaList = m_tiledData.m_tileMapAreaList;
		// Requires at least one area. Width and height are taken from the first area only.
		TiledMapOneAreaData areaData = areaList[0];
		m_width     = areaData.m_width  * areaData.m_tileWidth;
		m_height    = areaData.m_height * areaData.m_tileHeight;
		
		m_top    = 0;
		m_bottom = 0 - m_height;
		m_left   = 0;
		// The right edge includes the area's horizontal offset. For example, m_dataOffsetW 50,
		// width 50 and tileWidth 32 give 3200.
		m_right  = ((areaData.m_dataOffsetW + areaData.m_width) * areaData.m_tileWidth);
	}
	
	/// <summary>
	/// ランダムマップ情報を更新する
	/// </summary>
	public static void updataData()
	{
		List<TiledMapOneAreaData> areaList = m_tiledData.m_tileMapAreaList;
		// Uses the last area in the list, so the right bound moves out as areas are appended. It
		// needs the map stored by setDataRandam and at least one area.
		TiledMapOneAreaData areaData = areaList[areaList.Count - 1];
		m_right  = ((areaData.m_dataOffsetW + areaData.m_width) * areaData.m_tileWidth);
	}

	/// <summary>
	/// マップを取得する
	/// </summary>
	public static TiledMapData getTiledData()
	{
		return m_tiledData;
	}

	/// <summary>
	/// アイテム箱を追加する
	/// </summary>
	public static void itemBoxAdd(RunItemBoxObj obj) 
	{
		// The list is only non-null between initRunScene and exitRunScene. The same holds for
		// every add, remove and get pair below.
		m_itemBoxList.Add(obj);
	}

	/// <summary>
	/// アイテム箱を削除する
	/// </summary>
	public static void itemBoxRemove(RunItemBoxObj obj)
	{
		// List.Remove drops the first matching entry and does nothing if the object is not in the
		// list.
		m_itemBoxList.Remove(obj);
	}

	/// <summary>
	/// アイテム箱リストを取得する
	/// </summary>
	public static List<RunItemBoxObj> itemBoxGetList()
	{
		// Returns the live list itself, so changes made by the caller also change MapData's state.
		return m_itemBoxList;
	}

	/// <summary>
	/// クリスタルを追加する
	/// </summary>
	public static void crystalAdd(RunCrystalObj obj) 
	{
		m_crystalList.Add(obj);
	}
	
	/// <summary>
	/// クリスタルを削除する
	/// </summary>
	public static void crystalRemove(RunCrystalObj obj)
	{
		m_crystalList.Remove(obj);
	}
	
	/// <summary>
	/// クリスタルリストを取得する
	/// </summary>
	public static List<RunCrystalObj> crystalGetList()
	{
		return m_crystalList;
	}

	/// <summary>
	/// 宝箱を追加する
	/// </summary>
	public static void treasureAdd(RunTreasureObj obj) 
	{
		m_treasureList.Add(obj);
	}
	
	/// <summary>
	/// 宝箱を削除する
	/// </summary>
	public static void treasureRemove(RunTreasureObj obj)
	{
		m_treasureList.Remove(obj);
	}
	
	/// <summary>
	/// 宝箱リストを取得する
	/// </summary>
	public static List<RunTreasureObj> treasureGetList()
	{
		return m_treasureList;
	}

	/// <summary>
	/// ギミックを追加する
	/// </summary>
	public static void gimmickAdd(RunGimmickBaseObj obj) 
	{
		m_gimmickList.Add(obj);
	}

	/// <summary>
	/// ギミックを削除する
	/// </summary>
	public static void gimmickRemove(RunGimmickBaseObj obj)
	{
		m_gimmickList.Remove(obj);
	}

	/// <summary>
	/// ギミックリストを取得する
	/// </summary>
	public static List<RunGimmickBaseObj> gimmickGetList()
	{
		return m_gimmickList;
	}

	/// <summary>
	/// スペシャルアクションギミックを追加する
	/// </summary>
	public static void gimmickSpAdd(RunGimmickBaseObj obj) 
	{
		m_gimmickSpList.Add(obj);
	}
	
	/// <summary>
	/// スペシャルアクションギミックを削除する
	/// </summary>
	public static void gimmickSpRemove(RunGimmickBaseObj obj)
	{
		m_gimmickSpList.Remove(obj);
	}
	
	/// <summary>
	/// スペシャルアクションギミックリストを取得する
	/// </summary>
	public static List<RunGimmickBaseObj> gimmickSpGetList()
	{
		return m_gimmickSpList;
	}

	/// <summary>
	/// マップに配置されたギミックを追加する
	/// </summary>
	public static void gimmickMapAdd(RunGimmickBaseObj obj) 
	{
		m_gimmickMapList.Add(obj);
	}
	
	/// <summary>
	/// マップに配置されたギミックを削除する
	/// </summary>
	public static void gimmickMapRemove(RunGimmickBaseObj obj)
	{
		m_gimmickMapList.Remove(obj);
	}
	
	/// <summary>
	/// マップに配置されたギミックリストを取得する
	/// </summary>
	public static List<RunGimmickBaseObj> gimmickMapGetList()
	{
		return m_gimmickMapList;
	}

	/// <summary>
	/// マップの地形を追加する
	/// </summary>
	public static void bottomDataAdd(MapBottomData obj) 
	{
		m_mapBottomList.Add(obj);
	}
	
	/// <summary>
	/// マップの地形を削除する
	/// </summary>
	public static void bottomDataRemove(MapBottomData obj)
	{
		m_mapBottomList.Remove(obj);
	}
	
	/// <summary>
	/// マップの地形リストを取得する
	/// </summary>
	public static List<MapBottomData> bottomDataGetList()
	{
		return m_mapBottomList;
	}

	/// <summary>
	/// マップの気候を追加する
	/// </summary>
	public static void environmentDataAdd(MapEnvironmentData obj) 
	{
		m_mapEnvironmentList.Add(obj);
	}
	
	/// <summary>
	/// マップの気候を削除する
	/// </summary>
	public static void environmentDataRemove(MapEnvironmentData obj)
	{
		m_mapEnvironmentList.Remove(obj);
	}
	
	/// <summary>
	/// マップの気候リストを取得する
	/// </summary>
	public static List<MapEnvironmentData> environmentDataGetList()
	{
		return m_mapEnvironmentList;
	}

	/// <summary>
	/// フレームパラメーターを初期化する
	/// </summary>
	public static void initFrameParam() 
	{
		m_ghostFrameCount      	 = 0;										// フレーム数をカウントする
		// New list instances are created rather than clearing the old ones, so any previously
		// obtained reference keeps its old contents.
		m_ghostDataList      	 = new List<GhostData>();					// ゴーストデータ
		m_ghostFrameParamList    = new List<RunnerFrameParam>();			// パラメーター
		m_ghostExecFlag			 = new List<int>();							// 実行フラグ
	}
	
	/// <summary>
	/// フレームパラメーターを更新する
	/// </summary>
	public static void updataFrameParam(int frame = 1)
	{
		// フレームを計算する
		for (int i = 0; i < m_ghostFrameParamList.Count; i++) {
			// 実行フラグを落とす
			m_ghostExecFlag[i] = 0;
		}

		// Gimmicks are blocked on every call until the counter reaches the frame interval.
		m_gimExecFlag = 0;

		m_ghostFrameCount++;
		// With frame = 3, the first two calls only add to m_lostFrame for runners that have not
		// crossed the goal line, and leave all flags at 0. The third call resets the counter, adds
		// one m_playFrame per runner and raises all flags. With the default of 1, every call
		// executes.
		if (m_ghostFrameCount < frame) {
			for (int i = 0; i < m_ghostFrameParamList.Count; i++) {
				// m_runnerList must have at least as many entries as m_ghostFrameParamList,
				// because it is indexed with the same i.
				if (!m_runnerList[i].checkOverGoalLine()) {
					m_ghostFrameParamList[i].m_lostFrame++;
				}				
			}
			return;
		}

		// Resetting here makes the cycle repeat every frame calls.
		m_ghostFrameCount = 0;

		// 走者の移動
		for (int i = 0; i < m_ghostFrameParamList.Count; i++) {
			// 移動フレームを加算
			m_ghostFrameParamList[i].m_playFrame++;
			// 実行フラグを立てる
			m_ghostExecFlag[i] = 1;						
		}
		
		// ギミックの実行フラグを立てる
		m_gimExecFlag = 1;
	}

	/// <summary>
	/// 画面を揺らす
	/// </summary>
	public static void shake(int frame, int x, int y)
	{
		// The three values are stored as given. Nothing in this class counts m_shakeTime down.
		m_shakeTime = frame;
		m_shakeX = x;
		m_shakeY = y;
	}

	/// <summary>
	/// チュートリアル用のステージ情報を設定する
	/// </summary>
	public static void setStageDataTutorial()
	{
		initStageData();

		// Runs before setStageDataG, which replaces the stage data that this method builds.
		RunGhostManager.init();

		StageDataGSingle data = new StageDataGSingle();
		data.m_stageID   = 1;
		data.m_name      = "チュートリアル";
		data.m_distance  = 200;
		data.m_geo       = 2;
		data.m_weather   = 1;
		data.m_storm     = 1;
		data.m_bg        = 1001;
		data.m_bgm       = 3;
		data.m_itemTable = 1;
		data.m_recordTime = 0;
		data.m_recordRank = 0;
		// setStageDataG calls initStageData, which resets m_tutorial to 0.
		setStageDataG(data);

		// Must come after setStageDataG; if it were set earlier, that call would reset it back to
		// 0.
		m_tutorial = 1;
	}
}
