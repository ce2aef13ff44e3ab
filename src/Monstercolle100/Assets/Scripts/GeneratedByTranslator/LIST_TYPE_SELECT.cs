using UnityEngine;

public class LIST_TYPE_SELECT
{
	public const int BOX = 0; //!< 図鑑

	public const int MATERIAL = 1; //!< 合成アイテム
	public const int SELL = 2; //!< 売却
	
	public const int ORG = 3; //!< 合成(選択、詳細)
	public const int EVOL = 4; //!< 進化(選択、詳細)
	public const int EVOL_MAT = 5; //!< 進化素材
	public const int STRENGTH = 6; //!< 強化(選択、詳細)
	
	public const int COLLECTION = 10; //!< コレクション一覧
}
