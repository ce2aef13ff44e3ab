//====================================================================
/**	
 * @file        ClipboardWindowObj.cs
 * @brief		クラスファイル
					クリップボードへのコピーウィンドウを表示するクラス
 */
//====================================================================

using UnityEngine;
using System.Collections.Generic;

public class ClipboardWindowObj : BaseObj
{
	public enum TYPE
	{
		NORMAL = 0,//通常（UI用の方）
		QUICK = 1,//クイック（連携項目クリック時に少し小さいやつ）
		MAX = 2,
	};

	/// <summary>
	/// NORMAL shows a modal window with a close button; QUICK shows a small window that fades out
	/// on its own.
	/// </summary>
	public ClipboardWindowObj.TYPE m_type;	//タイプ

	/// <summary>
	/// 0 requests the clipboard copy, 10 waits for the close button, 50-52 run the QUICK timed fade
	/// and 100 closes; 101 means finished.
	/// </summary>
	public int m_phase = 0;		//!< フェーズ
	/// <summary>
	/// Stays 0 until the copy is requested in phase 0, is 1 while the window opens and 2 once it is
	/// done.
	/// </summary>
	public int m_phaseScale = 0;		//!< フェーズ

	public string m_copyText = string.Empty;

	public float m_openSpeed = 0.3f;	//!< 画面が開く速度

	public System.Collections.Generic.List<MenuButtonObj> m_buttonListObj = new System.Collections.Generic.List<MenuButtonObj>();	//ボタンTQ
	public System.Collections.Generic.List<FontObj> m_fontListObj = new System.Collections.Generic.List<FontObj>();

	//フィルター
	protected TexObj m_filterObj = null;

	public SS5AnimeObj m_windowObj = null;

	public SS5AnimeObj m_textBaseObj = null;

	/// <summary>
	/// Frames counted in phase 50 before the QUICK fade begins.
	/// </summary>
	public int m_drawCount = 0;

	public ClipboardWindowObj()
	{
	}

	//初期化
	public override void init()
	{
	}


