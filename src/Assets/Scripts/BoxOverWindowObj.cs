//====================================================================
/**	
 * @file        BoxOverWindowObj.cs
 * @brief		クラスファイル
					ボックスオーバー時のウィンドウを表示するクラス
 */
//====================================================================

using UnityEngine;
using System.Collections.Generic;

public class BoxOverWindowObj : BaseObj
{
	// ボックス種類 (BoxManager.checkBoxOver の戻り値)
	public class TYPE : BoxManager.BOX_TYPE
	{
		/// <summary>
		/// NONE mirrors the NON constant inherited from BoxManager.BOX_TYPE, so callers can test
		/// the result against TYPE.NONE.
		/// </summary>
		public const int NONE = NON;
	}
	public const int TYPE_PORTER = TYPE.PORTER;

	/// <summary>
	/// Step run by phaseControl: 0 waits for a button, 10-11 go to the sell scene, 20-21 go to the
	/// extension shop, and 100 closes in place. 101 or above means finished.
	/// </summary>
	public int m_phase = 0;		//!< フェーズ
	/// <summary>
	/// 0 while the window is still growing and 1 once it is fully open; phaseControl does nothing
	/// until this leaves 0.
	/// </summary>
	public int m_phaseScale = 0;		//!< フェーズ
	public int m_phaseCom = 0;		//!< フェーズ


	/// <summary>
	/// Set by setup. When the sell category is picked, 0 selects the checkBoxOver tests and any
	/// other value selects the checkOver tests.
	/// </summary>
	public int m_type = 0;//ボックス種類

	public float m_openSpeed = 0.3f;	//!< 画面が開く速度

	public string m_errorStr = string.Empty;

	public System.Collections.Generic.List<MenuButtonObj> m_buttonListObj = new System.Collections.Generic.List<MenuButtonObj>();	//ボタンTQ

	//フィルター
	protected TexObj m_filterObj = null;

	public SS5AnimeObj m_windowObj = null;

	public FontObj m_titleFontObjObj = null;

	public BoxOverWindowObj()
	{
	}

	//初期化
	public override void init()
	{
	}


	//計算
	public override void exec()
	{
		// Example with the default speed 0.3: the scale goes 0.3, 0.6, 0.9, then 1.2 on the fourth
		// frame, which is clamped to 1.0. Only then are the buttons enabled, so they cannot be
		// pressed while the window is still opening.
		switch (m_phaseScale) {
		case 0:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if (m_scale.x >= 1.0f) {
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				for (int i = 0; i < m_buttonListObj.Count; i++) {
					m_buttonListObj [i].enable ();
				}
				m_phaseScale++;
			}
			break;
		case 1:
			break;
		}

		// Runs before the child exec calls, so a close() triggered here leaves the null checks and
		// the emptied list below with nothing to run.
		phaseControl();

		calcMatrix();

		if (m_filterObj != null) {
			m_filterObj.exec ();
		}
		if (m_windowObj != null) {
			m_windowObj.exec ();
		}

		for (int i = 0; i < m_buttonListObj.Count; i++) {
			m_buttonListObj [i].exec ();
		}

		if (m_titleFontObjObj != null) {
			m_titleFontObjObj.exec ();
		}
	}

	//描画
	public override void draw()
	{
		if (m_filterObj != null) {
			m_filterObj.draw ();
		}
		if (m_windowObj != null) {
			m_windowObj.draw ();
		}
		for (int i = 0; i < m_buttonListObj.Count; i++) {
			m_buttonListObj [i].draw ();
		}
		if (m_titleFontObjObj != null) {
			m_titleFontObjObj.draw ();
		}
	}

	//解放
	public override void exit()
	{
	}

