/*
 * Tracks buttons as per-frame bit masks. Each frame the caller clears the hold mask with
 * resetHold, ORs in pressed bits with addBit, and calls update. update derives the trigger (newly
 * pressed), release (newly let go) and repeat masks and per-bit hold counters, which the get
 * methods then read. The order matters because update compares the hold mask with the copy it
 * saved on the previous call. StPad keeps one shared static StPadButtonInfo, while StPadLocal
 * holds its own with identical update logic.
 */
using UnityEngine;

public class StPadButtonInfo
{
	public int   m_old;	         //	前フレームでの状態
	public int   m_hold;         // フレーム単位で押しっぱなしの情報
	public int   m_trigger;      // フレーム単位で押した瞬間情報
	public int   m_repeat;       // ある程度押しっぱなしになるとtrigger_bit相当の情報になる
	public int   m_release;      // フレーム単位で離した瞬間情報
	
	public int   m_time;	     // 押しっぱなし時間カウンタ
	public int   m_fingerHold;   // 指が触れている
	public int   m_fingerTirgger;// 指がタッチした（単発タッチのみ反応）
	public int   m_fingerRelease;// 指が離された（単発タッチのみ反応）
	/// <summary>
	/// Entry i counts consecutive updates with bit (1 &lt;&lt; i) held; 32 entries cover every bit
	/// of an int.
	/// </summary>
	public int[] m_holdTime = new int[StButton.BUTTON_MAX]; // 押しっぱなし時間カウンタ
}

public class StPad
{
	public StPad()
	{
		
	}

	/******************************************************************************/
	/* Declarations                                                               */
	/******************************************************************************/
	
	// パッド情報
	static protected StPadButtonInfo m_button = new StPadButtonInfo();
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	}
	
	public static void init()
	{
		// Replacing the object zeroes m_old too, so any bit held at the next update is reported as
		// a trigger.
		m_button = new StPadButtonInfo();
		for( int i = 0; i < StButton.BUTTON_MAX; i++ ) m_button.m_holdTime[i] = 0;
	}

    /// <summary>
    /// 押しているフラグをリセットする
    /// </summary>
	public static void resetHold()
	{
		m_button.m_hold = 0;
	}
	
    /// <summary>
    /// ボタンの押下フラグを増やす
    /// </summary>
	public static void addBit( int bit )
	{
		m_button.m_hold |= bit;
	}

    /// <summary>
    /// パッドを更新
    /// </summary>
	public static void update()
	{		
		// For example, old 0b0011 and hold 0b0110 give xor 0b0101, so trigger is 0b0100 and
		// release is 0b0001.
		m_button.m_trigger = ( m_button.m_hold ^ m_button.m_old ) &   m_button.m_hold;
		m_button.m_release = ( m_button.m_hold ^ m_button.m_old ) &   m_button.m_old;

		// 状態継続時リピート
		if( m_button.m_hold == m_button.m_old ) {
			m_button.m_time++;
			if( m_button.m_time > StButton.REPEAT_START && ( m_button.m_time - StButton.REPEAT_START ) % StButton.REPEAT_INTERVAL == 0 ) {
				m_button.m_repeat = m_button.m_hold;
			}
			else {
				m_button.m_repeat = 0;
			}
		}
		else {
			m_button.m_repeat = m_button.m_trigger;
			m_button.m_time = 0;
		}

		// 押しっぱなし時間
		for( int i = 0; i < StButton.BUTTON_MAX; i++ ) {
			if( ( m_button.m_hold & ( 1 << i ) ) != 0 ) {
				m_button.m_holdTime[i]++;
			}
			else {
				m_button.m_holdTime[i] = 0;
			}
		}

		// Saved last, because the next update's trigger, release and repeat all compare against
		// it.
		m_button.m_old = m_button.m_hold;
	}
	
	/******************************************************************************/
	/* Accessors                                                                  */
	/******************************************************************************/


    /// <summary>
    /// HOLDを取得する
    /// </summary>
	public static int getHold()
	{		
		return m_button.m_hold;
	}

    /// <summary>
    /// HOLDを取得する
    /// </summary>
	public static bool getHold( int bit )
	{		
		if( ( m_button.m_hold & bit ) != 0 ) return true;
		return false;
	}

    /// <summary>
    /// TRIGGERを取得する
    /// </summary>
	public static int getTrigger()
	{		
		return m_button.m_trigger;
	}

    /// <summary>
    /// TRIGGERを取得する
    /// </summary>
	public static bool getTrigger( int bit )
	{		
		if( ( m_button.m_trigger & bit ) != 0 ) return true;
		return false;
	}

    /// <summary>
    /// REPEATを取得する
    /// </summary>
	public static int getRepeat()
	{		
		return m_button.m_repeat;
	}

    /// <summary>
    /// REPEATを取得する
    /// </summary>
	public static bool getRepeat( int bit )
	{		
		if( ( m_button.m_repeat & bit ) != 0 ) return true;
		return false;
	}

    /// <summary>
    /// RELEASEを取得する
    /// </summary>
	public static int getRelease()
	{		
		return m_button.m_release;
	}
	
	/// <summary>
    /// RELEASEを押しているかどうか
    /// </summary>
	public static bool getRelease( int bit )
	{		
		if( ( m_button.m_release & bit ) != 0 ) return true;
		return false;
	}
	
	/******************************************************************************
	 * Debug
	 ******************************************************************************/
	 
	// 手動でHOLDを設定する
	public static void setBitHold( int bit )
	{
		// Replaces the whole hold mask rather than ORing. Trigger and repeat values written by
		// these setters last only until the next update recomputes them.
		m_button.m_hold = bit;
	}

	// 手動でTrggerを設定する
	public static void setBitTrigger( int bit )
	{
		m_button.m_trigger = bit;
	}

	// 手動でREPEATを設定する
	public static void setBitRepeat( int bit )
	{
		m_button.m_repeat = bit;
	}
	
	/// <summary>
    /// 右クリックなんかの登録直後のトリガー処理を防止
    /// </summary>
	public static void preventionTrigger()
	{
		// Marks A to D as already held, so at the next update any of them still held raises no
		// trigger, and any not held reports a release.
		m_button.m_old = StButton.A | StButton.B | StButton.C | StButton.D;
	}
}


