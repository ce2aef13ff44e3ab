/*
 * Static helpers that move between the evolution menu and PerformanceEvolScene.
 * changePerformanceScene stores the button and scroll lists under "PERFORMANCE" and resets both
 * managers, and restoreScene brings those lists back and recreates the side menu, so the two calls
 * are used as a pair; reset clears the static porter and rider targets.
 */
using UnityEngine;

public class EvolutionSceneManager {


	public static int m_targetID = 0;


	public static BoxDataPorter	m_targetPorter;
	public static BoxDataRider	m_targetRider;


	// 演出シーンへ移行する
	public	static	void changePerformanceScene()
	{
		MenuSideController.delete();

		ScrollManager.sleepAll( true );
		ButtonManager.keepList("PERFORMANCE");
		ScrollManager.keepList("PERFORMANCE");
		ButtonManager.reset();
		ScrollManager.reset();

		SceneManager.changeSceneKeep( new PerformanceEvolScene() );
	}

	//進化シーンに戻す
	public	static	void restoreScene()
	{
		MenuSideController.delete();
		ButtonManager.restoreList("PERFORMANCE", false);
		ScrollManager.restoreList("PERFORMANCE");
		ScrollManager.sleepAll( false );
		MenuSideController.create(null);
	}


	public	static		void	reset()
	{
		m_targetPorter = null;
		m_targetRider  = null;
	}

}
