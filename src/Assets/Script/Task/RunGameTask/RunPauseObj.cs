/*
 * Builds and runs the pause screen of a run. open saves and resets the button and scroll managers
 * and then calls setup, and close restores those managers. setup creates a darkening overlay, a
 * title, resume and retire buttons, and one runner card per character, each placed a screen width
 * apart. With more than one character it also adds a horizontal scroll and left and right arrows,
 * and makes this object a child of the scroll so that dragging moves the cards. setRunID jumps the
 * scroll to a given card.
 */
using System.Collections.Generic;
using UnityEngine;

/*!
 ラン一時停止　パネル制御
*/
public class RunPauseObj : BaseObj
{
	// 所持キャラクタの数
	protected int m_charaCount;

	protected TexObj m_filterObj;		// 外部暗転
	protected SS5AnimeObj m_titleObj;	// 「一時停止」の文字
	protected SS5AnimeObj m_arrowRObj;	// 右矢印
	protected SS5AnimeObj m_arrowLObj;	// 左矢印

	protected MenuButtonObj m_retireButtonObj;	// リタイアボタン
	protected MenuButtonObj m_playButtonObj;	// 再開ボタン

	protected List<RunPauseRunnerInfoObj> m_runnerInfoObj;		// パイロットとマシンのペア

	protected OrganaizationScrollObj m_scrollObj;

	// -----------------------------------
	/*!
	 コンストラクタ
	*/
	public RunPauseObj()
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
		// The scroll runs before calcMatrix so that, when this object is the scroll's child, its
		// matrix picks up this frame's scroll offset.
		if( m_scrollObj != null ) m_scrollObj.exec();

		//自分のMatrixとの再計算が必要か確認
		calcMatrix();

		//--------------------------------------------------------

		if ( m_filterObj != null ) m_filterObj.exec();
		if ( m_titleObj != null ) m_titleObj.exec();

		if ( m_arrowRObj != null ) m_arrowRObj.exec();
		if ( m_arrowLObj != null ) m_arrowLObj.exec();

		if ( m_retireButtonObj != null ) m_retireButtonObj.exec();
		if ( m_playButtonObj != null ) m_playButtonObj.exec();

