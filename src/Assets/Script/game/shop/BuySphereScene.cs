/*
 * Holds static state for entering and leaving the paid sphere shop. changeScene records whether
 * the side menu was shown, removes it, keeps the button and scroll lists under "BUYSPHERE_KEEP"
 * and switches scenes with changeSceneKeep. restoreScene restores those lists and recreates the
 * side menu if it had been shown. createPayProduct fills the shared product list from a JSON
 * object, and the getters read that list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スフィア購入シーンの設定を持つスタティッククラス
/// </summary>
public class BuySphereSceneManager
{
	/// <summary>
	/// サイドメニュー
	/// true:あります false:ありません
	/// </summary>
	public static bool m_sideMenuFlag = false;

	/// <summary>
	/// 課金プロダクト一覧
	/// </summary>
	public static List<PayProductInfo> m_payProductList = new List<PayProductInfo>();

	/// <summary>
	/// ショップ画面に移行する
	/// </summary>
	public static void changeScene()
	{
		// サイドメニュー表示中か？
		m_sideMenuFlag = MenuSideController.checkExist();
		// サイドメニュー除去
		MenuSideController.delete();

		ScrollManager.sleepAll(true);

		// This key must match the one restoreScene passes to restoreList.
		ButtonManager.keepList("BUYSPHERE_KEEP");
		ScrollManager.keepList("BUYSPHERE_KEEP");
		ButtonManager.reset();
		ScrollManager.reset();

		SceneManager.changeSceneKeep(new BuySphereScene());
	}

	/// <summary>
	/// 前に居たシーンに戻る
	/// </summary>
	public static void restoreScene()
	{
		// サイドメニュー除去
		MenuSideController.delete();

		ButtonManager.restoreList("BUYSPHERE_KEEP", false);
		ScrollManager.restoreList("BUYSPHERE_KEEP");
		ScrollManager.sleepAll(false);

		if (m_sideMenuFlag)
		{
			MenuSideController.create(null);
		}
	}

	/// <summary>
	/// 購入プロダクトリストを作成
	/// </summary>
	/// <param name="jo"></param>
	public static void createPayProduct(JSONObject jo)
	{
		// The list is replaced before the "data" check, so input without "data" leaves the list
		// empty rather than keeping the old products.
		m_payProductList = new List<PayProductInfo>();
		PayProductInfo info = null;

		JSONObject jbase = jo;
		JSONObject jdata = jbase.GetField("data");
		if (jdata == null)
		{
			return;
		}

		for (int i = 0; i < jdata.Count; i++)
		{
			info = new PayProductInfo();
			info.m_productID = jdata[i].GetField("product_id").str;
			info.m_inst = jdata[i].GetField("inst").str;
			// The int cast truncates JSON numbers, so 120.9 becomes 120.
			info.m_price = (int)jdata[i].GetField("price").n;
			info.m_iconID = (int)jdata[i].GetField("icon_id").n;

			// "sphere" is optional; without it, m_sphere keeps whatever default PayProductInfo
			// gives it.
			if (jdata[i].GetField("sphere") != null)
			{
				info.m_sphere = (int)jdata[i].GetField("sphere").n;
			}

			m_payProductList.Add(info);
		}
	}

	/// <summary>
	/// 購入プロダクトリストを返す
	/// </summary>
	/// <returns></returns>
	public static List<PayProductInfo> getPayProductInfo()
	{
		return m_payProductList;
	}

	/// <summary>
	/// 引数で指定したスフィア数の購入プロダクト情報を返す
	/// </summary>
	/// <param name="sphere">スフィア数</param>
	/// <returns></returns>
	public static PayProductInfo getProductInfoSphere(int sphere)
	{
		if (m_payProductList == null) return null;
		for (int i = 0; i < m_payProductList.Count; ++i)
		{
			// Returns the first product whose sphere count matches, or null when none does.
			if (m_payProductList[i].m_sphere == sphere) return m_payProductList[i];
		}
		return null;
	}
}
