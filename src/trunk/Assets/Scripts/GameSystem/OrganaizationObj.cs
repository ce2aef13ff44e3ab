/*
 * Builds and runs the team formation screen, where each team has four slots and each slot pairs a
 * porter with a rider. OrganaizationOneSetObj is one slot: setup loads its sprites, icons,
 * item-slot markers and capacity cells. It also computes kp, speed, mount and weight through
 * OrgCalcParam and registers named cursor points. Each frame its exec polls touch input and leaves
 * a comma-separated command string in m_returnStr. OrganaizationTeamObj owns four slots, lays them
 * out side by side, and draws them in layered passes across all slots. The caller reads the first
 * pending command through checkTouchIcon; guest, guerrilla and unused states are switched by
 * rebuilding slots.
 */
using UnityEngine;
using System.Collections.Generic;

// 編成設定()
//============================================================
public class OrganaizationOneSetObj : ButtonBaseObj
{

	// ﾒﾝﾊﾞｰ

	// インスタンス
	public BoxDataPorter m_porter;
	/// <summary>
	/// Rider data shown in the slot; setup stores it, and checkValid reads it together with
	/// m_porter.
	/// </summary>
	public BoxDataRider m_rider;

	// ドラッグ用
	public int m_phaseDrag;

	// チーム番号
	public int m_teamID;
	/// <summary>
	/// Position of this slot within its team, 0 to 3 when created by OrganaizationTeamObj.setup; it
	/// is also the animation frame chosen for the run number.
	/// </summary>
	public int m_runID;

	// 長押し
	public int m_holdFrame;
	/// <summary>
	/// Frame counters for holds: m_holdFrame counts holds on the porter and rider areas, and
	/// m_holdFrameBase counts holds on the whole panel. Both reset only when no area is touched or
	/// the slot is inactive.
	/// </summary>
	public int m_holdFrameBase;

	// 出力
	public bool m_guestFlag;
	/// <summary>
	/// Set by setupGuerrilla so that resetup can restore the guerrilla button after a rebuild.
	/// </summary>
	public bool m_guerrillaFlag = false;
	/// <summary>
	/// Command produced this frame, in the form "team,run,CODE,KIND"; it is null when nothing
	/// fired. For example, team 1, run 2 with a porter tap gives "1,2,P,TRIG".
	/// </summary>
	public string m_returnStr;

	
	// アニメ
	public OrgChangeEffectObj m_changeEfObj;

	public SS5AnimeObj m_baseObj;	
	public SS5AnimeObj m_runNumObj;  
	public SS5AnimeObj m_homeIconObj;  
	public SS5AnimeObj[] m_itemSlotPObj = new SS5AnimeObj[2];  
	public NumObj m_porterLvNumObj;  
	public NumObj m_riderLvNumObj;  
	public IconSingleObj m_porterIconObj;
	public IconSingleObj m_riderIconObj;
	public List< SS5AnimeObj > m_capacityObj = new List< SS5AnimeObj >( );
	public SS5AnimeObj m_emptyPObj;  
	public SS5AnimeObj m_emptyRObj;  
	public SS5AnimeObj m_touchPObj;  
	public SS5AnimeObj m_touchRObj;  
	public SS5AnimeObj[] m_itemSlotRObj = new SS5AnimeObj[2];  
	public SS5AnimeObj m_noUseObj;  
	public MenuButtonObj m_friendButtonObj;  
	public ButtonBaseObj[] m_buttonCheckObj;
	public FontObj m_kpFontObj;
	public FontObj m_speedFontObj;



	//============================================================
	//============================================================
	
	// 初期化
	public override void init( )
	{

	}
	
