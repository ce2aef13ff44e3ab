//--------------------------------------------------------
// テクスチャ切り出し矩形情報
//--------------------------------------------------------
public struct SsaRectInfo
{
	public uint		m_srcId;		// ソースファイル番号
	/// <summary>
	/// Edges of the cut-out rectangle within the source file chosen by m_srcId, stored as signed
	/// 16-bit values.
	/// </summary>
	public short	m_left;
	public short	m_top;
	public short	m_right;
	public short	m_bottom;
}
