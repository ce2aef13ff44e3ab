/*
 * Tints a plain white quad to fade the screen: start picks a mode and the initial colour and sets
 * a per-call step of 1/frame, then each exec call moves alpha or a grey level by that step. After
 * frame calls the value is snapped to its end point and the mode returns to idle 0, which isActive
 * reports.
 */
using UnityEngine;

public class FadeObj : TexObj
{
	/// <summary>
	/// 0 is idle; 1 and 3 lower alpha, 2 and 4 raise it, 5 and 6 lower or raise m_rgb.
	/// </summary>
	protected	int		m_type;
	protected	float	m_speed;
	protected	int		m_frame;
	protected	int		m_timer;
	protected	float	m_alpha = 1.0f;
	/// <summary>
	/// Grey level written to all three channels in modes 5 and 6.
	/// </summary>
	protected	float	m_rgb = 1.0f;
	protected	float	m_r = 1.0f;
	protected	float	m_g = 1.0f;
	protected	float	m_b = 1.0f;

	public	FadeObj()
	{
		load("Graphics/Image/white01.png");
		setSize( 1, 1 );
		setCentering( true );
	}

	public override void	init()
	{
	}

	public override void	exec()
	{
		switch ( m_type )
		{
			case 0:
				break;

			// フェードアウト
			case 1:
			case 3:
				// The timer ends the fade: with frame 30 the step is 1/30, and the 30th call
				// forces the exact end value, so float drift cannot leave alpha just above 0.
				m_timer+=1;
				m_alpha -= m_speed;
				if ( m_timer >= m_frame )
				{
					m_timer = 0;
					m_type = 0;
					m_alpha = 0.0f;
				}
				if ( m_alpha < 0.0f )	{	m_alpha = 0.0f;	}
				setColor( m_r, m_g, m_b, m_alpha );
				break;

			// フェードイン
			case 2:
			case 4:
				m_timer+=1;
				m_alpha += m_speed;
				if ( m_timer >= m_frame )
				{
					m_timer = 0;
					m_type = 0;
					m_alpha = 1.0f;
				}
				if ( m_alpha > 1.0f )	{	m_alpha = 1.0f;	}
				setColor( m_r, m_g, m_b, m_alpha );
				break;

			// RGBフェードアウト
			case 5:
				m_timer+=1;
				m_rgb -= m_speed;
				if ( m_timer >= m_frame )
				{
					m_timer = 0;
					m_type = 0;
					m_rgb = 0.0f;
				}
				if ( m_rgb < 0.0f )	{	m_rgb = 0.0f;	}
				setColor( m_rgb, m_rgb, m_rgb, m_alpha );
				break;

			// RGBフェードイン
			case 6:
				m_timer+=1;
				m_rgb += m_speed;
				if ( m_timer >= m_frame )
				{
					m_timer = 0;
					m_type = 0;
					m_rgb = 1.0f;
				}
				if ( m_rgb > 1.0f )	{	m_rgb = 1.0f;	}
				setColor( m_rgb, m_rgb, m_rgb, m_alpha );
				break;
		}
		// Runs on every call, idle included.
		calcMatrix();
	}

	public override void	draw()
	{
		// Nothing is drawn once fully transparent.
		if ( m_alpha <= 0.0f )
		{
			return;
		}
		base.draw();
	}

	public override void	exit()
	{
	}

	public void	colorRGB( float r, float g, float b )
	{
		m_r = r;
		m_g = g;
		m_b = b;
	}

	public void	set( float r, float g, float b, float a )
	{
		// Applies at once without changing the mode or timer.
		m_alpha = a;
		colorRGB( r, g, b );
		setColor( r, g, b, a );
	}

	// 指定したフェードになる
	public void	start( int type, int frame )
	{
		m_type  = type;
		m_frame = frame;
		m_timer = 0;
		// A frame of 0 becomes 1, so the step stays finite.
		if ( m_frame == 0 )	{	m_frame = 1;	}
		m_speed = 1.0f / (float)m_frame;

		if ( type == 1 )
		{
			m_r = 0.0f;
			m_g = 0.0f;
			m_b = 0.0f;
			m_alpha = 1.0f;
		}else if ( type == 2 )
		{
			m_r = 0.0f;
			m_g = 0.0f;
			m_b = 0.0f;
			m_alpha = 0.0f;
		}else if ( type == 3 )
		{
			m_r = 1.0f;
			m_g = 1.0f;
			m_b = 1.0f;
			m_alpha = 1.0f;
		}else if ( type == 4 )
		{
			m_r = 1.0f;
			m_g = 1.0f;
			m_b = 1.0f;
			m_alpha = 0.0f;
		}else if ( type == 5 )
		{
			// Modes 5 and 6 keep the current m_alpha.
			m_r	= 1.0f;
			m_g	= 1.0f;
			m_b	= 1.0f;
			m_rgb = 1.0f;
		}else if ( type == 6 )
		{
			m_r	= 0.0f;
			m_g	= 0.0f;
			m_b	= 0.0f;
			m_rgb = 0.0f;
		}
		m_color.r = m_r;
		m_color.g = m_g;
		m_color.b = m_b;
		m_color.a = m_alpha;
	}

	public bool	isActive()
	{
		// Any nonzero type counts as active; exec only resets types 1 to 6.
		if ( m_type == 0 )
		{
			return false;
		}
		return true;
	}

	// フェードインチェック
	public bool	checkFadeIn()
	{
		// Exact test works because exec and start set 0.0f directly.
		if ( m_alpha == 0.0f )
		{
			return true;
		}
		return false;
	}

	// フェードアウトチェック
	public bool	checkFadeOut()
	{
		if ( m_alpha >= 1.0f )
		{
			return true;
		}
		return false;
	}
}
