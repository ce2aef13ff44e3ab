/*
 * Serves as the Unity entry point. Start sizes the virtual display, initialises the framework
 * managers in a fixed order, creates the sound objects and the common scene, and queues the scene
 * named in m_startScene. Each Update reads touch, swaps in a queued scene (exit, init, frameRate),
 * runs and draws the current scene and then the common scene, and flushes the three draw lists
 * with camera offsets. Static helpers let other code change scenes, drive the fade and keep one
 * web view at a time.
 */
using UnityEngine;

//==========================================================
//	Unity が呼ぶクラス: フレームワークの初期化、シーンの実行と描画、
//	コモンシーン、フェード、タッチ、Webview
//==========================================================
public class GameMain : MonoBehaviour
{
	public enum KIND_CHARA { PORTER = 1, RIDER }	// ID / 10000000

	public const int WINDOW_WIDTH = 1136;					// 仮想解像度
	public const int WINDOW_HEIGHT = 640;
	/// <summary>
	/// Touch scaling and the web view margins read the value that Start computes here.
	/// </summary>
	public static float DISPLAY_H = 640f;					// 表示の高さ (画面比率で 640～720)

	static WebViewObject m_webViewObj = null;

	public string m_startScene = "TitleScene";				// 最初のシーン (インスペクターで選ぶ: テスト用のシーンも)

	//----------------------------------------------------------
	//	起動
	//----------------------------------------------------------
	void Start()
	{
		Application.targetFrameRate = 30;
		UserInfo.APP_VERSION = Application.version;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Width stays at 1136 and the height follows the screen's aspect, then is clamped to
		// CommonInfo's range; a 1920x1080 screen gives 1136*1080/1920 = 639 before clamping.
		DISPLAY_H = Mathf.Clamp(WINDOW_WIDTH * Screen.height / (float)Screen.width, CommonInfo.DISPLAY_HEIGHT, CommonInfo.DISPLAY_HEIGHT_MAX);
		DisplayPos.init();
		// RIGHT and LEFT come to ±568, and TOP and BOTTOM follow DISPLAY_H, for example ±320 at
		// 640; they are set after DisplayPos.init.
		DisplayPos.TOP = DISPLAY_H / 2f;
		DisplayPos.BOTTOM = -DISPLAY_H / 2f;
		DisplayPos.LEFT = -WINDOW_WIDTH / 2f;
		DisplayPos.RIGHT = WINDOW_WIDTH / 2f;

		LocalSaveData.init();
		StRenderer.init();
		SS5AnimePlayer.COMMON_DEF_INIT();
		ResourceBinder.init();
		FontManager.init();
		StTouch.init();
		ButtonManager.init();
		ScrollManager.init();
		StWWWManager.init();

		// サウンド (BGM と SE の GameObject、Unity がそれぞれの Start・Update を呼ぶ)
		SoundResourceManager.load();
		GameObject soundBgm = new GameObject("SoundBgm");
		soundBgm.AddComponent<AudioSource>();
		soundBgm.AddComponent<SoundBgm>();
		GameObject soundSe = new GameObject("SoundSe");
		soundSe.AddComponent<AudioSource>();
		soundSe.AddComponent<SoundSe>();

		SceneManager.m_commonScene = new CommonScene();
		SceneManager.m_commonScene.init();
		// The scene class is looked up by name and built with its parameterless constructor; a
		// name that resolves to no type leaves GetType returning null, and CreateInstance throws.
		SceneManager.changeScene((GameSceneBase)System.Activator.CreateInstance(System.Type.GetType(m_startScene)));
	}

