/*
 * Turns Font.textureRebuilt into a flag that lasts one frame. updata, called at the start of a
 * frame, publishes the pending event as REBUILD_FLAG and clears it.
 */
using UnityEngine;

//----------------------------------------------------------
//	フォントテクスチャが作り直されたかを見る (作り直されたフレームは文字の UV を取り直す)
//----------------------------------------------------------
public class FontRebuildChecker
{
	public static bool REBUILD_FLAG = false;
	static bool m_rebuilt = false;

	public static void init()
	{
		Font.textureRebuilt += onRebuilt;
	}

	static void onRebuilt(Font font)
	{
		m_rebuilt = true;
	}

	// フレームの頭で呼ぶ
	public static void updata()
	{
		REBUILD_FLAG = m_rebuilt;
		m_rebuilt = false;
	}
}
