using System.Linq;
using UnityEngine;
using Xunit;

// デバッグメニュー (左端から右へなぞる) とテスト用のシーン (GameMain の最初のシーンに選ぶ)
public class DebugTests
{
	static void openDebugMenu()
	{
		// The drag ends at x -300, and the two frames that follow give the menu time to appear
		// before its sound test entry is looked for.
		Game.drag(-540, 0, -300, 0);
		Game.run(2);
		Assert.True(Game.shows("サウンドテスト"));
	}

	[Fact]
	public void theDebugMenusSoundTestPlaysTheChosenSounds()
	{
		Game.newPlayer("音");
		openDebugMenu();
		Game.tap(-150, -44);	// サウンドテスト
		Game.until(() => Game.inScene<SoundTestScene>());
		Game.tap(-150, 220);	// 閉じる
		Game.press("BGM後");
		Game.until(() => Game.heard.Contains("play Sound/bgm_07"));
		Assert.True(Game.shows("BGM_ID : 7"));
		Game.press("SE再生");
		Game.until(() => Game.heard.Contains("play Sound/se_01"));
		Game.press("ジングル後");
		Game.until(() => Game.heard.Contains("play Sound/jingle_06"));
	}

	// P&R の確認画面: パックにあるポーターとライダーのランアニメ (絵のない空のファイル) から最初のものを出す
	[Fact]
	public void theDebugMenusPorterRiderViewerShowsTheFirstPairWithAnimation()
	{
		Game.newPlayer("確認");
		openDebugMenu();
		Game.tap(150, 44);	// ポーター・ライダー確認へ
		// The backslash-n pairs in the expected string match describeFrame, which writes a line
		// break inside one run of text as a backslash and n, so the four lines of the panel are
		// checked as a single text entry.
		Game.until(() => Game.inScene<PRTestScene>() && Game.shows("RID : 20000001\\n見習い\\nPID : 10000001\\nロバ"));
		Game.tap(-150, 220);	// メニューを閉じる
		Game.run(10);
		Game.tap(-288, 192);	// ポーター次
		Game.until(() => Game.shows("PID : 10000102\\nウマ"));
	}

	[Fact]
	public void theDebugMenuRunsTheTutorialScriptFromTheDownloadedPack()
	{
		Game.newPlayer("チュート");
		openDebugMenu();
		Game.tap(-150, -132);	// チュートリアル初期化
		Game.run(10);
		Game.tap(150, -44);	// チュートリアル実行
		Game.until(() => Game.shows("ここではゲームの遊び方を説明します。"));
	}

	[Fact]
	public void theEntryTestSceneRegistersAndGoesHome()
	{
		Game.boot(true, "EntryTestScene");
		Game.run(30);
		Game.tap(0, 0);
		// feedText returns false while no keyboard is open, so the wait ends only once the tap at
		// the centre has opened the name entry; it then types the name and closes it.
		Game.until(() => TouchScreenKeyboard.feedText("試験"));
		Game.press("決定");
		Game.until(() => SceneManager.m_nowScene is LoginBonusScene, 3000);
		Assert.Equal("試験", PlayerPrefs.GetString("USER_NAME"));
		Assert.Equal("試験", UserInfo.NAME);
		Assert.True(FilePackerManager.checkExist("Script/tutorial/tutorial_001.bytes"));
	}

	[Fact]
	public void theDebugSceneShowsItsMenu()
	{
		Game.boot(true, "DebugScene");
		Game.run(2);
		Assert.True(Game.shows("<DEBUG MENU>") && Game.shows("TITLE_SCENE"));
	}

	[Fact]
	public void theStageCreateScreensMountTheDebugPacksAndShowTheStageSettings()
	{
		Game.boot();
		string dir = System.IO.Directory.CreateTempSubdirectory().FullName;
		System.IO.Directory.CreateDirectory(dir + "/MapData");
		System.IO.File.WriteAllBytes(dir + "/MapData/000011.bytes", new byte[] { 11 });
		// The pack is stored as DebugResource/Pack_001.dat before the stage creation scene boots,
		// and the checks below expect that scene to have mounted it.
		Assert.True(FileManager.createDirectryCaches("DebugResource") && FileManager.saveByteDataCaches("DebugResource/Pack_001.dat", GameServer.buildPack(dir)));
		Game.boot(false, "StageCerateStartScene");
		Game.until(() => SceneManager.m_nowScene is StageCreateLoadScene);
		Assert.True(Game.shows("ステージファイル名") && Game.shows("MODE : 通常"));
		Assert.True(ResourceBinder.m_outsideFlag);
		// The single byte 11 written into MapData/000011.bytes comes back through
		// FilePackerManager, which shows that the pack is readable.
		Assert.Equal(new byte[] { 11 }, FilePackerManager.getBytes("MapData/000011.bytes"));
	}

