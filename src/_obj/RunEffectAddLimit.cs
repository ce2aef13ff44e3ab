/*
 * Shows a popup 192 units above a porter: an icon animation and a number, both children of this
 * object. Each exec moves this object to that point, recomputes its matrix and runs both children.
 * The object kills itself once its timer passes 120 frames. This object draws only the two
 * children.
 */
using UnityEngine;

public class RunEffectAddLimit : RunEffectBaseObj {
	private int			m_phase	= 0;
	private int			m_timer;
	private	SS5AnimeObj		m_addObj;
	private	NumObj			m_numObj;
	private PorterBaseObj	m_porterObj;

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunEffectAddLimit():base() {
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
		// The timer counts frames, and the kill is requested on frame 121.
		m_timer++;
		if(m_timer > 120){
			kill();
		}
		
		setTransXYZ(m_porterObj.getTrans().x,m_porterObj.getTrans().y + 192.0f,m_trans.z);
		// The matrix is computed before the children run so that they see this frame's parent
		// position.
		calcMatrix();
		if(m_addObj != null){
			m_addObj.exec();
		}
		if(m_numObj != null){
			m_numObj.exec();
		}
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		if(m_addObj != null){
			m_addObj.draw();
		}
		if(m_numObj != null){
			m_numObj.draw();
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
	public void				setup(PorterBaseObj pobj,int num = 10)
	{
		m_porterObj = pobj;
		setCameraTrase(false);

		m_addObj = new SS5AnimeObj();
		m_addObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_addObj.changeSeq2(31,10,false);
		// The icon sits 40 units right of this object's center, and the number sits 44 units left.
		m_addObj.setTransXYZ(40.0f,0.0f,0.0f);
		m_addObj.setParentObj(this);

		m_numObj = new NumObj(2,20.0f);
		m_numObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_numObj.setPlacement(NumObj.PLACEMENT.RIGHT);
		m_numObj.setNumTransXYZ(-44.0f,0.0f,0.0f);
		m_numObj.setNumSeq(31);
		// num defaults to 10.
		m_numObj.setNum(num);
		m_numObj.setParentObj(this);
	}
}
