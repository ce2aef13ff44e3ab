//--------------------------------------------
// 強化素材の1件
//--------------------------------------------
public class PowerUpMaterial
{
	/// <summary>
	/// m_type says which of the four box fields below holds the material.
	/// </summary>
	public int				m_type;			// 1:ポーター 2:ライダー 3:アイテム 4:一括アイテム
	public BoxDataPorter	m_materialP;
	public BoxDataRider		m_materialR;
	public BoxDataItem		m_materialIN;
	public BoxDataItemSp	m_materialIS;
}
