/*
 * Steps each frame exactly like SS5AnimeObj, but draws through the player's draw2 method instead
 * of draw.
 */
using UnityEngine;

public class SS5PerformanceAnimeObj : SS5AnimeObj
{
	public override void init()
	{
	}

	public override void exec()
	{
		m_ssaPlayer.tick( m_tick );
		calcMatrix();
	}

	public override void draw()
	{
		m_ssaPlayer.draw2( m_mat, m_calcColor );
	}

	public override void exit()
	{
		
	}
}
