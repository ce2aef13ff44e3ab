/*
 * Switches to the resource download scene after saving the current button and scroll lists under
 * one key and noting whether the side menu existed; restoreScene gives those lists back and
 * recreates the side menu only if it was there.
 */
using UnityEngine;

public class ResourceDownloadSceneManager 
{
	public static JSONObject m_checkResourceJson = null;

	public static void changeScene(JSONObject json)
	{
		m_checkResourceJson = json;
		m_sideMenuFlag = MenuSideController.checkExist();
		MenuSideController.delete();
		ButtonManager.keepList("RES_DL_KEEP");
		ScrollManager.keepList("RES_DL_KEEP");
		ButtonManager.reset();
		ScrollManager.reset();
		SceneManager.changeSceneKeep(new ResourceDownLoadScene());
	}
	public static bool m_sideMenuFlag = false;
	public static void restoreScene()
	{
		MenuSideController.delete();
		ButtonManager.restoreList("RES_DL_KEEP",false);
		ScrollManager.restoreList("RES_DL_KEEP");

		if (m_sideMenuFlag)
		{
			MenuSideController.create(null);
		}
	}
}
