/*
 * Moves into the guest home scene and back again. Both entry overloads store the target, one as
 * friend data and one as an open ID, and clear the other field. They remember whether a side menu
 * existed, park the current button and scroll lists under "GUEST_HOME_KEEP" and switch scenes.
 * restoreScene reverses this and recreates the side menu only if it was there before.
 */
using UnityEngine;

public class GuestHomeSceneManager : MonoBehaviour
{
	
	public static FriendData m_friendData	= null;
	
    public static string m_openID           = null;
	
	public static bool m_sideMenuFlag		= false;
	
	public static int m_returnFriend		= 0;
	
	// ゲストホーム画面に遷移していく
	public static void changeGuestHomeScene(FriendData data)
	{
		m_openID = null;
		m_friendData = data;
		
		// Needs to be read before the side menu is deleted on the next line, or it would always be
		// false.
		m_sideMenuFlag = MenuSideController.checkExist();
		
		// サイドメニュー削除
		MenuSideController.delete();
		
		// オブジェクトを眠らせて
		ScrollManager.sleepAll(true);
		// 現在のシーンのリスト情報をボタンとスクロールそれぞれで保存
		ButtonManager.keepList("GUEST_HOME_KEEP");
		// The key must match the one in restoreScene.
		ScrollManager.keepList("GUEST_HOME_KEEP");
		// 初期化
		ButtonManager.reset();
		ScrollManager.reset();
		
		// シーンを切り替える
		SceneManager.changeSceneKeep(new GuestHomeScene());
	}

    /// <summary>
    /// Identical to the FriendData overload, except that it records an open ID and clears the
    /// friend data.
    /// </summary>
    public static void changeGuestHomeScene(string openID)
    {
        m_openID = openID;
        m_friendData = null;

        m_sideMenuFlag = MenuSideController.checkExist();

        // サイドメニュー削除
        MenuSideController.delete();

        // オブジェクトを眠らせて
        ScrollManager.sleepAll(true);
        // 現在のシーンのリスト情報をボタンとスクロールそれぞれで保存
        ButtonManager.keepList("GUEST_HOME_KEEP");
        ScrollManager.keepList("GUEST_HOME_KEEP");
        // 初期化
        ButtonManager.reset();
        ScrollManager.reset();

        // シーンを切り替える
        SceneManager.changeSceneKeep(new GuestHomeScene());
    }
	
	// 元のシーンに戻す
	public static void restoreScene()
	{
		// サイドメニュー削除
		MenuSideController.delete();
		
		// シーン戻して
		ButtonManager.restoreList("GUEST_HOME_KEEP",false);
		ScrollManager.restoreList("GUEST_HOME_KEEP");
		// オブジェクトを起こす
		ScrollManager.sleepAll(false);
		
		// ホームフッタはここに
		if(m_sideMenuFlag == true)
		{
			// サイドメニュー
			MenuSideController.create();
		}
	
	}
	
}
