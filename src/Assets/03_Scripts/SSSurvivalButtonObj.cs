/*
 * Implements one tappable row of the survival stage list. setup builds a fixed set of child
 * sprites, a banner, text labels and two icons from one StageDataR, and parents them to this row
 * so they move with it. Each frame exec runs a small touch state machine on the row's rectangle
 * and shrinks the row to 0.95 scale while a press is held inside. It then lays out and updates
 * every child through execObj, and draw renders them. A completed tap is reported through press
 * for that one frame. An optional reward button, created only for certain yesterday flags, is
 * checked and removed separately through its own registered key.
 */
using UnityEngine;

public class SSSurvivalButtonObj : ButtonBaseObj
{
	//================================================================
	// CONST / DEF
	//================================================================

	//================================================================
	// MEMBER
	//================================================================
	protected int					m_state;

	/// <summary>
	/// Only created when setup sees the right yesterday flags. It is not parented to the row, so
	/// execObj copies the row's Y into it every frame.
	/// </summary>
	protected MenuButtonObj			m_topRewardButtonObj;

	protected SS5AnimeObj			m_baseObj;
	protected SS5AnimeObj			m_lineObj;
	protected SS5AnimeObj			m_weatherBaseObj;
	protected SS5AnimeObj			m_terrainBaseObj;
	protected SS5AnimeObj			m_recordBaseObj;
	protected SS5AnimeObj			m_needRunObj;
	protected SS5AnimeObj			m_needRunTeamObj;
	protected SS5AnimeObj			m_needRunNumObj;

	protected TexObj				m_bannerObj;

	protected SS5AnimeObj			m_topRankerBaseObj;
	protected SS5AnimeObj			m_topRankerNameBaseObj;
	protected SS5AnimeObj			m_topRankerDistBaseObj;
	protected SS5AnimeObj			m_topRankerInterimObj;

	protected IconSingleObj			m_topRankerIconPObj;
	protected IconSingleObj			m_topRankerIconRObj;

	protected SSelectWeatherObj		m_weatherObj;

	protected FontObj				m_nameObj;
	protected FontObj				m_terrainObj;
	protected FontObj				m_costObj;
	protected FontObj				m_recordObj;
	protected FontObj				m_topRankerNameObj;
	protected FontObj				m_topRankerRecordObj;

	/// <summary>
	/// Stage record the row was built from. checkRewardButton and updataRewardButton read its stage
	/// ID and flags after setup, so later changes to the flags on this same object are picked up.
	/// </summary>
	protected StageDataR			m_data;

	//================================================================
	//============================================================
	// 
	//============================================================
	public SSSurvivalButtonObj()
	{
	}

	//============================================================
	// 
	//============================================================
	public override void init()
	{
	}

