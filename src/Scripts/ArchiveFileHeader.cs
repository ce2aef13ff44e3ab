//====================================================================================
// パッケージ(アーカイブ)のヘッダー: ファイルの先頭に uint 8個
// 続いて DirInfo が m_numDir 個, EntryInfo が m_numEntry 個, AllocateInfo が m_numEntry 個, データ部
//====================================================================================
public struct ArchiveFileHeader
{
	public uint m_sig;			// 識別子
	public uint m_numDir;		// ディレクトリ数
	public uint m_numEntry;		// エントリ数
	public uint m_dirOffset;	// ディレクトリ情報の位置
	public uint m_entryOffset;	// エントリ情報の位置
	public uint m_allocOffset;	// 配置情報の位置
	public uint m_infoSize;		// 情報部の大きさ
	public uint m_dataOffset;	// データ部の位置
}
