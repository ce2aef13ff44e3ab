using UnityEngine;

/**
 *	環境データ
 */
public class MapEnvironmentData
{
	/** タイプ */
	public int m_type;
	/** 環境 */
	public int m_env;
	/** x位置 */
	public float m_x;
	/** 値 */
	public float m_value;

	/**
	 * コンストラクタ
	 */
	public MapEnvironmentData()
	{
	}
}
