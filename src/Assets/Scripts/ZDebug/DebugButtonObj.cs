/*
 * A debug button drawn as a white rectangle with centred text. exec runs a touch state machine
 * each frame, and press() reports true only on the frame a touch is released inside the button.
 * While inactive the button is dimmed and ignores input. setup must run first, since exec does
 * nothing without the base texture.
 */
using UnityEngine;

public class DebugButtonObj : ButtonBaseObj {

	/// <summary>
	/// 0 waits for a touch, 1 is held inside, and 2 has slid out and waits for the finger to lift.
	/// </summary>
	protected	int				m_state = 0;

	protected	TexObj			m_baseTexObj;
	protected	FontObj			m_titleFontObj;

	/// <summary>
	/// Reapplied by exec each frame, so setBaseColor takes effect on the next exec.
	/// </summary>
	protected	Color			m_baseColor = new Color( 1, 1, 1, 1 );









		public				DebugButtonObj(){
		}

	public override void	init(){
	}

	public override void	exec(){
		if(m_baseTexObj == null) return;

		// Both flags last one frame, so they are cleared before input is read.
		m_pressFlag = false;
		m_holdFlag = false;

		if (!isActive()) {
			// Inactive buttons show at 70% brightness.
			m_baseTexObj.setColor ( m_baseColor.r * 0.7f, m_baseColor.g * 0.7f, m_baseColor.b * 0.7f, m_baseColor.a );

			calcMatrix();
			m_baseTexObj.exec();
			if(m_titleFontObj != null) m_titleFontObj.exec();
			return;
		} else {
			m_baseTexObj.setColor ( m_baseColor.r, m_baseColor.g, m_baseColor.b, m_baseColor.a );
		}

		// The touch test uses the base's world position, offset by the tracking camera if one
		// exists.
		Vector2 touchVec = new Vector2 (m_baseTexObj.getMatrix ().m03, m_baseTexObj.getMatrix ().m13);
		if (CameraManager.m_traseCamera != null) {
			touchVec.x -= CameraManager.m_traseCamera.transform.position.x;
			touchVec.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		switch(m_state){
		case 0:
			if(StTouch.touchRectTrigger(0, touchVec.x, touchVec.y, m_width, m_height) == true){
				m_state++;
			}
			break;
		case 1:
			if(StTouch.touchRectHold(0, touchVec.x, touchVec.y, m_width, m_height) == true){
				m_holdFlag = true;
			}else{
				if(StTouch.touchRectTriggerRelease(0, touchVec.x, touchVec.y, m_width, m_height) == true){
					m_pressFlag = true;
					m_state = 0;
				}else{
					// Leaving the area without releasing inside moves to state 2, which ignores
					// input until the touch ends, so no press is reported.
					m_state++;
				}
			}
			break;
		case 2:
			if(StTouch.getHold(0) == false){
				m_state = 0;
			}
			break;
		}
		
		switch(m_state){
		case 1:
			// Shrinks slightly while held as press feedback.
			m_scale.x = 0.98f;
			m_scale.y = 0.98f;
			break;
		default:
			m_scale.x = 1.0f;
			m_scale.y = 1.0f;
			break;
		}

		calcMatrix();
		m_baseTexObj.exec();
		if(m_titleFontObj != null) m_titleFontObj.exec();
	}

	public override void	draw(){
		if(m_baseTexObj != null) m_baseTexObj.draw();
		if(m_titleFontObj != null) m_titleFontObj.draw();
	}
	public void				drawBase(){
		if(m_baseTexObj != null) m_baseTexObj.draw();
	}
	public void				drawFont(){
		if(m_titleFontObj != null) m_titleFontObj.draw();
	}

	public override void	exit(){
		// 親クラスのエグジット
		base.exit();
	}



	// 押した事にするフラグを返す
	public override bool	press(){
		return m_pressFlag;
	}



	public void			setup(string text){
		m_baseTexObj = new TexObj();
		m_baseTexObj.load("Graphics/Image/white01.png");
		m_baseTexObj.setSize(1, 1);
		// The 1x1 white texture is scaled to the 140 by 64 button, matching the hit size.
		m_baseTexObj.setScaleXYZ(140, 64, 0);
		m_baseTexObj.setCentering(true);
		m_baseTexObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_baseTexObj.setParentObj(this);
		m_width = 140;
		m_height = 64;
		
		int l = text.Length;
		int kaigyou = 0;
		for(int i = 0; i < l; ++i)
		{
			if(text[i] == '\n')
			{
				kaigyou++;
			}
		}
		
		m_titleFontObj = new FontObj();
		m_titleFontObj.setSize(20);
		// Text is raised 10 per newline to stay centred, so "A\nB" sits at y 10.
		m_titleFontObj.setTransXYZ(0, 10 * kaigyou, 0);
		m_titleFontObj.setColor(0.2f, 0.2f, 0.2f, 1);
		m_titleFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObj.setParentObj(this);
		m_titleFontObj.text(text);
	}

	public void setup(string text, Color color)
	{
		m_baseTexObj = new TexObj();
		m_baseTexObj.load("Graphics/Image/white01.png");
		m_baseTexObj.setSize(1, 1);
		m_baseTexObj.setScaleXYZ(140, 64, 0);
		m_baseTexObj.setCentering(true);
		m_baseTexObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_baseTexObj.setParentObj(this);
		m_width = 140;
		m_height = 64;
		
		int l = text.Length;
		int kaigyou = 0;
		for(int i = 0; i < l; ++i)
		{
			if(text[i] == '\n')
			{
				kaigyou++;
			}
		}
		
		m_titleFontObj = new FontObj();
		m_titleFontObj.setSize(22);
		// This variant uses 11 per newline plus 10, so two lines sit at y 21.
		m_titleFontObj.setTransXYZ(0, 11*kaigyou + 10, 0);	// 改行を行っても2行目以降の文字が少し下に落ちてきてしまうので、
		m_titleFontObj.setColor(0.2f, 0.2f, 0.2f, 1);
		m_titleFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObj.setParentObj(this);
		m_titleFontObj.text(text, color);
	}

	public void setTextSize(int size)
	{
		if(m_titleFontObj != null)
		{
			m_titleFontObj.setSize(size);
		}
	}

	public void buttonText(string txt)
	{
		m_titleFontObj.text(txt);
	}

	public void	setTextColor(float r, float g, float b, float a = 1)
    {
        if(m_titleFontObj != null) m_titleFontObj.setColor(r, g, b, a);
    }

	public void setBaseColor(float r, float g, float b, float a = 1)
	{
		m_baseColor.r = r;
		m_baseColor.g = g;
		m_baseColor.b = b;
		m_baseColor.a = a;
	}

	public void			setDebugButtonSize(float w, float h){
		m_width = w;
		m_height = h;
		// Requires setup, and resizes both the hit area and the drawn rectangle.
		m_baseTexObj.setScaleXYZ(m_width, m_height, 0);
	}

}
