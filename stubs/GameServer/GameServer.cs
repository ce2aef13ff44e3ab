// Game server stand-in: answers the game's PHP API on 127.0.0.1 from its own in-memory state and master.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

//=========================================
// ゲームサーバーの代役 (API ごとの処理は GameServerApi.cs)
//=========================================
public partial class GameServer : IDisposable
{
	//----------------------------------------
	// エラー経路 (テストと example 用)
	//----------------------------------------
	static readonly Dictionary<string, int> s_fail = new Dictionary<string, int>();

	// 次のその API ("execGacha" など) の呼び出しに sts を返す
	public static void failNext(string api, int sts) { lock (s_fail) s_fail[api] = sts; }
	public static long timeShift;	// 時計を進める秒数 (日をまたぐ例とテスト)

	//----------------------------------------
	// 状態
	//----------------------------------------
	class Chara { public ulong bid; public int id, lv = 1, exp, slot, abi, spd, kp, sk = 1, lk; public long t; }
	class Item { public ulong bid; public int id, tou; public long t; }
	class Post { public ulong id; public int iid; public string name, msg; public long t, rec; }
	class Fr { public int stat, exp; public long t; }	// stat 1:フレンド 2:申請中 3:申請者、exp 友好度

	class User
	{
		public string uuid, tuid, name, ouid, cuid;
		public bool npc;
		public int tuto, stoneG, stoneP, gp, pgp, medal, water, rank = 1, exp, money, sta, team = 1, homegr = 1, homegn, login, clogin, lastDay, uafr, tdist;
		public int[] max = { 0, 100, 100, 100, 0, 1000 };	// 上限 1:ポーターBOX 2:ライダーBOX 3:アイテムBOX 4:フレンドの拡張分 5:魔法の瓶
		public (uint key, int stid, int mode, int team, string ouid) run;	// 走行中のレース
		public Dictionary<int, string> log = new Dictionary<int, string>();	// ステージごとの最速記録のゴースト
		public long staT, created, lastLogin, trc, trcExp;
		public List<Chara> p = new List<Chara>(), r = new List<Chara>();
		public List<Item> items = new List<Item>();
		public Dictionary<int, int> sp = new Dictionary<int, int>(), ua = new Dictionary<int, int>();
		public ulong[,,] team5 = new ulong[5, 4, 6];	// チーム, 走者, porter rider pitem1 pitem2 ritem1 ritem2
		public Dictionary<User, Fr> fr = new Dictionary<User, Fr>();
		public List<Post> post = new List<Post>();
		public List<(int gid, int id, long t)> hist = new List<(int, int, long)>();
		public HashSet<int> album = new HashSet<int>();
		public Dictionary<string, int> cnt = new Dictionary<string, int>();	// 回数 ("gacha", "日:gacha", "mis1", "日:shop3" ...)
	}

	readonly HttpListener m_listener = new HttpListener();
	readonly string m_masterText;
	readonly JsonNode m_master;
	readonly List<User> m_users = new List<User>();
	readonly HashSet<string> m_gone = new HashSet<string>();	// 引継ぎ済みの uuid
	readonly Random m_rnd = new Random(1);
	ulong m_bid;
	NameValueCollection m_f;
	User m_u;
	long m_now;

	public string url { get; }

	//----------------------------------------
	// 起動と終了
	//----------------------------------------
	public static GameServer start(int port = 0) { return new GameServer(port); }

