//=========================================
//クラス：通信中・ロード中表示の状態 (CommonScene が表示する)
//=========================================
public class LCViewController
{
	public static bool m_connecting;
	public static bool m_loading;
	// 通信の進み具合 (%) も出す
	public static bool m_progressNum;

	/// <summary>
	/// Turns off all three indicators at once, the progress percentage included.
	/// </summary>
	public static void reset()
	{
		m_connecting = false;
		m_loading = false;
		m_progressNum = false;
	}
}
