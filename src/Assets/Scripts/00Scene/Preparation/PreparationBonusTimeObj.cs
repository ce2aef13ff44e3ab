/*
 * Draws a plate with a minutes and seconds readout built from one packed integer. setup loads the
 * background animation and creates the two FontObj numbers as children, and exec and draw forward
 * to every child that exists.
 */
using UnityEngine;

public class PreparationBonusTimeObj : BaseObj {
	
	protected SS5AnimeObj m_baseObj = null;
	
	protected NumObj m_numMinObj = null;
	protected NumObj m_numSecObj = null;
	//報酬増加時間
	
	protected FontObj m_numMinFontObj = null;
	protected FontObj m_numSecFontObj = null;
	
	
	public PreparationBonusTimeObj () {
	}
	
	public override void init() {
	}
	
	public override void exec() {
		
		calcMatrix();
		
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		
		if (m_numMinObj != null) {
			m_numMinObj.exec();
		}
		
		if (m_numSecObj != null) {
			m_numSecObj.exec();
		}
		
		if (m_numMinFontObj != null) {
			m_numMinFontObj.exec();
		}
		
		if (m_numSecFontObj != null) {
			m_numSecFontObj.exec();
		}
	}
	
	public override void draw() {
		
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		
		if (m_numMinObj != null) {
			m_numMinObj.draw();
		}
		
		if (m_numSecObj != null) {
			m_numSecObj.draw();
		}
		
		if (m_numMinFontObj != null) {
			m_numMinFontObj.draw();
		}
		
		if (m_numSecFontObj != null) {
			m_numSecFontObj.draw();
		}
	}
	
	
	public override void exit() {
	}
	
	
	public void setup(int num) {
		
		
		// 石頭
		{
			m_baseObj = new SS5AnimeObj();
			
			m_baseObj.load("Graphics/UI/anim/preparation.bytes");
			
			m_baseObj.changeSeq2(17, 0);
			
			m_baseObj.setParentObj(this);
		}
		
		// Minutes are the digits above the last four and seconds are the two digits above the last
		// two. For example, 123456 gives min 12 and sec 34, and the last two digits (56) are
		// dropped.
		int min = (num / 10000);
		int sec = (num % 10000 / 100);
		// Caps the readout at two digits of minutes; seconds are not capped, so a value such as
		// 9999 gives sec 99.
		if( min > 99) {
			min = 99;
		}
		
		// プレイ時間
		m_numMinFontObj = new FontObj();
		m_numMinFontObj.setTransXYZ(-244,0,0);
		m_numMinFontObj.setSize(30);
		m_numMinFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_numMinFontObj.text(min.ToString());
		m_numMinFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_numMinFontObj.setParentObj(this);
		
		m_numSecFontObj = new FontObj();
		m_numSecFontObj.setTransXYZ(-176,0,0);
		m_numSecFontObj.setSize(30);
		m_numSecFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		
		// The "00" format pads with a zero, so a sec of 5 shows as "05".
		m_numSecFontObj.text(sec.ToString("00"));
		m_numSecFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_numSecFontObj.setParentObj(this);
		
	}
}
