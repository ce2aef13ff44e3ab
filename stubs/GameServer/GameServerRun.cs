// Game server stand-in: the API answers for races (the start with its cost, the result with its rewards, growth and records).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	//----------------------------------------
	// ステージ (stageG と stageGu はエリアの "stage" の中、そのエリアも返す)
	//----------------------------------------
	(JsonNode s, JsonNode area) stage(int stid)
	{
		foreach (JsonNode a in tbl("stageG").Concat(tbl("stageM")).Concat(tbl("stageR")).Concat(tbl("stageGu"))) {
			if (I(a, "stageID") == stid) return (a, null);
			JsonNode s = a["stage"]?.AsArray().FirstOrDefault(x => I(x, "stageID") == stid);
			if (s != null) return (s, a);
		}
		throw new Err(404, "ステージが見つかりません。");
	}

	// 回数 k に良い方 (low なら小さい方) を残す
	bool best(User u, string k, int v, bool low = true)
	{
		int o = cnt(u, k);
		if (v == 0 || o != 0 && (low ? v >= o : v <= o)) return false;
		u.cnt[k] = v;
		return true;
	}

	// 与えて { key1, key1a, key2, ... } (なければ入れない)
	void numbered(JsonObject o, string name, List<(int id, int num)> l, string key, JsonArray gi)
	{
		if (l.Count == 0) return;
		JsonObject r = new JsonObject();
		for (int i = 0; i < l.Count; i++) {
			give(l[i], gi);
			r[key + (i + 1)] = l[i].id;
			r[key + (i + 1) + "a"] = l[i].num;
		}
		o[name] = r;
	}

	//----------------------------------------
	// 出発 mode 0:大会 1:サバイバル (1 日 3 回) 2:メダル 3:ゲリラ、コストはエリアかステージの cost
	//----------------------------------------
	JsonObject runStart()
	{
		User u = m_u;
		var (s, a) = stage(N("stid"));
		int cost = I(a ?? s, "cost"), sta = curSta(u);
		if (N("mode") == 1 && plays(u) == 0) throw new Err(402, "本日のプレイ回数が終了しました。");
		if (sta < cost) throw new Err(401, "スタミナが不足しています。");
		if (N("mode") == 1) count(u, "survival");
		setSta(u, sta - cost);
		u.run = ((uint)m_now, N("stid"), N("mode"), Math.Clamp(N("team"), 1, 5), F("ouid") ?? "0");
		return new JsonObject { ["skey"] = u.run.key, ["sta"] = u.sta, ["servertime"] = m_now, ["cmt"] = staTime(u), ["randomplay"] = plays(u), ["rppadd"] = 0 };
	}

	//----------------------------------------
	// 結果 (経験値は走った距離。お金はゴールでステージの gold、途中までは距離の割合)
	//----------------------------------------
	JsonObject runResult()
	{
		User u = m_u;
		var r = u.run;
		if (r.key == 0 || B("skey") != r.key || N("stid") != r.stid) throw new Err(500, "レースの記録がありません。");
		u.run = default;
		var (s, a) = stage(r.stid);
		bool goal = N("goal") == 1;
		int time = goal ? N("time") : 0, dist = N("dist"), grank = N("grank"), rank = u.rank;
		JsonObject before = wallet(new JsonObject());
		JsonArray gi = new JsonArray();
		JsonObject o = new JsonObject { ["getitems"] = gi };

		// 使った装備アイテムの耐久 (0 で消えてチームからも外れる)
		foreach (ulong b in bids("item")) {
			Item it = u.items.Find(i => i.bid == b);
			if (it == null || --it.tou > 0) continue;
			u.items.Remove(it);
			for (int t = 0; t < 5; t++) for (int j = 0; j < 4; j++) for (int k = 2; k < 6; k++) if (u.team5[t, j, k] == b) u.team5[t, j, k] = 0;
		}

		// 走者 (ゲリラはチームの全員を chrs で)
		JsonArray chrs = new JsonArray();
		for (int j = 0; j < (r.mode == 3 ? 4 : 1); j++) {
			Chara p = u.p.Find(c => c.bid == u.team5[r.team - 1, j, 0]), d = u.r.Find(c => c.bid == u.team5[r.team - 1, j, 1]);
			if (p == null || d == null) continue;
			JsonObject e = r.mode == 3 ? new JsonObject() : o;
			e["pbid"] = p.bid; e["p_blv"] = p.lv; e["p_bexp"] = p.exp; e["rbid"] = d.bid; e["r_blv"] = d.lv; e["r_bexp"] = d.exp;
			addExp(p, dist);
			addExp(d, dist);
			e["p_lv"] = p.lv; e["p_exp"] = p.exp; e["p_ability"] = p.abi; e["r_lv"] = d.lv; e["r_exp"] = d.exp;
			if (e != o) chrs.Add(e);
		}
		if (r.mode == 3) o["chrs"] = chrs;

		u.money += goal ? I(s, "gold") : I(s, "gold") * dist / Math.Max(I(s, "distance"), 1000);
		u.medal += N("crys");
		// 宝箱 k はアイテム (種別 3〜6) の k 番目
		List<JsonNode> box = tbl("item").Where(n => I(n, "id") / 10000000 is >= 3 and <= 6).ToList();
		int[] tre = (F("tre") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		for (int k = 0; k < Math.Min(tre.Length, 10); k++) {
			if (tre[k] > 0) o["treasure" + (k + 1)] = new JsonArray(give((I(box[k % box.Count], "id"), tre[k]), gi));
		}
		if (goal) {
			// 初クリアはステージの reward、エリアの全ステージを初クリアしたらエリアの reward
			if (cnt(u, "clear" + r.stid) == 0) {
				u.cnt["clear" + r.stid] = 1;
				numbered(o, "firstclear", pairs(s, "reward"), "reward", gi);
				if (a?["stage"].AsArray().All(x => cnt(u, "clear" + I(x, "stageID")) > 0) == true) numbered(o, "courseclear", pairs(a, "reward"), "reward", gi);
			}
			numbered(o, "goalreward", pairs(s, "greward"), "greward", gi);
			o["dropitem"] = arr(pairs(s, "drop"), x => { grant(u, x.id, 1, gi); return x.id; });
			// 大会の 3 位までは賞品、ゲリラは bonustime までのゴールで bonusreword
			if (r.mode == 0 && grank is >= 1 and <= 3) o["prize"] = new JsonArray(give((asset(3), 4 - grank), gi));
			if (r.mode == 3 && I(s, "bonusreword") != 0 && time <= I(s, "bonustime")) {
				grant(u, I(s, "bonusreword"), 1, gi);
				o["bonus"] = I(s, "bonusreword");
			}
		}

		// 記録: 時間 (期間と日ごと)、サバイバル・メダルは距離、大会は順位・1 位の回数と最速のゴースト
		bool newrec = time > 0 ? best(u, "rec" + r.stid, time) : r.mode is 1 or 2 && best(u, "dist" + r.stid, dist, false);
		if (time > 0) best(u, today + ":rec" + r.stid, time);
		if (r.mode == 0 && goal) {
			best(u, "rank" + r.stid, grank);
			if (grank == 1) count(u, "top" + r.stid);
			if (newrec && F("log") != null) u.log[r.stid] = F("log");
		}

		// 助っ人: フレンドなら友好度 +50 とバディガチャポイント、それ以外はガチャポイント (友好度の gachaPoint)
		User h = r.ouid == "0" ? null : byOuid(r.ouid);
		if (h != null) {
			int lv = I(friendRow(u, h), "level");
			bool f = stat(u, h) == 1;
			if (f) { u.fr[h].exp += 50; h.fr[u].exp += 50; }
			JsonNode fl = friendRow(u, h);
			if (f) u.pgp += I(fl, "gachaPoint"); else u.gp += I(fl, "gachaPoint");
			o[f ? "myhpgp" : "myhgp"] = I(fl, "gachaPoint");
			if (I(fl, "level") > lv) o["friendlvup"] = arr(pairs(fl, "reward"), x => give(x, gi));
			o["friendlv"] = I(fl, "level");
		}

		// ユーザー経験値も距離 (ランクが上がればスタミナ全回復)
		u.exp += dist;
		u.tdist += dist;
		u.rank = Math.Max(u.rank, I(tbl("rankExp").Last(n => I(n, "exp") <= u.exp), "rank"));
		if (u.rank > rank) setSta(u, staMax(u));
		o["uexp"] = u.exp; o["tdist"] = u.tdist; o["rank"] = u.rank; o["sta"] = curSta(u); o["stamax"] = staMax(u); o["friendmax"] = friendMax(u); o["newrec"] = newrec ? 1 : 0;
		wallet(o);
		foreach (var (k, add) in new[] { ("money", "addmoney"), ("ticket_g", "addticketg"), ("water", "addwater"), ("crys", "addcrys"), ("gachap", "addgachap"), ("pgachap", "addpgachap") }) {
			o[add] = o[k].GetValue<int>() - before[k].GetValue<int>();
		}
		return o;
	}
}
