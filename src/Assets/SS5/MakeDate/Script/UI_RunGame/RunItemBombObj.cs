/*
 * A bomb item. setup places the item effect 76 units above the porter, or -76 when character state
 * 300 is set. It then drifts back 1 unit per frame for 61 frames. During that countdown, a true
 * checkAbsorption spawns an absorption effect and removes the bomb without exploding. Otherwise it
 * switches to the burst animation, sets 50-power normal damage over a 256-wide area, waits until
 * the animation ends or 40 frames pass, then deregisters and kills itself.
 */
using UnityEngine;

//************************************************************
//	
//	
//	爆弾
//	
//************************************************************
public class RunItemBombObj : RunAttackBaseObj
{
	private int						m_type;
	private int						m_phase;
	private int						m_timer;

	//	コンストラクタ
	public RunItemBombObj()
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
			m_trans.x -= 1.0f;
			m_timer++;
			// Absorption is only checked on frames 1 to 60, before the fuse runs out.
			if( m_timer > 60 )
			{
				m_phase++;
			}
			else
			{
				// 吸い込み判定
				if( checkAbsorption() == true )
				{
					createAbsorptionObj();	//	吸い込みイフェクト作成
					kill();					//　自爆消滅
				}
			}
			break;
		case 1:
			// The timer is reset here so phase 2 counts its wait from zero.
			m_timer = 0;
			burst();
			addGimDamage();
			m_phase++;
			break;
		case 2:
			// エフェクトが終了する前にアイテムエフェクトを消してしまうと
			// ゼロ行列になるのでそれより少し待ってから消す
			m_timer++;
			// The wait lasts at most 41 execs; a burst animation that ends sooner cuts it short.
			if( m_timer > 40 )
			{
				m_phase++;
			}
			// エフェクトが終了している場合はすぐ消す
			else if( checkAnimEnd() == true )
			{
				m_phase++;				
			}
			break;
		case 3:
			registOut();
			kill();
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
	
	// 衝突判定があるかチェック
	public override bool	checkDamage()
	{
		//	このオブジェクトはダメージを持つ
		return true;
	}
	public override bool checkAttackObject()
	{
		return true;
	}

	//	セットアップ
	public void setup( PorterBaseObj pobj )
	{
		m_porterObj = pobj;
		float pPosY = 76;

		if( m_porterObj.checkCharaSpState( 300 ) == true )
		{
			pPosY = -76;
		}

		load( "Graphics/UI_Run/anim/RunItemEffect.bytes" );
		setTransXYZ( m_porterObj.getTrans().x, m_porterObj.getTrans().y + pPosY, m_porterObj.getTrans().z );
		setCameraTrase( false );
		changeSeq( 0, false );
		setTick( GameGlobal.m_tickAnimeRunGame );
		setRect( -24, 24, 24, -24 );
	}

	public void burst()
	{
		load( "Graphics/UI_Run/anim/skillanim2.bytes" );
		changeSeq( 6, false );
	}

	public void addGimDamage()
	{
		m_paramD = new DamageParam();
		m_paramD.m_pow = 50;
		m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
		setRect( -128, 128, 128, -128 );
	}

	//	オブジェクトとの当たり判定
	public override void hit( PorterBaseObj obj )
	{
		//	自分が出たものに吹っ飛ばされたくないｗ
		if( obj.getMasterID() == m_masterID )
		{
			return;
		}

		//	探索モード中はダメージを与えない
		switch( m_phase )
		{
		// Contact during the fuse moves to phase 1, so the next exec bursts. Damage only applies
		// from phase 2, after addGimDamage has run.
		case 0:
			m_phase++;
			break;
		case 1:
			break;
		default:
			obj.damage( m_paramD );
			break;
		}
	}
}
