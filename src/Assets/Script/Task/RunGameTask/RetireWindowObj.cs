/*
 * Shows the retire confirmation window during a run. setup builds a darkening overlay, a frame
 * animation, confirm and cancel buttons and two lines of text. exec then grows the window from
 * scale zero to one, and only at full size enables the buttons. Each exec updates the scale,
 * recomputes the matrix and runs every part, and draw renders the parts in the same layered order.
 * keepButtonScroll(true) parks the current button and scroll registrations under a fixed key,
 * keepButtonScroll(false) brings them back, and exit unregisters the window's own buttons.
 */
using System.Collections.Generic;
using UnityEngine;

/*!
 リタイア確認ウィンドウ制御
*/
public class RetireWindowObj : BaseObj
{
	public int m_phase; 
	public int m_phaseScale;
	public int m_phaseCom; 
	public int m_type;
	public ulong m_useItemBoxID;

	protected TexObj m_filterObj;		// 外部暗転
	public SS5AnimeObj m_windowObj;		// フレーム
	public SS5AnimeObj m_spherePayObj;
	public SS5AnimeObj m_sphereFreeObj;

	public FontObj m_titleFontObjObj = null;	// 「リタイアしますか?」のテキスト
	public FontObj m_exFontObj = null;
	public FontObj m_cautionFontObjObj = null;
	public FontObj m_extensionFontObjObj = null;

	public FontObj m_sphereFreeFontObjObj = null;
	public FontObj m_spherePayFontObjObj = null;
	public FontObj m_useItemFontObj = null;

	public StWWW m_stWWW;

	// ボタン達
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();

	public string m_errorStr = string.Empty;

	/// <summary>
	/// Amount added to the x and y scale on each exec while opening; at 0.15 the scale reads 0.15,
	/// 0.30 ... 0.90, 1.05, so the seventh exec clamps it to 1.
	/// </summary>
	public float m_openSpeed = 0.15f;
	
	// -----------------------------------
	/*!
	 コンストラクタ
	*/
	public RetireWindowObj()
	{
	}

	/*!
	 初期化
	*/
	public override void init()
	{
	}

	/*!
	 実行
	*/
	public override void exec()
	{
		// m_phaseScale 0 means opening and 1 means fully open; setup puts it back to 0 with the
		// scale at 0, so calling setup again replays the opening.
		switch( m_phaseScale ){
		case 0:		// 展開中
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if( m_scale.x >= 1.0f ){
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				// Buttons are created disabled in setup and enabled only here, so they cannot be
				// pressed while the window is still growing.
				for( int i = 0; i < m_buttonListObj.Count; i++ ) {
					m_buttonListObj[i].enable();
				}
				m_phaseScale++;
			}
			break;
		case 1:		// 展開済み
			break;
		}

		//自分のMatrixとの再計算が必要か確認
		calcMatrix();

		//--------------------------------------------------------

		if ( m_filterObj != null ) m_filterObj.exec();
		if ( m_windowObj != null ) m_windowObj.exec();

		for( int i = 0; i < m_buttonListObj.Count; i++ ){
			m_buttonListObj[i].exec();
		}

		if ( m_titleFontObjObj != null ) m_titleFontObjObj.exec();
		if ( m_exFontObj != null ) m_exFontObj.exec();
		if ( m_cautionFontObjObj != null ) m_cautionFontObjObj.exec();
		if ( m_extensionFontObjObj != null ) m_extensionFontObjObj.exec();

		if ( m_sphereFreeFontObjObj != null ) m_sphereFreeFontObjObj.exec();
		if ( m_spherePayFontObjObj != null ) m_spherePayFontObjObj.exec();
		if ( m_useItemFontObj != null ) m_useItemFontObj.exec();
	}

	/*!
	 描画
	*/
	public override void draw()
	{
		// Parts are drawn in this order, so the overlay lies beneath the frame and the texts come
		// last.
		if ( m_filterObj != null ) m_filterObj.draw();
		if ( m_windowObj != null ) m_windowObj.draw();

		for( int i = 0; i < m_buttonListObj.Count; i++ ){
			m_buttonListObj[i].draw();
		}

		if ( m_titleFontObjObj != null ) m_titleFontObjObj.draw();
		if ( m_exFontObj != null ) m_exFontObj.draw();
		if ( m_cautionFontObjObj != null ) m_cautionFontObjObj.draw();
		if ( m_extensionFontObjObj != null ) m_extensionFontObjObj.draw();

		if ( m_sphereFreeFontObjObj != null ) m_sphereFreeFontObjObj.draw();
		if ( m_spherePayFontObjObj != null ) m_spherePayFontObjObj.draw();
		if ( m_useItemFontObj != null ) m_useItemFontObj.draw();
	}

