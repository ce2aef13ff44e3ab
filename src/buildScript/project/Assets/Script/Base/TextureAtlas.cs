/*
 * Packs textures side by side into one RGBA32 texture. addTexture reserves a horizontal slot for
 * each source, growing the width by the source's width and the height to the tallest source.
 * textureApply then allocates the atlas at that size and copies each source into its slot. All
 * addTexture calls must come before textureApply, since the size is fixed when the texture is
 * made. Slot layouts stay readable through getInfo after the sources are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------
// テクスチャアトラス: 登録したテクスチャを横に並べて１枚にまとめる
//--------------------------------------------------------
public class TextureAtlas
{
	private string		m_texPath;		// アトラスのテクスチャパス
	private Texture2D	m_tex;			// アトラスのテクスチャ
	private int			m_width;		// 幅
	private int			m_height;		// 高さ
	private Dictionary<string, Texture2D>	m_srcList = new Dictionary<string, Texture2D>();	// 元テクスチャ
	private Dictionary<string, AtlasInfo>	m_infoList = new Dictionary<string, AtlasInfo>();	// 元テクスチャの配置

	public TextureAtlas(string path)
	{
		m_texPath = path;
	}

	// テクスチャを右端に並べる (release: 元テクスチャをバインダから外す、絵の無いものは並べない)
	public void addTexture(string path, bool release)
	{
		Texture2D tex = (Texture2D)ResourceBinder.getTexture(path);
		if (tex == null) return;
		m_srcList[path] = tex;
		// A 64-wide texture and then a 128-wide one get x 0 and x 64, for a total width of 192.
		m_infoList[path] = new AtlasInfo { m_x = m_width, m_width = tex.width, m_height = tex.height };
		m_width += tex.width;
		m_height = Mathf.Max(m_height, tex.height);
		if (release) ResourceBinder.destroyTexture(path);
	}

	// アトラスのテクスチャを作る (引数は Texture2D.Apply と同じ)
	public void textureApply(bool updateMipmaps, bool makeNoLongerReadable)
	{
		m_tex = new Texture2D(m_width, m_height, TextureFormat.RGBA32, updateMipmaps);
		m_tex.name = m_texPath;
		foreach (KeyValuePair<string, AtlasInfo> pair in m_infoList)
		{
			// 上揃え (SetPixels は左下原点)
			m_tex.SetPixels(pair.Value.m_x, m_height - pair.Value.m_height, pair.Value.m_width, pair.Value.m_height, m_srcList[pair.Key].GetPixels());
		}
		m_tex.Apply(updateMipmaps, makeNoLongerReadable);
		// Only the layouts remain after this; source textures are no longer held.
		m_srcList.Clear();
	}

	// 元テクスチャの配置 (未登録は null)
	public AtlasInfo getInfo(string path)
	{
		AtlasInfo info;
		m_infoList.TryGetValue(path, out info);
		return info;
	}

	public Texture getTexture()
	{
		return m_tex;
	}

	public string getTexturePath()
	{
		return m_texPath;
	}

	public int getWidth()
	{
		return m_width;
	}

	public int getHeight()
	{
		return m_height;
	}
}