	// 実行
	public override void exec( )
	{		
		Vector2	pos;
		// The command is cleared every frame, so a value lives for one exec only and must be read
		// through getReturnStr before the next exec.
		m_returnStr = null;
		
		// place
		m_pressFlag = false;
		// Refreshes the world matrix so that the hit areas below use this slot's current screen
		// position.
		calcMatrix( );
		pos = new Vector2( m_mat.m03, m_mat.m13 );

		if( m_changeEfObj != null ){ m_changeEfObj.exec( ); }

		if( m_baseObj	  != null ){ m_baseObj.exec( ); }
		if( m_runNumObj   != null ){ m_runNumObj.exec( ); }
		if( m_homeIconObj != null ){ m_homeIconObj.exec( ); }
		if( m_porterLvNumObj != null ){ m_porterLvNumObj.exec( ); }
		if( m_riderLvNumObj != null ){ m_riderLvNumObj.exec( ); }
		if( m_capacityObj != null )
		{
			for( int i=0; i<m_capacityObj.Count; i++ )
			{
				m_capacityObj[i].exec( );
			}
		}
		if( m_emptyPObj != null ){ m_emptyPObj.exec( ); }
		if( m_emptyRObj != null ){ m_emptyRObj.exec( ); }
		if( m_touchPObj != null ){ m_touchPObj.exec( ); }
		if( m_touchRObj != null ){ m_touchRObj.exec( ); }
		if( m_porterIconObj != null ){ m_porterIconObj.exec( ); }
		if( m_riderIconObj != null ){ m_riderIconObj.exec( ); }
		if( m_kpFontObj != null ){ m_kpFontObj.exec( ); }
		if( m_speedFontObj != null ){ m_speedFontObj.exec( ); }
		if( m_noUseObj != null ){ m_noUseObj.exec( ); }
		if( m_itemSlotPObj[0] != null ){ m_itemSlotPObj[0].exec( ); }
		if( m_itemSlotPObj[1] != null ){ m_itemSlotPObj[1].exec( ); }
		if( m_itemSlotRObj[0] != null ){ m_itemSlotRObj[0].exec( ); }
		if( m_itemSlotRObj[1] != null ){ m_itemSlotRObj[1].exec( ); }
		if( m_friendButtonObj != null ){ m_friendButtonObj.exec( ); }
		// m_buttonCheckObj is created only in setup, so exec must not run before setup has been
		// called.
		if( m_buttonCheckObj[0] != null ){ m_buttonCheckObj[0].exec( );}
		if( m_buttonCheckObj[1] != null ){ m_buttonCheckObj[1].exec( );}
		if( m_buttonCheckObj[2] != null ){ m_buttonCheckObj[2].exec( );}
		if( m_buttonCheckObj[3] != null ){ m_buttonCheckObj[3].exec( );}

		// check
		if( isActive( ) == false )
		{
			// Inactive slots lose any hold in progress, so a hold cannot resume counting after the
			// slot becomes active again.
			m_holdFrame = 0;
			m_holdFrameBase = 0;
			return;
		}

		// 前処理
		switch( m_phaseDrag )
		{
			// ﾄﾘｶﾞｰ
			case 0:
				// Phase 0 waits for a fresh touch; phases 0 and 1 still fall through to the button
				// checks in the same frame.
				if( StTouch.getTrigger( 0 ) == true )
				{
					m_phaseDrag++;
				}
				break;
			
			// ﾄﾘｶﾞｰ後に変位
			case 1: 
				// Once the touch has moved at least 16 units, the gesture counts as a drag and no
				// longer as a press.
				if( StTouch.checkMinDrag( 0, 16.0f ) == true )
				{
					m_phaseDrag++;
				}
				break;
			
			// 変位後
			case 2:
				if( StTouch.getHold( 0 ) == true )
				{
					// While a dragged touch is still held, every button check is skipped. After
					// release, the phase resets and the checks run again.
					return;
				}
				m_phaseDrag = 0;
				break;
		}

		// 各ﾎﾞﾀﾝ判定
		if( StTouch.touchRectHold( 0, pos.x - 64.0f, pos.y + 38.0f, 108.0f, 108.0f ) == true )
		{
			{
				m_holdFrame++;
				// A hold fires after 10 frames and keeps setting the command on every later frame
				// while the touch stays held, as long as the matching cursor point is active.
				if( m_holdFrame >= 10 && m_buttonCheckObj[0].isActive() )
				{
					// An empty porter slot has no icon, so a long press there produces nothing.
					if( m_porterIconObj == null )
					{
						m_returnStr = null;
					}else if( m_guestFlag == true )
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "PG,HOLD";
					}else
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "P,HOLD";
					}
				}
			}
		}else if( StTouch.touchRectHold( 0, pos.x + 64.0f, pos.y + 38.0f, 108.0f, 108.0f ) == true )
		{
			{
				m_holdFrame++;
				if( m_holdFrame >= 10 && m_buttonCheckObj[1].isActive() )
				{
					if( m_riderIconObj == null )
					{
						m_returnStr = null;
					}else if( m_guestFlag == true )
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "RG,HOLD";
					}else
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "R,HOLD";
					}
				}
			}
		}else if( ( m_guestFlag == false ) &&
				  ( StTouch.touchRectTriggerRelease( 0, pos.x - 64.0f, pos.y + 38.0f, 108.0f, 108.0f ) == true ) )
		{
			if( m_buttonCheckObj[0].isActive() )
			{
				// A release counts as a tap only if the hold counter has not gone past 10, so
				// releasing after a long press yields no command.
				if( m_holdFrame <= 10 )
				{
					m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "P,TRIG";
				}
			}
		}else if( ( m_guestFlag == false ) &&
				  ( StTouch.touchRectTriggerRelease( 0, pos.x + 64.0f, pos.y + 38.0f, 108.0f, 108.0f ) == true ) )
		{
			if( m_buttonCheckObj[1].isActive() )
			{
				if( m_holdFrame <= 10 )
				{
					m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "R,TRIG";
				}
			}
		}else if( ( m_guestFlag == false ) &&
				  ( StTouch.touchRectTriggerRelease( 0, pos.x - 92.0f, pos.y + 114.0f, 64.0f, 64.0f ) == true ) )
		{
			if( m_buttonCheckObj[3].isActive() )
			{
				if( m_holdFrame <= 10 )
				{
					m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "HOME,TRIG";
				}
			}
		}else if( StTouch.touchRectHold( 0, pos.x, pos.y, 256.0f, 256.0f ) == true )
		{
			{
				m_holdFrameBase++;
				// Whole-panel holds use their own counter, m_holdFrameBase, and the 256x256 area
				// centred on the slot.
				if( m_holdFrameBase >= 10 && m_buttonCheckObj[2].isActive() )
				{
					if( m_guestFlag == true )
					{	
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "PRG,HOLD";
					}else
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "PR,HOLD";
					}
				}
			}					  
		}else if( StTouch.touchRectTriggerRelease( 0, pos.x, pos.y, 256.0f, 256.0f ) == true )
		{
			if( m_buttonCheckObj[2].isActive() )
			{
				if( m_holdFrameBase <= 10 )
				{
					if( m_guestFlag == true )
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "PRG,TRIG";
					}else
					{
						m_returnStr = m_teamID.ToString( ) + "," + m_runID.ToString( ) + "," + "PR,TRIG";
					}
				}
			}
		}else
		{
			m_holdFrame = 0;
			m_holdFrameBase = 0;	
		}

		// ｺｰﾙﾊﾞｯｸをｾｯﾄ
		if( m_returnStr != null )
		{
			// Marks the button as pressed only on frames that produced a command.
			m_pressFlag = true;
		}
	}
	
	// 描画
	public override void draw( )
	{
		// Draws everything in one pass. OrganaizationTeamObj does not use this method; it calls
		// the split draw methods instead, so that each layer is drawn across all four slots.
		if( m_changeEfObj != null ){ m_changeEfObj.draw( ); }

		if( m_baseObj	  != null ){ m_baseObj.draw( ); }
		if( m_runNumObj   != null ){ m_runNumObj.draw( ); }
		if( m_homeIconObj != null ){ m_homeIconObj.draw( ); }
		if( m_porterLvNumObj != null ){ m_porterLvNumObj.draw( ); }
		if( m_riderLvNumObj != null ){ m_riderLvNumObj.draw( ); }
		if( m_capacityObj != null )
		{
			for( int i=0; i<m_capacityObj.Count; i++ )
			{
				m_capacityObj[i].draw( );
			}
		}
		if( m_emptyPObj != null ){ m_emptyPObj.draw( ); }
		if( m_emptyRObj != null ){ m_emptyRObj.draw( ); }
		if( m_touchPObj != null ){ m_touchPObj.draw( ); }
		if( m_touchRObj != null ){ m_touchRObj.draw( ); }
		if( m_porterIconObj != null ){ m_porterIconObj.drawIcon( ); }
		if( m_riderIconObj != null ){ m_riderIconObj.drawIcon( ); }
		if( m_kpFontObj != null ){ m_kpFontObj.draw( ); }
		if( m_speedFontObj != null ){ m_speedFontObj.draw( ); }
	}

	// 解放
	public override void exit( )
	{
		// Removes the "ORG_TEAM" cursor name that setup registered.
		base.exit( );

		registOut( );
	}


	//------------------------------------------------------------

	// 表示
	public void drawOrg( )
	{
		// First layer: the background, the numbers, the empty placeholders and the touch prompts.
		if( m_baseObj	  != null ){ m_baseObj.draw( ); }
		if( m_runNumObj   != null ){ m_runNumObj.draw( ); }
		if( m_homeIconObj != null ){ m_homeIconObj.draw( ); }
		if( m_porterLvNumObj != null ){ m_porterLvNumObj.draw( ); }
		if( m_riderLvNumObj != null ){ m_riderLvNumObj.draw( ); }
		if( m_capacityObj != null )
		{
			for( int i=0; i<m_capacityObj.Count; i++ )
			{
				m_capacityObj[i].draw( );
			}
		}
		if( m_emptyPObj != null ){ m_emptyPObj.draw( ); }
		if( m_emptyRObj != null ){ m_emptyRObj.draw( ); }
		if( m_touchPObj != null ){ m_touchPObj.draw( ); }
		if( m_touchRObj != null ){ m_touchRObj.draw( ); }
	}

	public void drawIcon()
	{
		if( m_porterIconObj != null ){ m_porterIconObj.drawIcon( ); }
		if( m_riderIconObj != null ){ m_riderIconObj.drawIcon( ); }
	}

	public void drawIconParts()
	{
		// Icon parts are drawn in a separate pass after every slot's icons.
		if( m_porterIconObj != null ){ m_porterIconObj.drawCommon( ); }
		if( m_riderIconObj != null ){ m_riderIconObj.drawCommon( ); }
	}

	public void drawFont()
	{
		if( m_kpFontObj != null ){ m_kpFontObj.draw( ); }
		if( m_speedFontObj != null ){ m_speedFontObj.draw( ); }
	}

	public void drawOrg2( )
	{
		// Last layer: item markers, the friend button, the unused overlay and the change effect,
		// so these sit above all other slot layers.
		if( m_itemSlotPObj[0] != null ){ m_itemSlotPObj[0].draw( ); }
		if( m_itemSlotPObj[1] != null ){ m_itemSlotPObj[1].draw( ); }
		if( m_itemSlotRObj[0] != null ){ m_itemSlotRObj[0].draw( ); }
		if( m_itemSlotRObj[1] != null ){ m_itemSlotRObj[1].draw( ); }
		if( m_friendButtonObj != null ){ m_friendButtonObj.draw( ); }
		if( m_noUseObj != null ){ m_noUseObj.draw( ); }
		if( m_changeEfObj != null ){ m_changeEfObj.draw( ); }
	}



	// Server設定
	public void setup( int teamID, int runID )
	{
		// Looks up the current porter and rider for this team and run, then builds the slot from
		// them as a normal, non-guest slot.
		setup( teamID, runID,
			   OrganaizationManager.getBoxPorter( teamID, runID ),
			   OrganaizationManager.getBoxRider(  teamID, runID )
			 );
	}

	// Dummy設定
	public void setup( int teamID, int runID, BoxDataPorter porter, BoxDataRider rider, bool guestFlag = false )
	{
		// Builds all visuals from porter and rider, either of which may be null for an empty
		// position. guestFlag stops item boxes from being marked or counted.
		int totalKp = 0;
		float totalSpeed = 0.0f;
		int totalMount = 0;
		int totalWeight = 0;
		List<int> itemIDs = new List<int>();

		// 初期化
		m_teamID = teamID;
		m_runID = runID;
		m_porter = porter;
		m_rider  = rider;
		
		// encount Pair
		OrgPair pair = OrganaizationManager.getPair( teamID, runID );


		for( int i=0; i<2; i++ )
		{
			// Item markers are cleared first, so a member with fewer slots does not keep markers
			// from a previous setup.
			m_itemSlotPObj[i] = null;
			m_itemSlotRObj[i] = null;
		}

		// 背景
		m_baseObj = new SS5AnimeObj( );
		m_baseObj.load( "Graphics/UI/anim/organization.bytes" );
		m_baseObj.changeSeq2( 0, 0, false );
		m_baseObj.setParentObj( this );
			
		// runID
		m_runNumObj = new SS5AnimeObj( );
		m_runNumObj.load( "Graphics/UI/anim/organization.bytes" );
		m_runNumObj.changeSeq2( 1, runID, false );
		m_runNumObj.setTransXYZ( 0, 116.0f, 0 );
		m_runNumObj.setParentObj( this );

		// home
		m_homeIconObj = new SS5AnimeObj( );
		m_homeIconObj.load( "Graphics/UI/anim/organization.bytes" );
		m_homeIconObj.changeSeq2( 4, 1, false );
		m_homeIconObj.setTransXYZ( -92, 114.0f, 0 );
		m_homeIconObj.setParentObj( this );


		// 1人目
		if( m_porter == null )
		{
			m_emptyPObj = new SS5AnimeObj( );
			m_emptyPObj.load( "Graphics/UI/anim/preparation.bytes" );
			m_emptyPObj.changeSeq2( 12, 0, false );
			m_emptyPObj.setTransXYZ( -62, 34.0f, 0 );
			m_emptyPObj.setParentObj( this );

			// Touch prompts on empty positions are created only in mode 0.
			if( OrganaizationManager.m_mode == 0 )
			{
				m_touchPObj = new SS5AnimeObj( );
				m_touchPObj.load( "Graphics/UI/anim/organization.bytes" );
				m_touchPObj.changeSeq2( 2, 0, false );
				m_touchPObj.setTransXYZ( -64, 34.0f, 0 );
				m_touchPObj.setParentObj( this );
			}
		}else
		{
			// ﾊﾟｰﾄﾅｰ
			m_porterIconObj = new IconSingleObj( );
			m_porterIconObj.setTransXYZ( -62, 34.0f, 0 );
			m_porterIconObj.setupP( m_porter );
			m_porterIconObj.setParentObj( this );

			// StatusUP
			totalKp += DatabaseManager.getKpPorter( m_porter.m_id, m_porter.m_lv, m_porter.m_plusKP );
			totalSpeed += DatabaseManager.getSpeedPorter( m_porter.m_id, m_porter.m_lv, m_porter.m_plusSpeed ) / 100.0f;
			totalMount = m_porter.m_mdata.m_maxaMount;
			

			for( int i=0; i<m_porter.m_itemSlot; i++ )
			{
				// ｱｲﾃﾑの表示
				m_itemSlotPObj[i] = new SS5AnimeObj( );
				m_itemSlotPObj[i].load( "Graphics/UI/anim/organization.bytes" );
				m_itemSlotPObj[i].changeSeq2( 9, 0, false );
				m_itemSlotPObj[i].setTransXYZ( -64 + 16 * i, -28.0f, 0 );
				m_itemSlotPObj[i].setParentObj( this );

				// A nonzero box number marks the slot as filled. The item id is collected only
				// when BoxManager finds that box.
				if ( (pair.m_pItemBoxNum[ i ] != 0) && (guestFlag == false) )
				{
					m_itemSlotPObj[ i ].changeSeq2( 9, 1, false );

					// アイテムIDを格納 
					BoxDataItem item = BoxManager.getItemBoxID( pair.m_pItemBoxNum[ i ] );
					if (item != null) {
						itemIDs.Add( item.m_id ); 
					}
				}
			}
		}

		// 2人目
		if( m_rider == null )
		{
			m_emptyRObj = new SS5AnimeObj( );
			m_emptyRObj.load( "Graphics/UI/anim/preparation.bytes" );
			m_emptyRObj.changeSeq2( 12, 1, false );
			m_emptyRObj.setTransXYZ( 58, 34.0f, 0 );
			m_emptyRObj.setParentObj( this );
			
			if( OrganaizationManager.m_mode == 0 )
			{
				m_touchRObj = new SS5AnimeObj( );
				m_touchRObj.load( "Graphics/UI/anim/organization.bytes" );
				m_touchRObj.changeSeq2( 2, 1, false );
				m_touchRObj.setTransXYZ( 56, 34.0f, 0 );
				m_touchRObj.setParentObj( this );
			}
		}else
		{
			// ﾗｲﾀﾞｰ
			m_riderIconObj = new IconSingleObj( );
			m_riderIconObj.setTransXYZ( 58, 34.0f, 0 );
			m_riderIconObj.setupR( m_rider );
			m_riderIconObj.setParentObj( this );

			// StatusUP
			totalKp += DatabaseManager.getKpRider( m_rider.m_id, m_rider.m_lv, m_rider.m_plusKP );
			totalWeight = m_rider.m_mdata.m_weight;

			for( int i=0; i<m_rider.m_itemSlot; i++ )
			{
				// ｱｲﾃﾑの表示
				m_itemSlotRObj[i] = new SS5AnimeObj( );
				m_itemSlotRObj[i].load( "Graphics/UI/anim/organization.bytes" );
				m_itemSlotRObj[i].changeSeq2( 9, 0, false );
				m_itemSlotRObj[i].setTransXYZ( 50 + 16 * i, -28.0f, 0 );
				m_itemSlotRObj[i].setParentObj( this );

				if( (pair.m_rItemBoxNum[i] != 0) && (guestFlag == false) )
				{
					m_itemSlotRObj[ i ].changeSeq2( 9, 1, false );

					// アイテムIDを格納 
					BoxDataItem item = BoxManager.getItemBoxID( pair.m_rItemBoxNum[ i ] );
					if (item != null) {
						itemIDs.Add( item.m_id ); 
					}
				}
			}
		}
		
		// ｽﾃｰﾀｽの計算
		OrgCalcParam calcParam = new OrgCalcParam();
		calcParam.init();
		// In mode 1, the first entries of the map weather and terrain tables are applied to the
		// calculation.
		if (OrganaizationManager.m_mode == 1) {
			calcParam.setWeather( MapData.m_weather[ 0 ] );
			calcParam.setTerrain( MapData.m_terrain[ 0 ] );
		}

		calcParam.setup( m_porter, m_rider, itemIDs );
		// The shown kp, speed, mount and weight all come from calcParam's results.
		totalKp = calcParam.m_totalKp;
		totalSpeed = calcParam.m_totalSpeed;
		totalMount = calcParam.m_mount;
		totalWeight = calcParam.m_weight;
		

		// 搭載数 //共通
		int myMount = totalMount;
		int enemyWeight = totalWeight;
		SS5AnimeObj cOb;

		// Capacity cells are appended to m_capacityObj, so rebuild paths must replace the list
		// before calling setup again; otherwise indexes 0 to 4 would still point at the old cells.
		for ( int i = 0; i < 5; ++i )
		{
			cOb = new SS5AnimeObj( );
			cOb.load( "Graphics/UI/anim/organization.bytes" );
			cOb.changeSeq2( 3, 3, false );
			cOb.setTransXYZ( -8 + i * 22, -111.0f, 0 );
			cOb.setParentObj( this );
			m_capacityObj.Add( cOb );
		}



		// With mount 3 and weight 4, cells 0 to 2 end on frame (3,1), cell 3 ends on (3,2), and
		// cell 4 keeps the default (3,3).
		for( int i=0; i<myMount; i++ )
		{
			m_capacityObj[i].changeSeq2( 3, 0, false );
		}

		for( int i=0; i<enemyWeight; i++ )
		{
			if( myMount > i )
			{
				m_capacityObj[i].changeSeq2( 3, 1, false );
			}else
			{
				m_capacityObj[i].changeSeq2( 3, 2, false );
			}
		}



		// kpのfont
		m_kpFontObj = new FontObj();
		m_kpFontObj.setTransXYZ( -16, -80.0f, 0 );
		m_kpFontObj.setParentObj( this );
		m_kpFontObj.setSize( 20 );
		m_kpFontObj.setColor( 1, 1, 1, 1 );
		m_kpFontObj.text( totalKp.ToString() );
		m_kpFontObj.setPlacement( FontObj.PLACE.LEFT );

		// speedのfont
		m_speedFontObj = new FontObj();
		m_speedFontObj.setTransXYZ( -16, -48.0f, 0 );
		m_speedFontObj.setParentObj( this );
		m_speedFontObj.setSize( 20 ); 
		m_speedFontObj.setColor( 1, 1, 1, 1 );
		// The speed is shown with two decimals, so 1.5 is shown as "1.50".
		m_speedFontObj.text( totalSpeed.ToString("0.00") );
		m_speedFontObj.setPlacement( FontObj.PLACE.LEFT );
		
		// ｶｰｿﾙだし
		regist( "ORG_TEAM" + teamID.ToString( ) + runID.ToString( ) );


		// ﾎﾞﾀﾝﾎﾟｲﾝﾄ
		m_buttonCheckObj = new ButtonBaseObj[4];
		m_buttonCheckObj[0] = new ButtonBaseObj();
		if( m_porter == null )
		{
			// The porter hit point follows whichever object sits in the porter position: the empty
			// placeholder or the icon.
			m_buttonCheckObj[0].setParentObj( m_emptyPObj );
		}else
		{
			m_buttonCheckObj[0].setParentObj( m_porterIconObj );
		}
		m_buttonCheckObj[0].regist( "ORG_TEAM" + teamID.ToString() + runID.ToString() + "P" );

		m_buttonCheckObj[1] = new ButtonBaseObj();
		if( m_rider == null )
		{
			m_buttonCheckObj[1].setParentObj( m_emptyRObj );
		}else
		{
			m_buttonCheckObj[1].setParentObj( m_riderIconObj );
		}
		m_buttonCheckObj[1].regist( "ORG_TEAM" + teamID.ToString() + runID.ToString() + "R" );

		m_buttonCheckObj[2] = new ButtonBaseObj();
		// The panel and home points have no parent object; exec uses them only through isActive.
		m_buttonCheckObj[2].regist( "ORG_TEAM" + teamID.ToString() + runID.ToString() + "PR" );

		m_buttonCheckObj[3] = new ButtonBaseObj();
		m_buttonCheckObj[3].regist( "ORG_TEAM" + teamID.ToString() + runID.ToString() + "HOME" );

	}

	public void changeEffect( bool flag )
	{
		// Any running effect is dropped; passing false leaves the slot with no effect.
		m_changeEfObj = null;
		if( flag == true )
		{
			m_changeEfObj = new OrgChangeEffectObj();
			m_changeEfObj.setup( );
			m_changeEfObj.setParentObj( this );
		}
	}

	// ｹﾞﾘﾗ　いりぐち
	public void setupGuerrilla()
	{
		// Switches the background to its alternate frame and adds a button whose command is built
		// from the team and run ids. This requires setup to have run first, because it uses
		// m_baseObj.
		m_baseObj.changeSeq2( 0, 1, false );

		string nowPageCmd = m_teamID.ToString() + "," + m_runID.ToString() + ",他のユーザーから選ぶ";
		m_friendButtonObj = new MenuButtonObj();
		m_friendButtonObj.load( "Graphics/UI/anim/preparation.bytes" );
		m_friendButtonObj.setTransXYZ( 0, -160, 0 );
		m_friendButtonObj.changeSeq2( 7, 0 );
		m_friendButtonObj.setSize( 64.0f * 3.5f, 64.0f );
		m_friendButtonObj.regist( nowPageCmd );
		m_friendButtonObj.setParentObj( this );

		m_guerrillaFlag = true;
	}

	// ｹﾞｽﾄ設定
	public void setupGuest(BoxDataPorter dummyBoxPorter, BoxDataRider dummyBoxRider)
	{
		// Clears the previous visuals and cursor registration before setup rebuilds the slot from
		// the supplied data in guest mode.
		m_baseObj = null;
		m_porterIconObj = null;
		m_riderIconObj = null;
		m_runNumObj = null;
		m_capacityObj = new List< SS5AnimeObj >();
		m_emptyPObj = null; 
		m_porterLvNumObj = null; 
		m_emptyRObj = null; 
		m_riderLvNumObj = null;

		m_kpFontObj = null;
		m_speedFontObj = null;
		
		registOut();

		if( m_friendButtonObj != null )
		{
			m_friendButtonObj.registOut( );
			m_friendButtonObj = null;
		}

		setup( m_teamID, m_runID, dummyBoxPorter, dummyBoxRider, true );

		// Cleared after setup because setup always creates a new home icon; guest slots show none.
		m_homeIconObj = null;

		// Must run after setup, because setup replaces m_baseObj with a fresh background.
		m_baseObj.changeSeq2( 0, 1, false );

		string releaseMenuCmd = m_teamID.ToString() + "," + m_runID.ToString() + ",選択を解除する";
		m_friendButtonObj = new MenuButtonObj();
		m_friendButtonObj.load( "Graphics/UI/anim/preparation.bytes" );
		m_friendButtonObj.setTransXYZ( 0, -160, 0 );
		m_friendButtonObj.changeSeq2( 7, 1 );
		m_friendButtonObj.setSize( 64.0f * 3.5f, 64.0f );
		m_friendButtonObj.regist( releaseMenuCmd );
		m_friendButtonObj.setParentObj( this );

		m_guestFlag = true;

	}

	// ｹﾞﾘﾗ　でぐち
	public void resetup()
	{
		// Tears the slot down the same way as setupGuest, then rebuilds it from server data.
		m_baseObj = null;
		m_porterIconObj = null;
		m_riderIconObj = null;
		m_runNumObj = null;
		m_capacityObj = new List< SS5AnimeObj >();
		m_emptyPObj = null; 
		m_porterLvNumObj = null; 
		m_emptyRObj = null; 
		m_riderLvNumObj = null;

		m_kpFontObj = null;
		m_speedFontObj = null;
		
		registOut();

		if( m_friendButtonObj != null )
		{
			m_friendButtonObj.registOut( );
			m_friendButtonObj = null;
		}

		setup( m_teamID, m_runID );

		if( m_guerrillaFlag == true )
		{
			// Restores the guerrilla button that was lost during the rebuild.
			setupGuerrilla();
		}

		m_guestFlag = false;
	}
	
	public void createNoUse()
	{
		// Adds the unused overlay and removes both touch prompts. deleteNoUse clears only the
		// overlay and does not bring the prompts back.
		m_noUseObj = new SS5AnimeObj();
		m_noUseObj.load( "Graphics/UI/anim/preparation.bytes" );
		m_noUseObj.changeSeq( 0, false );
		m_noUseObj.setParentObj( this );

		m_touchPObj = null;
		m_touchRObj = null;
	}
	
	public void deleteNoUse()
	{
		m_noUseObj = null;
	}

	public bool checkGuest()
	{
		return m_guestFlag;
	}

	public string getReturnStr()
	{
		return m_returnStr;
	}

	public void updataHome()
	{
		if( m_homeIconObj == null )
		{
			return;
		}
		// HOME_TEAM is compared with m_teamID + 1, while HOME_TEAM_RUN is compared with the run id
		// directly. Team 0, run 2 is highlighted when HOME_TEAM is 1 and HOME_TEAM_RUN is 2.
		if( UserInfo.HOME_TEAM == ( m_teamID + 1 ) )
		{
			if( UserInfo.HOME_TEAM_RUN == m_runID )
			{
				m_homeIconObj.changeSeq2( 4, 0, false );
			}else
			{
				m_homeIconObj.changeSeq2( 4, 1, false );
			}
		}else
		{
			m_homeIconObj.changeSeq2( 4, 1, false );
		}
	}

	public bool checkValid()
	{
		// A guest slot counts as filled; any other slot needs both a porter and a rider.
		if( m_guestFlag== true )
		{
			return true;
		}
		if( m_porter != null && m_rider != null )
		{
			return true;
		}
		return false;
	}
	

}






