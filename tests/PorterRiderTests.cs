/*
 * Plays the gacha and the porter and rider menus. side opens the side menu and presses a key, and
 * pr reaches a screen through the P&R menu. shown waits for the icon list to settle, and tapIcon
 * taps the first icon a predicate picks. draw pays 5 free spheres and goes through spin. The tests
 * check the box, sorting and locking, selling, power-up, evolution, teams with an equipped item,
 * and the collection.
 */
using System;
using System.Linq;
using Xunit;

// ガチャ (ポーター、無料)、BOX (並べ替え・ロック)、売却、強化、進化、編成、詳細
public class PorterRiderTests
{
	static void side(string key)
	{
		Game.press("SIDE_OPEN");
		Game.until(() => MenuSideController.checkOpen());
		Game.press(key);
	}

	// P&R メニューから key の画面へ
	static void pr(string key)
	{
		side("SIDE_R&P");
		Game.until(() => Game.inScene<PRMenuScene>());
		Game.press(key);
	}

	// 出そろった一覧
	static IconListObj shown()
	{
		// The frames before waiting keep the list of the previous screen from being taken; the
		// frames after let the icons settle.
		Game.run(10);
		Game.until(() => Game.inScene<ListScene>() && ListSceneManager.m_iconListObj?.isFadeMoveActive() == false);
		Game.run(10);
		return ListSceneManager.m_iconListObj;
	}

	// 一覧のそのアイコン
	static void tapIcon(ulong boxID) { tapIcon(o => o.getBoxID() == boxID); }
	static void tapIcon(Func<IconSingleObj, bool> which)
	{
		IconListObj l = shown();
		// Taps the centre of the first icon the predicate picks; First throws when no icon
		// matches.
		UnityEngine.Matrix4x4 m = l.getIconObj(Enumerable.Range(0, l.getIconCount()).First(i => which(l.getIconObj(i)))).getMatrix();
		Game.tap(m.m03, m.m13);
		Game.run(5);
	}

	// まわす (旗を引き下ろし、演出をタップで進める)
	static void spin()
	{
		Game.press("まわす");
		Game.until(() => Game.inScene<PerformanceGachaScene>());
		Game.run(30);
		// Dragging from y = 200 down to y = -100 pulls the flag down.
		Game.drag(0, 200, 0, -100);
		// Taps until the ガチャ演出 button has moved to x = 360.
		Game.until(() => { Game.tap(0, 0); return ButtonManager.m_buttonList.Exists(b => b.getKey() == "ガチャ演出" && b.getMatrix().m03 == 360); });
	}

	// 無償スフィア 5 個でポーターガチャを 1 回。引いたポーター
	static BoxDataPorter draw()
	{
		side("SIDE_GAC");
		Game.until(() => Game.inScene<GachaScene>());
		Game.press("0,FS1");
		spin();
		// The first porter drawn.
		return GachaSceneManager.m_getPorterList[0];
	}

	// 新しいプレイヤーがガチャを 1 回引いてガチャ画面に戻る。引いたポーター
	static BoxDataPorter newPlayerWithADraw()
	{
		Game.newPlayer("ピーアール");
		BoxDataPorter p = draw();
		Game.press("ガチャ演出");
		// Waits until the drawn porter is in the box.
		Game.until(() => Game.inScene<GachaScene>() && BoxManager.getPorter().Contains(p));
		return p;
	}

	/// <summary>
	/// Drawn lines show names in double quotes.
	/// </summary>
	static string name(BoxDataPorter p) { return "\"" + p.m_mdata.m_name + "\""; }

	/// <summary>
	/// Box index 0 is the starting porter, which is in team 1.
	/// </summary>
	static ulong first { get { return BoxManager.getPorter(0).m_boxID; } }	// 最初からいるポーター (1 チーム目)

	static ulong[] order()
	{
		IconListObj l = ListSceneManager.m_iconListObj;
		return Enumerable.Range(0, l.getIconCount()).Select(i => l.getIconObj(i).getBoxID()).ToArray();
	}

	// 一覧の ID (小さい順)
	static int[] ids()
	{
		IconListObj l = shown();
		// Sorted, so the comparison doesn't depend on the list's order.
		return Enumerable.Range(0, l.getIconCount()).Select(i => l.getIconObj(i).getID()).OrderBy(id => id).ToArray();
	}