//  ローカルで持てるバージョン
public class StPadLocal
{
	/******************************************************************************/
	/* Declarations                                                               */
	/******************************************************************************/
	
	// パッド情報
	protected StPadButtonInfo m_button = new StPadButtonInfo();
	
	public StPadLocal()
	{
	}
	
	public void init()
	{
		m_button = new StPadButtonInfo();
		for( int i = 0; i < StButton.BUTTON_MAX; i++ ) m_button.m_holdTime[i] = 0;
	}
	
	public void resetHold()
	{
		m_button.m_hold = 0;
	}
	
	public void addBit( int bit )
	{
		m_button.m_hold |= bit;
	}

	public void setBitHold( int bit )
	{
		m_button.m_hold = bit;		
	}
	
	/// <summary>
	/// Assigns the trigger mask rather than ORing into it. Like addBitRelease and addBitRepeat, the
	/// value lasts only until update overwrites it.
	/// </summary>
	public void addBitTrigger( int bit )
	{
		m_button.m_trigger = bit;		
	}

	public void addBitRelease( int bit )
	{
		m_button.m_release = bit;		
	}

	public void addBitRepeat( int bit )
	{
		m_button.m_repeat = bit;		
	}


	/// <summary>
	/// Same derivation as StPad.update, applied to this instance's own state.
	/// </summary>
	public void update()
	{		
		m_button.m_trigger = ( m_button.m_hold ^ m_button.m_old ) &   m_button.m_hold;
		m_button.m_release = ( m_button.m_hold ^ m_button.m_old ) &   m_button.m_old;

		// 状態継続時リピート
		if( m_button.m_hold == m_button.m_old ) {
			m_button.m_time++;
			if( m_button.m_time > StButton.REPEAT_START && ( m_button.m_time - StButton.REPEAT_START ) % StButton.REPEAT_INTERVAL == 0 ) {
				m_button.m_repeat = m_button.m_hold;
			}
			else {
				m_button.m_repeat = 0;
			}
		}
		else {
			m_button.m_repeat = m_button.m_trigger;
			m_button.m_time = 0;
		}

		// 押しっぱなし時間
		for( int i = 0; i < StButton.BUTTON_MAX; i++ ) {
			if( ( m_button.m_hold & ( 1 << i ) ) != 0 ) {
				m_button.m_holdTime[i]++;
			}
			else {
				m_button.m_holdTime[i] = 0;
			}
		}

		m_button.m_old = m_button.m_hold;
	}
	
	/******************************************************************************/
	/* Accessors                                                                  */
	/******************************************************************************/
	public int getHold()
	{		
		return m_button.m_hold;
	}

	public bool getHold( int bit )
	{		
		if( ( m_button.m_hold & bit ) != 0 ) return true;
		return false;
	}

	public int getTrigger()
	{		
		return m_button.m_trigger;
	}

	public bool getTrigger( int bit )
	{		
		if( ( m_button.m_trigger & bit ) != 0 ) return true;
		return false;
	}
	
	public int getRepeat()
	{		
		return m_button.m_repeat;
	}

	public bool getRepeat( int bit )
	{		
		if( ( m_button.m_repeat & bit ) != 0 ) return true;
		return false;
	}

	public int getRelease()
	{		
		return m_button.m_release;
	}
	
	public bool getRelease( int bit )
	{		
		if( ( m_button.m_release & bit ) != 0 ) return true;
		return false;
	}
	
	/// <summary>
    /// 右クリックなんかの登録直後のトリガー処理を防止
    /// </summary>
	public void preventionTrigger()
	{
		m_button.m_old = StButton.A | StButton.B | StButton.C | StButton.D;
	}
}
