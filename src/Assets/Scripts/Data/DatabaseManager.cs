/*
 * Holds the game's master tables in static lists filled from JSON by reflection, and answers
 * lookups and derived values from them. createData fills most tables from one text, then calls the
 * stage and gacha loaders, which other server replies can call again to replace only those lists.
 * Album replies set collection flags on porters and riders that are already loaded. Lookups scan
 * the lists in order and return null for an absent ID. The level, KP and speed helpers use the
 * last table row whose level is at or below the given level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

//###############################################
// マスターデータ
// テキストは JSON: { "テーブル名": [ レコード, ... ], ... }
// レコードのキーはデータクラスのフィールド名から "m_" を除いたもの
//###############################################
public class DatabaseManager
{
	// detail.bytes のシーケンス
	public enum SS5DETAIL {
		/// <summary>
		/// COMMON_CHARA_LOCK is pinned to 29, so COMMON_BTN is 30, while the values before it run
		/// from 0 to 9.
		/// </summary>
		P_COMMON, R_COMMON, ITEM_COMMON, ITEM_NAME, ITEM_INST, ITEM_EF, ITEM_TYPE,
		COMMON_ITEM, COMMON_CAPACITY, COMMON_NEXT_LV, COMMON_CHARA_LOCK = 29, COMMON_BTN
	}

	// notification.bytes のシーケンス
	public enum SS5NOTIFICATION {
		FADE_LVUP, FADE_ITEM_SLOT, SUCCESS_CHARA_GET, SUCCESS_CHARA_WHITE,
		SUCCESS_SKILL_LVUP, SUCCESS_ABILITY_NORMAL, SUCCESS_ABILITY_ML
	}

	// 地形 (m_geo) の表記
	static readonly string[] TERRAIN_STR = { "", "空", "陸", "海", "空・陸", "空・海", "陸・空", "陸・海", "海・空", "海・陸" };

	static List<PorterData>				m_porterDB;
	static List<RiderData>				m_riderDB;
	static List<ItemData>				m_itemDB;
	public static List<ItemData>		m_itemExDB;			// EXアイテム (m_subID に一般アイテムID)
	static List<SkillData>				m_skillDB;
	static List<StageDataM>				m_stageMDB;
	static List<StageDataR>				m_stageRDB;
	static List<StageDataG>				m_stageGDB;
	static List<StageDataGu>			m_stageGuDB;
	static List<GachaGroupData>			m_gachaGroupDB;
	static List<LvExperienceTable>		m_lvExpDB;			// m_level 以降の1Lvごとの必要経験値 (0 は最大Lv)
	static List<RankExperienceTable>	m_rankExpDB;		// m_exp はそのランクの開始経験値
	static List<KpGrowTable>			m_kpGrowDB;			// m_level 以降のKP加算値
	static List<SpeedGrowTable>			m_speedGrowDB;		// m_level 以降のスピード加算値
	public static List<UserAbilityData>	m_userAbilityDB;
	static List<FriendshipLvTable>		m_friendshipLvDB;	// m_exp はそのLvの開始経験値
	/// <summary>
	/// Starts empty rather than null, so the campaign checks return false before getCampaign.php
	/// has been loaded.
	/// </summary>
	static List<CampaignData>			m_campaignDB = new List<CampaignData>();

	//--------------------------------------------
	// 生成
	//--------------------------------------------
	public static void createData(string text)
	{
		JSONObject json = new JSONObject(text);
		m_porterDB		= table<PorterData>(json, "porter");
		m_riderDB		= table<RiderData>(json, "rider");
		m_itemDB		= table<ItemData>(json, "item");
		// Rebuilt on every load from the item entries whose type is EX.
		m_itemExDB		= new List<ItemData>();
		foreach (ItemData d in m_itemDB) {
			if (d.m_type == ItemData.TYPE.EX) m_itemExDB.Add(d);
		}
		m_skillDB		= table<SkillData>(json, "skill");
		m_stageMDB		= table<StageDataM>(json, "stageM");
		m_lvExpDB		= table<LvExperienceTable>(json, "lvExp");
		m_rankExpDB		= table<RankExperienceTable>(json, "rankExp");
		m_kpGrowDB		= table<KpGrowTable>(json, "kpGrow");
		m_speedGrowDB	= table<SpeedGrowTable>(json, "speedGrow");
		m_userAbilityDB	= table<UserAbilityData>(json, "userAbility");
		m_friendshipLvDB = table<FriendshipLvTable>(json, "friendshipLv");
		// The stage and gacha tables are read from the same text through their public loaders.
		createStageDataG(json);
		createGachaDB(json);
	}

	// getMAG.php の答え (サバイバル・ゲリラのステージも自分の記録つきで)
	public static void createStageDataG(JSONObject json)
	{
		m_stageGDB = table<StageDataG>(json, "stageG");
		m_stageRDB = table<StageDataR>(json, "stageR");
		m_stageGuDB = table<StageDataGu>(json, "stageGu");
	}

	// getGachaMaster.php の答え
	public static void createGachaDB(JSONObject json)
	{
		m_gachaGroupDB = table<GachaGroupData>(json, "gachaGroup");
	}

	// getCampaign.php の答え
	public static void createCampaignDB(JSONObject json)
	{
		m_campaignDB = table<CampaignData>(json, "campaign");
	}

	// getAlbum.php の答え { "data": { "ID": 図鑑登録, ... } }
	public static void createCollectionP(JSONObject json)
	{
		// Each loaded porter's ID must be present under data. Its value is cast to a byte.
		foreach (PorterData d in m_porterDB) d.m_collection = collection(json, d.m_id);
	}

	public static void createCollectionR(JSONObject json)
	{
		foreach (RiderData d in m_riderDB) d.m_collection = collection(json, d.m_id);
	}

	static byte collection(JSONObject json, int id)
	{
		return (byte)json.GetField("data").GetField(id.ToString()).n;
	}

	// テーブル name のレコードをデータクラス T に詰める
	static List<T> table<T>(JSONObject json, string name)
	{
		// Goes through value with List<T>, which builds one record for each array entry.
		return (List<T>)value(json.GetField(name), typeof(List<T>), null);
	}

	static object record(JSONObject j, Type t)
	{
		// The data class needs a parameterless constructor.
		object o = Activator.CreateInstance(t);
		foreach (string k in j.keys) {
			// The JSON key rarity maps to the field m_rarity, so every key in a record needs a
			// matching m_ field.
			FieldInfo f = t.GetField("m_" + k);
			// The current field value is passed in so that array fields are filled in place.
			f.SetValue(o, value(j.GetField(k), f.FieldType, f.GetValue(o)));
		}
		return o;
	}

	// 配列は元の配列 cur に先頭から詰める
	static object value(JSONObject j, Type t, object cur)
	{
		// Picks a conversion by target type: a string, an enum from the number, an array filled
		// into the existing one, a generic list of records, or else the number converted. Example:
		// 3.0 for an int field becomes 3 through Convert.ChangeType.
		if (t == typeof(string)) return j.str;
		if (t.IsEnum) return Enum.ToObject(t, (int)j.n);
		if (t.IsArray) {
			// The data class must preallocate the array at least as long as the JSON array. Slots
			// beyond the JSON entries keep their values.
			Array a = (Array)cur;
			for (int i = 0; i < j.Count; i++) a.SetValue(value(j[i], t.GetElementType(), null), i);
			return a;
		}
		if (t.IsGenericType) {
			IList l = (IList)Activator.CreateInstance(t);
			// Elements go through record, so list elements must be data classes.
			for (int i = 0; i < j.Count; i++) l.Add(record(j[i], t.GetGenericArguments()[0]));
			return l;
		}
		return Convert.ChangeType(j.n, t);
	}

	//--------------------------------------------
	// ポーター・ライダー・アイテム・スキル
	//--------------------------------------------
	public static List<PorterData> getPorter()		{ return m_porterDB; }
	public static List<RiderData> getRider()		{ return m_riderDB; }
	public static PorterData getDummyPorter()		{ return new PorterData(); }
	public static RiderData getDummyRider()			{ return new RiderData(); }

	public static PorterData getPorter(int id)
	{
		foreach (PorterData d in m_porterDB) {
			if (d.m_id == id) return d;
		}
		return null;
	}

	public static RiderData getRider(int id)
	{
		foreach (RiderData d in m_riderDB) {
			if (d.m_id == id) return d;
		}
		return null;
	}

	public static ItemData getItem(int id)
	{
		foreach (ItemData d in m_itemDB) {
			if (d.m_id == id) return d;
		}
		return null;
	}

	public static SkillData getSkillData(int id)
	{
		foreach (SkillData d in m_skillDB) {
			if (d.m_id == id) return d;
		}
		return null;
	}

	// ID の上位桁 (1:ポーター 2:ライダー 3:特殊アイテム 4〜6:アイテム 7:その他)
	public static int getCategory(int id)
	{
		// Example: 20001234 / 10000000 = 2, which is a rider.
		return id / 10000000;
	}

	public static string getNameAllDB(int id)
	{
		// Searches porters, then riders, then items. The first hit wins, and null comes back if
		// none matches.
		PorterData p = getPorter(id);
		if (p != null) return p.m_name;
		RiderData r = getRider(id);
		if (r != null) return r.m_name;
		ItemData i = getItem(id);
		if (i != null) return i.m_name;
		return null;
	}

	public static bool checkAllID(int id)
	{
		return getNameAllDB(id) != null;
	}

	public static int getRarity(int id)
	{
		PorterData p = getPorter(id);
		if (p != null) return p.m_rarity;
		RiderData r = getRider(id);
		if (r != null) return r.m_rarity;
		// Items and unknown IDs give rarity 0.
		return 0;
	}

	public static bool checkCollectionP(int id)
	{
		PorterData p = getPorter(id);
		// A flag of 1 means registered. An unknown ID gives false.
		return p != null && p.m_collection == 1;
	}

	public static bool checkCollectionR(int id)
	{
		RiderData r = getRider(id);
		return r != null && r.m_collection == 1;
	}

	public static int getCalcSkillDist(int id, int lv)
	{
		// The distance shrinks by 10 for each level above 1. Example: m_reqDist 300 at level 4
		// gives 300 − 30 = 270.
		return getSkillData(id).m_reqDist - (lv - 1) * 10;
	}

	// 表示用の仮BOXデータ
	public static BoxDataPorter getDummyPorter(int id)
	{
		BoxDataPorter box = new BoxDataPorter();
		box.m_id	= id;
		box.m_lv	= 1;
		box.m_mdata	= getPorter(id);
		return box;
	}

	public static BoxDataRider getDummyRider(int id)
	{
		BoxDataRider box = new BoxDataRider();
		box.m_id		= id;
		box.m_lv		= 1;
		box.m_skillLv	= 1;
		box.m_mdata		= getRider(id);
		return box;
	}

	public static BoxDataPorter getDummyPorterMax(int id)	{ return getDummyPorterMax(getPorter(id)); }
	public static BoxDataRider getDummyRiderMax(int id)		{ return getDummyRiderMax(getRider(id)); }

	public static BoxDataPorter getDummyPorterMax(PorterData data)
	{
		BoxDataPorter box = getDummyPorter(data.m_id);
		box.m_lv		= getMaxLvRarity(data.m_rarity);
		box.m_plusKP	= 50;
		box.m_plusSpeed	= 50;
		box.m_ability	= 2;
		box.m_itemSlot	= 2;
		return box;
	}

	public static BoxDataRider getDummyRiderMax(RiderData data)
	{
		BoxDataRider box = getDummyRider(data.m_id);
		box.m_lv		= getMaxLvRarity(data.m_rarity);
		box.m_plusKP	= 50;
		box.m_ability	= data.m_abilityCount;
		box.m_itemSlot	= 2;
		// The rider's skill must exist in the skill table.
		box.m_skillLv	= getSkillData(data.m_skill).m_maxLv;
		return box;
	}

	public static BoxDataItem getDummyItem(int id)
	{
		BoxDataItem box = new BoxDataItem();
		box.m_id	= id;
		box.m_mdata	= getItem(id);
		// The item must exist. Its durability starts from the master value.
		box.m_tou	= box.m_mdata.m_tou;
		return box;
	}

	public static BoxDataItemSp getDummyItemSp(int id)
	{
		BoxDataItemSp box = new BoxDataItemSp();
		box.m_id	= id;
		box.m_mdata	= getItem(id);
		return box;
	}

	//--------------------------------------------
	// レベル・経験値 (BOXの m_exp は今のLvに入ってからの経験値)
	//--------------------------------------------
	static int lvExp(int lv, int rarity)
	{
		LvExperienceTable last = null;
		foreach (LvExperienceTable t in m_lvExpDB) {
			// Keeps the last row at or below lv, so the result depends on rows sorted by ascending
			// level. A lv below the first row leaves last null.
			if (t.m_level <= lv) last = t;
		}
		// The column is picked by rarity.
		return last.m_rarityExp[rarity];
	}

	public static int getMaxLvRarity(int rarity)
	{
		foreach (LvExperienceTable t in m_lvExpDB) {
			// The first row whose cost for this rarity is 0 gives the maximum level. If no row has
			// a 0, the result is 0.
			if (t.m_rarityExp[rarity] == 0) return t.m_level;
		}
		return 0;
	}

	public static int getMaxLvIdP(int id)	{ return getMaxLvRarity(getRarity(id)); }
	/// <summary>
	/// Riders share the porter path, since getRarity searches both tables.
	/// </summary>
	public static int getMaxLvIdR(int id)	{ return getMaxLvIdP(id); }

	public static string getLvString(int id, int lv)
	{
		// Shows MAX at or above the cap for the ID's rarity.
		return lv < getMaxLvIdP(id) ? lv.ToString() : "MAX";
	}

	// 次のLvまでの残り経験値
	public static int getNextLvExp(int lv, int rarity, int exp)
	{
		// The value is negative once exp goes past the cost of the level.
		return lvExp(lv, rarity) - exp;
	}

	// Lv1 から Lv lv までに必要な経験値から exp を引いたもの
	public static int getIDLvNeedExp(int id, int lv, int exp)
	{
		int rarity = getRarity(id);
		// Starts at -exp and adds the cost of each level from 1 to lv-1. Example: costs of 10 and
		// 20 at Lv1 and Lv2, with lv 3 and exp 5, give 25.
		int need = -exp;
		for (int i = 1; i < lv; i++) need += lvExp(i, rarity);
		return need;
	}

	public static int getIDMaxLvNeedExp(int id, int exp)
	{
		return getIDLvNeedExp(id, getMaxLvIdP(id), exp);
	}

	// 経験値 add を足した後のLv
	public static LvExpCalc getCalcLvP(int id, int lv, int exp, int add)
	{
		int rarity = getRarity(id);
		int max = getMaxLvRarity(rarity);
		exp += add;
		// Example with costs of 10 at Lv1 and 20 at Lv2: lv 1, exp 5 and add 30 make 35. Paying 10
		// reaches Lv2 with 25 left, and paying 20 reaches Lv3 with 5 left.
		while (lv < max && exp >= lvExp(lv, rarity)) {
			exp -= lvExp(lv, rarity);
			lv++;
		}
		LvExpCalc calc = new LvExpCalc();
		calc.m_lv				= lv;
		// At the maximum level the leftover is set to 0. m_expRemainOver is the cost of the
		// current level minus what remains.
		calc.m_expRemain		= lv < max ? exp : 0;
		calc.m_expRemainOver	= lvExp(lv, rarity) - calc.m_expRemain;
		return calc;
	}

	public static LvExpCalc getCalcLvR(int id, int lv, int exp, int add)
	{
		return getCalcLvP(id, lv, exp, add);
	}

	//--------------------------------------------
	// KP・スピード
	//--------------------------------------------
	static int calcKp(int kp, int grow, int lv, int plus)
	{
		KpGrowTable last = null;
		foreach (KpGrowTable t in m_kpGrowDB) {
			if (t.m_level <= lv) last = t;
		}
		// Adds the growth-type column from the row for lv, plus the bonus, to the base KP.
		return kp + last.m_type[grow] + plus;
	}

	public static int getKpPorter(int id, int lv, int plus)
	{
		PorterData d = getPorter(id);
		return calcKp(d.m_kp, d.m_kpGrow, lv, plus);
	}

	public static int getKpRider(int id, int lv, int plus)
	{
		RiderData d = getRider(id);
		return calcKp(d.m_kp, d.m_kpGrow, lv, plus);
	}

	// 1/100 単位
	public static int getSpeedPorter(int id, int lv, int plus)
	{
		PorterData d = getPorter(id);
		SpeedGrowTable last = null;
		foreach (SpeedGrowTable t in m_speedGrowDB) {
			if (t.m_level <= lv) last = t;
		}
		// Base speed plus the growth column from the row for lv, plus the bonus, all in
		// hundredths.
		return d.m_speed + last.m_type[d.m_speedGrow] + plus;
	}

	//--------------------------------------------
	// ユーザーランク・ユーザーアビリティ・友好度
	//--------------------------------------------
	// 次のランクの開始経験値 (最大ランクは 0)
	public static int getRankNextExp(int rank)
	{
		foreach (RankExperienceTable t in m_rankExpDB) {
			// Looks for the row of rank+1. The top rank has none, so it gives 0.
			if (t.m_rank == rank + 1) return t.m_exp;
		}
		return 0;
	}

	public static UserAbilityData getUserAbilityData(int id)
	{
		foreach (UserAbilityData d in m_userAbilityDB) {
			if (d.m_id == id) return d;
		}
		return null;
	}

	// ランク rank までに開放されるユーザーアビリティの数
	public static int getUserAbilityDataRankCount(int rank)
	{
		int count = 0;
		foreach (UserAbilityData d in m_userAbilityDB) {
			// Abilities with rank 0 are never counted.
			if (d.m_rank != 0 && d.m_rank <= rank) count++;
		}
		return count;
	}

	public static FriendshipLvTable getFriendshipLvTable(int lv)
	{
		foreach (FriendshipLvTable t in m_friendshipLvDB) {
			if (t.m_level == lv) return t;
		}
		return null;
	}

	public static int getFriendshipLvNextExp(int lv)
	{
		FriendshipLvTable t = getFriendshipLvTable(lv + 1);
		// Gives 0 when the table has no row for the next level.
		return t != null ? t.m_exp : 0;
	}

	public static int getFriendshipLvFreePoint(int lv)
	{
		// lv must exist in the table.
		return getFriendshipLvTable(lv).m_gachaPoint;
	}

	//--------------------------------------------
	// ステージ
	//--------------------------------------------
	public static List<StageDataM> getStageDataM()		{ return m_stageMDB; }
	public static List<StageDataR> getStageDataR()		{ return m_stageRDB; }
	public static List<StageDataG> getStageDataG()		{ return m_stageGDB; }
	public static List<StageDataGu> getStageDataGu()	{ return m_stageGuDB; }

	public static string getStageTerrainStr(int geo)
	{
		// geo must be 0 to 9. Index 0 gives an empty string.
		return TERRAIN_STR[geo];
	}

	// 期間ランキング中 (開始〜報酬受取期限) のエリア
	public static StageDataG getOpnePeriodRankingStage()
	{
		long now = UserInfo.getUnixUtcTimeNowCS();
		foreach (StageDataG d in m_stageGDB) {
			// The window runs from m_open_date_ranking up to but not including
			// m_finish_date_ranking. The first matching area wins.
			if (d.m_open_date_ranking <= now && now < d.m_finish_date_ranking) return d;
		}
		return null;
	}

	public static bool checkOpnePeriodRanking()
	{
		return getOpnePeriodRankingStage() != null;
	}

	// 期間ランキング終了後の報酬受取期間
	public static bool checkPeriodRankingRewardPeriod()
	{
		StageDataG d = getOpnePeriodRankingStage();
		// True only when now is inside the open window and also at or after m_close_date_ranking.
		return d != null && UserInfo.getUnixUtcTimeNowCS() >= d.m_close_date_ranking;
	}

	public static bool checkPeriodRankingAggregating()
	{
		StageDataG d = getOpnePeriodRankingStage();
		return d != null && d.m_aggregate_ranking == 1;
	}

	public static void periodRankingAggregatingFinish(StageDataGSingle stage)
	{
		foreach (StageDataG d in m_stageGDB) {
			// Clears the aggregating flag on every area whose stage list holds this stage.
			if (d.m_stage.Contains(stage)) d.m_aggregate_ranking = 0;
		}
	}

	//--------------------------------------------
	// ガチャ
	//--------------------------------------------
	// kind は GACHA_KIND (-1 は全て)
	public static List<GachaGroupData> getGachaGropuData(int kind)
	{
		// A negative kind returns the stored list itself. Any other kind builds a new filtered
		// list.
		if (kind < 0) return m_gachaGroupDB;
		List<GachaGroupData> list = new List<GachaGroupData>();
		foreach (GachaGroupData d in m_gachaGroupDB) {
			if (d.m_kind == kind) list.Add(d);
		}
		return list;
	}

	public static bool checkGachaTutorial()
	{
		return getGachaGropuData(GACHA_KIND.TUTORIAL).Count > 0;
	}

	//--------------------------------------------
	// キャンペーン (id は CAMPAIGN)
	//--------------------------------------------
	static CampaignData getOpenCampaign(int id)
	{
		long now = UserInfo.getUnixUtcTimeNowCS();
		foreach (CampaignData d in m_campaignDB) {
			// Matches on id and the window [m_openTime, m_closeTime). The first match wins.
			if (d.m_id == id && d.m_openTime <= now && now < d.m_closeTime) return d;
		}
		return null;
	}

	public static bool checkCampaignOpen(int id)
	{
		return getOpenCampaign(id) != null;
	}

	public static long getCampaignCloseTime(int id)
	{
		// Only valid while the campaign is open, because otherwise getOpenCampaign returns null.
		return getOpenCampaign(id).m_closeTime;
	}
}
