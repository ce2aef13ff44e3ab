/*
 * UserInfo keeps the signed-in player's profile in static fields that createData fills from a
 * server JSON object and the rest of the game reads directly. Stamina is not counted by a timer:
 * createData stores the server's current and full-stamina times, calcLocalStamina turns their gap
 * into a deadline on the device clock, and getStamina and getStaminaOneRecoverTime count back from
 * that deadline in STAMINA_ONE_TIME steps. The time helpers convert between Unix seconds, local
 * time and UTC, can shift by the offset stored by setServerTime, and format elapsed or remaining
 * time as Japanese text. The news methods reconcile server news IDs with the read list in
 * LocalSaveData.SAVE_DATA_TIMESTAMP and keep NUM_NEWS as the unread count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//###############################################
public class UserInfo
{
	public const string VERSION							= "2017/02/11";

	//--------------------------------------------
	public const int STAMINA_ONE_TIME					= 180;			//[秒]

	public static string APP_VERSION					= string.Empty;
	public static string MASTER_DATA_VERSION			= string.Empty;
	public static string RESOURCE_DATA_VERSION			= string.Empty;

	/// <summary>
	/// These placeholder values are the same ones delete() restores.
	/// </summary>
	public static string UUID							= "NOT ID";
	public static string TUID							= "NOT ID";
	public static string NAME							= "NOT NAME";
	public static string RES_VERSION					= "00";
	public static string OPEN_ID						= string.Empty;
	public static string CLOSE_ID						= string.Empty;

	public static int TUTORIAL							= 0;
	public static int DAYS								= 0;
	public static int LOGIN_COUNT						= 0;

	public static int LOGIN_COUNT_CONTINUE				= 0;
	public static int DISTANCE_TOTAL					= 0;
	public static int SPHERE_FREE						= 0;
	public static int SPHERE_PAY						= 0;
	public static int GACHA_POINT						= 0;
	public static int GACHA_POINT_PAIR					= 0;
	public static int CRYSTAL							= 0;
	public static int WATER								= 0;
	public static int WATER_MAX							= 0;
	public static int BOX_PORTER_MAX					= 0;
	public static int BOX_RIDER_MAX						= 0;
	public static int BOX_ITEM_MAX						= 0;

	public static int RANK								= 0;
	public static int EXP								= 0;

	public static int STAMINA_NOW						= 0;
	public static int STAMINA_MAX						= 0;

	public static int MONEY								= 0;
	public static int FRIEND_MAX						= 0;
	public static int FRIEND_ADD						= 0;
	public static int SURVIVAL_PLAY_NUM_NORMAL			= 0;
	public static int SURVIVAL_PLAY_NUM_ADD				= 0;
	public static int SURVIVAL_PLAY_MAX					= 0;

	public static long SERVER_CONNECT_TIME				= 0;
	public static long SERVER_STAMINAMAX_TIME			= 0;
	/// <summary>
	/// Server time minus device UTC time in seconds, set by setServerTime and added by
	/// getUnixUtcTimeNowCS; positive means the server clock is ahead.
	/// </summary>
	public static long SERVER_LOCAL_DIFF_TIME			= 0;

	public static int TEAM_USE							= 0;
	public static int TEAM_MAX							= 5;

	//--------------------------------------------
	public static long HOME_P_BID						= 0;
	public static long HOME_R_BID						= 0;
	/// <summary>
	/// Stored one-based: setHomePR adds one, and getHomePRTeam, getHomePorterID and getHomeRiderID
	/// subtract it again.
	/// </summary>
	public static int HOME_TEAM							= 0;
	public static int HOME_TEAM_RUN						= 0;

	//--------------------------------------------
	public static int NUM_FRIEND_REQUEST				= 0;
	public static int NUM_RECEIVE_BOX					= 0;
	public static int NUM_MISSION_REWARD				= 0;
	public static int NUM_RANKING_REWARD				= 0;
    public static int NUM_RANKING_REWARD_DAILY = 0;
    public static int NUM_RANKING_REWARD_PERIOD = 0;

	public static int NUM_NEWS		                    = 0; 

    public static List<int> RANKING_DAILY_REWARD_STAGE_LIST = new List<int>();
    /// <summary>
    /// createData always rebuilds this with exactly six entries.
    /// </summary>
    public static List<int> RANKING_PERIOD_REWARD_MAP = new List<int>();

	//--------------------------------------------
	public static int GAME_FPS_FLAG						= 1;
	public static long LAST_LOGIN_TIME					= 0;
	public static long LAST_SERVER_TIME					= 0;
	/// <summary>
	/// UTC Unix seconds of the first 5:00 local time after the last login, computed by
	/// setLastLoginTime.
	/// </summary>
	public static long NEXT_DAY_TIME					= 0;

	/// <summary>
	/// One SORT_CATEGORY_* value per list for nine lists; init restores these same defaults, and
	/// SORT_LIST_UD starts all zero, which is SORT_DOWN.
	/// </summary>
	public static int[] SORT_LIST_CATEGORY				= { 14, 14, 14, 14,  8, 15, 14, 14, 14 };
	public static int[] SORT_LIST_UD					= new int[9];

	// ソート項目 (SORT_LIST_CATEGORY の値) と順 (SORT_LIST_UD の値)
	public const int SORT_CATEGORY_LV = 0, SORT_CATEGORY_KP = 1, SORT_CATEGORY_SP = 2, SORT_CATEGORY_LOAD = 3, SORT_CATEGORY_WEIGHT = 4,
		SORT_CATEGORY_RARITY = 5, SORT_CATEGORY_FAVO = 6, SORT_CATEGORY_ORDER = 7, SORT_CATEGORY_P_ITEM = 8, SORT_CATEGORY_R_ITEM = 9,
		SORT_CATEGORY_ITEM_TYPE = 10, SORT_CATEGORY_REGIST = 11, SORT_CATEGORY_RANK = 12, SORT_CATEGORY_LOGIN = 13, SORT_CATEGORY_DEFAULT = 14,
		SORT_CATEGORY_FRIEND = 15, SORT_CATEGORY_PORTER = 16, SORT_CATEGORY_RIDER = 17, SORT_CATEGORY_ITEM = 18;
	public const int SORT_DOWN = 0, SORT_UP = 1;
	// フレンドリストのソート
	public class LIST_SORT { public const int COMMON = SORT_CATEGORY_REGIST, RANK = SORT_CATEGORY_RANK, KP = SORT_CATEGORY_KP, SPEED = SORT_CATEGORY_SP, DATE = SORT_CATEGORY_LOGIN, FRIEND = SORT_CATEGORY_FRIEND; }

	//--------------------------------------------
	public static bool DEB_OPT_FPS						= false;
	public static bool DEB_OPT_HITBOX					= false;

	//--------------------------------------------
	public static long LOCAL_STAMINAMAX_TIME			= 0;

	//--------------------------------------------
	public static void delete()
	{
		// Only the identity strings are reset; counters, stamina and the other fields keep their
		// values.
		UUID			= "NOT ID";
		TUID			= "NOT ID";
		NAME			= "NOT NAME";
		RES_VERSION		= "00";
	}

	//--------------------------------------------
	public static void init()
	{
		// New arrays are assigned, so any code still holding the old array references keeps the
		// old contents.
		SORT_LIST_CATEGORY = new int[]{ 14, 14, 14, 14,  8, 15, 14, 14, 14 };
		SORT_LIST_UD = new int[9];
	}

	//--------------------------------------------
	public static void createData(JSONObject jo)
	{
		JSONObject json		= jo;

		// Unlike prrewc, drrewstid and prrewp below, these keys are read with no null check, so
		// the server object must contain every one of them.
		NAME				= (string)json.GetField("name").str;
		OPEN_ID				= (string)json.GetField("openuid").str;
		CLOSE_ID			= (string)json.GetField("closeuid").str;

		// JSON numbers arrive through .n and are truncated toward zero by the cast.
		TUTORIAL			= (int)json.GetField("tutoflg").n;

		SPHERE_FREE			= (int)json.GetField("stone_g").n;
		SPHERE_PAY			= (int)json.GetField("stone_p").n;
		GACHA_POINT			= (int)json.GetField("gachap").n;
		GACHA_POINT_PAIR	= (int)json.GetField("pgachap").n;
		CRYSTAL				= (int)json.GetField("medal").n;
		WATER				= (int)json.GetField("water").n;
		WATER_MAX			= (int)json.GetField("watermax").n;

		BOX_PORTER_MAX		= (int)json.GetField("porterboxmax").n;
		BOX_RIDER_MAX		= (int)json.GetField("riderboxmax").n;
		BOX_ITEM_MAX		= (int)json.GetField("itemboxmax").n;

		RANK				= (int)json.GetField("rank").n;
		EXP					= (int)json.GetField("exp").n;

		STAMINA_NOW			= (int)json.GetField("sta").n;
		STAMINA_MAX			= (int)json.GetField("stamax").n;
		MONEY				= (int)json.GetField("money").n;
		FRIEND_MAX			= (int)json.GetField("friendmax").n;
		FRIEND_ADD			= (int)json.GetField("friendmaxadd").n;
		SURVIVAL_PLAY_NUM_NORMAL = (int)json.GetField("randomplay").n;
		SURVIVAL_PLAY_NUM_ADD = (int)json.GetField("rppadd").n;
		SURVIVAL_PLAY_MAX	= (int)json.GetField("rppmax").n;

		// These two server timestamps are only used through calcLocalStamina, which turns their
		// difference into a device-clock deadline.
		SERVER_CONNECT_TIME	= (long)json.GetField("nowtime").n;
		SERVER_STAMINAMAX_TIME	= (long)json.GetField("statime").n;

		TEAM_USE			= (int)json.GetField("team").n;
		TEAM_MAX			= (int)json.GetField("teammax").n;

		HOME_P_BID			= (long)json.GetField("homepb").n;
		HOME_R_BID			= (long)json.GetField("homerb").n;
		HOME_TEAM			= (int)json.GetField("homegr").n;
		HOME_TEAM_RUN		= (int)json.GetField("homegn").n;

		DAYS				= (int)json.GetField("days").n;
		LOGIN_COUNT			= (int)json.GetField("logincount").n;
		LOGIN_COUNT_CONTINUE= (int)json.GetField("clogincount").n;
		DISTANCE_TOTAL		= (int)json.GetField("tdist").n;

        NUM_RANKING_REWARD_DAILY = (int)json.GetField("drrewc").n;
        // The period count stays 0 when prrewc is absent, so drrewc 2 with no prrewc gives
        // NUM_RANKING_REWARD 2.
        NUM_RANKING_REWARD_PERIOD = 0;
        if (json.GetField("prrewc") != null)
        {
            NUM_RANKING_REWARD_PERIOD = (int)json.GetField("prrewc").n;
        }
        NUM_RANKING_REWARD = NUM_RANKING_REWARD_DAILY + NUM_RANKING_REWARD_PERIOD;


        // A new list is created so it is empty, not stale, when drrewstid is absent.
        RANKING_DAILY_REWARD_STAGE_LIST = new List<int>();
        if (json.GetField("drrewstid") != null)
        {
            JSONObject dailyRankingRewardStageDataJson = json.GetField("drrewstid");
            for (int i = 0; i < dailyRankingRewardStageDataJson.Count; i++)
            {
                RANKING_DAILY_REWARD_STAGE_LIST.Add((int)dailyRankingRewardStageDataJson[i].n);
            }
        }

        RANKING_PERIOD_REWARD_MAP = new List<int>();
        // Six zeros are placed first because the loop below assigns by index and does not grow the
        // list; prrewp may hold at most six values, and slots it does not send stay 0.
        for (int i = 0; i < 6; i++)
        {
            RANKING_PERIOD_REWARD_MAP.Add(0);
        }
        if (json.GetField("prrewp") != null)
        {
            JSONObject periodRankingRewardMapDataJson = json.GetField("prrewp");
            for (int i = 0; i < periodRankingRewardMapDataJson.Count; i++)
            {
                RANKING_PERIOD_REWARD_MAP[i] = (int)periodRankingRewardMapDataJson[i].n;
            }
        }

        //--------------------------------------------
        //--------------------------------------------
        //--------------------------------------------
        UserAbilityManager.createUserAbility(json);
		// The ability and friend-help managers parse their own parts of the same object;
		// calcLocalStamina runs after all of this because it reads the two server times set above.
		FriendHelpBonusManager.createList(json);

		//--------------------------------------------
		calcLocalStamina ();
	}

	//--------------------------------------------
	public static void createData(string data)
	{
		// Parses the raw text and hands the object to the overload above.
		JSONObject json = new JSONObject(data);
		createData(json);
	}

	//--------------------------------------------
	public static int getFriendMax()
	{
		// The usable friend limit is the base plus the added amount.
		return FRIEND_MAX + FRIEND_ADD;
	}

	//--------------------------------------------
	public static void calcLocalStamina()
	{
		// Seconds until full stamina as the server saw it; a negative gap means already full and
		// is clamped to 0.
		long ts = SERVER_STAMINAMAX_TIME - SERVER_CONNECT_TIME;

		if(ts < 0)
		{
			ts = 0;
		}

		// Adding the gap to the device clock lets later checks compare against getUnixTimeNow
		// without knowing the server offset; statime 1000 and nowtime 460 put the deadline 540 s
		// from now.
		LOCAL_STAMINAMAX_TIME = getUnixTimeNow() + ts;
	}

	//--------------------------------------------
	public static int getStamina()
	{
		// At or above the cap nothing recovers, so the stored value is returned even if it exceeds
		// STAMINA_MAX.
		if(STAMINA_NOW >= STAMINA_MAX)
		{
			return STAMINA_NOW;
		}

		long now = getUnixTimeNow();

		// Once the deadline has passed, stamina is full.
		if(LOCAL_STAMINAMAX_TIME <= now)
		{
			return STAMINA_MAX;
		}

		int interval = STAMINA_MAX - STAMINA_NOW;
		// The remaining seconds are rounded up to whole points still missing; with max 100, now 90
		// and 530 s left, (530+179)/180 = 3, so the result is 90 + (10 - 3) = 97.
		int result = STAMINA_NOW + (interval - (int)(LOCAL_STAMINAMAX_TIME - now + (STAMINA_ONE_TIME-1)) / STAMINA_ONE_TIME);

		// If the deadline lies further away than the missing points explain, the result would go
		// negative and is held at 0.
		if(result < 0)
		{
			return 0;
		}

		return result;
	}

	//--------------------------------------------
	public static int getStaminaOneRecoverTime()
	{
		if(STAMINA_NOW >= STAMINA_MAX)
		{
			return 0;
		}

		long now = getUnixTimeNow();

		if(LOCAL_STAMINAMAX_TIME <= now)
		{
			return 0;
		}

		// Seconds until the next single point: the remainder of the time left, so 530 s left gives
		// 530 % 180 = 170.
		int interval = (int)(LOCAL_STAMINAMAX_TIME - now) % STAMINA_ONE_TIME;

		if(interval < 0)
		{
			return 0;
		}

		return interval;
	}

	//--------------------------------------------
	public static void resetStaminaTime()
	{
		// With both times zero, a later calcLocalStamina gets a gap of 0 and puts the deadline at
		// the current time.
		SERVER_CONNECT_TIME		= 0;
		SERVER_STAMINAMAX_TIME	= 0;
	}

	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static int getSurvivalPlayCount()
	{
		return SURVIVAL_PLAY_NUM_NORMAL + SURVIVAL_PLAY_NUM_ADD;
	}

	//--------------------------------------------
	public static int getUserAbilityBonusCost()
	{
		// No set abilities means no bonus cost.
		if(UserAbilityManager.m_setData == null)
		{
			return 0;
		}
		int cost = 0;

		UserAbilityData data = null;
		for(int i=0; i<UserAbilityManager.m_setData.Count; ++i)
		{
			data = DatabaseManager.getUserAbilityData(UserAbilityManager.m_setData[i].m_id);
			// The bonus cost is the sum of element 5 of m_value over every set ability, looked up
			// by ID in DatabaseManager.
			cost += data.m_value[5];
		}

		return cost;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static System.DateTime getNowDateTime()
	{
		// The origin has Unspecified kind, which ToLocalTime treats as UTC, so the result is the
		// current local time rebuilt from seconds since the epoch.
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts = DateTime.UtcNow - OriginTime;
		System.DateTime now = OriginTime.AddSeconds(ts.TotalSeconds).ToLocalTime();
		return now;
	}
	
	public static System.DateTime getNowDateTimeCS()
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts = DateTime.UtcNow - OriginTime;
		// Uses the server-corrected seconds, giving the local time according to the server clock.
		System.DateTime now = OriginTime.AddSeconds(getUnixUtcTimeNowCS()).ToLocalTime();
		return now;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static void setLastLoginTime(long time)
	{
		LAST_LOGIN_TIME = time;

		// Utc kind makes ToLocalTime convert the login timestamp correctly.
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, (DateTimeKind.Utc));
		System.DateTime st = OriginTime.AddSeconds(LAST_LOGIN_TIME).ToLocalTime();
		System.DateTime lt;

		// The next reset is 5:00 local: a login at 03:20 gives 05:00 the same day, a login at
		// 14:30 gives 05:00 the next day.
		if(st.Hour < 5)
		{
			lt = st.AddHours(5 - st.Hour).AddMinutes(-st.Minute).AddSeconds(-st.Second);
		}
		else
		{
			lt = st.AddDays(1).AddHours(-st.Hour + 5).AddMinutes(-st.Minute).AddSeconds(-st.Second);
		}

		// The local reset time is converted back to UTC before subtracting the UTC epoch, so
		// NEXT_DAY_TIME is real Unix seconds.
		System.DateTime lut = System.TimeZoneInfo.ConvertTimeToUtc(lt);
		TimeSpan ts = lut - OriginTime;
		NEXT_DAY_TIME = (long)(ts.TotalSeconds);

		SceneManager.resetCheckNextDay();
	}

	//--------------------------------------------
	//--------------------------------------------
	public static void setServerTime(long time)
	{
		LAST_SERVER_TIME = time;
		// Server 1000 and device 990 give an offset of 10.
		SERVER_LOCAL_DIFF_TIME = LAST_SERVER_TIME - getUnixUtcTimeNow();
		DebugLog.Log("サーバー時刻との時間差 ( 秒 ) : " + SERVER_LOCAL_DIFF_TIME.ToString());
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixTimeNow()
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		// DateTime.Now is the local wall clock, so this value includes the time-zone offset and is
		// only compared with other values from this method, as the stamina deadline is.
		long dt = (long)(System.DateTime.Now - OriginTime).TotalSeconds;

		return dt;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixUtcTimeNow()
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		long dt = (long)(System.DateTime.UtcNow - OriginTime).TotalSeconds;

		return dt;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixUtcTimeNowCS()
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		// Device UTC seconds shifted by the offset from setServerTime.
		long dt = (long)(System.DateTime.UtcNow - OriginTime).TotalSeconds + SERVER_LOCAL_DIFF_TIME;
		
		return dt;
	}
	
	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixTimeSubNow(long time)
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts = DateTime.UtcNow - OriginTime;
		// Seconds elapsed since a UTC timestamp; a timestamp in the future gives 0.
		long dt = (long)(ts.TotalSeconds) - time;
		if(dt < 0)
		{
			dt = 0;
		}

		return dt;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static string convertUtcUnixToJstStr(long utcUnix)
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, (DateTimeKind.Utc));
		// Shown in the device's local zone without zero padding, so 9:05 renders as 9時5分.
		System.DateTime jt = OriginTime.AddSeconds(utcUnix).ToLocalTime();
		
		string str = null;
		
		str  = jt.Year.ToString()	+ "年";
		str += jt.Month.ToString()	+ "月";
		str += jt.Day.ToString()	+ "日";
		str += jt.Hour.ToString()	+ "時";
		str += jt.Minute.ToString()	+ "分";

		return str;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static string convertUtcUnixToJstStrGacha(long utcUnix)
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, (DateTimeKind.Utc));
		System.DateTime jt = OriginTime.AddSeconds(utcUnix).ToLocalTime();
		
		string str = null;
		
		// Zero-padded as yyyy/MM/dd, two spaces, then HH:mm:ss.
		str  = jt.Year.ToString("0000")	+ "/";
		str += jt.Month.ToString("00")	+ "/";
		str += jt.Day.ToString("00")	+ "  ";
		str += jt.Hour.ToString("00")	+ ":";
		str += jt.Minute.ToString("00")	+ ":";
		str += jt.Second.ToString("00")	+ string.Empty;
		
		return str;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixTimeTTMM(int time)
	{
		// time is HHMM as an integer, so 1730 means 17:30; only the upper bound is checked.
		if(time > 2359)
		{
			return 0;
		}

		// Local kind here and an Unspecified parsed value are subtracted without conversion, so
		// the result counts local wall-clock seconds like getUnixTimeNow.
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, (DateTimeKind.Local));
		int h					= time / 100;
		int m					= time % 100;
		// Today's local date is combined with the requested hour and minute and parsed back into a
		// DateTime.
		string target			= string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:00", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, h, m);
		System.TimeSpan ts		= System.DateTime.Parse(target) - OriginTime;

		return (long)ts.TotalSeconds;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getUnixUtcTimeTTMM(int time)
	{
		if(time > 2359)
		{
			return 0;
		}

		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		int h					= time / 100;
		int m					= time % 100;
		string target			= string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:00", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, h, m);
		// ToUniversalTime treats the parsed local time as local, so this returns true UTC Unix
		// seconds for today's HH:MM.
		System.TimeSpan ts		= System.DateTime.Parse(target).ToUniversalTime() - OriginTime;

		return (long)ts.TotalSeconds;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static string getLastLoginStringUtc(long time)
	{
		// Elapsed time is bucketed by the largest whole unit, so 7200 s gives 2時間前; 999 days or
		// more gives an empty string.
		long utd = getUnixTimeSubNow(time);

		if(utd < 60)
		{
			return "1分以内";
		}
		if(utd < 3600)
		{
			return string.Format("{0}分前", utd / 60);
		}
		if(utd < 24*3600)
		{
			return string.Format("{0}時間前", utd / 3600);
		}
		if(utd < 24*3600*999)
		{
			return string.Format("{0}日前", utd / 24 / 3600);
		}

		return string.Empty;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getNextOneTimeUtc()
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts = DateTime.UtcNow - OriginTime;
		System.DateTime lt = OriginTime.AddSeconds(ts.TotalSeconds).ToLocalTime();
		// Moves to the start of the next local hour, so 14:37:12 becomes 15:00:00, before
		// converting to UTC seconds.
		System.DateTime ot = lt.AddHours(1).AddMinutes(-lt.Minute).AddSeconds(-lt.Second);
		System.DateTime ut = System.TimeZoneInfo.ConvertTimeToUtc(ot);
		
		ts = ut - OriginTime;

		return (long)ts.TotalSeconds;
	}
	
	//--------------------------------------------
	//--------------------------------------------
	public static bool checkTimeIntervalNow(int timeS, int timeE)
	{
		System.DateTime OriginTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts	= DateTime.UtcNow - OriginTime;
		System.DateTime n	= OriginTime.AddSeconds(ts.TotalSeconds).ToLocalTime();

		// The hour range is half-open, [timeS, timeE); it does not wrap past midnight, so 22 to 2
		// is never true.
		if(timeS <= n.Hour && n.Hour < timeE)
		{
			return true;
		}

		return false;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static long getTodayUtc(int time)
	{
		System.DateTime OriginTime		= new System.DateTime( 1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan ts				= DateTime.UtcNow - OriginTime;
		System.DateTime now				= OriginTime.AddSeconds(ts.TotalSeconds).ToLocalTime();
		System.DateTime target;
		int htime						= time / 100;
		int mtime						= time % 100;
		
		// Today's local HH:MM with seconds zeroed, so 1230 asked at 09:15:40 gives 12:30:00 today,
		// returned as UTC Unix seconds.
		target	= now.AddHours(-now.Hour + htime).AddMinutes(-now.Minute + mtime).AddSeconds(-now.Second);

		System.DateTime ut = System.TimeZoneInfo.ConvertTimeToUtc(target);
		ts = ut - OriginTime;

		return (long)ts.TotalSeconds;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static string getLimitStringUtc(long time)
	{
		// Remaining time is clamped at 0 and bucketed like getLastLoginStringUtc, so under a
		// minute shows あと0分 and 90000 s shows あと1日.
		long utd = time - getUnixUtcTimeNow();
		if(utd < 0)
		{
			utd = 0;
		}

		if(utd < 60)
		{
			return "あと0分";
		}
		if(utd < 3600)
		{
			return string.Format("あと{0}分", utd / 60);
		}
		if(utd < 24*3600)
		{
			return string.Format("あと{0}時間", utd / 3600);
		}
		if(utd < 24*3600*999)
		{
			return string.Format("あと{0}日", utd / 24 / 3600);
		}
		
		return string.Empty;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static void setHomePR(int orgTeam, int orgRun)
	{
		// A zero-based team index 0 is stored as 1.
		HOME_TEAM		= orgTeam + 1;
		HOME_TEAM_RUN	= orgRun;
	}
	
	//--------------------------------------------
	public static int getHomePRTeam()
	{
		return HOME_TEAM - 1;
	}

	public static int getHomePRTeamRun()
	{
		return HOME_TEAM_RUN;
	}
	
	//--------------------------------------------
	//--------------------------------------------
	public static int getHomePorterID()
	{
		OrgPair pair = OrganaizationManager.getPair((HOME_TEAM-1), HOME_TEAM_RUN);
		if(pair.m_pBoxNum == 0)
		{
			// 未編成の場合はパートナーを初期チームから参照
			pair = OrganaizationManager.getPair(0, 0);
		}

		// The box number from the chosen pair is turned into the porter's ID through BoxManager.
		return BoxManager.getPorterBoxID(pair.m_pBoxNum).m_id;
	}

	//--------------------------------------------
	//--------------------------------------------
	//--------------------------------------------
	public static int getHomeRiderID()
	{
		OrgPair pair = OrganaizationManager.getPair((HOME_TEAM-1), HOME_TEAM_RUN);
		if(pair.m_rBoxNum == 0)
		{
			// 未編成の場合はパートナーを初期チームから参照
			pair = OrganaizationManager.getPair(0, 0);
		}
		
		// Same fallback as getHomePorterID, but on the rider slot and rider box.
		return BoxManager.getRiderBoxID(pair.m_rBoxNum).m_id;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static bool checkSortSave()
	{
		// Returns true as soon as any of the nine category or order entries differs from the saved
		// config; both saved arrays must hold at least nine entries.
		for(int i=0; i<9; ++i)
		{
			if( LocalSaveData.SAVE_DATA_CONFIG.Sort_category[i] != SORT_LIST_CATEGORY[i] ||
				LocalSaveData.SAVE_DATA_CONFIG.Sort_ud[i] != SORT_LIST_UD[i] )
			{
				return true;
			}
		}
		
		return false;
	}

	//--------------------------------------------
	//--------------------------------------------
	public static void createNewsList(JSONObject json)
    {
        // The server's ID array is copied into a plain list first; it becomes the new NewsList
        // below.
        int getNewsListNum = json.Count;
        List<int> getNewsList = new List<int>();
        for (int i = 0; i < getNewsListNum; i++)
        {
            getNewsList.Add((int)json[i].n);
        }

        BRSaveDataD saveData = LocalSaveData.SAVE_DATA_TIMESTAMP;
        int originalNewsListNum = saveData.NewsList.Count;
        int originalNewsListAlreadyReadNum = saveData.NewsListAlreadyRead.Count;
        bool updateSaveData = false;
        bool getIdFlag = false;

        for (int i = 0; i < saveData.NewsList.Count; i++)
        {
            for (int j = 0; j < getNewsList.Count; j++)
            {
                if (saveData.NewsList[i] == getNewsList[j])
                {
                    getIdFlag = true;
                    break;
                }
            }

            updateSaveData = true;
            break;
        }

        // The local list is replaced wholesale with the server's IDs.
        saveData.NewsList.Clear();
        for (int i = 0; i < getNewsList.Count; i++)
        {
            saveData.NewsList.Add(getNewsList[i]);
        }

        // Read IDs that the server no longer lists are pruned; server [1,2,3] with read [2,5]
        // leaves read [2].
        for (int i = 0; i < saveData.NewsListAlreadyRead.Count; i++)
        {
            getIdFlag = false;
            for (int j = 0; j < getNewsList.Count; j++)
            {
                if (saveData.NewsListAlreadyRead[i] == getNewsList[j])
                {
                    getIdFlag = true;
                    break;
                }
            }

            if (getIdFlag == false)
            {
                saveData.NewsListAlreadyRead.RemoveAt(i);
                // Stepping back after RemoveAt keeps the element that shifted into index i from
                // being skipped.
                i--;
            }
        }

        // The unread count is a difference of counts, so it relies on the read list holding only
        // IDs present in NewsList; the example above gives 3 - 1 = 2.
        NUM_NEWS = (saveData.NewsList.Count - saveData.NewsListAlreadyRead.Count);
    }

    //--------------------------------------------
    public static void updataNewsNum()
    {
        BRSaveDataD saveData = LocalSaveData.SAVE_DATA_TIMESTAMP;
        // Recomputes the unread count from the saved lists without changing them.
        NUM_NEWS = (saveData.NewsList.Count - saveData.NewsListAlreadyRead.Count);
    }

    //--------------------------------------------
    //--------------------------------------------
    public static void updataReadNewsList()
    {
        BRSaveDataD saveData = LocalSaveData.SAVE_DATA_TIMESTAMP;
        int originalNewsListNum = saveData.NewsList.Count;
        int originalNewsListAlreadyReadNum = saveData.NewsListAlreadyRead.Count;
        bool updateSaveData = false;

        // A save is needed only if the read list is not already identical, in order, to NewsList;
        // [1,2] against [1,2] skips the save.
        if(originalNewsListNum != originalNewsListAlreadyReadNum)
        {
            updateSaveData = true;
        }
        else
        {
            for(int i = 0 ; i < originalNewsListNum;i++)
            {
                if (saveData.NewsListAlreadyRead[i] != saveData.NewsList[i])
                {
                    updateSaveData = true;
                    break;
                }
            }
        }

        // Every current news ID is marked read by copying NewsList.
        saveData.NewsListAlreadyRead.Clear();
        for (int i = 0; i < saveData.NewsList.Count; i++)
        {
            saveData.NewsListAlreadyRead.Add(saveData.NewsList[i]);
        }

        if (updateSaveData == true)
        {
            LocalSaveData.save_timestamp();
        }

        // Everything is now read, so the unread count is zero.
        NUM_NEWS = 0;
    }

}
