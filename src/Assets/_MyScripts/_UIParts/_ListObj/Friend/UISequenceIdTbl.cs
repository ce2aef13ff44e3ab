//--------------------------------------------
// UIアニメのシーケンス番号
//--------------------------------------------
public class UISequenceIdTbl
{
	// common.bytes
	public enum COMMON
	{
		BUTTON_NORMAL		= 5,	// 下部バー
	}

	// friend.bytes
	public enum FRIEND
	{
		BUTTON_OFF			= 0,	// タブのセル
		BUTTON_ON			= 1,
		BASE				= 4,	// ID検索の枠
		MYID				= 5,	// あなたのID
		ID_BASE				= 6,	// ID入力枠
		GID_OK				= 7,	// 検索決定
		BUTTON_ID			= 11,	// ID検索
		BUTTON_BATCHCANCEL	= 12,	// 一括取り消し
		BUTTON_BATCHREFUSE	= 13,	// 一括拒否
	}
}
