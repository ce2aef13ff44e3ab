/*
 * An SS5 animation object that draws through a player handed in by setAnimePlayer. Its matrix
 * takes only the parent's translation.
 */
using UnityEngine;

public class IconAttachAnimeObj : SS5AnimeObj
{
	public IconAttachAnimeObj()
	{}
	
	public override void init()
	{
		base.init();
	}

	public override void exec()
	{
		m_mat = StMath.createMat44TS(m_trans, m_scale);
		if (m_parentObj != null) {
			Matrix4x4 pmat = m_parentObj.getMatrix();
			// Only the parent's translation is added; the parent's rotation and scale are ignored.
			m_mat.m03 = m_mat.m03 + pmat.m03;
			m_mat.m13 = m_mat.m13 + pmat.m13;
			m_mat.m23 = m_mat.m23 + pmat.m23;
		}
		calcColor();
	}

	public override void draw()
	{
		// No null check: setAnimePlayer must be called before draw.
		m_ssaPlayer.draw(m_mat, m_calcColor);
	}

	public override void exit()
	{
		base.exit();
	}

	public void setAnimePlayer(SS5AnimePlayer ssaplayer){
		m_ssaPlayer = ssaplayer;
	}
}
