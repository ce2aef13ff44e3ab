/*
 * Shared base for run attacks. It stores the owner's ID, the porter that fired the attack and the
 * current target, and passes each lifecycle call up to RunGimmickBaseObj. Subclasses compare
 * m_masterID with a runner's getMasterID to skip their own owner.
 */
using UnityEngine;

public class RunAttackBaseObj : RunGimmickBaseObj
{
	//	ステート
	public enum STATE
	{
		ACTIVE = 0,
		CLEANER,

		MAX,
	};
	
	/// <summary>
	/// This is compared in hit and search to tell the owner apart from other runners.
	/// </summary>
	protected int						m_masterID;			//	親のID
	protected PorterBaseObj				m_porterObj;		//	撃った人
	protected PorterBaseObj				m_targetObj;		//	ターゲット

	//	コンストラクタ
	public RunAttackBaseObj()
	{
	}

	public override void init()
	{
		base.init();
	}

	public override void exec()
	{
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
	
	//	親機IDを設定
	public void setMasterID( int id )
	{
		m_masterID = id;
	}
	
	//	親機IDを取得
	public int getMasterID()
	{
		return m_masterID;
	}
}