	//============================================================
	// 
	//============================================================
	public override void exec()
	{
		// Nothing is built until setup has run. Because of this guard, the unchecked m_baseObj
		// call in execObj is only reached after setup.
		if( m_baseObj == null )								return;

		// Cleared every frame so press reports true only on the single frame in which the release
		// is detected.
		m_pressFlag = false;

		// While inactive, the row still follows its parent and updates its children but ignores
		// touch. m_state and the scale are left as they were.
		if( isActive() == false )
		{
			calcMatrix();
			execObj();
			return;
		}

		// The hit-test origin is the translation of the base animation's world matrix, made
		// relative to the tracking camera when one exists. For example, a base at y -300 with the
		// camera at y -200 gives -100.
		Vector2	A = new Vector2( m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13 );
		if( CameraManager.m_traseCamera != null )
		{
			A.x -= CameraManager.m_traseCamera.transform.position.x;
			A.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		switch( m_state )
		{
		// Idle: a new touch starting inside the rectangle begins a press.
		case 0:
			if( checkRectTrigger( A.x, A.y, m_width, m_height ) ){
				m_state++;
			}
			break;

		// Holding inside keeps state 1, and a release inside completes the tap and returns to
		// idle. Anything else, such as dragging out, moves to state 2, so a later release there
		// does not count as a tap.
		case 1:
			if( checkRectHold( A.x, A.y, m_width, m_height ) ){
			} else if( checkTriggerRelease( A.x, A.y, m_width, m_height ) ){
				m_pressFlag = true;
				m_state = 0;
			} else {
				m_state++;
			}
			break;

		// After the touch has left the rectangle, wait until touch 0 is no longer held before a
		// new press can start.
		case 2:
			if( StTouch.getHold( 0 ) == false ){
				m_state = 0;
			}
			break;
		}

		// The 0.95 scale is used only in state 1 and takes effect through the calcMatrix call that
		// follows.
		switch( m_state )
		{
		case 1:
			m_scale.x = 0.95f;
			m_scale.y = 0.95f;
			break;

		default:
			m_scale.x = 1.00f;
			m_scale.y = 1.00f;
			break;
		}

		calcMatrix();
		execObj();
	}

	//============================================================
	// 
	//============================================================
	public override void draw()
	{
		// Children are drawn in this fixed order, with the reward button first, text after the
		// animation parts and the two icons last. Any part setup did not create is skipped.
		if( m_topRewardButtonObj != null )					m_topRewardButtonObj.draw();
		if( m_baseObj != null )								m_baseObj.draw();
		if( m_bannerObj != null )							m_bannerObj.draw();
		if( m_lineObj != null )								m_lineObj.draw();
		if( m_weatherBaseObj != null )						m_weatherBaseObj.draw();
		if( m_terrainBaseObj != null )						m_terrainBaseObj.draw();
		if( m_recordBaseObj != null )						m_recordBaseObj.draw();
		if( m_needRunObj != null )							m_needRunObj.draw();
		if( m_needRunTeamObj != null )						m_needRunTeamObj.draw();
		if( m_needRunNumObj != null )						m_needRunNumObj.draw();
		if( m_topRankerBaseObj != null )					m_topRankerBaseObj.draw();
		if( m_topRankerNameBaseObj != null )				m_topRankerNameBaseObj.draw();
		if( m_topRankerDistBaseObj != null )				m_topRankerDistBaseObj.draw();
		if( m_topRankerInterimObj != null )					m_topRankerInterimObj.draw();
		if( m_weatherObj != null )							m_weatherObj.draw();

		if( m_nameObj != null )								m_nameObj.draw();
		if( m_terrainObj != null )							m_terrainObj.draw();
		if( m_costObj != null )								m_costObj.draw();
		if( m_recordObj != null )							m_recordObj.draw();
		if( m_topRankerNameObj != null )					m_topRankerNameObj.draw();
		if( m_topRankerRecordObj != null )					m_topRankerRecordObj.draw();

		if( m_topRankerIconPObj != null )					m_topRankerIconPObj.drawIcon();
		if( m_topRankerIconRObj != null )					m_topRankerIconRObj.drawIcon();
	}

	//============================================================
	// 
	//============================================================
	public override void exit()
	{
		base.exit();
	}

	//============================================================
	// 
	//============================================================
	public void execObj()
	{
		// The reward button has no parent, so its Y translation is copied from this row's matrix
		// after calcMatrix, which keeps it level with the row as the row moves.
		if( m_topRewardButtonObj != null )					{ m_topRewardButtonObj.setTransY( m_mat.m13 );
																	m_topRewardButtonObj.exec(); }
		// There is no null check here: exec returns early unless m_baseObj exists, so reaching
		// this line needs setup to have run.
		m_baseObj.exec();
		if( m_bannerObj != null )							m_bannerObj.exec();
		if( m_lineObj != null )								m_lineObj.exec();
		if( m_weatherBaseObj != null )						m_weatherBaseObj.exec();
		if( m_terrainBaseObj != null )						m_terrainBaseObj.exec();
		if( m_recordBaseObj != null )						m_recordBaseObj.exec();
		if( m_needRunObj != null )							m_needRunObj.exec();
		if( m_needRunTeamObj != null )						m_needRunTeamObj.exec();
		if( m_needRunNumObj != null )						m_needRunNumObj.exec();
		if( m_topRankerBaseObj != null )					m_topRankerBaseObj.exec();
		if( m_topRankerNameBaseObj != null )				m_topRankerNameBaseObj.exec();
		if( m_topRankerDistBaseObj != null )				m_topRankerDistBaseObj.exec();
		if( m_topRankerInterimObj != null )					m_topRankerInterimObj.exec();
		if( m_weatherObj != null )							m_weatherObj.exec();

		if( m_nameObj != null )								m_nameObj.exec();
		if( m_terrainObj != null )							m_terrainObj.exec();
		if( m_costObj != null )								m_costObj.exec();
		if( m_recordObj != null )							m_recordObj.exec();
		if( m_topRankerNameObj != null )					m_topRankerNameObj.exec();
		if( m_topRankerRecordObj != null )					m_topRankerRecordObj.exec();

		if( m_topRankerIconPObj != null )					m_topRankerIconPObj.exec();
		if( m_topRankerIconRObj != null )					m_topRankerIconRObj.exec();
	}

	//============================================================
	// とりあえず、ボタンが押された
	//============================================================
	public override bool press()
	{
		// True for one frame after exec sees a release inside the row. Reads between exec calls
		// see the result of the last frame.
		return m_pressFlag;
	}

	//============================================================
	// 
	//============================================================
	public void setup( StageDataR data )
	{
		// Kept for later reads by getStageData, updataRewardButton and checkRewardButton.
		this.m_data = data;

		{// BASE
			m_baseObj = new SS5AnimeObj();
			// Every animated part loads this same animation file and differs only in the sequence
			// and sub-index passed to changeSeq2 and in its position.
			m_baseObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_baseObj.changeSeq2( 0, 0, false );															// 0:base
			m_baseObj.setUVSqueezeFlag( true, 1.0f );
			m_baseObj.setParentObj( this );
		}

		{// BANNER
			m_bannerObj = new TexObj();
			// The banner texture is picked by the stage's m_bg value.
			m_bannerObj.load( PATH_TEX.BANNER_STAGE( data.m_bg ) );
			m_bannerObj.setSize( 922, 218 );
			m_bannerObj.setTransXYZ( 0.0f, -26, 0.0f );
			// The UV window spans columns 0 to 922/1024 and rows 38/256 to 1, which is 922 x 218
			// texels of a 1024 x 256 texture. That matches the 922 x 218 size set above (256 - 38
			// = 218), so the image is not stretched.
			m_bannerObj.setTextureUV( 0.0f, 38f/256f, 922f/1024f, 1.0f );
			m_bannerObj.setCentering( true );
			m_bannerObj.setParentObj( this );
		}

		{// LINE
			m_lineObj = new SS5AnimeObj();
			m_lineObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_lineObj.changeSeq2( 15, 0, false );															// 0:line
			m_lineObj.setTransXYZ( -352, -32, 0.0f );
			m_lineObj.setParentObj( this );
		}

		{// WEATHER BASE
			m_weatherBaseObj = new SS5AnimeObj();
			m_weatherBaseObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_weatherBaseObj.changeSeq2( 18, 0, false );													// 0:weather
			m_weatherBaseObj.setTransXYZ( 236, 116, 0.0f );
			m_weatherBaseObj.setParentObj( this );
		}

		{// TERRAIN BASE
			m_terrainBaseObj = new SS5AnimeObj();
			m_terrainBaseObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_terrainBaseObj.changeSeq2( 18, 1, false );													// 1:terrain
			m_terrainBaseObj.setTransXYZ( +392, +116, 0.0f );
			m_terrainBaseObj.setParentObj( this );
		}

		{// RECORD BASE
			m_recordBaseObj = new SS5AnimeObj();
			m_recordBaseObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_recordBaseObj.changeSeq2( 17, 0, false );														// 0:record
			m_recordBaseObj.setTransXYZ( -348, -58, 0.0f );
			m_recordBaseObj.setParentObj( this );
		}

		{// NEED RUN
			m_needRunObj = new SS5AnimeObj();
			m_needRunObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_needRunObj.changeSeq2( 20, 0, false );														// 0:NEED RUN
			m_needRunObj.setTransXYZ( -396, -108, 0.0f );
			m_needRunObj.setParentObj( this );
		}

		{// NEED RUN TEAM
			m_needRunTeamObj = new SS5AnimeObj();
			m_needRunTeamObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_needRunTeamObj.changeSeq2( 20, 1, false );													// 1:NEED RUN
			m_needRunTeamObj.setTransXYZ( -256, -108, 0.0f );
			m_needRunTeamObj.setParentObj( this );
		}

		{// NEED RUN NUM
			m_needRunNumObj = new SS5AnimeObj();
			m_needRunNumObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_needRunNumObj.changeSeq2( 19, 1, false );														// 1:WAIT RUN NUM
			m_needRunNumObj.setTransXYZ( -306, -104, 0.0f );
			m_needRunNumObj.setParentObj( this );
		}

		{// WEATHER
			m_weatherObj = new SSelectWeatherObj();
			// The weather part builds itself from the stage's m_weather value.
			m_weatherObj.setup( m_data.m_weather );
			m_weatherObj.setTransXYZ( 270, 115, 0.0f );
			m_weatherObj.setParentObj( this );
		}

		{// TOP RANKER DIST
			m_topRankerDistBaseObj = new SS5AnimeObj();
			m_topRankerDistBaseObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_topRankerDistBaseObj.changeSeq2( 7, 0, false );
			m_topRankerDistBaseObj.setUVSqueezeFlag( true, 1.0f );
			m_topRankerDistBaseObj.setTransXYZ( -346, 22, 0.0f );
			m_topRankerDistBaseObj.setParentObj( this );
		}

		{// NAME
			m_nameObj = new FontObj();
			m_nameObj.setTransXYZ( -456, 112, 0.0f );
			m_nameObj.setSize( 24 );
			m_nameObj.setColor( 1, 1, 1, 1 );
			m_nameObj.text( m_data.m_name );
			// The name text is limited to 32*13 = 416 units wide and is left-aligned from x -456.
			m_nameObj.setStrWidthLimit( 32*13 );
			m_nameObj.setPlacement( FontObj.PLACE.LEFT );
			m_nameObj.setParentObj( this );
		}

		{// TERRAIN
			m_terrainObj = new FontObj();
			m_terrainObj.setTransXYZ( +411, 117, 0.0f );
			m_terrainObj.setSize( 20 );
			m_terrainObj.setColor( 1, 1, 1, 1 );
			// The terrain label text comes from DatabaseManager for the stage's m_geo value.
			m_terrainObj.text( DatabaseManager.getStageTerrainStr( m_data.m_geo ) );
			m_terrainObj.setParentObj( this );
		}

		{// RECORD
			m_recordObj = new FontObj();
			// Right-aligned at x -256 (-368+112). For example, a record of 1500 shows as "1500m".
			m_recordObj.setTransXYZ( -368+112, -56, 0.0f );
			m_recordObj.setSize( 20 );
			m_recordObj.setColor( 1, 1, 1, 1 );
			m_recordObj.text( (m_data.m_recordDist).ToString() + "m" );
			m_recordObj.setPlacement( FontObj.PLACE.RIGHT );
			m_recordObj.setParentObj( this );
			m_recordObj.setShadow( FontObj.SHADOW.EDGE );
			m_recordObj.setShadowColor( 0, 0, 0, 1.0f );
		}

		{// TOP RANKER NAME
			m_topRankerNameObj = new FontObj();
			m_topRankerNameObj.setTransXYZ( -350, 26, 0.0f );
			m_topRankerNameObj.setSize( 23 );
			m_topRankerNameObj.setColor( 1, 1, 1, 1 );
			m_topRankerNameObj.text( m_data.m_yesterdayOtherBestName );
			m_topRankerNameObj.setPlacement( FontObj.PLACE.CENTER );
			m_topRankerNameObj.setParentObj( this );
		}

		{// TOP RANKER RECORD
			m_topRankerRecordObj = new FontObj();
			// Right-aligned at x -250 (-248-2), with the same "m" suffix as the row's own record.
			m_topRankerRecordObj.setTransXYZ( -248-2, -13, 0.0f );
			m_topRankerRecordObj.setSize( 20 );
			m_topRankerRecordObj.setColor( 1, 1, 1, 1 );
			m_topRankerRecordObj.text( m_data.m_yesterdayOtherBestRecord.ToString() + "m" );
			m_topRankerRecordObj.setPlacement( FontObj.PLACE.RIGHT );
			m_topRankerRecordObj.setParentObj( this );
		}

		{// TOP RANKER ICON PRESENT
			// Declared as IconSingleObj but created as IconSingle2Obj. At 0.3 scale the two icons
			// sit 42 units apart, at x -426 and -384.
			m_topRankerIconPObj = new IconSingle2Obj();
			m_topRankerIconPObj.setTransXYZ( -426, -12, 0.0f );
			m_topRankerIconPObj.setScaleXYZ( 0.3f, 0.3f, 1.0f );
			m_topRankerIconPObj.setupSimple( m_data.m_yesterdayOtherBestP );
			m_topRankerIconPObj.setParentObj( this );
		}

		{// TOP RANKER ICON RELIC
			m_topRankerIconRObj = new IconSingle2Obj();
			m_topRankerIconRObj.setTransXYZ( -384, -12, 0.0f );
			m_topRankerIconRObj.setScaleXYZ( 0.3f, 0.3f, 1.0f );
			m_topRankerIconRObj.setupSimple( m_data.m_yesterdayOtherBestR );
			m_topRankerIconRObj.setParentObj( this );
		}

		{// TOP RANKER INTERIM
			// Only a flag value of exactly 1 creates this marker; draw and execObj skip it
			// otherwise.
			if( m_data.m_yesterdayInterimFlag == 1 ){												// INTERIM RANKER
				m_topRankerInterimObj = new SS5AnimeObj();
				m_topRankerInterimObj.load( "Graphics/UI/anim/stageselect.bytes" );
				m_topRankerInterimObj.changeSeq2( 11, 0, false );									// 11:INTERIM
				m_topRankerInterimObj.setTransXYZ( -276, 60, 0.0f );
				m_topRankerInterimObj.setParentObj( this );
			}
		}

		// The reward button needs all three conditions: interim flag 0, top flag 1 and reward flag
		// 1. Its key is a fixed prefix plus the stage ID, so each row's button is distinct and
		// checkRewardButton rebuilds the same string. Its x is -288-120-114 = -522 and its size is
		// 64 x 80.
		if( m_data.m_yesterdayInterimFlag == 0 && m_data.m_yesterdayTopFlag == 1 && m_data.m_yesterdayRewardFlag == 1 ){
			m_topRewardButtonObj = new MenuButtonObj();
			m_topRewardButtonObj.load( "Graphics/UI/anim/stageselect.bytes" );
			m_topRewardButtonObj.setTransXYZ( -288-120-114, 0, 0 );
			m_topRewardButtonObj.changeSeq( 22 );
			m_topRewardButtonObj.setSize( 32*2, 40*2 );
			m_topRewardButtonObj.regist( "報酬" + m_data.m_stageID.ToString() );
		}

		// Done after all parts are built: the row's size becomes 800 x 240 (120*2).
		setSize( 800, 120*2 );
	}

	//============================================================
	// 
	//============================================================
	public void changeSeq( int seq )
	{
		;
	}

	//============================================================
	// 
	//============================================================
	public StageDataR getStageData()
	{
		return( m_data );
	}

	//============================================================
	// 
	//============================================================
	public void updataRewardButton()
	{
		// Removes the reward button once the top or reward flag is no longer 1. registOut drops
		// its key, and nulling the field makes draw, execObj and checkRewardButton skip it. The
		// interim flag is not rechecked here.
		if( m_topRewardButtonObj != null ){
			if( m_data.m_yesterdayTopFlag != 1 ||  m_data.m_yesterdayRewardFlag != 1 ){
				m_topRewardButtonObj.registOut();
				m_topRewardButtonObj = null;
			}
		}
	}

	//============================================================
	// 
	//============================================================
	public bool checkRewardButton()
	{
		// Without a reward button this returns false. Otherwise the press is looked up by the same
		// key that setup registered.
		if( m_topRewardButtonObj == null ){								return( false );	}
		return( ButtonManager.checkPressKey( "報酬" + m_data.m_stageID.ToString(), true ) );
	}
}
