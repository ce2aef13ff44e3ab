/*
 * Tracks one asynchronous SS5 animation load: its path, result and done flag.
 */
using UnityEngine;

public class StAsyncSs5Info
{
	public bool m_flag;							// 読み込んだかのフラグ
	public string m_ssaPath;					// しようssaパス
	public SS5Anime m_ssa;					// 読み込んだssa
}
