// The part of Unity that the example plays: GameMain on a GameObject, Unity's messages to every
// MonoBehaviour each frame (Start to the new ones, then Update to all), and that frame's touch.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UnityPlayer
{
	static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();

	// アプリの起動 (前に動いていた GameObject は消える)。scene は GameMain の最初のシーン (Unity のインスペクターで選ぶもの)
	public static void start(string scene = null)
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>()) Object.Destroy(t.gameObject);
		GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
		if (scene != null) main.m_startScene = scene;
	}

	// 1 フレーム: touch は指の位置 (ゲームの座標)、null なら指は離れている
	public static void frame((float x, float y)? touch)
	{
		(float x, float y) p = touch ?? (0f, 0f);
		Input.feedMouse(touch != null, p.x * Screen.width / GameMain.WINDOW_WIDTH + Screen.width / 2f, p.y * Screen.height / GameMain.DISPLAY_H + Screen.height / 2f);
		Graphics.frame.Clear();
		AudioSource.played.Clear();
		MonoBehaviour[] fresh;
		while ((fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(s_started.Add).ToArray()).Length > 0)
			foreach (MonoBehaviour b in fresh) b.SendMessage("Start");
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) b.SendMessage("Update");
		Input.endFrame();
	}

	// 今のシーンと、このフレームに描かれたもの、鳴らした音 ("play 名前")
	public static List<string> dump()
	{
		List<string> lines = Graphics.describeFrame();
		lines.Insert(0, SceneManager.m_nowScene?.GetType().Name + " " + SceneManager.getSceneKey());
		if (WebViewObject.openUrl != null) lines.Add("web page " + WebViewObject.openUrl);
		lines.AddRange(AudioSource.played);
		return lines;
	}
}
