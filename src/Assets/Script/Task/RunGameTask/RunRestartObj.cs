/*
 * Plays a three-step countdown before a run restarts. setup starts the count animation on step 2
 * with a sound. exec moves it to step 1 and then step 0 as each animation finishes, playing the
 * same sound each time. checkEndCount reports when step 0 has finished.
 */
using UnityEngine;

public class RunRestartObj : BaseObj
{
    protected enum PHASE {
        WAIT = 0,
        COUNT,
        GO,
        MAX,
    }

    protected RunRestartObj.PHASE m_phase;

	protected SS5AnimeObj m_countObj;
	
	// -----------------------------------
	/*!
	 コンストラクタ
	*/
	public RunRestartObj()
	{
	}

	/*!
	 初期化
	*/
	public override void init()
	{
	}

	/*!
	 実行
	*/
	public override void exec()
    {
        switch( m_phase ){
		case RunRestartObj.PHASE.WAIT:
			break;
		// Only COUNT has work here; in the other phases the animation simply keeps running.
		case RunRestartObj.PHASE.COUNT:
			if( m_countObj.checkAnimEnd() == true ){
        		if( m_countObj.getSeq2Num() == 2 ){
        			m_countObj.changeSeq2( 0, 1, false );
        			StSound.playSe( 35 );
        		}
        		else if( m_countObj.getSeq2Num() == 1 ){
        			m_countObj.changeSeq2( 0, 0, false );
        			StSound.playSe( 35 );
        		}
        		else{
        		}
			}
			break;
		}

		if ( m_countObj != null ) m_countObj.exec();
    }

	/*!
	 描画
	*/
	public override void draw()
	{
		if ( m_countObj != null ) m_countObj.draw();
	}

	/*!
	 解放
	*/
	public override void exit()
	{
	}

	public void setup()
	{
		phaseCount();
	}
	
	public void phaseCount()
	{
		m_countObj = null;
		m_countObj = new SS5AnimeObj();
		m_countObj.load( "Graphics/UI_Run/anim/RunSignal.bytes" );
		m_countObj.changeSeq2( 0, 2, false );
		m_countObj.setTransXYZ( 0, 0, 0 );
		m_countObj.setTick( GameGlobal.m_tickAnimeRunGame );

		m_phase = RunRestartObj.PHASE.COUNT;
		StSound.playSe( 35 );
	}

	public bool checkEndCount()
	{
		// With no animation there is nothing to wait for, so the count is treated as finished.
		if( m_countObj == null ) return true;
		
		if ( m_countObj.getSeq2Num() == 0 ) {
			return m_countObj.checkAnimEnd();
		}
		return false;
	}
}
