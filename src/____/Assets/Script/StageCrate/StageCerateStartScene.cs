/*
 * Registers debug resource packs and then hands control to StageCreateLoadScene. init only sets up
 * a background; exec calls phaseStart each frame, whose counter runs step 0 once and then step 1.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StageCerateStartScene : GameSceneBase
{
	private enum DRAW_ORDER
	{
		BG = 0,
		OBJ,
		MAX
	};
	private enum EXEC_ORDER
	{
		BG = 0,
		OBJ,
		MAX
	};

	enum PHASE
	{
		START = 0,
		SELECT,
		RESULT,
		MAX
	};

	TaskManager m_taskMan;

	PHASE m_phase;
	int m_phaseStart;
	int m_phaseSelect;
	int m_phaseResult;

	public StageCerateStartScene( ) : base()
	{
	}

	override public void init( )
	{
		SceneManager.setFade(0.0f,0.0f,0.0f,1.0f);

		ButtonManager.init( );
		ScrollManager.init( );

		// 引数の数値は個々で決める(arg1=描画の順番の列挙型の最大数 arg2=実行順の列挙型の最大数　※MAXを足すの忘れずに)
		m_taskMan = new TaskManager((int)(DRAW_ORDER.MAX),(int)(EXEC_ORDER.MAX));
		//-------------------------------------------------
		//背景ここから------------------------------------
		TexObj bgObj = new TexObj();
		bgObj.load("Graphics/Ss5Res/tex/bg_01.png");
		bgObj.setTransXYZ(0.0f,0.0f,50.0f);
		bgObj.setCentering(true);
		m_taskMan.addTail(bgObj,0,(int)DRAW_ORDER.BG);
		//背景ここまで-----------------------------------
		//-------------------------------------------------
	}

	override public void exec(  )
	{
		GameMain.ortho( );

		phaseStart( );

		m_taskMan.execTask( );
	}

	override public void draw(  )
	{
		StRenderer.setCullingFlag(false);
		StRenderer.setDepthFlag(true);

		m_taskMan.drawTask( );
		m_taskMan.removeKillFlagTask( );
	}

	override public void exit(  )
	{
		m_taskMan = null;
		ResourceBinder.clearAll();

		MenuSideController.delete();
	}

	public void phaseStart(  )
	{
		switch( m_phaseStart )
		{
		case 0:
			FilePackerManager.initPack();
			// Registers ten packs, DebugResource/Pack_001.dat through Pack_010.dat, since {0:000}
			// pads i + 1 to three digits.
			for( int i=0; i < 10; i++ ){
				FilePackerManager.addPack( string.Format( "DebugResource/Pack_{0:000}.dat", (i + 1) ));
			}
			ResourceBinder.m_outsideFlag = true;

			m_phaseStart++;
			break;
		case 1:
			// Runs from the second exec on, after the packs were registered and the flag set on
			// the first.
			SceneManager.changeScene(new StageCreateLoadScene());
			break;
		}
	}
}
