/*
 * An effect attached to a porter that stays while special state 210 or 211 is active, then fades
 * out. setup loads the same animation file twice. This object plays sequence 3 as a child of the
 * porter, and m_efObj plays sequence 4 at a world position offset along the porter's rotation.
 * exec runs m_efObj itself and drops it once its animation ends. Phase 0 holds until neither state
 * is active or the porter's run has ended. Phase 1 lowers alpha by 0.1 per frame and kills the
 * object at zero.
 */
using UnityEngine;

//==================================================================
//	パーツコレクション加速演出
//==================================================================
public class RunEffect001 : RunEffectBaseObj {
	private	int		m_phase	= 0;

	private	SS5AnimeObj		m_efObj;

	private	PorterBaseObj	m_porterObj;

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunEffect001() :base() {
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
		// m_efObj is updated and drawn only through this object, and the reference is cleared once
		// its animation ends.
		if (m_efObj != null) {
			if(m_efObj.checkAnimEnd() == true){
				m_efObj = null;
			}
		}
		switch(m_phase){
		case 0:
			// スキル発動してる間は演出維持
			if(m_porterObj.checkCharaSpState(210) == false && 
				m_porterObj.checkCharaSpState(211) == false){
				m_phase++;
			}else{
				if(m_porterObj.checkRunEnd() == true){
					m_phase++;
				}
			}
			break;
		case 1:
			m_color.a -= 0.1f;
			if(m_color.a <= 0.0f){
				kill();
			}
			break;
		}
		base.exec();
		if(m_efObj != null){
			m_efObj.exec();
		}
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		base.draw();
		if(m_efObj != null){
			m_efObj.draw();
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
		load("Graphics/UI_Run/anim/skillanim2.bytes");
		setCameraTrase(false);
		changeSeq(3,false);
		setTransXYZ(-64.0f,64.0f,0.0f);
		setParentObj(m_porterObj);
		float ang = m_porterObj.getRotate().z;

		// The offset is a unit vector at the porter's angle plus 90, scaled to 192 units (1.5
		// times 128).
		Vector3 ofsPos = StMath.getAngleVecU(ang + 90.0f);
		ofsPos.x *= (1.5f * 128.0f);
		ofsPos.y *= (1.5f * 128.0f);
		
		m_efObj = new SS5AnimeObj();
		m_efObj.load("Graphics/UI_Run/anim/skillanim2.bytes");
		m_efObj.setCameraTrase(false);

		// With a positive Y scale, the effect is placed 64 units above; otherwise 64 below. The Y
		// scale is copied in both cases.
		if (m_porterObj.getScale ().y > 0.0f) {
			m_efObj.setTransXYZ (m_porterObj.getTrans().x - 64.0f + ofsPos.x,m_porterObj.getTrans().y + 64.0f + ofsPos.y,m_trans.z);
			m_efObj.setScaleY(m_porterObj.getScale().y);
		}else{
			m_efObj.setTransXYZ(m_porterObj.getTrans().x - 64.0f + ofsPos.x,m_porterObj.getTrans().y - 64.0f + ofsPos.y,m_trans.z);
			m_efObj.setScaleY(m_porterObj.getScale().y);
		}
		m_efObj.setRotateZ(ang);
		m_efObj.changeSeq(4,false);
	}
}
