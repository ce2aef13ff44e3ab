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
	/// <summary>
	/// The data folder carries the process ID, so test runs in separate processes keep separate
	/// saved data.
	/// </summary>
	static readonly string s_dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	/// <summary>
	/// A static constructor runs before any member of Game is first used, so the server address and
	/// data folder are set before boot starts the game.
	/// </summary>
	static Game()
	{
		StWWW.SERVER_ADDRESS = server.url;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", s_dataDir);
	}

	// アプリの起動 (fresh なら新しい端末: 保存データなし、scene は最初のシーン)
	public static void boot(bool fresh = true, string scene = null)
	{
		// Only a fresh boot deletes the folder; PlayerPrefs.reload then rereads whatever is left,
		// so boot(false) starts with the previous run's save.
		if (fresh && Directory.Exists(s_dataDir)) Directory.Delete(s_dataDir, true);
		PlayerPrefs.reload();
		// Sounds heard in an earlier boot are dropped, so heard holds only this run's sounds.
		heard.Clear();
		UnityPlayer.start(scene);
		run(1);
	}

	public static readonly List<string> heard = new List<string>();	// 鳴った音 ("play 名前")

	/// <summary>
	/// Every frame, touched or not, goes through here, so heard collects each sound the game
	/// reports for that frame.
	/// </summary>
	static void frame((float x, float y)? touch)
	{
		UnityPlayer.frame(touch);
		heard.AddRange(AudioSource.played);
	}

	public static void run(int frames) { for (int i = 0; i < frames; i++) frame(null); }

	/// <summary>
	/// The touch lasts one frame and the following untouched frame releases it, so the game sees a
	/// press and a release.
	/// </summary>
	public static void tap(float x, float y)
	{
		frame((x, y));
		run(1);
	}

	// (x0, y0) から (x1, y1) へ n フレームでなぞる (指は離さない)
	public static void drag(float x0, float y0, float x1, float y1, int n = 10)
	{
		// Runs n + 1 frames from the start point to the end point inclusive, without releasing;
		// e.g. n = 10 and x from 0 to 100 touches x = 50 at i = 5.
		for (int i = 0; i <= n; i++) frame((x0 + (x1 - x0) * i / n, y0 + (y1 - y0) * i / n));
	}

	// 条件が満たされるまでフレームを進める
	public static void until(Func<bool> cond, int max = 1200)
	{
		// The condition is checked before any frame runs, so a condition that already holds costs
		// no frames; on failure the message lists every line drawn.
		bool done = cond();
		for (int i = 0; i < max && !done; i++) { run(1); done = cond(); }
		Assert.True(done, "not reached in " + max + " frames:\n" + string.Join("\n", dump()));
	}

	public static List<string> dump() { return UnityPlayer.dump(); }
	// ボタン key が押せる (フェードが終わって暗くない)
	public static bool ready(string key) { return ButtonManager.m_buttonList.Find(b => b.getKey() == key)?.isActive() == true && SceneManager.checkFadeEnd() && !SceneManager.checkFadeOut(); }
	/// <summary>
	/// Substring match against any drawn line, so quoted or longer lines also count.
	/// </summary>
	public static bool shows(string text) { return dump().Any(l => l.Contains(text)); }
	public static bool inScene<T>() { return SceneManager.m_nowScene is T && SceneManager.checkFadeEnd(); }

	// ボタンを押す (押せる状態 (フェードが終わって暗くない) で同じ位置に 10 フレーム見えてから、ButtonManager に登録されたキーの位置をタップ。
	// レース中はカメラの位置を引いた画面の位置。beforeFadeIn: シーンのフェードインの前に開いた窓なので暗さは見ない)
	public static void press(string key, bool beforeFadeIn = false)
	{
		// A button counts only when, for 10 checks in a row, it is active, at the same position as
		// on the previous check, and (unless beforeFadeIn) the fade has ended and the screen isn't
		// dark; any miss resets the count to 0.
		int seen = 0;
		Vector2 at = Vector2.zero, last;
		until(() => {
			ButtonBaseObj b = ButtonManager.m_buttonList.Find(x => x.getKey() == key);
			last = at;
			// The button's screen position is the translation part (m03, m13) of its matrix; a
			// missing button reads as (0, 0).
			at = b != null ? new Vector2(b.getMatrix().m03, b.getMatrix().m13) : Vector2.zero;
			seen = b != null && b.isActive() && at.x == last.x && at.y == last.y && (beforeFadeIn || SceneManager.checkFadeEnd() && !SceneManager.checkFadeOut()) ? seen + 1 : 0;
			return seen >= 10;
		});
		// In a race the trace camera's position is subtracted, turning the button's position into
		// a screen position.
		Vector3 cam = CameraManager.m_traseCamera != null ? CameraManager.m_traseCamera.transform.position : Vector3.zero;
		tap(at.x - cam.x, at.y - cam.y);
	}

	// 新しい端末で利用規約に同意し、名前を登録してホームまで (チュートリアルとログインボーナスは最後まで進める。
	// loginBonus はログインボーナスが出たところで呼ぶ)
	public static void newPlayer(string name, Action loginBonus = null)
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
		// Taps are repeated until the tutorial's main part is no longer running.
		until(() => { tap(0, 0); return !TutorialManager.checkExecMain(); });
		// チュートリアルの後のホームで今日最初のログイン: ログインボーナスを閉じる
		enter<LoginBonusScene>();
		loginBonus?.Invoke();
		until(() => { tap(0, 0); return inScene<MenuHomeScene>() && shows(name); });
		run(2);
	}

	// シーン T に入り、そのフェードインが終わって操作を受付けるまで (フェードの後の通信の分も待つ)
	public static void enter<T>()
	{
		// Waits first for T while its fade is still running and then for the fade's end, so an
		// earlier finished T isn't taken for the new one.
		until(() => SceneManager.m_nowScene is T && !SceneManager.checkFadeEnd());
		until(() => inScene<T>());
		// The extra 10 frames cover the request the scene sends after its fade.
		run(10);
	}

	// サーバーの代役の API を今のプレイヤーとして呼ぶ (項目名, 値, ...)
	public static JSONObject api(string name, params string[] fields)
	{
		WWWForm form = new WWWForm();
		form.AddField("tuid", UserInfo.TUID);
		// The fields alternate between name and value, each added after the current player's tuid.
		for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
		return new JSONObject(new WWW(server.url + name + ".php", form).text);
	}
}
