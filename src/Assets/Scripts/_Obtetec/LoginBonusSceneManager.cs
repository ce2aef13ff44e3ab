/*
 * Switches to the login bonus scene and back. It keeps the buttons, scrolls and side menu under
 * "LOGIN_KEEP", the same way ListSceneManager does. Unlike ListSceneManager, it also puts all
 * scrolls to sleep before storing them.
 */
using UnityEngine;

public class LoginBonusSceneManager : MonoBehaviour
{
    public static bool m_sideMenuFlag = false;

    public static void changeScene()
    {
        m_sideMenuFlag = MenuSideController.checkExist();
        MenuSideController.delete();

        ScrollManager.sleepAll(true);
        ButtonManager.keepList("LOGIN_KEEP");
        ScrollManager.keepList("LOGIN_KEEP");
        ButtonManager.reset();
        ScrollManager.reset();

        SceneManager.changeSceneKeep(new LoginBonusScene());
    }

    public static void restoreScene()
    {
        MenuSideController.delete();

        ButtonManager.restoreList("LOGIN_KEEP", false);
        ScrollManager.restoreList("LOGIN_KEEP");
        // Scrolls are woken only after they are restored, which reverses changeScene.
        ScrollManager.sleepAll(false);

        if (m_sideMenuFlag == true)
        {
            MenuSideController.create(null);
        }
    }
}
