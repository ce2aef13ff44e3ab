// Game server stand-in: the downloadable resource pack. It packs the game's resources folder (the data
// files and art that exist) in the archive format that the client's FilePacker reads; the data tables
// (DataBase/) encrypted as the client decrypts them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public partial class GameServer
{
	static readonly List<byte[]> s_packs = new List<byte[]>();

	// 新しいリソースパックを公開する (root のフォルダ、省略は src/Resources)。res_ver が上がり、クライアントは次の確認でそれをダウンロードする
	public static void publishResource(string root = null)
	{
		lock (s_packs) s_packs.Add(buildPack(root ?? Path.Combine(AppContext.BaseDirectory, "Resources")));
	}

	static string packName(int id) { return string.Format("Package{0:00000}.dat", id); }

	// パス "PackageNNNNN.dat" のパック (なければ null)
	static byte[] pack(string path)
	{
		lock (s_packs) for (int i = 0; i < s_packs.Count; i++) if (path == packName(i + 1)) return s_packs[i];
		return null;
	}

	// 形式: ヘッダー (uint32 x8), ディレクトリ (先頭エントリ, 数, 親), エントリ (ディレクトリ番号 / ファイルなら 0xFFFFFFFF, 名前 32 バイト),
	// 配置 (データ先頭からの位置, 大きさ), データ
	public static byte[] buildPack(string root)
	{
		var dirs = new List<string> { root };
		var entries = new List<(string name, uint dir, string file)>();
		var dirInfo = new List<(uint top, uint num, uint parent)> { (0, 0, 0) };
		for (int d = 0; d < dirs.Count; d++)
		{
			uint top = (uint)entries.Count;
			foreach (string sub in Directory.GetDirectories(dirs[d]).OrderBy(x => x, StringComparer.Ordinal))
			{
				dirs.Add(sub);
				dirInfo.Add((0, 0, (uint)d));
				entries.Add((Path.GetFileName(sub), (uint)(dirs.Count - 1), null));
			}
			foreach (string f in Directory.GetFiles(dirs[d]).OrderBy(x => x, StringComparer.Ordinal)) entries.Add((Path.GetFileName(f), uint.MaxValue, f));
			dirInfo[d] = (top, (uint)entries.Count - top, dirInfo[d].parent);
		}
		var data = new MemoryStream();
		var alloc = new List<(uint off, uint size)>();
		foreach (var e in entries)
		{
			byte[] b = e.file != null ? File.ReadAllBytes(e.file) : new byte[0];
			if (e.file != null && Path.GetRelativePath(root, e.file).StartsWith("DataBase")) b = encrypt(b);
			alloc.Add(((uint)data.Length, (uint)b.Length));
			data.Write(b, 0, b.Length);
		}
		uint dirOff = 32, entryOff = dirOff + (uint)dirInfo.Count * 12, allocOff = entryOff + (uint)entries.Count * 36, dataOff = allocOff + (uint)entries.Count * 8;
		var o = new MemoryStream();
		var w = new BinaryWriter(o);
		foreach (uint v in new uint[] { 0x4B415054, (uint)dirInfo.Count, (uint)entries.Count, dirOff, entryOff, allocOff, dataOff - dirOff, dataOff }) w.Write(v);
		foreach (var d in dirInfo) { w.Write(d.top); w.Write(d.num); w.Write(d.parent); }
		foreach (var e in entries)
		{
			w.Write(e.dir);
			byte[] name = new byte[32];
			Encoding.ASCII.GetBytes(e.name).CopyTo(name, 0);
			w.Write(name);
		}
		foreach (var a in alloc) { w.Write(a.off); w.Write(a.size); }
		w.Write(data.ToArray());
		return o.ToArray();
	}

	// 表 (CSV) の暗号化: AES-256-CBC、鍵と IV はクライアントの Cording.sKy と sIV の先頭 16 バイト
	static byte[] encrypt(byte[] b)
	{
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_KEY_VALUE__");
		return aes.EncryptCbc(b, Encoding.UTF8.GetBytes("REPLACE_WITH_32_"));
	}
}