// 編成設定
//============================================================
public class OrganaizationTeamObj : BaseObj
{

	// ﾒﾝﾊﾞｰ

	// 各RunnerSet
	public OrganaizationOneSetObj [] m_oneSetObj = new OrganaizationOneSetObj[4];

	// 表示ﾌﾗｰｸﾞ
	public bool m_drawFlag;

	// 必要な走者
	public int m_needRunner;


	//============================================================
	//============================================================
	
	// 初期化
	public override void init( )
	{
	}
	
	// 実行
	public override void exec( )
	{
		// ﾏｯﾄ計算
		calcMatrix( );

		// 表示するかどうか
		m_drawFlag = true;
		// Drawing is switched off when the team's x position lies outside ±1100. The slots still
		// run exec, so their input and counters keep updating.
		if( m_mat.m03 < -1100.0f )
		{
			m_drawFlag = false;
		}else if( m_mat.m03 > 1100.0f )
		{
			m_drawFlag = false;
		}
		

	
		// Runner達
		for( int i=0; i<4; i++ )
		{
			m_oneSetObj[ i ].exec();
		}
	}
	
	// 描画
	public override void draw( )
	{
		if( m_drawFlag == false )
		{
			return;
		}

		for( int i=0; i<4; i++ )
		{
			// Each pass covers all four slots before the next one starts, so a later layer of one
			// slot is never covered by an earlier layer of a neighbouring slot.
			m_oneSetObj[ i ].drawOrg();
		}
		for( int i=0; i<4; i++ )
		{
			m_oneSetObj[ i ].drawIcon();
		}
		for( int i=0; i<4; i++ )
		{
			m_oneSetObj[ i ].drawIconParts();
		}
		for( int i=0; i<4; i++ )
		{
			m_oneSetObj[ i ].drawFont();
		}
		for( int i=0; i<4; i++ )
		{
			m_oneSetObj[ i ].drawOrg2();
		}
	}

