//====================================================================
/**	
 * @file        ButtonBaseObj.cs
 * @brief		クラスファイル
					ボタンの基底クラス
 */
//====================================================================

using UnityEngine;

public class ButtonBaseObj : BaseObj
{
	/// <summary>
	/// The name ButtonManager looks buttons up by; registering a button replaces an already
	/// registered button with the same key.
	/// </summary>
	public string m_key;

	public bool m_touchMultiFlag;				//!<マルチタッチのオンオフフラグ

	/// <summary>
	/// While this is set, enable and disable change only m_sleepKeepActive, which sleep(false)
	/// copies back into m_isActive.
	/// </summary>
	public bool m_sleepFlag;					//!< スリープフラグ
	public bool m_sleepKeepActive;				//!< スリープ時にアクティブ状態を保存しておく変数

	/// <summary>
	/// Set by subclasses, setPressFlag or ButtonManager.press and read through press(); this base
	/// exec never clears it.
	/// </summary>
	protected bool m_pressFlag;

	protected bool m_holdFlag;

	protected bool m_restrictFlag = false;

	protected float m_width;
	protected float m_height;

	/// <summary>
	/// Allowed touch rectangle, in the same coordinates as the touch point, with T above B. It is
	/// checked only while m_restrictFlag is set.
	/// </summary>
	protected float m_restrictL;
	protected float m_restrictT;
	protected float m_restrictR;
	protected float m_restrictB;

	//アクティブ
	public bool m_isActive = true;

	protected int m_touchScaleMode = 1;

	/// <summary>
	/// The sound effect ButtonManager.checkPressKey plays when this button reports a press.
	/// </summary>
	protected int m_seID = 3;

	public ButtonBaseObj()
	{
	}

	//初期化
	public override void init()
	{
	}


	//計算
	public override void exec()
	{
		calcMatrix();
	}

	//描画
	public override void draw()
	{
	}

	//解放
	public override void exit()
	{
		registOut();
	}

	public virtual void regist( string key )
	{
		// The key is stored before adding so ButtonManager.add can match it against existing keys.
		m_key = key;
		ButtonManager.add(this);
	}
	public virtual void registOut()
	{
		ButtonManager.remove(this);
	}

	public void setKey( string key )
	{
		m_key = key;
	}

	public string getKey()
	{
		return m_key;
	}

	public virtual bool checkKey( string key )
	{
		if (m_key == key) {
			return true;
		}
		return false;
	}

	public virtual bool press()
	{
		return m_pressFlag;
	}

	public virtual bool hold()
	{
		return m_holdFlag;
	}

	//アクティブフラグの設定
	public virtual void enable()
	{
		// During sleep the request is remembered instead of applied, so waking honours the latest
		// enable or disable.
		if (m_sleepFlag == true) {
			m_sleepKeepActive = true;
			return;
		}
		m_isActive = true;
	}
	//非アクティブフラグの設定
	public virtual void disable()
	{
		if (m_sleepFlag == true) {
			m_sleepKeepActive = false;
			return;
		}
		m_isActive = false;
	}

	public virtual bool isActive()
	{
		return m_isActive;
	}

	//スリープフラグの設定
	public virtual void sleep( bool flag )
	{
		// The active state is saved only on the first sleep, since a repeated sleep(true) would
		// otherwise save the already-cleared false. Waking a button that is not asleep leaves
		// m_isActive alone.
		if (flag == true) {
			if (m_sleepFlag == false) {
				m_sleepKeepActive = m_isActive;
				m_isActive = false;
			}
		} else {
			if (m_sleepFlag == true) {
				m_isActive = m_sleepKeepActive;
			}
		}
		m_sleepFlag = flag;
	}
	//スリープフラグの取得
	public bool getSleepFlag()
	{
		return m_sleepFlag;
	}

	//ボタンのＳＥのＩＤをセットする
	public void setSeID( int id )
	{
		m_seID = id;
	}

	public int getSeID()
	{
		return m_seID;
	}

	public void setSize( float w , float h )
	{
		m_width = w;
		m_height = h;
	}
	//アレア指定による押下状態更新関数
	public bool checkRectTrigger(float x , float y ,float w , float h )
	{
		// Touches outside the restrict area are ignored; the check always uses touch index 0.
		if (checkTouchAreaRestrict (x, y) == true) {
			return StTouch.touchRectTrigger (0 , x, y, w, h);
		}
		return false;
	}
	//アレア指定による押下状態更新関数
	public bool checkRectHold(float x , float y ,float w , float h )
	{
		if (checkTouchAreaRestrict (x, y) == true) {
			return StTouch.touchRectHold (0 , x, y, w, h);
		}
		return false;
	}

	//アレア指定による押下状態更新関数
	public bool checkTriggerRelease(float x , float y ,float w , float h )
	{
		if (checkTouchAreaRestrict (x, y) == true) {
			return StTouch.touchRectTriggerRelease (0 , x, y, w, h);
		}
		return false;
	}

	public void setTouchAreaRestrict(float l,float t,float r,float b )
	{
		m_restrictL = l;
		m_restrictT = t;
		m_restrictR = r;
		m_restrictB = b;

		m_restrictFlag = true;
	}

	/*
	 * 	タッチエリア制限を使うかどうかのフラグ
	 */
	public void setTouchAreaRestrictFlag( bool flag )
	{
		m_restrictFlag = flag;
	}

	public bool checkTouchAreaRestrict( float x , float y )
	{
		if (m_restrictFlag == false) {
			return true;
		}
		// The bounds are strict, so a point on an edge counts as outside: with L -568 and R 568, x
		// = 568 fails.
		if( m_restrictL < x && x < m_restrictR ){
		if( m_restrictB < y && y < m_restrictT ){
			return true;
		}
		}
		return false;
	}


	public void setTouchScaleMode( int mode )
	{
		m_touchScaleMode = mode;
	}

	public void setPressFlag( bool flag )
	{
		m_pressFlag = flag;
	}

	public void setTouchAreaRestrictTopBar()
	{
		// Spans x from -568 to 568 and excludes a 96-unit band below DisplayPos.TOP. The
		// TopBottomBar variant also excludes 96 units above DisplayPos.BOTTOM.
		setTouchAreaRestrict ( -568f, DisplayPos.TOP-96f , 
			568f, DisplayPos.BOTTOM );
	}
	public void setTouchAreaRestrictTopBottomBar(){
		setTouchAreaRestrict ( -568f , DisplayPos.TOP-96f , 
			568f , DisplayPos.BOTTOM+96f );
	}
}
