/*
 * Switches to the gacha history scene and returns from it. On entry, the current buttons and
 * scrolls are saved under a shared key and the side menu is removed. restoreScene brings back
 * those lists and recreates the side menu only if the static flag recorded that it existed.
 * restoreScene depends on changeGachaHistoryScene having run first.
 */
using UnityEngine;

public class GachaHistorySceneManager
{
    static public bool m_sideMenuFlag = false;

    static public void changeGachaHistoryScene()
    {
        // Whether a side menu exists is recorded before it is deleted, so restoreScene knows
        // whether to rebuild it.
        m_sideMenuFlag = MenuSideController.checkExist();
        MenuSideController.delete();

        // The lists are kept before reset so that the reset only clears the live registrations.
        // The saved copies come back in restoreScene under the same key.
        ButtonManager.keepList("GACHA_HISTORY_KEEP");
        ScrollManager.keepList("GACHA_HISTORY_KEEP");
        ButtonManager.reset();
        ScrollManager.reset();

        SceneManager.changeSceneKeep(new GachaHistoryScene());
    }

    static public void restoreScene()
    {
        MenuSideController.delete();

        ButtonManager.restoreList("GACHA_HISTORY_KEEP", false);
        ScrollManager.restoreList("GACHA_HISTORY_KEEP");

        if (m_sideMenuFlag)
        {
            MenuSideController.create(null);
        }
    }
}
