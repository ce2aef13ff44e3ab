/*
 * Holds static state for the power-up flow (material IDs, target ID and target porter or rider,
 * performance values) and switches to and from the performance scene. changePerformancePUScene
 * saves the button and scroll lists under "PERFORMANCE", resets them and changes scene while
 * keeping the current one. restoreScene brings back the same key, so the two calls must be used as
 * a pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpSceneManager {
	
	// アイテムの画面では材料IDを引き取る
	// ScrollManager.getStringAll()で使用したケースではID文字列のリストが帰るので、それを外から格納したものだけをリスト化する
	public static List<int> m_materialIDList;
	
	// 対象ターゲット
	public static int m_targetID = 0;
	
	public static int m_performanceType;
	public static int m_performanceSuccess;
	
	public static BoxDataPorter m_targetPorter;
	public static BoxDataRider m_targetRider;

	//----------------------------

	public static void changePerformancePUScene() {
		MenuSideController.delete();
		
		// 埋められるところをsleep状態にして動かないようにする
		ScrollManager.sleepAll(true);
		
		// The saved lists are removed from the live managers by the resets that follow, and the
		// new scene starts with empty ones.
		ButtonManager.keepList("PERFORMANCE");
		ScrollManager.keepList("PERFORMANCE");
		
		ButtonManager.reset();
		ScrollManager.reset();

		// シーン変更
		SceneManager.changeSceneKeep(new PerformancePowerUpScene());
	}
	

	public static void restoreScene() {
		MenuSideController.delete();
		
		// 保存している場所を復活
		ButtonManager.restoreList("PERFORMANCE", false);
		ScrollManager.restoreList("PERFORMANCE");

		// 埋められるところをsleep状態を解除して動くようにする
		ScrollManager.sleepAll(false);
		
		MenuSideController.create(null);
	}


	public static void reset() {
		// Clears only the two target references; the material list, target ID and performance
		// values are left as they are.
		m_targetPorter = null;
		m_targetRider = null;
	}

}
