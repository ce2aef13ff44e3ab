/*
 * Builds a scrolling list of user abilities and a 3x3 board for placing them, both fed from the
 * static lists and counters of UserAbilityManager. UAbilityListObj creates one
 * UAbilityListSingleObj row for each placed entry (m_setData), then one for each owned entry
 * (m_data), stacked 128 units apart, and draws only the rows near the scroll offset. A row that is
 * long-pressed reports "id,HOLD" through checkTouchColumn, and the list stores that row in the
 * static m_selectObj, which every row reads when drawing its highlight. UAbilityBoardObj builds
 * the frame, three menu buttons, an open-count badge and one piece per placed ability, and enables
 * or disables the buttons each frame according to UserAbilityManager.m_mode. Each class's setup
 * must run before exec or draw, since both use the lists and objects that setup creates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザーアビリティ一覧画面
/// </summary>
public class UAbilityListObj : FadeMoveObj
{
	/// <summary>
	/// Rows in display order. Row i sits 128 units below row i-1, so draw can turn the scroll
	/// offset into a row index by dividing by 128.
	/// </summary>
	protected List<UAbilityListSingleObj> m_uaList;

	protected ScrollSoundObj m_scrollObj;
	protected TexObj m_filterObj;

	protected SS5AnimeObj	m_upObj;
	protected SS5AnimeObj m_downObj;

	protected bool	m_fadeFlag	= true;
	/// <summary>
	/// -1 means nothing is saved. setSelect stores the offset from before its jump here, and
	/// returnScrollPos restores it and then clears it.
	/// </summary>
	protected float m_saveScrollPos	= -1.0f;

	/// <summary>
	/// Static, so it is shared by every list instance. Rows compare themselves against it in
	/// drawUA, so only this row draws its highlight.
	/// </summary>
	public static UAbilityListSingleObj m_selectObj = null;
	

	public override void init()
	{
		m_saveScrollPos	= -1.0f;
	}
	
	public override void exec()
	{
		fadeMoveExec();

		calcMatrix();
		
		if( m_scrollObj != null )
		{
			m_scrollObj.exec();
		}

		if( m_filterObj != null )
		{
			m_filterObj.exec();
		}

		for( int i = 0; i < m_uaList.Count; i++ )
		{
			m_uaList[i].exec();
		}

		if( m_filterObj != null )
		{
			m_filterObj.exec();
		}

		if( m_selectObj != null )
		{
			m_selectObj.exec();
		}

		if( m_upObj != null )
		{
			m_upObj.exec();
		}
		if( m_downObj != null )
		{
			m_downObj.exec();
		}
	}
	
	public override void draw()
	{
		if( m_scrollObj != null )
		{
			m_scrollObj.draw();
		}

		// Picks the rows to draw from the scroll offset. For example, y = 300 gives min 2 and max
		// 8. min is then lowered to 1 so the partly visible row above is included, and max is
		// clamped to Count.
		int min = (int)(m_scrollObj.m_trans.y / 128.0f);
		int max = min + 6;

		if( min != 0 )
		{
			min--;
		}
		
		if( m_uaList.Count < max )
		{
			max = m_uaList.Count;
		}

		// Three separate passes draw every base before any text, and all text before any icon, so
		// a neighbouring row's base never covers them.
		for( int i = min; i < max; i++ )
		{
			m_uaList[i].drawUA();
		}

		for( int i = min; i < max; i++ )
		{
			m_uaList[i].drawFont();
		}

		for( int i = min; i < max; i++ )
		{
			m_uaList[i].drawIcon();
		}

		// The arrows stay hidden while a fade runs or after fadeOut. The up arrow is hidden at
		// offset 0 and the down arrow at the scroll maximum.
		if( m_fadeFlag && !isFadeMoveActive() )
		{
			if( m_upObj != null && m_scrollObj.m_trans.y != 0.0f )
			{
				m_upObj.draw();
			}
			if( m_downObj != null && m_scrollObj.m_trans.y != m_scrollObj.getScrollMax() )
			{
				m_downObj.draw();
			}
		}

		// In SET or MOVE mode the dimming filter is drawn over the list and the selected row is
		// drawn again above it, so that row alone stands out.
		if( UserAbilityManager.m_mode == UserAbilityManager.MODE.SET || UserAbilityManager.m_mode == UserAbilityManager.MODE.MOVE )
		{
			if( m_filterObj != null )
			{
				m_filterObj.draw();
			}
			if( m_selectObj != null )
			{
				m_selectObj.draw();
			}
		}
	}

	public override void exit()
	{
		base.exit();
		
		if( m_scrollObj != null )
		{
			m_scrollObj.registOut();
			m_scrollObj	= null;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void setup()
	{
		// Top offset of the first row. The up arrow sits 64 units above it.
		float addPos	= -180.0f;

		init();

		m_filterObj	= new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize( 1, 1 );
		m_filterObj.setScaleXYZ( 1136.0f, 900.0f, 0.0f );
		m_filterObj.setColor( 0.0f, 0.0f, 0.0f, 0.4f );
		m_filterObj.setCentering( true );

		if( m_uaList != null )
		{
			m_uaList.Clear();
			m_uaList	= null;
		}
		
		List<UserAbilitySetData> setData	= null;
		setData	= UserAbilityManager.m_setData;

		m_uaList	= new List<UAbilityListSingleObj>();
		int setCount	= 0;
		UAbilityListSingleObj single	= null;

		// Placed abilities come first and go through setup_Use, which marks them in use. setCount
		// then pushes the owned entries below them. With 2 placed entries, owned entry 0 lands at
		// -180 - 2*128 = -436.
		for( int i = 0; i < setData.Count; i++ )
		{
			single	= new UAbilityListSingleObj();
			single.setTransTopXYZ( 200.0f, addPos - i * 128,	0 );
			single.setup_Use( UserAbilityManager.getUAData( setData[i] ) );
			single.setParentObj( this );
			m_uaList.Add( single );
			setCount++;
		}

		List<UserAbilityData> userData	= null;
		userData	= UserAbilityManager.m_data;
		
		for( int i = 0; i < userData.Count; i++ )
		{
			single	= new UAbilityListSingleObj();
			single.setTransTopXYZ( 200.0f, addPos - (setCount + i) * 128, 0 );
			single.setup( userData[i] );
			single.setParentObj( this );
			m_uaList.Add( single );
		}

		if( m_scrollObj != null )
		{
			m_scrollObj.registOut();
			m_scrollObj	= null;
		}
		
		m_scrollObj	= new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT + 450.0f, DisplayPos.TOP - 98.0f, DisplayPos.RIGHT , DisplayPos.BOTTOM );
		// The range leaves four rows visible at the end. With 10 rows the maximum offset is
		// (10-4)*128 = 768.
		m_scrollObj.setVirtical( (m_uaList.Count - 4) * 128, 0.0f );
		m_scrollObj.regist("ユーザーアビリティ");

		// The scroll bar and the 128-unit snap are set up only when the list can scroll at all.
		if( m_scrollObj.getScrollMax() != 0.0f )
		{
			m_scrollObj.createBarV( 496.0f );
			m_scrollObj.setBarTrans( 542.0f, -40.0f, 0.0f );
			m_scrollObj.setPlayInterval( 128.0f );
		}
		// Parenting the list to the scroll object makes the scroll offset move every row.
		setParentObj( m_scrollObj );

		m_upObj	= new SS5AnimeObj();
		m_upObj.load( "Graphics/UI/anim/userability.bytes" );
		m_upObj.setTransTopXYZ( 200.0f, addPos + 64.0f, 0 );		
		m_upObj.changeSeq2( 9 );
		
		m_downObj	= new SS5AnimeObj();
		m_downObj.load( "Graphics/UI/anim/userability.bytes" );
		m_downObj.setTransBottomXYZ( 200.0f, 24.0f, 0 );
		m_downObj.changeSeq2( 9, 1 );
	}

	/// <summary>
	/// 止まった座標がUAエリア内か判定
	/// </summary>
	public string checkTouchColumn()
	{
		// The first row that reported a hold this frame wins and becomes m_selectObj. Rows clear
		// their string at the start of each exec, so a hold is reported on one frame only.
		for( int i = 0; i < m_uaList.Count; i++)
		{
			if( m_uaList[i].checkTouchColumn() != null )
			{
				m_selectObj	= m_uaList[i];
				return m_uaList[i].checkTouchColumn();
			}
		}

		return null;
	}
	
	/// <summary>
	/// 止まっているuaが動かそうとしているか判定
	/// </summary>
	public bool selectHold()
	{
		if( m_selectObj == null )
		{
			return false;
		}

		// Rows that are already placed cannot be picked up from the list.
		if( m_selectObj.checkUse() )
		{
			return false;
		}

		return m_selectObj.cherkHold();
	}

	/// <summary>
	/// 特定のuaをによびだす
	/// </summary>
	public void setSelect( int id )
	{
		for( int i = 0; i < m_uaList.Count; i++ )
		{
			if( m_uaList[i].getUAData().m_id == id )
			{
				m_selectObj	= m_uaList[i];
				m_selectObj.setSelect();

				// Row i is treated as visible while the offset lies between (i-3)*128 and i*128.
				// Otherwise the list jumps so the row is at the top. Example: i = 10 at offset 0
				// gives 1280 > 0, so 0 is saved and the offset becomes 1280. The saved value is
				// read after reset().
				if( i * 128 < m_scrollObj.m_trans.y || ( i- 3 ) * 128 > m_scrollObj.m_trans.y )
				{
					m_scrollObj.reset();
					m_saveScrollPos		= m_scrollObj.m_trans.y;
					m_scrollObj.m_trans.y	= i * 128;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 一覧画面に戻った時にスクロール位置を元に戻す
	/// </summary>
	public void returnScrollPos()
	{
		// Without a saved position there is nothing to restore. Restoring uses the saved value up,
		// so a second call does nothing.
		if( m_saveScrollPos == -1 || m_scrollObj == null )
		{
			return;
		}

		m_scrollObj.setTransY(m_saveScrollPos);
		m_saveScrollPos = -1;
	}

	/// <summary>
	/// UA一覧から特定のUAを消去
	/// </summary>
	public void DeleteUAList( int id )
	{
		// Matches rows by the id of their ability data.
		for( int i = 0; i < m_uaList.Count; i++ )
		{
			if( m_uaList[i].getUAData().m_id == id)
			{
				m_uaList.Remove(m_uaList[i]);
			}
		}
	}

	/// <summary>
	/// ウィンドウフェードアウト
	/// </summary>
	public override void fadeOut() 
	{
		// Putting every button to sleep blocks input during the fade. Clearing m_fadeFlag hides
		// the arrows until fadeIn sets it again.
		ButtonManager.sleepAll( true );
		base.fadeOut();
		m_fadeFlag		= false;
	}

	/// <summary>
	/// ウィンドウフェードイン
	/// </summary>
	public override void fadeIn() 
	{
		ButtonManager.sleepAll( false );
		base.fadeIn();
		m_fadeFlag		= true;
	}
}

/// <summary>
/// ユーザーアビリティ一覧クラス
/// </summary>
public class UAbilityListSingleObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_baseLightObj;
	protected List<SS5AnimeObj>	m_iconListObj;
	protected SS5AnimeObj m_targetObj;
	protected UAbilityPieceObj m_pieceObj;
	protected FontObj m_nameObj;
	protected FontObj m_instObj;
	protected UserAbilityData m_data;

	/// <summary>
	/// Counts frames of a held touch that has not moved past the drag threshold.
	/// </summary>
	protected float m_holdTime;

	/// <summary>
	/// Holds "id,HOLD" only on the frame a hold is detected, and null otherwise.
	/// </summary>
	protected string m_returnStr;

	/// <summary>
	/// m_selectFlag marks the held or selected row for highlighting. m_useFlag marks a row built
	/// from a placed ability.
	/// </summary>
	protected bool m_selectFlag;
	protected bool m_useFlag;

	protected ButtonBaseObj m_buttonControllObj;

	public override void init()
	{

	}
	
	public override void exec()
	{
		m_returnStr	= null;

		if( m_buttonControllObj != null && m_buttonControllObj.isActive() )
		{
			if( StTouch.getHold(0) )
			{
				// Frames are counted only while checkMinDrag(0, 16) is false, so a touch that has
				// moved is not counted.
				if( !StTouch.checkMinDrag(0, 16.0f) )
				{
					m_holdTime++;
				}
				
				// The check is for equality, so the hold fires once, on the tenth counted frame.
				// Later frames pass 10 and do not fire again until the touch is released.
				if( m_holdTime == 10.0f )
				{
					Vector2 pos	= StTouch.getHoldPos(0);
					Vector2 thisPos	= new Vector2(m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13);
					// The hit box is 640 by 108 units, centred on the base sprite's world position
					// taken from its matrix.
					if( thisPos.x - 320 < pos.x && pos.x < thisPos.x + 320 && thisPos.y - 54 < pos.y && pos.y < thisPos.y + 54 )
					{
						m_returnStr	= (m_data.m_id).ToString() + ",HOLD";
						m_selectFlag	= true;
					}
				}
			}
			else
			{
				// Releasing the touch resets the counter and also clears a flag set by setSelect.
				m_holdTime		= 0;
				m_selectFlag	= false;
			}
		}
		
		calcMatrix();
		
		if( m_baseObj != null )
		{
			m_baseObj.exec();
		}
		
		if( m_targetObj != null )
		{
			m_targetObj.exec();
		}
		
		if( m_nameObj != null )
		{
			m_nameObj.exec();
		}

		if( m_instObj != null )
		{
			m_instObj.exec();
		}

		if( m_pieceObj != null )
		{
			m_pieceObj.exec();
		}

		if( m_baseLightObj != null )
		{
			m_baseLightObj.exec();
		}
	}
	
	public override void draw()
	{
		if( m_baseObj != null )
		{
			m_baseObj.draw();
		}
		
		if( m_targetObj != null )
		{
			m_targetObj.draw();
		}
		
		if( m_nameObj != null )
		{
			m_nameObj.draw();
		}
		
		if( m_instObj != null )
		{
			m_instObj.draw();
		}

		if( m_pieceObj != null )
		{
			m_pieceObj.draw();
		}

		// Unlike drawUA, this does not compare itself with m_selectObj. The list calls draw only
		// on m_selectObj.
		if( m_buttonControllObj.isActive() )
		{
			if( ( m_selectFlag && UserAbilityManager.m_mode == UserAbilityManager.MODE.SET ) || ( m_selectFlag && UserAbilityManager.m_mode == UserAbilityManager.MODE.MOVE ) )
			{
				if( m_baseLightObj != null )
				{
					m_baseLightObj.draw();
				}
			}
		}
	}

	public void drawUA()
	{
		if( m_baseObj != null )
		{
			m_baseObj.draw();
		}

		if( m_targetObj != null )
		{
			m_targetObj.draw();
		}

		if( m_buttonControllObj.isActive() )
		{
			if( ( m_selectFlag && UserAbilityManager.m_mode == UserAbilityManager.MODE.SET ) || ( m_selectFlag && UserAbilityManager.m_mode == UserAbilityManager.MODE.MOVE ) )
			{
				if( m_baseLightObj != null && UAbilityListObj.m_selectObj == this )
				{
					m_baseLightObj.draw();
				}
			}
		}

	}

	public void drawFont()
	{
		if( m_nameObj != null )
		{
			m_nameObj.draw();
		}

		if( m_instObj != null )
		{
			m_instObj.draw();
		}
	}

	public void drawIcon()
	{
		if( m_pieceObj != null )
		{
			m_pieceObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();

		if( m_buttonControllObj != null )
		{
			m_buttonControllObj.registOut();
		}
	}

	public void setup( UserAbilityData data )
	{
		m_data	= data;

		// Releases any earlier button registration before registering a new one. The name includes
		// the ability id.
		reset();
		
		if( m_buttonControllObj == null )
		{
			m_buttonControllObj	= new ButtonBaseObj();
			m_buttonControllObj.regist("UAListControll" + (m_data.m_id).ToString() );
		}

		m_baseObj	= new SS5AnimeObj();
		m_baseObj.load( "Graphics/UI/anim/userability.bytes" );
		m_baseObj.setTransXYZ( 0, 0, 0 );
		m_baseObj.changeSeq2( 1 );
		// Rows for placed abilities switch the base sprite to variant 1.
		if( m_useFlag )
		{
			m_baseObj.changeSeq2( 1, 1 );
		}
		m_baseObj.setParentObj( this );

		m_baseLightObj	= new SS5AnimeObj();
		m_baseLightObj.load( "Graphics/UI/anim/userability.bytes" );
		m_baseLightObj.setTransXYZ( 0, 0, 0 );
		m_baseLightObj.changeSeq( 12 );
		m_baseLightObj.setParentObj( this );

		m_targetObj		= new SS5AnimeObj();
		m_targetObj.load( "Graphics/UI/anim/userability.bytes" );
		m_targetObj.setTransXYZ( -290, 32, 0 );
		// m_target is treated as 1-based and becomes a 0-based variant index.
		m_targetObj.changeSeq2( 7, m_data.m_target - 1 );
		m_targetObj.setParentObj( this );

		m_pieceObj		= new UAbilityPieceObj();
		m_pieceObj.setup( m_data.m_id );
		m_pieceObj.setTransXYZ( 263, 0, 0 );
		m_pieceObj.setScaleXYZ( 0.25f, 0.25f, 1.0f );
		m_pieceObj.setParentObj( this );
		
		m_nameObj		= new FontObj();
		m_nameObj.setTransXYZ( -270, 32, 0 );
		m_nameObj.setPlacement( FontObj.PLACE.LEFT );
		m_nameObj.setParentObj( this );
		
		m_nameObj.setSize( 20 );
		m_nameObj.setStrWidthLimit( 464.0f );
		m_nameObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_nameObj.text( m_data.m_name );
		m_nameObj.setParentObj( this );
		
		// Turns literal backslash escape text into real newlines. The \r\n form must be replaced
		// first, or the second replace would leave a stray "\r" before each newline.
		string strRep	= m_data.m_inst.Replace("\\r\\n", "\n");
		strRep			= strRep.Replace("\\n", "\n"); 
		int length		= strRep.Length;
		int count		= 0;

		for( int i = 0;i < length; i++ )
		{
			if( strRep[i] == '\n' )
			{
				count++;
			}
		}

		m_instObj		= new FontObj();
		m_instObj.setPlacement( FontObj.PLACE.LEFT );
		m_instObj.setStrWidthLimit( 492.0f );
		m_instObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_instObj.text( strRep );
		m_instObj.setParentObj( this );
		// One newline or fewer (up to two lines) uses size 20, shifted down 4 units. Two or more
		// newlines switch to size 14 so three or more lines fit.
		if( count < 2 )
		{
			m_instObj.setTransXYZ( -296, -4, 0 );
			m_instObj.setSize( 20 );
		}
		else
		{
			m_instObj.setTransXYZ( -296, 0, 0 );
			m_instObj.setSize( 14 );
		}
	}

	/// <summary>
	/// Only the button registration is released. The sprites are rebuilt by the next setup.
	/// </summary>
	public void reset()
	{
		if( m_buttonControllObj != null )
		{
			m_buttonControllObj.registOut();
			m_buttonControllObj	= null;
		}
	}

	public string checkTouchColumn()
	{
		return m_returnStr;
	}

	public bool cherkHold()
	{
		return m_selectFlag;
	}

	public void setSelect()
	{
		m_selectFlag	= true;
	}
	public bool checkUse()
	{
		return m_useFlag;
	}

	public UserAbilityData getUAData()
	{
		return m_data;
	}
	/// <summary>
	/// The flag is set before setup, because setup reads it to pick the base sprite variant.
	/// </summary>
	public void setup_Use( UserAbilityData data )
	{
		m_useFlag	= true;
		setup( data );
	}
}

/// <summary>
/// ユーザーアビリティ開放クラス
/// </summary>
public class UAbilityBoardObj : BaseObj
{
	protected UAbilityPieceObj m_selectPieceObj;
	protected UAbilityFrameObj m_frameObj;
	protected TexObj		m_filterObj;

	protected SS5AnimeObj		m_openBaseObj;
	protected FontObj			m_openNumObj;
	
	protected List<UAbilityPieceObj>	m_uaPieceList = new List<UAbilityPieceObj>();

	/// <summary>
	/// Buttons 0 to 2 carry the labels set in setup: release all, open a slot, reset.
	/// </summary>
	protected MenuButtonObj[]		m_buttonObj = new MenuButtonObj[3];

	protected ButtonBaseObj m_buttonControllObj;

	public override void init()
	{

	}

	public override void exec()
	{
		// PASSIVE mode: all buttons are enabled first, then button 0 is disabled when nothing is
		// placed, button 1 when no openings remain, and button 2 when m_openNum equals m_openMax.
		if( m_buttonControllObj != null && m_buttonControllObj.isActive() && UserAbilityManager.m_mode == UserAbilityManager.MODE.PASSIVE )
		{
			for( int i = 0; i < 3; i++ )
			{
				if( !m_buttonObj[i].isActive() )
				{
					m_buttonObj[i].enable();
				}
			}

			if( UserAbilityManager.m_setData.Count == 0 )
			{
				m_buttonObj[0].disable();
			}

			if( UserAbilityManager.m_openNum == 0 )
			{
				m_buttonObj[1].disable();
			}

			if( UserAbilityManager.m_openNum == UserAbilityManager.m_openMax )
			{
				m_buttonObj[2].disable();
			}
		}
		else if( m_buttonControllObj != null && m_buttonControllObj.isActive() && UserAbilityManager.m_mode == UserAbilityManager.MODE.OPEN )
		{
			// OPEN mode: button 0 is disabled, and button 2 is disabled while button 1 is active.
			if( m_buttonObj[0].isActive() )
			{
				m_buttonObj[0].disable();
			}

			if( m_buttonObj[1].isActive() )
			{
				m_buttonObj[2].disable();
			}
		}
		else
		{
			// In any other state, or when the controller is inactive, all three buttons are
			// disabled.
			for( int i = 0; i < 3; i++ )
			{
				if( m_buttonObj[i].isActive() )
				{
					m_buttonObj[i].disable();
				}
			}
		}

		// The open-count badge is greyed to 0.7 whenever button 1 is inactive.
		if( !m_buttonObj[1].isActive() )
		{
			m_openBaseObj.setColor( 0.7f, 0.7f, 0.7f, 1.0f );
		}
		else
		{
			m_openBaseObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		}

		calcMatrix();

		if( m_filterObj != null )
		{
			m_filterObj.exec();
		}

		if( m_frameObj != null )
		{
			m_frameObj.exec();
		}

		for( int i = 0; i < 3; i++ )
		{
			if( m_buttonObj[i] != null )
			{
				m_buttonObj[i].exec();
			}
		}

		for( int i = 0; i < m_uaPieceList.Count; i++ )
		{
			m_uaPieceList[i].exec();
		}

		if( m_selectPieceObj != null )
		{
			if( m_buttonControllObj != null && m_buttonControllObj.isActive() )
			{
				// The piece being dragged follows touch 0 while the board's controller is active.
				m_selectPieceObj.setTransXYZ( StTouch.getHoldPos(0) );
			}
			m_selectPieceObj.exec();
		}

		if( m_openBaseObj != null )
		{
			m_openBaseObj.exec();
		}

		if( m_openNumObj != null )
		{
			m_openNumObj.exec();
		}

	}

	public override void draw()
	{
		if( UserAbilityManager.m_mode == UserAbilityManager.MODE.OPEN )
		{
			if( m_filterObj != null )
			{
				m_filterObj.draw();
			}
		}

		for( int i = 0; i < 3; i++ )
		{
			if( m_buttonObj[i] != null )
			{
				m_buttonObj[i].draw();
			}
		}

		if( m_frameObj != null )
		{
			m_frameObj.draw();
		}
		
		// A list piece with the same id as the dragged piece is skipped so it is not drawn twice.
		// The dragged piece is drawn last, on top.
		for( int i = 0; i < m_uaPieceList.Count; i++ )
		{
			if( m_selectPieceObj != null )
			{
				if( m_uaPieceList[i].getPieceID() != m_selectPieceObj.getPieceID() )
				{
					m_uaPieceList[i].draw();
				}
			}
			else
			{
				m_uaPieceList[i].draw();
			}
		}

		if( m_selectPieceObj != null )
		{
			m_selectPieceObj.draw();
		}

		// The badge shows only while openings remain.
		if( UserAbilityManager.m_openNum != 0 )
		{
			if( m_openBaseObj != null )
			{
				m_openBaseObj.draw();
			}

			if( m_openNumObj != null )
			{
				m_openNumObj.draw();
			}
		}

	}

	public override void exit()
	{
		base.exit();

		if( m_buttonControllObj != null )
		{
			m_buttonControllObj.registOut();
		}
			
	}

	/// <summary>
	///　配置画面呼び出し
	/// </summary>
	public void setup()
	{
		reset();

		if( m_buttonControllObj == null )
		{
			m_buttonControllObj = new ButtonBaseObj();
			m_buttonControllObj.regist( "ユーザーアビリティ開放" );
		}

		m_filterObj			= new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize( 1, 1 );
		m_filterObj.setScaleXYZ( 1136.0f, 900.0f, 0.0f );
		m_filterObj.setColor( 0.0f, 0.0f, 0.0f, 0.4f );
		m_filterObj.setCentering( true );

		m_frameObj			= new UAbilityFrameObj();
		m_frameObj.setTransTopXYZ( -340, -320, 0 );
		m_frameObj.setup();
		m_frameObj.setParentObj( this );
		
		string[] flavorName		= {"UA全解除","UA枠開放","UAリセット"};

		for( int i = 0; i < 3; i++ )
		{
			m_buttonObj[i]		= new MenuButtonObj();
			m_buttonObj[i].load( "Graphics/UI/anim/userability.bytes" );
			// Buttons are spaced 136 units apart at x = -476, -340 and -204.
			m_buttonObj[i].setTransTopXYZ( -476 + i * 136, -574, 0 );
			m_buttonObj[i].setSize( 120, 80 );
			m_buttonObj[i].setParentObj( this );
			m_buttonObj[i].changeSeq2( 4, i );
			m_buttonObj[i].regist( flavorName[i] );
		}

		m_openBaseObj			= new SS5AnimeObj();
		m_openBaseObj.load( "Graphics/UI/anim/userability.bytes" );
		m_openBaseObj.setTransXYZ( 48, 32, 0 );
		// The badge is a child of button 1, so it moves with that button.
		m_openBaseObj.setParentObj( m_buttonObj[1] );
		m_openBaseObj.changeSeq( 14 );

		m_openNumObj			= new FontObj();
		m_openNumObj.setTransXYZ( 0, 0, 0 );
		m_openNumObj.setPlacement( FontObj.PLACE.CENTER );
		m_openNumObj.setParentObj( m_openBaseObj );
		m_openNumObj.setSize( 20 );
		m_openNumObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_openNumObj.text( UserAbilityManager.m_openNum.ToString() );

		List<UserAbilitySetData> setData	= UserAbilityManager.m_setData;
		for( int i = 0; i < setData.Count; i++ )
		{
			createPiece( setData[i].m_id,  setData[i].m_place );
		}
	}

	/// <summary>
	/// Rebuilds only the frame, the pieces and the count text. The buttons, filter and badge from
	/// an earlier setup are reused, so setup must have run first.
	/// </summary>
	public void resetup()
	{
		reset();

		if( m_buttonControllObj == null )
		{
			m_buttonControllObj	= new ButtonBaseObj();
			m_buttonControllObj.regist( "ユーザーアビリティ開放" );
		}

		m_frameObj	= new UAbilityFrameObj();
		m_frameObj.setTransTopXYZ( -340, -320, 0 );
		m_frameObj.setup();
		m_frameObj.setParentObj( this );

		m_openNumObj.text( UserAbilityManager.m_openNum.ToString() );

		List<UserAbilitySetData> setData	= UserAbilityManager.m_setData;
		for( int i = 0; i < setData.Count; i++ )
		{
			createPiece( setData[i].m_id,  setData[i].m_place );
		}
	}

	public void reset()
	{
		if( m_selectPieceObj != null )
		{
			m_selectPieceObj	= null;
		}
		
		if( m_buttonControllObj != null )
		{
			m_buttonControllObj.registOut();
			m_buttonControllObj	= null;
		}

		if( m_uaPieceList != null )
		{
			m_uaPieceList.Clear();
		}

		deleteSelectPiece();
	}

	public UAbilityPieceObj getSelectPiece()
	{
		return m_selectPieceObj;
	}

	public void createSelectPiece( int id )
	{
		m_selectPieceObj	= new UAbilityPieceObj();
		m_selectPieceObj.setup( id );
		m_selectPieceObj.setTransXYZ( StTouch.getHoldPos(0).x, StTouch.getHoldPos(0).y, 0 );
		m_selectPieceObj.setParentObj( this );
		// Shares the new piece's base position with UserAbilityManager.
		UserAbilityManager.m_SetPieceBasePos	= m_selectPieceObj.getBasePos();
	}

	public void deleteSelectPiece()
	{
		if( m_selectPieceObj == null )
		{
			return;
		}

		m_selectPieceObj.kill();
		m_selectPieceObj	= null;
	}

	public void createPiece( int id, int place )
	{
		// place is 1-based (1 to 9) and becomes 0 to 8, with column place % 3 and row place / 3,
		// each offset from the centre cell by 112 units. Example: place 1 becomes 0, giving x =
		// -340 - 112 and y = -327 + 112, plus the piece's base position.
		place--;

		UAbilityPieceObj piece	= null;
		piece	= new UAbilityPieceObj();
		piece.setup( id );
		piece.setTransTopXYZ( -340 + 112 * ( (place % 3) - 1 ) + piece.getBasePos().x,  -327 - 112 * ( ( place / 3 ) - 1 ) + piece.getBasePos().y, 0 );
		piece.setParentObj( this );
		m_uaPieceList.Add( piece );
	}

	public void deletePiece( int id )
	{
		for( int i = 0; i < m_uaPieceList.Count; i++ )
		{
			if( m_uaPieceList[i].getPieceID() == id )
			{
				m_uaPieceList.Remove( m_uaPieceList[i] );
				// Only the first piece with this id is removed.
				break;
			}
		}
	}
	
	public string checkTouchframe()
	{
		return m_frameObj.checkTouchframe();
	}

	public void changeTouchState( int num, TouchLightObj.STATE state )
	{
		// Finds the position of the highest set bit. num 1 gives index 0, num 4 gives 2, and num
		// 256 gives 8. num 0 gives -1.
		int bit	= 0;
		while( (num >> bit ) != 0 ){ bit++; }

		m_frameObj.changeTouthState( bit - 1, state );
	}

	public void stopTouchAnime()
	{
		// Loops over the nine cells of the 3x3 frame.
		for( int i = 0; i < 9; i++ )
		{
			if( m_frameObj.getTouthState( i ) == TouchLightObj.STATE.ANIME )
			{
				m_frameObj.changeTouthState( i, TouchLightObj.STATE.OFF );
			}
		}
	}

	public void startTouchAnime()
	{
		for( int i = 0; i < 9; i++ )
		{
			if( m_frameObj.getTouthState( i ) == TouchLightObj.STATE.OFF )
			{
				m_frameObj.changeTouthState( i, TouchLightObj.STATE.ANIME );
			}
		}
	}

	public void changeOpenNum( int num )
	{
		if( m_openNumObj != null )
		{
			// Shows the openings left after spending num. With m_openNum 3 and num 1 it shows "2".
			m_openNumObj.text( ( UserAbilityManager.m_openNum - num).ToString() );
		}
	}

	public bool checkBoard( Vector2 tpos )
	{
		return m_frameObj.checkBoard(tpos);
	}

	public void changePieceShadow( bool flag, int id = -1 )
	{
		// true shades every piece whose id differs from id. With the default -1, that is every
		// piece unless one has id -1. false clears the shading on all pieces.
		if( flag )
		{
			for( int i = 0; i < m_uaPieceList.Count; i++ )
			{
				if( m_uaPieceList[i].getPieceID() != id )
				{
					m_uaPieceList[i].m_ShadowFlag	= true;
				}
			}
		}
		else
		{
			for( int i = 0; i < m_uaPieceList.Count; i++ )
			{
				m_uaPieceList[i].m_ShadowFlag	= false;
			}
		}
	}
}
