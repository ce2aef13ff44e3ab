/*
 * Tests resource packs. The title downloads a pack once, and later boots use the saved copy. A
 * pack published later is downloaded on the way home and mounted. savePack builds a pack from a
 * folder through GameServer.buildPack and saves it in the caches for FilePacker and
 * FilePackerManager to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Text;
using Xunit;

// リソース: タイトルのダウンロード、リソース更新のダウンロードシーン、パックの形式 (サーバーが書き FilePacker が読む)
public class ResourceTests
{
	[Fact]
	public void theTitleDownloadsThePackOnceAndLaterStartsReadTheSavedOne()
	{
		Game.newPlayer("資料一");
		string saved = FileManager.getMountPathCaches("Resource/Package00001.dat");
		// The saved pack equals what the server serves.
		Assert.Equal(new WWW(Game.server.url + "Package00001.dat").bytes, File.ReadAllBytes(saved));
		DateTime written = File.GetLastWriteTimeUtc(saved);

		Game.boot(false);
		Game.until(() => Game.shows("Version"));
		Game.tap(0, 0);
		Game.until(() => SceneManager.m_nowScene is not TitleScene, 3000);
		// An unchanged write time shows the pack wasn't downloaded again.
		Assert.Equal(written, File.GetLastWriteTimeUtc(saved));
		Assert.Equal(saved, FilePackerManager.m_packList[0].m_mountPath);
		Assert.True(ResourceBinder.m_outsideFlag);
	}

	[Fact]
	public void aPackPublishedLaterIsDownloadedOnTheWayHomeAndMounted()
	{
		Game.newPlayer("資料二");
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "news.txt"), "新しいリソース");
		GameServer.publishResource(dir);
		Game.press("受け取り");
		Game.press("戻る");
		// Leaving the present box goes through the download scene.
		Game.until(() => { Game.tap(0, 0); return SceneManager.m_nowScene is ResourceDownLoadScene; });
		Game.until(() => Game.inScene<MenuHomeScene>());
		// The pack's name uses the resource version in five digits; e.g. version 2 gives
		// Package00002.dat.
		Assert.True(File.Exists(FileManager.getMountPathCaches(string.Format("Resource/Package{0:00000}.dat", int.Parse(UserInfo.RESOURCE_DATA_VERSION)))));
		Assert.Equal("新しいリソース", Encoding.UTF8.GetString(FilePackerManager.getBytes("news.txt")));
	}

	// フォルダを書いたパックを保存領域に置く
	static void savePack(string name, Dictionary<string, byte[]> files)
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		foreach (var f in files)
		{
			// Creates the subfolders a nested key needs.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f.Key)));
			File.WriteAllBytes(Path.Combine(dir, f.Key), f.Value);
		}
		Assert.True(FileManager.createDirectryCaches("Test") && FileManager.saveByteDataCaches("Test/" + name, GameServer.buildPack(dir)));
	}

	[Fact]
	public void aPackGivesBackEachFileByItsPathAndNothingForOtherPaths()
	{
		Game.boot();
		// The files cover bytes past 255, nested folders, an empty file and a 32-character name.
		var files = new Dictionary<string, byte[]> {
			["top.bin"] = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray(),
			["Sub/Deep/leaf.txt"] = Encoding.UTF8.GetBytes("葉"),
			["Sub/empty.dat"] = new byte[0],
			["Sub/" + new string('n', 32)] = new byte[] { 1, 2, 3 },
		};
		savePack("a.dat", files);
		FilePacker pack = new FilePacker();
		Assert.True(pack.load("Test/a.dat"));
		foreach (var f in files) Assert.Equal(f.Value, pack.getBytes(f.Key));
		// Folder names, partial paths and longer names all return null.
		foreach (string other in new[] { "Sub", "Sub/Deep", "leaf.txt", "Sub/leaf.txt", "Sub/Deep/leaf.tx", "top.bin2" }) Assert.Null(pack.getBytes(other));
		Assert.False(new FilePacker().load("Test/none.dat"));
	}

	[Fact]
	public void mountedPacksAreSearchedTogether()
	{
		Game.boot();
		savePack("a.dat", new Dictionary<string, byte[]> { ["Script/a.bytes"] = new byte[] { 1 } });
		savePack("b.dat", new Dictionary<string, byte[]> { ["Script/b.bytes"] = new byte[] { 2 } });
		FilePackerManager.initPack();
		Assert.True(FilePackerManager.addPack("Test/a.dat") && FilePackerManager.addPack("Test/b.dat"));
		Assert.False(FilePackerManager.addPack("Test/none.dat"));
		Assert.True(FilePackerManager.checkExist("Script/a.bytes") && FilePackerManager.checkExist("Script/b.bytes"));
		// The value comes from b.dat, the pack that holds that path.
		Assert.Equal(new byte[] { 2 }, FilePackerManager.getBytes("Script/b.bytes"));
		Assert.False(FilePackerManager.checkExist("Script/c.bytes"));
		Assert.Null(FilePackerManager.getBytes("Script/c.bytes"));
		// Called again at the end, so the packs added here don't stay mounted for later tests.
		FilePackerManager.initPack();
	}
}
