/*
 * Lays out a string as one quad per glyph from the shared dynamic font and adds the quads each
 * frame to the orthographic or perspective draw list. rebuildText computes letter rectangles and
 * UVs in local space whenever the text, size, line spacing or width limit changes, and again in
 * any frame where the font texture was rebuilt. draw then shifts the letters for alignment and
 * transforms them by the matrix from calcMatrix, which exec refreshes. Each character keeps its
 * own color, which is multiplied by the parent's computed color at draw time.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	文字列オブジェクト (ダイナミックフォントの文字を一文字ずつ四角形で描く)
//----------------------------------------------------------
public class FontObj : BaseObj
{
	public enum PLACE { LEFT, CENTER, RIGHT }
	public enum SHADOW { NONE, EDGE }

	protected List<OneLetter> m_letterList = new List<OneLetter>();
	protected string m_string = "";
	/// <summary>
	/// There is one entry per character of m_string, newlines included, so index i always matches
	/// m_string[i].
	/// </summary>
	protected List<Color> m_stringColor = new List<Color>();	// 一文字ずつの色
	protected int m_size = 24;
	protected float m_spaceOffsetY = 0f;				// 行間の追加
	/// <summary>
	/// Zero or less turns the limit off.
	/// </summary>
	protected float m_strWidthLimit = 0f;				// 幅の上限 (越えたら横に縮める)
	protected float m_stringWidth = 0f;
	protected float m_stringHeight = 0f;
	protected PLACE m_placement = PLACE.LEFT;
	protected SHADOW m_shadow = SHADOW.NONE;
	protected Color m_shadowColor = new Color(0f, 0f, 0f, 1f);
	protected Vector2 m_shadowOffset = new Vector2(2f, -2f);
	protected bool m_perspective = false;

	public FontObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
	}

	public override void draw()
	{
		if (m_letterList.Count == 0) { return; }
		// A rebuilt font texture moves glyphs, so the UVs from the last layout would be stale.
		if (FontRebuildChecker.REBUILD_FLAG) { rebuildText(); }

		// With a width of 200, CENTER shifts x by -100 and RIGHT by -200. Layout hangs down from
		// 0, so CENTER also lifts y by half the height: two 24-pixel lines lift it by 24.
		float ox = (m_placement == PLACE.CENTER) ? -m_stringWidth / 2f : (m_placement == PLACE.RIGHT ? -m_stringWidth : 0f);
		float oy = (m_placement == PLACE.CENTER) ? m_stringHeight / 2f : 0f;
		// The object's own color already lives in each letter's color, so only the parent part is
		// applied here.
		Color parent = (m_parentObj != null) ? m_parentObj.m_calcColor : Color.white;
		DrawManager drawMan = m_perspective ? StRenderer.m_drawManager : StRenderer.m_drawManagerOrtho;
		StMaterialInfo mtlInfo = ResourceBinder.getFontMaterialInfo();

		foreach (OneLetter l in m_letterList)
		{
			// y0 is the glyph top. The corners follow the m_indexTemp order.
			Vector3[] vertex = {
				new Vector3(l.m_x0 + ox, l.m_y0 + oy, 0f),
				new Vector3(l.m_x1 + ox, l.m_y0 + oy, 0f),
				new Vector3(l.m_x0 + ox, l.m_y1 + oy, 0f),
				new Vector3(l.m_x1 + ox, l.m_y1 + oy, 0f),
			};
			// With m_flip set, the top-left and bottom-right corners exchange UVs and the other
			// two keep theirs.
			Vector2[] uv = l.m_flip ?
				new Vector2[] { new Vector2(l.m_u1, l.m_v1), new Vector2(l.m_u1, l.m_v0), new Vector2(l.m_u0, l.m_v1), new Vector2(l.m_u0, l.m_v0) } :
				new Vector2[] { new Vector2(l.m_u0, l.m_v0), new Vector2(l.m_u1, l.m_v0), new Vector2(l.m_u0, l.m_v1), new Vector2(l.m_u1, l.m_v1) };
			if (m_shadow == SHADOW.EDGE)
			{
				// The shadow is added before the letter, so it comes earlier in the draw list and
				// the letter covers it.
				addLetter(drawMan, mtlInfo, vertex, uv, m_shadowColor * parent, m_shadowOffset);
			}
			addLetter(drawMan, mtlInfo, vertex, uv, l.m_color * parent, Vector2.zero);
		}
	}

	void addLetter(DrawManager drawMan, StMaterialInfo mtlInfo, Vector3[] vertex, Vector2[] uv, Color col, Vector2 offset)
	{
		for (int i = 0; i < 4; i++)
		{
			// The offset is added in local space before the matrix, so the shadow offset scales
			// and rotates with the object.
			drawMan.addVertex(m_mat.MultiplyPoint(vertex[i] + (Vector3)offset), uv[i], col);
		}
		drawMan.addIndexAndMaterial2(mtlInfo, 4, m_indexTemp);
	}

	public override void exit()
	{
	}

	//----------------------------------------------------------
	//	文字列
	//----------------------------------------------------------
	public void text(string str)
	{
		// Every character of the new text gets the current object color.
		text(str, m_color);
	}

	public void text(string str, Color col)
	{
		m_string = "";
		m_stringColor.Clear();
		textAdd(str, col);
	}

	public void textAdd(string str, Color col)
	{
		m_string += str;
		// Each character, including newlines, gets one color entry, keeping the indices aligned
		// with m_string.
		for (int i = 0; i < str.Length; i++) { m_stringColor.Add(col); }
		rebuildText();
	}

	// フォントから文字の形と UV を取り直して並べる (上端が 0、下へ行を重ねる)
	public void rebuildText()
	{
		m_letterList.Clear();
		m_stringWidth = 0f;
		Font font = FontManager.m_font;
		// This makes sure the glyphs are in the font texture so GetCharacterInfo can succeed. It
		// may rebuild the texture, which FontRebuildChecker reports in the next frame.
		font.RequestCharactersInTexture(m_string, m_size);
		float lineH = m_size + m_spaceOffsetY;
		float x = 0f;
		int line = 0;
		for (int i = 0; i < m_string.Length; i++)
		{
			char c = m_string[i];
			// A newline produces no letter; it only moves the pen to the start of the next line.
			if (c == '\n') { x = 0f; line++; continue; }
			CharacterInfo info;
			// A character the font cannot supply is skipped, but its color index is still
			// consumed.
			if (!font.GetCharacterInfo(c, out info, m_size)) { continue; }
			float baseY = -line * lineH - m_size * 0.8f;
			OneLetter l = new OneLetter();
			l.m_color = m_stringColor[i];
			l.m_x0 = x + info.minX;
			l.m_x1 = x + info.maxX;
			// maxY lies above the baseline, so y0 is the top edge and y1 the bottom.
			l.m_y0 = baseY + info.maxY;
			l.m_y1 = baseY + info.minY;
			l.m_u0 = info.uvTopLeft.x;
			l.m_v0 = info.uvTopLeft.y;
			l.m_u1 = info.uvBottomRight.x;
			l.m_v1 = info.uvBottomRight.y;
			m_letterList.Add(l);
			x += info.advance;
			// The width is the furthest pen position reached on any line.
			m_stringWidth = Mathf.Max(m_stringWidth, x);
		}
		// Height counts every line, including a trailing empty one; an empty string still counts
		// as one line.
		m_stringHeight = (line + 1) * lineH;
		if (m_strWidthLimit > 0f && m_stringWidth > m_strWidthLimit)
		{
			// Only x is squeezed. A limit of 150 on a width of 200 gives a rate of 0.75, and
			// heights are unchanged.
			float rate = m_strWidthLimit / m_stringWidth;
			foreach (OneLetter l in m_letterList) { l.m_x0 *= rate; l.m_x1 *= rate; }
			m_stringWidth = m_strWidthLimit;
		}
	}

	//----------------------------------------------------------
	//	設定
	//----------------------------------------------------------
	public void setSize(int size) { m_size = size; rebuildText(); }
	public void setSpaceOffsetY(float y) { m_spaceOffsetY = y; rebuildText(); }
	public void setStrWidthLimit(float w) { m_strWidthLimit = w; rebuildText(); }
	public void setPlacement(PLACE place) { m_placement = place; }
	public void setCenteringFlag(bool flag) { m_placement = flag ? PLACE.CENTER : PLACE.LEFT; }
	public void setShadow(SHADOW shadow) { m_shadow = shadow; }
	public void setShadowColor(float r, float g, float b, float a) { m_shadowColor = new Color(r, g, b, a); }
	public void setPerspective(bool flag) { m_perspective = flag; }
	public float getStrWidth() { return m_stringWidth; }

	// 色を変えると全部の文字の色が変わる
	public override void setColor(float r, float g, float b, float a)
	{
		base.setColor(r, g, b, a);
		// This overwrites the per-character colors given to textAdd, for both stored text and
		// built letters.
		for (int i = 0; i < m_stringColor.Count; i++) { m_stringColor[i] = m_color; }
		foreach (OneLetter l in m_letterList) { l.m_color = m_color; }
	}
}
