/*
 * A 640 by 80 button: a white quad carrying the gacha's m_inst text. It detects a tap with a
 * three-state touch machine, and setup must be called before exec does anything. press is true
 * only in the frame a tap completes, when the finger is released inside the rect it was pressed
 * in.
 */
using UnityEngine;
//
// ガチャシングルボタンObj
//	
public class GachaSingleButtonObj : ButtonBaseObj
{	
	/// <summary>
	/// 0 is idle, 1 is pressed inside the rect, and 2 means the touch left the rect and the button
	/// waits for release.
	/// </summary>
	protected int m_state=0;
	protected GachaData m_data;
	protected TexObj m_baseTexObj;
	protected FontObj m_titleFontObj;
	// 初期化
	public override void init()
	{
	}
	
	// 毎フレーム毎の処理
	public override void exec()
	{
		if(m_baseTexObj == null)return;
		
		// Cleared every frame so that press reports a tap for exactly one frame.
		m_pressFlag = false;
		// An inactive button is grayed to 0.7 and skips touch handling, so m_state keeps its
		// value.
		if(!isActive()){
			m_baseTexObj.setColor(0.7f, 0.7f, 0.7f, 1);
			
			calcMatrix();
			
			m_baseTexObj.exec();
			return;
		}
		
		m_baseTexObj.setColor(1, 1, 1, 1);
		
		// The texture's world translation minus the camera position gives the rect centre in touch
		// coordinates.
		Vector2 pos = new Vector2(m_baseTexObj.getMatrix().m03, m_baseTexObj.getMatrix().m13);
		if(CameraManager.m_traseCamera != null){
			pos.x -= CameraManager.m_traseCamera.transform.position.x;
			pos.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		
		switch(m_state){
		case 0:
			if(StTouch.touchRectTrigger(0, pos.x, pos.y, m_width, m_height)){
				m_state ++;
			}
			break;
		case 1:
			// Holding inside keeps state 1, and releasing inside completes the tap. Sliding out
			// goes to state 2 until the finger lifts, so sliding back in never fires.
			if(StTouch.touchRectHold(0, pos.x, pos.y, m_width, m_height)){
				
			} else if(StTouch.touchRectTriggerRelease(0, pos.x, pos.y, m_width, m_height)){
				m_pressFlag = true;
				
				m_state = 0;
			} else{
				m_state ++;
			}
			break;
		case 2:
			if(!StTouch.getHold(0)){
				m_state = 0;
			}
			break;
		}
		switch(m_state){
		case 1:
			// Shrinks the button 2% while it is held.
			m_scale.x = 0.98f;
			m_scale.y = 0.98f;
			break;
		default:
			m_scale.x = 1.00f;
			m_scale.y = 1.00f;
			break;
		}
		
		calcMatrix();
		
		m_baseTexObj.exec();
		if(m_titleFontObj != null){
			m_titleFontObj.exec();
		}
	}
	
	// 描画
	public override void draw()
	{
		if(m_baseTexObj != null){
			m_baseTexObj.draw();
		}
		if(m_titleFontObj != null){
			m_titleFontObj.draw();
		}
	}
		
	// 解放
	public override void exit()
	{
		base.exit();
	}
	
	//! 押したフラグ取得
	public override bool press()
	{	
		return(m_pressFlag);
	}
	
	public void setup(GachaData data)
	{
		m_data = data;
		
		m_baseTexObj = new TexObj();
		m_baseTexObj.load("Graphics/Image/white01.png");
		m_baseTexObj.setSize(1,1);
		// A 1x1 white texture scaled to 640x80; m_width and m_height are set to match, so the hit
		// rect equals the drawn quad.
		m_baseTexObj.setScaleXYZ(640, 80, 0);
		m_baseTexObj.setCentering(true);
		m_baseTexObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_baseTexObj.setParentObj(this);
		m_width = 640;
		m_height = 80;
		
		m_titleFontObj = new FontObj();
		m_titleFontObj.setSize(32);
		m_titleFontObj.setTransXYZ(0, 0, 0);
		m_titleFontObj.setColor(0.2f, 0.2f, 0.2f, 1);
		m_titleFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObj.setParentObj(this);
		m_titleFontObj.text(m_data.m_inst);
	}
	
	public GachaData getCachaData()
	{
		return(m_data);
	}
}
