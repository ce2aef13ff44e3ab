/*
 * Builds the porter/rider menu of eight buttons, each a PRMenuSingleButtonObj. Every frame each
 * button checks whether a campaign tied to it is open; if so it shows a campaign badge with the
 * remaining time, and removes the badge when none is open. Storage buttons also show a badge when
 * their box count reaches or passes its limit. That badge is rebuilt only when updataBoxOver runs,
 * at setup or through PRMenuObj.updataBoxOver.
 */
using UnityEngine;

public class PRMenuSingleButtonObj : BaseObj
{
	/// <summary>
	/// Button index 0 to 7; it picks the label and artwork and decides which campaign and box
	/// checks apply.
	/// </summary>
	protected int m_id;
	protected int m_campaingID;
	protected string m_limitStr;
	protected MenuButtonObj m_buttonObj;
	protected SS5AnimeObj m_campaignObj;
	protected SS5AnimeObj m_boxOverObj;
	protected FontObj m_limitFontObj;

	public PRMenuSingleButtonObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{

		// Button 1 checks campaigns 14 then 15, and button 4 checks 1 to 13 in order. The first
		// open one wins, and 0 means none.
		int cmpID = 0;
		if( m_id == 1 )
		{
			if( DatabaseManager.checkCampaignOpen( 14 ) )
			{
				cmpID = 14;
			}else
			if( DatabaseManager.checkCampaignOpen( 15 ) )
			{
				cmpID = 15;
			}
		}
		
		else if( m_id == 4 )
		{
			if( DatabaseManager.checkCampaignOpen( 1 ) )
			{
				cmpID = 1;
			}else
			if( DatabaseManager.checkCampaignOpen( 2 ) )
			{
				cmpID = 2;
			}else
			if( DatabaseManager.checkCampaignOpen( 3 ) )
			{
				cmpID = 3;
			}else
			if( DatabaseManager.checkCampaignOpen( 4 ) )
			{
				cmpID = 4;
			}else
			if( DatabaseManager.checkCampaignOpen( 5 ) )
			{
				cmpID = 5;
			}else
			if( DatabaseManager.checkCampaignOpen( 6 ) )
			{
				cmpID = 6;
			}else
			if( DatabaseManager.checkCampaignOpen( 7 ) )
			{
				cmpID = 7;
			}else
			if( DatabaseManager.checkCampaignOpen( 8 ) )
			{
				cmpID = 8;
			}else
			if( DatabaseManager.checkCampaignOpen( 9 ) )
			{
				cmpID = 9;
			}else
			if( DatabaseManager.checkCampaignOpen( 10 ) )
			{
				cmpID = 10;
			}else
			if( DatabaseManager.checkCampaignOpen( 11 ) )
			{
				cmpID = 11;
			}else
			if( DatabaseManager.checkCampaignOpen( 12 ) )
			{
				cmpID = 12;
			}else
			if( DatabaseManager.checkCampaignOpen( 13 ) )
			{
				cmpID = 13;
			}			
		}

		if( cmpID != 0 )
		{
			// Recomputed every frame so the remaining-time text stays current.
			m_limitStr = UserInfo.getLimitStringUtc( DatabaseManager.getCampaignCloseTime( cmpID ) );
			createCampaign( m_limitStr );
		}else
		{
			deleteCampaign();
		}

		calcMatrix();
		if( m_buttonObj != null )
		{
			m_buttonObj.exec();
		}
		if( m_campaignObj != null )
		{
			m_campaignObj.exec();
		}
		if( m_boxOverObj != null )
		{
			m_boxOverObj.exec();
		}
		if( m_limitFontObj != null )
		{
			m_limitFontObj.exec();
		}
	}

