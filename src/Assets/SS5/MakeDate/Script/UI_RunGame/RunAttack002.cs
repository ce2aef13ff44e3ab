/*
 * A homing attack. It follows its porter at an offset of (64, 128) until the opening animation
 * ends, then search picks a target. It flies toward a point 88 left of and 88 above the target at
 * 30 units per frame. Within 64 units it plays sequence 2 while staying at that point. On frame 16
 * it spawns a hit effect and calls crashDefeat on the target. It then waits 21 frames and fades
 * out. Having no target, or a target that has ended, jumps straight to the fade in phase 100.
 */
using System;
using UnityEngine;

public class RunAttack002 : RunAttackBaseObj
{
	private int						m_phase;
	private int						m_type;
	private int						m_timer;

	//	コンストラクタ
	public RunAttack002()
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
			m_trans.x = m_porterObj.getTrans().x + 64;
			m_trans.y = m_porterObj.getTrans().y + 128;

			if( checkAnimEnd() == true )
			{
				search();
				// search only assigns when it finds a match, so null here means no runner
				// qualified.
				if( m_targetObj == null )
				{
					m_phase = 100;
					break;
				}
				
				changeSeq( 1, false );
				m_phase++;
			}
			break;
		case 1:
			if( m_targetObj.checkRunEnd() == true )
			{
				m_phase = 100;
				break;
			}

			{
			Vector2 tp = new Vector2( m_targetObj.getTrans().x - 88, m_targetObj.getTrans().y + 88 );
			Vector2 moveV = new Vector2( tp.x - m_trans.x, tp.y - m_trans.y );

			if( moveV.x != 0 && moveV.y != 0 )
			{
				moveV.Normalize();
			}

			m_trans.x += moveV.x * 30;
			m_trans.y += moveV.y * 30;
			Vector2 sp = new Vector2( m_trans.x, m_trans.y );
			// Arrival is declared within 64 units rather than at exact contact.
			if( Vector2.Distance( tp, sp ) <= 64 )
			{
				changeSeq( 2, false );
				m_phase++;	
			}
			break;
			}

		case 2:
			if( m_targetObj.checkRunEnd() == true )
			{
				m_phase = 100;
				break;
			}

			m_trans.x = m_targetObj.getTrans().x - 88;
			m_trans.y = m_targetObj.getTrans().y + 88;

			//	ヒット
			if( getFrame() == 16 )
			{
				hitEffect();
				m_targetObj.crashDefeat( 0 );
			}
			//	アニメ終了
			if( checkAnimEnd() == true )
			{
				m_phase++;
			}
			break;
		case 3:
			m_timer++;
			if( m_timer > 20 )
			{
				m_phase = 100;
			}
			break;
		case 100:
			// Starting from full alpha, the fade takes 20 frames before kill.
			m_color.a -= 0.05f;
			if( m_color.a <= 0 )
			{
				m_color.a = 0;
				//	最後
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
	}
	
	//	セットアップ
	public void setup( PorterBaseObj pobj, int id, int type = 0 )
	{
		m_masterID = pobj.getMasterID();
		m_porterObj = pobj;
		m_type = type;
	}
	
	public void search()
	{
		// The starting distance is large so the first qualifying runner always becomes the best so
		// far.
		float dis = 100000000;
		float sDis = 0;
		Vector2 v1 = new Vector2( m_trans.x, m_trans.y );
		Vector2 v2 = new Vector2( 0, 0 );
		
		for( int i = 0; i < MapData.m_runnerList.Count; i++ )
		{
			//	自分自身なら(OBJ)
			if( m_masterID == MapData.m_runnerList[ i ].getMasterID() )
			{
				continue;
			}
			
			//	共通判定(OBJ)
			if( MapData.m_runnerList[ i ].checkRunEnd() == true )
			{
				continue;
			}
			
			//	共通判定(OBJ)
			if( v1.x > MapData.m_runnerList[ i ].getTrans().x )
			{
				continue;
			}
			
			v2.Set( MapData.m_runnerList[ i ].getTrans().x, MapData.m_runnerList[ i ].getTrans().y );
			sDis = Vector2.Distance( v1, v2 );
			if( dis > sDis )
			{
				dis = sDis;
				// On equal distances the earlier runner in the list is kept, because the
				// comparison is strict.
				m_targetObj = MapData.m_runnerList[ i ];
			}
		}
	}
	
	public void hitEffect()
	{
		TaskManager man = TaskManBinder.getManager( "RUN" );

		RunEffectOneShot rO = new RunEffectOneShot();
		rO.load( getAnimPath() );
		// The effect uses the same animation file at sequence 3 and sits 96 units further along x.
		rO.setTransXYZ( m_trans.x + 96, m_trans.y, m_trans.z );
		rO.setCameraTrase( false );
		rO.changeSeq( 3, false );
		man.addTaskBack( rO, this );
	}
}
