/*
 * Runs the team formation screen: five team panels laid side by side 1136 units apart, on a
 * horizontal scroll that snaps to whole pages. OrganaizationObj is parented to the scroll and
 * reads its offset each frame to decide which team is current. It then lights the matching page
 * dot, stores the choice in UserInfo.TEAM_USE and hides the arrow at either end. Most public calls
 * forward to the current team's panel or to every panel. OrganaizationScrollObj handles dragging,
 * the quarter-page snap rule and whether buttons may be pressed; setup must run before exec or
 * draw.
 */
using UnityEngine;

public class OrganaizationObj : FadeMoveObj
{
	/// <summary>
	/// Number of team panels created and iterated; setup sets it to 5, and the arrays hold at most
	/// 5.
	/// </summary>
	protected int m_teamCount;
	/// <summary>
	/// Zero-based index of the team page in view; UserInfo.TEAM_USE holds the same value plus one.
	/// </summary>
	protected int m_teamNum;
	protected int m_needRunner;

	/// <summary>
	/// Team and runner slot of the last guest button pressed, filled by checkTouchGuestSelect or
	/// checkTouchGuestRemove.
	/// </summary>
	protected int m_guestTeam;
	protected int m_guestRun;

	protected SS5AnimeObj[] m_teamPageObj = new SS5AnimeObj[ 5 ];
	protected OrganaizationTeamObj[] m_orgTeamObj = new OrganaizationTeamObj[ 5 ];
	protected bool m_arrowLFlag;
	protected bool m_arrowRFlag;
	protected SS5AnimeObj m_arrowL;
	protected SS5AnimeObj m_arrowR;

	protected OrganaizationScrollObj m_scrollObj;

	public OrganaizationObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		// The scroll is advanced first so that lampExec reads this frame's offset.
		if( m_scrollObj != null )
		{
			m_scrollObj.exec();
		}
		lampExec();
		fadeMoveExec();
		calcMatrix();

