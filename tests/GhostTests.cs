using System.Linq;
using System.Text.Json;
using Xunit;

// ゴースト: runResult.php の log に送る形 (Base64) と matching.php で戻った形、大会のレースの走者
public class GhostTests
{
	[Fact]
	public void aRankingRaceReadsBackTheGhostsTheServerSaved()
	{
		Game.newPlayer("幽霊");
		Game.press("ラン");
		Game.until(() => Game.inScene<StageSelectScene>());
		Game.run(30);
		Game.press("大会モード");
		Game.run(30);
		Game.press("11");
		Game.until(() => Game.inScene<PreparationScene>());
		string[] npcs = { "タロウ", "ハナコ", "ケンジ", "ユキ", "ソラ" };
		// Where keeps only the NPC names in the ghost list's own order, so the test needs each NPC
		// once and in this order.
		Assert.Equal(npcs, RunGhostManager.getGhostList().Select(g => g.m_name).Where(npcs.Contains));
		Game.press("走者確認");
		Game.until(() => Game.shows("ハナコ"));
	}

	static string fields(GhostData g)
	{
		// Serialises the fields of each part to JSON, so two ghosts are compared by content and
		// not by reference.
		return JsonSerializer.Serialize(new object[] { g.name, g.m_pdata, g.m_rdata, g.m_uadata, g.runnerSaveInfo }, new JsonSerializerOptions { IncludeFields = true });
	}

	[Fact]
	public void aGhostComesBackFromItsBase64AsItWasSavedAndOnlyInItsOwnVersion()
	{
		GhostData g = new GhostData { name = "走者", m_pdata = new RunPorterData { m_id = 10000003, m_lv = 12, m_ability = 2, m_kpAdd = 5, m_spdAdd = 7, m_itemSlot = 2 },
			m_rdata = new RunRiderData { m_id = 20000004, m_lv = 9, m_skillLv = 3 }, m_uadata = new RunUserAbilityData(), runnerSaveInfo = new RunnerSaveInfo { m_startDashFlag = 1 } };
		g.m_pdata.m_itemID[1] = 30000001;
		g.m_uadata.m_support[8] = -4;
		RunnerSaveInfo r = g.runnerSaveInfo;
		// 3000 key bytes in runs of 97 that cycle through 0, 1 and 2; e.g. i = 100 gives 100 / 97
		// = 1, so the byte is 1.
		r.m_keyList.AddRange(Enumerable.Range(0, 3000).Select(i => (byte)(i / 97 % 3)));
		r.m_damageCategoryList.Add(2); r.m_damagePowList.Add(30); r.m_damageFrameList.Add(1234);
		r.m_skillUseValueList.Add(-1); r.m_itemGetFrameList.Add(50); r.m_itemGetCategoryList.Add(4); r.m_itemUseFrameList.Add(60); r.m_itemUseCategoryList.Add(-1);
		string log = GhostFileManager.encord_Base64(g);
		Assert.Equal(fields(g), fields(GhostFileManager.decord_Base64(log)));

		// Undoes the Base64 and the LZSS, changes the first byte to 2 and compresses the data
		// again; decord_Binary must refuse it and return null.
		byte[] raw = FileManager.decompressByteLZSS(System.Convert.FromBase64String(log));
		raw[0] = 2;
		Assert.Null(GhostFileManager.decord_Binary(FileManager.compressByteLZSS(raw)));
	}
}
