//--------------------------------------------
// 課金レシート( Unity IAP の共通形式 )
//--------------------------------------------
public class ReceiptData
{
	public string	Payload;		// ReceiptPayloadData の JSON
}