	//----------------------------------------------------------
	//	1 フレーム: 入力、シーン切り替え、実行、描画
	//----------------------------------------------------------
	void Update()
	{
		FontRebuildChecker.updata();
		touchUpdata();

		// A queued scene takes over at the top of Update: the old scene exits before the new one
		// is initialised, and the new one runs in this same frame.
		if (SceneManager.m_nextScene != null)
		{
			if (SceneManager.m_nowScene != null) { SceneManager.m_nowScene.exit(); }
			SceneManager.m_nowScene = SceneManager.m_nextScene;
			SceneManager.m_nextScene = null;
			SceneManager.m_nowScene.init();
			SceneManager.m_nowScene.frameRate();
		}
		SceneManager.resetSceneChangeFlag();

		SceneManager.m_nowScene.exec();
		// The common scene runs after the current scene every frame, both for exec and for draw.
		SceneManager.m_commonScene.exec();
		if (Debug.isDebugBuild) { SceneManager.m_commonScene.phaseDebug(); }	// 左端から右へなぞるとデバッグメニュー

		SceneManager.m_nowScene.draw();
		SceneManager.m_commonScene.draw();

		// 描画リストを Unity へ (トレースカメラの位置を引く)
		Vector3 cam = (CameraManager.m_traseCamera != null) ? CameraManager.m_traseCamera.transform.position : Vector3.zero;
		// The world list maps (x, y) to (x - cam.x, -(y - cam.y)), the ortho list maps it to (x -
		// cam.x, y - cam.y), and the display list uses no transform.
		StRenderer.m_drawManager.flush(Matrix4x4.TRS(new Vector3(-cam.x, cam.y, 0f), Quaternion.identity, new Vector3(1f, -1f, 1f)));
		StRenderer.m_drawManagerOrtho.flush(Matrix4x4.TRS(new Vector3(-cam.x, -cam.y, 0f), Quaternion.identity, Vector3.one));
		StRenderer.m_drawManagerDisplay.flush(Matrix4x4.identity);
	}

	void OnApplicationPause(bool pause)
	{
		if (SceneManager.m_nowScene == null) { return; }
		if (pause) { SceneManager.m_nowScene.applicationPause(); }
		else { SceneManager.m_nowScene.applicationResume(); }
	}

	//----------------------------------------------------------
	//	タッチ (画面のピクセルを仮想解像度の座標へ)
	//----------------------------------------------------------
	static void touchUpdata()
	{
		// The factors turn screen pixels into virtual units; on a screen 2272 pixels wide each
		// pixel is 0.5 units across.
		StTouch.updata(0f, 0f, WINDOW_WIDTH / (float)Screen.width, DISPLAY_H / Screen.height, Screen.height);
	}

	// 1 フレームに 2 回実行するときの 2 回目
	public static void touchUpdataSecond()
	{
		StTouch.updataSecond(0f, 0f, WINDOW_WIDTH / (float)Screen.width, DISPLAY_H / Screen.height, Screen.height);
	}

	//----------------------------------------------------------
	//	シーン・描画
	//----------------------------------------------------------
	public static void changeScene(GameSceneBase scene)
	{
		SceneManager.changeScene(scene);
	}

	// 正射影開始 (表示物の座標は画面の中心が原点)
	public static void ortho()
	{
		StRenderer.m_drawManagerOrtho.init();
	}

	public static void setFade(float r, float g, float b, float a) { SceneManager.m_commonScene.setFade(r, g, b, a); }
	public static void fade(int type, int frame) { SceneManager.m_commonScene.startFade(type, frame); }
	public static bool checkFadeEnd() { return SceneManager.m_commonScene.checkFadeEnd(); }
	public static bool checkFadeOut() { return SceneManager.m_commonScene.checkFadeOut(); }

	public static GameObject createGameObject(string path)
	{
		return new GameObject(path);
	}

	public static void destroyGameObject(GameObject obj)
	{
		Destroy(obj);
	}

	public static void sendLINE(string msg)
	{
		// Escaping the message keeps spaces and symbols intact inside the URL.
		Application.OpenURL("line://msg/text/" + System.Uri.EscapeDataString(msg));
	}

	//----------------------------------------------------------
	//	Webview (ページからのメッセージは WebviewMsgReciver へ)
	//----------------------------------------------------------
	public static void webviewOrderLoadUrl(string url, int x, int y, int w, int h)
	{
		// Any open web view is closed first, so only one exists at a time.
		webviewOrderDestroy();
		m_webViewObj = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		m_webViewObj.Init(WebviewMsgReciver.receive);
		// The margins, in virtual units, centre a w x h view and then move it x to the right and y
		// up; w=800, h=400 at (0,0) with DISPLAY_H 640 gives left 168, top 120, right 168, bottom
		// 120.
		int left = (int)((WINDOW_WIDTH - w) / 2f + x);
		int top = (int)((DISPLAY_H - h) / 2f - y);
		m_webViewObj.SetMargins(left, top, WINDOW_WIDTH - w - left, (int)DISPLAY_H - h - top);
		m_webViewObj.SetVisibility(true);
		m_webViewObj.LoadURL(url);
	}

	public static void webviewOrderDestroy()
	{
		if (m_webViewObj == null) { return; }
		m_webViewObj.close();
		Destroy(m_webViewObj.gameObject);
		m_webViewObj = null;
	}
}