	static void sort(string category, string ud)
	{
		Game.press("ソート");
		Game.press(category);
		Game.press(ud);
		Game.press("決定");
		Game.run(5);
	}

	[Fact]
	public void aGachaDrawAddsAPorterToTheBoxShowsItAndTheHistoryAndLineupListIt()
	{
		Game.newPlayer("ガチャ太郎");
		BoxDataPorter p = draw();
		// Spending the 5 free spheres leaves 0.
		Assert.Equal(0, UserInfo.SPHERE_FREE);
		// 結果のアイコンの長押しで詳細
		Game.until(() => SceneManager.checkFadeEnd());
		Game.run(30);
		// Holds the touch on the result icon for 12 frames without releasing, which counts as a
		// long press.
		for (int i = 0; i < 12; i++) UnityPlayer.frame((-288f, 72f));
		Game.until(() => Game.inScene<DetailScene>());
		Assert.True(Game.shows(name(p)));
		Game.press("戻る");
		Game.until(() => Game.inScene<PerformanceGachaScene>());
		Game.press("ガチャ演出");
		Game.until(() => Game.inScene<GachaScene>() && BoxManager.getPorter().Contains(p));
		// 2 porters: the starting one and the drawn one.
		Assert.Equal(2, BoxManager.getPorterCount());
		Game.press("ガチャ履歴");
		Game.until(() => Game.inScene<GachaHistoryScene>() && Game.shows(name(p)));
		Game.press("戻る");
		Game.until(() => Game.inScene<GachaScene>());
		// 排出率はレア度の重みの比 (60:4)
		Game.press("0,LINEUP");
		// Weights 60 and 4 out of 64 give 60 / 64 = 93.75% and 4 / 64 = 6.25%.
		Game.until(() => Game.inScene<GachaLineupScene>() && Game.shows("★1  93.75%") && Game.shows("★4  6.25%"));
	}

	[Fact]
	public void aFreeDrawIsPaidWithThePointsOfARaceWithAHelperAndRefusedWithoutThem()
	{
		Game.newPlayer("無料一郎");
		// フレンドでない助っ人 (ケンジ) と大会のステージ 11 を走り、ゴールして結果からホームへ
		Game.press("ラン");
		Game.press("大会モード");
		Game.press("11");
		Game.press("サポート選択");
		Game.enter<SupportListScene>();
		// The helper's button key is looked up through its FriendListSingleObj data name.
		Game.press(ButtonManager.m_buttonList.Find(b => b is FriendListSingleObj f && f.getData().m_name == "ケンジ").getKey());
		Game.press("出発");
		RaceTests.race();
		RaceTests.toHome();
		// The race with the helper gave 5 gacha points.
		Assert.Equal(5, UserInfo.GACHA_POINT);
		// 無料ガチャ: 5P で 1 回、残りは 0P でもう押せない
		side("SIDE_GAC");
		Game.press("無料ガチャ");
		Game.press("0,GP1");
		spin();
		Game.press("ガチャ演出");
		Game.until(() => Game.inScene<GachaScene>() && BoxManager.getPorterCount() + BoxManager.getRiderCount() == 3);
		Assert.Equal(0, UserInfo.GACHA_POINT);
		Game.run(30);
		// Still listed, but inactive at 0 points.
		Assert.False(ButtonManager.m_buttonList.Find(b => b.getKey() == "0,GP1").isActive());
	}

	// ガチャのマスターを断られたら知らせて、OK で取り直す
	[Fact]
	public void aRefusedGachaMasterIsShownAndFetchedAgain()
	{
		Game.newPlayer("ガチャ再取得");
		GameServer.failNext("getGachaMaster", 400);
		side("SIDE_GAC");
		Game.until(() => Game.shows("エラーが発生しました。(400)"));
		Game.press(CommonWindowObj.B_OK, true);
		Game.press("0,FS1");
	}

