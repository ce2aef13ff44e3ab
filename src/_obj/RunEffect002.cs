/*
 * An animation that rides on a porter at a fixed offset, 96 units above by default, and can copy
 * the porter's Z rotation every frame. It is killed when its animation ends. It is not drawn on
 * frames when the porter itself is not drawn. setup must run before the first exec, because exec
 * reads the porter reference. setOffsetTrans and setRotateFlag adjust placement after setup.
 */
using UnityEngine;

//==================================================================
//	パーツコレクション加速演出
//==================================================================
public class RunEffect002 : RunEffectBaseObj {
	private	PorterBaseObj	m_porterObj;
	private Vector2			m_offsetTrans = new Vector2();

	private	bool			m_rotateFlag = true;

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunEffect002() :base() {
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
		// The kill is requested, but the rest of the frame still runs, so the position is updated
		// once more.
		if(checkAnimEnd() == true){
			kill();
		}

		// The position is rebuilt from the porter every frame. The offset is added in world axes,
		// so it does not turn with the rotation.
		setTransXYZ(m_porterObj.getTrans().x + m_offsetTrans.x,m_porterObj.getTrans().y + m_offsetTrans.y,m_trans.z);
		if(m_rotateFlag == true){
			setRotateZ(m_porterObj.getRotate().z);
		}
		base.exec();
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		if(m_porterObj.checkDraw() == false){
			return;
		}
		base.draw();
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
	public void setup(PorterBaseObj pobj,int id)
	{
		// The id argument is not read, and the offset is reset to (0,96).
		m_porterObj = pobj;
		m_offsetTrans.x = 0.0f;
		m_offsetTrans.y = 96.0f;
	}
	//----------------------------------------------------------
	//	オフセット変更
	//----------------------------------------------------------
	public void	setOffsetTrans(float x,float y)
	{
		m_offsetTrans.x = x;
		m_offsetTrans.y = y;
	}
	//----------------------------------------------------------
	//	角度セット
	//----------------------------------------------------------
	public void	setRotateFlag(bool flag){
		m_rotateFlag = flag;
	}
}
