/*
 * Plays the friend screens through button presses against the server's NPC players, from searching
 * by ID to choosing a helper before a stage. The helpers at the top open the friend screen, type
 * an ID into the search field and send a request; each test starts from a new player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// フレンド: ID 検索、申請と承認 (NPC 123456000 タロウ〜123456004 ソラは申請を次の一覧の読込みまでに承認する)、フレンドのホーム、サポート選択
public class FriendTests
{
	static void openFriends()
	{
		Game.press("フレンド");
		Game.enter<FriendScene>();
	}

	// ID検索の欄に id を入れて検索する
	static void search(string id)
	{
		Game.tap(0, -45);
		// Waits until the tap has opened the keyboard, then types the ID and closes it.
		Game.until(() => TouchScreenKeyboard.feedText(id));
		Game.press("コードOK");
	}

	static void apply(string id)
	{
		search(id);
		Game.enter<GuestHomeScene>();
		Game.press("フレンド申請");
		Game.press("基本決定");
	}

	[Fact]
	public void aFriendFoundByIdAcceptsTheRequestAndTheirHomeOpens()
	{
		Game.newPlayer("友達一郎");
		openFriends();
		Game.press("ID検索");
		apply("123456001");
		Game.press("基本OK");
		Game.press("戻る");
		Game.enter<FriendScene>();
		Assert.Contains(FriendManager.m_friendList, f => f.m_name == "ハナコ");
		Game.press("戻る");
		Game.press("FRIEND0");
		Game.until(() => Game.inScene<GuestHomeScene>() && Game.shows("ハナコ") && ButtonManager.checkRegistKey("フレンド解除"));
	}

	[Fact]
	public void searchingOnesOwnOrAnUnknownIdSaysSoAndComesBack()
	{
		Game.newPlayer("検索六郎");
		openFriends();
		Game.press("ID検索");
		search(UserInfo.OPEN_ID);
		Game.until(() => Game.shows("自分のIDが入力されています。"));
		Game.press("基本OK");
		Game.enter<FriendScene>();
		search("999999999");
		Game.until(() => Game.shows("入力されたIDのユーザーは見つかりませんでした。"));
		Game.press("基本OK");
		Game.enter<FriendScene>();
	}

	// 一覧の上から順の名前
	static string[] listed() { return ButtonManager.m_buttonList.OfType<FriendListSingleObj>().OrderByDescending(b => b.getMatrix().m13).Select(b => b.getData().m_name).ToArray(); }

	static void sortByRankDescending()
	{
		Game.press("ソート");
		Game.press("ユーザーランク");
		Game.press("降順");
		Game.press("決定");
		Game.run(5);
	}

	// ホームから大会ステージ 11 の出発準備のサポート選択へ
	static void openSupportList()
	{
		Game.press("ラン");
		Game.enter<StageSelectScene>();
		Game.press("大会モード");
		Game.run(30);
		Game.press("11");
		Game.enter<PreparationScene>();
		Game.press("サポート選択");
		Game.enter<SupportListScene>();
	}

	// ユーザーランクの降順: フレンドリストはケンジ (15) が上、サポート選択はいちばん高いソラ (25, フレンドでない) が上
	[Fact]
	public void theFriendListAndTheSupportListSortByRankHighestFirst()
	{
		Game.newPlayer("並べ八郎");
		// Makes タロウ a friend at once and applies to ケンジ, who accepts before the list loads, so
		// both are listed.
		Game.api("friendAccept", "ouid", "123456000");
		Game.api("friendApply", "ouid", "123456002");
		openFriends();
		Assert.Equal(new[] { "タロウ", "ケンジ" }, listed());
		sortByRankDescending();
		Assert.Equal(new[] { "ケンジ", "タロウ" }, listed());
		Game.press("戻る");
		openSupportList();
		sortByRankDescending();
		Assert.Equal("ソラ", listed()[0]);
	}

	[Fact]
	public void aHelperIsChosenFromTheSupportList()
	{
		Game.newPlayer("助っ人七郎");
		// The helper is cleared so that the check at the end can pass only if pressing FRIEND1 set
		// it.
		GameGlobal.m_helperData = null;
		openSupportList();
		// Reads the name on the FRIEND1 entry before pressing it, so it can be compared once
		// preparation is back.
		string name = ((FriendListSingleObj)ButtonManager.m_buttonList.Find(b => b.getKey() == "FRIEND1")).getData().m_name;
		Game.press("FRIEND1");
		Game.enter<PreparationScene>();
		Assert.Equal(name, GameGlobal.m_helperData.m_name);
	}
}
