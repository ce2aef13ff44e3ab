/*
 * Tests the daily login mission 101. Receiving its reward pays 1000 gold and moves it to the
 * completed list. A 404 from the server leaves it unpaid and still receivable. A refused mission
 * list is fetched again when a tab is pressed.
 */
using Xunit;

// ミッション: ログインで達成するデイリー「ログインしよう」(101、報酬はゴールド)
public class MissionTests
{
	static void openMissions()
	{
		Game.press("ミッション");
		Game.enter<MissionScene>();
	}

	[Fact]
	public void aMetMissionHandsOutItsRewardAndMovesToTheCompletedList()
	{
		Game.newPlayer("任務一郎");
		int money = UserInfo.MONEY;
		openMissions();
		Game.press("一括報酬受取り101");
		Game.until(() => Game.shows("1個受取りました。"));
		// The mission's reward is 1000 gold.
		Assert.Equal(money + 1000, UserInfo.MONEY);
		Game.press("任務閉じる");
		// The daily list empties after the window closes, and only then is the completed tab
		// opened.
		Game.until(() => MissionManager.m_dailyAchvData.Count == 0);
		Game.press("完了");
		Game.until(() => MissionManager.m_completeData?.Exists(m => m.m_missionID == 101) == true && Game.shows("ログインしよう"));
	}

	[Fact]
	public void aRewardTheServerRefusesAsExpiredIsNotPaidAndStaysOnTheList()
	{
		Game.newPlayer("任務二郎");
		int money = UserInfo.MONEY;
		openMissions();
		// A 404 is shown as an expired mission.
		GameServer.failNext("receiveMisRew", 404);
		Game.press("一括報酬受取り101");
		Game.until(() => Game.shows("ミッション期限が終了しているため、"));
		Game.press("基本OK");
		Assert.Equal(money, UserInfo.MONEY);
		Assert.Contains(MissionManager.m_dailyAchvData, m => m.m_missionID == 101);
		// 受取り直せる
		Game.press("一括報酬受取り101");
		Game.until(() => UserInfo.MONEY == money + 1000);
	}

	[Fact]
	public void aListTheServerRefusesOnOpeningIsFetchedAgainOnATab()
	{
		Game.newPlayer("任務三郎");
		GameServer.failNext("getMission", 400);
		Game.press("ミッション");
		Game.until(() => Game.shows("エラーが発生しました。(400)"));
		// beforeFadeIn is true because the error window opens before the mission scene fades in.
		Game.press(CommonWindowObj.B_OK, true);
		Game.enter<MissionScene>();
		Game.press("デイリー");
		Game.press("一括報酬受取り101");
		Game.until(() => Game.shows("1個受取りました。"));
	}
}
