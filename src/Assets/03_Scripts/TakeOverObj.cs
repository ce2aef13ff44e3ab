/*
 * Builds the window that shows the takeover code, UserInfo.OPEN_ID and UserInfo.CLOSE_ID on three
 * plates stacked 88 units apart, along with two registered buttons and a notice text. exec watches
 * touch 0 and counts the frames it is held without dragging past the threshold of 16. On the frame
 * the count reaches 10, the plates of rows 1 and 2 are hit-tested, and a hit is reported through
 * m_returnStr for that frame only. All parts go into the inherited lists. The plates and code
 * texts are also kept in arrays so that exec and resetCode can reach them.
 */
using UnityEngine;

public class TakeOverObj : OtherWindowBaseObj
{
	//================================================================
	// CONST / DEF
	//================================================================

	//================================================================
	// MEMBER
	//================================================================
	protected	float									m_holdTime;

	/// <summary>
	/// Holds "1" or "2" on the frame a long hold lands on that row's plate, and null otherwise; it
	/// is reset at the start of every exec.
	/// </summary>
	public		string									m_returnStr;

	protected	SS5AnimeObj[]							m_toBaseObj = new SS5AnimeObj[3];
	protected	FontObj[]								m_toFontObj = new FontObj[3];

	//============================================================
	// 
	//============================================================
	public TakeOverObj()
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
		m_returnStr = null;

		if( StTouch.getHold( 0 ) == true ){
			if( StTouch.checkMinDrag( 0, 16 ) == false ){
				m_holdTime += 1;
			}
			// The exact comparison fires once per hold: frames past 10 do not retrigger until a
			// release resets the count.
			if( m_holdTime == 10 ){
				// The loop starts at 1, so row 0 never reports, and if several rows matched, the
				// later index would win. Each plate is tested as a 256 x 48 rectangle at its
				// matrix position.
				for( int i=1; i<3; i++ ){
					if( StTouch.touchRectHold( 0, m_toBaseObj[i].getMatrix().m03, m_toBaseObj[i].getMatrix().m13, 256, 48 ) == true ){
						m_returnStr = "" + i;
					}
				}
			}
		} else {	
			m_holdTime = 0;
		}

