/*
 * Opens and closes the user-ability screen's single window, parking every other button and scroll
 * under the KEEP key while it is shown. m_UAbilityWindowObj must be assigned before open or close
 * is called.
 */
using UnityEngine;

//----------------------------------------------------------
//	ユーザーアビリティ画面のウィンドウの開閉
//	開いている間は他のボタンとスクロールを退避して止め、閉じたら戻してすべて起こす (処理中に止めたメニューボタンも)
//----------------------------------------------------------
public class UAbilityWindowController
{
	const string KEEP = "UAウィンドウ用一時保存";

	public static UAbilityWindowObj m_UAbilityWindowObj = null;

	public static void open(UAbilityWindowObj.TYPE type, string str = null, Vector2 offset = default(Vector2))
	{
		// ボタン退避 (スリープの状態ごと)
		ButtonManager.keepList(KEEP);
		ButtonManager.sleepAll(true);
		ButtonManager.reset();
		// スクロール退避
		ScrollManager.sleepAll(true);
		ScrollManager.keepList(KEEP);
		ScrollManager.reset();

		switch (type)
		{
		case UAbilityWindowObj.TYPE.CLOSE:
			m_UAbilityWindowObj.openCLOSE(str, offset);
			break;
		case UAbilityWindowObj.TYPE.NO_YES:
			m_UAbilityWindowObj.openN_Y(str, offset);
			break;
		// Any type other than CLOSE and NO_YES opens the reset window, which ignores the text and
		// offset.
		default:
			m_UAbilityWindowObj.openRESET();
			break;
		}
	}

	public static void close()
	{
		m_UAbilityWindowObj.close();

		ButtonManager.restoreList(KEEP, false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList(KEEP);
		ScrollManager.restoreList(KEEP);
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList(KEEP);
	}

	public static bool checkOpen()
	{
		return m_UAbilityWindowObj.checkOpen();
	}

	public static bool checkClose()
	{
		return m_UAbilityWindowObj.checkClose();
	}
}
