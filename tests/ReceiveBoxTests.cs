/*
 * Tests the login bonus and the present box. A new player holds three presents: a horse, gold and
 * a small stamina potion, listed newest first. Presents can be received one at a time or all at
 * once. A full porter box keeps the porter, and a refused request changes nothing and can be
 * retried.
 */
using Xunit;

// ログインボーナスと受取りBOX (登録のプレゼント ウマ と今日のボーナス ゴールド・スタミナ回復薬(小)。画面では新しい順に並ぶ)
public class ReceiveBoxTests
{
	// 新しい順の i 番目の「受取る」
	static void receiveRow(int i) { Game.tap(416, 80 - i * 152); }

	static void openBox()
	{
		Game.press("受け取り");
		// The 2rbs key is registered once the rows are ready.
		Game.until(() => Game.inScene<ReceiveBoxScene>() && ButtonManager.checkRegistKey("2rbs"));
	}

	[Fact]
	public void theDaysFirstLoginShowsTheLoginBonusAndSendsItToThePresentBox()
	{
		Game.newPlayer("ボーナス太郎", () => {
			GameServer.failNext("getTelop", 400);	// ログインボーナスの後のテロップを断られてもホームへ戻る
			Game.until(() => { Game.tap(0, 0); return Game.shows("スタミナ回復薬(小)"); });
			Assert.True(Game.shows("ゴールド"));
		});
		Assert.Equal(3, UserInfo.NUM_RECEIVE_BOX);
		openBox();
		// Newest first: the registration horse, then the bonus items.
		Assert.Equal(new[] { 10000102, 70000301, 30090501 }, ReceiveBoxManager.m_receiveList.ConvertAll(r => r.m_id));
	}

	[Fact]
	public void presentsAreReceivedOneAtATimeIntoTheWalletAndAllAtOnceIntoTheBox()
	{
		Game.newPlayer("受取り花子");
		int money = UserInfo.MONEY, porters = BoxManager.getPorterCount();
		openBox();
		// Row 1 is the gold: +1000.
		receiveRow(1);
		Game.press("基本OK");
		Assert.Equal(money + 1000, UserInfo.MONEY);
		Game.until(() => ReceiveBoxManager.getReceiveCount() == 2);

		Game.press("一括受け取り");
		Game.press("決定");
		Game.until(() => Game.shows("2件受取りました。"));
		Game.press("基本OK");
		Game.until(() => ReceiveBoxManager.getReceiveCount() == 0);
		Assert.Equal(porters + 1, BoxManager.getPorterCount());
		// The potion lands in the item box.
		Assert.Equal(1, BoxManager.getItemSpID(30090501).m_num);
	}

	[Fact]
	public void aFullPorterBoxKeepsThePorterAndLetsTheRestIn()
	{
		Game.newPlayer("満杯次郎");
		int money = UserInfo.MONEY, porters = BoxManager.getPorterCount();
		// Setting the limit to the current count makes the porter box full.
		UserInfo.BOX_PORTER_MAX = porters;
		openBox();
		// ポーター 1 件だけなら BOX がいっぱいの案内で、何も受取らない
		receiveRow(2);
		Game.until(() => Game.shows("上限に達しているBOXがあります。"));
		Game.press("閉じる");
		Assert.Equal(3, ReceiveBoxManager.getReceiveCount());

		// 一括ではポーターを残して受取る
		Game.press("一括受け取り");
		Game.press("決定");
		Game.until(() => Game.shows("BOXがいっぱいのため、1件受取れませんでした。"));
		Game.press("基本OK");
		Game.until(() => ReceiveBoxManager.getReceiveCount() == 1);
		Assert.Equal(10000102, ReceiveBoxManager.m_receiveList[0].m_id);
		Assert.Equal(porters, BoxManager.getPorterCount());
		// The gold went through while the porter stayed.
		Assert.Equal(money + 1000, UserInfo.MONEY);
	}

	[Fact]
	public void aRefusedReceiveLeavesTheBoxAndTheWalletAsTheyWere()
	{
		Game.newPlayer("失敗三郎");
		int money = UserInfo.MONEY;
		openBox();
		// The next receivePost answers 404.
		GameServer.failNext("receivePost", 404);
		receiveRow(1);
		Game.until(() => Game.shows("エラーが発生しました。(404)"));
		Game.press("基本OK");
		Game.run(30);
		Assert.Equal(3, ReceiveBoxManager.getReceiveCount());
		Assert.Equal(money, UserInfo.MONEY);
		// やり直せる
		receiveRow(1);
		Game.press("基本OK");
		Assert.Equal(money + 1000, UserInfo.MONEY);
		// 受取り済みの一覧を断られたら知らせてホームへ
		GameServer.failNext("getPostHist", 400);
		Game.press("受け取り済み");
		Game.until(() => Game.shows("エラーが発生しました。(400)"));
		Game.press("基本OK");
		Game.enter<MenuHomeScene>();
	}
}
