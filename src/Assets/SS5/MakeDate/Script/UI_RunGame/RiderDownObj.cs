/*
 * Plays a rider falling off, with the motion chosen by type in setup. Type 0 moves -4 in x and -12
 * in y each frame while tilting 4 degrees per frame until reaching 60. Type 1 moves -2 in x along
 * an arc whose y speed starts at 16 and drops by 0.8 per frame. Both last 61 frames, then fade by
 * 0.05 alpha per frame and kill themselves.
 */
using UnityEngine;

public class RiderDownObj : SS5AnimeObj
{
	protected int			m_phase;
	protected int			m_timer;
	protected int			m_type;
	protected float			m_power;

	//	コンストラクタ
	public RiderDownObj()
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
		if( m_type == 0 )
		{
			switch( m_phase )
			{
			case 0:
				m_trans.x -= 4;
				m_trans.y -= 12;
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
			
			// From 0 this reaches 60 after 15 frames and then stops growing.
			if( m_rotate.z < 60.0f )
			{
				m_rotate.z += 4;
			}
		}
		else
		{
			switch( m_phase )
			{
			case 0:
				m_trans.x -= 2;
				m_trans.y += m_power;
				// From 16, the speed drops by 0.8 for about 35 frames until it reaches roughly
				// -12, then stays there.
				if( m_power > -12 )
				{
					m_power -= 0.8f;
				}
				m_timer++;
				if( m_timer > 60 )
				{
					m_phase++;
				}
				break;
			case 1:
				// While fading, type 1 keeps moving at its last speed.
				m_trans.x -= 2;
				m_trans.y += m_power;
				m_color.a -= 0.05f;
				if( m_color.a <= 0 )
				{
					m_color.a = 0;
					//	最後
					kill();
				}
				break;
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
	public void setup( int id, int type = 0 )
	{
		m_type = type;
		
		//	アニメのロード
		load( PATH_ANIM.RUN_RIDER( id ) );
		changeSeq( 0, false );

		if( m_type == 1 )
		{
			// Type 0 never uses m_power, so it is only set for the arc.
			m_power = 16;
		}
	}
}