	// 解放
	public override void exit( )
	{
		base.exit( );
	}


	//------------------------------------------------------------
	
	// ｾｯﾄｱｯﾌﾟ
	public void setup( int idx )
	{
		// Runner達
		for( int i=0; i<4; i++ )
		{
			// Slots are placed 256 apart at x = -384, -128, 128 and 384, centred on the team.
			m_oneSetObj[ i ] = new OrganaizationOneSetObj();
			m_oneSetObj[ i ].setup( idx, i );
			m_oneSetObj[ i ].setTransXYZ( -384.0f + 256.0f * i, 0.0f, 0 );
			m_oneSetObj[ i ].setParentObj( this );
		}
	}

	public void setupGuest(int idx, BoxDataPorter dummyBoxPorter, BoxDataRider dummyBoxRider)
	{		
		m_oneSetObj[ idx ].setupGuest(dummyBoxPorter, dummyBoxRider);
	}

	public void firstOnly()
	{
		for( int i = 1 ; i < 4 ; i++ )
		{
			// Every slot except the first gets the unused overlay.
			m_oneSetObj[ i ].createNoUse();
		}
	}

	// 必要数
	public void setNeedRunner( int num )
	{
		m_needRunner = num;

		// Slots from num up to 3 get the overlay. resetNeedRunner clears the same range using the
		// stored value, so it must be called before setNeedRunner is called with a different
		// count.
		for( int i = m_needRunner ; i < 4 ; i++ )
		{
			m_oneSetObj[ i ].createNoUse();
		}
	}
	public void resetNeedRunner()
	{
		for( int i = m_needRunner ; i < 4 ; i++ )
		{
			m_oneSetObj[ i ].deleteNoUse();
		}
	}

