/*
 * An attack item that appears near its owner porter, picks another runner, flies to it and strikes
 * it. Phase 0 hovers by the owner until the intro animation ends, then searches for a target.
 * Phase 1 flies toward a point 88 units diagonally beside the target, searching again if the
 * target finishes. Phase 2 holds at that point; on animation frame 15 it spawns a hit effect and
 * calls crashDefeat. Phase 3 waits 20 frames, and phase 100 fades out and kills. Type 0 takes the
 * nearest eligible runner, type 1 the farthest one ahead of the owner.
 */
using UnityEngine;

public class RunItemDekopinObj : RunAttackBaseObj
{
	/// <summary>
	/// Current step. Phase 100 is the fade-out end state that several phases jump to.
	/// </summary>
	int			m_phase		= 0;
	int			m_type;
	int			m_timer;
	/// <summary>
	/// Added to every sequence number, so type 1 plays sequences 4 higher.
	/// </summary>
	int			m_seqOfs = 0;
	/// <summary>
	/// 0 when the target was to the right at search time, so the approach is from the target's left
	/// side with a positive X scale. 1 otherwise.
	/// </summary>
	int			m_dir;
	Vector2		m_posOffset = new Vector2();

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunItemDekopinObj():base()
	{
	}
	//----------------------------------------------------------
	//	初期化
	//----------------------------------------------------------
	public override void init()
	{
	}
	//----------------------------------------------------------
	//	EXEC
	//----------------------------------------------------------
	public override void exec()
	{
		switch(m_phase){
		case 0:
			//	位置移動
			if (!m_porterObj.checkCharaSpState (300)) {
				m_trans.x = m_porterObj.getTrans ().x + 64.0f;
				m_trans.y = m_porterObj.getTrans ().y + 128.0f;
			} else {
				m_trans.x = m_porterObj.getTrans ().x + 64.0f;
				m_trans.y = m_porterObj.getTrans ().y - 128.0f;
			}
			if (checkAnimEnd() == true) {
			if(m_type == 0){
				search ();
			}else{
				searchS ();
			}
			// No eligible runner: the attack is skipped and the item fades out.
			if(m_targetObj == null){
				m_phase = 100;
				break;
			}
			changeSeq (5 + m_seqOfs, false);
			m_phase++;
			
			StSound.playSe (9);
			}
			break;
		case 1:
			//	位置移動
			if (m_targetObj.checkRunEnd () == true || m_targetObj.checkOverGoalLine () == true) {
				// If the target has finished or crossed the goal line, a new one is searched for;
				// if none is found, the attack ends.
				m_targetObj = null;
				if(m_type == 0){
					search ();
				}else{
					searchS ();
				}
				if (m_targetObj == null) {
					m_phase = 100;
					break;
				}
			}
			// The approach point is 88 units beside the target on the m_dir side, above it, or
			// below it when the target is in state 300.
			Vector2 posObj;
			if (!m_targetObj.checkCharaSpState (300)) {
				if (m_dir == 0) {
					posObj = new Vector2 (m_targetObj.getTrans ().x - 88.0f, m_targetObj.getTrans ().y + 88.0f);
				} else {
					posObj = new Vector2 (m_targetObj.getTrans ().x + 88.0f, m_targetObj.getTrans ().y + 88.0f);
				}
			} else {
				if (m_dir == 0) {
					posObj = new Vector2 (m_targetObj.getTrans ().x - 88.0f, m_targetObj.getTrans ().y - 88.0f);
				} else {
					posObj = new Vector2 (m_targetObj.getTrans ().x + 88.0f, m_targetObj.getTrans ().y - 88.0f);
				}
			}
			// The item moves 45 units per frame toward the approach point and switches to the
			// strike sequence within 64 units. Example: 300 units away on a diagonal, it is 75
			// away after five frames and 30 away after six.
			Vector2 moveSpeed = new Vector2(posObj.x - m_trans.x,posObj.y - m_trans.y);
			if(moveSpeed.x != 0.0f &&  moveSpeed.y != 0.0f){
				moveSpeed.Normalize();
			}
			m_trans.x += moveSpeed.x * 45.0f;
			m_trans.y += moveSpeed.y * 45.0f;
			Vector2 pos = new Vector2(m_trans.x,m_trans.y);
			if(Vector2.Distance(posObj,pos) <= 64.0f){
				changeSeq(6 + m_seqOfs,false);
				m_phase++;
			}
			break;
		case 2:
			//	位置移動
			if (m_targetObj.checkRunEnd () == true || m_targetObj.checkOverGoalLine () == true) {
				// The target is not replaced during the strike; the attack fades instead.
				m_phase = 100;
				break;
			}
			if (!m_targetObj.checkCharaSpState (300)) {
				if (m_dir == 0) {
					m_trans.x = m_targetObj.getTrans ().x - 88.0f;
					m_trans.y = m_targetObj.getTrans ().y + 88.0f;
				} else {
					m_trans.x = m_targetObj.getTrans ().x + 88.0f;
					m_trans.y = m_targetObj.getTrans ().y + 88.0f;
				}
			} else {
				if (m_dir == 0) {
					m_trans.x = m_targetObj.getTrans ().x - 88.0f;
					m_trans.y = m_targetObj.getTrans ().y - 88.0f;
				} else {
					m_trans.x = m_targetObj.getTrans ().x + 88.0f;
					m_trans.y = m_targetObj.getTrans ().y - 88.0f;
				}
			}
			// The hit is tied to animation frame 15 of the strike sequence, and m_dir is passed to
			// crashDefeat.
			if(getFrame() == 15){
				hitEffect ();
				m_targetObj.crashDefeat(m_dir);
			}
			if (checkAnimEnd() == true) {
				m_phase++;
			}
			break;
		case 3:
			m_timer++;
			if(m_timer > 20){
				m_phase = 100;
			}
			break;
		case 100:
			{
				m_color.a -= 0.05f;
				if (m_color.a <= 0.0f) {
					m_color.a = 0.0f;
					kill ();
				}
			}
			break;
		}
		base.exec ();
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void draw()
	{
		base.draw();
	}
	//----------------------------------------------------------
	//	破棄
	//----------------------------------------------------------
	public override void exit()
	{
	}
	//----------------------------------------------------------
	//	セットアップ
	//----------------------------------------------------------
	public void	setup(PorterBaseObj pobj,int type = 0)
	{
		// The owner's master ID lets both searches skip runners with the same ID.
		m_masterID = pobj.getMasterID ();
		m_porterObj = pobj;
		m_type = type;
		if (m_type == 1) {
			m_seqOfs = 4;
		}
		load ("Graphics/UI_Run/anim/RunItemEffect.bytes");
		if (!m_porterObj.checkCharaSpState (300)) {
			setTransXYZ (m_porterObj.getTrans ().x + 64.0f, m_porterObj.getTrans ().y + 128.0f, m_porterObj.getTrans ().z);
		} else {
			setTransXYZ (m_porterObj.getTrans ().x + 64.0f, m_porterObj.getTrans ().y - 128.0f, m_porterObj.getTrans ().z);
		}
		setCameraTrase (false);
		changeSeq (4 + m_seqOfs, false);
		setTick (GameGlobal.m_tickAnimeRunGame);
	}
	//----------------------------------------------------------
	//	ターゲット捜索
	//----------------------------------------------------------
	public void search()
	{
		// The nearest runner wins. Only runners from 568 behind to 1704 ahead of this object on X,
		// that have not finished and are not over the goal line, are considered.
		float dist = 100000000.0f;
		float keepDist = 00.0f;
		Vector2 pos = new Vector2(m_trans.x,m_trans.y);
		Vector2 pos2 = new Vector2(0.0f,0.0f);
		for (int i = 0; i < MapData.m_runnerList.Count; i++) {
			if (m_masterID == MapData.m_runnerList [i].getMasterID ()) {
				continue;
			}
			if (MapData.m_runnerList [i].checkRunEnd () == true) {
				continue;
			}
			if (MapData.m_runnerList [i].checkOverGoalLine () == true) {
				continue;
			}
			if (MapData.m_runnerList [i].getTrans ().x - pos.x > 1704.0f) {
				continue;
			}
			if (MapData.m_runnerList [i].getTrans ().x - pos.x < -568.0f) {
				continue;
			}
			pos2.Set (MapData.m_runnerList [i].getTrans ().x, MapData.m_runnerList [i].getTrans ().y);
			keepDist = Vector2.Distance (pos, pos2);
			if (dist > keepDist) {
				dist = keepDist;
				m_targetObj = MapData.m_runnerList [i];
			}
		}
		// Facing is set from the target's side at search time and is not changed while the item
		// flies.
		if (m_targetObj != null) {
			if (m_targetObj.getTrans ().x > m_trans.x) {
				m_dir = 0;
				m_scale.x = 1.0f;
			} else {
				m_dir = 1;
				m_scale.x = -1.0f;
			}
		}
	}
	//----------------------------------------------------------
	//	ターゲット捜索
	//----------------------------------------------------------
	public void searchS()
	{
		// dist starts at 0 and keeps the largest distance, so the farthest runner at or ahead of
		// the owner's X is taken.
		float dist = 0.0f;
		float keepDist = 0.0f;
		Vector2 pos = new Vector2(m_trans.x,m_trans.y);
		Vector2 pos2 = new Vector2(0.0f,0.0f);
		// Distance is measured from the owner, but the facing below is still decided from this
		// object's position.
		if (m_porterObj != null) {
			pos.x = m_porterObj.getTrans ().x;
			pos.y = m_porterObj.getTrans ().y;
		}
		for (int i = 0; i < MapData.m_runnerList.Count; i++) {
			if (m_masterID == MapData.m_runnerList [i].getMasterID ()) {
				continue;
			}
			if (MapData.m_runnerList [i].checkRunEnd () == true) {
				continue;
			}
			if (MapData.m_runnerList [i].checkOverGoalLine () == true) {
				continue;
			}
			if (pos.x > MapData.m_runnerList [i].getTrans ().x) {
				continue;
			}
			pos2.Set (MapData.m_runnerList [i].getTrans ().x, MapData.m_runnerList [i].getTrans ().y);
			keepDist = Vector2.Distance (pos, pos2);
			if (dist < keepDist) {
				dist = keepDist;
				m_targetObj = MapData.m_runnerList [i];
			}
		}
		if (m_targetObj != null) {
			if (m_targetObj.getTrans ().x > m_trans.x) {
				m_dir = 0;
				m_scale.x = 1.0f;
			} else {
				m_dir = 1;
				m_scale.x = -1.0f;
			}
		}
	}
	//----------------------------------------------------------
	//	ヒットエフェクト
	//----------------------------------------------------------
	public void hitEffect()
	{
		TaskManager taskManager = TaskManBinder.getManager ("RUN");
		
		RunEffectOneShot	eff = new RunEffectOneShot ();
		eff.load (getAnimPath ());
		// The hit effect appears 96 units toward the side the item faces.
		if (m_dir == 0) {
			eff.setTransXYZ (m_trans.x + 96.0f, m_trans.y, m_trans.z);
		} else {
			eff.setTransXYZ (m_trans.x - 96.0f, m_trans.y, m_trans.z);
		}
		eff.setCameraTrase (false);
		eff.changeSeq (3, false);
		// Added to the RUN task manager together with this object. It uses this object's animation
		// file and the run-game tick.
		taskManager.addTaskBack (eff, this);
		eff.setTick (GameGlobal.m_tickAnimeRunGame);
		StSound.playSe (15);
	}
}
