/*
 * Shows an in-game web page as an overlay window. open or openSide records the URL, stores away
 * the current button and scroll lists, builds a grey backdrop, title bar and close button, and
 * sets phase 1. exec then scales the window up and, at full size, asks GameMain to load the URL
 * into a native webview over the backdrop area. close removes the webview and starts phase 2,
 * whose shrink ends in finish, which restores the stored lists and the side menu. checkOpenEnd and
 * checkCloseEnd report when the phase is back at 0.
 */
using UnityEngine;

public	class	WEBVIEW_TYPE
{
	public	const	int		ANNOUNCE			= 0;			//お知らせ	
	public	const	int		TERMS_OF_USE		= 1;			//利用規約	
	public	const	int		PRIVACYPOLICY		= 2;			//プライバシーポリシー
	public	const	int		SHIKINKESSAI		= 3;			//資金決済法等の表示		
	public	const	int		TOKUTEISYOTORIHIKI	= 4;			//特定商取引法に基づく表記	
	public	const	int		HELP				= 5;			//ヘルプ
	public	const	int		CREDIT				= 6;			//クレジット	
	public	const	int		SUPPORT					= 7;			//サポートページ	
}

//------------------------------------------

public	class	WEBVIEW_URL
{
	public	const	string		ANNOUNCE			= "https://www.game-portal.example/news/news.php";			//お知らせ	
	
	public	const	string		TERMS_OF_USE		= "https://www.game-portal.example/webview/tos.html";			//利用規約	
	public	const	string		TERMS_OF_USE2		= "https://www.game-portal.example/webview/tos2.html";			//利用規約（移行用）	
	public	const	string		PRIVACYPOLICY		= "https://www.game-portal.example/webview/privacypolicy.html";			//プライバシーポリシー
	public	const	string		SHIKINKESSAI		= "https://www.game-portal.example/webview/nbotfsm.html";			//資金決済法等の表示		
	public	const	string		TOKUTEISYOTORIHIKI	= "https://www.game-portal.example/webview/ibostl.html";			//特定商取引法に基づく表記	
	public	const	string		HELP				= "https://www.game-portal.example/webview/helptop00.html";			//ヘルプ
	public	const	string		CREDIT				= "https://www.game-portal.example/webview/staffcredit.html";			//クレジット	
	public	const	string		SUPPORT					= "https://www.game-portal.example/inquiry.html";			//サポートページ	
}

public	class	WebviewWindowObj:BaseObj
{
	// ページの種類 (WEBVIEW_TYPE の別名)
	public	class	TYPE : WEBVIEW_TYPE
	{
		/// <summary>
		/// Short names alias the inherited WEBVIEW_TYPE values. Through inheritance, TYPE.HELP and
		/// the rest resolve as well.
		/// </summary>
		public	const	int		NEWS			= ANNOUNCE;
		public	const	int		WAHT_KIYAKU		= TERMS_OF_USE;
		public	const	int		PRIVACY_POLICY	= PRIVACYPOLICY;
		public	const	int		KESSAIHO		= SHIKINKESSAI;
		public	const	int		IBOSTL			= TOKUTEISYOTORIHIKI;
	}
	public	class	SIDE_TYPE : TYPE {}

	/// <summary>
	/// Also selects the title bar sub-sequence in setup.
	/// </summary>
	protected	int				m_type 	= 0;
	/// <summary>
	/// 0 idle, 1 growing, 2 shrinking.
	/// </summary>
	protected	int				m_phase = 0;
	
	protected	TexObj			m_baseObj = null;
	protected	SS5AnimeObj		m_topBarObj = null;
	protected	SS5AnimeObj		m_bottomBarObj = null;
	protected	MenuButtonObj	m_butttonObj = null;

	protected	string			m_url = string.Empty;

	/// <summary>
	/// Set to 1 when open removed the side menu, so finish creates it again; openSide leaves it
	/// unchanged.
	/// </summary>
	protected	int				m_sideMenuFlag = 0;
	
	//--------------------------------------

	public WebviewWindowObj()
	{
	}
	
	public	override		void			init()
	{

	}

	public	override		void			exec()
	{
		//ウェブビューからのオーダーチェック-------------

		if(WebviewMsgReciver.checkOrder("title")){
			if(m_topBarObj != null){
				m_topBarObj.changeSeq2(0, int.Parse(WebviewMsgReciver.getOrderItem()), false);
			}
		}

		switch(m_phase){

		case 0:
			break;
		//--------------------------------------
		//出現最終フェイズ
		case 1:

			// Starting from 0.01 set in setup, five frames give 0.21, 0.41, 0.61, 0.81, 1.01. The
			// last is clamped to 1, and only then is the page loaded.
			m_scale.x += 0.2f;
			m_scale.y += 0.2f;

			if(m_scale.x >= 1.0f){

				m_scale.x = 1.0f;
				m_scale.y = 1.0f;

				openUrl();

				m_phase = 0;
			}
			break;
		//--------------------------------------
		//終了最終フェイズ
		case 2:

			// Shrinks 0.2 per frame from full size; finish runs once the scale reaches zero or
			// below.
			m_scale.x -= 0.2f;
			m_scale.y -= 0.2f;
			
			if(m_scale.x <= 0.0f){

				m_scale.x = 0.0f;
				m_scale.y = 0.0f;

				finish();

				m_phase = 0;
			}

			break;
		}
		//--------------------------------------
		
		calcMatrix();
		
		if(m_baseObj  != null){	m_baseObj.exec();  }
		if(m_topBarObj  != null){	m_topBarObj.exec();  }
		if(m_bottomBarObj  != null){	m_bottomBarObj.exec();  }
		if(m_butttonObj  != null){	m_butttonObj.exec();  }
	}
	public	override		void			draw()
	{
		if(m_baseObj  != null){	m_baseObj.draw();  }
		if(m_topBarObj  != null){	m_topBarObj.draw();  }
		if(m_bottomBarObj  != null){	m_bottomBarObj.draw();  }
		if(m_butttonObj  != null){	m_butttonObj.draw();  }
	}
	public	override		void			exit()
	{
	}

