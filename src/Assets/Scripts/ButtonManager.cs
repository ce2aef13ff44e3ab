//====================================================================
/**	
 * @file        ButtonManager.cs
 * @brief		クラスファイル
					ボタンを管理するクラス
 */
//====================================================================

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A static registry shared by every window. Exec code polls buttons by key through it, and modal
/// windows swap the whole list out with keepList and reset, then bring it back with restoreList.
/// </summary>
public class ButtonManager
{
	/// <summary>
	/// add applies this to each newly registered button: true enables it and false disables it.
	/// </summary>
	public static bool m_defaultActive = true;		//!< 初期設定の値

	public static System.Collections.Generic.List<ButtonBaseObj> m_buttonList = null;	//!< ボタンクラスのリンクリスト

	public static System.Collections.Generic.List<ButtonListKeep> m_buttonListKeep = new System.Collections.Generic.List<ButtonListKeep>();//ボタンリストのキープ

	/// <summary>
	/// The last button matched by checkPressKey or checkHoldKey, recorded whether or not it was
	/// pressed.
	/// </summary>
	public static ButtonBaseObj m_pressCheckButton = null;	//!<CheckPushされたボタンを保存しておく変数

	public static void initTitle()
	{
		m_defaultActive = true;
		init ();
	}

	public static void init()
	{
		// Drops the current list, every kept list and the last checked button.
		m_buttonList = new System.Collections.Generic.List<ButtonBaseObj> ();
		m_buttonListKeep = new System.Collections.Generic.List<ButtonListKeep>();
		m_pressCheckButton = null;
	}

	/**
	 * @brief  ボタン追加
	 * @return 実行結果
	 * @note   リストにボタンクラスを追加
	 */
	public static bool add(ButtonBaseObj obj)
	{
		if (m_buttonList == null) {
			m_buttonList = new List<ButtonBaseObj>();
		}
		// Only the first button with the same key is removed before the new one is appended at the
		// end, so a key normally maps to one button.
		for (int k = 0; k < m_buttonList.Count; k++) {
			if (m_buttonList [k].checkKey(obj.getKey()) == true) {
				m_buttonList.RemoveAt (k);
				break;
			}
		}


		m_buttonList.Add (obj);
		if( m_defaultActive == true ){
			obj.enable();
		}else{
			obj.disable();
		}
		return true;
	}

	/**
	 * @brief  ボタン除外
	 * @return 実行結果
	 * @note   リストからボタンクラスを除外
	 */
	public static bool remove(ButtonBaseObj obj)
	{
		if (m_buttonList == null) {
			return false;
		}
		// Removal is by reference; a different object registered under the same key stays.
		m_buttonList.Remove (obj);
		return true;
	}


