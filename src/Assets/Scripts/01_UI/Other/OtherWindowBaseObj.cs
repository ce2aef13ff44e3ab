/*
 * Base for pop-up windows. A subclass's setup fills the filter, the window frame and the lists of
 * animations, buttons and texts; this class runs and draws them in that order. exec first grows
 * the scale during phase 0, then updates the matrix and every part. close unregisters the buttons
 * and delete drops all parts, after which checkClose reports true.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class OtherWindowBaseObj : BaseObj {

	/// <summary>
	/// Starts at 1, so no pop-in plays unless a subclass sets it to 0.
	/// </summary>
	protected int m_phase = 1;
	protected TexObj m_filterObj;
	protected SS5AnimeObj m_windowObj;
	protected List<SS5AnimeObj> m_ss5AnimList = new List<SS5AnimeObj>();
	protected List<MenuButtonObj> m_buttonList = new List<MenuButtonObj>();
	protected List<FontObj> m_fontList = new List<FontObj>();

	public OtherWindowBaseObj()
	{
	}


	public abstract void setup();

	public override void init()
	{
	}

	public override void exec()
	{
		switch( m_phase )
		{
		case 0:
			{
				// From scale 0 this takes four frames: 0.3, 0.6, 0.9, then 1.2 clamped to 1.
				m_scale.x += 0.3f;
				m_scale.y += 0.3f;
				if( m_scale.x >= 1f )
				{
					m_scale.x = 1f;
					m_scale.y = 1f;
					m_phase++;
				}
			}
			break;
		case 1:
			{
				
			}
			break;
		}
		calcMatrix();
		if( m_filterObj != null )
		{
			m_filterObj.exec();
		}
		if( m_windowObj != null )
		{
			m_windowObj.exec();
		}

		for( int i = 0 ; i < m_ss5AnimList.Count ; i++ )
		{
			m_ss5AnimList[ i ].exec();
		}
		for( int i = 0 ; i < m_buttonList.Count ; i++ )
		{
			m_buttonList[ i ].exec();
		}
		for( int i = 0 ; i < m_fontList.Count ; i++ )
		{
			m_fontList[ i ].exec();
		}
	}

	public override void draw()
	{
		if( m_filterObj != null )
		{
			m_filterObj.draw();
		}
		if( m_windowObj != null )
		{
			m_windowObj.draw();
		}
		
		for( int i = 0 ; i < m_ss5AnimList.Count ; i++ )
		{
			m_ss5AnimList[ i ].draw();
		}
		for( int i = 0 ; i < m_buttonList.Count ; i++ )
		{
			m_buttonList[ i ].draw();
		}
		for( int i = 0 ; i < m_fontList.Count ; i++ )
		{
			m_fontList[ i ].draw();
		}

	}
	/// <summary>
	/// exit only unregisters the buttons; unlike close it keeps every part.
	/// </summary>
	public override void exit()
	{
		for( int i = 0 ; i < m_buttonList.Count ; i++ )
		{
			m_buttonList[ i ].registOut();
		}
	}

	public virtual void close()
	{
		for( int i = 0 ; i < m_buttonList.Count ; i++ )
		{
			m_buttonList[ i ].registOut();
		}
		delete();
	}

	public virtual void delete()
	{
		m_filterObj = null;
		m_windowObj = null;
		m_ss5AnimList.Clear();
		m_buttonList.Clear();
		m_fontList.Clear();
	}
	public bool checkOpen()
	{
		// Open means set up and past the pop-in phase.
		if( m_windowObj != null && m_phase != 0 )
		{
			return true;
		}
		return false;
	}
	public bool checkClose()
	{
		if( m_windowObj == null )
		{
			return true;
		}
		return false;
	}

}
