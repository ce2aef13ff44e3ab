//--------------------------------------------
// フレンド画面上部タブ( friend.bytes のシーケンス )
//--------------------------------------------
public enum TR_POS
{
	TOP_BAR_LIST			= 1,	// フレンドリスト
	TOP_BAR_SEND_LIST		= 2,	// 申請中
	TOP_BAR_RECEIVE_LIST	= 3,	// 申請者
}
