/*
 * Draws an SS5 animation cropped to a fill ratio. The animation is emitted in local space into the
 * orthographic draw manager's vertex and UV lists; then each quad's two edges along the growth
 * axis are clipped at a cut line, and last the object matrix is applied. setGauge clamps the ratio
 * to 0 to 1, while setVHType, setRevers and setDiagonal choose the axis, the start side and the
 * slant of the cut.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	ゲージ (SS5 アニメを割合の所で切って描く)
//----------------------------------------------------------
public class SS5GaugeObj : SS5AnimeObj
{
	protected float m_gauge = 1f;		// 割合 0～1
	protected int m_revers = 0;			// 1 なら右 (縦は上) から伸びる
	protected int m_vhType = 1;			// 0:縦 1:横
	protected float m_diagonal = 0f;	// 切り口の傾き (上端 (縦は右端) の下端からのずれ)

	public void setGauge(float rate) { m_gauge = Mathf.Clamp01(rate); }
	public void setRevers(int flag) { m_revers = flag; }
	public void setVHType(int type) { m_vhType = type; }
	public void setDiagonal(float d) { m_diagonal = d; }

	public override void draw()
	{
		DrawManager drawMan = StRenderer.m_drawManagerOrtho;
		List<Vector3> vtx = drawMan.m_vertex;
		List<Vector2> uv = drawMan.m_uv;
		int top = vtx.Count;
		// Drawn with identity so clipping happens in local space; m_mat is applied to the appended
		// vertices at the end.
		m_ssaPlayer.draw(Matrix4x4.identity, m_calcColor);

		// 伸びる向きを x に取った座標と、その範囲
		int n = vtx.Count - top;
		Vector2[] p = new Vector2[n];
		float lo = float.MaxValue, hi = float.MinValue, bt = float.MaxValue, tp = float.MinValue;
		for (int i = 0; i < n; i++)
		{
			Vector3 v = vtx[top + i];
			// Vertical gauges swap x and y so the rest works on x as the growth axis, and
			// reversing negates x so growth always runs toward larger x.
			p[i] = (m_vhType == 0) ? new Vector2(v.y, v.x) : new Vector2(v.x, v.y);
			if (m_revers != 0) { p[i].x = -p[i].x; }
			lo = Mathf.Min(lo, p[i].x);
			hi = Mathf.Max(hi, p[i].x);
			bt = Mathf.Min(bt, p[i].y);
			tp = Mathf.Max(tp, p[i].y);
		}

		// 四角形ごとに伸びる向きの二辺を切り口で切る (UV も合わせる)
		int[] edge = (m_vhType == 0) ? new int[] { 2, 0, 3, 1 } : new int[] { 0, 1, 2, 3 };
		float d = m_diagonal;
		for (int q = 0; q < n; q += 4)
		{
			for (int e = 0; e < 4; e += 2)
			{
				int a = q + edge[e], b = q + edge[e + 1];
				if (p[a].x > p[b].x) { int w = a; a = b; b = w; }
				float k = (tp > bt) ? (p[a].y - bt) / (tp - bt) : 0f;
				// With lo 0 and hi 100: d 0 and gauge 0.5 cut at 50; d 10 and gauge 1 cut at 90 at
				// the bottom (k 0) and 100 at the top (k 1), so the slant uses up |d| of the
				// range.
				float limit = lo + Mathf.Max(0f, -d) + (hi - lo - Mathf.Abs(d)) * m_gauge + d * k;
				if (p[b].x <= limit) { continue; }
				// If the near end is already past the cut, t is 0 and the edge collapses onto it.
				// Otherwise b moves to the cut, and the UV follows so the texture is cropped, not
				// squashed.
				float t = (p[a].x >= limit) ? 0f : (limit - p[a].x) / (p[b].x - p[a].x);
				vtx[top + b] = vtx[top + a] + (vtx[top + b] - vtx[top + a]) * t;
				uv[top + b] = uv[top + a] + (uv[top + b] - uv[top + a]) * t;
			}
		}
		for (int i = top; i < vtx.Count; i++) { vtx[i] = m_mat.MultiplyPoint(vtx[i]); }
	}
}
