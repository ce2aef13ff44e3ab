/*
 * Builds and runs a scrolling user-information screen of 15 rows; each row is a background
 * animation plus a centered text line filled from UserInfo. setup must run before exec or draw,
 * because it creates every row object and the ScrollSoundObj that draw reads. exec updates all
 * rows every frame, while draw renders only the rows near the current scroll position. When
 * experience to the next rank remains, an extra text object reading あと is shown beside row 4.
 */
using UnityEngine;

public class UserInfoObj : BaseObj
{
	/// <summary>
	/// Holds one entry per row, where index i is the row number. setup fills all 15 elements of
	/// both arrays before exec or draw touches them.
	/// </summary>
	protected SS5AnimeObj[]	m_uiBaseObj = new SS5AnimeObj[15];
	protected FontObj[]		m_uiFontObj = new FontObj[15];
	/// <summary>
	/// setup replaces this only when experience remains. Otherwise this empty default is still
	/// executed and drawn.
	/// </summary>
	protected FontObj		m_expHowMuchfont	= new FontObj();
	protected ScrollSoundObj	m_scrollObj;

	//-------------------------------------------------------
	public UserInfoObj()
	{
	}
	
	//-------------------------------------------------------
	public override void init()
	{
	}
	
	//-------------------------------------------------------
	public override void exec()
	{
		calcMatrix();
		for( int i=0;i<15;i++ )
		{
			m_uiBaseObj[i].exec();
		}
		
		for( int i=0;i<15;i++ )
		{
			m_uiFontObj[i].exec();
		}
		
		m_expHowMuchfont.exec();
		
		if(m_scrollObj != null)
			m_scrollObj.exec();
	}
	
	//-------------------------------------------------------
	public override void draw()
	{
		// Rows are 72 units tall; the visible window starts two rows above the scroll offset,
		// spans 13 rows, and is clamped to 0..15. Example: y = 360 gives st 3 and ed 16, clamped
		// to 15, so rows 3 to 14 are drawn. y = 0 gives st -2, clamped to 0, while ed stays 11.
		int st = (int)(m_scrollObj.m_trans.y / 72) - 2;
		int ed = st + 13;
		if( st < 0 ) st = 0;
		if( 15 < ed ) ed = 15;
		
		for( int i=st;i<ed;i++ )
		{
			m_uiBaseObj[i].draw();
		}
		
		for( int i=st;i<ed;i++ )
		{
			m_uiFontObj[i].draw();
			// Drawn right after row 4's text, so it appears only while row 4 is inside the drawn
			// range.
			if( i == 4 ) m_expHowMuchfont.draw();
		}
		
		if(m_scrollObj != null)
			m_scrollObj.draw();
	}
	
	//-------------------------------------------------------
	public override void exit()
	{
		base.exit();
	}

	/**
	 * UIセットアップ
	 */
	public void setup()
	{
		//BGBASE
		for( int i=0;i<15;i++ )
		{
			//ベース
			m_uiBaseObj[i] = new SS5AnimeObj();
			m_uiBaseObj[i].load("Graphics/UI/anim/user_information.bytes");
			// Each row sits 72 units below the previous one, starting at -144.
			m_uiBaseObj[i].setTransTopXYZ(0, -144-i*72, 0);
			int no = i;
			// Maps each row to an animation sequence: rows 0 and 1 keep their index, row 2 uses
			// 14, and rows 3 to 14 use their index minus one (row 5 uses 4).
			if( no == 2 )	no = 14;
			else if( 2 < no )	no--;
			m_uiBaseObj[i].changeSeq2(0, no, false);
			m_uiBaseObj[i].setParentObj(this);
		}
		if( DatabaseManager.getRankNextExp(UserInfo.RANK) - UserInfo.EXP > 0 )
		{
			m_expHowMuchfont = new FontObj();
			m_expHowMuchfont.setTransTopXYZ(96, -430, 0);	//あと
			m_expHowMuchfont.setPlacement(FontObj.PLACE.CENTER);
			m_expHowMuchfont.setParentObj(this);
			m_expHowMuchfont.setSize(22);
			m_expHowMuchfont.setColor(1,1,1,1);
			m_expHowMuchfont.text("あと");
		}
		
		string str = null;
		for( int i=0;i<15;i++ )
		{
			//要素ごと
			m_uiFontObj[i] = new FontObj();
			m_uiFontObj[i].setTransTopXYZ(224, -142-i*72, 0);
			m_uiFontObj[i].setPlacement(FontObj.PLACE.CENTER);
			m_uiFontObj[i].setParentObj(this);
			m_uiFontObj[i].setSize(26);
			m_uiFontObj[i].setStrWidthLimit(408);
			m_uiFontObj[i].setColor(1,1,1,1);
			
			switch(i)
			{
			case 0:		str = UserInfo.NAME;	break;
			case 1:		str = UserInfo.OPEN_ID;	break;
			case 2:		str = UserInfo.CLOSE_ID;break;
			case 3:		str = UserInfo.RANK.ToString();	break;
			case 4:	
				{
					// NEXTレベル
					int exp = DatabaseManager.getRankNextExp(UserInfo.RANK) - UserInfo.EXP;
					// Shows the remaining experience with thousands separators, e.g. 12345 becomes
					// 12,345, or a dash when nothing remains.
					str = ( exp > 0 )? exp.ToString("#,0") : "-";
				}	break;
			case 5:		str = UserInfo.SPHERE_FREE.ToString("#,0") + "個";	break;
			case 6:		str = UserInfo.SPHERE_PAY.ToString("#,0") + "個";	break;
			case 7:		str = UserInfo.CRYSTAL.ToString("#,0") + "個";		break;
			case 8:		str = UserInfo.WATER.ToString("#,0") + " / " + UserInfo.WATER_MAX.ToString("#,0") + "m" ;	break;       
			case 9:		str = UserInfo.MONEY.ToString("#,0") + "G";			break;
			case 10:	str = UserInfo.GACHA_POINT_PAIR.ToString("#,0") + "ポイント";	break;
			case 11:	str = UserInfo.GACHA_POINT.ToString("#,0") + "ポイント";	break;
			case 12:	str = UserInfo.LOGIN_COUNT_CONTINUE.ToString("#,0") + "日";	break;
			case 13:	str = UserInfo.DAYS.ToString("#,0") + "日";		break;
			// Distances above 999,999,999 are displayed as that capped value.
			case 14:	str = ((UserInfo.DISTANCE_TOTAL > 999999999 ) ? "999,999,999" : ( UserInfo.DISTANCE_TOTAL.ToString("#,0")))  + "m";	break;
			}
			m_uiFontObj[i].text(str);
		}
		
		float height = 0.0f;
		m_scrollObj = new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP-98, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		// An initial range of 700 is set before regist. The real range is then computed from 15
		// rows of 72 within the window height minus 120, and applied.
		m_scrollObj.setVirtical(700, 0);
		m_scrollObj.regist("ユーザー情報");
		height = m_scrollObj.getOffsetInterval(15, 72, GameMain.WINDOW_HEIGHT - 120);
		m_scrollObj.setVirtical(height, 0);
		m_scrollObj.createBarV(496);
		m_scrollObj.setBarTrans( 542, -40, 0 );
		m_scrollObj.setPlayInterval(72);
		// Attaches this object beneath the scroller, the same way each row was attached beneath
		// this object.
		setParentObj(m_scrollObj);
	}
}