		for( int i = 0; i < m_runnerInfoObj.Count; i++ ){
			m_runnerInfoObj[i].exec();
		}
	}

	/*!
	 描画
	*/
	public override void draw()
	{
		// The overlay is drawn first, so every other part shows over the dimmed run.
		if ( m_filterObj != null ) m_filterObj.draw();
		if ( m_titleObj != null ) m_titleObj.draw();

		if ( m_retireButtonObj != null ) m_retireButtonObj.draw();
		if ( m_playButtonObj != null ) m_playButtonObj.draw();

		// Cards are drawn in three passes, all bases, then all icons, then all texts, so each
		// card's icons and texts sit above every card's base.
		for( int i = 0; i < m_runnerInfoObj.Count; i++ ){
			m_runnerInfoObj[i].drawPause();
		}

		for( int i = 0; i < m_runnerInfoObj.Count; i++ ){
			m_runnerInfoObj[i].drawIcon();
		}

		for( int i = 0; i < m_runnerInfoObj.Count; i++ ){
			m_runnerInfoObj[i].drawFont();
		}

		if ( m_arrowRObj != null ){
			// The right arrow appears only while the scroll position is more than 1214 above the
			// scroll maximum.
			if( m_scrollObj.getTrans().x > m_scrollObj.getScrollMax() + 1134 + 80 ){
				m_arrowRObj.draw();
			}
		}
		if ( m_arrowLObj != null ){
			// The left arrow appears once the scroll is past the first card: after setRunID(1) x
			// is -1136, below -1134, so it shows, while at card 0 (x 0) it does not.
			if( m_scrollObj.getTrans().x < -1134 ){
				m_arrowLObj.draw();
			}
		}
	}

	/*!
	 解放
	*/
	public override void exit()
	{
	}

	public void setup()
	{
		m_filterObj = new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize( 1, 1 );
		m_filterObj.setScaleXYZ( 1136, 900, 0 );
		m_filterObj.setColor( 0, 0, 0, 0.4f );
		m_filterObj.setCentering( true );

		// タイトル部「一時停止」
		m_titleObj = new SS5AnimeObj();
		m_titleObj.load( "Graphics/UI_Run/anim/pause.bytes" );
		m_titleObj.changeSeq( 4, false );
		m_titleObj.setTransXYZ( 0, 256, 0 );

		// リタイアボタン
		m_retireButtonObj = new MenuButtonObj();
		m_retireButtonObj.load( "Graphics/UI_Run/anim/pause.bytes" );
		m_retireButtonObj.setTransXYZ( 128, -256, 0 );
		m_retireButtonObj.changeSeq2( 3, 1 );
		m_retireButtonObj.setSize( 192, 80 );
		m_retireButtonObj.regist( "リタイア" );

		// 再開ボタン
		m_playButtonObj = new MenuButtonObj();
		m_playButtonObj.load( "Graphics/UI_Run/anim/pause.bytes" );
		m_playButtonObj.setTransXYZ( -128, -256, 0 );
		m_playButtonObj.changeSeq2( 3, 0 );
		m_playButtonObj.setSize( 192, 80 );
		m_playButtonObj.regist( "再開" );

		// キャラクターの数
		m_charaCount = 1;

		// Only guerrilla mode shows several runners; every other mode keeps a single card.
		if( MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA ){
			// ゲリラモードの場合
			// 派遣キャラの数
			m_charaCount = MapData.m_needRunner;
		}

		// ベースパネルに入れていくパイロットとマシンのペア
		m_runnerInfoObj = new List<RunPauseRunnerInfoObj>();
		RunPauseRunnerInfoObj ri = null;

		// それぞれ生成
		for( int i = 0; i < m_charaCount; i++ ){
			ri = new RunPauseRunnerInfoObj();
			// Each card is offset by one screen width of 1136, so card 2 starts at x 2272.
			ri.setTransXYZ( 1136 * i, 0, 0 );
			ri.setup( i );
			ri.setParentObj( this );
			m_runnerInfoObj.Add( ri );
		}

		if( m_charaCount > 1 ){
			m_scrollObj = new OrganaizationScrollObj();
			m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP-140.0f, DisplayPos.RIGHT, DisplayPos.TOP-520.0f );
			// The scroll range runs from 80 down to the last card's offset minus a further 80; for
			// 3 characters that is 80 to -2352.
			m_scrollObj.setHorizon( 80, -( 1136 * (m_charaCount-1) + 80.0f) );
			m_scrollObj.regist( "ポーズ" );
			// Only the runner cards are parented to this object; the overlay, title, buttons and
			// arrows have no parent and stay fixed while the cards scroll.
			setParentObj( m_scrollObj );
		}

		if( m_charaCount > 1 ){
			// 2組以上の場合は左右のスクロールボタンを生成
			m_arrowRObj = new SS5AnimeObj();
			m_arrowRObj.load( "Graphics/UI_Run/anim/pause.bytes" );
			m_arrowRObj.changeSeq( 1, false );
			m_arrowRObj.setTransXYZ( 500, 0, 0 );

			m_arrowLObj = new SS5AnimeObj();
			m_arrowLObj.load( "Graphics/UI_Run/anim/pause.bytes" );
			m_arrowLObj.changeSeq( 2, false );
			m_arrowLObj.setTransXYZ( -500, 0, 0 );
		}
	}
	
	public void setRunID( int id )
	{
		// With one character no scroll exists and the id is ignored; otherwise -1136*id centres
		// card id, e.g. id 2 gives -2272.
		if( m_charaCount > 1 ){
			// 複数キャラの場合はスクロールを合わせる必要がある
			m_scrollObj.setTransX( -1136*id );
		}
	}
	
	public void open()
	{
		// Saving and resetting come before setup, so the buttons and scroll that setup registers
		// start in freshly reset managers.
		ButtonManager.sleepAll( true );
		ButtonManager.keepList( "ポーズ用一時保存" );
		ButtonManager.reset();
		ScrollManager.sleepAll( true );
		ScrollManager.keepList( "ポーズ用一時保存" );
		ScrollManager.reset();

		setup();
	}
	
	public void close()
	{
		// Restores under the same key that open used, then wakes the managers and drops the saved
		// copy; each open is matched by one close.
		ButtonManager.restoreList( "ポーズ用一時保存", false );
		ButtonManager.sleepAll( false );
		ButtonManager.deleteList( "ポーズ用一時保存" );
		ScrollManager.restoreList( "ポーズ用一時保存" );
		ScrollManager.sleepAll( false );
		ScrollManager.deleteList( "ポーズ用一時保存" );
    }
}
