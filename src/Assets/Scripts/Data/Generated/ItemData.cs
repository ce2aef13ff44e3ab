/// <summary>
/// Item record whose TYPE counts up from SP = 1, so EX = 5, MAX = 6, and zero is not a member.
/// </summary>
public class ItemData {
	public enum TYPE {
		SP = 1,
		ETC,
		PORTER,
		RIDER,
		EX,

		MAX
	}

	public int m_id;
	public string m_name=string.Empty;
	public string m_inst=string.Empty;
	public byte m_rarity;
	public byte m_flag;
	public TYPE m_type=TYPE.SP;
	public int m_value;
	public int m_price;
	public int m_cost;
	public int m_tou;
	public int m_usage;
	public int m_subID;
}
