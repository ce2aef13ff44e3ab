/*
 * Replays a recorded run as a ghost runner. setupGhost loads the saved frame data and the ghost's
 * name, and keyUpdata feeds each recorded key into the normal input fields. exec advances the
 * shared porter logic only when the recorded play frame has moved. When the recording runs out,
 * character skills are released and the phase becomes GHOST_FINISH, after which checkRunEnd
 * reports true and draw stops. While the ghost runs, ghostMutekiExec keeps one
 * GhostMutekiGimmickObj registered while character state 100 is set, so touching the ghost's hit
 * rectangle deals invincibility-attack damage of power 30.
 */
using UnityEngine;

public class PorterGhostObj : PorterBaseObj
{
	protected GhostMutekiGimmickObj			m_mutekiGimObj;
	protected string						m_name = string.Empty;

	//	コンストラクタ
	public PorterGhostObj() : base()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		//	スキップなし
		switch( m_phase )
		{
		case PHASE.PLAY:
			{
				// If the play frame has not changed since the last exec, only the draw check runs.
				// base.exec and the invincibility handling are skipped, so the ghost never
				// advances twice on the same recorded frame.
				if( m_frameParam.m_playFrame == m_frameParam.m_playFrame_Old )
				{
					//	描画チェック
					updataCheckDraw();
					
					return;
				}

				// This is stored before the end check, so a later call on the same frame takes the
				// early return above.
				m_frameParam.m_playFrame_Old = m_frameParam.m_playFrame;
				
				//	再生終了
				if( m_frameParam.checkKeyEnd() )
				{
					//	キャラのスキルを解除
					releaseCharaSpAll();

					//	ゴーストは終了フェーズに移行
					m_phase = PHASE.GHOST_FINISH;
					return;
				}
			}
			break;
		// A finished ghost does nothing here, and checkRunEnd also reports it as ended.
		case PHASE.GHOST_FINISH:
			return;
		}
		
		//	親型処理
		base.exec();
		
		//	描画チェック
		updataCheckDraw();

		//	無敵判定
		ghostMutekiExec();
	}
	
	//	描画
	public override void draw()
	{
		//	終了したら描画しない
		if( checkRunEnd() )
		{
			return;
		}
		
		//	スキップ判定
		if( checkDraw() == false )
		{
			//	キャラの座標計算だけはやる
			PorterAnimePlayer sp = (PorterAnimePlayer)m_ssaPlayer;
			// When no rider exists, null is passed so the rider center is still calculated.
			if( m_riderObj != null )
			{
				sp.calcRiderCenter( m_mat, m_color, m_riderObj.getSsaPlayer(), m_rideSlopeType, m_ridepointType, m_gravityRFlag == true ? 1 : 0 );
			}
			else
			{
				sp.calcRiderCenter( m_mat, m_color, null, m_rideSlopeType, m_ridepointType, m_gravityRFlag == true ? 1 : 0 );
			}
		}
		else
		{
			//	親クラス処理
			base.draw();
		}
		
	}
	
	//	終了
	public override void exit()
	{
	}

//	====================================================================================================
//	入力関係
//	====================================================================================================
	//	入力の更新
	public override bool checkGhost()
	{
		return true;	//	ゴーストである
	}
	
	//	名前を返す
	public override string getName()
	{
		return m_name;
	}
	
	//	入力の更新
	public override void keyUpdata()
	{
		m_key = m_frameParam.getKey();
		m_keyHold = m_key;
		// Trigger bits are the keys set now but not last frame. With old 0b01 and new 0b11,
		// (0b11^0b01)&0b11 gives 0b10.
		m_keyTrigger = (m_key^m_keyOld) & m_key;	//	キートリガー用
		// keyOld takes the hold value, which equals m_key, so the next trigger is measured against
		// this frame.
		m_keyOld = m_keyHold;
	}

