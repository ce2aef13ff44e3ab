/// <summary>
/// Integer identifiers for campaign kinds, numbered 1 through 49 with no gaps or repeats, followed
/// by a record for one campaign that holds an id, a text and an open and close time. The constant
/// names share prefixes (STR, EVOL, RUN, and the GHOST, CRYSTAL, SURVIVAL and GUERRILLA mode
/// prefixes) and suffixes such as _15, _20, _25, _30, HALF and FREE. Because the identifiers are
/// const, their values are copied into every caller at compile time, so renumbering one means
/// rebuilding everything that reads it.
/// </summary>
public class CAMPAIGN {
	public const int STR_SUCCESS_15 = 1;
	public const int STR_SUCCESS_20 = 2;
	public const int STR_SUCCESS_25 = 3;
	public const int STR_MONEY_HALF = 4;
	public const int STR_CHARACTERISTIC_KEY_15 = 5;
	public const int STR_CHARACTERISTIC_KEY_20 = 6;
	public const int STR_CHARACTERISTIC_KEY_25 = 7;
	public const int STR_ABILITY_KEY_15 = 8;
	public const int STR_ABILITY_KEY_20 = 9;
	public const int STR_ABILITY_KEY_25 = 10;
	public const int STR_SKILL_15 = 11;
	public const int STR_SKILL_20 = 12;
	public const int STR_SKILL_25 = 13;
	public const int EVOL_MONEY_HALF = 14;
	public const int EVOL_MONEY_FREE = 15;
	public const int CRYSTAL_MODE_PULUS_30 = 16;
	public const int RUN_EXP_15 = 17;
	public const int RUN_EXP_20 = 18;
	public const int RUN_EXP_30 = 19;
	public const int RUN_MONEY_15 = 20;
	public const int RUN_MONEY_20 = 21;
	public const int RUN_MONEY_25 = 22;
	public const int GHOST_MODE_COST_HALF = 23;
	public const int CRYSTAL_MODE_COST_HALF = 24;
	public const int GUERRILLA_MODE_COST_HALF = 25;
	public const int GHOST_MODE_EXP_15 = 26;
	public const int GHOST_MODE_EXP_20 = 27;
	public const int GHOST_MODE_EXP_30 = 28;
	public const int CRYSTAL_MODE_EXP_15 = 29;
	public const int CRYSTAL_MODE_EXP_20 = 30;
	public const int CRYSTAL_MODE_EXP_30 = 31;
	public const int SURVIVAL_MODE_EXP_15 = 32;
	public const int SURVIVAL_MODE_EXP_20 = 33;
	public const int SURVIVAL_MODE_EXP_30 = 34;
	public const int GUERRILLA_MODE_EXP_15 = 35;
	public const int GUERRILLA_MODE_EXP_20 = 36;
	public const int GUERRILLA_MODE_EXP_30 = 37;
	public const int GHOST_MODE_MONEY_15 = 38;
	public const int GHOST_MODE_MONEY_20 = 39;
	public const int GHOST_MODE_MONEY_25 = 40;
	public const int CRYSTAL_MODE_MONEY_15 = 41;
	public const int CRYSTAL_MODE_MONEY_20 = 42;
	public const int CRYSTAL_MODE_MONEY_25 = 43;
	public const int SURVIVAL_MODE_MONEY_15 = 44;
	public const int SURVIVAL_MODE_MONEY_20 = 45;
	public const int SURVIVAL_MODE_MONEY_25 = 46;
	public const int GUERRILLA_MODE_MONEY_15 = 47;
	public const int GUERRILLA_MODE_MONEY_20 = 48;
	public const int GUERRILLA_MODE_MONEY_25 = 49;
}

/// <summary>
/// This class is plain data with no validation. m_openTime and m_closeTime are longs, and nothing
/// here enforces their order.
/// </summary>
public class CampaignData {
	public int m_id;
	public string m_str;
	public long m_openTime;
	public long m_closeTime;
}
