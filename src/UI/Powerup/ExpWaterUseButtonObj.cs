/*
 * Runs a two-sprite touch button. setup loads both sprites from one animation file and sets a 160
 * by 100 touch rectangle. Each exec tracks touch 0 against that rectangle through a three-state
 * machine, shrinks the button while it is held, and reports a press only when the touch is
 * released inside the rectangle.
 */
using UnityEngine;



public class ExpWaterUseButtonObj : ButtonBaseObj
{
	/// <summary>
	/// 0 is idle, 1 is pressed inside the rectangle, and 2 means the touch slid out and is ignored
	/// until it is lifted.
	/// </summary>
	protected int m_state;
	protected SsaObj m_baseObj;
	protected SsaObj m_buttonSsaObj;



	public ExpWaterUseButtonObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		if (m_buttonSsaObj == null)
		{
			return;
		}

		// Cleared every frame, so press() returns true only for the one frame in which the release
		// is detected.
		m_pressFlag = false;
		Vector2 cpos;
		cpos = new Vector2(m_buttonSsaObj.getMatrix().m03, m_buttonSsaObj.getMatrix().m13);

		// Subtracting the camera position makes the sprite's world translation relative to the
		// camera before the rectangle tests.
		if (CameraManager.m_traseCamera != null)
		{
			cpos.x -= CameraManager.m_traseCamera.transform.position.x;
			cpos.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		switch (m_state)
		{
			case 0:
				if (StTouch.touchRectTrigger(0, cpos.x, cpos.y, m_width, m_height) == true)
				{
					++m_state;
				}
				break;
			case 1:
				if (StTouch.touchRectHold(0, cpos.x, cpos.y, m_width, m_height) == true)
				{
				}
				else if (StTouch.touchRectTriggerRelease(0, cpos.x, cpos.y, m_width, m_height) == true)
				{
					m_pressFlag = true;
					m_state = 0;
				}
				else
				{
					++m_state;
				}
				break;
			case 2:
				if (StTouch.getHold(0) == false)
				{
					m_state = 0;
				}
				break;
		}

		switch (m_state)
		{
			default:
			{
				m_buttonSsaObj.setScaleXYZ(1.0f, 1.0f, 1.0f);
			}
			break;
			case 1:
			{
				m_buttonSsaObj.setScaleXYZ(0.9f, 0.9f, 1.0f);
			}
			break;
		}

		calcMatrix();

		m_baseObj.exec();
		m_buttonSsaObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
		m_buttonSsaObj.draw();
	}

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
		m_baseObj = new SsaObj();
		m_baseObj.load("Graphics/Ss3Res/powerup.bytes");
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.changeSeq(9);
		m_baseObj.setParentObj(this);
		setSize(160, 100);

		m_buttonSsaObj = new SsaObj();
		m_buttonSsaObj.load("Graphics/Ss3Res/powerup.bytes");
		m_buttonSsaObj.setTransXYZ(0.0f, 32.0f, -0.1f);
		m_buttonSsaObj.changeSeq(10);
		m_buttonSsaObj.setParentObj(this);
	}
}