	// ｹﾞﾘﾗ
	public void setupGuerrilla( )
	{
		// Only the required slots, 0 to m_needRunner - 1, receive the guerrilla button.
		for( int i = 0 ; i < m_needRunner ; i++ )
		{
			m_oneSetObj[ i ].setupGuerrilla();
		}
	}

	// 全てReset
	//============================================================
	public void resetupPair( int idx = -1 )
	{
		// An index of -1 rebuilds all four slots; any other value rebuilds only that slot.
		if( idx == -1 )
		{
			for( int i=0; i<4; i++ )
			{
				m_oneSetObj[ i ].resetup();
			}
		}else
		{
			m_oneSetObj[ idx ].resetup();
		}
	}
	public void resetupPairExGuest( int idx = -1 )
	{
		if( idx == -1 )
		{
			for(int i=0;i<4;i++)
			{
				// Guest slots are skipped, so their guest data and release button survive the
				// rebuild.
				if( !m_oneSetObj[i].checkGuest() )
				{
					m_oneSetObj[ i ].resetup();
				}
			}
		}else
		{
			if( !m_oneSetObj[idx].checkGuest() )
			{
				m_oneSetObj[ idx ].resetup();
			}
		}
	}

	public void removeGuest( )
	{
		for(int i=0;i<4;i++)
		{
			if( m_oneSetObj[i].checkGuest() )
			{
				// The slot is rebuilt from server data, then given the guerrilla button and the
				// home marker again.
				m_oneSetObj[ i ].resetup();
				m_oneSetObj[ i ].setupGuerrilla();
				m_oneSetObj[i].updataHome();
			}
		}
	}


