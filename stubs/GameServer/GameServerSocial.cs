// Game server stand-in: the API answers for friends, helpers, ghost races, rankings and the transfer code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	//----------------------------------------
	// 他のユーザー
	//----------------------------------------
	// 名前・ランク・ホームのポーターとライダー
	JsonObject userInfo(User o)
	{
		Chara p = home(o, true), r = home(o, false);
		return new JsonObject { ["name"] = o.name, ["rank"] = o.rank, ["lastlogin"] = o.lastLogin, ["stat"] = stat(m_u, o),
			["p_id"] = p.id, ["p_level"] = p.lv, ["p_abi"] = p.abi, ["p_spa"] = p.spd, ["p_kpa"] = p.kp, ["p_item"] = p.slot,
			["r_id"] = r.id, ["r_level"] = r.lv, ["r_abi"] = r.abi, ["r_sklv"] = r.sk, ["r_kpa"] = r.kp, ["r_item"] = r.slot };
	}

	JsonArray friendList(IEnumerable<User> l)
	{
		return arr(l.Select((o, i) => (o, i)), x => {
			JsonObject j = userInfo(x.o);
			j["openuid"] = x.o.ouid; j["friendlv"] = 1; j["friendexp"] = 0; j["pflag"] = 0; j["regnum"] = x.i + 1;
			j["created"] = x.o.fr.TryGetValue(m_u, out Fr f) ? f.t : 0;
			j["ua"] = uaOf(x.o);
			return j;
		});
	}

	IEnumerable<User> friends()
	{
		npcAccept(m_u);
		return m_u.fr.Where(kv => kv.Value.stat == 1).Select(kv => kv.Key).ToList();
	}

	// フレンド num 人とそれ以外 nfnum 人
	JsonObject getHelper()
	{
		return new JsonObject { ["data"] = friendList(friends().Take(N("num")).Concat(m_users.Where(o => o != m_u && stat(m_u, o) != 1).Take(N("nfnum")))) };
	}

	JsonObject getPair() { return new JsonObject { ["data"] = friendList(friends().Take(N("num"))) }; }

	JsonObject getOpenUser()
	{
		User o = other(-1);
		if (o == m_u) throw new Err(403, "自分のIDです。");
		npcAccept(m_u);
		return userInfo(o);
	}

	User other(int need)
	{
		User o = byOuid(F("ouid") ?? "") ?? throw new Err(404, "ユーザーが見つかりません。");
		if (need >= 0 && stat(m_u, o) != need) throw new Err(405, "できません。");
		return o;
	}

	void unlink(User o) { m_u.fr.Remove(o); o.fr.Remove(m_u); }

	// 相手から申請が来ていればそのままフレンド
	JsonObject friendApply()
	{
		User o = other(-1);
		if (o == m_u || stat(m_u, o) is 1 or 2) throw new Err(405, "申請できません。");
		if (stat(m_u, o) == 3) link(m_u, o, 1, 1); else link(m_u, o, 2, 3);
		return new JsonObject();
	}

	JsonObject friendAccept() { link(m_u, other(3), 1, 1); return new JsonObject(); }
	JsonObject friendDecline() { unlink(other(3)); return new JsonObject(); }
	JsonObject friendCancel() { unlink(other(2)); return new JsonObject(); }
	JsonObject friendRelease() { unlink(other(1)); return new JsonObject(); }

	//----------------------------------------
	// ゴースト (NPC の走り: 入力なしの記録を LZSS の素の形で)
	//----------------------------------------
	string ghostLog(User n)
	{
		Chara p = home(n, true), r = home(n, false);
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write(1);
		w.Write(n.name);
		foreach (int v in new[] { p.id, p.lv, p.abi, p.kp, p.spd, p.slot, 0, 0, 0, 0, r.id, r.lv, r.abi, r.sk, r.kp, r.slot, 0, 0, 0, 0 }) w.Write(v);
		for (int i = 0; i < 18; i++) w.Write(0);	// アビリティ
		w.Write((byte)0);
		for (int i = 0; i < 9; i++) w.Write(0);	// 入力・お邪魔・スキル・アイテムの記録の件数
		List<byte> lz = new List<byte>();
		byte[] b = ms.ToArray();
		for (int i = 0; i < b.Length; i++) {
			if (i % 8 == 0) lz.Add(0xFF);
			lz.Add(b[i]);
		}
		return Convert.ToBase64String(lz.ToArray());
	}

	IEnumerable<User> npcs() { return m_users.Where(o => o.npc); }

	// NPC のステージ stid の記録 (分×10000 + 秒×100 + 1/100秒、1〜2 分)
	int record(User n, int stid, int day)
	{
		int t = 6000 + (m_users.IndexOf(n) * 7919 + stid * 104729 + day * 613) % 6000;
		return t / 6000 * 10000 + t / 100 % 60 * 100 + t % 100;
	}

	JsonObject matching()
	{
		return new JsonObject { ["num"] = npcs().Count(), ["data"] = arr(npcs(), n => {
			int rec = record(n, N("stid"), today);
			return new JsonObject { ["frame"] = (rec / 10000 * 6000 + rec % 10000) * 60 / 100, ["po_id"] = home(n, true).id, ["ri_id"] = home(n, false).id, ["name"] = n.name,
				["rank"] = n.rank, ["ouid"] = uint.Parse(n.ouid), ["fr"] = stat(m_u, n) == 1 ? 1 : 0, ["log"] = ghostLog(n) };
		}) };
	}

	//----------------------------------------
	// ランキング (記録は NPC のもの。自分の記録はまだない)
	//----------------------------------------
	JsonObject ranker(User n, string recKey, int rec)
	{
		return new JsonObject { ["name"] = n.name, ["open_uid"] = uint.Parse(n.ouid), ["rank"] = n.rank, ["frnd"] = stat(m_u, n) == 1 ? 1 : 0,
			["poid"] = home(n, true).id, ["riid"] = home(n, false).id, [recKey] = rec, ["modified"] = m_now };
	}

	// y 1 で昨日
	JsonObject getDailyRanking()
	{
		int day = today - N("y");
		return new JsonObject { ["data"] = arr(npcs().OrderBy(n => record(n, N("stid"), day)), n => ranker(n, "fr", record(n, N("stid"), day))), ["fr"] = 0 };
	}

	// mode 0:最速記録 1:1位獲得回数
	JsonObject getPeriodRanking()
	{
		bool top = N("mode") == 1;
		Func<User, int> rec = n => top ? (m_users.IndexOf(n) * 3 + N("stid")) % 10 : record(n, N("stid"), 0);
		var l = top ? npcs().OrderByDescending(rec) : npcs().OrderBy(rec);
		return new JsonObject { ["data"] = arr(l.Select((n, i) => (n, i)), x => {
			JsonObject o = ranker(x.n, top ? "top" : "fr", rec(x.n));
			o["order"] = x.i + 1;
			return o;
		}) };
	}

	// 順位ごとの報酬 { iid1..6, iid1n..6n } (1 位, 2〜3 位, 4〜10 位, 11 位〜)
	static readonly int[] TIER = { 1, 2, 4, 11 };

	JsonObject tierReward(int t)
	{
		int[] id = t < 2 ? new[] { asset(1), asset(3) } : new[] { asset(3) }, num = t < 2 ? new[] { 2 - t, 2 } : new[] { 1 };
		JsonObject o = new JsonObject();
		for (int i = 0; i < 6; i++) {
			o["iid" + (i + 1)] = i < id.Length ? id[i] : 0;
			o["iid" + (i + 1) + "n"] = i < id.Length ? num[i] : 0;
		}
		return o;
	}

	JsonObject getDRReward()
	{
		JsonObject r = new JsonObject();
		for (int i = 0; i < TIER.Length; i++) r[TIER[i].ToString()] = tierReward(i);
		return new JsonObject { ["reward"] = r };
	}

	JsonObject getPRReward()
	{
		return new JsonObject { ["reward"] = arr(Enumerable.Range(0, TIER.Length), i => {
			JsonObject o = tierReward(i);
			o["rank"] = TIER[i];
			return o;
		}) };
	}

	JsonObject getRankingRewardNum() { return new JsonObject { ["drrewc"] = 0, ["prrewc"] = 0 }; }
	JsonObject receiveDRReward() { throw new Err(404, "受取れる報酬がありません。"); }
	JsonObject receivePRReward() { throw new Err(404, "受取れる報酬がありません。"); }

	//----------------------------------------
	// 引継ぎ (コードは 14 日有効。引継ぐと元の端末の uuid は 802)
	//----------------------------------------
	JsonObject makeTransCode()
	{
		m_u.trc = 1000000000L + m_rnd.Next(1000000000);
		m_u.trcExp = m_now + 1209600;
		return new JsonObject { ["transcode"] = m_u.trc, ["servertime"] = m_now };
	}

	JsonObject getTransCode()
	{
		JsonObject o = new JsonObject();
		if (m_u.trc != 0) { o["transcode"] = m_u.trc; o["expire"] = m_u.trcExp; }
		return o;
	}

	JsonObject inherit()
	{
		User u = m_users.Find(x => !x.npc && x.ouid == F("ouid") && x.cuid == F("cuid")) ?? throw new Err(401, "IDが違います。");
		if (u.trc == 0 || u.trcExp < m_now) throw new Err(402, "引継コードがありません。");
		if (u.trc.ToString() != F("trc")) throw new Err(403, "引継コードが違います。");
		m_gone.Add(u.uuid);
		u.uuid = Guid.NewGuid().ToString("N");
		u.tuid = null;
		u.trc = 0;
		return new JsonObject { ["uuid"] = u.uuid, ["name"] = u.name };
	}
}