		base.exec();
	}

	//============================================================
	// 
	//============================================================
	public override void draw()
	{
		base.draw();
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
	public override void setup()
	{
		{//================ WINDOW.
			m_windowObj = new SS5AnimeObj();
			m_windowObj.load( "Graphics/UI/anim/takeover_code.bytes" );
			m_windowObj.changeSeq( 4, false );															// 4:WINDOW
			m_windowObj.setTransXYZ( 0, 0, 0 );
			m_windowObj.setParentObj( this );
			m_ss5AnimList.Add( m_windowObj );
		}

		{// BALLOON
			SS5AnimeObj	A;
			for( int i=0; i<3; i++ ){
				A = new SS5AnimeObj();
				A.load( "Graphics/UI/anim/takeover_code.bytes" );
				// Rows i=0..2 sit at y 192, 104 and 16. Balloons are at x -168 (-96-24-48) and
				// plates at x 88.
				A.setTransXYZ( -96-24-48, 192-i*88, 0 );
				A.changeSeq2( 1, i, false );															// 1:BALLOON
				A.setParentObj( this );
				m_ss5AnimList.Add( A );
			}
		}

		{// BASE
			for( int i=0; i<3; i++ ){
				m_toBaseObj[i] = new SS5AnimeObj();
				m_toBaseObj[i].load( "Graphics/UI/anim/takeover_code.bytes" );
				m_toBaseObj[i].setTransXYZ( 88, 192-i*88, 0 );
				m_toBaseObj[i].changeSeq( 0, false );													// 0:BASE
				m_toBaseObj[i].setParentObj( this );
				m_ss5AnimList.Add( m_toBaseObj[i] );
			}
		}

		{// TEXT
			{// TEXT(SYS)
				FontObj	F;
				// Hint text is added only for rows 1 and 2, matching the rows exec accepts. The
				// -32 offset is relative to the plate it is parented to.
				for( int i=1; i<3; i++ ){
					F = new FontObj();
					F.setTransXYZ( 0, -32, 0 );
					F.setPlacement( FontObj.PLACE.CENTER );
					F.setParentObj( m_toBaseObj[i] );
					F.setSize( 18 );
					F.setColor( 1.0f, 1.0f, 1.0f, 0.8f );
					F.text( "↑長押しでクリップボードにコピー↑" );
					m_fontList.Add( F );
				}
			}

			for( int i=0; i<3; i++ ){
				m_toFontObj[i] = new FontObj();
				m_toFontObj[i].setTransXYZ( 0, 2, 0 );
				m_toFontObj[i].setPlacement( FontObj.PLACE.CENTER );
				m_toFontObj[i].setParentObj( m_toBaseObj[i] );
				m_toFontObj[i].setSize( 28 );
				m_toFontObj[i].setStrWidthLimit( 256 );
				m_toFontObj[i].setColor( 1.0f, 1.0f, 1.0f, 1.0f );
				string	X = null;
				switch( i ){
				case 0:
					// A code of 0 is shown as "-"; resetCode writes the number without this check.
					X = ( TakeOverScene.m_takeOverCode != 0L ) ? TakeOverScene.m_takeOverCode.ToString() : "-";
					break;
				case 1:
					X = UserInfo.OPEN_ID;
					break;
				case 2:
					X = UserInfo.CLOSE_ID;
					break;
				}
				m_toFontObj[i].text( X );
				m_fontList.Add( m_toFontObj[i] );
			}
		}

		{
			MenuButtonObj	B = null;

			// 送信ボタン
			B = new MenuButtonObj();
			B.load( "Graphics/UI/anim/takeover_code.bytes" );
			// Placed at y -88 (-32*2.75) with a 256 x 72 (48*1.5) area. Both buttons are found
			// later by their registered key strings.
			B.setTransXYZ( 0, -32*2.75f, 0 );
			B.changeSeq( 2 );															// 2:送信ボタン
			B.setSize( 256, 48*1.5f );
			B.regist( "メール送信" );
			B.setParentObj( this );
			m_buttonList.Add( B );

			B = new MenuButtonObj();
			B.load( "Graphics/UI/anim/takeover_code.bytes" );
			B.setTransXYZ( 352, 192, 0 );
			B.changeSeq( 3 );															// 3:生成ボタン
			B.setSize( 192, 72 );
			B.regist( "引継コード発行" );
			B.setParentObj( this );
			m_buttonList.Add( B );
		}

		{// TEXT2
			FontObj	F;

			F = new FontObj();
			F.setTransXYZ( 0, -152, 0 );
			F.setPlacement( FontObj.PLACE.CENTER );
			F.setParentObj( this );
			F.setSize( 18 );
			F.setColor( 1.0f, 1.0f, 0.0f, 1.0f );
			F.text( "※ご注意※" );
			m_fontList.Add( F );

			F = new FontObj();
			F.setTransXYZ( 0, -168, 0 );
			F.setPlacement( FontObj.PLACE.CENTER );
			F.setParentObj( this );
			F.setSize( 18 );
			F.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
			// The notice is built in three pieces so the middle one can use its own yellow color
			// between white parts.
			F.text( "引継コードはメモやスクリーンショットで必ず控え、絶対に他の人に教えたり、公開しないでください。\n引継コードの有効期限は" );
			F.textAdd( "発行時点から2週間", new Color( 1, 1, 0, 1 ) );
			F.textAdd( "です。ボタンを押すたびにコードと有効期限が更新されます。\n※ユーザーIDはフレンドの募集で、サポートIDはお問い合わせに利用します。", Color.white );
			m_fontList.Add( F );
		}
	}

	//============================================================
	//
	//============================================================
	public void resetCode()
	{
		// Only row 0 is refreshed from TakeOverScene.m_takeOverCode, and setup must already have
		// filled m_toFontObj.
		m_toFontObj[0].text( TakeOverScene.m_takeOverCode.ToString() );
	}
}
