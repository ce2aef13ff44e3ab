/*
 * xUnit tests drive the game through the Game harness: it boots, runs frames, taps and presses
 * buttons, and polls with until. Assertions check drawn lines from Game.dump, the current scene
 * and UserInfo fields. GameServer.failNext makes the next call to a named server endpoint fail
 * with a given status, so tests can check the error window and the return to the title.
 */
using System.Linq;
using Xunit;

// 起動 (GameMain)、タイトル、新しいプレイヤーの登録からホームまで、保存された ID での再ログイン、サーバーのエラー
public class StartTests
{
	[Fact]
	public void gameMainStartsTheTitleAndDrawsItsCautionThenItsVersion()
	{
		Game.boot();
		Game.run(5);
		Assert.IsType<TitleScene>(SceneManager.m_nowScene);
		// The long caution text is matched by its prefix and its position and size.
		Assert.Contains(Game.dump(), l => l.StartsWith("text \"◆注意◆\\nこのアプリは") && l.EndsWith("at (0, 14) size 600x206"));
		Game.until(() => Game.shows("Version"));
		// 右下 (右端 540、下から 64) に右寄せ
		Assert.Contains("text \"Version  1.0.0\" at (470, -266) size 140x20", Game.dump());
		Assert.Contains("tex Graphics/Image/white01 at (0, 0) size 1136x720", Game.dump());
	}

	[Fact]
	public void theNewButtonOfTheTitleOpensTheTerms()
	{
		Game.boot();
		Game.until(() => Game.shows("Version"));
		Game.tap(0, 0);
		// The count is taken before the press so the wait below ends only on a page loaded after
		// the press.
		int urls = WebViewObject.loadedUrls.Count;
		Game.press("新規");
		Game.until(() => WebViewObject.loadedUrls.Count > urls);
		Assert.EndsWith("/tos.html", WebViewObject.loadedUrls.Last());
	}

	[Fact]
	public void newPlayerReachesHomeWithTheServersData()
	{
		Game.newPlayer("テスト花子");
		Assert.Contains("text \"テスト花子\" at (-293, 246) size 110x22", Game.dump());
		Assert.Equal("テスト花子", UserInfo.NAME);
		// サーバーの新規ユーザー: ランク 1、お金 10000、無償スフィア 5、スタミナはランク 1 の上限 20 で満タン
		Assert.Equal((1, 10000, 5, 20, 20), (UserInfo.RANK, UserInfo.MONEY, UserInfo.SPHERE_FREE, UserInfo.getStamina(), UserInfo.STAMINA_MAX));
	}

	// 二回目の起動: 保存された ID でタイトルからそのままログインし、ログインボーナスを経てホームへ
	[Fact]
	public void theSecondStartLogsTheSavedPlayerIn()
	{
		Game.newPlayer("二回目");
		string id = UserInfo.OPEN_ID;
		// マスターの版を断られたら知らせて、OK でタイトルの最初から
		GameServer.failNext("getMasterVer", 400);
		Game.boot(false);
		// The tap repeats on each poll, so the title keeps advancing until the error appears.
		Game.until(() => { Game.tap(0, 0); return Game.shows("エラーが発生しました。(400)"); });
		Game.press(CommonWindowObj.B_OK);
		// After the restart the title shows the saved ID, so that ID survived the error.
		Game.until(() => Game.shows("ID  " + id));
		Game.until(() => { Game.tap(0, 0); return Game.inScene<MenuHomeScene>() && Game.shows("二回目"); });
		Assert.Equal(id, UserInfo.OPEN_ID);
		Assert.Equal(3, UserInfo.NUM_RECEIVE_BOX);	// 歓迎のポーターとログインボーナスの 2 品
	}

	// サーバーのエラー (sts 500 以上): 共通のエラーウィンドウ、OK でタイトルの最初から
	[Fact]
	public void aServerErrorShowsTheErrorWindowAndGoesBackToTheTitle()
	{
		GameServer.failNext("judgeVersion", 500);
		Game.boot();
		// The title instance is kept so the final wait tells a new title scene from this one,
		// which already shows the caution.
		TitleScene title = (TitleScene)SceneManager.m_nowScene;
		Game.until(() => Game.shows("エラーが発生しました。(500)\\nタイトル画面に戻ります。"));
		Game.press(CommonWindowObj.B_OK);
		Game.until(() => SceneManager.m_nowScene != title && Game.shows("◆注意◆"));

		// 500 未満の断りはタイトルが知らせ、その OK でも最初から
		GameServer.failNext("judgeVersion", 400);
		Game.boot();
		title = (TitleScene)SceneManager.m_nowScene;
		Game.until(() => Game.shows("エラーが発生しました。(400)"));
		Game.press(CommonWindowObj.B_OK);
		Game.until(() => SceneManager.m_nowScene != title && Game.shows("◆注意◆"));
	}
}
