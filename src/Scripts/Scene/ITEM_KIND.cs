//--------------------------------------------
// 受取りアイテムの種類( ID / 10000000 )
//--------------------------------------------
public static class ITEM_KIND
{
	/// <summary>
	/// Each kind reuses a CATEGORY_ID value, so either name compares equal.
	/// </summary>
	public const int PORTER			= CATEGORY_ID.PORTER;
	public const int RIDER			= CATEGORY_ID.RIDER;
	public const int ITEMSPECIAL	= CATEGORY_ID.ITEM_SP;			// 一括アイテム
	public const int ITEM			= CATEGORY_ID.ITEM_N_BOX;		// 通常アイテム
	public const int ITEMCATALYST	= CATEGORY_ID.ITEM_N_PORTER;	// ポーター用アイテム
	public const int ITEMMATERIAL	= CATEGORY_ID.ITEM_N_RIDER;		// ライダー用アイテム

	/// <summary>
	/// These two are aliases of PORTER and RIDER, not separate kinds.
	/// </summary>
	public const int ITEM_PORTER	= PORTER;
	public const int ITEM_RIDER		= RIDER;
}
