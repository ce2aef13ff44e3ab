/*
 * Drops the rider back onto its porter. setup places it 640 above the porter and fully
 * transparent. Each exec tracks the porter's x plus the rider center offset, moves down 23, and
 * fades in by 0.5 per frame. Once it falls below the porter's y + 64 + the center y, it restores
 * the rider if the porter is still in REBORN, then kills itself.
 */
using UnityEngine;

public class RiderRebornObj : SS5AnimeObj
{
	protected int			m_phase;
	protected int			m_timer;
	protected PorterBaseObj	m_porter;

	//	コンストラクタ
	public RiderRebornObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		switch( m_phase )
		{
			case 0:
			PorterAnimePlayer sp = (PorterAnimePlayer)m_porter.getSsaPlayer();
			Vector2 cPos = sp.getRiderCenterLocal();
			m_trans.x = m_porter.getTrans().x + cPos.x;
			m_trans.y -= 23;
			// Starting from 0, alpha reaches 1 on the second frame (0, then 0.5, then 1.0).
			m_color.a += 0.5f;
			if( m_color.a > 1 )
			{
				m_color.a = 1;
			}
			if( m_trans.y < m_porter.getTrans().y + 64 + cPos.y )
			{
				// リバイブ中はリバイブで復活
				if( m_porter.getRiderState() == PorterBaseObj.STATE_RIDER.REBORN )
				{
					m_porter.rebornRider();	//	乗り物復活
				}
				kill();
			}
			break;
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
	public void setup( int id, PorterBaseObj porter )
	{
		m_porter = porter;
		
		m_trans.x = m_porter.getTrans().x;
		m_trans.y = m_porter.getTrans().y + 640;
		
		//	アニメのロード
		load( PATH_ANIM.RUN_RIDER( id ) );
		changeSeq( 0, false );

		m_color.a = 0;
	}
}
