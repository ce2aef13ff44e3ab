/*
 * Builds a stage-creation form: white panels for the stage file name and background ID with
 * captions above and DebugStageInfo values inside, a column of settings read from MapData and
 * UserInfo, a cursor mark and a start panel. Every object is created once in init and handed to
 * the TaskManager; exec only calls phaseStart, which checks the fade, and runs the tasks, so the
 * text shows values as they were when init ran.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StageCreateLoadScene : GameSceneBase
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

	private enum PHASE
	{
		START = 0,
		SELECT,
		RESULT,
		COM_MASTERDATA,
		COM_GETPORTER,
		COM_GETRIDER,
		COM_BOXDATA,
		COM_GACHA,
		COM_SELL,
		MAX
	};

	private TaskManager m_taskMan;
	private PHASE m_phase;
	private int m_phaseStart;
	private int m_phaseSelect;
	private int m_phaseResult;
	private int m_cursor;

	private TexObj m_baseFileNameObj;
	private TexObj m_baseBgIDObj;
	private TexObj m_baseStartObj;

	private FontObj m_fileNameObj;
	private FontObj m_bgIDObj;
	private FontObj m_modeFontObj;
	private FontObj m_terrainFontObj;
	private FontObj m_weatherFontObj;
	private FontObj m_hitBoxFontObj;
	private FontObj m_cursorFontObj;

	public StageCreateLoadScene( ) : base()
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
		// Only the background is added with group 0 and DRAW_ORDER.BG; every later object uses 1
		// and EXEC_ORDER.OBJ, whose value equals DRAW_ORDER.OBJ.
		bgObj.load(PATH_TEX.MENU_BG(2));
		bgObj.setTransXYZ(0.0f,0.0f,50.0f);
		bgObj.setCentering(true);
		m_taskMan.addTail(bgObj,0,(int)DRAW_ORDER.BG);
		//背景ここまで-----------------------------------
		//-------------------------------------------------

		m_baseFileNameObj = new TexObj();
		m_baseFileNameObj.load("Graphics/Image/white01.png");
		m_baseFileNameObj.setCentering(true);
		// With the size set to 1 by 1, the scale sets the panel's extent: 480 by 40 here, 128 by
		// 40 for the ID panel and 256 by 88 for the start panel.
		m_baseFileNameObj.setSize(1,1);
		m_baseFileNameObj.setTransXYZ(0.0f,160.0f,0.0f);
		m_baseFileNameObj.setScaleXYZ(480.0f,40.0f,1.0f);
		m_taskMan.addTail(m_baseFileNameObj,1,(int)EXEC_ORDER.OBJ);

		m_baseBgIDObj = new TexObj();
		m_baseBgIDObj.load("Graphics/Image/white01.png");
		m_baseBgIDObj.setCentering(true);
		m_baseBgIDObj.setSize(1,1);
		m_baseBgIDObj.setTransXYZ(0.0f,40.0f,0.0f);
		m_baseBgIDObj.setScaleXYZ(128.0f,40.0f,1.0f);
		m_taskMan.addTail(m_baseBgIDObj,1,(int)EXEC_ORDER.OBJ);

		FontObj tempFontObj = null;
		tempFontObj = new FontObj();
		// Captions sit 40 above their panel's centre, one panel height for these 40-high panels,
		// and 0.1 lower in z so caption and panel never share a depth value.
		tempFontObj.setTransXYZ(m_baseFileNameObj.getTrans().x,m_baseFileNameObj.getTrans().y + 40.0f,m_baseFileNameObj.getTrans().z - 0.1f);
		tempFontObj.setPlacement(FontObj.PLACE.CENTER);
		tempFontObj.setSize(24);
	    tempFontObj.setColor(0.8f,0.8f,0.8f,1.0f);
		// The three captions share one local and, after addTail, are held only by the manager, not
		// by any field.
		tempFontObj.text( "ステージファイル名( 拡張子なし )");
		m_taskMan.addTail(tempFontObj,1,(int)EXEC_ORDER.OBJ);

		tempFontObj = new FontObj();
		tempFontObj.setTransXYZ(m_baseBgIDObj.getTrans().x,m_baseBgIDObj.getTrans().y + 40.0f,m_baseBgIDObj.getTrans().z - 0.1f);
		tempFontObj.setPlacement(FontObj.PLACE.CENTER);
		tempFontObj.setSize(24);
	    tempFontObj.setColor(0.8f,0.8f,0.8f,1.0f);
		tempFontObj.text( "背景ID");
		m_taskMan.addTail(tempFontObj,1,(int)EXEC_ORDER.OBJ);

		m_fileNameObj = new FontObj();
		// Values sit at the panel's exact centre in black; the file name and background ID are
		// read once here and nothing in exec refreshes them.
		m_fileNameObj.setTransXYZ(m_baseFileNameObj.getTrans().x,m_baseFileNameObj.getTrans().y,m_baseFileNameObj.getTrans().z - 0.1f);
		m_fileNameObj.setPlacement(FontObj.PLACE.CENTER);
		m_fileNameObj.setSize(24);
	    m_fileNameObj.setColor(0.0f,0.0f,0.0f,1.0f);
		m_fileNameObj.text( DebugStageInfo.STAGE_FILE_NAME);
		m_taskMan.addTail(m_fileNameObj,1,(int)EXEC_ORDER.OBJ);

		m_bgIDObj = new FontObj();
		m_bgIDObj.setTransXYZ(m_baseBgIDObj.getTrans().x,m_baseBgIDObj.getTrans().y,m_baseBgIDObj.getTrans().z - 0.1f);
		m_bgIDObj.setPlacement(FontObj.PLACE.CENTER);
		m_bgIDObj.setSize(24);
	    m_bgIDObj.setColor(0.0f,0.0f,0.0f,1.0f);
		m_bgIDObj.text( DebugStageInfo.STAGE_BG_ID);
		m_taskMan.addTail(m_bgIDObj,1,(int)EXEC_ORDER.OBJ);

		m_modeFontObj = new FontObj();
		m_modeFontObj.setTransXYZ(-440.0f,-160.0f,0.0f);
		m_modeFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_modeFontObj.setSize(24);
	    m_modeFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		// Mode 0 gets the first label; every other value, not only 1, gets the second.
		if( MapData.m_mode == 0 ){
			m_modeFontObj.text( "MODE : 通常");
		} else {
			m_modeFontObj.text( "MODE : クリスタル");
		}
		m_taskMan.addTail(m_modeFontObj,1,(int)EXEC_ORDER.OBJ);

		m_terrainFontObj = new FontObj();
		// The settings rows run at y -160, -184, -208 and -228, all left-aligned at x -440.
		m_terrainFontObj.setTransXYZ(-440.0f,-184.0f,0.0f);
		m_terrainFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_terrainFontObj.setSize(24);
	    m_terrainFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		// Only 1, 2 and 3 are mapped; for any other first terrain entry the object is still added
		// but no text is set, and weather does the same outside 1 to 4.
		if( MapData.m_terrain[0] == 1 ){
			m_terrainFontObj.text( "初期地形 : 空");
		} else if( MapData.m_terrain[0] == 2 ){
			m_terrainFontObj.text( "初期地形 : 陸");
		} else if( MapData.m_terrain[0] == 3 ){
			m_terrainFontObj.text( "初期地形 : 海");
		}
		m_taskMan.addTail(m_terrainFontObj,1,(int)EXEC_ORDER.OBJ);

		m_weatherFontObj = new FontObj();
		m_weatherFontObj.setTransXYZ(-440.0f,-208.0f,0.0f);
		m_weatherFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_weatherFontObj.setSize(24);
	    m_weatherFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		if( MapData.m_weather[0] == 1 ){
			m_weatherFontObj.text( "初期天候 : 晴");
		} else if( MapData.m_weather[0] == 2 ){
			m_weatherFontObj.text( "初期天候 : 曇り");
		} else if( MapData.m_weather[0] == 3 ){
			m_weatherFontObj.text( "初期天候 : 雨");
		} else if( MapData.m_weather[0] == 4 ){
			m_weatherFontObj.text( "初期天候 : 雪");
		}
		m_taskMan.addTail(m_weatherFontObj,1,(int)EXEC_ORDER.OBJ);

		m_hitBoxFontObj = new FontObj();
		m_hitBoxFontObj.setTransXYZ(-440.0f,-228.0f,0.0f);
		m_hitBoxFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_hitBoxFontObj.setSize(24);
	    m_hitBoxFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		if( !UserInfo.DEB_OPT_HITBOX ){
			m_hitBoxFontObj.text( "ヒットBOX : OFF");
		} else {
			m_hitBoxFontObj.text( "ヒットBOX : ON");
		}
		m_taskMan.addTail(m_hitBoxFontObj,1,(int)EXEC_ORDER.OBJ);

		m_cursorFontObj = new FontObj();
		// The cursor starts on the mode row: same y of -160, 24 to the left of the row text at
		// -440.
		m_cursorFontObj.setTransXYZ(-464.0f,-160.0f,0.0f);
		m_cursorFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_cursorFontObj.setSize(24);
	    m_cursorFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_cursorFontObj.text( ">");
		m_taskMan.addTail(m_cursorFontObj,1,(int)EXEC_ORDER.OBJ);

		m_baseStartObj = new TexObj();
		m_baseStartObj.load("Graphics/Image/white01.png");
		m_baseStartObj.setCentering(true);
		m_baseStartObj.setSize(1,1);
		m_baseStartObj.setTransXYZ(0.0f,-220.0f,0.0f);
		m_baseStartObj.setScaleXYZ(256.0f,88.0f,1.0f);
		m_baseStartObj.setColor(0.2f,0.2f,0.6f,1.0f);
		m_taskMan.addTail(m_baseStartObj,1,(int)EXEC_ORDER.OBJ);

		tempFontObj = new FontObj();
		tempFontObj.setTransXYZ(m_baseStartObj.getTrans().x,m_baseStartObj.getTrans().y,m_baseStartObj.getTrans().z - 0.1f);
		tempFontObj.setPlacement(FontObj.PLACE.CENTER);
		tempFontObj.setSize(32);
	    tempFontObj.setColor(0.8f,0.8f,0.8f,1.0f);
		tempFontObj.text( "開始");
		m_taskMan.addTail(tempFontObj,1,(int)EXEC_ORDER.OBJ);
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
	}

	public void phaseStart(  )
	{
		if(!SceneManager.checkFadeEnd()){
			return;
		}
	}
}
