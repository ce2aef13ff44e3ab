//--------------------------------------------
// 課金レシートの中身( Google Play )
//--------------------------------------------
public class ReceiptPayloadData
{
	public string	json;			// 署名されたデータ
	public string	signature;		// 署名
}