	/*!
	 解放
	*/
	public override void exit()
	{
		// Releases the two buttons registered in setup by calling registOut on each of them.
		if ( m_buttonListObj != null ) {
			for( int i = 0; i < m_buttonListObj.Count; i++ ) {
				m_buttonListObj[i].registOut();
			}
		}
	}
	
	public void setup()
	{
		// The overlay is a 1x1 white texture scaled to 1136x900 and tinted black at 0.4 alpha; it
		// is given no parent, so the window's opening scale does not shrink it and it dims the
		// whole area from the first frame.
		m_filterObj = new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize( 1, 1 );
		m_filterObj.setScaleXYZ( 1136, 900, 0 );
		m_filterObj.setColor( 0, 0, 0, 0.4f );
		m_filterObj.setCentering( true );

		// フレーム用アニメ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load( "Graphics/UI/anim/log.bytes" );
		m_windowObj.setTransXYZ( 0, 0, 0 );
		m_windowObj.changeSeq( 0, false );
		m_windowObj.setParentObj( this );

		MenuButtonObj mb;

		// Confirm sits left of centre and cancel right of it, both 180x80 and parented to this
		// window, so they grow together with the frame.
		mb = new MenuButtonObj();
		mb.load( "Graphics/UI/anim/common.bytes" );
		mb.setTransXYZ( -128, -164, 0 );
		mb.changeSeq2( 13, 0 );
		mb.setParentObj( this );
		mb.setSize( 180, 80 );
		mb.regist( "決定" );
		mb.disable();
		m_buttonListObj.Add( mb );

		mb = new MenuButtonObj();
		mb.load( "Graphics/UI/anim/common.bytes" );
		mb.setTransXYZ( 128, -164, 0 );
		mb.changeSeq2( 14, 0 );
		mb.setParentObj( this );
		mb.setSize( 180, 80 );
		mb.regist( "キャンセル" );
		mb.disable();
		m_buttonListObj.Add( mb );

		m_titleFontObjObj = new FontObj();
		m_titleFontObjObj.setTransXYZ( 0, 160, 0 );
		m_titleFontObjObj.setPlacement( FontObj.PLACE.CENTER );
		m_titleFontObjObj.setParentObj( this );
		m_titleFontObjObj.setSize( 32 );
		m_titleFontObjObj.setColor( 1, 1, 1, 1 );
		m_titleFontObjObj.text( "リタイアしますか?" );
		
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ( 0, 44, 0 );
		m_exFontObj.setPlacement( FontObj.PLACE.CENTER );
		m_exFontObj.setParentObj( this );
		m_exFontObj.setSize( 20 );
		m_exFontObj.setColor( 1, 1, 0, 1 );
		m_exFontObj.text( "※リタイアした場合、「経験値」「ゴールド」「取得した宝箱」など\n　一切の報酬を獲得することができません。" );
		
		// Starting at scale zero with phase 0 makes exec run the opening animation.
		m_phaseScale = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	//! ボタンとスクロールのキープ
	public void keepButtonScroll( bool flag )
	{
		// Both managers are put to sleep, their current lists saved under one key and then reset;
		// the false branch restores from that same key before waking the managers and deleting the
		// saved copy, so true and false calls go in pairs and the key string must match in both
		// branches.
		if( flag == true ){
			ButtonManager.sleepAll( true );
			ButtonManager.keepList( "リタイア処理用一時保存" );
			ButtonManager.reset();
			ScrollManager.sleepAll( true );
			ScrollManager.keepList( "リタイア処理用一時保存" );
			ScrollManager.reset();

		}
		else {
			ButtonManager.restoreList( "リタイア処理用一時保存", false );
			ButtonManager.sleepAll( false );
			ButtonManager.deleteList( "リタイア処理用一時保存" );
			ScrollManager.restoreList( "リタイア処理用一時保存" );
			ScrollManager.sleepAll( false );
			ScrollManager.deleteList( "リタイア処理用一時保存" );
		}
	}
}
