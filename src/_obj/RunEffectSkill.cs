/*
 * Plays a skill burst and a text animation together at a porter's rider center, and kills itself
 * once both have finished. setup creates both child animations and gives them the run game's
 * animation tick. They are positioned, updated and drawn only through this object. The vertical
 * offset is chosen once in setup from the sign of the porter's Y scale: 64 above when positive, 64
 * below otherwise.
 */
using UnityEngine;

public class RunEffectSkill : RunEffectBaseObj {
	private	SS5AnimeObj		m_effectObj;
	private	SS5AnimeObj		m_effectMojiObj;
	private PorterBaseObj	m_porterObj;
	private Vector2			m_offsetTrans = new Vector2();

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunEffectSkill():base() {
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
		// The kill waits until both animations report that they have ended.
		if (m_effectObj.checkAnimEnd () == true && m_effectMojiObj.checkAnimEnd () == true) {
			kill ();
		}

		Vector2 basePos;
		// The animations follow the rider center every frame, not the porter's own position.
		basePos = m_porterObj.getRiderCenter ();

		if (m_effectObj != null) {
			m_effectObj.setTransXYZ (basePos.x + m_offsetTrans.x, basePos.y + m_offsetTrans.y, m_trans.z);
		}
		if (m_effectMojiObj != null) {
			m_effectMojiObj.setTransXYZ (basePos.x + m_offsetTrans.x, basePos.y + m_offsetTrans.y, m_trans.z);

		}
		if(m_effectObj != null){
			m_effectObj.exec();
		}
		if(m_effectMojiObj != null){
			m_effectMojiObj.exec();
		}
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		if(m_effectObj != null){
			m_effectObj.draw();
		}
		if(m_effectMojiObj != null){
			m_effectMojiObj.draw();
		}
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
	public void				setup(PorterBaseObj pobj)
	{
		m_porterObj = pobj;

		m_effectObj = new SS5AnimeObj ();
		m_effectObj.load ("Graphics/UI_Run/anim/skillanim.bytes");
		m_effectObj.setCameraTrase (false);
		m_effectObj.changeSeq (0, false);
		m_effectObj.setParentObj (this);
		// Using GameGlobal's run-game tick keeps these animations at the same speed as the other
		// run animations.
		m_effectObj.setTick (GameGlobal.m_tickAnimeRunGame);

		m_effectMojiObj = new SS5AnimeObj ();
		m_effectMojiObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_effectMojiObj.setCameraTrase (false);
		m_effectMojiObj.changeSeq (32, false);
		m_effectMojiObj.setParentObj (this);
		m_effectMojiObj.setTick (GameGlobal.m_tickAnimeRunGame);


		if (m_porterObj.getScale ().y > 0.0f) {
			m_offsetTrans.x = 0.0f;
			m_offsetTrans.y = 64.0f;
		} else {
			m_offsetTrans.x = 0.0f;
			m_offsetTrans.y = -64.0f;
		}
	}
}
