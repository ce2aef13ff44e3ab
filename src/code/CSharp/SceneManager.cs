/*
 * Static hub shared by every scene. It holds the current, next and stacked scenes and the flags
 * the main loop polls, and it wraps GameMain fades, Unity screen orientation, the next-day timer,
 * resource checks and tutorial events. changeScene only records a replacement and clears the
 * stack. changeSceneKeep and returnScene push and pop scenes, so a caller can visit another scene
 * and come back. Every switch raises m_sceneMainChangeFlag, which stays set until
 * resetSceneChangeFlag.
 */
using System.Collections.Generic;

using UnityEngine;



public class SceneManager {
	// フェードの種類 (FadeObj: 1 黒から, 2 黒へ, 3 白から, 4 白へ) とフレーム数。TYPE と FLOW は黒の幕が OUT で開く、IN で閉じる
	public class TYPE { public const int O = 1, C = 2, OUT = 1, IN = 2; }
	public class FADE { public const int IN = 1, OUT = 2, NORMAL_IN = 1, NORMAL_OUT = 2, COLOR_IN = 3, COLOR_OUT = 4; }
	public class FADE_TYPE { public const int IN = 1, OUT = 2, WHITE_IN = 3, WHITE_OUT = 4; }
	public class FADE_TASK { public const int FADE_NORMAL_IN = 1, FADE_NORMAL_OUT = 2; }
	public class FADE_STATE { public const int FADE_IN = 1, FADE_OUT = 2; }
	public class FLOW { public const int FADE_OUT = 1, FADE_IN = 2; }
	public class FADE_MODE { public const int BLACK8 = 8; }
	public class FADE_TIME { public const int NORMAL = 8; }
	public const int TIME_FAST = 4;
	public const int FADE_START_WHITE = 8;

	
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

	/// <summary>
	/// Stack of suspended scenes; the last element is the one returnScene resumes.
	/// </summary>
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

	/// <summary>
	/// Only records m_nextScene and leaves m_nowScene as is. Every kept scene gets exit(), from
	/// index 0 upward, and then the stack is replaced by an empty list.
	/// </summary>
	public static void changeScene(GameSceneBase scene) {
		m_sceneMainChangeFlag = true;
		m_nextScene = scene;
		for(int ii=0; ii< m_keepScene.Count; ii++) {
			m_keepScene[ii].exit();
		}
		m_keepScene = new List<GameSceneBase>();
	}

	/// <summary>
	/// The old scene is pushed without exit so it can be resumed. The new one runs init, frameRate
	/// and a first exec at once, inside the caller's frame.
	/// </summary>
	public static void changeSceneKeep(GameSceneBase scene) {
		m_sceneMainChangeFlag = true;
		m_keepScene.Add( m_nowScene );
		m_nowScene = scene;
		m_nowScene.init();
		m_nowScene.frameRate();
		m_nowScene.exec();
	}

	/// <summary>
	/// Precondition: the stack is non-empty, otherwise Count-1 is -1 and List throws. The resumed
	/// scene gets restoreProc, not init.
	/// </summary>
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



	/// <summary>
	/// Writing the orientation the device already has pins it there; a portrait or other
	/// orientation is left unchanged.
	/// </summary>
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



	/// <summary>
	/// Only a set deadline (above zero) that now has strictly passed counts, so equal times return
	/// false. m_nextDayFlag stays true until resetCheckNextDay.
	/// </summary>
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



	/// <summary>
	/// In the tutorial the check is reported as finished at once, so callers waiting on
	/// checkFinishCheckResource are not held.
	/// </summary>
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

	/// <summary>
	/// Without a CommonScene this returns true, so a caller waiting for the tutorial event does not
	/// block.
	/// </summary>
	public static bool checkEventEndTutorial() {
		if( m_commonScene == null )	return true;
		return m_commonScene.checkEventEndTutorial();
	}
}
