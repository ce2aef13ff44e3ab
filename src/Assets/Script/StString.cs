/*
 * Converts text between Shift_JIS bytes, .NET strings and UTF-8, and replaces named HTML character
 * entities with their characters. Each method is static and stands alone. The Shift_JIS methods
 * look up the encoding by name on every call.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;	// Listを使うために必要

public class StString
{
	// Shiftjisをutf8に変換する 
	static public string convertSJIStoUTF8( string moji )
	{
		// Shift_jisをバイト配列に変換
		byte[] sjisBytes = Encoding.GetEncoding("Shift_jis").GetBytes( moji );

		// バイト配列からstringに
		string temp = Encoding.GetEncoding("Shift_jis").GetString( sjisBytes );

		// バイト配列をStringに(エンコードを変える)
		byte[] utf8Bytes = Encoding.GetEncoding("UTF-8").GetBytes(temp);
		// The string is encoded to Shift_JIS and decoded back, so characters that Shift_JIS cannot
		// hold are replaced by the encoder's fallback character. The UTF-8 round trip leaves
		// well-formed text unchanged, and TrimEnd removes only trailing NUL characters.
		temp = Encoding.UTF8.GetString( utf8Bytes ).TrimEnd('\0');

		return temp;
	}

	// Shiftjisをutf8に変換する byte配列版 
	static public string convertSJIStoUTF8( byte[] byteArray )
	{
		// Shift_jis->バイト配列に変換
		string temp = Encoding.GetEncoding("Shift_jis").GetString( byteArray );
			
		// バイト配列から文字列に変換
		byte[] utf8Bytes = Encoding.GetEncoding("UTF-8").GetBytes(temp);
		// Here the Shift_JIS decode does the real work. Trimming suits zero-padded buffers: the
		// bytes of "AB" followed by two 0x00 bytes decode to "AB\0\0" and are returned as "AB".
		temp = Encoding.UTF8.GetString( utf8Bytes ).TrimEnd('\0');

		return temp;
	}

	// バイト配列をutf8の文字に変換する
	static public string convertByteToUTF8( byte[] byteArray )
	{
		// Unlike the Shift_JIS versions, this keeps trailing NUL characters, and invalid UTF-8
		// sequences decode to the replacement character U+FFFD.
		return Encoding.UTF8.GetString( byteArray );
	}
	
	// 文字列をデコード
	static public string decodeHtml( string srcStr )
	{
		// Replacements run in the listed order over the whole string, and each one is ordinal and
		// case-sensitive, so &uarr; and &uArr; map to different arrows. Numeric references such as
		// &#38; and any names not listed are left as they are, and a null input throws.
		string outStr = srcStr;

		// &amp; is decoded first, so a later pass can decode its output again: "&amp;lt;" becomes
		// "&lt;" here and then "<" further down.
		outStr = outStr.Replace("&amp;", "&");
		outStr = outStr.Replace("&brvbar;", "¦");
		outStr = outStr.Replace("&micro;", "µ");
		outStr = outStr.Replace("&permil;", "‰");
		outStr = outStr.Replace("&curren;", "¤");
		outStr = outStr.Replace("&euro;", "€");
		outStr = outStr.Replace("&cent;", "¢");
		outStr = outStr.Replace("&pound;", "£");
		outStr = outStr.Replace("&yen;", "¥");
		outStr = outStr.Replace("&copy;", "©");
		outStr = outStr.Replace("&reg;", "®");
		outStr = outStr.Replace("&trade;", "™");
		outStr = outStr.Replace("&uarr;", "↑");
		outStr = outStr.Replace("&rarr;", "→");
		outStr = outStr.Replace("&darr;", "↓");
		outStr = outStr.Replace("&larr;", "←");
		outStr = outStr.Replace("&harr;", "↔");
		outStr = outStr.Replace("&uArr;", "⇑");
		outStr = outStr.Replace("&rArr;", "⇒");
		outStr = outStr.Replace("&dArr;", "⇓");
		outStr = outStr.Replace("&lArr;", "⇐");
		outStr = outStr.Replace("&hArr;", "⇔");
		outStr = outStr.Replace("&spades;", "♠");
		outStr = outStr.Replace("&clubs;", "♣");
		outStr = outStr.Replace("&hearts;", "♥");
		outStr = outStr.Replace("&diams;", "♦");
		outStr = outStr.Replace("&ordf;", "ª");
		outStr = outStr.Replace("&ordm;", "º");
		outStr = outStr.Replace("&sup1;", "¹");
		outStr = outStr.Replace("&sup2;", "²");
		outStr = outStr.Replace("&sup3;", "³");
		outStr = outStr.Replace("&frac12;", "½");
		outStr = outStr.Replace("&frac14;", "¼");
		outStr = outStr.Replace("&frac34;", "¾");
		outStr = outStr.Replace("&middot;", "·");
		outStr = outStr.Replace("&iexcl;", "¡");
		outStr = outStr.Replace("&iquest;", "¿");
		// &quot; becomes a double quote. There is no entry for &apos;, so it passes through
		// unchanged.
		outStr = outStr.Replace("&quot;", "\"");
		outStr = outStr.Replace("&lsquo;", "‘");
		outStr = outStr.Replace("&rsquo;", "’");
		outStr = outStr.Replace("&ldquo;", "“");
		outStr = outStr.Replace("&rdquo;", "”");
		outStr = outStr.Replace("&laquo;", "«");
		outStr = outStr.Replace("&raquo;", "»");
		outStr = outStr.Replace("&mdash;", "—");
		outStr = outStr.Replace("&ndash;", "–");
		outStr = outStr.Replace("&bull;", "•");
		outStr = outStr.Replace("&para;", "¶");
		outStr = outStr.Replace("&sect;", "§");
		outStr = outStr.Replace("&dagger;", "†");
		outStr = outStr.Replace("&Dagger;", "‡");
		outStr = outStr.Replace("&hellip;", "…");
		outStr = outStr.Replace("&loz;", "◊");
		outStr = outStr.Replace("&infin;", "∞");
		outStr = outStr.Replace("&radic;", "√");
		outStr = outStr.Replace("&minus;", "−");
		outStr = outStr.Replace("&plusmn;", "±");
		outStr = outStr.Replace("&times;", "×");
		outStr = outStr.Replace("&divide;", "÷");
		outStr = outStr.Replace("&ne;", "≠");
		outStr = outStr.Replace("&asymp;", "≈");
		outStr = outStr.Replace("&cong;", "≅");
		outStr = outStr.Replace("&gt;", ">");
		outStr = outStr.Replace("&lt;", "<");
		outStr = outStr.Replace("&ge;", "≥");
		outStr = outStr.Replace("&le;", "≤");
		outStr = outStr.Replace("&fnof;", "ƒ");
		outStr = outStr.Replace("&prop;", "∝");
		outStr = outStr.Replace("&prime;", "′");
		outStr = outStr.Replace("&Prime;", "″");
		outStr = outStr.Replace("&int;", "∫");
		outStr = outStr.Replace("&part;", "∂");
		outStr = outStr.Replace("&nabla;", "∇");
		outStr = outStr.Replace("&sum;", "∑");
		outStr = outStr.Replace("&prod;", "∏");
		outStr = outStr.Replace("&image;", "ℑ");
		outStr = outStr.Replace("&real;", "ℜ");
		outStr = outStr.Replace("&weierp;", "℘");
		outStr = outStr.Replace("&sim;", "∼");
		outStr = outStr.Replace("&there4;", "∴");
		outStr = outStr.Replace("&piv;", "ϖ");
		outStr = outStr.Replace("&ang;", "∠");
		outStr = outStr.Replace("&deg;", "°");
		outStr = outStr.Replace("&perp;", "⊥");
		outStr = outStr.Replace("&equiv;", "≡");
		outStr = outStr.Replace("&not;", "¬");
		outStr = outStr.Replace("&forall;", "∀");
		outStr = outStr.Replace("&exist;", "∃");
		outStr = outStr.Replace("&and;", "∧");
		outStr = outStr.Replace("&or;", "∨");
		outStr = outStr.Replace("&empty;", "∅");
		outStr = outStr.Replace("&cap;", "∩");
		outStr = outStr.Replace("&isin;", "∈");
		outStr = outStr.Replace("&notin;", "∉");
		outStr = outStr.Replace("&ni;", "∋");
		// &sub; cannot match inside &sube; or &nsub; because the semicolon or the leading
		// ampersand differs, so these entries can stay in any order.
		outStr = outStr.Replace("&sub;", "⊂");
		outStr = outStr.Replace("&sup;", "⊃");
		outStr = outStr.Replace("&nsub;", "⊄");
		outStr = outStr.Replace("&sube;", "⊆");
		outStr = outStr.Replace("&supe;", "⊇");
		outStr = outStr.Replace("&sdot;", "⋅");
		outStr = outStr.Replace("&lowast;", "∗");
		outStr = outStr.Replace("&oplus;", "⊕");
		outStr = outStr.Replace("&otimes;", "⊗");
		outStr = outStr.Replace("&lceil;", "⌈");
		outStr = outStr.Replace("&lfloor;", "⌊");
		outStr = outStr.Replace("&rceil;", "⌉");
		outStr = outStr.Replace("&rfloor;", "⌋");

		// Returns a new string when something was replaced. If no listed entity is present, the
		// input text comes back unchanged.
		return outStr;
	}
}
