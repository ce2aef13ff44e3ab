/*
 * Tests of the shop, sphere purchase, user ability, other-menu, settings, user info, web page and
 * take-over screens, driven through the Game helper. Each test begins with Game.newPlayer, presses
 * named buttons to move between scenes, waits with Game.until until a condition holds, then
 * asserts on static state such as UserInfo, BoxManager and UserAbilityManager. The helpers enter,
 * side and shop chain scene changes, and buy and buyPaid wrap the purchase steps. takeOver issues
 * a code, reboots with Game.boot, and types the credentials on the title screen.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// メニュー (3/3): ショップ、スフィア購入、ユーザーアビリティ、その他メニュー、設定、ユーザー情報、引継ぎ、ウェブページ
public class MenuTests
{
	/// <summary>
	/// Blocks until a scene of type T is current, so the next press reaches the new scene and not
	/// the old one.
	/// </summary>
	static void enter<T>(string key) { Game.press(key); Game.until(() => Game.inScene<T>()); }
	/// <summary>
	/// Opens the side menu before pressing the key.
	/// </summary>
	static void side<T>(string key) { Game.press("SIDE_OPEN"); enter<T>(key); }
	/// <summary>
	/// Always passes through ShopMenuScene before entering the sub-shop.
	/// </summary>
	static void shop<T>(string key) { enter<ShopMenuScene>("ショップ"); enter<T>(key); }

	/// <summary>
	/// Does not wait after confirming, so callers assert right away.
	/// </summary>
	static void buy(string good, string pay)
	{
		Game.press(good);
		Game.press(pay);
		Game.press("購入OK");
	}

	[Fact]
	public void anItemIsBoughtForGoldIntoTheBox()
	{
		Game.newPlayer("買い物");
		shop<ItemShopScene>("SHアイテムショップ");
		buy("30000001itembuy", "ゴールドで購入");
		// The new player's gold is 10000 (see the refusal test below), so 9800 means this item
		// cost 200.
		Assert.Equal(9800, UserInfo.MONEY);
		Assert.Equal(1, BoxManager.getPossessionCount(30000001));
		Game.press("SIDE_OPEN");	// 購入中に止めたメニューボタンが戻る
	}

	[Fact]
	public void theCrystalShopSellsAGoodForCrystalsAndRefusesOneTheyNoLongerCover()
	{
		Game.newPlayer("結晶");
		shop<CrystalShopScene>("SHクリスタルショップ");
		buy("10000203crystalbuy", "クリスタルで購入");
		// After this purchase 1000 crystals remain, which the next good is expected to exceed.
		Assert.Equal(1000, UserInfo.CRYSTAL);
		Assert.Equal(2, BoxManager.m_porter.Count);
		Game.press("20000203crystalbuy");
		Game.until(() => Game.shows("クリスタルが不足しているため"));
		// An unchanged count shows that the refused good added nothing to the box.
		Assert.Equal(2, BoxManager.m_porter.Count);
	}

	[Fact]
	public void theServersRefusalIsShownAndNothingIsBought()
	{
		Game.newPlayer("断り");
		shop<ItemShopScene>("SHアイテムショップ");
		// Makes only the next buyItem request fail with status 406, which the game shows as a
		// shortage of money.
		GameServer.failNext("buyItem", 406);
		Game.press("30000001itembuy");
		Game.press("ゴールドで購入");
		Game.until(() => Game.shows("金額が不足しているため"));
		// Gold stays at its starting 10000 because the refused purchase is not applied locally.
		Assert.Equal(10000, UserInfo.MONEY);
		Assert.Equal(0, BoxManager.getPossessionCount(30000001));
	}

	[Fact]
	public void thePorterBoxIsExtendedForASphere()
	{
		Game.newPlayer("拡張");
		shop<ExtensionShopScene>("SH各種拡張");
		Game.press("ポーターBOX拡張");
		Game.press("拡張する");
		Game.until(() => Game.shows("100 → 105"));
		Assert.Equal(105, UserInfo.BOX_PORTER_MAX);
		// The extension spent one free sphere, leaving 4.
		Assert.Equal(4, UserInfo.SPHERE_FREE);
	}

	// 課金が支払われる購入 (このテストの呼出しだけが払う)
	static void buyPaid(string product)
	{
		// Only this call pays, and finally resets the flag so later purchases are refused as
		// unpaid even if the wait throws.
		UnityPurchasing.testPays = true;
		// Returns once the store has left the WAIT state, whatever the result.
		try { Game.press(product); Game.until(() => UnityStore.getState() != UnityStore.STORE_STATE.WAIT); }
		finally { UnityPurchasing.testPays = false; }
	}

	[Fact]
	public void aSpherePurchaseIsRefusedAsUnpaid()
	{
		Game.newPlayer("未払い");
		enter<BuySphereScene>("スフィア購入");
		// Pressed without buyPaid, so testPays is false and the store reports a payment problem.
		Game.press("jp.co.eldavia.br.sphere5");
		Game.until(() => Game.shows("支払いに問題がありました。"));
		Assert.Equal(0, UserInfo.SPHERE_PAY);
	}

	[Fact]
	public void aPaidPurchaseIsCreditedThroughTheServersReceiptCheck()
	{
		Game.newPlayer("支払い");
		enter<BuySphereScene>("スフィア購入");
		buyPaid("jp.co.eldavia.br.sphere5");
		Game.until(() => Game.shows("有償スフィアを購入しました。") && Game.shows("0 → 5"));
		Assert.Equal(5, UserInfo.SPHERE_PAY);
	}

	[Fact]
	public void aCostThatFillsUpWhileSpheresAreBoughtForItIsShownAsFull()
	{
		Game.newPlayer("満タン");
		enter<ShopMenuScene>("ショップ");
		UserInfo.SPHERE_FREE = 0;	// スフィアを使い切り、コストは 1 時間後に最大
		UserInfo.STAMINA_NOW = 0;
		UserInfo.SERVER_STAMINAMAX_TIME = UserInfo.getUnixUtcTimeNow() + 3600;
		Game.press("SHコスト回復");
		Game.press("スフィアで回復");
		Game.press("スフィア購入へ");
		Game.until(() => Game.inScene<BuySphereScene>());
		buyPaid("jp.co.eldavia.br.sphere5");
		Game.press("OK");
		UserInfo.SERVER_STAMINAMAX_TIME = UserInfo.getUnixUtcTimeNow();	// 買う間に最大まで回復
		// On return the shop checks stamina again and finds it already at maximum.
		Game.press("戻る");
		Game.until(() => Game.shows("すでに現在コストが最大値まで"));
		Game.press("OK");
		// Entering the item shop afterwards shows that the flow leaves the shop usable.
		enter<ItemShopScene>("SHアイテムショップ");
	}

	// ユーザーアビリティの画面で、リストの先頭 (KPアップ) を長押ししてボードの左上のマスへ運ぶ
	static void openUserAbility() { Game.newPlayer("能力"); enter<PRMenuScene>("P&R"); enter<UserAbilityScene>("PRユーザーアビリティ"); }
	/// <summary>
	/// Holds at (200,140) for 15 loop frames as a long press, then moves over 30 frames to
	/// (200-652, 140-28) = (-452, 112), the same square tapped in the open-square test.
	/// </summary>
	static void dragAbilityToTopLeft()
	{
		Game.run(15);
		for (int i = 0; i <= 45; i++) UnityPlayer.frame(i < 15 ? (200, 140) : (200 - 652 * (i - 15) / 30f, 140 - 28 * (i - 15) / 30f));
	}

	[Fact]
	public void aUserAbilityIsSetOnAnOpenedSquare()
	{
		openUserAbility();
		Game.press("UA枠開放");
		Game.run(15);
		Game.tap(-452, 112);	// 左上のマス
		Game.press("UAはい");
		Game.press("UA閉じる");
		dragAbilityToTopLeft();
		Game.until(() => UserAbilityManager.m_setData.Count == 1);
		Assert.Equal(256, UserAbilityManager.m_uafr);
		// The first ability in the list, with id 1, lands on place 1.
		Assert.Equal((1, 1), (UserAbilityManager.m_setData[0].m_id, UserAbilityManager.m_setData[0].m_place));
	}

	[Fact]
	public void aUserAbilityIsNotSetOnAClosedSquare()
	{
		openUserAbility();
		dragAbilityToTopLeft();
		Game.until(() => Game.shows("開放されていないマスにはセットできません。"));
		Game.press("UA閉じる");
		Assert.Empty(UserAbilityManager.m_setData);
	}

	[Fact]
	public void aSettingIsSavedAndReadBackOnTheNextStart()
	{
		Game.newPlayer("設定");
		side<OtherMenuScene>("SIDE_ETC");
		enter<ConfigScene>("ゲーム設定");
		Game.press("BGM,0");
		enter<OtherMenuScene>("戻る");
		LocalSaveData.init();	// 新しいプロセスと同じく初期値から
		Game.boot(false);
		Game.until(() => LocalSaveData.checkDataLoad());
		// A 0 here can only come from the saved file, since init resets the value first.
		Assert.Equal(0, LocalSaveData.SAVE_DATA_CONFIG.Config_bgm);
	}

	[Fact]
	public void theUserInfoShowsThePlayer()
	{
		Game.newPlayer("情報太郎");
		side<OtherMenuScene>("SIDE_ETC");
		enter<UserInfoScene>("ユーザー情報");
		Game.until(() => Game.shows("情報太郎") && Game.shows(UserInfo.OPEN_ID) && Game.shows("10,000G"));
	}

	[Fact]
	public void aWebPageOpensAndItsCloseMessageReturns()
	{
		Game.newPlayer("ウェブ");
		side<OtherMenuScene>("SIDE_ETC");
		Game.press("ヘルプ");
		// Waits until pressing Help has set the URL the web view opens.
		Game.until(() => WebViewObject.openUrl != null);
		Assert.EndsWith("helptop00.html", WebViewObject.openUrl);
		Game.until(() => WebViewObject.feedMessage("CLOSE"));
		Game.press("ユーザー情報");
		// After the CLOSE message the view has cleared its URL.
		Assert.Null(WebViewObject.openUrl);
	}

	// 引継コードを発行し、新しい端末で入力する (code が null なら発行したもの)
	static void takeOver(string code = null)
	{
		side<OtherMenuScene>("SIDE_ETC");
		enter<TakeOverScene>("引継コード発行");
		Game.press("引継コード発行");
		Game.until(() => TakeOverScene.m_takeOverCode != 0);
		// Captured before Game.boot, so the typed values are those of the player who issued the
		// code.
		string[] typed = { UserInfo.OPEN_ID, UserInfo.CLOSE_ID, code ?? TakeOverScene.m_takeOverCode.ToString() };
		Game.boot();
		Game.until(() => SceneManager.m_nowScene is TitleScene && Game.shows("Version"));
		Game.tap(0, 0);
		Game.press("ログイン");
		float[] y = { -32, -116, 60 };	// ユーザーID、サポートID、引継コードの欄
		// For each field, wait 15 frames, tap it, then feed its text until the keyboard accepts
		// it.
		for (int i = 0; i < 3; i++) {
			Game.run(15);
			Game.tap(128, y[i]);
			Game.until(() => TouchScreenKeyboard.feedText(typed[i]));
		}
		Game.press("決定");
	}

	[Fact]
	public void aTakeOverCodeBringsThePlayerBackOnANewInstall()
	{
		Game.newPlayer("引継");
		string ouid = UserInfo.OPEN_ID;
		takeOver();
		Game.until(() => Game.shows("ログインに成功しました!"));
		Game.press("ホームへ");
		Game.until(() => { Game.tap(0, 0); Game.run(30); return Game.inScene<MenuHomeScene>(); });	// ログインボーナスを送る
		Game.until(() => Game.shows("引継"));
		// The restored account keeps the original OPEN_ID.
		Assert.Equal(ouid, UserInfo.OPEN_ID);
	}

	[Fact]
	public void aWrongTakeOverCodeIsRefused()
	{
		Game.newPlayer("別人");
		takeOver("1");
		Game.until(() => Game.shows("引継コードが一致しません。"));
		// A rejected code leaves the game on the title screen.
		Assert.IsType<TitleScene>(SceneManager.m_nowScene);
	}
}
