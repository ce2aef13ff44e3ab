using UnityEngine;
using System.Threading; 

public class StThread
{
	public enum STATE
	{
		NONE = 0,	// 待機中
		WAIT,		// 実行開始直後
		EXEC,		// 実行中
		FINISH,		// 完了
		MAX
	};
	
	public STATE m_state;
	public int m_threadResult;
	public Thread m_thread;
	
	// スレッド開始(戻り値 trueは開始 falseは失敗)
	public bool start( ThreadStart ts )
	{

		// スレッドが既にある状態で動いたら一回止める
		if( m_thread != null )
		{
			m_thread.Abort();
			m_thread = null;
		}
	
		// スレッドの作成
		m_state = STATE.EXEC;
		m_thread = new Thread( ts );
		m_thread.Start();
		m_thread.Join();	// 終わるまで待つ (フレームで進む実行を毎回同じにする)
		
		return true;
	}
	
	// スレッドの終了
	public void end()
	{
		if( m_thread != null )
		{
			m_thread.Abort();
			m_thread = null;
		}
		
		m_state = STATE.NONE;
	}
	
	// スレッドが終了しているかチェック true終了
	public bool checkFinish()
	{
		// すでに終了している場合
		if( m_state == STATE.FINISH )
		{
			return true;
		}
		
		// スレッドがない場合
		if( m_thread == null )
		{
			return true;
		}
		
		// スレッドが終了しているか
		if( !m_thread.IsAlive )
		{
			m_thread = null;
			m_state = STATE.FINISH;
			return true;
		}
		else
		{
			return false;
		}
	}
}