	//計算
	public override void exec()
	{
		switch (m_phaseScale) {
		case 0:
			break;
		case 1:
			// NORMAL grows the window by m_openSpeed per frame and enables the button at full
			// size, so 0.3 gives 0.3, 0.6, 0.9, then 1.2 clamped to 1.0. QUICK skips the growth
			// and jumps straight to phase 50.
			if (m_type == TYPE.QUICK) {
				m_phase = 50;
				m_phaseScale++;
			}else{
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
			}
			break;
		case 2:
			break;
		}

		phaseControl();

		calcMatrix();

		if (m_filterObj != null) {
			m_filterObj.exec ();
		}
		if (m_windowObj != null) {
			m_windowObj.exec ();
		}
		if( m_textBaseObj != null ){
			m_textBaseObj.draw ();
		}
		for (int i = 0; i < m_buttonListObj.Count; i++) {
			m_buttonListObj [i].exec ();
		}
		for (int i = 0; i < m_fontListObj.Count; i++) {
			m_fontListObj [i].exec ();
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
		if( m_textBaseObj != null ){
			m_textBaseObj.draw ();
		}
		for (int i = 0; i < m_buttonListObj.Count; i++) {
			m_buttonListObj [i].draw ();
		}
		for (int i = 0; i < m_fontListObj.Count; i++) {
			m_fontListObj [i].draw ();
		}
	}

	//解放
	public override void exit()
	{
	}

	/// <summary>
	/// Builds the filter, the window, the close button and two text lines: the message with its
	/// fixed sentence, and the copied text. m_copyText must already be set, which open does first.
	/// </summary>
	public void setupNormal(string msg)
	{
		//フィルター作る
		m_filterObj = new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize(1,1);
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
		buttonObj.load("Graphics/UI/anim/shop1.bytes");
		buttonObj.setTransXYZ( 0, -172f, 0f);
		buttonObj.changeSeq2(13,0);
		buttonObj.setParentObj(this);
		buttonObj.setSize( 180, 80 );
		buttonObj.regist( "閉じる" );
		// Disabled after regist so it stays inert until the window reaches full size.
		buttonObj.disable ();
		m_buttonListObj.Add (buttonObj);

		FontObj fontObj = null;

		fontObj = new FontObj();
		fontObj.setTransXYZ (	0f, 64 , -1f );
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj( this );
		fontObj.setSize(24);
		fontObj.setColor (1f, 1f, 1f,1);
		// With a null msg, the first line carries only the sentence added by textAdd.
		if (msg != null) {
			fontObj.text( msg + "を");
		}
		fontObj.textAdd("クリップボードにコピーしました。", new Color(1f, 1f, 1f,1));
		m_fontListObj.Add (fontObj);

		fontObj = new FontObj();
		fontObj.setTransXYZ (	0f, 0f, -1f );
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj( this );
		fontObj.setSize(22);
		fontObj.setColor (1f, 1f, 1f,1);
		fontObj.text( m_copyText );
		m_fontListObj.Add (fontObj);

		// Phase 0 triggers the copy on the next exec, and a scale of 0 makes the grow animation
		// start from nothing.
		m_phase = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	public void setupQuick()
	{
		// Only a window object is made, with no filter, button or text, and open does not park the
		// button and scroll lists for this type.
		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/takeover_code.bytes");
		m_windowObj.setTransXYZ (0.0f, 64f, 0f);
		m_windowObj.changeSeq (5, false);
		m_windowObj.setParentObj (this);
	}

	public void keepButtonScroll( bool flag )
	{
		// Uses the same parking scheme as the box-over window but under its own key, so both sets
		// can be kept at once.
		if( flag == true ){
			ButtonManager.sleepAll (true);
			ButtonManager.keepList("クリップボード用一時保存");
			ButtonManager.reset ();
			ScrollManager.sleepAll (true);
			ScrollManager.keepList("クリップボード用一時保存" );
			ScrollManager.reset ();
		}else{
			ButtonManager.restoreList("クリップボード用一時保存" , false);
			ButtonManager.sleepAll (false);
			ButtonManager.deleteList("クリップボード用一時保存");
			ScrollManager.restoreList("クリップボード用一時保存");
			ScrollManager.sleepAll (false);
			ScrollManager.deleteList("クリップボード用一時保存");
		}
	}

	public void open( ClipboardWindowObj.TYPE type , string txt , string msg = null)
	{
		m_type = type;
		m_copyText = txt;

		// A type other than NORMAL or QUICK builds nothing.
		if (m_type == TYPE.NORMAL) {
			keepButtonScroll (true);
			setupNormal (msg);
		}else
		if (m_type == TYPE.QUICK) {
			setupQuick ();
		}
	}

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
		m_fontListObj.Clear ();
	}

	public void setOpenSpeed( float speed )
	{
		m_openSpeed = speed;
	}

	public bool checkFinish()
	{
		if (m_phase >= 101) {
			return true;
		}
		return false;
	}

	public void phaseControl()
	{
		if (m_phase == 1) {
			return;
		}

		switch( m_phase ) {
		case 0:
			// Copies through the Android clipboard service. The work is posted to the activity's
			// UI thread, which fetches the clipboard service and sets a plain-text clip labelled
			// "clip text" holding m_copyText. The lambda reads the field when it runs, not when it
			// is posted.
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
				{
					AndroidJavaObject manager = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
					AndroidJavaClass clipData = new AndroidJavaClass("android.content.ClipData");
					AndroidJavaObject newPlainText = clipData.CallStatic<AndroidJavaObject>("newPlainText", "clip text", m_copyText);
					manager.Call("setPrimaryClip", newPlainText);
				}));

			// Moving phaseScale from 0 to 1 starts the opening in exec, so the window grows only
			// after the copy has been requested.
			m_phaseScale++;
			m_phase = 10;
			break;
		case 10:
			if (ButtonManager.checkPressKey ("閉じる" , true) == true) {
				m_phase = 100;
				break;
			}
			break;
		case 50:
			m_drawCount++;
			// The window is shown unchanged for 20 frames before the fade starts.
			if (m_drawCount >= 20) {
				m_phase++;
			}
			break;
		case 51:
			// From full alpha, steps of 0.05 take about 21 frames to go below zero.
			m_color.a -= 0.05f;
			if (m_color.a < 0f) {
				m_phase++;
			}
			break;
		case 52:
			// Dropping the window ends drawing; QUICK has no registered buttons or parked lists to
			// release.
			m_windowObj = null;
			m_phase = 101;
			break;
		case 100:
			// close runs first so the button is removed from this window's list before the
			// caller's list is restored.
			close ();
			keepButtonScroll(false);
			m_phase ++;
			break;
		case 101:
			break;
		}
	}
}
