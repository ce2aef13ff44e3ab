/*
 * Tracks one asynchronous texture load: its path, loaded texture and done flag.
 */
using UnityEngine;

public class StAsyncTextureInfo
{
	public bool m_flag;							// 読み込んだかのフラグ
	public string m_texPath;					// しようテクスチャパス
	public UnityEngine.Texture m_tex;			// 読み込んだテクスチャ
}
