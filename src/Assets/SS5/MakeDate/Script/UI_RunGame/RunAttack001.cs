/*
 * An attack that drifts back 1 unit and spins 12 degrees per frame with a 48-wide rectangle for 61
 * frames. It then builds 50-power damage (normal for type 0, poison otherwise), widens the
 * rectangle to 256, plays sequence 1, and removes itself when that animation ends. If another
 * runner touches it during the countdown, it skips straight to that step.
 */
using UnityEngine;

public class RunAttack001 : RunAttackBaseObj
{
	private int		m_type;
	private int		m_phase;
	private int		m_timer;

	//	コンストラクタ
	public RunAttack001()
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

			m_rotate.z += 12;
			if( m_rotate.z > ConstValue.DOUBLE_PI_DEG )
			{
				m_rotate.z -= ConstValue.DOUBLE_PI_DEG;
			}
			
			m_timer++;
			if( m_timer > 60 )
			{
				m_phase++;
			}
			break;
		case 1:
			if( m_type == 0 )
			{
				addGimDamage();
			}
			else
			{
				addGimPoison();
			}
			changeSeq( 1, false );
			m_phase++;
			break;
		case 2:
			if( checkAnimEnd() == true )
			{
				registOut();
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
	public void setup( PorterBaseObj pobj, int id, int type = 0 )
	{
		m_porterObj = pobj;
		m_type = type;
		// The -24..24 bounds give a 48 by 48 area around the object.
		setRect( -24, 24, 24, -24 );
	}

	public void addGimDamage()
	{
		m_paramD = new DamageParam();
		m_paramD.m_pow = 50;
		m_paramD.m_category = DamageParam.CATEGORY.NORMAL;
		setRect( -128, 128, 128, -128 );
	}
	public void addGimPoison()
	{
		m_paramD = new DamageParam();
		m_paramD.m_pow = 50;
		m_paramD.m_category = DamageParam.CATEGORY.POISON;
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
		// Contact during the countdown moves to phase 1, so the next exec detonates it.
		case 0:
			m_phase++;
			break;
		case 1:
			break;
		// Only phase 2 and later apply damage, and by then phase 1 has built m_paramD.
		default:
			obj.damage( m_paramD );
			break;
		}
	}
}
