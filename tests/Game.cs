// テストからゲームを遊ぶ: サーバーの代役を一度だけ立て、空のデータフォルダで GameMain を起動し、
// フレームを進め、タップし、描かれたものを読む。ゲームは static な状態を持つのでテストは順に走らせる。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly GameServer server = GameServer.start();
	static readonly string s_dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	static Game()
	{
		StWWW.SERVER_ADDRESS = server.url;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", s_dataDir);
	}

	// アプリの起動 (fresh なら新しい端末: 保存データなし、scene は最初のシーン)
	public static void boot(bool fresh = true, string scene = null)
	{
		if (fresh && Directory.Exists(s_dataDir)) Directory.Delete(s_dataDir, true);
		PlayerPrefs.reload();
		UnityPlayer.start(scene);
		run(1);
	}

	public static void run(int frames) { for (int i = 0; i < frames; i++) UnityPlayer.frame(null); }

	public static void tap(float x, float y)
	{
		UnityPlayer.frame((x, y));
		run(1);
	}

	// 条件が満たされるまでフレームを進める
	public static void until(Func<bool> cond, int max = 1200)
	{
		bool done = cond();
		for (int i = 0; i < max && !done; i++) { run(1); done = cond(); }
		Assert.True(done, "not reached in " + max + " frames:\n" + string.Join("\n", dump()));
	}

	public static List<string> dump() { return UnityPlayer.dump(); }
	public static bool shows(string text) { return dump().Any(l => l.Contains(text)); }
	public static bool inScene<T>() { return SceneManager.m_nowScene is T && SceneManager.checkFadeEnd(); }

	// ボタンを押す (押せる状態 (フェードが終わって暗くない) で 10 フレーム見えてから、ButtonManager に登録されたキーの位置をタップ、
	// レース中はカメラの位置を引いた画面の位置)
	public static void press(string key)
	{
		int seen = 0;
		until(() => (seen = ButtonManager.m_buttonList.Find(b => b.getKey() == key)?.isActive() == true && SceneManager.checkFadeEnd() && !SceneManager.checkFadeOut() ? seen + 1 : 0) >= 10);
		Matrix4x4 m = ButtonManager.m_buttonList.Find(b => b.getKey() == key).getMatrix();
		Vector3 cam = CameraManager.m_traseCamera != null ? CameraManager.m_traseCamera.transform.position : Vector3.zero;
		tap(m.m03 - cam.x, m.m13 - cam.y);
	}

	// 新しい端末で利用規約に同意し、名前を登録してホームまで (チュートリアルは最後まで進める)
	public static void newPlayer(string name)
	{
		boot();
		until(() => SceneManager.m_nowScene is TitleScene && shows("Version"));
		tap(0, 0);
		press("新規");
		until(() => WebViewObject.feedMessage("BUTTON:TOS"));
		until(() => shows("ユーザー名を入力") && SceneManager.checkFadeEnd());
		tap(128, 40);
		until(() => TouchScreenKeyboard.feedText(name));
		press("決定");
		press("チュートリアル");
		until(() => inScene<MenuHomeScene>(), 3000);
		until(() => { tap(0, 0); return !TutorialManager.checkExecMain(); });
	}
}