//	====================================================================================================
//	判定関係
//	====================================================================================================
	//	演出を含めての終了であれば
	//	updata()を呼ぶ必要はない
	public override bool checkRunEnd()
	{
		//	ゴーストで死んでいたら即消滅対象
		if( m_phase == PHASE.DEFEAT )
		{
			return true;
		}
		
		//	ゴーストのプレイが終了していると
		//	ゴーストのプレイには参加しない
		if( m_phase == PHASE.GHOST_FINISH )
		{
			return true;
		}
		
		//	演出終了
		if( m_phase == PHASE.GAME_OVER )
		{
			return true;
		}
		
		//	ゴーストプレイ終了
		if( m_frameParam.checkKeyEnd() )
		{
			return true;
		}
		return false;
	}
	
	//	死んじゃった判定
	public override bool checkRunDefeat()
	{
		//	死んじゃってたよ
		if( m_phase == PHASE.DEFEAT )
		{
			return true;
		}
		//	ゴーストの再生終了した時用
		if( m_phase == PHASE.GAME_OVER )
		{
			return true;
		}
		return false;
	}
	
	//	ゴーストとしてセットアップ
	public void setupGhost( GhostUserData data )
	{
		m_frameParam.m_saveInfo = data.m_gdata.runnerSaveInfo;
		// The saved flag counts as true only when it is exactly 1; any other value gives false.
		m_startDashFlag = m_frameParam.m_saveInfo.m_startDashFlag == 1 ? true : false;

		setup( data.m_gdata.m_pdata, data.m_gdata.m_rdata, data.m_gdata.m_uadata );

		m_name = data.m_name;
	}
	
	//	フレームパラメータ
	public RunnerFrameParam getFrameParam()
	{
		return m_frameParam;
	}
	
	//	ファンタジー撃破演出
	public override void phaseDefeat()
	{
		switch( m_phaseDefeat )
		{
		case 0:
			// Case 0 runs once. After it, m_phaseDefeat is 1 and later calls do nothing.
			m_finishFlag = true;	//	もうフィニッシュチェックはしない
			setSkipDraw( true );	//	演出をさせないように見えなくする
			m_phaseDefeat++;
			break;
		}
	}

//	====================================================================================================
//	ギミック
//	====================================================================================================
	//	無敵オブジェクトの管理
	public void ghostMutekiExec()
	{
		//	終了していたら消す
		if( checkRunEnd() == true )
		{
			// An ended ghost deregisters its gimmick and drops the reference, so a new one can
			// only be created by a later state check.
			if( m_mutekiGimObj != null )
			{
				m_mutekiGimObj.registOut();
				m_mutekiGimObj = null;
			}
			return;
		}
		
		// Character state 100 decides whether the gimmick exists. At most one is created while the
		// state stays set, because of the null check.
		if( checkCharaSpState( 100 ) == true )
		{
			//	フラグが立っているのにオブジェクトがなければ
			if( m_mutekiGimObj == null )
			{
				m_mutekiGimObj = new GhostMutekiGimmickObj();
				m_mutekiGimObj.setup( this );
				m_mutekiGimObj.regist();
			}
		}
		//	フラグが立っていないのにオブジェクトがあれば消す
		else
		{
			if( m_mutekiGimObj != null )
			{
				m_mutekiGimObj.registOut();
				m_mutekiGimObj = null;
			}
		}
	}

}

/************************************************************
	ゴーストラン専用の無敵オブジェクト
************************************************************/
public class GhostMutekiGimmickObj : RunGimmickBaseObj
{
	//	親機オブジェクトのポインタ
	protected PorterBaseObj m_masterObj;

	//	コンストラクタ
	public GhostMutekiGimmickObj()
	{
	}
	
	public override void init()
	{
	}
	
	public override void exec()
	{
	}
	
	//	描画
	public override void draw()
	{
	}
	
	//	終了
	public override void exit()
	{
		base.exit();
	}
	
	//	セットアップ
	public void setup( PorterBaseObj obj )
	{
		// Each call builds a new DamageParam, and hit hands this same object to every runner it
		// touches.
		m_masterObj = obj;
		m_paramD = new DamageParam();
		m_paramD.m_category = DamageParam.CATEGORY.DMG_MUTEKI_ATTACK;		//	カテゴリを無敵特攻に
		m_paramD.m_pow = 30;
	}
	
	// 衝突判定があるかチェック
	public override bool	checkDamage()
	{
		//	このオブジェクトはダメージを持つ
		return true;
	}

	//	オブジェクトとの当たり判定
	public override void hit( PorterBaseObj obj )
	{
		//	当たり判定が発生したらダメージ
		obj.damage( m_paramD );
	}
	
	
	//	当たり判定用の矩形取得
	public override StRectF getRectHit()
	{
		//	親機がいなくなったら
		//	何も返さない
		if( m_masterObj == null )
		{
			// m_masterObj is only assigned in setup, so before setup the object's own m_rectHit is
			// returned.
			return m_rectHit;
		}
		return m_masterObj.getRectHitP();
	}
}
