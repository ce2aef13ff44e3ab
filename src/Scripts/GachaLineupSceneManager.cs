/*
 * Switches to the gacha lineup scene and back through static state. changeGachaLineupScene stores
 * the group data, records whether the side menu existed, removes it, and keeps the button and
 * scroll lists under the GACHA_LINEUP_KEEP key before resetting them. restoreScene brings back
 * those lists under the same key and recreates the side menu only if it existed, so the two calls
 * must pair in that order.
 */
using UnityEngine;

//
// ガチャ用
//
public class GachaLineupSceneManager
{
	public static GachaGroupData m_gachaGroupData;
	
	public static void changeGachaLineupScene(GachaGroupData data)
	{
		m_gachaGroupData = data;
		
		m_sideMenuFlag = MenuSideController.checkExist();
		MenuSideController.delete();
		
		ButtonManager.keepList("GACHA_LINEUP_KEEP");
		ScrollManager.keepList("GACHA_LINEUP_KEEP");

		ButtonManager.reset();
		ScrollManager.reset();
		
		SceneManager.changeSceneKeep(new GachaLineupScene());
	}
	
	public static bool m_sideMenuFlag = false;
	
	public static void restoreScene()
	{
		MenuSideController.delete();
		
		ButtonManager.restoreList("GACHA_LINEUP_KEEP", false);
		ScrollManager.restoreList("GACHA_LINEUP_KEEP");
		
		if(m_sideMenuFlag){
			MenuSideController.create(null);
		}
	}
}
