/*
 * Shows the popup listing the items received for a login. It contains a dimming filter, a window
 * frame, a title, a consecutive-day counter made of two label pieces around a number, two reward
 * rows and a touch prompt. setup builds every child from a LoginBonus record and sets the window
 * scale to zero. exec then grows the scale in phase 0 until it reaches 1, after which the touch
 * prompt is allowed to draw. Rows are drawn in three passes, so the plates, icons and text of both
 * rows layer correctly.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusItemWindowObj : BaseObj
{
	//フィールド---
	protected int m_phase=0;
	protected TexObj m_filterObj;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_titleObj;
	protected SS5AnimeObj m_loginObj;
	protected SS5AnimeObj m_login2Obj;
	protected NumObj m_loginNumObj;
	protected SS5AnimeObj m_touchObj;
	protected List<LoginBonusItemSingleObj> m_itemObjList = new List<LoginBonusItemSingleObj>();
	//メソッド-----
	public LoginBonusItemWindowObj(){}
	public override void init(){}
	public override void exec(){
		switch(m_phase){
		case 0:
			// Starting from 0, the scale grows by 0.2 per call and reaches 1.0 after about five
			// calls. It is then clamped to exactly 1.0 and m_phase becomes 1. No case handles
			// phase 1, so the scale is not touched again.
			m_scale.x+=0.2f;
			m_scale.y+=0.2f;
			if(m_scale.x>=1.0f)
			{
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				m_phase++;
			}
			break;
		}
		calcMatrix();
		if(m_filterObj!=null) {m_filterObj.exec();}
		if(m_baseObj!=null)   {m_baseObj.exec();}
		if(m_titleObj!=null)  {m_titleObj.exec();}
		if(m_loginObj!=null)  {m_loginObj.exec();}
		if(m_login2Obj!=null) {m_login2Obj.exec();}
		if(m_loginNumObj!=null){m_loginNumObj.exec();}
		if(m_touchObj!=null)  {m_touchObj.exec();}
		for(int i=0;i<m_itemObjList.Count;i++){m_itemObjList[i].exec();}
	}
	public override void draw(){
		if(m_filterObj!=null) {m_filterObj.draw();}
		if(m_baseObj!=null)   {m_baseObj.draw();}
		if(m_titleObj!=null)  {m_titleObj.draw();}
		if(m_loginObj!=null)  {m_loginObj.draw();}
		if(m_login2Obj!=null) {m_login2Obj.draw();}
		if(m_loginNumObj!=null){m_loginNumObj.draw();}
		// The prompt stays hidden while the window is still growing in phase 0.
		if(m_touchObj!=null &&m_phase!=0){m_touchObj.draw();}
		for(int i=0;i<m_itemObjList.Count;i++){m_itemObjList[i].drawLogin();}
		for(int i=0;i<m_itemObjList.Count;i++){m_itemObjList[i].drawIcon();}
		for(int i=0;i<m_itemObjList.Count;i++){m_itemObjList[i].drawFont();}
	}
	public override void exit(){}
	public void setup(LoginBonus bonus){
		// The filter uses this same z. It has no parent, and it scales a 1x1 texture to a centred
		// 1136 by 900 black quad at 40% alpha behind the window.
		m_trans.z = -60.0f;
		m_filterObj=new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setTransZ(m_trans.z);
		m_filterObj.setScaleXYZ(1136.0f,900.0f,0.0f);
		m_filterObj.setColor(0.0f,0.0f,0.0f,0.4f);
		m_filterObj.setCentering(true);
		m_baseObj=new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
		m_baseObj.changeSeq(9,false);
		m_baseObj.setParentObj(this);
		// padX moves the whole login counter group 256 units to the right.
		float padX=128.0f*2.0f;
		m_loginObj=new SS5AnimeObj();
		m_loginObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_loginObj.setTransXYZ(-224.0f+padX,128.0f,0.0f);
		m_loginObj.changeSeq(0,false);
		m_loginObj.setParentObj(this);
		m_login2Obj=new SS5AnimeObj();
		m_login2Obj.load("Graphics/UI/anim/login_bonus.bytes");
		m_login2Obj.setTransXYZ(0.0f+padX,128.0f,0.0f);
		m_login2Obj.changeSeq2(0,1,false);
		m_login2Obj.setParentObj(this);
		// num is the consecutive-day count. It feeds the number display and decides the label
		// spacing below.
		int num = bonus.m_cday;
		m_loginNumObj=new NumObj(4,24.0f);
		m_loginNumObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_loginNumObj.setNumTransXYZ(-86.0f+padX,128.0f,0.0f);
		m_loginNumObj.setNumSeq(1);
		m_loginNumObj.setNum(num,true);
		m_loginNumObj.setPlacement(NumObj.PLACEMENT.CENTER);
		m_loginNumObj.setParentObj(this);
		m_titleObj=new SS5AnimeObj();
		m_titleObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_titleObj.setTransXYZ(-176.0f,128.0f,0.0f);
		m_titleObj.changeSeq(2,false);
		m_titleObj.setParentObj(this);
		// The two label pieces are moved outward by 12 for each extra digit so they hug the
		// centred number. For example, num 7 places them at -188+256=68 and -36+256=220. From 1000
		// upward no branch matches, and the first positions, -224 and 0 plus padX, are kept.
		if(num<10){
			m_loginObj.setTransXYZ(-188.0f+padX,128.0f,0.0f);
			m_login2Obj.setTransXYZ(-36.0f+padX,128.0f,0.0f);
		}else
		if(num<100){
			m_loginObj.setTransXYZ(-200.0f+padX,128.0f,0.0f);
			m_login2Obj.setTransXYZ(-24.0f+padX,128.0f,0.0f);
		}else
		if(num<1000){
			m_loginObj.setTransXYZ(-212.0f+padX,128.0f,0.0f);
			m_login2Obj.setTransXYZ(-12.0f+padX,128.0f,0.0f);
		}
		//アイコン
		LoginBonusItemSingleObj sObj=null;
		// Two rows 132 apart are built: item1 at y 32 and item2 at y -100. Both are parented to
		// the frame m_baseObj rather than to the window.
		for(int i=0;i<2;i++){
			sObj = new LoginBonusItemSingleObj();
			sObj.setTransXYZ(0.0f,32.0f-i*132,0.0f);
			if(i==0){
				sObj.setup(bonus.m_item1,bonus.m_item1Num);
			}else{
				sObj.setup(bonus.m_item2,bonus.m_item2Num);
			}
			sObj.setParentObj(m_baseObj);
			m_itemObjList.Add(sObj);
		}
		//キュー生成
		m_touchObj=new SS5AnimeObj();
		m_touchObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_touchObj.setTransBottomXYZ(0.0f,80.0f,m_trans.z);
		m_touchObj.changeSeq(13,false);
		//基本設定
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
}
