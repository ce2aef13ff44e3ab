//--------------------------------------------
// 強化対象( どちらか一方 )
//--------------------------------------------
public class PowerUpTarget
{
	/// <summary>
	/// Check both for null to tell a porter target from a rider target.
	/// </summary>
	public BoxDataPorter	m_porter;
	public BoxDataRider		m_rider;
}
