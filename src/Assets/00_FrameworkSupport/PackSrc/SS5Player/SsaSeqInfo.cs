//--------------------------------------------------------
// シーケンス情報
//--------------------------------------------------------
public struct SsaSeqInfo
{
	public uint		m_totalFrame;	// 総時間
	public char		m_loopType;		// 1:ループ回数で止める
	public char		m_jumpIdx;		// ジャンプ先
	public ushort	m_loopCount;	// ループ回数
	public uint		m_numFrame;		// フレーム数
	public uint[]	m_frameIdxList;	// フレーム番号リスト
}
