// Stand-in for the Unity engine (UnityEngine): resources, text assets, textures and materials.
// Resources.Load reads data files from the game's resources folder (src/Resources, copied beside the
// program); missing art (a texture, a material, a sound, the font) is a blank placeholder named after its path.
using System;
using System.IO;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }
	public enum TextureWrapMode { Repeat }
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
		// 代役: 絵のない仮のテクスチャかどうか
		public bool placeholder;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// PNG の大きさだけを読む (画素は描かない)
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted, and only the width and height are read from its header;
			// Unity's LoadImage also takes JPG and decodes the pixels into the texture.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		// 代役: 画素は持たない (読むと空、書いても残らない)
		public Color[] GetPixels() { return new Color[width * height]; }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Apply() { }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material(Material source) { name = source != null ? source.name : ""; mainTexture = source?.mainTexture; }
		public Material(Shader shader) { name = shader != null ? shader.name : ""; }
	}

	public static class Resources
	{
		// 代役: 絵のない仮テクスチャの大きさ
		public const int PLACEHOLDER_SIZE = 64;
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			string file = findFile(path);
			if (type == typeof(TextAsset) || (type == null && file != null && !file.EndsWith(".png")))
				return file != null ? new TextAsset(File.ReadAllBytes(file)) : null;
			if (type == typeof(Material) || (type == null && path.Contains("Shader")))
				return new Material((Shader)null) { name = path };
			if (type == typeof(Font))
				return new Font(path);
			if (type == typeof(AudioClip))
				return new AudioClip { name = path };
			// A texture is returned even when no file matches, unlike Unity's Resources.Load,
			// which gives null for a missing asset.
			Texture2D tex = new Texture2D(PLACEHOLDER_SIZE, PLACEHOLDER_SIZE) { name = path, placeholder = true };
			if (file != null && tex.LoadImage(File.ReadAllBytes(file))) tex.placeholder = false;
			return tex;
		}

		/// <summary>
		/// Does nothing in this stub; Unity's version frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static string findFile(string path)
		{
			string full = Path.Combine(root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string[] found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class AudioClip : Object
	{
	}

	// 代役: 鳴らした音を記録する (played に "play 名前" を積む)
	public class AudioSource : Behaviour
	{
		public static readonly System.Collections.Generic.List<string> played = new System.Collections.Generic.List<string>();
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public float time;
		public bool isPlaying { get; private set; }
		// 仮のクリップは長さがないので、ループでなければすぐ終わる
		public void Play() { isPlaying = clip != null && loop; if (clip != null) played.Add("play " + clip.name); }
		public void PlayOneShot(AudioClip c) { if (c != null) played.Add("play " + c.name); }
		public void Stop() { isPlaying = false; }
	}
}
