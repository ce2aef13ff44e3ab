using UnityEngine;

/// <summary>
/// 課金プロダクト情報を格納するクラス
/// </summary>
public class PayProductInfo
{
	/// <summary>
	/// プロダクトID
	/// </summary>
	public string m_productID = string.Empty;

	/// <summary>
	/// 値段
	/// </summary>
	public int m_price = 0;

	/// <summary>
	/// アイコンID
	/// </summary>
	public int m_iconID = 0;

	/// <summary>
	/// スフィア数
	/// </summary>
	public int m_sphere = 0;

	/// <summary>
	/// 名称
	/// </summary>
	public string m_inst = string.Empty;
}
