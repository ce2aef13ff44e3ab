//--------------------------------------------------------
// セル情報 (１フレームに並べるスプライト)
//--------------------------------------------------------
public struct SsaCellInfo
{
	public uint		m_numSprt;		// スプライト数
	public uint[]	m_sprtIdxList;	// スプライト番号リスト
	public int[]	m_parentList;	// 親の番号リスト (-1:ルート)
}
