//--------------------------------------------------------
// ユーザーデータ
//--------------------------------------------------------
public struct SsaUserData
{
	public uint		m_seq;			// シーケンス番号
	public uint		m_frame;		// フレーム番号
	public byte[]	m_str;			// 文字列 (ANSI 64文字)
}
