// Game server stand-in: the API answers for the account, box, teams, gacha, shops, presents and missions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class GameServer
{
	//----------------------------------------
	// 起動・アカウント
	//----------------------------------------
	JsonObject judgeVersion()
	{
		return new JsonObject();
	}

	JsonObject createUser()
	{
		User u = newUser(F("name"));
		link(m_users[0], u, 2, 3);	// NPC から申請が来ている
		addPost(u, I(tbl("porter")[1], "id"), "ご登録ありがとうございます。");
		return new JsonObject { ["uuid"] = u.uuid, ["openuid"] = u.ouid, ["closeuid"] = u.cuid };
	}

	JsonObject getTuid()
	{
		User u = m_users.Find(x => x.uuid == F("uuid")) ?? throw new Err(500, "ユーザーが見つかりません。");
		u.tuid = Guid.NewGuid().ToString("N");
		return new JsonObject { ["tuid"] = u.tuid };
	}

	JsonObject getMasterVer() { return new JsonObject { ["masv"] = "1", ["mas_url"] = url + "master.json" }; }
	// 手元のリソースが古ければ 1 と配布リソース (公開したパックすべて) の一覧。res_ver は公開したパックの数
	JsonObject checkResource()
	{
		int n;
		lock (s_packs) n = s_packs.Count;
		JsonObject o = new JsonObject { ["masv"] = "1", ["res_ver"] = n.ToString() };
		if (F("resv") == n.ToString()) return o;
		var ids = Enumerable.Range(1, n);
		o["sts"] = 1;
		o["ress"] = arr(ids, i => i); o["types"] = arr(ids, i => 1); o["vers"] = arr(ids, i => 1); o["crcs"] = arr(ids, i => 0);
		o["resUrl"] = new JsonObject(ids.Select(i => KeyValuePair.Create(i.ToString(), (JsonNode)(url + packName(i)))));
		return o;
	}

	// 日の最初の確認でログインボーナス (10 日周期、ゴールドと 5 日ごとにスフィア・他の日はスタミナ回復薬) を受取りBOXへ送る
	JsonObject loginCheck()
	{
		User u = m_u;
		JsonObject o = new JsonObject();
		if (u.lastDay != today) {
			u.clogin = u.lastDay == today - 1 ? u.clogin + 1 : 1;
			u.login++;
			u.lastDay = today;
			count(u, "login");
			int d = (u.clogin - 1) % 10 + 1, money = asset(3), sphere = asset(1);
			Func<int, int> item2 = x => x % 5 == 0 ? sphere : 30090501;
			addPost(u, money, "ログインボーナスです。");
			addPost(u, item2(d), "ログインボーナスです。");
			o["lbonus"] = new JsonArray(new JsonObject { ["day"] = d, ["cday"] = u.clogin, ["item1"] = money, ["item1a"] = 1, ["item2"] = item2(d), ["item2a"] = 1,
				["map"] = arr(Enumerable.Range(1, 10), x => new JsonObject { ["item1"] = money, ["item2"] = item2(x) }) });
		}
		u.lastLogin = m_now;
		o["pn"] = posts(u).Count();
		o["farnum"] = u.fr.Values.Count(f => f.stat == 3);
		o["dmrw"] = MISSION.Count(m => m.d == 1 && achieved(u, m) && !received(u, m));
		o["mmrw"] = MISSION.Count(m => m.d == 0 && achieved(u, m) && !received(u, m));
		o["servertime"] = m_now;
		o["newsids"] = new JsonArray();
		o["lastc"] = m_now;
		return o;
	}

	JsonObject getUserData()
	{
		User u = m_u;
		JsonObject o = new JsonObject {
			["name"] = u.name, ["openuid"] = u.ouid, ["closeuid"] = u.cuid, ["tutoflg"] = u.tuto,
			["gachap"] = u.gp, ["pgachap"] = u.pgp, ["medal"] = u.medal, ["water"] = u.water, ["rank"] = u.rank, ["exp"] = u.exp,
			["sta"] = curSta(u), ["stamax"] = staMax(u), ["money"] = u.money, ["friendmaxadd"] = 0,
			["randomplay"] = plays(u), ["rppadd"] = 0, ["rppmax"] = 3, ["nowtime"] = m_now, ["statime"] = staTime(u), ["team"] = u.team, ["teammax"] = 5,
			["homepb"] = home(u, true).bid, ["homerb"] = home(u, false).bid, ["homegr"] = u.homegr, ["homegn"] = u.homegn,
			["days"] = today - dayOf(u.created) + 1, ["logincount"] = u.login, ["clogincount"] = u.clogin, ["tdist"] = u.tdist, ["drrewc"] = 0,
			["teams"] = teams() };
		return userAbility(maxes(o));
	}

	JsonObject setUserName() { m_u.name = F("name"); return new JsonObject(); }
	JsonObject setTutorialFlag() { m_u.tuto = N("tf"); return new JsonObject(); }
	JsonObject getTelop() { return new JsonObject { ["stable"] = new JsonArray(new JsonObject { ["text"] = "バディランナーへようこそ！" }), ["news"] = new JsonArray() }; }
	JsonObject getCampaign() { return new JsonObject { ["campaign"] = new JsonArray() }; }

	// 大会ステージと自分の最速記録・最高順位、サバイバルステージと自分の最長距離、ゲリラステージと自分の最速記録
	JsonObject getMAG()
	{
		JsonNode g = tbl("stageG").DeepClone();
		foreach (JsonNode s in g.AsArray().SelectMany(a => a["stage"].AsArray())) {
			s["recordTime"] = cnt(m_u, "rec" + I(s, "stageID"));
			s["recordRank"] = cnt(m_u, "rank" + I(s, "stageID"));
		}
		JsonNode r = tbl("stageR").DeepClone(), gu = tbl("stageGu").DeepClone();
		foreach (JsonNode s in r.AsArray()) s["recordDist"] = cnt(m_u, "dist" + I(s, "stageID"));
		foreach (JsonNode s in gu.AsArray().SelectMany(a => a["stage"].AsArray())) s["recordTime"] = cnt(m_u, "rec" + I(s, "stageID"));
		return new JsonObject { ["stageG"] = g, ["stageR"] = r, ["stageGu"] = gu };
	}

	// k 1:ポーター 2:ライダー { "ID": 入手済みなら 1 }
	JsonObject getAlbum()
	{
		JsonObject d = new JsonObject();
		foreach (JsonNode n in tbl(N("k") == 1 ? "porter" : "rider")) d[I(n, "id").ToString()] = m_u.album.Contains(I(n, "id")) ? 1 : 0;
		return new JsonObject { ["data"] = d };
	}

	//----------------------------------------
	// ユーザーアビリティ
	//----------------------------------------
	// { "ID": 場所 }
	static JsonObject uaOf(User u)
	{
		JsonObject ua = new JsonObject();
		foreach (var kv in u.ua) ua[kv.Key.ToString()] = kv.Value;
		return ua;
	}

	JsonObject userAbility(JsonObject o)
	{
		o["ua"] = uaOf(m_u);
		o["uafr"] = m_u.uafr;
		return o;
	}

	JsonObject getUserAbility() { return userAbility(new JsonObject()); }

	// pl 0 で外す
	JsonObject setUA()
	{
		if (N("pl") == 0) m_u.ua.Remove(N("ua")); else m_u.ua[N("ua")] = N("pl");
		return new JsonObject();
	}

	// 開放したマスを閉じる (リセット) にはスフィア 1 個
	JsonObject setUAFr()
	{
		if ((m_u.uafr & ~N("uafr")) != 0 && !spend(m_u, 1)) throw new Err(406, "スフィアが不足しています。");
		m_u.uafr = N("uafr");
		return new JsonObject { ["uafr"] = m_u.uafr, ["ticket_g"] = m_u.stoneG, ["ticket_p"] = m_u.stoneP };
	}

	//----------------------------------------
	// BOX
	//----------------------------------------
	JsonObject getPorter() { return new JsonObject { ["porter"] = arr(m_u.p, c => box(c, true)) }; }
	JsonObject getRider() { return new JsonObject { ["rider"] = arr(m_u.r, c => box(c, false)) }; }
	JsonObject getItemBox() { return new JsonObject { ["itembox"] = arr(m_u.items, i => new JsonObject { ["ib_id"] = i.bid, ["kind"] = i.id / 10000000, ["iid"] = i.id, ["tou"] = i.tou, ["create"] = i.t }) }; }
	JsonObject getItems() { return new JsonObject { ["items"] = arr(m_u.sp, kv => new JsonObject { ["iid"] = kv.Key, ["num"] = kv.Value, ["create"] = 0 }) }; }

	static JsonObject box(Chara c, bool p)
	{
		JsonObject o = chara(c, p, p ? "pb_id" : "rb_id", p ? "po_id" : "ri_id");
		o["lock"] = c.lk;
		o["create"] = c.t;
		return o;
	}

	// 売値: 個体は 価格 + (Lv-1)×価格/10
	JsonObject chrSell()
	{
		List<Chara> l = N("k") == 1 ? m_u.p : m_u.r;
		List<Chara> sold = bids("bids").Select(b => find(l, b)).ToList();
		int add = sold.Sum(c => I(row(c.id), "price") + (c.lv - 1) * (I(row(c.id), "price") / 10));
		l.RemoveAll(sold.Contains);
		m_u.money += add;
		count(m_u, "sell");
		return new JsonObject { ["money"] = m_u.money, ["addmoney"] = add };
	}

	JsonObject itemSell()
	{
		List<Item> sold = bids("ibids").Select(b => find(m_u.items, b)).ToList();
		int add = sold.Sum(it => I(row(it.id), "price"));
		m_u.items.RemoveAll(sold.Contains);
		m_u.money += add;
		return new JsonObject { ["money"] = m_u.money, ["addmoney"] = add };
	}

	JsonObject itemsSell()
	{
		var l = spList("itids");
		foreach (var x in l) take(m_u, x.id, x.num);
		int add = l.Sum(x => I(row(x.id), "price") * x.num);
		m_u.money += add;
		return new JsonObject { ["money"] = m_u.money, ["addmoney"] = add };
	}

	// m 1:ロック 2:解除
	JsonObject @lock() { find(N("k") == 1 ? m_u.p : m_u.r, B("bid")).lk = N("m") == 1 ? 1 : 0; return new JsonObject(); }

	// スフィア 1 個でレベル +1
	JsonObject forceLevelUp()
	{
		Chara c = find(N("kind") == 1 ? m_u.p : m_u.r, B("bid"));
		if (c.lv >= maxLv(c.id)) throw new Err(401, "これ以上レベルを上げられません。");
		if (!spend(m_u, 1)) throw new Err(406, "スフィアが不足しています。");
		c.lv++;
		c.exp = 0;
		count(m_u, "levelup");
		return new JsonObject { ["level"] = c.lv, ["exp"] = c.exp, ["ability"] = c.abi, ["ticket_g"] = m_u.stoneG, ["ticket_p"] = m_u.stoneP };
	}

	// 強化: 素材キャラの経験値 強化経験値 + (Lv-1)×強化経験値/10 (同じキャラ 2 倍、タイプか好みが同じなら 1.5 倍) と水 (1m で 1)
	// 費用は素材キャラ 1 体に 強化費 + (Lv-1)×強化費/10、アイテムはコスト。水は最大 Lv までに要る分だけ使う
	JsonObject powerUp()
	{
		User u = m_u;
		bool p = N("kind") == 1;
		List<Chara> l = p ? u.p : u.r;
		Chara c = find(l, B("base"));
		JsonNode m = row(c.id);
		List<Chara> mate = bids("mate").Select(b => find(l, b)).ToList();
		List<Item> items = bids("item").Select(b => find(u.items, b)).ToList();
		var sp = spList("itemsp");
		int gold = mate.Count * (I(m, "enhanceMoney") + (c.lv - 1) * (I(m, "enhanceMoney") / 10)) + items.Sum(i => I(row(i.id), "cost")) + sp.Sum(x => I(row(x.id), "cost") * x.num);
		if (u.money < gold) throw new Err(406, "ゴールドが不足しています。");
		if (u.water < N("water")) throw new Err(406, "経験値の水が不足しています。");
		Func<JsonNode, IEnumerable<int>> type = n => (n["type"]?.AsArray() ?? new JsonArray()).Select(V).Where(t => t != 0);
		int exp = mate.Sum(x => {
			JsonNode d = row(x.id);
			int e = I(d, "enhanceExp") + (x.lv - 1) * (I(d, "enhanceExp") / 10);
			return x.id == c.id ? e * 2 : (p ? type(m).Intersect(type(d)).Any() : I(m, "favor") == I(d, "favor")) ? e * 3 / 2 : e;
		});
		int water = Math.Clamp(needExp(c) - exp, 0, N("water"));
		l.RemoveAll(mate.Contains);
		u.items.RemoveAll(items.Contains);
		foreach (var x in sp) take(u, x.id, x.num);
		u.money -= gold;
		u.water -= water;
		addExp(c, exp + water);
		JsonObject o = p ? getPorter() : getRider();
		o["itembox"] = getItemBox()["itembox"].DeepClone();
		o["items"] = getItems()["items"].DeepClone();
		o["gold"] = u.money; o["water"] = u.water; o["waterremain"] = N("water") - water; o["success"] = 0;
		return o;
	}

	// 進化: 費用 強化費×レア度×(100-Lv)、進化素材 (特殊アイテム) と素材キャラ mate を使う
	JsonObject evol()
	{
		bool p = N("kind") == 1;
		List<Chara> l = p ? m_u.p : m_u.r;
		Chara c = find(l, B("base"));
		JsonNode m = row(c.id);
		int to = I(m, "evolveID"), gold = I(m, "enhanceMoney") * I(m, "rarity") * (100 - c.lv);
		if (to == 0) throw new Err(401, "進化できません。");
		if (m_u.money < gold) throw new Err(406, "ゴールドが不足しています。");
		List<Chara> mate = bids("mate").Select(b => find(l, b)).ToList();
		var need = (m["evolveItem"]?.AsArray() ?? new JsonArray()).Select((n, i) => (id: V(n), num: V(m["evolveItemCount"][i]))).Where(x => x.id != 0).ToList();
		if (need.Any(x => m_u.sp.GetValueOrDefault(x.id) < x.num)) throw new Err(405, "進化素材が不足しています。");
		JsonObject items = new JsonObject();
		foreach (var x in need) {
			take(m_u, x.id, x.num);
			items[x.id.ToString()] = m_u.sp.GetValueOrDefault(x.id);
		}
		l.RemoveAll(mate.Contains);
		m_u.money -= gold;
		c.id = to;
		m_u.album.Add(to);
		count(m_u, "evol");
		JsonObject o = new JsonObject { [p ? "po_id" : "ri_id"] = to, ["gold"] = m_u.money, ["items"] = items };
		if (!p) o["skilllv"] = c.sk;
		return o;
	}

	//----------------------------------------
	// チーム (gr は 1 から、num は 0 から)
	//----------------------------------------
	static readonly string[] SLOT = { "porter", "rider", "pitem1", "pitem2", "ritem1", "ritem2" };

	JsonArray teams()
	{
		JsonArray a = new JsonArray();
		for (int t = 0; t < 5; t++) {
			JsonObject o = new JsonObject();
			for (int s = 0; s < 6; s++) o[SLOT[s]] = arr(Enumerable.Range(0, 4), j => m_u.team5[t, j, s]);
			a.Add(o);
		}
		return a;
	}

	JsonObject getTeam() { return new JsonObject { ["teams"] = teams() }; }

	JsonObject setTeam()
	{
		int g = N("gr") - 1;
		for (int j = 0; j < 4; j++) {
			string k = F("num") == null ? j.ToString() : N("num") == j ? "" : null;
			if (k == null) continue;
			m_u.team5[g, j, 0] = B("pbid" + k);
			m_u.team5[g, j, 1] = B("rbid" + k);
		}
		return new JsonObject();
	}

	JsonObject equipItem()
	{
		string[] k = { "pibn1", "pibn2", "ribn1", "ribn2" };
		for (int s = 0; s < 4; s++) m_u.team5[N("gr") - 1, N("num"), s + 2] = B(k[s]);
		return new JsonObject();
	}

	JsonObject teamExchange()
	{
		int g = N("gr"), a = N("a"), b = N("b");
		for (int s = 0; s < 6; s++) (m_u.team5[g - 1, a, s], m_u.team5[g - 1, b, s]) = (m_u.team5[g - 1, b, s], m_u.team5[g - 1, a, s]);
		if (m_u.homegr == g) m_u.homegn = m_u.homegn == a ? b : m_u.homegn == b ? a : m_u.homegn;
		return new JsonObject { ["homegn"] = m_u.homegn };
	}

	JsonObject setUsingTeam() { m_u.team = N("gr"); return new JsonObject(); }
	JsonObject setHomePR() { m_u.homegr = N("gr"); m_u.homegn = N("num"); return new JsonObject(); }

	//----------------------------------------
	// スタミナ回復 m 1:スフィア 2〜4:回復薬 1/4, 1/2, MAX (30090501〜03)
	//----------------------------------------
	JsonObject costRecovery()
	{
		int m = N("m"), max = staMax(m_u), cur = curSta(m_u);
		JsonObject o = new JsonObject();
		if (m == 1) {
			if (cur >= max) throw new Err(402, "すでに最大値です。");
			if (!spend(m_u, 1)) throw new Err(406, "スフィアが不足しています。");
			setSta(m_u, max);
		} else {
			int id = 30090499 + m;
			if (!take(m_u, id, 1)) throw new Err(404, "回復薬がありません。");
			setSta(m_u, cur + (m == 4 ? max : max * (m - 1) / 4));
			o["iid"] = id;
			o["num"] = m_u.sp.GetValueOrDefault(id);
		}
		o["ticket_g"] = m_u.stoneG; o["ticket_p"] = m_u.stoneP;
		o["sta"] = m_u.sta; o["servertime"] = m_now; o["cmt"] = staTime(m_u);
		return o;
	}

	// サバイバルの今日の残りプレイ回数 (1 日 3 回)
	int plays(User u) { return Math.Max(0, 3 - cnt(u, today + ":survival")); }

	JsonObject testCostMax() { setSta(m_u, staMax(m_u)); return new JsonObject { ["cost"] = m_u.sta, ["now"] = m_now, ["randomplay"] = 3 }; }

	//----------------------------------------
	// 拡張 k 1〜3:BOX 4:フレンド 5:魔法の瓶 (スフィア 1 個) 6:魔法の瓶 (魔法の粉 30090701)
	//----------------------------------------
	static readonly int[] EXT_ADD = { 0, 5, 5, 5, 5, 1000 }, EXT_MAX = { 0, 1000, 1000, 1000, 70, 100000000 };

	JsonObject maxes(JsonObject o)
	{
		User u = m_u;
		o["stone_g"] = u.stoneG; o["stone_p"] = u.stoneP; o["porterboxmax"] = u.max[1]; o["riderboxmax"] = u.max[2]; o["itemboxmax"] = u.max[3];
		o["friendmax"] = friendMax(u); o["watermax"] = u.max[5];
		return o;
	}

	JsonObject extension()
	{
		int k = N("k"), i = Math.Min(k, 5);
		JsonObject o = new JsonObject();
		if (m_u.max[i] + EXT_ADD[i] > EXT_MAX[i]) throw new Err(402, "これ以上拡張できません。");
		if (k == 6) {
			if (!take(m_u, 30090701, 1)) throw new Err(404, "魔法の粉がありません。");
			o["iid"] = 30090701;
			o["num"] = m_u.sp.GetValueOrDefault(30090701);
		} else if (!spend(m_u, 1)) {
			throw new Err(406, "スフィアが不足しています。");
		}
		m_u.max[i] += EXT_ADD[i];
		return maxes(o);
	}

	//----------------------------------------
	// ガチャ (グループの種別 1:ポーター 2:ライダー それ以外:両方)
	//----------------------------------------
	static readonly int[] RATE = { 0, 60, 25, 10, 4, 1, 1, 1 };	// レア度ごとの確率 (%)

	JsonObject getGachaMaster() { return new JsonObject { ["gachaGroup"] = tbl("gachaGroup").DeepClone(), ["servertime"] = m_now }; }

	JsonNode gacha(int gid)
	{
		return tbl("gachaGroup").SelectMany(g => g["gachaDataList"]?.AsArray() ?? new JsonArray()).FirstOrDefault(d => I(d, "id") == gid) ?? throw new Err(404, "ガチャが見つかりません。");
	}

	// 進化後の姿は出ない
	List<JsonNode> lineup(int kind)
	{
		List<JsonNode> all = (kind == 1 ? tbl("porter") : kind == 2 ? tbl("rider") : tbl("porter").Concat(tbl("rider"))).ToList();
		HashSet<int> evolved = all.Select(n => I(n, "evolveID")).ToHashSet();
		return all.Where(n => !evolved.Contains(I(n, "id"))).ToList();
	}

	int draw(List<JsonNode> l)
	{
		var byR = l.GroupBy(n => I(n, "rarity")).ToList();
		int x = m_rnd.Next(byR.Sum(g => RATE[g.Key]));
		foreach (var g in byR) {
			if ((x -= RATE[g.Key]) < 0) return I(g.ElementAt(m_rnd.Next(g.Count())), "id");
		}
		return I(l[0], "id");
	}

	JsonObject getGachaInfo()
	{
		var byR = lineup(I(gacha(N("gid")), "kind")).GroupBy(n => I(n, "rarity")).ToList();
		JsonObject chr = new JsonObject(), rate = new JsonObject();
		foreach (var g in byR) {
			chr[g.Key.ToString()] = arr(g, n => I(n, "id"));
			rate[g.Key.ToString()] = RATE[g.Key] * 10000 / byR.Sum(x => RATE[x.Key]);	// 出るレア度の中の確率 (0.01% 単位)
		}
		return new JsonObject { ["chr"] = chr, ["rate"] = rate, ["inc"] = new JsonArray(), ["lim"] = new JsonArray() };
	}

	// 有償スフィア / スフィア (無償から) / ガチャポイント (ペアはバディガチャポイント) で回す
	JsonObject execGacha()
	{
		User u = m_u;
		JsonNode g = gacha(N("gid"));
		long open = L(g, "open_date"), close = L(g, "close_date");
		if (m_now < open || close != 0 && m_now >= close) throw new Err(201, "公開期間が終了しています。");
		int kind = I(g, "kind"), pay = I(g, "sphere_pay"), n = kind == 4 ? Math.Max(1, N("count")) : Math.Max(1, I(g, "charaCount")), point = I(g, "point") * (kind == 4 ? n : 1);	// 無料は回数 count の分
		if (u.stoneP < pay || (kind == 3 ? u.pgp : u.gp) < point || !spend(u, I(g, "sphere_free"))) throw new Err(205, "スフィアかポイントが不足しています。");
		u.stoneP -= pay;
		if (kind == 3) u.pgp -= point; else u.gp -= point;
		JsonArray res = new JsonArray();
		List<JsonNode> l = lineup(kind);
		for (int i = n; i > 0; i--) {
			int id = draw(l);
			bool p = id / 10000000 == 1;
			JsonObject c = chara(newChara(u, id), p, p ? "pbid" : "rbid", p ? "poid" : "riid");
			c["lock"] = 0;
			res.Add(c);
			u.hist.Add((I(g, "id"), id, m_now));
		}
		User pair = byOuid(F("pairouid") ?? "");
		if (kind == 3 && pair != null) {
			JsonObject c = new JsonObject();
			foreach (var kv in chara(home(pair, true), true, null, "poid")) c["p_" + kv.Key] = kv.Value.DeepClone();
			res.Add(c);
		}
		count(u, "gacha");
		return new JsonObject { ["ticket_g"] = u.stoneG, ["ticket_p"] = u.stoneP, ["gachap"] = u.gp, ["pgachap"] = u.pgp, ["result"] = res };
	}

	// 新しい順
	JsonObject getGachaHist()
	{
		return new JsonObject { ["data"] = arr(m_u.hist.AsEnumerable().Reverse().Take(N("num")), h => new JsonObject {
			["gid"] = h.gid, ["kind"] = h.id / 10000000, [h.id / 10000000 == 1 ? "po_id" : "ri_id"] = h.id, ["created"] = h.t }) };
	}

	//----------------------------------------
	// ショップ 1:クリスタル 2:アイテム(通常) 3〜9:アイテム(日〜土曜、スフィアかショップ鍵 30090301 で当日開放)
	//----------------------------------------
	static readonly string[] SHOP = { "クリスタルショップ", "アイテムショップ（通常）", "アイテムショップ（日曜）", "アイテムショップ（月曜）", "アイテムショップ（火曜）",
		"アイテムショップ（水曜）", "アイテムショップ（木曜）", "アイテムショップ（金曜）", "アイテムショップ（土曜）" };

	bool shopOpen(int id) { return id < 3 || cnt(m_u, today + ":shop" + id) > 0; }

	JsonObject getShop()
	{
		JsonArray a = new JsonArray();
		for (int id = 1; id <= 9; id++) {
			if ((id == 1 ? 1 : 2) != N("kind")) continue;
			a.Add(new JsonObject { ["shopid"] = id, ["name"] = SHOP[id - 1], ["sort"] = id, ["kind"] = id == 1 ? 1 : 2, ["week"] = Math.Max(id - 2, 0), ["sphere"] = id > 2 ? 1 : 0,
				["pre"] = 1, ["open_time"] = 0, ["close_time"] = 0, ["open_date"] = 0, ["close_date"] = 2000000000, ["active"] = shopOpen(id) ? 1 : 0 });
		}
		return new JsonObject { ["shop"] = a, ["servertime"] = m_now };
	}

	// 商品: クリスタルでレア度 3 以上のポーター・ライダー、ゴールドでアイテム、日替わりはスフィア 1 個で 1 日 1 回 (どれも販売期限なし: toff 1)
	List<(int mdid, int iid, int pay, int price, int limit)> merch(int shop)
	{
		var l = new List<(int, int, int, int, int)>();
		foreach (JsonNode n in shop == 1 ? tbl("porter").Concat(tbl("rider")) : tbl("item")) {
			int id = I(n, "id"), k = id / 10000000;
			if (shop == 1 ? I(n, "rarity") < 3 : shop == 2 ? k < 3 || k > 6 : k != 3) continue;
			l.Add((shop * 10000 + l.Count + 1, id, shop == 1 ? 1 : shop == 2 ? 0 : 2, shop == 1 ? I(n, "rarity") * 1000 : shop == 2 ? Math.Max(I(n, "price") * 2, 100) : 1, shop > 2 ? 1 : 0));
		}
		return l;
	}

	JsonObject getMerch()
	{
		return new JsonObject { ["merchan"] = arr(merch(N("shopid")), m => {
			JsonObject o = new JsonObject { ["mdid"] = m.mdid, ["iid"] = m.iid, ["pay"] = m.pay, ["price"] = m.price, ["toff"] = 1, ["limit"] = m.limit };
			if (m.limit > 0) { o["bought"] = cnt(m_u, today + ":buy" + m.mdid); o["daily"] = 1; }
			return o;
		}) };
	}

	JsonObject buyItem()
	{
		User u = m_u;
		int mdid = N("mdid");
		var m = merch(mdid / 10000).Find(x => x.mdid == mdid);
		if (m.mdid == 0) throw new Err(404, "対象外の商品です。");
		if (!shopOpen(mdid / 10000)) throw new Err(402, "販売期間外の商品です。");
		if (m.limit > 0 && cnt(u, today + ":buy" + mdid) >= m.limit) throw new Err(403, "購入回数の上限です。");
		bool ok = m.pay == 0 ? u.money >= m.price : m.pay == 1 ? u.medal >= m.price : m.pay == 2 ? spend(u, m.price) : u.stoneP >= m.price;
		if (!ok) throw new Err(406, "不足しています。");
		if (m.pay == 0) u.money -= m.price; else if (m.pay == 1) u.medal -= m.price; else if (m.pay == 3) u.stoneP -= m.price;
		JsonArray gi = new JsonArray();
		grant(u, m.iid, 1, gi);
		count(u, "buy");
		u.cnt[today + ":buy" + mdid] = cnt(u, today + ":buy" + mdid) + 1;
		JsonObject o = wallet(new JsonObject { ["getitems"] = gi });
		o["coin"] = u.medal;
		return o;
	}

	// iu 1:ショップ鍵を使う 0:スフィア 1 個
	JsonObject openShop()
	{
		JsonObject o = new JsonObject();
		if (N("iu") == 1) {
			if (!take(m_u, 30090301, 1)) throw new Err(404, "アイテムがありません。");
			o["30090301"] = m_u.sp.GetValueOrDefault(30090301);
		} else if (!spend(m_u, 1)) {
			throw new Err(406, "スフィアが不足しています。");
		}
		m_u.cnt[today + ":shop" + N("shid")] = 1;
		o["ticket_g"] = m_u.stoneG;
		o["ticekt_p"] = m_u.stoneP;	// 読む側の綴りのまま
		return o;
	}

	//----------------------------------------
	// スフィア購入 (レシートの productId の数を有償スフィアに足す、同じ注文は 304)
	//----------------------------------------
	static readonly int[] SPHERE = { 1, 5, 12, 25, 52, 110 }, YEN = { 120, 600, 1200, 2400, 4800, 9800 };

	JsonObject getAccStatus() { return new JsonObject(); }

	JsonObject getAccItems()
	{
		return new JsonObject { ["data"] = arr(Enumerable.Range(0, SPHERE.Length), i => new JsonObject {
			["product_id"] = "jp.co.eldavia.br.sphere" + SPHERE[i], ["inst"] = "スフィア" + SPHERE[i] + "個", ["price"] = YEN[i], ["icon_id"] = i + 1, ["sphere"] = SPHERE[i] }) };
	}

	JsonObject confirmReceipt()
	{
		JsonElement d = JsonDocument.Parse(F("signed_data")).RootElement;
		string order = "order:" + d.GetProperty("orderId").GetString();
		if (cnt(m_u, order) > 0) throw new Err(304, "処理済みです。");
		int i = Array.FindIndex(SPHERE, s => "jp.co.eldavia.br.sphere" + s == d.GetProperty("productId").GetString());
		if (i < 0) throw new Err(404, "商品が見つかりません。");
		m_u.cnt[order] = 1;
		m_u.stoneP += SPHERE[i];
		return new JsonObject { ["ticket_p"] = m_u.stoneP, ["addticketp"] = SPHERE[i] };
	}

	//----------------------------------------
	// 受取りBOX (1 件 1 個、期限 30 日)
	//----------------------------------------
	void addPost(User u, int iid, string msg)
	{
		if (iid != 0) u.post.Add(new Post { id = ++m_bid, iid = iid, name = (string)row(iid)?["name"] ?? "", msg = msg, t = m_now });
	}

	IEnumerable<Post> posts(User u) { return u.post.Where(p => p.rec == 0 && p.t + 2592000 > m_now); }

	static JsonObject post(Post p)
	{
		JsonObject o = new JsonObject { ["id"] = p.id, ["iid"] = p.iid, ["name"] = p.name, ["msg"] = p.msg, ["created"] = p.t, ["limit"] = p.t + 2592000 };
		if (p.rec != 0) o["received"] = p.rec;
		return o;
	}

	JsonObject getPost() { return new JsonObject { ["data"] = arr(posts(m_u).Take(N("num")), post) }; }
	JsonObject getPostHist() { return new JsonObject { ["data"] = arr(m_u.post.Where(p => p.rec != 0).TakeLast(N("num")), post) }; }

	JsonObject receivePost()
	{
		JsonArray data = new JsonArray();
		foreach (ulong id in bids("ids")) {
			Post p = posts(m_u).FirstOrDefault(x => x.id == id);
			if (p == null) continue;
			p.rec = m_now;
			JsonArray gi = new JsonArray();
			grant(m_u, p.iid, 1, gi);
			JsonObject d = new JsonObject { ["id"] = p.id };
			foreach (string k in new[] { "pb_id", "rb_id", "ib_id" }) {
				if (gi.Count > 0 && gi[0][k] != null) d[k] = gi[0][k].DeepClone();
			}
			if (p.iid / 10000000 == 3) d["is_id"] = p.iid;
			data.Add(d);
		}
		return wallet(new JsonObject { ["data"] = data });
	}

	JsonObject testPostbox()
	{
		int iid = F("iid") == null ? asset(3) : N("iid");
		for (int i = Math.Max(N("cnt"), 1); i > 0; i--) addPost(m_u, iid, "テスト送信です。");
		return new JsonObject();
	}

	//----------------------------------------
	// ミッション d 0:通常 1:デイリー (進み具合は回数から)
	//----------------------------------------
	record Mis(int id, int d, string inst, string key, int goal, int pre);
	static readonly Mis[] MISSION = {
		new Mis(1, 0, "ガチャを1回まわそう", "gacha", 1, 0), new Mis(2, 0, "ガチャを10回まわそう", "gacha", 10, 1), new Mis(3, 0, "ポーターかライダーを売却しよう", "sell", 1, 0),
		new Mis(4, 0, "レベルアップさせよう", "levelup", 1, 0), new Mis(5, 0, "進化させよう", "evol", 1, 0), new Mis(6, 0, "フレンドを作ろう", "friend", 1, 0),
		new Mis(101, 1, "ログインしよう", "login", 1, 0), new Mis(102, 1, "ガチャをまわそう", "gacha", 1, 0), new Mis(103, 1, "ショップで買い物をしよう", "buy", 1, 0) };

	int week { get { return (int)DateTimeOffset.FromUnixTimeSeconds(m_now).ToLocalTime().AddHours(-5).DayOfWeek; } }
	string misKey(Mis m, string k) { return m.d == 1 ? today + ":" + k : k; }
	int prog(User u, Mis m) { return Math.Min(cnt(u, misKey(m, m.key)), m.goal); }
	bool achieved(User u, Mis m) { return prog(u, m) >= m.goal; }
	bool received(User u, Mis m) { return cnt(u, misKey(m, "mis" + m.id)) > 0; }

	// 通常はスフィア、デイリーはゴールド
	int misIid(Mis m) { return asset(m.d == 1 ? 3 : 1); }
	JsonArray misReward(Mis m) { return new JsonArray(new JsonObject { ["iid"] = misIid(m), ["num"] = 1 }); }

	JsonObject getMission()
	{
		var l = MISSION.Where(m => m.d == N("d") && !received(m_u, m) && (m.pre == 0 || received(m_u, MISSION.First(x => x.id == m.pre))));
		return new JsonObject { ["mission"] = arr(l, m => new JsonObject { ["id"] = m.id, ["inst"] = m.inst, ["kind"] = m.d, ["week"] = week,
			["pre"] = m.pre, ["prog"] = prog(m_u, m), ["goal"] = m.goal, ["achieve"] = achieved(m_u, m) ? 1 : 0, ["reward"] = misReward(m) }) };
	}

	JsonObject getAcMission()
	{
		var l = MISSION.Where(m => m.d == N("d") && received(m_u, m));
		return new JsonObject { ["mission"] = arr(l, m => new JsonObject { ["id"] = m.id, ["inst"] = m.inst, ["week"] = week, ["pre"] = m.pre, ["reward"] = misReward(m) }) };
	}

	JsonObject receiveMisRew()
	{
		var m = MISSION.FirstOrDefault(x => x.id == N("mid") && x.d == N("d"));
		if (m == null || m.d == 1 && long.TryParse(F("utc"), out long utc) && dayOf(utc) != today) throw new Err(404, "期限が終了しています。");
		if (!achieved(m_u, m) || received(m_u, m)) throw new Err(405, "受取れません。");
		m_u.cnt[misKey(m, "mis" + m.id)] = 1;
		JsonArray gi = new JsonArray();
		grant(m_u, misIid(m), 1, gi);
		return wallet(new JsonObject { ["reward"] = misReward(m), ["getitems"] = gi });
	}
}
