/*
 * Keeps a static registry of scroll objects, each known by a key, so a screen's scrolls can be
 * enabled, disabled or put to sleep all together or by key. add refuses a key already present and
 * applies m_defaultActive to each new object. keepList stores the live list under a draw key and
 * restoreList makes it live again, so a screen can set its scrolls aside, start a fresh list with
 * init or reset, and later return to them.
 */
using UnityEngine;
using System.Collections.Generic;


/**
	スクロールリストのキープ.

*/
public class ScrollListKeep
{
	/// <summary>
	/// This is the same list object that was live when keepList ran, not a copy, so changes made to
	/// the live list before it is replaced also show here.
	/// </summary>
	public List<ScrollBaseObj> m_scrollList;
	public string		m_key		= string.Empty;		// 描画キー
}

/**
	スクロール管理.
*/
public class ScrollManager
{
	// 詳細画面の使用不可フラグのテンプレート (DetailScene の別名)
	public class TEMPLATE : DetailScene.NO_USE_TEMPLATE {}

	/**
		コンストラクタ.
	*/
	public ScrollManager()
	{
	}

	/**
		初期アクティブ状態.
	*/
	public static bool					m_defaultActive	= true;
	/**
		スクロールオブジェクトリスト.
	*/
	public static List<ScrollBaseObj>	m_scrollList	= null;


	// スクロール情報のキープ
	public static List <ScrollListKeep> m_scrollListKeep	= new List <ScrollListKeep>();


	/// <summary>
	/// Turns the default back on before init, so scrolls added afterwards start enabled; init alone
	/// leaves m_defaultActive as it was.
	/// </summary>
	public static void initTitle()
	{
		m_defaultActive	= true;
		init();
	}
	/**
		初期化.
	*/
	public static void init()
	{
		m_scrollList	= new List<ScrollBaseObj>();

		// Drops every kept list as well; reset, by contrast, replaces only the live list.
		m_scrollListKeep = new List <ScrollListKeep>();
	}

	/**
		スクロールオブジェクト追加.
	*/
	public static bool add(ScrollBaseObj obj)
	{
		if(m_scrollList == null){
			m_scrollList	= new List<ScrollBaseObj>();
		}
		// 同じキーがないかチェック
		for(int i=0; i<m_scrollList.Count; ++i){
			// A key already registered makes add return false, and obj is neither stored nor
			// enabled or disabled.
			if(m_scrollList[i].checkKey(obj.getKey())){
				return false;
			}
		}
		m_scrollList.Add(obj);

		if(m_defaultActive){
			obj.enable();
		}else{
			obj.disable();
		}

		return true;
	}

	/**
		スクロールオブジェクト撤去.
	*/
	public static bool remove(ScrollBaseObj obj)
	{
		if(m_scrollList == null){
			return false;
		}
		m_scrollList.Remove(obj);
		return true;
	}

	/**
		全てのスクロールのアクティブ状態を設定.
	*/
	public static void activeAll(bool flag)
	{
		if(m_scrollList == null){
			return;
		}
		if(flag){
			for(int i=0; i<m_scrollList.Count; ++i){
				m_scrollList[i].enable();
			}
		}else{
			for(int i=0; i<m_scrollList.Count; ++i){
				m_scrollList[i].disable();
			}
		}
	}

	/**
		特定のスクロールのアクティブ状態を設定.
	*/
	public static void active(string key, bool flag)
	{
		if(m_scrollList == null){
			return;
		}
		for(int i=0; i<m_scrollList.Count; ++i){
			if(m_scrollList[i].checkKey(key)){
				if(flag){
					m_scrollList[i].enable();
				}else{
					m_scrollList[i].disable();
				}
			}
		}
	}

	/**
		すべてのスクロールのスリープ状態を設定.
	*/
	public static void sleepAll(bool flag)
	{
		if(m_scrollList == null){
			return;
		}
		for(int i=0; i<m_scrollList.Count; ++i){
			m_scrollList[i].sleep(flag);
		}
	}

	/**
		指定のスクロールのスリープ状態を設定.
	*/
	public static void sleep(string key, bool flag)
	{
		if(m_scrollList == null){
			return;
		}
		for(int i=0; i<m_scrollList.Count; ++i){
			if(m_scrollList[i].checkKey(key)){
				m_scrollList[i].sleep(flag);
			}
		}
	}

	/**
		リセット.
	*/
	public static void reset()
	{
		// The previous list lives on in any keep that refers to it, so restoreList can still bring
		// it back.
		m_scrollList	= new List<ScrollBaseObj>();
	}

	/**
		現状リストキープ
	*/
	public static void keepList( string key )
	{
		// 消す
		for( int i = 0; i < m_scrollListKeep.Count; i++ )
		{
			// At most one keep per key: an older entry with the same key is removed before the new
			// one is appended.
			if( m_scrollListKeep[ i ].m_key == key )
			{
				m_scrollListKeep.RemoveAt( i );
				break;
			}
		}

		ScrollListKeep keep = new ScrollListKeep();
		keep.m_key = key;
		keep.m_scrollList = m_scrollList;

		m_scrollListKeep.Add( keep );
	}

	/**
		現状リストキープ復活
	*/
	public static void restoreList( string key )
	{
		for( int i = 0; i < m_scrollListKeep.Count; i++ )
		{
			if( m_scrollListKeep[ i ].m_key == key )
			{
				// An unknown key leaves m_scrollList unchanged; a restored keep stays stored until
				// deleteList removes it.
				m_scrollList = m_scrollListKeep[ i ].m_scrollList;
				break;
			}
		}
	}

	/**
		キープ削除
	*/
	public static void deleteList( string key )
	{
		// null なら全消し
		if( key == null )
		{
			m_scrollListKeep = new List <ScrollListKeep>();
		}else{

			for( int i = 0; i < m_scrollListKeep.Count; i++ )
			{
				if( m_scrollListKeep[ i ].m_key == key )
				{
					m_scrollListKeep.RemoveAt( i );
					break;
				}
			}
		}
	}
};
