/*
 * Holds static state shared by the stage-select screens: the current mode and a saved scroll
 * position for each list.
 */
using UnityEngine;

public class StageSelectManager
{
	//スクロールバー保持
	public static float m_scroll_ghost = 0.0f;
	public static float m_scroll_survival = 0.0f;
	public static float m_scroll_crystal = 0.0f;
	public static float m_scroll_guerrilla = 0.0f;

	public enum MODE
	{
		HOME = 0,
		GHOST,
		SURVIVAL,
		CRYSTAL,
		GUERRILLA,
		MAX
	};

	public static MODE m_mode = MODE.HOME;

}
