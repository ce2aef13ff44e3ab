//--------------------------------------------------------
// Spirit studio アニメデータのヘッダー (SpriteStudioAnime が読む)
//--------------------------------------------------------
public class SsaAnimHeader
{
	public uint				m_numFile;		// ソースファイル数
	public uint				m_numRect;		// 矩形数
	public uint				m_numSprt;		// スプライト数
	public uint				m_numCell;		// セル数
	public uint				m_numFrame;		// フレーム数
	public uint				m_numSeq;		// シーケンス数
	public uint				m_numUser;		// ユーザーデータ数
	public SsaSrcFileInfo[]	m_srcFileInfo;	// ソースファイル情報
	public SsaRectInfo[]	m_rectInfo;		// テクスチャ切り出し矩形情報
	public SsaSpriteInfo[]	m_sprtInfo;		// スプライト情報
	public SsaCellInfo[]	m_cellInfo;		// セル情報
	public SsaFrameInfo[]	m_frameInfo;	// フレーム情報
	public SsaSeqInfo[]		m_seqInfo;		// シーケンス情報
	public SsaUserData[]	m_userInfo;		// ユーザーデータ
}
