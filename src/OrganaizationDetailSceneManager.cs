/*
 * Holds the static parameters for the organization detail scene and saves and restores the
 * surrounding screen state around it. changeDetailScene records whether the side menu exists and
 * removes it. It keeps the button and scroll lists under one key, resets them, and switches
 * scenes. restoreScene later rebuilds those lists and the side menu, once per switch.
 */
using UnityEngine;

// 編成詳細シーンマネージャ
public class OrganaizationDetailSceneManager
{
	public static TYPE m_detailType = TYPE.MY_PR;
	public static BoxDataPorter m_porterBox = null;
	public static BoxDataRider m_riderBox = null;
	public static GhostUserData m_ghostUserData = null;
	public static FriendData m_guestData = null;
	public static int m_teamID;
	public static int m_runID;
	// サイドメニューフラグ
	public static bool m_sideMenuFlag = false;

	// シーンを切り替える
	public static void changeDetailScene()
	{
		// サイドメニューのフラグを保持
		m_sideMenuFlag = MenuSideController.checkExist();
		MenuSideController.delete();

		// リストをキープ
		ButtonManager.keepList("ORGDETA_KEEP");
		ScrollManager.keepList("ORGDETA_KEEP");

		// リストをリセット
		ButtonManager.reset();
		ScrollManager.reset();

		SceneManager.changeSceneKeep(new OrganaizationDetailScene());
		// Cleared after the switch so that the next restoreScene call, and only that one, rebuilds
		// the kept lists and side menu.
		m_restoreCompleteFlag = false;
	}

	// リストレストアフラグ
	public static bool m_restoreCompleteFlag = false;
	// シーンのレストアを行う（切り替えシーンから呼び出される）
	public static void restoreScene()
	{
		// 複数呼ばれて二回目以降は動作しないように為
		if(m_restoreCompleteFlag){return;}
		m_restoreCompleteFlag = true;

		// サイドメニューを削除
		MenuSideController.delete();

		// リストをレストア
		ButtonManager.restoreList("ORGDETA_KEEP", false);
		ScrollManager.restoreList("ORGDETA_KEEP");

		// サイドメニューを生成
		if(m_sideMenuFlag){ MenuSideController.create(null); }
	}

	// ==============================================
	// 列挙
	// ==============================================
	public enum TYPE
	{
		MY_PR= 0,
		/// <summary>
		/// GROUP shares value 0 with MY_PR, so MY_PR_ORG continues from 0 and is 1, and MAX ends up
		/// as 5.
		/// </summary>
		GROUP = MY_PR,
		MY_PR_ORG,
		MY_PR_PRE,
		GUEST_PR,
		GHOST_PR,
		MAX,
	}

}
