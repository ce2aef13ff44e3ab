/*
 * Plays a rider being knocked off. The rider spins 12 degrees per frame while moving 24 units in x
 * and +9 in y each frame for 61 frames. It then fades by 0.05 alpha per frame and kills itself at
 * zero. A m_dir of 0 moves toward +x with a positive spin; any other value mirrors both the x
 * motion and the spin.
 */
using UnityEngine;

public class RiderDefeatObj : SS5AnimeObj
{
	protected int			m_phase;
	protected int			m_timer;
	protected int			m_dir;

	//	コンストラクタ
	public RiderDefeatObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		//============================================================
		//	ライダー倒れ
		//============================================================
		if( m_dir == 0 )
		{
			switch( m_phase )
			{
			case 0:
				m_trans.x += 24;
				m_trans.y += 9;
				m_timer++;
				// The timer starts at 0, so the fade begins after the 61st frame.
				if( m_timer > 60 )
				{
					m_phase++;
				}
				break;
			case 1:
				m_color.a -= 0.05f;
				// Starting from an alpha of 1, the fade takes 20 frames to reach zero.
				if( m_color.a <= 0 )
				{
					m_color.a = 0;
					//	最後
					kill();
				}
				break;
			}
			
			m_rotate.z += 12;
			// Wraps the angle back into a single turn, for example 366 becomes 366 minus
			// DOUBLE_PI_DEG.
			if( m_rotate.z > ConstValue.DOUBLE_PI_DEG )
			{
				m_rotate.z -= ConstValue.DOUBLE_PI_DEG;
			}
		}
		else
		{
			switch( m_phase )
			{
			case 0:
				m_trans.x -= 24;
				m_trans.y += 9;
				m_timer++;
				if( m_timer > 60 )
				{
					m_phase++;
				}
				break;
			case 1:
				m_color.a -= 0.05f;
				if( m_color.a <= 0 )
				{
					m_color.a = 0;
					//	最後
					kill();
				}
				break;
			}
			
			m_rotate.z -= 12;
			// This is the mirrored wrap: angles below zero get one full turn added.
			if( m_rotate.z < 0 )
			{
				m_rotate.z += ConstValue.DOUBLE_PI_DEG;
			}
		}

		//	親クラス処理
		base.exec();
	}

	//	描画
	public override void draw()
	{
		//	親クラス処理
		base.draw();
	}
	
	//	終了
	public override void exit()
	{
		//	親クラス処理
		base.exit();
	}
	
	//	セットアップ
	public void setup( int id, int dir = 0 )
	{
		//	アニメのロード
		load( PATH_ANIM.RUN_RIDER( id ) );
		changeSeq( 0, false );

		m_dir = dir;
	}
}
