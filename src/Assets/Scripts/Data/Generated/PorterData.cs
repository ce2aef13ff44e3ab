/// <summary>
/// Integer constant tables for caps, category ids, porter types, environment values and gacha
/// kinds, followed by the PorterData record of one porter's stats and evolution requirements. The
/// constant classes only group values, and each const is compiled into its callers. Every MAX_LIMIT
/// value fits in an int; the largest, 999999999, is below int.MaxValue.
/// </summary>
public class MAX_LIMIT {
	public const int SPHERE_PAY = 999999;
	public const int SPHERE_FREE = 999999;
	public const int MONEY = 999999999;
	public const int GACHA_POINT_FREE = 999999;
	public const int GACHA_POINT_PAIR = 999999;
	public const int CRYSTAL = 999999999;
	public const int WATER = 100000000;
	public const int BOX_PORTER = 1000;
	public const int BOX_RIDER = 1000;
	public const int BOX_ITEM = 1000;
	public const int ITEM_SP_SINGLE = 9999;
}

public class CATEGORY_ID {
	public const int PORTER = 1;
	public const int RIDER = 2;
	public const int ITEM_SP = 3;
	public const int ITEM_N_BOX = 4;
	public const int ITEM_N_PORTER = 5;
	public const int ITEM_N_RIDER = 6;
	public const int ITEM_ETC = 7;
}

public class PORTER_TYPE {
	public const int STRENGTH = 1;
	public const int DRIVE = 2;
	public const int HUMAN = 3;
	public const int HUMAN_POWER = 4;
	public const int DEVIL = 5;
	public const int ANGEL = 6;
	public const int MACHINE = 7;
	public const int ANIMAL = 8;
	public const int MYTHICAL_BEAST = 9;
	public const int FLY = 10;
	public const int GOD = 11;
	public const int YOKAI = 12;
	public const int OBJECT = 13;
}

/// <summary>
/// Selects among the TERRAIN, WEATHER and WIND tables below. Each of those tables reserves 0 for
/// NONE, so a zero-initialised int reads as NONE.
/// </summary>
public class ENVIRONMENT_TYPE {
	public const int TERRAIN = 0;
	public const int WEATHER = 1;
	public const int WIND = 2;
}

public class TERRAIN {
	public const int NONE = 0;
	public const int SKY = 1;
	public const int LAND = 2;
	public const int SEA = 3;
}

public class WEATHER {
	public const int NONE = 0;
	public const int SUNNY = 1;
	public const int CLOUDINESS = 2;
	public const int RAIN = 3;
	public const int SNOW = 4;
	public const int THUNDER = 5;
}

public class WIND {
	public const int NONE = 0;
	public const int TAIL = 1;
	public const int HEAD = 2;
}

public class GACHA_KIND {
	public const int PORTER = 1;
	public const int RIDER = 2;
	public const int PAIR = 3;
	public const int FREE = 4;
	public const int EVENT = 5;
	/// <summary>
	/// TUTORIAL jumps to 9, leaving 6 to 8 unused.
	/// </summary>
	public const int TUTORIAL = 9;
}

public class PorterData {
	public int m_id;
	public int m_gid;
	public string m_name=string.Empty;
	public float m_width;
	public float m_height;
	public byte m_rarity;
	public byte m_rideType;
	public int m_speed;
	public byte m_speedGrow;
	public int m_speedDown;
	public byte[] m_type=new byte[2];
	public short m_kp;
	public byte m_kpGrow;
	public byte m_maxaMount;
	public int m_characteristic;
	public byte m_sky;
	public byte m_land;
	public byte m_sea;
	public byte m_itemMin;
	public byte m_itemMax;
	public int m_enhanceExp;
	public int m_enhanceMoney;
	public int m_price;
	public int m_evolveID;
	/// <summary>
	/// m_evolveItem and m_evolveItemCount are both five entries long. Each count is a byte, so it
	/// holds at most 255.
	/// </summary>
	public int[] m_evolveItem=new int[5];
	public byte[] m_evolveItemCount=new byte[5];
	public byte m_bgID;
	public byte m_collection;

	/// <summary>
	/// An m_evolveID of 0 means no evolution: 0 gives false, and any other value, including a
	/// negative one, gives true.
	/// </summary>
	public bool checkEvol() {
		if( m_evolveID == 0 ) {
			return false;
		}
		return true;
	}
}
