//----------------------------------------------------------
//	サイドメニューの操作 (本体 MenuSideObj は CommonScene が持つ)
//	開閉と各メニューのボタン処理は CommonScene.menuSideExec
//----------------------------------------------------------
public class MenuSideController
{
	/// <summary>
	/// Assigned from outside; while it is null, every call here does nothing, checkExist and
	/// checkOpen give false, and checkClose gives true.
	/// </summary>
	public static MenuSideObj m_menuSideObj = null;

	// メニューボタンを出す (引数は呼び出し側では常に null)
	public static void create(object param = null)
	{
		// The param argument is not used.
		if (m_menuSideObj != null) { m_menuSideObj.create(); }
	}

	public static void delete()
	{
		if (m_menuSideObj != null) { m_menuSideObj.delete(); }
	}

	public static bool checkExist()
	{
		return m_menuSideObj != null && m_menuSideObj.checkExist();
	}

	public static void open()
	{
		if (m_menuSideObj != null) { m_menuSideObj.open(); }
	}

	public static void close()
	{
		if (m_menuSideObj != null) { m_menuSideObj.close(); }
	}

	public static bool checkOpen()
	{
		return m_menuSideObj != null && m_menuSideObj.checkOpen();
	}

	// 閉じきっているか (メニューが無いときも true)
	public static bool checkClose()
	{
		return m_menuSideObj == null || m_menuSideObj.checkClose();
	}

	// 開いている (開閉中を含む)
	public static bool isActive()
	{
		// checkClose is false in OPENING, OPEN and CLOSING, so this is true during both slide
		// animations as well as while the menu is fully open.
		return !checkClose();
	}

	// メニューボタンのスリープ
	public static void sleep(bool flag)
	{
		if (m_menuSideObj != null) { m_menuSideObj.sleep(flag); }
	}
}
