/*
 * Public-field record: a colour defaulting to opaque black, a flag and eight floats.
 */
using UnityEngine;

public class OneLetter
{
	public	Color	m_color = new Color(0.0f,0.0f,0.0f,1.0f);
	public	bool	m_flip;
	public	float	m_u0;
	public	float	m_u1;
	public	float	m_v0;
	public	float	m_v1;
	public	float	m_x0;
	public	float	m_y0;
	public	float	m_x1;
	public	float	m_y1;

	public OneLetter()
	{
	}
}
