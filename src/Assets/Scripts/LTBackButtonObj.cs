//====================================================================
/**	
 * @file        LTBackButtonObj.cs
 * @brief		クラスファイル
					左上の戻るボタンのクラス
 */
//====================================================================

using UnityEngine;

public class LTBackButtonObj : ButtonBaseObj
{
	/// <summary>
	/// Touch state: 0 waits for a touch inside, 1 means touched and holding, and 2 means the finger
	/// slid out and must lift before a new touch counts.
	/// </summary>
	protected int m_state = 0;

	protected SS5AnimeObj m_ssaObj = null;

	public LTBackButtonObj()
	{
	}

	//初期化
	public override void init()
	{
	}


	//計算
	public override void exec()
	{
		if (m_ssaObj == null) {
			return;
		}

		// Cleared every frame, so a press is reported for exactly one exec.
		m_pressFlag = false;
		// When inactive, the button is greyed out and touch is ignored, though m_state keeps its
		// value.
		if (isActive () == false ) {
			m_ssaObj.setColor(0.7f, 0.7f, 0.7f, 1 );
			calcMatrix ();
			m_ssaObj.exec ();
			return;
		} else {
			m_ssaObj.setColor(1f, 1f, 1f, 1 );
		}
		Vector2 checkPos;
		// The hit test centres on the animation's world position, shifted by the trace camera's
		// position when that camera exists.
		checkPos = new Vector2(m_ssaObj.getMatrix().m03, m_ssaObj.getMatrix().m13 );
		if (CameraManager.m_traseCamera != null) {
			checkPos.x -= CameraManager.m_traseCamera.transform.position.x;
			checkPos.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		switch( m_state ){
		case 0:
			if( StTouch.touchRectTrigger( 0 , checkPos.x , checkPos.y , m_width , m_height)== true ){
				m_state++;
			}
			break;
		case 1:
			// A release inside the rectangle counts as a press. Sliding out without releasing
			// moves to state 2, so dragging back in never fires.
			if (StTouch.touchRectHold (0, checkPos.x, checkPos.y, m_width, m_height) == true) {
			} else if (StTouch.touchRectTriggerRelease (0, checkPos.x, checkPos.y, m_width, m_height) == true) {
				m_pressFlag = true;
				m_state = 0;
			} else {
				m_state++;
			}
			break;
		case 2:
			if (StTouch.getHold (0) == false) {
				m_state = 0;
			}
			break;
		}

		calcMatrix();
		m_ssaObj.exec ();
	}

	//描画
	public override void draw()
	{
		if (m_ssaObj != null) {
			m_ssaObj.draw ();
		}
	}

	//解放
	public override void exit()
	{
		base.exit();
	}

	public override bool press()
	{
		return m_pressFlag;
	}

	public void setup()
	{
		setTransTopXYZ( -520f , -48f, -0.1f );//Left+48 , Top-48が位置
		// Gives a 100 x 100 hit area, with sequence 2 of the common animation drawing the button.
		setSize (100f, 100f);
		m_ssaObj = new SS5AnimeObj ();
		m_ssaObj.load ("Graphics/UI/anim/common.bytes" );
		m_ssaObj.changeSeq ( 2 , false );
		m_ssaObj.setParentObj ( this );
	}
}
