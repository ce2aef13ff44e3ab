using System.Linq;
using UnityEngine;
using Xunit;

// デバッグメニュー (左端から右へなぞる) とテスト用のシーン (GameMain の最初のシーンに選ぶ)
public class DebugTests
{
	static void openDebugMenu()
	{
		for (int i = 0; i <= 10; i++) UnityPlayer.frame((-540 + 24 * i, 0));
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
		Game.until(() => Game.shows("play Sound/bgm_07"));
		Assert.True(Game.shows("BGM_ID : 7"));
		Game.press("SE再生");
		Game.until(() => Game.shows("play Sound/se_01"));
		Game.press("ジングル後");
		Game.until(() => Game.shows("play Sound/jingle_06"));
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
		Assert.True(FileManager.createDirectryCaches("DebugResource") && FileManager.saveByteDataCaches("DebugResource/Pack_001.dat", GameServer.buildPack(dir)));
		Game.boot(false, "StageCerateStartScene");
		Game.until(() => SceneManager.m_nowScene is StageCreateLoadScene);
		Assert.True(Game.shows("ステージファイル名") && Game.shows("MODE : 通常"));
		Assert.True(ResourceBinder.m_outsideFlag);
		Assert.Equal(new byte[] { 11 }, FilePackerManager.getBytes("MapData/000011.bytes"));
	}
}