	[Fact]
	public void theBoxSortsByLockAndOrderAndTheDetailLocksTheChosenOneAgainstSale()
	{
		BoxDataPorter p = newPlayerWithADraw();
		pr("PRポーターBOX");
		tapIcon(p.m_boxID);
		Game.until(() => Game.inScene<DetailScene>() && Game.shows(name(p)));
		// The detail screen holds the very object the box holds.
		Assert.Same(p, DetailSceneManager.m_porterBox);
		Game.press("ロック");
		Game.until(() => p.m_lock == 1);
		Game.press("戻る");
		sort("お気に入り", "降順");
		// Favourites descending puts the locked p first; acquisition ascending puts the starting
		// porter first.
		Assert.Equal(new[] { p.m_boxID, first }, order());
		sort("入手順", "昇順");
		Assert.Equal(new[] { first, p.m_boxID }, order());
		sort("デフォルト", "降順");
		// ロックしたものもチームのものも売れない
		Game.press("戻る");
		Game.until(() => Game.inScene<PRMenuScene>());
		Game.press("PR売却");
		// Tapping both the locked p and the team member adds neither to the sell list.
		tapIcon(p.m_boxID);
		tapIcon(first);
		Assert.Empty(ListSceneManager.m_sellList);
	}

	[Fact]
	public void aSaleTakesTheChosenOneOutAndPaysItsPrice()
	{
		BoxDataPorter p = newPlayerWithADraw();
		pr("PR売却");
		tapIcon(p.m_boxID);
		Game.press("決定");
		// The starting 10000 gold plus the porter's price.
		int paid = 10000 + p.m_mdata.m_price;
		Game.until(() => Game.inScene<SellScene>() && Game.shows("10000G → " + paid + "G"));
		Game.press("決定");
		Game.press("基本決定");
		Game.until(() => Game.shows("売却しました。"));
		Assert.Equal(paid, UserInfo.MONEY);
		Assert.Equal(new[] { first }, BoxManager.getPorter().Select(x => x.m_boxID));
	}

	[Fact]
	public void aFailedSaleShowsTheServersErrorAndKeepsTheBox()
	{
		BoxDataPorter p = newPlayerWithADraw();
		pr("PR売却");
		tapIcon(p.m_boxID);
		Game.press("決定");
		Game.until(() => Game.inScene<SellScene>());
		Game.press("決定");
		GameServer.failNext("chrSell", 404);
		Game.press("基本決定");
		Game.until(() => Game.shows("エラーが発生しました。(404)"));
		Assert.Equal(10000, UserInfo.MONEY);
		Assert.Contains(p, BoxManager.getPorter());
	}

	[Fact]
	public void aPowerUpUsesTheChosenMaterialButNeverTheTargetAndRaisesItsLevel()
	{
		BoxDataPorter p = newPlayerWithADraw();
		ulong t = first;
		pr("PR強化");
		tapIcon(t);
		Game.press("強化素材選択");
		tapIcon(t);
		// Picking the target itself as material adds nothing.
		Assert.Equal(0, ListSceneManager.getPowerUpMaterialTotalCount());
		tapIcon(p.m_boxID);
		Assert.Equal(1, ListSceneManager.getPowerUpMaterialTotalCount());
		Game.press("決定");
		Game.until(() => Game.inScene<PowerUpScene>());
		Game.press("決定");
		Game.press("基本決定");
		Game.until(() => Game.inScene<PerformancePowerUpScene>());
		Game.until(() => { Game.tap(0, 0); return Game.inScene<DetailScene>(); });
		BoxDataPorter after = BoxManager.getPorter().Single();
		Assert.Equal(t, after.m_boxID);
		Assert.True(after.m_lv > 1);
		// The power-up cost 50 gold: 10000 - 50 = 9950.
		Assert.Equal(9950, UserInfo.MONEY);
	}

	[Fact]
	public void anEvolutionWithoutItsStonesIsRefused()
	{
		Game.newPlayer("進化なし");
		pr("PR進化");
		tapIcon(first);
		// ×0: no evolution stones held.
		Game.until(() => Game.inScene<EvolutionScene>() && Game.shows("\"×0\""));
		Game.run(30);
		Assert.False(ButtonManager.m_buttonList.Find(b => b.getKey() == "決定").isActive());
	}

	[Fact]
	public void anEvolutionWithThreeStonesFromTheShopTurnsTheDonkeyIntoAHorse()
	{
		Game.newPlayer("進化あり");
		side("SIDE_SHO");
		Game.press("SHアイテムショップ");
		for (int i = 0; i < 3; i++) { Game.press("30000001itembuy"); Game.press("ゴールドで購入"); Game.press("購入OK"); }
		Game.press("戻る");
		Game.until(() => Game.inScene<ShopMenuScene>());
		pr("PR進化");
		tapIcon(first);
		Game.press("決定");
		Game.press("基本決定");
		Game.until(() => Game.inScene<PerformanceEvolScene>());
		Game.until(() => { Game.tap(0, 0); return SceneManager.m_nowScene is DetailScene; });
		Game.until(() => Game.inScene<DetailScene>() && Game.shows("\"ウマ\""));
		Assert.Equal(10000102, BoxManager.getPorter(0).m_id);
		// Three stones at 200 each plus 4950 for the evolution: 10000 - 600 - 4950 = 4450.
		Assert.Equal(10000 - 3 * 200 - 4950, UserInfo.MONEY);
	}

