/*
 * Makes a touch button drawn as a 136x96 white rectangle with a centred title. setup() has to run
 * first, because exec() and draw() do nothing while the texture is missing. Each frame, exec()
 * runs a small touch state machine, sets the scale and then updates the children. press() is true
 * only on the frame a touch that began inside the rectangle is released inside it.
 */
using UnityEngine;

public class DebugSellButtonObj : ButtonBaseObj {
	/// <summary>
	/// 0 means idle, 1 means a touch began inside and is still inside, and 2 means the touch slid
	/// off, so the button waits for the finger to lift.
	/// </summary>
	protected int 				m_state;

	protected TexObj			m_baseTexObj;
	protected FontObj			m_titleFontObj;
	public DebugSellButtonObj() {
	}

	public override void init() {
	}

	public override void exec() {
		if(m_baseTexObj == null) {
			return;
		}

		// Cleared every frame, so press() reports a release for that one frame only.
		m_pressFlag = false;

		// An inactive button is greyed and still follows its parent's matrix, but it reads no
		// touches and m_state keeps its value.
		if(!isActive()) {
			m_baseTexObj.setColor(0.7f, 0.7f, 0.7f, 1.0f);
			calcMatrix();
			m_baseTexObj.exec();
			return;
		}

		m_baseTexObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		Vector2	touchPoint;
		// The hit test is centred on the texture's translation column, taken relative to the
		// tracing camera when that camera exists.
		touchPoint = new Vector2(m_baseTexObj.getMatrix().m03, m_baseTexObj.getMatrix().m13);
		if(CameraManager.m_traseCamera != null) {
			touchPoint.x -= CameraManager.m_traseCamera.transform.position.x;
			touchPoint.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		switch(m_state) {
		case 0:
			if(StTouch.touchRectTrigger(0, touchPoint.x, touchPoint.y, m_width, m_height)) {
				m_state++;
			}
			break;
		case 1:
			if(StTouch.touchRectHold(0, touchPoint.x, touchPoint.y, m_width, m_height)) {
			}
			else if(StTouch.touchRectTriggerRelease(0, touchPoint.x, touchPoint.y, m_width, m_height)) {
				m_pressFlag = true;
				m_state = 0;
			}
			else {
				// The touch is neither held inside nor released inside, so it has left the
				// rectangle; a later release must not count as a press.
				m_state++;
			}
			break;

		case 2:
			// The button re-arms only after touch 0 is no longer held anywhere.
			if(!StTouch.getHold(0)) {
				m_state = 0;
			}
			break;
		}

		//押している間の処理
		switch(m_state) {
		case 1 :
			// Only state 1 shrinks the button; state 2 shows it at normal size again.
			m_scale.x = 0.98f;
			m_scale.y = 0.98f;
			break;

		default :
			m_scale.x = 1.0f;
			m_scale.y = 1.0f;
			break;
		}

		calcMatrix();
		m_baseTexObj.exec();
		if(m_titleFontObj != null) {
			m_titleFontObj.exec();
		}
	}

	public override void draw() {
		if(m_baseTexObj != null) {
			m_baseTexObj.draw();
		}

		if(m_titleFontObj != null) {
			m_titleFontObj.draw();
		}
	}
	
	public override void exit() {
		base.exit();
	}
	
	public override bool press() {
		return m_pressFlag;
	}
	
	public void setup() {
		m_baseTexObj = new TexObj();
		m_baseTexObj.load("Graphics/Image/white01.png");
		// A 1x1 size scaled by 136x96 gives the rectangle, and m_width/m_height repeat these
		// values so the hit area matches.
		m_baseTexObj.setSize(1, 1);
		m_baseTexObj.setScaleXYZ(136, 96, 0.0f);
		m_baseTexObj.setCentering(true);
		m_baseTexObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_baseTexObj.setParentObj(this);

		m_width = 136f;
		m_height = 96f;

		m_titleFontObj = new FontObj();
		m_titleFontObj.setSize(24);
		m_titleFontObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_titleFontObj.setColor(0.2f, 0.2f, 0.2f, 1.0f);
		m_titleFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObj.setParentObj(this);
		m_titleFontObj.text("全て売却");
	}
}
