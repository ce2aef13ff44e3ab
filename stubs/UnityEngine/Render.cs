// Stand-in for the Unity engine (UnityEngine): the renderer. Nothing is rasterised: Graphics.DrawMesh
// records what each frame draws (texture by its resource name, text read back from the font's glyph
// cells), with screen rectangles in the game's coordinates (origin at the screen centre, y up).
// The dynamic font gives every character a cell of its own in its texture, so a glyph quad's UVs tell
// which character it shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class Mesh : Object
	{
		readonly List<int[]> m_triangles = new List<int[]>();
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int subMeshCount
		{
			get { return m_triangles.Count; }
			set { while (m_triangles.Count < value) m_triangles.Add(new int[0]); if (m_triangles.Count > value) m_triangles.RemoveRange(value, m_triangles.Count - value); }
		}
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; m_triangles.Clear(); }
		public void SetTriangles(int[] triangles, int submesh) { if (submesh >= subMeshCount) subMeshCount = submesh + 1; m_triangles[submesh] = triangles; }
		public int[] GetTriangles(int submesh) { return m_triangles[submesh]; }
	}

	public struct CharacterInfo
	{
		public int advance;
		public int minX, maxX, minY, maxY;
		public Vector2 uvBottomRight, uvTopLeft;
	}

	public class Font : Object
	{
		public const int CELLS = 256;
		internal static readonly List<Texture> s_textures = new List<Texture>();
		public Material material { get; }
		public static event Action<Font> textureRebuilt;

		public Font(string name)
		{
			this.name = name;
			Texture2D tex = new Texture2D(CELLS * 32, CELLS * 32) { name = "font:" + name };
			s_textures.Add(tex);
			material = new Material((Shader)null) { name = name, mainTexture = tex };
		}
		public bool HasCharacter(char c) { return !char.IsSurrogate(c) && !char.IsControl(c); }

		// 代役: どの文字も最初から専用のセルにある
		public void RequestCharactersInTexture(string characters, int size) { }
		/// <summary>
		/// Always answers true with the character's own cell, whereas Unity returns false for a
		/// character not yet placed in the font texture by RequestCharactersInTexture.
		/// </summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			float u0 = (ch % CELLS) / (float)CELLS, v0 = (ch / CELLS) / (float)CELLS, d = 1f / CELLS;
			int width = ch < 0x100 || (ch >= 0xff61 && ch <= 0xff9f) ? (size + 1) / 2 : size;
			info = new CharacterInfo
			{
				advance = width, minX = 0, maxX = width,
				minY = -size / 5, maxY = size - size / 5,
				uvBottomRight = new Vector2(u0 + d, v0), uvTopLeft = new Vector2(u0, v0 + d),
			};
			return true;
		}

		internal static bool isFontTexture(Texture tex) { return tex != null && s_textures.Contains(tex); }
		internal static char charAt(float u, float v) { return (char)((int)(u * CELLS) + (int)(v * CELLS) * CELLS); }
	}

	public static class Graphics
	{
		// 代役: このフレームに描かれたもの (一つが一枚の四角形)
		public class Quad
		{
			public string texture;     // テクスチャのリソース名 (文字なら null)
			public char letter;        // 文字のとき
			public float x0, y0, x1, y1;
			public Color color;
		}
		public static readonly List<Quad> frame = new List<Quad>();

		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex)
		{
			Texture tex = material != null ? material.mainTexture : null;
			bool font = Font.isFontTexture(tex);
			int[] tri = mesh.GetTriangles(submeshIndex);
			// 三角形 2 つ (添字 6 つ) で一枚
			for (int i = 0; i + 5 < tri.Length; i += 6)
			{
				Quad q = new Quad { x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue };
				float u0 = float.MaxValue, v0 = float.MaxValue, u1 = float.MinValue, v1 = float.MinValue;
				for (int k = 0; k < 6; k++)
				{
					int vi = tri[i + k];
					Vector3 p = matrix.MultiplyPoint(mesh.vertices[vi]);
					q.x0 = Math.Min(q.x0, p.x); q.x1 = Math.Max(q.x1, p.x);
					q.y0 = Math.Min(q.y0, p.y); q.y1 = Math.Max(q.y1, p.y);
					if (vi < mesh.uv.Length) { Vector2 t = mesh.uv[vi]; u0 = Math.Min(u0, t.x); u1 = Math.Max(u1, t.x); v0 = Math.Min(v0, t.y); v1 = Math.Max(v1, t.y); }
				}
				q.color = vi0color(mesh, tri[i]);
				// A quad whose first vertex colour has an alpha of zero or less is left out of the
				// record, while Unity would still hand the mesh to the material's shader.
				if (q.color.a <= 0f) continue;
				if (font) q.letter = Font.charAt((u0 + u1) / 2f, (v0 + v1) / 2f);
				else q.texture = tex != null ? tex.name : "(none)";
				frame.Add(q);
			}
		}
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { for (int i = 0; i < mesh.subMeshCount; i++) DrawMesh(mesh, matrix, material, layer, null, i); }

		static Color vi0color(Mesh mesh, int vi) { return vi < mesh.colors.Length ? mesh.colors[vi] : Color.white; }

		// 代役: 記録したフレームを行に直す。続けて描かれた文字は一つの文字列にまとめる
		public static List<string> describeFrame()
		{
			List<string> lines = new List<string>();
			StringBuilder text = null;
			Quad last = null;
			float tx0 = 0, ty0 = 0, tx1 = 0, ty1 = 0;
			void flush()
			{
				if (text != null && text.ToString().Trim().Length > 0)
					lines.Add("text \"" + text.ToString().Replace("\n", "\\n") + "\" " + rect(tx0, ty0, tx1, ty1));
				text = null; last = null;
			}
			foreach (Quad q in frame)
			{
				if (q.texture != null) { flush(); lines.Add("tex " + q.texture + " " + rect(q.x0, q.y0, q.x1, q.y1)); continue; }
				float h = q.y1 - q.y0, w = q.x1 - q.x0;
				if (last != null)
				{
					float lw = last.x1 - last.x0;
					bool sameLine = Math.Abs(q.y0 - last.y0) < h / 2f;
					if (sameLine && q.letter == last.letter && Math.Abs(q.x0 - last.x0) < lw / 2f) { last = q; continue; }	// 縁取りの影
					if (sameLine && q.x0 - last.x1 > -lw / 2f && q.x0 - last.x1 < lw * 1.5f) { if (q.x0 - last.x1 > lw / 2f) text.Append(' '); }
					else if (q.y1 <= last.y0 + h / 2f && last.y0 - q.y1 < h * 1.5f && q.x0 < last.x0) text.Append('\n');
					else flush();
				}
				if (text == null) { text = new StringBuilder(); tx0 = q.x0; ty0 = q.y0; tx1 = q.x1; ty1 = q.y1; }
				text.Append(q.letter);
				tx0 = Math.Min(tx0, q.x0); ty0 = Math.Min(ty0, q.y0); tx1 = Math.Max(tx1, q.x1); ty1 = Math.Max(ty1, q.y1);
				last = q;
			}
			flush();
			return lines;
		}

		static string rect(float x0, float y0, float x1, float y1)
		{
			return "at (" + f((x0 + x1) / 2f) + ", " + f((y0 + y1) / 2f) + ") size " + f(x1 - x0) + "x" + f(y1 - y0);
		}
		static string f(float v) { return Math.Round(v).ToString(CultureInfo.InvariantCulture); }
	}
}