	[Fact]
	public void aTeamChangeAndAnEquippedItemAreKeptByTheServer()
	{
		BoxDataPorter p = newPlayerWithADraw();
		side("SIDE_SHO");
		Game.press("SHアイテムショップ");
		Game.press("50000001itembuy");
		Game.press("ゴールドで購入");
		Game.press("購入OK");
		Game.press("戻る");
		Game.until(() => Game.inScene<ShopMenuScene>());
		ulong turbo = BoxManager.getItem().Single().m_boxID;
		pr("PR編成");
		Game.press("ORG_TEAM00P");
		tapIcon(p.m_boxID);
		Game.until(() => Game.inScene<OrganaizationScene>() && OrganaizationManager.getPair(0, 0).m_pBoxNum == p.m_boxID);
		// 走者の詳細でポーターのアイテム枠にターボ
		Game.run(30);
		// Fixed screen positions: first the team's pair, then the porter's item slot.
		Game.tap(-384, -60);
		Game.until(() => Game.inScene<OrganaizationDetailScene>() && Game.shows(name(p)) && Game.shows("\"見習い\""));
		Game.run(30);
		Game.tap(-340, 22);
		tapIcon(turbo);
		Game.until(() => Game.inScene<OrganaizationDetailScene>());
		Game.run(30);
		// 次の起動でサーバーから読んだ編成
		Game.boot(false);
		Game.until(() => Game.inScene<TitleScene>() && Game.shows("Version"));
		Game.until(() => { Game.tap(0, 0); return Game.inScene<MenuHomeScene>(); }, 3000);
		Assert.Equal(p.m_boxID, OrganaizationManager.getPair(0, 0).m_pBoxNum);
		Assert.Equal(turbo, OrganaizationManager.getPair(0, 0).m_pItemBoxNum[0]);
	}

	[Fact]
	public void aRunnerIsInATeamOnceAndAHalfPairIsDroppedOnLeaving()
	{
		BoxDataPorter p = newPlayerWithADraw();
		pr("PR編成");
		Game.press("ORG_TEAM01P");
		// The starting porter is already in team 1, so tapping it doesn't choose it and the list
		// stays open.
		tapIcon(first);
		Assert.True(Game.inScene<ListScene>());
		tapIcon(p.m_boxID);
		Game.until(() => Game.inScene<OrganaizationScene>() && OrganaizationManager.getPair(0, 1).m_pBoxNum == p.m_boxID);
		Game.press("戻る");
		Game.until(() => Game.shows("破棄されます。"));
		Game.press("基本決定");
		Game.until(() => Game.inScene<PRMenuScene>());
		// Leaving with a porter but no rider drops the pair, and the slot goes back to 0.
		Assert.Equal(0UL, OrganaizationManager.getPair(0, 1).m_pBoxNum);
	}

	// 図鑑: ライダーリストはライダーの図鑑 (知らない竜騎士は開かず、見習いの詳細は開く)、ポーターリストでポーターの図鑑に戻る
	[Fact]
	public void theCollectionsRiderTabListsEveryRiderAndThePorterTabEveryPorter()
	{
		Game.newPlayer("図鑑九郎");
		side("SIDE_ETC");
		Game.until(() => Game.inScene<OtherMenuScene>());
		Game.press("図鑑");
		Game.press("ライダーリスト");
		Assert.Equal(DatabaseManager.getRider().Select(r => r.m_id), ids());
		// Rider 20000203 doesn't open a detail screen; the list stays.
		tapIcon(o => o.getID() == 20000203);
		Assert.True(Game.inScene<ListScene>());
		tapIcon(o => o.getID() == 20000001);
		Game.until(() => Game.inScene<DetailScene>() && Game.shows("\"見習い\""));
		Game.press("戻る");
		Game.press("ポーターリスト");
		Assert.Equal(DatabaseManager.getPorter().Select(p => p.m_id), ids());
	}
}
