/*
 * One animation frame: the cell whose sprites it shows, how long it stays up, and the matrix and
 * alpha that apply to the whole frame.
 */
using UnityEngine;

//--------------------------------------------------------
// フレーム情報
//--------------------------------------------------------
public struct SsaFrameInfo
{
	public uint			m_cellIdx;		// セル番号
	public uint			m_duration;		// 表示時間
	public Matrix4x4	m_mtx;			// フレーム全体の行列
	public float		m_alpha;		// アルファ
}