	// SS5 アニメ: パーツ 1 つ (セル 64x32) が 2 フレームで x 0 から 100 へ (シーケンス 0 と 1 は同じ)
	static byte[] ss5()
	{
		// BinaryWriter writes each value little-endian with no padding, so the byte layout is
		// exactly the order of these writes.
		var m = new System.IO.MemoryStream();
		var w = new System.IO.BinaryWriter(m);
		foreach (int v in new[] { 1, 1, 2, 2, 0, 0, 0 }) w.Write(v);		// ファイル, セル, シーケンス, TRS, 頂点, UV, ユーザーデータの数
		// The texture path is padded with zero bytes to exactly 64 bytes; arrow is the name of the
		// png that the test copies into the tex folder.
		w.Write(System.Text.Encoding.ASCII.GetBytes("../tex/arrow".PadRight(64, '\0')));
		// The 64 and 32 are the cell size that the final assertion finds as size 64x32.
		w.Write(0); w.Write((short)0); w.Write((short)0); w.Write((short)64); w.Write((short)32); w.Write(0f); w.Write(0f); w.Write(0f);
		for (int s = 0; s < 2; s++)
		{
			w.Write(1); w.Write(1); w.Write(2); w.Write(0);					// 下位シーケンス 1, パーツ 1, フレーム 2, ループ
			w.Write(new byte[32]); w.Write((short)-1); w.Write((byte)1); w.Write((byte)1); w.Write((short)0); w.Write((short)0);
			w.Write((ushort)(SS5Anime.PARTS_CELL | SS5Anime.PARTS_TRS));
			w.Write((short)0); w.Write((short)0); w.Write((ushort)0); w.Write((ushort)1);
		}
		// There are two TRS records of seven floats each, and their first values, 0 and 100,
		// become the quad centres x 0 and x 100 checked at the end.
		foreach (float x in new[] { 0f, 100f }) foreach (float v in new[] { x, 0f, 0f, 1f, 1f, 0f, 0f }) w.Write(v);
		w.Write((byte)0);
		return m.ToArray();
	}

	[Fact]
	public void theTestAnimeScenePlaysItsAnimation()
	{
		Game.boot();
		string dir = System.IO.Directory.CreateTempSubdirectory().FullName;
		System.IO.Directory.CreateDirectory(dir + "/Graphics/effect_gacha/anim");
		System.IO.Directory.CreateDirectory(dir + "/Graphics/effect_gacha/tex");
		System.IO.File.WriteAllBytes(dir + "/Graphics/effect_gacha/anim/gacha_arrow.bytes", ss5());
		System.IO.File.Copy(System.AppContext.BaseDirectory + "Resources/Graphics/Image/white01.png", dir + "/Graphics/effect_gacha/tex/arrow.png");
		Assert.True(FileManager.createDirectryCaches("Test") && FileManager.saveByteDataCaches("Test/anim.dat", GameServer.buildPack(dir)));
		// The new pack is mounted by hand in place of the pack list, and the outside flag that the
		// stage creation test saw set is set here before the test animation scene boots.
		FilePackerManager.initPack();
		FilePackerManager.addPack("Test/anim.dat");
		ResourceBinder.m_outsideFlag = true;
		Game.boot(false, "TestAnimeScene");
		var seen = new System.Collections.Generic.HashSet<string>();
		// The two positions show on different frames, so lines are gathered across frames until
		// both have been seen.
		Game.until(() => { seen.UnionWith(Game.dump().Where(l => l.EndsWith("size 64x32"))); return seen.Count == 2; });	// パックのテクスチャは名前なし
		// An empty texture name leaves two spaces after tex, and ordering by length puts x 0 first
		// because its line is shorter.
		Assert.Equal(new[] { "tex  at (0, 0) size 64x32", "tex  at (100, 0) size 64x32" }, seen.OrderBy(l => l.Length));
	}
}
