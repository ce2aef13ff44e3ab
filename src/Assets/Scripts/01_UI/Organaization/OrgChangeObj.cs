/*
 * Animates a white 1×1 texture scaled to about 256 units as a repeating pulse. exec fades it by
 * 0.05 and grows it by 1.5 each frame. Once alpha reaches zero, after about 16 frames, it restores
 * opacity 0.8 and the base size.
 */
using UnityEngine;

public class OrgChangeEffectObj : TexObj
{
	protected float 			m_triggerTransX;
	protected float m_aimX;
	protected float m_fixInterval = 1136f;

	public OrgChangeEffectObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		m_color.a -= 0.05f;
		m_scale.x += 1.5f;
		m_scale.y += 1.5f;
		if( m_color.a <= 0f )
		{
			m_color.a = 0.8f;
			m_scale.x = 256f;
			m_scale.y = 268.1f;
		}
		base.exec();
	}

	public override void draw()
	{
		base.draw();
	}

	public override void exit()
	{
	}

	public void setup()
	{
		load( "Graphics/Image/white01.png" );
		setSize( 1, 1 );
		setCentering( true );
		setScaleXYZ(256f, 268f, 1f);
		setColor( 1, 1, 1, 0.8f );

	}
}