	/**
	 * @brief  キーに該当する名前のボタンが登録されているか
	 * @return 登録されているか
	 * @note   名前でチェック
	 */
	public static bool checkRegistKey(string key)
	{
		if (m_buttonList == null) {
			return false;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].checkKey (key) == true) {
				return true;
			}
		}
		return false;
	}

	/**
	 * @brief  名前でボタンの判定
	 * @return 押されているか
	 * @note   名前でチェック
	 */
	public static bool checkPressKey(string key , bool seFlag = true)
	{
		if (m_buttonList == null) {
			return false;
		}
		// Inactive buttons are skipped, so the first active button with the key decides the result
		// and later duplicates are never consulted. The sound plays only on a reported press when
		// seFlag is true.
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].isActive () == true &&
				m_buttonList [i].checkKey (key) == true) {
					m_pressCheckButton = m_buttonList[i];
				if (m_buttonList[i].press () == true) {
						if (seFlag == true) {
							StSound.playSe(m_buttonList[i].getSeID());
						}
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/**
	 * @brief  名前でボタンの判定
	 * @return 押されているか
	 * @note   名前でチェック
	 */
	public static bool checkHoldKey(string key)
	{
		if (m_buttonList == null) {
			return false;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].isActive () == true &&
				m_buttonList [i].checkKey (key) == true) {
					m_pressCheckButton = m_buttonList[i];
					// Returns the hold state of the first active match without playing a sound.
					return m_buttonList [i].hold ();
			}
		}
		return false;
	}

	public static ButtonBaseObj getCheckPressButtonObj()
	{
		return m_pressCheckButton;
	}

	/**
	 * @brief  ボタンをオンにするかオフにするか
	 */
	public static void activeAll( bool flag )
	{
		if (m_buttonList == null) {
			return;
		}
		if (flag == true) {
			for (int i = 0; i < m_buttonList.Count; i++) {
				m_buttonList [i].enable ();
			}
		} else {
			for (int i = 0; i < m_buttonList.Count; i++) {
				m_buttonList [i].disable ();
			}
		}
	}

	//アクティブフラグの設定
	public static void active( string key , bool flag )
	{
		if (m_buttonList == null) {
			return;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].checkKey (key) == true) {
				if( flag == true ){
					m_buttonList [i].enable ();
				}else{
					m_buttonList [i].disable ();
				}
			}
		}
	}

	/**
	 * ボタンのスリープをオン・オフにするメンバ関数
	 */ 
	public static void sleepAll( bool flag )
	{
		if (m_buttonList == null) {
			return;
		}
		// sleep saves each button's active state, so sleepAll(true) followed by sleepAll(false)
		// returns every button to how it was.
		for (int i = 0; i < m_buttonList.Count; i++) {
			m_buttonList [i].sleep (flag);
		}
	}

	/**
	 * 各キーに対するボタンをスリープのオン・オフにするメンバ関数
	 */ 
	public static void sleep( string key , bool flag )
	{
		if (m_buttonList == null) {
			return;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].checkKey (key) == true) {
				m_buttonList [i].sleep (flag);
			}
		}
	}

	//各スクリプトがボタンを決められるように　全リリース関数
	public static void reset()
	{
		// Only replaces the reference; a list previously stored by keepList keeps its buttons.
		m_buttonList = new List<ButtonBaseObj>();
	}

	//表示してる最中のボタンリストをキープして新規に使用できるようにする
	public static void keepList( string key )
	{
		// An existing entry with the same key is replaced, so keeping twice under one key loses
		// the first list.
		for (int i = 0; i < m_buttonListKeep.Count; i++) {
			if (m_buttonListKeep [i].m_key == key) {
				m_buttonListKeep.RemoveAt (i);
				break;
			}
		}

		ButtonListKeep list = new ButtonListKeep ();
		list.m_key = key;
		// The list object itself is stored, not a copy, alongside a snapshot of each button's
		// sleep flag taken by position.
		list.m_buttonList = m_buttonList;
		list.m_sleepList = new List<bool> ();
		if (m_buttonList != null) {
			for (int i = 0; i < m_buttonList.Count; i++) {
				list.m_sleepList.Add (m_buttonList [i].getSleepFlag ());
			}
		}
		m_buttonListKeep.Add (list);
	}
	public static void restoreList( string key , bool restoreSleep = false )
	{
		// An unknown key leaves the current list unchanged. With restoreSleep, the snapshot is
		// applied by index, so it only matches while the list holds the same buttons in the same
		// order as when it was kept.
		for (int i = 0; i < m_buttonListKeep.Count; i++) {
			if (m_buttonListKeep [i].m_key == key) {
				m_buttonList = m_buttonListKeep [i].m_buttonList;
				if( restoreSleep == true && m_buttonList != null ){
					for (int j = 0; j < m_buttonList.Count; j++) {
						m_buttonList [j].sleep( m_buttonListKeep [i].m_sleepList[j] );
					}
				}
				break;
			}
		}
	}
	public static void deleteList( string key )
	{
		// A null key clears every kept list; otherwise only the first entry with that key is
		// removed.
		if (key == null) {
			m_buttonListKeep = new List<ButtonListKeep>();
		}else{
			for (int i = 0; i < m_buttonListKeep.Count; i++) {
				if (m_buttonListKeep [i].m_key == key) {
					m_buttonListKeep.RemoveAt (i);
					break;
				}
			}
		}
	}

	//!< ボタン座標取得
	public static Vector2 getButtonPos( string key )
	{
		Vector2 ret = new Vector2 ();
		if (m_buttonList == null) {
			return ret;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			if (m_buttonList [i].checkKey (key) == true) {
				// Reads the translation column of the button's matrix; an unknown key gives (0,
				// 0).
				ret.x = m_buttonList [i].getMatrix ().m03;
				ret.y = m_buttonList [i].getMatrix ().m13;
				return ret;
			}
		}
		return ret;
	}

	//!< ボタン押下設定
	public static void press( string key )
	{
		if (m_buttonList == null) {
			return;
		}
		for (int i = 0; i < m_buttonList.Count; i++) {
			// Unlike the check functions, this marks every button with the key, active or not, and
			// compares the field directly.
			if (m_buttonList [i].m_key == key) {
				m_buttonList [i].setPressFlag (true);
			}
		}
	}
}
