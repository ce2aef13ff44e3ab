/// <summary>
/// Slot indices 0 to 15 into UserAbilityData.m_value, with MAX = 16 used as its length.
/// UserAbilityData holds one ability's rank, type, text, target, values and a nine-byte shape.
/// </summary>
public class USER_ABILITY_VALUE {
	public const int KP = 0;
	public const int MONEY = 1;
	public const int GACHA_FP = 2;
	public const int EXP = 3;
	public const int SPEED = 4;
	public const int COST = 5;
	public const int SKILL_DIST = 6;
	public const int GACHA_PP = 7;
	public const int DAMAGE = 8;
	public const int DASH = 9;
	public const int DROP = 10;
	public const int STR_BONUS = 11;
	public const int POISON = 12;
	public const int KP_RECOVERY = 13;
	public const int WEIGHT = 14;
	public const int RESERVE = 15;
	public const int MAX = 16;
}

public class UserAbilityData {
	public int m_id;
	public int m_rank;
	public int m_type;
	public string m_name=string.Empty;
	public string m_inst=string.Empty;
	public int m_target;
	/// <summary>
	/// Indexed by USER_ABILITY_VALUE, so m_value[USER_ABILITY_VALUE.DROP] is slot 10.
	/// </summary>
	public int[] m_value = new int[USER_ABILITY_VALUE.MAX];
	public byte[] m_shape = new byte[9];
}
