/*
 * Tracks an asynchronous texture atlas load: atlas path, texture paths, done flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class StAsyncTextureAtlasInfo
{
	public bool m_flag;							// 読み込んだかのフラグ
	public string m_texAtlasPath;				// しようテクスチャアトラスパス
	public List<string> m_texPath;				// しようテクスチャパス
}
