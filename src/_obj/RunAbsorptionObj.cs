/*
 * Plays an animation that travels from where it was placed to MapData.m_cleanerPoint, an end point
 * that getAbsorptionPos reads again on every frame. Call setup after the position is set. It
 * stores the start offset from the end point and a per-frame step that closes that offset in
 * m_frame frames. Each exec shrinks the offset and places the object at the end point plus the
 * offset. The object is killed when it comes within 64 units of the end point or when the frame
 * count runs out, and it fades over its last ten frames.
 */
using UnityEngine;

//==================================================================
//	アイテム取得時の演出
//==================================================================
public class RunAbsorptionObj : SS5AnimeObj {
	/// <summary>
	/// Frames left to reach the end point. setup also divides by this value to get the step, so
	/// setup must run before exec starts counting it down.
	/// </summary>
	protected	int			m_frame = 40;
	protected	float		m_speed = 10.0f;
	protected	Vector2		m_baseTrans = new Vector2();
	protected	Vector2		m_moveSpeed = new Vector2();

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunAbsorptionObj() :base() {
	}
	//----------------------------------------------------------
	//	初期化
	//----------------------------------------------------------
	public override void	init()
	{
	}
	//----------------------------------------------------------
	//	EXEC
	//----------------------------------------------------------
	public override void	exec()
	{
		// The offset is kept relative to the end point, so if the end point moves, the object
		// moves with it. Example: a start offset of (400,-200) over 40 frames gives a step of
		// (10,-5), and the offset reaches zero on frame 40.
		m_baseTrans.x -= m_moveSpeed.x;
		m_baseTrans.y -= m_moveSpeed.y;
		Vector2 pos = getAbsorptionPos ();
		m_trans.x = pos.x + m_baseTrans.x;
		m_trans.y = pos.y + m_baseTrans.y;

		if (Vector2.Distance (m_trans, pos) <= 64.0f) {
			kill ();
		}
		m_frame--;
		if(m_frame <= 0){
			kill ();
		}
		if (m_frame <= 10) {
			// From frame 10 down, alpha drops by 0.1 each frame, so a fully opaque object reaches
			// zero by the last frame.
			m_color.a -= 0.1f;
			if (m_color.a < 0.0f) {
				m_color.a = 0.0f;
			}
		}

		base.exec ();
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		base.draw ();
	}
	//----------------------------------------------------------
	//	破棄
	//----------------------------------------------------------
	public override void	exit()
	{
	}
	//----------------------------------------------------------
	//	セットアップ
	//----------------------------------------------------------
	public void				setup()
	{
		Vector2 pos = getAbsorptionPos ();
		m_baseTrans.x = m_trans.x - pos.x;
		m_baseTrans.y = m_trans.y - pos.y;
		m_moveSpeed.x = m_baseTrans.x / m_frame;
		m_moveSpeed.y = m_baseTrans.y / m_frame;
	}
	//----------------------------------------------------------
	//	終点取得
	//----------------------------------------------------------
	public Vector2			getAbsorptionPos()
	{
		return MapData.m_cleanerPoint;
	}
}
