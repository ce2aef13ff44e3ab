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
			j["openuid"] = x.o.ouid; j["friendlv"] = I(friendRow(m_u, x.o), "level"); j["friendexp"] = stat(m_u, x.o) == 1 ? m_u.fr[x.o].exp : 0; j["pflag"] = 0; j["regnum"] = x.i + 1;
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

	// フレンド・申請中・申請者
	JsonObject getFriend() { friends(); return new JsonObject { ["data"] = friendList(m_u.fr.Keys) }; }

	JsonObject getOpenUser()
	{
		User o = other(F("ouid"), -1);
		if (o == m_u) throw new Err(403, "自分のIDです。");
		npcAccept(m_u);
		return userInfo(o);
	}

	User other(string ouid, int need)
	{
		User o = byOuid(ouid ?? "") ?? throw new Err(404, "ユーザーが見つかりません。");
		if (need >= 0 && stat(m_u, o) != need) throw new Err(405, "できません。");
		return o;
	}

	// ouid はカンマ区切りで何人でも
	List<User> others(int need) { return (F("ouid") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => other(s, need)).ToList(); }

	void unlink(User o) { m_u.fr.Remove(o); o.fr.Remove(m_u); }

	// フレンドと申請中の数は上限まで (申請した側は枠を取っているので承認で増えない)
	void room(int add)
	{
		if (m_u.fr.Values.Count(f => f.stat is 1 or 2) + add > friendMax(m_u)) throw new Err(406, "フレンド数が上限に達しています。");
	}

	// 相手から申請が来ていればそのままフレンド
	JsonObject friendApply()
	{
		User o = other(F("ouid"), -1);
		if (o == m_u || stat(m_u, o) is 1 or 2) throw new Err(405, "申請できません。");
		room(1);
		if (stat(m_u, o) == 3) link(m_u, o, 1, 1); else link(m_u, o, 2, 3);
		return new JsonObject();
	}

	JsonObject friendAccept()
	{
		List<User> l = others(3);
		room(l.Count);
		l.ForEach(o => link(m_u, o, 1, 1));
		return new JsonObject();
	}
	JsonObject friendDecline() { others(3).ForEach(unlink); return new JsonObject(); }
	JsonObject friendCancel() { others(2).ForEach(unlink); return new JsonObject(); }
	JsonObject friendRelease() { others(1).ForEach(unlink); return new JsonObject(); }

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

	// 他のプレイヤーの最速記録のゴーストと NPC
	JsonObject matching()
	{
		int stid = N("stid");
		List<User> l = m_users.Where(o => o != m_u && o.log.ContainsKey(stid)).Concat(npcs()).ToList();
		return new JsonObject { ["num"] = l.Count, ["data"] = arr(l, n => {
			int rec = n.npc ? record(n, stid, today) : cnt(n, "rec" + stid);
			return new JsonObject { ["frame"] = rec, ["po_id"] = home(n, true).id, ["ri_id"] = home(n, false).id, ["name"] = n.name,
				["rank"] = n.rank, ["ouid"] = uint.Parse(n.ouid), ["fr"] = stat(m_u, n) == 1 ? 1 : 0, ["log"] = n.npc ? ghostLog(n) : n.log[stid] };
		}) };
	}

	//----------------------------------------
	// ランキング (プレイヤーの記録は runResult が回数 "rec" + stid (期間), "日:rec" + stid, "top" + stid に残す)
	//----------------------------------------
	// ステージ stid の記録 (day 0 は期間、top は 1 位の回数) の順位表
	List<(User u, int rec)> board(int stid, int day, bool top = false)
	{
		var l = m_users.Select(o => (u: o, rec: top ? (o.npc ? (m_users.IndexOf(o) * 3 + stid) % 10 : cnt(o, "top" + stid))
			: o.npc ? record(o, stid, day) : cnt(o, (day == 0 ? "" : day + ":") + "rec" + stid))).Where(x => x.rec != 0);
		return (top ? l.OrderByDescending(x => x.rec) : l.OrderBy(x => x.rec)).ToList();
	}

	int place(int stid, int day, bool top = false) { return board(stid, day, top).FindIndex(x => x.u == m_u); }
	static int tier(int place) { return Array.FindLastIndex(TIER, t => t <= place + 1); }
	JsonNode area(int stid) { return tbl("stageG").FirstOrDefault(g => g["stage"].AsArray().Any(s => I(s, "stageID") == stid)); }

	// 受取れる報酬 (デイリーは昨日の記録、期間は終了後)
	string drKey(int stid) { return today - 1 + ":drrew" + stid; }
	string prKey(int stid, int k) { return "prrew" + k + ":" + stid; }
	bool drOk(int stid) { return place(stid, today - 1) >= 0 && cnt(m_u, drKey(stid)) == 0; }
	bool prOk(int stid, int k) { return area(stid) is JsonNode g && L(g, "close_date_ranking") <= m_now && place(stid, 0, k == 1) >= 0 && cnt(m_u, prKey(stid, k)) == 0; }

	JsonObject ranker(User n, string recKey, int rec)
	{
		return new JsonObject { ["name"] = n.name, ["open_uid"] = uint.Parse(n.ouid), ["rank"] = n.rank, ["frnd"] = stat(m_u, n) == 1 ? 1 : 0,
			["poid"] = home(n, true).id, ["riid"] = home(n, false).id, [recKey] = rec, ["modified"] = m_now };
	}

	// y 1 で昨日 (自分の順位があれば報酬も)
	JsonObject getDailyRanking()
	{
		int stid = N("stid"), day = today - N("y"), i = place(stid, day);
		JsonObject o = new JsonObject { ["data"] = arr(board(stid, day), x => ranker(x.u, "fr", x.rec)), ["fr"] = cnt(m_u, day + ":rec" + stid),
			["poid"] = home(m_u, true).id, ["riid"] = home(m_u, false).id };
		if (N("y") == 1 && i >= 0) {
			o["reward"] = tierReward(tier(i));
			o["rewflg"] = cnt(m_u, drKey(stid));
		}
		return o;
	}

	// mode 0:最速記録 1:1位獲得回数 (期間が終わっていれば報酬も)
	JsonObject getPeriodRanking()
	{
		int stid = N("stid"), k = N("mode");
		var b = board(stid, 0, k == 1);
		JsonObject o = new JsonObject { ["data"] = arr(b.Select((x, i) => (x, i)), y => {
			JsonObject j = ranker(y.x.u, k == 1 ? "top" : "fr", y.x.rec);
			j["order"] = y.i + 1;
			return j;
		}) };
		int i = b.FindIndex(x => x.u == m_u);
		if (i < 0) return o;
		o["myrank"] = i + 1; o["myrec"] = b[i].rec; o["mypoid"] = home(m_u, true).id; o["myriid"] = home(m_u, false).id;
		if (L(area(stid), "close_date_ranking") <= m_now) {
			o["reward"] = tierReward(tier(i));
			o["rewflg"] = cnt(m_u, prKey(stid, k));
		}
		return o;
	}

	// 順位ごとの報酬 { iid1..6, iid1n..6n } (1 位, 2〜3 位, 4〜10 位, 11 位〜)
	static readonly int[] TIER = { 1, 2, 4, 11 };

	List<(int id, int num)> tierItems(int t) { return t < 2 ? new() { (asset(1), 2 - t), (asset(3), 2) } : new() { (asset(3), 1) }; }

	JsonObject tierReward(int t)
	{
		var l = tierItems(t);
		JsonObject o = new JsonObject();
		for (int i = 0; i < 6; i++) {
			o["iid" + (i + 1)] = i < l.Count ? l[i].id : 0;
			o["iid" + (i + 1) + "n"] = i < l.Count ? l[i].num : 0;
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

	// prrewp: 開催中のエリアの 3 ステージの最速記録、1 位回数
	JsonObject getRankingRewardNum()
	{
		List<int> dr = tbl("stageG").SelectMany(g => g["stage"].AsArray()).Select(s => I(s, "stageID")).Where(drOk).ToList();
		JsonNode g = tbl("stageG").FirstOrDefault(n => L(n, "open_date_ranking") <= m_now && m_now < L(n, "finish_date_ranking"));
		List<int> p = Enumerable.Range(0, 6).Select(i => g != null && i % 3 < g["stage"].AsArray().Count && prOk(I(g["stage"][i % 3], "stageID"), i / 3) ? 1 : 0).ToList();
		return new JsonObject { ["drrewc"] = dr.Count, ["drrewstid"] = arr(dr, x => x), ["prrewc"] = p.Sum(), ["prrewp"] = arr(p, x => x) };
	}

	JsonObject rankReward(int t)
	{
		JsonArray gi = new JsonArray();
		foreach (var x in tierItems(t)) give(x, gi);
		return wallet(new JsonObject { ["getitems"] = gi });
	}

	JsonObject receiveDRReward()
	{
		int stid = N("stid");
		if (!drOk(stid)) throw new Err(404, "受取れる報酬がありません。");
		m_u.cnt[drKey(stid)] = 1;
		return rankReward(tier(place(stid, today - 1)));
	}

	JsonObject receivePRReward()
	{
		int stid = N("stid"), k = N("kind");
		if (!prOk(stid, k)) throw new Err(404, "受取れる報酬がありません。");
		m_u.cnt[prKey(stid, k)] = 1;
		return rankReward(tier(place(stid, 0, k == 1)));
	}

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
