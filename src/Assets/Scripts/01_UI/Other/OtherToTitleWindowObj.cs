/*
 * Shows a confirmation window asking whether to return to the title screen, with yes and no
 * buttons over a dimming filter. setup parks every existing button and scroll registration under a
 * temporary list and clears both managers, so only this window responds. close restores the parked
 * entries and deletes the list before the base class unregisters and drops the window's parts.
 * setup leaves phase 0 and scale 0 so that the base exec plays the pop-in.
 */
using UnityEngine;

public class OtherToTitleWindowObj : OtherWindowBaseObj {
	/// <summary>
	/// Names the yes and no buttons are registered under.
	/// </summary>
	public const string B_YES = "その他YES";
    public const string B_NO = "その他NO";
	public OtherToTitleWindowObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		base.exec();
	}

	public override void draw()
	{
		base.draw();
	}

	public override void exit()
	{
		base.exit();
	}

	public override void setup()
	{
		ButtonManager.sleepAll( true );
		ButtonManager.keepList( "その他用一時保存" );
		ButtonManager.reset();
		ScrollManager.sleepAll( true );
		ScrollManager.keepList( "その他用一時保存" );
		ScrollManager.reset();


		m_filterObj = new TexObj();
		m_filterObj.load( "Graphics/Image/white01.png" );
		m_filterObj.setSize( 1, 1 );
		// A 1×1 texture scaled to 1136×900, black at 40% opacity, dims everything behind the
		// window.
		m_filterObj.setScaleXYZ( 1136, 900, 0 );
		m_filterObj.setColor( 0, 0, 0, 0.4f );
		m_filterObj.setCentering( true );

		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load( "Graphics/UI/anim/log.bytes" );
		m_windowObj.setTransXYZ( 0, 0, 0 );
		m_windowObj.changeSeq( 0, false );
		m_windowObj.setParentObj( this );


		MenuButtonObj button;
		button = new MenuButtonObj();
		button.load( "Graphics/UI/anim/detail.bytes" );
		// The no button sits right of centre and the yes button left, both slightly in front of
		// the window on z.
		button.setTransXYZ( 128, -128, -0.1f );
		button.changeSeq( 12 );
		button.setParentObj( this );
		button.setSize( 180, 80 );
		button.regist( B_NO );
		button.enable();
		m_buttonList.Add( button );

		button = new MenuButtonObj();
		button.load( "Graphics/UI/anim/detail.bytes" );
		button.setTransXYZ( -128, -128, -0.1f );
		button.changeSeq( 11 );
		button.setParentObj( this );
		button.setSize( 180, 80 );
		button.regist( B_YES );
		button.enable();
		m_buttonList.Add( button );


		FontObj font = null;
		font = new FontObj();
		font.setTransXYZ( 0, 64, -1 );
		font.setPlacement( FontObj.PLACE.CENTER );
		font.setParentObj( this );
		font.setSize( 24 );
		font.setColor( 1, 1, 1, 1 );
		font.text( "タイトル画面に戻りますか？" );
		m_fontList.Add( font );


		m_phase = 0;
		m_scale.x = 0;
		m_scale.y = 0;

	}
	public override void close()
	{
		// Undoes setup in reverse order: restore, then wake, then delete the saved list, so the
		// screen's other buttons respond again.
		ButtonManager.restoreList( "その他用一時保存", false );
		ButtonManager.sleepAll( false );
		ButtonManager.deleteList( "その他用一時保存" );
		ScrollManager.restoreList( "その他用一時保存" );
		ScrollManager.sleepAll( false );
		ScrollManager.deleteList( "その他用一時保存" );
		base.close();
	}

}
