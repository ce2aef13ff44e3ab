//============================================================
// SupportListSceneManager.
//============================================================
public class SupportListSceneManager
{
	//========================================
	// CONST / DEF.
	//========================================
	public enum MODE
	{
		HELPER,
		/// <summary>
		/// SUPPORT is an alias with the same value as HELPER (0), so PAIRGACHA is 1 and MAX is 2.
		/// </summary>
		SUPPORT = HELPER,
		PAIRGACHA,

		MAX,
	}

	//========================================
	// MEMBER.
	//========================================
	public static MODE		m_mode = MODE.HELPER;
	public static FriendData	m_friendData;
	/// <summary>
	/// Set when entering the scene and read by restoreScene to decide whether to recreate the side
	/// menu.
	/// </summary>
	public static bool			m_sideMenuFlag;

	//============================================================
	// CALLBACK : 遷移時.
	//============================================================
	public static void changeSupportListScene( MODE mode = MODE.HELPER )
	{
		m_mode = mode;

		m_sideMenuFlag = MenuSideController.checkExist();
		MenuSideController.delete();

		// The current buttons and scrolls are saved under one key before the managers are reset,
		// so restoreScene can bring them back with that same key.
		ButtonManager.keepList( "SUPPORT_LIST_KEEP" );
		ScrollManager.keepList( "SUPPORT_LIST_KEEP" );
		ButtonManager.reset();
		ScrollManager.reset();
		SceneManager.changeSceneKeep( new SupportListScene() );
	}

	//============================================================
	// CALLBACK : 復帰.
	//============================================================
	public static void restoreScene()
	{
		// Any side menu is removed first and recreated below only if one existed before the
		// transition.
		MenuSideController.delete();

		ButtonManager.restoreList( "SUPPORT_LIST_KEEP", false );
		ScrollManager.restoreList( "SUPPORT_LIST_KEEP" );

		if( m_sideMenuFlag == true )	MenuSideController.create( null );

	}
}