	GameServer(int port)
	{
		m_masterText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "master.json"));
		m_master = JsonNode.Parse(m_masterText);
		lock (s_packs) if (s_packs.Count == 0) publishResource();
		m_now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		createNpc();
		if (port == 0) {
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
		}
		url = "http://127.0.0.1:" + port + "/";
		m_listener.Prefixes.Add(url);
		m_listener.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext c;
				try { c = m_listener.GetContext(); } catch (Exception) { return; }
				serve(c);
			}
		}) { IsBackground = true }.Start();
	}

	public void Dispose() { m_listener.Close(); }

	//----------------------------------------
	// 1 件の要求 (GET master.json とリソースパックはそのまま返す)
	//----------------------------------------
	void serve(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath.TrimStart('/');
		byte[] b = pack(path) ?? Encoding.UTF8.GetBytes(path == "master.json" ? m_masterText
			: answer(path.Replace(".php", ""), HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd())).ToJsonString());
		c.Response.ContentType = pack(path) != null ? "application/octet-stream" : "application/json; charset=utf-8";
		c.Response.OutputStream.Write(b, 0, b.Length);
		c.Response.Close();
	}

	class Err : Exception { public int sts; public Err(int s, string msg) : base(msg) { sts = s; } }

	// API 名と同じ名前のメソッドが答える (sts は 0 を足す)
	JsonObject answer(string api, NameValueCollection f)
	{
		lock (this) {
			m_f = f;
			m_now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + timeShift;
			try {
				int sts;
				lock (s_fail) { if (s_fail.Remove(api, out sts)) throw new Err(sts, "エラーが発生しました。(" + sts + ")"); }
				if (m_gone.Contains(F("uuid") ?? "")) throw new Err(802, "引継済みです。");
				m_u = null;
				if (F("tuid") != null) m_u = m_users.Find(u => u.tuid == F("tuid")) ?? throw new Err(800, "再接続してください。");
				MethodInfo m = GetType().GetMethod(api, BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
				if (m?.ReturnType != typeof(JsonObject)) throw new Err(500, "不明なAPIです。");
				JsonObject o = (JsonObject)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
				if (!o.ContainsKey("sts")) o["sts"] = 0;
				return o;
			} catch (Err e) {
				return new JsonObject { ["sts"] = e.sts, ["msg"] = e.Message };
			} catch (Exception e) {
				return new JsonObject { ["sts"] = 500, ["msg"] = e.Message };
			}
		}
	}

	//----------------------------------------
	// 要求の項目
	//----------------------------------------
	string F(string k) { return m_f[k]; }
	int N(string k) { int.TryParse(m_f[k], out int v); return v; }
	ulong B(string k) { ulong.TryParse(m_f[k], out ulong v); return v; }
	IEnumerable<ulong> bids(string k) { return (F(k) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(ulong.Parse); }

	// k: ID,個数,ID,個数... の特殊アイテム (所持数を確かめる)
	List<(int id, int num)> spList(string k)
	{
		int[] v = (F(k) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		var l = Enumerable.Range(0, v.Length / 2).Select(i => (id: v[i * 2], num: v[i * 2 + 1])).ToList();
		if (l.Any(x => m_u.sp.GetValueOrDefault(x.id) < x.num)) throw new Err(404, "対象が見つかりません。");
		return l;
	}

	//----------------------------------------
	// マスターデータ (テーブル名: [ レコード ], キーは m_ を除いたフィールド名)
	//----------------------------------------
	JsonArray tbl(string name) { return m_master[name]?.AsArray() ?? new JsonArray(); }
	JsonNode row(int id) { return tbl(id / 10000000 == 1 ? "porter" : id / 10000000 == 2 ? "rider" : "item").FirstOrDefault(n => I(n, "id") == id); }
	static int I(JsonNode n, string k) { return V(n?[k]); }
	static long L(JsonNode n, string k) { return (long)((double?)n?[k] ?? 0); }
	static int V(JsonNode n) { return (int)((double?)n ?? 0); }
	// 種別 7 の ID (700001xx 無償スフィア, 02 有償, 03 ゴールド, 04 ガチャP, 05 バディガチャP, 06 水, 07 クリスタル)
	int asset(int kind) { return I(tbl("item").FirstOrDefault(n => I(n, "id") / 100 == 700000 + kind), "id"); }
	JsonNode rankRow(int rank) { return tbl("rankExp").LastOrDefault(n => I(n, "rank") <= rank); }

	int maxLv(int id)
	{
		int r = I(row(id), "rarity");
		JsonNode t = tbl("lvExp").FirstOrDefault(n => (double?)n["rarityExp"]?[r] == 0);
		return t == null ? 99 : I(t, "level");
	}

	// Lv lv から次の Lv までの経験値
	int lvExp(int lv, int id) { return V(tbl("lvExp").Last(n => I(n, "level") <= lv)["rarityExp"][I(row(id), "rarity")]); }

	// 最大 Lv までの残りの経験値
	int needExp(Chara c) { return Enumerable.Range(c.lv, maxLv(c.id) - c.lv).Sum(l => lvExp(l, c.id)) - c.exp; }

	// 経験値を足してレベルを上げる (最大 Lv では 0)
	void addExp(Chara c, int add)
	{
		int lv = c.lv;
		for (c.exp += add; c.lv < maxLv(c.id) && c.exp >= lvExp(c.lv, c.id); c.lv++) c.exp -= lvExp(c.lv, c.id);
		if (c.lv >= maxLv(c.id)) c.exp = 0;
		if (c.lv > lv) count(m_u, "levelup");
	}

	// マスターの報酬 key[] と key + "Num"[] の組
	static List<(int id, int num)> pairs(JsonNode n, string key)
	{
		return (n?[key]?.AsArray() ?? new JsonArray()).Select((x, i) => (id: V(x), num: V(n[key + "Num"]?[i]))).Where(x => x.id != 0).ToList();
	}

	//----------------------------------------
	// 日付 (日替わりは地方時 5:00)
	//----------------------------------------
	static int dayOf(long t) { return (int)(DateTimeOffset.FromUnixTimeSeconds(t).ToLocalTime().AddHours(-5).Date.Ticks / TimeSpan.TicksPerDay); }
	int today { get { return dayOf(m_now); } }

	int cnt(User u, string k) { u.cnt.TryGetValue(k, out int v); return v; }
	void count(User u, string k) { u.cnt[k] = cnt(u, k) + 1; u.cnt[today + ":" + k] = cnt(u, today + ":" + k) + 1; }

	//----------------------------------------
	// スタミナ (180 秒で 1 回復)
	//----------------------------------------
	int staMax(User u) { return Math.Max(I(rankRow(u.rank), "cost"), 20); }
	int friendMax(User u) { return Math.Max(I(rankRow(u.rank), "friend"), 10) + u.max[4]; }
	int curSta(User u) { return u.sta >= staMax(u) ? u.sta : (int)Math.Min(staMax(u), u.sta + (m_now - u.staT) / 180); }
	long staTime(User u) { return curSta(u) >= staMax(u) ? m_now : u.staT + (staMax(u) - u.sta) * 180L; }
	void setSta(User u, int v) { u.sta = v; u.staT = m_now; }

	//----------------------------------------
	// ユーザー
	//----------------------------------------
	// 最初のポーターとライダー (i 番目) を持たせて 1 チーム目に入れる
	User newUser(string name, int i = 0)
	{
		User u = new User { uuid = Guid.NewGuid().ToString("N"), name = name, ouid = (123456000 + m_users.Count).ToString(), cuid = m_rnd.Next().ToString("X8"),
			created = m_now, lastLogin = m_now, staT = m_now, money = 10000, stoneG = 5, medal = 5000 };
		u.sta = staMax(u);
		u.team5[0, 0, 0] = newChara(u, I(tbl("porter")[i % tbl("porter").Count], "id")).bid;
		u.team5[0, 0, 1] = newChara(u, I(tbl("rider")[i % tbl("rider").Count], "id")).bid;
		m_users.Add(u);
		return u;
	}

	// フレンドや助っ人やゴーストの相手になる NPC
	void createNpc()
	{
		string[] names = { "タロウ", "ハナコ", "ケンジ", "ユキ", "ソラ" };
		for (int i = 0; i < names.Length; i++) {
			User n = newUser(names[i], i);
			n.npc = true;
			n.rank = i * 5 + 5;
			n.lastLogin = m_now - i * 3600;
		}
	}

	Chara newChara(User u, int id)
	{
		Chara c = new Chara { bid = ++m_bid, id = id, slot = I(row(id), "itemMin"), t = m_now };
		(id / 10000000 == 1 ? u.p : u.r).Add(c);
		u.album.Add(id);
		return c;
	}

	static Chara find(List<Chara> l, ulong bid) { return l.Find(c => c.bid == bid) ?? throw new Err(404, "対象が見つかりません。"); }
	static Item find(List<Item> l, ulong bid) { return l.Find(i => i.bid == bid) ?? throw new Err(404, "対象が見つかりません。"); }

	// ホームのポーター (true) かライダー
	Chara home(User u, bool p)
	{
		ulong b = u.team5[u.homegr - 1, u.homegn, p ? 0 : 1];
		List<Chara> l = p ? u.p : u.r;
		return l.Find(c => c.bid == b) ?? l[0];
	}

	User byOuid(string ouid) { return m_users.Find(u => u.ouid == ouid); }
	int stat(User u, User o) { return u.fr.TryGetValue(o, out Fr f) ? f.stat : 0; }

	// 友好度の行 (フレンドでなければ Lv 0)
	JsonNode friendRow(User u, User o) { return tbl("friendshipLv").Last(n => stat(u, o) == 1 ? I(n, "level") >= 1 && I(n, "exp") <= u.fr[o].exp : I(n, "level") == 0); }

	void link(User a, User b, int sa, int sb)
	{
		a.fr[b] = new Fr { stat = sa, t = m_now };
		b.fr[a] = new Fr { stat = sb, t = m_now };
		if (sa == 1) { count(a, "friend"); count(b, "friend"); }
	}

	// NPC は申請を受けたら、申請した人が次にフレンドを見るまでに承認している
	void npcAccept(User u)
	{
		foreach (User o in u.fr.Keys.ToList()) {
			if (o.npc && u.fr[o].stat == 2) link(u, o, 1, 1);
		}
	}

	//----------------------------------------
	// スフィア (無償から使う) と特殊アイテム
	//----------------------------------------
	bool spend(User u, int n)
	{
		if (u.stoneG + u.stoneP < n) return false;
		int g = Math.Min(u.stoneG, n);
		u.stoneG -= g;
		u.stoneP -= n - g;
		return true;
	}

	bool take(User u, int id, int n)
	{
		u.sp.TryGetValue(id, out int have);
		if (have < n) return false;
		if (have == n) u.sp.Remove(id); else u.sp[id] = have - n;
		return true;
	}

	//----------------------------------------
	// 入手 (getitems に 1 個ずつ足す。種別 7 は所持数に足すだけ)
	//----------------------------------------
	void grant(User u, int iid, int num, JsonArray gi)
	{
		int kind = iid / 10000000;
		for (int i = 0; i < num && iid != 0; i++) {
			JsonObject e = null;
			if (kind <= 2) {
				e = chara(newChara(u, iid), kind == 1, kind == 1 ? "pb_id" : "rb_id", "iid");
			} else if (kind == 3) {
				u.sp[iid] = u.sp.GetValueOrDefault(iid) + 1;
				e = new JsonObject { ["iid"] = iid, ["is_num"] = 1 };
			} else if (kind <= 6) {
				Item it = new Item { bid = ++m_bid, id = iid, tou = I(row(iid), "tou"), t = m_now };
				u.items.Add(it);
				e = new JsonObject { ["iid"] = iid, ["ib_id"] = it.bid, ["tou"] = it.tou };
			} else {
				int v = I(row(iid), "value");
				switch (iid / 100 % 100) {
				case 1: u.stoneG += v; break;
				case 2: u.stoneP += v; break;
				case 3: u.money += v; break;
				case 4: u.gp += v; break;
				case 5: u.pgp += v; break;
				case 6: u.water += v; break;
				case 7: u.medal += v; break;
				}
			}
			if (e != null) {
				e["kind"] = kind.ToString();
				gi.Add(e);
			}
		}
	}

	// 与えて {iid, num}
	JsonObject give((int id, int num) x, JsonArray gi)
	{
		grant(m_u, x.id, x.num, gi);
		return new JsonObject { ["iid"] = x.id, ["num"] = x.num };
	}

	//----------------------------------------
	// JSON
	//----------------------------------------
	static JsonArray arr<T>(IEnumerable<T> s, Func<T, JsonNode> f) { return new JsonArray(s.Select(f).ToArray()); }

	static JsonObject chara(Chara c, bool p, string bid, string id)
	{
		JsonObject o = new JsonObject { [id] = c.id, ["level"] = c.lv, ["exp"] = c.exp, ["kpadd"] = c.kp, ["ability"] = c.abi, ["item"] = c.slot };
		if (bid != null) o[bid] = c.bid;
		if (p) o["speedadd"] = c.spd; else o["skilllv"] = c.sk;
		return o;
	}

	JsonObject wallet(JsonObject o)
	{
		User u = m_u;
		o["money"] = u.money; o["ticket_g"] = u.stoneG; o["ticket_p"] = u.stoneP; o["crys"] = u.medal;
		o["gachap"] = u.gp; o["pgachap"] = u.pgp; o["water"] = u.water;
		return o;
	}
}
