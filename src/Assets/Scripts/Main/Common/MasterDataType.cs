// マスターデータの種類 (ID / 10000000)
public enum MasterDataType
{
	PORTER = 1,
	RIDER,
	ITEM_SP,
}
