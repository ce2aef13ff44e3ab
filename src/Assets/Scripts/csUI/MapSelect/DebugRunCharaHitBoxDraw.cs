/*
 * A container that runs exec and draw on every registered hit box overlay in the order they were
 * added; add wraps a character in a new overlay.
 */
using System.Collections.Generic;

public class DebugRunCharaHitBoxDraw : BaseObj{
	
	public List<DebugRunCharaHitBox> m_charaHBList = new List<DebugRunCharaHitBox>();

	
	public								DebugRunCharaHitBoxDraw(){
	}
	
	public override void				init(){
	}
	
	public override void				exec(){
		for(int i = 0;i < m_charaHBList.Count;i++){
			m_charaHBList[i].exec();
		}
	}
	
	public override void				draw(){
		for(int i = 0;i < m_charaHBList.Count;i++){
			m_charaHBList[i].draw();
		}
	}
	
	public override void				exit(){
	}
	
	public void							add(PorterBaseObj obj){
		DebugRunCharaHitBox i = new DebugRunCharaHitBox(obj);
		m_charaHBList.Add(i);
	}

}