		for( int i = 0; i < 5 ; i++ )
		{
			m_teamPageObj[ i ].exec();
		}
		if( m_arrowL != null )
		{
			m_arrowL.exec();
		}
		if( m_arrowR != null )
		{
			m_arrowR.exec();
		}
		for( int i = 0; i < m_teamCount ; i++ )
		{
			m_orgTeamObj[ i ].exec();
		}

	}

	public override void draw()
	{
		// While a fade-move runs, the page dots and arrows are hidden and only the current team
		// panel is drawn.
		for( int i = 0; i < 5 ; i++ )
		{
			if( isFadeMoveActive() ) break;
			m_teamPageObj[ i ].draw();
		}

		for( int i = 0; i < m_teamCount ; i++ )
		{
			if( isFadeMoveActive() && m_teamNum != i ) continue;
			m_orgTeamObj[ i ].draw();
		}
		if( !isFadeMoveActive() )
		{
			if( m_arrowL != null && m_arrowLFlag )
			{
				m_arrowL.draw();
			}
			if( m_arrowR != null && m_arrowRFlag )
			{
				m_arrowR.draw();
			}
		}

	}

	public override void exit()
	{
		base.exit();
		if( m_scrollObj != null )
		{
			m_scrollObj.registOut();
		}
	}

	public void setup()
	{
		for( int i = 0; i < 5 ; i++ )
		{
			m_teamPageObj[ i ] = new SS5AnimeObj();
			m_teamPageObj[ i ].load( "Graphics/UI/anim/organization.bytes" );
			m_teamPageObj[ i ].changeSeq2( 6, 1, false );
			// Page dots start unlit and are spaced 44 apart around zero: x = -88, -44, 0, 44, 88.
			m_teamPageObj[ i ].setTransTopXYZ( -88f + i * 44 ,-132f, 0 );
		}
		m_arrowL = new SS5AnimeObj();
		m_arrowL.load( "Graphics/UI/anim/organization.bytes" );
		m_arrowL.changeSeq2( 15, 0, false );
		m_arrowL.setTransXYZ( -524, 0, 0 );
		m_arrowR = new SS5AnimeObj();
		m_arrowR.load( "Graphics/UI/anim/organization.bytes" );
		m_arrowR.changeSeq2( 15, 1, false );
		m_arrowR.setTransXYZ( 524, 0, 0 );

		m_teamCount = 5;
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ] = new OrganaizationTeamObj();
			m_orgTeamObj[ i ].setup( i );
			// Team i sits at x = i*1136, so a scroll offset of -(1136*i) brings it to the centre.
			m_orgTeamObj[ i ].setTransTopXYZ( 0 + i * 1136, -320, 0 );
			m_orgTeamObj[ i ].setParentObj( this );
		}

		m_scrollObj = new OrganaizationScrollObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP - 140, DisplayPos.RIGHT, DisplayPos.TOP - 520);
		m_scrollObj.setHorizon( 80f, -4624f );
		m_scrollObj.regist( "編成" );
		// Parenting this object to the scroll makes every team panel follow the drag offset.
		setParentObj( m_scrollObj );

		// TEAM_USE is one-based; if it gives an index below zero, index 1 is used instead.
		m_teamNum = UserInfo.TEAM_USE - 1;

		if( m_teamNum < 0 )
		{
			m_teamNum = 1;
		}
		m_teamPageObj[ m_teamNum ].changeSeq2( 6, 0, false );
		m_scrollObj.setTransX( -(1136 * m_teamNum) );

		updataHome();
	}

	public void setScrollPos()
	{
		m_scrollObj.setTransX( -(1136 * m_teamNum) );
	}

	public void setupGuest( int teamNum, int runNum, BoxDataPorter dummyBoxPorter, BoxDataRider dummyBoxRider )
	{
		m_orgTeamObj[ teamNum ].setupGuest( runNum, dummyBoxPorter, dummyBoxRider );
	}

	/// <summary>
	/// An idx of -1 targets the team currently in view; any other value indexes the five-slot array
	/// directly.
	/// </summary>
	public void resetupTeam(int idx = -1 )
	{
		if(idx == -1){
			m_orgTeamObj[ m_teamNum ].resetupPair( -1 );
			m_orgTeamObj[ m_teamNum ].updataHome();
		}else{
			m_orgTeamObj[ idx ].resetupPair( -1 );
			m_orgTeamObj[ idx ].updataHome();
		}

	}
	public void resetupTeamExGuest(int idx = -1)
	{
		if(idx == -1){
			m_orgTeamObj[ m_teamNum ].resetupPairExGuest( -1 );
			m_orgTeamObj[ m_teamNum ].updataHome();
		}else{
			m_orgTeamObj[ idx ].resetupPairExGuest( -1 );
			m_orgTeamObj[ idx ].updataHome();
		}
	}
	public void resetupPair( int idx=-1, int pidx =0 )
	{
		if(idx == -1){
			m_orgTeamObj[ m_teamNum ].resetupPair( pidx );
			m_orgTeamObj[ m_teamNum ].updataHome();
		}else{
			m_orgTeamObj[ idx ].resetupPair( pidx );
			m_orgTeamObj[ idx ].updataHome();
		}

	}
	/// <summary>
	/// This loop covers all five array slots rather than m_teamCount.
	/// </summary>
	public void resetupTeamAllExGuest()
	{
		for( int i = 0; i < 5; i++ )
		{
			m_orgTeamObj[ i ].resetupPairExGuest( -1 );
            m_orgTeamObj[ i ].updataHome();
		}
	}

	public void removeGuest()
	{
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ].removeGuest();
		}
	}

	/// <summary>
	/// Finds the page whose position lies within 256 units of the scroll offset. For example, an
	/// offset of -2272 gives 2272, which lies between 2016 and 2528, so team 2 is chosen. Between
	/// those bands the method returns early and keeps the previous team. On a change it saves the
	/// team, relights only the new page dot and plays a sound.
	/// </summary>
	public void lampExec()
	{
		int tNum = -1;
		for( int i = 0 ; i < 5 ; i++ )
		{
			if( -m_scrollObj.getTrans().x > i * 1136 - 256f )
			{
				if( -m_scrollObj.getTrans().x < i * 1136 + 256f )
				{
					tNum = i;
					break;
				}
			}
		}
		if( tNum == -1 ) return;
		if( m_teamNum != tNum )
		{
			m_teamNum = tNum;
			UserInfo.TEAM_USE = m_teamNum + 1;
			for( int i = 0; i < 5; i++ )
			{
				m_teamPageObj[ i ].changeSeq2( 6, 1, false );
			}
			m_teamPageObj[ m_teamNum ].changeSeq2( 6, 0, false );
			StSound.playSe( (int)SeManager.SE.SYS_P_COMMAND_FINISH );
		}
		// Arrows show only where a neighbouring page exists: none to the left of team 0 and none
		// to the right of team 4.
		m_arrowLFlag = true;
		m_arrowRFlag = true;
		if( m_teamNum == 0 )
		{
			m_arrowLFlag = false;
		}else
		if( m_teamNum == 4 )
		{
			m_arrowRFlag = false;
		}
	}

	public void firstOnly()
	{
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ].firstOnly();
		}
	}

	public void setNeedRunner( int num)
	{
		m_needRunner = num;
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ].setNeedRunner( m_needRunner );
		}
	}

	public void resetNeedRunner()
	{
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ].resetNeedRunner();
		}
	}

	public void setupGuerrilla(int teamID=-1)
	{
		if(teamID == -1){
			for( int i = 0 ; i < m_teamCount; i++ ){
				m_orgTeamObj[ i ].setupGuerrilla();
			}

		}else{
			m_orgTeamObj[ teamID ].setupGuerrilla();
		}
	}
	public string checkTouchIcon()
	{
		// Touches are ignored unless the scroll rests within 32 units of a page boundary.
		if( !m_scrollObj.checkButtonTouchPossible() ) return null;

		return m_orgTeamObj[ m_teamNum ].checkTouchIcon();
	}

	public void updataHome()
	{
		for( int i = 0 ; i < m_teamCount; i++ )
		{
			m_orgTeamObj[ i ].updataHome();
		}
	}

	/// <summary>
	/// Scrolling sleeps when a fade-out starts and wakes when a fade-in finishes. Drawing is
	/// skipped from the end of a fade-out until the next fade-in starts.
	/// </summary>
	public override void fadeInStartExec()
	{
		setSkipDraw( false );
	}

	public override void fadeOutStartExec()
	{
		m_scrollObj.sleep( true );
	}

	public override void fadeInFinishExec()
	{
		m_scrollObj.sleep( false );
	}

	public override void fadeOutFinishExec()
	{
		setSkipDraw( true );
	}

	public bool checkTouchGuestSelect()
	{
		if( !m_scrollObj.checkButtonTouchPossible() ) return false;

		// Button names take the form team,slot,label across every team and four slots. The first
		// pressed one is recorded for getGuestTeam and getGuestRun.
		for( int j = 0 ; j < m_teamCount; j++ )
		{
			for( int i = 0; i < 4; i++ )
			{

				if( ButtonManager.checkPressKey( j.ToString() + "," + i.ToString() + ",他のユーザーから選ぶ", true ) )
				{
					m_guestTeam = j;
					m_guestRun = i;
					return true;
				}
			}
		}
		return false;
	}

	public bool checkTouchGuestRemove()
	{
		// Same scan as checkTouchGuestSelect, but over the remove-selection buttons.
		if( !m_scrollObj.checkButtonTouchPossible() ) return false;

		for( int j = 0 ; j < m_teamCount; j++ )
		{
			for( int i = 0; i < 4; i++ )
			{

				if( ButtonManager.checkPressKey( j.ToString() + "," + i.ToString() + ",選択を解除する", true ) )
				{
					m_guestTeam = j;
					m_guestRun = i;
					return true;
				}
			}
		}
		return false;
	}

	public int getTeamNum()
	{
		return m_teamNum;
	}

	public bool checkValidNeedRunner( int num )
	{
		return m_orgTeamObj[ m_teamNum ].checkValidNeedRunner( num );
	}

	public bool checkGuestInTeam()
	{
		return m_orgTeamObj[ m_teamNum ].checkGuestInTeam();
	}

	public int getGuestTeam()
	{
		return m_guestTeam;
	}

	public int getGuestRun()
	{
		return m_guestRun;
	}

	public void changeEffect( bool flag, int idx=-1 )
	{
		m_orgTeamObj[ m_teamNum ].changeEffect( flag, idx );
	}

	/// <summary>
	/// True disables the scroll object so the page cannot be changed.
	/// </summary>
	public void setScrollFix( bool flag )
	{
		if( flag )
		{
			m_scrollObj.disable();
		}else
		{
			m_scrollObj.enable();
		}
	}

	/// <summary>
	/// Unlike setScrollFix, this keeps the scroll running: new drags stop, but a snap in progress
	/// still finishes.
	/// </summary>
	public void setOrgFixedFlag( bool flag )
	{
		m_scrollObj.setOrgFixedFlag( flag );
	}

	public bool checkFinishScroll()
	{
		return m_scrollObj.checkFinishScroll();
	}

}