	//--------------------------------------------------
	//ウィンドウ用オブジェクトを作る

	public	void				setup(int type = 0)
	{
		m_type = type;
		setTransZ(-30);

		m_baseObj = new TexObj();
		m_baseObj.load("Graphics/Image/white01.png");
		m_baseObj.setCentering(true);
		m_baseObj.setSize(1,1);
		m_baseObj.setTransXYZ(0, -32, 0);
		// The backdrop is a 1x1 centred texture scaled to 1136 wide and the display height minus
		// 64, plus 2, sitting 32 units down. openUrl uses the same rectangle without the extra 2.
		m_baseObj.setScaleXYZ(1136.0f, DisplayPos.TOP - DisplayPos.BOTTOM - 64.0f + 2.0f, 0);
		m_baseObj.setColor(0.3f, 0.3f, 0.3f, 1);
		m_baseObj.setParentObj(this);

		
		m_topBarObj = new SS5AnimeObj();
		m_topBarObj.load("Graphics/UI/anim/webview.bytes");
		m_topBarObj.setTransTopXYZ(0, -32, 0);
		m_topBarObj.changeSeq2(0, type, false);
		m_topBarObj.setParentObj(this);
		
		m_butttonObj = new MenuButtonObj();
		m_butttonObj.load("Graphics/UI/anim/webview.bytes");
		// Close button at the top right, 42 by 42, on sequence 4 of the webview animation.
		m_butttonObj.setTransTopXYZ(534, -32, 0);
		m_butttonObj.changeSeq(4);
		m_butttonObj.setSize(42, 42);
		m_butttonObj.setParentObj(this);
		m_butttonObj.regist("閉じる");

		// Starts almost invisible; phase 1 grows it to full size.
		m_scale.x = 0.01f;
		m_scale.y = 0.01f;


	}
	
	public	void				open(string url, int type = 0)
	{

		m_url = url;

		// An open side menu is removed and remembered so finish can bring it back.
		if(MenuSideController.checkExist() == true){
			
			m_sideMenuFlag = 1;

			MenuSideController.delete();
		}

		//ボタンの一時処理
		ButtonManager.sleepAll(true);
		// The same key string is used by finish to restore and delete these lists, so both places
		// must agree.
		ButtonManager.keepList("ウェブビュー用一時保存");
		ButtonManager.reset();
		
		//スクロールの一時処理
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("ウェブビュー用一時保存");
		ScrollManager.reset();

		// setup runs only after the current buttons and scrolls have been put to sleep, stored and
		// reset.
		setup(type);

		m_phase = 1;
	}

	public	void				openSide(string url, int type = 0)
	{
		
		m_url = url;

		//ボタンの一時処理
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("ウェブビュー用一時保存");
		ButtonManager.reset();
		
		//スクロールの一時処理
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("ウェブビュー用一時保存");
		ScrollManager.reset();
		


		setup(type);
		
		m_phase = 1;
	}


	public	void				close()
	{
		// The native view is removed at once, while the window itself shrinks over the following
		// frames.
		GameMain.webviewOrderDestroy();

		//設定を戻して削除
		m_phase = 2;
	}

	public	void				finish()
	{

		//ボタンリストの復帰処理
		ButtonManager.restoreList("ウェブビュー用一時保存",false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList("ウェブビュー用一時保存");
		
		//スクロールリストの復帰処理
		ScrollManager.restoreList("ウェブビュー用一時保存");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("ウェブビュー用一時保存");


		if(m_sideMenuFlag == 1){

			MenuSideController.create(null);
		}
	}

	public	void				openUrl()
	{
		// Position 0, -32 with width 1136 and height equal to the display height minus 64,
		// truncated to int.
		GameMain.webviewOrderLoadUrl(m_url, 0, -32, 1136, (int)(DisplayPos.TOP - DisplayPos.BOTTOM - 64.0f));

	}


	public	bool			checkOpenEnd()
	{
		// Also true before any open, since the phase starts at 0. Both checks share this test, so
		// the result means whichever of open or close was called last.
		if(m_phase == 0){
			return true;
		}
		
		return false;
	}
	
	public	bool			checkCloseEnd()
	{
		if(m_phase == 0){
			return true;
		}
		
		return false;
	}

}
