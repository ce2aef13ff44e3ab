/*
 * A menu button driven by a three-state touch machine: a touch that starts inside the rectangle
 * arms it, and a release inside that rectangle presses it. Sliding off while held parks the state
 * until the finger lifts. Each frame exec clears m_pressFlag, sets scale and tint from the state
 * and active flag, and runs touch handling only while the button is active.
 */
using UnityEngine;

//----------------------------------------------------------
//	標準のメニューボタン (SS5 アニメ、位置の周りの setSize の矩形を押して離すと押下)
//----------------------------------------------------------
public class MenuButtonObj : ButtonSsaObj
{
	// common.bytes のボタンのシーケンス (二つ並びの左・右、一つの中央)
	public class SEQ_NO
	{
		public const int LEFT1_2 = 13;
		public const int RIGHT1_2 = 14;
		public const int CENTER2_2 = 15;
	}

	// タッチ中の縮小 (m_touchScaleMode が 1 のときだけ縮める)
	public class SCALE_MODE
	{
		public const int SCALE_MODE_02 = 2;
	}
	public class TOUCH_SCALE_MODE
	{
		public const int new_leg = 0;
	}

	protected int m_state = 0;		// 0:待ち 1:押さえ中 2:外れた (離すまで待つ)

	public override void exec()
	{
		// The press flag lasts one frame: it is cleared here and set again only by a release in
		// touchExec.
		m_pressFlag = false;
		if (m_ssaObj == null) { return; }
		// Inactive buttons drop back to waiting, so a hold cannot carry across deactivation.
		if (isActive() == false) { m_state = 0; }

		// The button shrinks to 0.9 only while held with touch scale mode 1.
		float s = (m_state == 1 && m_touchScaleMode == 1) ? 0.9f : 1f;
		m_scale.x = s;
		m_scale.y = s;
		calcMatrix();

		// Inactive buttons are dimmed to 70% brightness.
		float c = isActive() ? 1f : 0.7f;
		m_ssaObj.setColor(c, c, c, 1f);
		if (isActive()) { touchExec(); }
		m_ssaObj.exec();
	}

	public override void draw()
	{
		if (m_ssaObj != null) { m_ssaObj.draw(); }
	}

	// 押下判定 (押した所も離した所も矩形の中なら押下)
	void touchExec()
	{
		// The button centre is the matrix translation minus the camera's x and y when a camera is
		// set.
		Vector2 pos = new Vector2(m_mat.m03, m_mat.m13);
		if (CameraManager.m_traseCamera != null)
		{
			pos.x -= CameraManager.m_traseCamera.transform.position.x;
			pos.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		switch (m_state)
		{
		case 0:
			if (checkRectTrigger(pos.x, pos.y, m_width, m_height)) { m_state = 1; }
			break;
		case 1:
			if (checkHold(pos)) { }
			else if (checkTriggerRelease(pos.x, pos.y, m_width, m_height)) { m_pressFlag = true; m_state = 0; }
			else { m_state = 2; }
			break;
		default:
			// State 2 waits for touch 0 to lift, so sliding back inside cannot press.
			if (StTouch.getHold(0) == false) { m_state = 0; }
			break;
		}
	}

	// 押さえ続けているか
	protected virtual bool checkHold(Vector2 pos)
	{
		return checkRectHold(pos.x, pos.y, m_width, m_height);
	}

	// タッチ中に縮めない
	public void setTouchScaleMode()
	{
		setTouchScaleMode(0);
	}
}