	public override void draw()
	{
		if( m_buttonObj != null )
		{
			m_buttonObj.draw();
		}
		if( m_campaignObj != null )
		{
			m_campaignObj.draw();
		}
		if( m_boxOverObj != null )
		{
			m_boxOverObj.draw();
		}
		if( m_limitFontObj != null )
		{
			m_limitFontObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup( int id )
	{
		m_id = id;
		// id indexes this array, so it must be 0 to 7.
		string[] name = new string[] {
			"PR編成",
			"PR進化",
			"PRポーターBOX",
			"PRアイテムBOX",
			"PR強化",
			"PR売却",
			"PRライダーBOX",
			"PRユーザーアビリティ"
		};

		m_buttonObj = new MenuButtonObj();
		m_buttonObj.load( "Graphics/UI/anim/porterridermenu.bytes" );
		m_buttonObj.changeSeq2( 0, id );
		m_buttonObj.setSize( 448, 96 );
		m_buttonObj.regist( name[ id ] );
		m_buttonObj.setParentObj( this );

		updataBoxOver();
	}

	public void createCampaign(string limitStr)
	{
		// The badge and its label are created once and kept until deleteCampaign; later calls only
		// change the text.
		if( m_campaignObj == null )
		{
			m_campaignObj = new SS5AnimeObj();
			m_campaignObj.load( "Graphics/UI/anim/porterridermenu.bytes" );
			m_campaignObj.changeSeq2( 1, 0, false );
			m_campaignObj.setTransXYZ( -144, 32, 0 );
			m_campaignObj.setParentObj( m_buttonObj );


			m_limitFontObj = new FontObj();
			m_limitFontObj.setTransXYZ( -72, 2, 0 );
			m_limitFontObj.setPlacement( FontObj.PLACE.RIGHT );
			m_limitFontObj.setParentObj( m_buttonObj );
			m_limitFontObj.setSize( 18 );
			m_limitFontObj.setColor( 1, 1, 0, 1 );

		}

		m_limitFontObj.text( limitStr );
	}
	public void deleteCampaign()
	{
		m_campaignObj = null;
		m_limitFontObj = null;
	}
	public void updataBoxOver()
	{
		// 0 means no badge, 2 means the box is exactly full and 1 means over the limit; the second
		// check overrides the first. For example, 101 porters against a limit of 100 gives 1.
		int over = 0;
		if( m_id == 2 )	//ポーター倉庫
		{
			if( BoxManager.getPorterCount() == UserInfo.BOX_PORTER_MAX )
			{
				over = 2;
			}
			if( BoxManager.getPorterCount() > UserInfo.BOX_PORTER_MAX )
			{
				over = 1;
			}
		}else
		if( m_id == 6 )	//ライダー倉庫
		{
			if( BoxManager.getRiderCount() == UserInfo.BOX_RIDER_MAX )
			{
				over = 2;
			}
			if( BoxManager.getRiderCount() > UserInfo.BOX_RIDER_MAX )
			{
				over = 1;
			}

		}else
		if( m_id == 3 )	//アイテム倉庫
		{
			if( BoxManager.getItemCount() == UserInfo.BOX_ITEM_MAX )
			{
				over = 2;
			}
			if( BoxManager.getItemCount() > UserInfo.BOX_ITEM_MAX )
			{
				over = 1;
			}
		}


		// The badge is rebuilt on every call, so a box that is no longer full loses it.
		m_boxOverObj = null;

		if( over != 0 )
		{
			m_boxOverObj = new SS5AnimeObj();
			m_boxOverObj.load( "Graphics/UI/anim/porterridermenu.bytes" );
			if( over == 1 )
			{
				m_boxOverObj.changeSeq2( 2, 0, false );
				m_boxOverObj.setTransXYZ( -144, 44, 0 );
			}else
			{
				m_boxOverObj.changeSeq2( 2, 1, false );
				m_boxOverObj.setTransXYZ( -70, 44, 0 );
			}
			m_boxOverObj.setParentObj( m_buttonObj );
		}
	}
}


public class PRMenuObj : BaseObj
{
	protected PRMenuSingleButtonObj[] m_buttonObj = new PRMenuSingleButtonObj[ 8 ];

	public PRMenuObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();

		// setup must run first, since exec and draw index all eight buttons.
		for( int i = 0 ; i < 8; i++ )
		{
			m_buttonObj[ i ].exec();
		}

	}

	public override void draw()
	{
		for( int i = 0; i < 8; i++ )
		{
			m_buttonObj[ i ].draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		for( int i = 0; i < 8; i++ )
		{
			m_buttonObj[ i ] = new PRMenuSingleButtonObj();
			m_buttonObj[ i ].setup( i );
			// Column-major layout: column i/4 gives x of -264 or 264, and row i%4 steps down 120
			// from -172, so button 5 sits at (264, -292).
			m_buttonObj[ i ].setTransTopXYZ( -264f + (i / 4) * 528, -172f - (i % 4) * 120, 0 );
			m_buttonObj[ i ].setParentObj( this );
		}


	}
	public void updataBoxOver()
	{
		for( int i = 0; i < 8; i++ )
		{
			m_buttonObj[ i ].updataBoxOver();
		}
	}
}