public class OrganaizationScrollObj : ScrollBaseObj
{
	/// <summary>
	/// When true, exec treats the scroll as inactive: no drag starts, and a held drag ends and
	/// snaps.
	/// </summary>
	protected bool	m_orgFixedFlag;
	/// <summary>
	/// Scroll phase: 0 idle, 1 dragging, 2 easing to the snapped page.
	/// </summary>
	protected int m_phaseOrg;
	/// <summary>
	/// Offset when the current drag began; comparing against it tells the drag direction.
	/// </summary>
	protected float m_triggerTransX;
	protected float m_aimX;
	protected float m_fixInterval = 1136f;

	public OrganaizationScrollObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		bool flag = false;
		if( !m_isActive ) flag = true;
		if( m_orgFixedFlag ) flag = true;

		// Snap speed is reset to 60 units per frame on every call; a touch sets it to 0 only for
		// that frame.
		m_speed = 60f;
		switch( m_phaseOrg )
		{
			case 0:
			{
				if( flag ) break;
				if( StTouch.touchRectTrigger( 0, m_centerPos.x, m_centerPos.y, m_width, m_height ) )
				{
					// All four touch-history slots are seeded with the trigger point, so the first
					// drag step measures from there.
					m_touch_old.x = StTouch.getTriggerPos( 0 ).x;
					m_touch_old.y = StTouch.getTriggerPos( 0 ).y;
					m_speed = 0;
					m_triggerTransX = m_trans.x;
					m_touch_old4.x = m_touch_old.x;
					m_touch_old4.y = m_touch_old.y;
					m_touch_old3.x = m_touch_old.x;
					m_touch_old3.y = m_touch_old.y;
					m_touch_old2.x = m_touch_old.x;
					m_touch_old2.y = m_touch_old.y;
					m_phaseOrg++;
				}
			}
			break;
			case 1:
			{
				if( StTouch.getHold( 0 ) && !flag )
				{
					// Only the movement since last frame is applied; y is forced back to 0 further
					// down.
					if( StTouch.touchRectHold( 0, 0, 0, 2000, 2000 ) )
					{
						m_trans.x += StTouch.getHoldPos( 0 ).x - m_touch_old.x;
						m_trans.y += StTouch.getHoldPos( 0 ).y - m_touch_old.y;
					}
					m_touch_old4.x = m_touch_old3.x;
					m_touch_old4.y = m_touch_old3.y;
					m_touch_old3.x = m_touch_old2.x;
					m_touch_old3.y = m_touch_old2.y;
					m_touch_old2.x = m_touch_old.x;
					m_touch_old2.y = m_touch_old.y;
					m_touch_old.x = StTouch.getHoldPos( 0 ).x;
					m_touch_old.y = StTouch.getHoldPos( 0 ).y;
					
				}else
				{
					// A leftward drag subtracts three quarters of a page and a rightward drag a
					// quarter, so a drag of more than 284 units in either direction moves one
					// page. From -1136, releasing at -1500 gives (int)(-2352)/1136*1136 = -2272,
					// the next page. Releasing at -1300 gives -2152/1136 = -1, back to -1136,
					// because integer division truncates toward zero.
					float adjustVal = m_fixInterval * 0.75f;
					if( m_triggerTransX < m_trans.x )
					{
						adjustVal = m_fixInterval * 0.25f;
					}
					m_aimX = (int)( m_trans.x - adjustVal) / 1136 * 1136;
					m_phaseOrg++;
				}
			}
			break;
			case 2:
			{
				// Moves 60 units per frame toward m_aimX and clamps onto it, returning to phase 0
				// when it arrives.
				if( m_trans.x > m_aimX )
				{
					m_trans.x -= m_speed;
					if ( m_trans.x <= m_aimX )
					{
						m_trans.x = m_aimX;
						m_phaseOrg = 0;
					}
				}else
				{
					m_trans.x += m_speed;
					if ( m_trans.x >= m_aimX )
					{
						m_trans.x = m_aimX;
						m_phaseOrg = 0;
					}
				}
				// A touch while easing starts a fresh drag from the current offset.
				if( flag ) break;
				if( StTouch.touchRectTrigger( 0, m_centerPos.x, m_centerPos.y, m_width, m_height ) )
				{
					m_touch_old.x = StTouch.getTriggerPos( 0 ).x;
					m_touch_old.y = StTouch.getTriggerPos( 0 ).y;
					m_speed = 0;
					m_triggerTransX = m_trans.x;
					m_touch_old4.x = m_touch_old.x;
					m_touch_old4.y = m_touch_old.y;
					m_touch_old3.x = m_touch_old.x;
					m_touch_old3.y = m_touch_old.y;
					m_touch_old2.x = m_touch_old.x;
					m_touch_old2.y = m_touch_old.y;
					m_phaseOrg = 1;
				}
			}
			break;
		}

		m_trans.y = 0;	//横固定

		// Clamping runs after every phase, so neither a drag nor a snap leaves the limits.
		if( m_trans.x < m_limitLeft )
		{
			m_trans.x = m_limitLeft;
		}else
		if( m_trans.x > m_limitRight )
		{
			m_trans.x = m_limitRight;
		}
		
		calcMatrix();

	}

	public override void draw()
	{
	}

	public override void exit()
	{
	}

	public void setOrgFixedFlag( bool flag )
	{
		m_orgFixedFlag = flag;
	}

	/// <summary>
	/// Reports finished only while idle; dragging or snapping counts as still scrolling.
	/// </summary>
	public override bool checkFinishScroll()
	{
		if( m_phaseOrg == 0 ) return true;
		return false;
	}

	public bool checkButtonTouchPossible()
	{
		// C# % keeps the sign of the offset, and Abs gives the distance past a boundary. For
		// example, -1150 gives 14, which is within 32, so the result is true; -1700 gives 564, so
		// it is false.
		float chkVal = Mathf.Abs( m_trans.x % 1136f );
		if( chkVal < 32f || 1104f < chkVal )
		{
			return true;
		}
		return false;
	}
}
