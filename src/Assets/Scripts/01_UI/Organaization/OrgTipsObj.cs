/*
 * Shows a tip panel made of an animation frame and a two-line text label. setup creates both,
 * hangs the text off the panel and the panel off this object, so they move with its fade-move.
 * exec advances the fade-move and matrix before updating the children. The children are neither
 * updated nor drawn until setup has run.
 */
using UnityEngine;

class OrgTipsObj : FadeMoveObj
{
	protected SS5AnimeObj m_baseObj;
	protected FontObj m_fontObj;
	public OrgTipsObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		fadeMoveExec();
		calcMatrix();
		if( m_baseObj != null )
		{
			m_baseObj.exec();
		}
		if( m_fontObj != null )
		{
			m_fontObj.exec();
		}
	}

	public override void draw()
	{
		if( m_baseObj != null )
		{
			m_baseObj.draw();
		}
		if( m_fontObj != null )
		{
			m_fontObj.draw();
		}
	}

	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load( "Graphics/UI/anim/organization.bytes" );
		// The panel is positioned by its bottom edge, and the text is placed relative to the panel
		// rather than to this object.
		m_baseObj.changeSeq2( 5, 0, false );
		m_baseObj.setTransBottomXYZ( -180, 88, 0 );
		m_baseObj.setParentObj( this );
		
		m_fontObj = new FontObj();
		m_fontObj.setTransXYZ( -292, -16, 0 );
		m_fontObj.setParentObj( m_baseObj );
		m_fontObj.setSize( 20 );
		m_fontObj.setColor( 1, 1, 1, 1 );
		m_fontObj.text( "枠をタッチすると走者の詳細が確認できます。\n枠をロングタッチすると走者の入れ替えが行えます。" );
		m_fontObj.setPlacement( FontObj.PLACE.LEFT );
	}
}
