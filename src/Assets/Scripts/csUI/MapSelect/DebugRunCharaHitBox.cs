/*
 * A debug overlay for one character's collision. Each exec reads the character's P and R hit
 * rectangles and four line vertices, then places semi-transparent boxes and 16-unit markers on
 * them; draw shows them. The R box is updated and drawn only while the character reports a rider
 * hit.
 */
using UnityEngine;

public class DebugRunCharaHitBox{

	public TexObj			m_boxPObj;
	public TexObj			m_boxRObj;
	public TexObj[]			m_vtxPObj;

	public PorterBaseObj	m_charaObj;
	public bool				m_riderFlag = true;


	/// <summary>
	/// Every part is built from a 1x1 white texture, so scale alone sets its size.
	/// </summary>
	public									DebugRunCharaHitBox(PorterBaseObj obj){
		m_charaObj = obj;

		m_boxPObj = new TexObj();
		m_boxPObj.load("Graphics/Image/white01.png");
		m_boxPObj.setSize(1, 1);
		m_boxPObj.setCentering(true);
		m_boxPObj.setColor(0.9f, 0.2f, 0.2f, 0.4f);
		m_boxPObj.setCameraTrase(false);

		m_boxRObj = new TexObj();
		m_boxRObj.load("Graphics/Image/white01.png");
		m_boxRObj.setSize(1, 1);
		m_boxRObj.setCentering(true);
		m_boxRObj.setColor(0.9f, 0.2f, 0.2f, 0.4f);
		m_boxRObj.setCameraTrase(false);
		
		m_vtxPObj = new TexObj[4];
		for(int i = 0;i < 4;i++){
			m_vtxPObj[i] = new TexObj();
			m_vtxPObj[i].load("Graphics/Image/white01.png");
			m_vtxPObj[i].setSize(1, 1);
			m_vtxPObj[i].setCentering(true);
			m_vtxPObj[i].setColor(1.0f, 1.0f, 1.0f, 0.4f);
			m_vtxPObj[i].setCameraTrase(false);
			m_vtxPObj[i].setScaleXYZ(16.0f, 16.0f, 1);
		}
	}

	public void				init(){
	}

	public void				exec(){

		StRectF girl = m_charaObj.getRectHitP();
		StRectF rider = m_charaObj.getRectHitR();
		m_riderFlag = m_charaObj.checkRiderHit();

		// Top is greater than bottom here, and the box is centred and scaled to fit: left 10,
		// right 50, bottom 0, top 80 gives centre (30, 40) and size 40 by 80.
		float w = girl.m_right - girl.m_left;
		float h = girl.m_top - girl.m_bottom;

		m_boxPObj.setTransXYZ(girl.m_left + w / 2, girl.m_bottom + h / 2, 0);
		m_boxPObj.setScaleXYZ(w, h, 1);
		m_boxPObj.exec();

		if(m_riderFlag == true)
		{
			w = (rider.m_right - rider.m_left);
			h = (rider.m_top - rider.m_bottom);
			
			m_boxRObj.setTransXYZ(rider.m_left + w / 2, rider.m_bottom + h / 2, 0);
			m_boxRObj.setScaleXYZ(w, h, 1);
			m_boxRObj.exec();
		}

		// Markers go in the order top-left, top-right, bottom-left, bottom-right of the P line
		// vertices.
		if(m_vtxPObj != null){
			m_vtxPObj[0].setTransXYZ(m_charaObj.getLineVtxTL_P().x, m_charaObj.getLineVtxTL_P().y, 0);
			m_vtxPObj[0].exec();
			m_vtxPObj[1].setTransXYZ(m_charaObj.getLineVtxTR_P().x, m_charaObj.getLineVtxTR_P().y, 0);
			m_vtxPObj[1].exec();
			m_vtxPObj[2].setTransXYZ(m_charaObj.getLineVtxBL_P().x, m_charaObj.getLineVtxBL_P().y, 0);
			m_vtxPObj[2].exec();
			m_vtxPObj[3].setTransXYZ(m_charaObj.getLineVtxBR_P().x, m_charaObj.getLineVtxBR_P().y, 0);
			m_vtxPObj[3].exec();
		}
	}

	public void				draw(){
		m_boxPObj.draw();
		if(m_riderFlag == true)
		{
		m_boxRObj.draw();
		}

		if(m_vtxPObj != null){
			m_vtxPObj[0].draw();
			m_vtxPObj[1].draw();
			m_vtxPObj[2].draw();
			m_vtxPObj[3].draw();
		}
	}

	public void				exit(){
	}
}
