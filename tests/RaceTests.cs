/*
 * Drives races. toPreparation reaches stage preparation, start taps until the runner moves, race
 * jumps at holes until the goal, and toHome pages through the results. Tests cover ghost races,
 * jumps and falls, retiring, placing behind another player's ghost, preparation refusals, daily
 * ranking rewards and medal mode.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// レース: ステージ選択、出発準備、走り (ジャンプと着地、ゴールと順位、リタイア)、結果、ランキング
public class RaceTests
{
	/// <summary>
	/// The porter the map follows.
	/// </summary>
	static PorterBaseObj runner { get { return MapData.m_targetObj; } }

	// ホームから大会モードのステージ stid の出発準備へ
	static void toPreparation(string stid)
	{
		Game.press("ラン");
		Game.press("大会モード");
		Game.press(stid);
		Game.until(() => Game.inScene<PreparationScene>());
	}

	// レースが始まったらタッチでゲートイン
	static void start()
	{
		Game.until(() => Game.inScene<RunGameScene>());
		// Taps until the race clock runs and the runner has speed.
		Game.until(() => { Game.tap(0, 0); return MapData.m_time > 0 && runner.getSpeedNow() > 0; });
	}

	// ジャンプボタン (画面の右下)
	static void jump() { Game.tap(478, -240); }

	// 穴の手前でジャンプして終わりまで走り、タッチで結果へ
	public static void race()
	{
		start();
		// On each check, a grounded runner with a hole within 40 ahead jumps; otherwise one frame
		// passes. This repeats until the finish.
		Game.until(() => { if (runner.checkLandState() && runner.checkHoleFront(40)) jump(); else Game.run(1); return runner.checkFinish(); });
		Game.until(() => { Game.tap(0, 0); return Game.inScene<RunResultScene>() && Game.ready("次へ"); });
	}

	// 描かれたタイム (順位の順)
	static string[] times() { return Game.dump().SelectMany(l => Regex.Matches(l, @"\d\d:\d\d\.\d\d").Select(m => m.Value)).ToArray(); }

	// 結果のページを送ってホームへ (次へ (右下) は見えてから押す。演出や報酬の窓もそのタッチで閉じる。ログインボーナスはタッチで)
	public static void toHome()
	{
		// seen counts the checks in a row on which 次へ is ready; the button is tapped at seen 10,
		// 30, 50 and so on, while a screen without 次へ is tapped at the left corner to close
		// windows and advance.
		int seen = 0;
		Game.until(() => {
			if (Game.inScene<MenuHomeScene>() && Game.ready("ラン")) return true;
			if (Game.ready("閉じる")) Game.press("閉じる");	// 応援ユーザーの窓
			seen = Game.ready("次へ") ? seen + 1 : 0;
			if (seen % 20 == 10) Game.tap(440, -264); else if (seen == 0) Game.tap(-540, -300); else Game.run(1);
			return false;
		});
	}

	static void drag(float x0, float x1)
	{
		Game.drag(x0, 0, x1, 0);
		Game.run(60);
	}

	[Fact]
	public void aGhostRaceFromHomeEndsInTheResultThatTheServerRecorded()
	{
		Game.newPlayer("レーサー");
		toPreparation("11");
		Game.press("出発");
		race();
		string time = times()[0];
		// 100 gold for the goal plus 3 gold prizes for first place gives 3100.
		Assert.True(Game.shows("\"3100G\""));	// ゴールの 100G と 1 位の賞品 (ゴールド 3 個)
		toHome();
		// The starting 10000 gold plus 3100.
		Assert.Equal(13100, UserInfo.MONEY);
		Game.press("ラン");
		Game.press("大会モード");
		Game.until(() => Game.shows(time));	// ステージ 11 の最速記録
	}

	[Fact]
	public void theRunnerJumpsTwiceInTheAirLandsBeyondTheHoleAndFallsIntoTheNextWithoutAJump()
	{
		Game.newPlayer("レーサー");
		toPreparation("12");
		Game.press("出発");
		start();
		float floor = runner.getTrans().y;
		Game.until(() => runner.checkHoleFront(40));
		for (int i = 0; i < 3; i++) {
			jump();
			// The first two taps jump; the third finds no further jump.
			Assert.Equal(i < 2, runner.checkState(PorterBaseObj.STATE.JUMP_UP));	// 3 段目は無い
			Game.until(() => runner.checkMoveDownState());
		}
		Game.until(() => runner.checkLandState());
		Assert.Equal(floor, runner.getTrans().y);
		// At 64 per column, 28 * 64 = 1792 lies beyond columns 26 and 27.
		Assert.True(runner.getTrans().x > 28 * 64);	// 最初の穴 (26, 27 列) の向こう
		Game.until(() => runner.checkFinish());
		// Below the floor and short of column 48.
		Assert.True(runner.getTrans().y < floor && runner.getTrans().x < 48 * 64);	// 次の穴 (46, 47 列) に落ちた
		Game.until(() => { Game.tap(0, 0); return Game.inScene<RunResultScene>() && Game.ready("次へ"); });
		Assert.True(Game.shows("--:--.--"));
	}

	[Fact]
	public void aRaceRetiredFromThePauseMenuEndsInTheResultWithoutTimeOrGold()
	{
		Game.newPlayer("レーサー");
		GameServer.failNext("matching", 400);	// マッチングを断られてもゴーストなしで出発準備へ
		toPreparation("12");
		Game.press("出発");
		start();
		Game.press("ポーズ");
		Game.press("リタイア");
		Game.press("キャンセル");	// ポーズに戻る
		Game.press("リタイア");
		Game.press("決定");
		Game.until(() => Game.inScene<RunResultScene>() && Game.ready("次へ"));
		Assert.True(Game.shows("--:--.--") && Game.shows("\"0G\""));
		toHome();
		Assert.Equal(10000, UserInfo.MONEY);
	}

	[Fact]
	public void aRunnerSlowerThanAnotherPlayersGhostFinishesSecondAndGetsTheSecondPrize()
	{
		Game.newPlayer("はやい");
		toPreparation("13");
		Game.press("出発");
		race();
		string fast = times()[0];
		Game.newPlayer("おそい");
		toPreparation("13");
		Game.press("出発");
		// A 300-frame delay before the gate-in makes this run slower than the ghost.
		Game.run(300);	// ゲートインが遅れる
		race();
		string[] t = times();
		Assert.Equal(fast, t[0]);	// ゴーストがその記録で 1 位
		// Same-format mm:ss.cc strings compare in time order.
		Assert.True(string.CompareOrdinal(t[1], fast) > 0);
		// 200 gold for the goal plus 2 gold prizes for second place gives 2200.
		Assert.True(Game.shows("\"2200G\""));	// ゴールの 200G と 2 位の賞品 (ゴールド 2 個)
	}

	[Fact]
	public void preparationStartsNeitherATeamWithoutRunnersNorWhenTheServerRefuses()
	{
		Game.newPlayer("レーサー");
		toPreparation("11");
		// Dragging left switches to team 2, which has no runners.
		drag(300, -300);
		Assert.Equal(2, UserInfo.TEAM_USE);
		Game.press("出発");
		Game.until(() => Game.shows("走者が揃っていません。"));
		Game.press("基本OK");
		drag(-300, 300);
		Assert.Equal(1, UserInfo.TEAM_USE);
		GameServer.failNext("runStart", 401);
		Game.press("出発");
		Game.until(() => Game.shows("(401)"));
		Game.press("基本OK");
		Game.press("出発");
		start();
	}

	[Fact]
	public void aRankingRaceShowsInTheRankingAndItsRewardIsReceivedTheNextDay()
	{
		Game.newPlayer("レーサー");
		Game.press("ランキング");
		Game.press("デイリーランキング");
		Game.press("12");
		Game.until(() => Game.shows("ランクインしていません。"));
		Game.press("レースへ");
		Game.until(() => Game.inScene<PreparationScene>());
		Game.press("出発");
		race();
		string time = times()[0];
		toHome();
		try {
			// The server's clock moves on one day so the daily reward falls due; finally resets
			// it.
			GameServer.timeShift = 86400;
			Game.press("ランキング");
			Game.press("デイリーランキング");
			Game.press("12");
			Game.until(() => Game.shows(time));	// 昨日の自分の記録と順位
			int sphere = UserInfo.SPHERE_FREE;
			Game.press("報酬受け取り");
			Game.until(() => Game.shows("報酬を受取りました。"));
			Assert.True(UserInfo.SPHERE_FREE > sphere);
		} finally {
			GameServer.timeShift = 0;
		}
	}

	[Fact]
	public void medalModeRacesTheOpenMedalStageToTheResultWithTheDistanceRun()
	{
		Game.newPlayer("レーサー");
		Game.press("ラン");
		Game.press("メダルモード");
		Game.until(() => Game.inScene<PreparationScene>() && Game.shows("クリスタル洞窟"));
		Game.press("出発");
		race();
		Assert.Equal(RUNGAME_STRUCT.MODE.MEDAL, MapData.m_mode);
		// The distance run is drawn as the quoted number of metres.
		Assert.True(GameGlobal.m_retireDist > 0 && Game.shows("\"" + GameGlobal.m_retireDist + "m\""));
	}
}