	// 汎用的処理
	//------------------------------------------------------------


	public string checkTouchIcon()
	{
		for(int i=0;i<4;i++)
		{
			// Returns the command of the lowest-numbered slot that produced one this frame;
			// commands from other slots in the same frame are not returned.
			if( m_oneSetObj[ i ].getReturnStr() != null )
			{
				return m_oneSetObj[ i ].getReturnStr();
			}
		}
		return null;
	}





	// update
	public void updataHome()
	{
		for(int i=0;i<4;i++)
		{
			m_oneSetObj[i].updataHome();
		}
	}

	public bool checkValidNeedRunner( int num )
	{
		// Only the first num slots are checked, and the method returns false at the first slot
		// that is not filled.
		for( int i = 0 ; i < num ; i++ )
		{
			if( m_oneSetObj[ i ].checkValid() == false )
			{
				return false;
			}
		}
		return true;
	}

	// ｹﾞｽﾄが入ってる
	public bool checkGuestInTeam()
	{
		for(int i=0;i<4;i++)
		{
			if(m_oneSetObj[i].checkGuest()== true)
			{
				return true;
			}
		}
		return false;
	}

	public void changeEffect( bool flag, int idx = -1 )
	{
		if( idx == -1 )
		{
			for(int i=0;i<4;i++)
			{
				m_oneSetObj[ i ].changeEffect( flag );
			}
		}else
		{
			m_oneSetObj[ idx ].changeEffect( flag );
		}
		return;
	}


}
