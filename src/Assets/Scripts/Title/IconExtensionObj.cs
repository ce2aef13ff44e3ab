/*
 * Drives an icon button that is greyed while inactive, tracks a touch through a three-state press
 * cycle, and raises m_pressFlag for one frame when a tap completes. setup must run first, because
 * exec and draw do nothing while the icon texture is null.
 */
using UnityEngine;

public class IconExtensionObj : MenuButtonObj
{
	TexObj		m_iconObj;

	public IconExtensionObj()
	{
	}
	
	public override void init()
	{
	}
	
	public override void exec()
	{
		if(m_iconObj == null){
			return;
		}
		
		m_pressFlag = false;
		if (isActive() == false) {
			m_state = 0;
			m_iconObj.setColor (0.7f, 0.7f, 0.7f, 1.0f);
			calcMatrix ();
			m_iconObj.exec();
			return;
		}
		m_iconObj.setColor (1.0f, 1.0f, 1.0f, 1.0f);

		Vector2 pos;
		// The camera position is subtracted so that the touch rectangle tests run in
		// camera-relative coordinates.
		pos = new Vector2(m_iconObj.getMatrix().m03, m_iconObj.getMatrix().m13);
		if(CameraManager.m_traseCamera != null){
			pos.x -= CameraManager.m_traseCamera.transform.position.x;
			pos.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		
		switch(m_state){
		case 0:
			if (StTouch.touchRectTrigger (0, pos.x, pos.y, m_width, m_height) == true) {
				m_state++;
			}
			break;
		// Holding inside the rectangle keeps state 1, and releasing inside it counts as a tap. Any
		// other case moves to state 2, which waits for the finger to lift, so a drag off the icon
		// never fires.
		case 1:
			if (StTouch.touchRectHold (0, pos.x, pos.y, m_width, m_height) == true) {
			}
			else if (StTouch.touchRectTriggerRelease (0, pos.x, pos.y, m_width, m_height) == true) {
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
		
		if (m_touchScaleMode == 1) {
			switch (m_state) {
			case 1:
				m_scale.x = 0.9f;
				m_scale.y = 0.9f;
				break;
			default:
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				break;
			}
		}
		
		calcMatrix();
		m_iconObj.exec();
	}
	
	public override void draw()
	{
		if(m_iconObj != null){
			m_iconObj.draw();
		}
	}
	
	public override void exit()
	{
		base.exit();
	}

	public void setup()
	{
		m_iconObj = new TexObj();
		m_iconObj.load("Graphics/UI/tex/icon_00000003.png");
		m_iconObj.setSize(108, 108);
		m_iconObj.setTextureUV(0, 0.15625f, 0.84375f, 1.0f);
		m_iconObj.setParentObj(this);
		m_iconObj.setCentering(true);
	}
}
