/*
 * Builds a scrollable menu of twelve list buttons in a two-column grid, parented to a vertical
 * ScrollSoundObj so they move with it. setup must run before exec or draw, since both index every
 * button.
 */
using UnityEngine;

public class OtherMenuObj : BaseObj
{
	protected ScrollSoundObj m_scrollObj;
	protected ListButtonObj[] m_buttonObj = new ListButtonObj[ 12 ];

	public OtherMenuObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();

		for( int i = 0 ; i < 12; i++ )
		{
			m_buttonObj[ i ].exec();
		}
		if( m_scrollObj != null )
		{
			m_scrollObj.exec();
		}
	}

	public override void draw()
	{
		for( int i = 0; i < 12; i++ )
		{
			m_buttonObj[ i ].draw();
		}
		if( m_scrollObj != null )
		{
			m_scrollObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		// Button labels in grid order; each is also the name its button is registered under.
		string[] name = new string[] {
			"ヘルプ",
			"図鑑",
			"ユーザー情報",
			"ゲーム設定",	
			"引継コード発行",
			"ユーザーサポート",
			"利用規約",
			"プライバシーポリシー",
			"資金決済法",
			"特定商法取引",
			"クレジット",
			"タイトルへ"
		};

		for( int i = 0; i < 12; i++ )
		{
			int state = 0;
			// Maps grid position to the animation sub-sequence for that button's artwork; for
			// example, position 1 uses state 4.
			switch( i )
			{
				case 0:	state = 0;	break;
				case 1:	state = 4;	break;
				case 2:	state = 1;	break;
				case 3:	state = 5;	break;
				case 4:	state = 2;	break;
				case 5:	state = 6;	break;
				case 6:	state = 3;	break;
				case 7:	state = 7;	break;
				case 8:	state = 10;	break;
				case 9:	state = 11;	break;
				case 10:	state = 8;	break;
				case 11:	state = 9;	break;
			}
			m_buttonObj[ i ] = new ListButtonObj();
			m_buttonObj[ i ].load( "Graphics/UI/anim/other.bytes" );
			// Row-major layout: column i%2 gives x of -264 or 264, and row i/2 steps down 120 from
			// -172, so button 5 sits at (264, -412).
			m_buttonObj[ i ].setTransTopXYZ( -264f + (i % 2) * 528, -172f - (i/2) * 120, 0 );
			m_buttonObj[ i ].changeSeq2( 0, state );
			m_buttonObj[ i ].setSize( 448, 96 );
			m_buttonObj[ i ].regist( name[ i ] );
			m_buttonObj[ i ].setParentObj( this );
			// Touches are limited to the area below the top 96 units, matching the scroll's touch
			// area.
			m_buttonObj[ i ].setTouchAreaRestrict( -568f, (DisplayPos.TOP - 96f), 568f, DisplayPos.BOTTOM );
		}

		float y0 = 0;

		m_scrollObj = new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP - 96f, DisplayPos.RIGHT, DisplayPos.BOTTOM );
		m_scrollObj.regist( "その他" );

		// Six rows at 120 spacing, measured against the window height less 120, give the scroll's
		// vertical range.
		y0 = m_scrollObj.getOffsetInterval( 6, 120f, GameMain.WINDOW_HEIGHT - 120f );

		m_scrollObj.setVirtical( y0, 0f );
		m_scrollObj.createBarV( 496 );
		m_scrollObj.setBarTrans( 542f, -40f, 0 ); 
		m_scrollObj.setPlayInterval( 120f );
		setParentObj( m_scrollObj );
	}

}
