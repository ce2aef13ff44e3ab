/*
 * Loads the one dynamic font from Resources, gives its texture to ResourceBinder, and starts
 * rebuild tracking. init must run before any text is built, since checkFontStr and FontObj read
 * m_font.
 */
using UnityEngine;

//----------------------------------------------------------
//	ダイナミックフォントの管理
//----------------------------------------------------------
public class FontManager
{
	public static Font m_font = null;

	public static void init()
	{
		m_font = Resources.Load("Font/font", typeof(Font)) as Font;
		ResourceBinder.setFontTexture(m_font.material.mainTexture);
		FontRebuildChecker.init();
	}

	// 使用できない文字を？に変換
	public static string checkFontStr(string str)
	{
		char[] chars = str.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			// A full-width question mark replaces the character one for one, so the length and
			// per-character color positions stay the same.
			if (!m_font.HasCharacter(chars[i])) { chars[i] = '？'; }
		}
		return new string(chars);
	}
}
