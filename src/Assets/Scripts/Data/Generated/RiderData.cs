/// <summary>
/// Rider record laid out like PorterData: size, rarity, kp, enhancement costs and a skill. It also
/// holds six ability slots with a byte count, and five evolution items with byte counts.
/// </summary>
public class RiderData {
	public int m_id;
	public int m_gid;
	public string m_name=string.Empty;
	public float m_width;
	public float m_height;
	public byte m_rarity;
	public byte m_favor;
	public byte m_slope;
	public byte m_ridepoint;
	public short m_kp;
	public byte m_kpGrow;
	public byte m_weight;
	public byte m_itemMin;
	public byte m_itemMax;
	public int m_enhanceExp;
	public int m_enhanceMoney;
	public int m_price;
	public int m_skill;
	public byte m_abilityCount;
	public int[] m_ability=new int[6];
	public int m_evolveID;
	public int[] m_evolveItem=new int[5];
	public byte[] m_evolveItemCount=new byte[5];
	public byte m_bgID;
	public byte m_collection;

	/// <summary>
	/// Any nonzero m_evolveID counts as evolvable.
	/// </summary>
	public bool checkEvol() {
		if( m_evolveID == 0 ) {
			return false;
		}
		return true;
	}
}
