using UnityEngine;

/**
 * 底データ
 */
public class MapBottomData
{
	/** x位置 */
	public float m_x;
	/** 底 */
	public float m_bottom;

	/**
	 * コンストラクタ
	 */
	public MapBottomData()
	{
	}
}