	/// <summary>
	/// Builds the dimming filter, the window animation, three buttons and the title, then resets
	/// the scale to zero so exec replays the opening. open() must already have swapped in a fresh
	/// button list, because regist adds each button to whichever list ButtonManager currently
	/// holds.
	/// </summary>
	public void setup(int type)
	{
		m_type = type;

		//フィルター作る
		m_filterObj = new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize(1,1);
		// A 1x1 texture stretched to 1136 x 900 and tinted black at 40% alpha, drawn first so it
		// dims everything behind the window.
		m_filterObj.setScaleXYZ( 1136, 900, 0f);
		m_filterObj.setColor( 0.0f , 0.0f , 0.0f , 0.4f );
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ (0.0f, 0.0f, 0f);
		m_windowObj.changeSeq (0, false);
		m_windowObj.setParentObj (this);

		MenuButtonObj buttonObj = null;

		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ( 192f, -144f, 0f);
		buttonObj.changeSeq2 (17,3);
		buttonObj.setParentObj(this);
		buttonObj.setSize( 180, 80 );
		buttonObj.regist( "閉じる" );
		// regist enables the button when ButtonManager's default is active, so disabling it
		// afterwards keeps it inert until the opening scale finishes.
		buttonObj.disable ();
		m_buttonListObj.Add (buttonObj);

		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ( 0f, -144f, 0f);
		buttonObj.changeSeq2 (17,1);
		buttonObj.setParentObj(this);
		buttonObj.setSize( 180, 80 );
		buttonObj.regist( "売却" );
		buttonObj.disable ();
		m_buttonListObj.Add (buttonObj);

		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ( -192f, -144f, 0f);
		buttonObj.changeSeq2 (17,0);
		buttonObj.setParentObj(this);
		buttonObj.setSize( 180, 80 );
		buttonObj.regist( "各種拡張" );
		buttonObj.disable ();
		m_buttonListObj.Add (buttonObj);

		m_titleFontObjObj = new FontObj ();
		m_titleFontObjObj.setTransXYZ (0f, 96, 0f);
		m_titleFontObjObj.setPlacement (FontObj.PLACE.CENTER);
		m_titleFontObjObj.setParentObj (this);
		m_titleFontObjObj.setSize (24);
		m_titleFontObjObj.setColor (1f, 1f, 1f, 1f);
		// The title text comes from BoxManager for the same type value.
		m_titleFontObjObj.text ( BoxManager.getBoxOverStr(m_type) );

		m_phaseScale = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	/// <summary>
	/// true parks the caller's buttons and scrolls: each is put to sleep, which saves its active
	/// state, the list is stored under a shared key, and the manager starts an empty list for this
	/// window. false brings the stored lists back, wakes them so each saved active state returns,
	/// and discards the stored entry. The two calls must pair up with the same key.
	/// </summary>
	public void keepButtonScroll( bool flag )
	{
		if( flag == true ){
			ButtonManager.sleepAll (true);
			ButtonManager.keepList("ボックスオーバー系処理用一時保存");
			ButtonManager.reset ();
			ScrollManager.sleepAll (true);
			ScrollManager.keepList("ボックスオーバー系処理用一時保存" );
			ScrollManager.reset ();
		}else{
			ButtonManager.restoreList("ボックスオーバー系処理用一時保存" , false);
			ButtonManager.sleepAll (false);
			ButtonManager.deleteList("ボックスオーバー系処理用一時保存");
			ScrollManager.restoreList("ボックスオーバー系処理用一時保存");
			ScrollManager.sleepAll (false);
			ScrollManager.deleteList("ボックスオーバー系処理用一時保存");
		}
	}

	public void open( int type )
	{
		// The lists are parked before setup so the new buttons land in the empty list;
		// ButtonManager.add drops any registered button with the same key, which would otherwise
		// remove a caller button sharing a key.
		keepButtonScroll( true );
		setup ( type);
	}

	/// <summary>
	/// Unregisters the buttons from the current list and drops all child objects. m_phase is left
	/// untouched, so checkFinish still reports progress.
	/// </summary>
	public void close()
	{
		for (int i = 0; i < m_buttonListObj.Count; i++) {
			m_buttonListObj [i].registOut ();
		}
		delete ();
	}

	public void delete() 
	{
		m_filterObj = null;
		m_windowObj = null;

		m_buttonListObj.Clear ();
		m_titleFontObjObj = null;
	}

	public void setOpenSpeed( float speed )
	{
		m_openSpeed = speed;
	}

	/// <summary>
	/// 101 is reached only after the parked lists have been restored, in phases 11, 21 and 100.
	/// </summary>
	public bool checkFinish()
	{
		if (m_phase >= 101) {
			return true;
		}
		return false;
	}

	public void phaseControl()
	{
		if (m_phaseScale == 0) {
			return;
		}

		// Also waits for any running fade, which holds phases 11 and 21 until the fade started in
		// phase 10 or 20 has ended.
		if (SceneManager.checkFadeEnd () == false) {
			return;
		}

		switch( m_phase ) {
		// Keys are checked in the order close, sell, extension; the first press found wins for
		// this frame.
		case 0:
			if (ButtonManager.checkPressKey ("閉じる" , true) == true) {
				m_phase = 100;
				break;
			}
			if (ButtonManager.checkPressKey ("売却" , true) == true) {
				m_phase = 10;
				break;
			}
			if (ButtonManager.checkPressKey ("各種拡張" , true) == true) {
				m_phase = 20;
				break;
			}
			break;
		case 10:
			SceneManager.fade (2, 8);
			close ();
			m_phase ++;
			break;
		case 11:
			// close() ran in the previous step, so this window's buttons are already gone from the
			// list being replaced.
			keepButtonScroll(false);
			m_phase = 101;
			// The sell category is 0 when the porter test holds, else 1 when the rider test holds,
			// else 2. m_type 0 uses the box-over tests and other types use the plain over tests.
			if (m_type == 0) {
				if( BoxManager.checkBoxOverPorter() == true ){
					ListSceneManager.m_sellCategory = 0;
				}else
				if( BoxManager.checkBoxOverRider() == true ){
					ListSceneManager.m_sellCategory = 1;
				}else{
					ListSceneManager.m_sellCategory = 2;
				}
			}else{
				if( BoxManager.checkOverPorter() == true ){
					ListSceneManager.m_sellCategory = 0;
				}else
				if( BoxManager.checkOverRider() == true ){
					ListSceneManager.m_sellCategory = 1;
				}else{
					ListSceneManager.m_sellCategory = 2;
				}
			}
			SceneManager.changeScene(new SellScene());
			break;
		case 20:
			SceneManager.fade (2, 8);
			close ();
			m_phase ++;
			break;
		case 21:
			keepButtonScroll(false);
			m_phase = 101;
			SceneManager.changeScene(new ExtensionShopScene());
			break;
		case 100:
			// close runs before keepButtonScroll(false) so that registOut removes the buttons from
			// this window's list, not from the restored one.
			close ();
			keepButtonScroll(false);
			m_phase ++;
			break;
		}
	}
}
