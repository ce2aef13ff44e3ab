using System.Collections.Generic;

using XML;
using UnityEngine;



public class SceneManager {
	
	public static bool m_touchEffectFlag = false;

	public static bool	m_sceneMainChangeFlag = false;
	public static bool	m_nextDayFlag		= false;
	public static bool	m_checkResourceFlag	= false;
	public static bool	m_checkResourceFinishFlag = false;

	public static CommonScene m_commonScene = null;

	public static GameSceneBase m_nowScene = null;
	public static GameSceneBase m_nextScene = null;

	public static GameSubSceneBase m_subScene;
	public static GameSubSceneBase m_subWaitScene;

	public static List<GameSceneBase> m_keepScene = new List<GameSceneBase>();



	public static void setTouchEffectFlag(bool flag)
	{
		m_touchEffectFlag = flag;
	}



	public static void resetSceneChangeFlag() {
		m_sceneMainChangeFlag = false;
	}

	public static bool checkSceneChangeMain() {
		return m_sceneMainChangeFlag;
	}

	public static void changeScene(GameSceneBase scene) {
		m_sceneMainChangeFlag = true;
		m_nextScene = scene;
		for(int ii=0; ii< m_keepScene.Count; ii++) {
			m_keepScene[ii].exit();
		}
		m_keepScene = new List<GameSceneBase>();
	}

	public static void changeSceneKeep(GameSceneBase scene) {
		m_sceneMainChangeFlag = true;
		m_keepScene.Add( m_nowScene );
		m_nowScene = scene;
		m_nowScene.init();
		m_nowScene.frameRate();
		m_nowScene.exec();
	}

	public static void returnScene() {
		m_sceneMainChangeFlag = true;
		m_nowScene.exit();
		m_nowScene = m_keepScene[m_keepScene.Count-1];
		m_nowScene.frameRate();
		m_nowScene.restoreProc();
		m_keepScene.RemoveAt(m_keepScene.Count-1);
	}

	public static string getSceneKey() {
		if( m_nowScene == null )	return null;
		return m_nowScene.getSceneKey();
	}



	public static void setFade(float r, float g, float b, float a) {
		GameMain.setFade(r, g, b, a);
	}

	public static void fade(int type, int frame=8) {
		GameMain.fade(type, frame);
	}

	public static bool checkFadeEnd() {
		return GameMain.checkFadeEnd();
	}

	public static bool checkFadeOut() {
		return GameMain.checkFadeOut();
	}



	public static void screenRotateFixEnable()
	{
		if( Screen.orientation == ScreenOrientation.LandscapeLeft )			Screen.orientation = ScreenOrientation.LandscapeLeft;
		else if( Screen.orientation == ScreenOrientation.LandscapeRight )	Screen.orientation = ScreenOrientation.LandscapeRight;
	}

	public static void screenRotateFixDisable()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
	}



	public static bool checkNextDay() {
		if (TutorialManager.checkExecMain()) {
			return false;
		}
		if (UserInfo.NEXT_DAY_TIME <= 0)	return false;
		if (UserInfo.getUnixUtcTimeNowCS() > UserInfo.NEXT_DAY_TIME) {
			m_nextDayFlag = true;
			return true;
		}
		return false;
	}

	public static void resetCheckNextDay() {
		m_nextDayFlag = false;
	}



	public static void startCheckResource()	{
		if (TutorialManager.checkExecMain()) {
			m_checkResourceFlag = false;
			m_checkResourceFinishFlag = true;
			return;
		}
		m_checkResourceFlag		= true;
		m_checkResourceFinishFlag = false;
	}

	public static bool checkFinishCheckResource() {
		return m_checkResourceFinishFlag;
	}



	public static void eventStartTutorial( string path ) {
		if( m_commonScene == null )	return;
		m_commonScene.eventStartTutorial( path );
	}

	public static void eventFinishTutorial() {
		if( m_commonScene == null )	return;
		m_commonScene.eventFinishTutorial();
	}

	public static bool checkEventEndTutorial() {
		if( m_commonScene == null )	return true;
		return m_commonScene.checkEventEndTutorial();
	}
}
