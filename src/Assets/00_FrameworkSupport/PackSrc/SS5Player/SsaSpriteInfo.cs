using UnityEngine;

//--------------------------------------------------------
// スプライト情報
//--------------------------------------------------------
public struct SsaSpriteInfo
{
	public int		m_rectIdx;		// 矩形番号 (-1:なし)
	public ushort	m_flag;			// 1:左右反転 2:上下反転
	public ushort	m_blend;		// ブレンド
	public short	m_posX;			// 位置
	public short	m_posY;
	public short	m_orgX;			// 原点
	public short	m_orgY;
	public float	m_angle;		// 回転 (ラジアン)
	public float	m_scaleX;		// 拡縮
	public float	m_scaleY;
	public Color	m_color;		// カラー
}
