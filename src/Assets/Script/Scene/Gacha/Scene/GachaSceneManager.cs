/*
 * Holds the static state shared between the gacha screen and its result performance: the drawn
 * porters and riders, the pair draw, the gacha kind, counts and performance IDs.
 * changePerformanceScene saves the current button and scroll lists under the key "PERFORMANCE",
 * clears them and switches scenes; restoreScene brings the lists back under the same key and
 * recreates the side menu. resetPerformanceSendData clears the draw data, while the pair gacha
 * friend is kept apart and cleared by exitReset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaSceneManager {
	// ガチャの種類 (GACHA_KIND に通常ガチャの別名を足したもの)
	public class GACHA_KIND : global::GACHA_KIND {
		/// <summary>
		/// NORMAL is an alias for FREE, inherited from the global GACHA_KIND.
		/// </summary>
		public const int NORMAL = FREE;
	}

	/// <summary>
	/// GachaResultTitleObj.setup reads these lists; for kind 3 it expects one of them to be
	/// non-empty.
	/// </summary>
	public static List<BoxDataPorter> m_getPorterList = null;
	public static List<BoxDataRider>  m_getRiderList = null;
	
	public static BoxDataPorter m_getPairPorter	= null;
	public static BoxDataRider m_getPairRider	= null;

	/// <summary>
	/// GachaResultTitleObj treats 1, 2, 3 and 4 as distinct kinds and every other value as the box
	/// gacha.
	/// </summary>
	public static int 	m_gachaKind = 0;
	
	public static int	m_getCount	= 0;
	
	// ガチャ演出用。ガチャから送られる
	public static int	m_performancePorterID	= 0;
	public static int	m_performanceRiderID	= 0;
	
	public static int	m_performancePorterPairID	= 0;	// タイプチェンジガチャ向け ペアID
	public static int	m_performanceRiderPairID	= 0;	
	

    // ***ペアガチャ***
    public static FriendData m_pairGachaFriendData				= null;

    public GachaSceneManager(){}

    public static void setPairGachaFriend(FriendData data)
    {
        m_pairGachaFriendData = data;
    }

    public static FriendData getFriendData()
    {
        return m_pairGachaFriendData;
    }

    /// <summary>
    /// Clears only the friend; the performance data needs resetPerformanceSendData.
    /// </summary>
    public static void exitReset()
    {
        m_pairGachaFriendData = null;
    }

	// ガチャ演出シーンにいく
	public static void changePerformanceScene()
	{
		// サイドメニュー削除
		MenuSideController.delete();
		// オブジェクトを眠らせて
		ScrollManager.sleepAll(true);
		// 現在のシーンのリスト情報をボタンとスクロールそれぞれで保存
		ButtonManager.keepList("PERFORMANCE");
		// The key must match the one used by restoreScene, or the saved lists cannot be found.
		ScrollManager.keepList("PERFORMANCE");
		// 初期化
		ButtonManager.reset();
		ScrollManager.reset();
		
		// シーンを切り替える
		SceneManager.changeSceneKeep(new PerformanceGachaScene());
	}
	
	// シーンを元に戻す
	public static void restoreScene()
	{
		// サイドメニュー削除
		MenuSideController.delete();
		
		// シーン戻して
		ButtonManager.restoreList("PERFORMANCE",false);
		// Unlike the guest home version, this always recreates the side menu.
		ScrollManager.restoreList("PERFORMANCE");
		// オブジェクトを起こす
		ScrollManager.sleepAll(false);
		
		// サイドメニュー
		MenuSideController.create();
	}
	
	// 演出用のガチャデータをリセット
	public static void resetPerformanceSendData()
	{
		// Does not touch m_pairGachaFriendData.
		m_getPorterList = null;
		m_getRiderList  = null;
		
		m_getPairPorter = null;
		m_getPairRider  = null;

		m_gachaKind = 0;
		
		m_getCount	= 0;
		
		// ガチャ演出用。ガチャから送られる
		m_performancePorterID	= 0;
		m_performanceRiderID	= 0;
		
		m_performancePorterPairID	= 0;
		m_performanceRiderPairID	= 0;
	}
}
