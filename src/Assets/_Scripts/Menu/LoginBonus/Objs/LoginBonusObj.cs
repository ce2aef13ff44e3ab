/*
 * Lays out a ten-slot login bonus calendar under a title, marks the days already passed and
 * highlights the current day. setup(day, lb) places a LoginBonusSingleObj at each of ten fixed
 * positions except the current one, plus a claimed marker under each earlier slot. After that, it
 * builds the current slot's two light layers, its own bonus object and a today marker, so these
 * draw above the ring. Like the item window, it starts at zero scale and grows by 0.2 per exec
 * until it reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusObj : BaseObj
{
	//フィールド---
	protected int m_phase=0;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_titleObj;
	protected SS5AnimeObj m_lightBaseObj;
	protected SS5AnimeObj m_lightObj;
	protected List<LoginBonusSingleObj> m_bonusObjList = new List<LoginBonusSingleObj>();
	protected List<SS5AnimeObj> m_noticeObjList = new List<SS5AnimeObj>();
	protected LoginBonusSingleObj m_bonusTodayObj;
	protected SS5AnimeObj m_noticeTodayObj;
	//メソッド-----
	public LoginBonusObj(){}
	public override void init(){}
	public override void exec(){
		switch(m_phase){
		case 0:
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
		// The scale step runs before calcMatrix, so this frame's matrix already uses the grown
		// scale.
		calcMatrix();
		if(m_baseObj!=null){m_baseObj.exec();}
		if(m_titleObj!=null){m_titleObj.exec();}
		for(int i=0;i<m_bonusObjList.Count;i++){m_bonusObjList[i].exec();}
		for(int i=0;i<m_noticeObjList.Count;i++){m_noticeObjList[i].exec();}
		if(m_lightBaseObj!=null){m_lightBaseObj.exec();}
		if(m_lightObj!=null){m_lightObj.exec();}
		if(m_bonusTodayObj!=null){m_bonusTodayObj.exec();}
		if(m_noticeTodayObj!=null){m_noticeTodayObj.exec();}
	}
	public override void draw(){
		if(m_baseObj!=null){m_baseObj.draw();}
		if(m_titleObj!=null){m_titleObj.draw();}
		// All slot frames are drawn before any slot icon, then the claimed markers, and then the
		// current slot's group on top.
		for(int i=0;i<m_bonusObjList.Count;i++){m_bonusObjList[i].drawLogin();}
		for(int i=0;i<m_bonusObjList.Count;i++){m_bonusObjList[i].drawIcon();}
		for(int i=0;i<m_noticeObjList.Count;i++){m_noticeObjList[i].draw();}
		if(m_lightBaseObj!=null){m_lightBaseObj.draw();}
		if(m_lightObj!=null){m_lightObj.draw();}
		if(m_bonusTodayObj!=null){m_bonusTodayObj.draw();}
		if(m_noticeTodayObj!=null){m_noticeTodayObj.draw();}
	}
	public override void exit(){}
	/// <summary>
	/// Takes the day from the record's m_day field and passes the record on.
	/// </summary>
	public void setup(LoginBonus lb){setup(lb.m_day,lb);}
	public void setup(int day,LoginBonus lb=null){
		m_trans.z=-50.0f;
		// day is 1-based and idx is the 0-based slot. idx indexes the ten-entry trans table below,
		// so day 1 means slot 0 at (-136,232).
		int idx = day-1;
		//タイトル
		m_titleObj=new SS5AnimeObj();
		m_titleObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_titleObj.setTransXYZ(0.0f,-96.0f,0.0f);
		m_titleObj.changeSeq(12,false);
		m_titleObj.setParentObj(this);
		//アイコン
		Vector2[] trans={
			new Vector2(-136, 232),
			new Vector2( 136, 232),
			new Vector2( 400, 184),
			new Vector2( 432,   0),
			new Vector2( 400,-184),
			new Vector2( 136,-224),
			new Vector2(-136,-224),
			new Vector2(-400,-184),
			new Vector2(-432,   0),
			new Vector2(-400, 184),
		};
		LoginBonusSingleObj sObj=null;
		// The trans table forms a clockwise ring that starts at the top left. The current slot is
		// skipped here and built last as m_bonusTodayObj.
		for(int i=0;i<10;i++){
			if(i==idx){continue;}
			sObj = new LoginBonusSingleObj();
			sObj.setTransXYZ(trans[i].x,trans[i].y,0.0f);
			// When lb is null, has no map, or the map is not longer than i, the slot is set up
			// without a map entry.
			if(lb!=null&&lb.m_bonusMap!=null&&lb.m_bonusMap.Count>i){
				sObj.setup(i,lb.m_bonusMap[i]);
			}else{
				sObj.setup(i);
			}
			sObj.setParentObj(this);
			m_bonusObjList.Add(sObj);
		}
		//発行済み＋告知
		SS5AnimeObj obj = null;
		// One claimed marker is placed 22 below each earlier slot. For day 4, slots 0, 1 and 2 get
		// markers.
		for(int i=0;i<(day-1);i++)
		{
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/login_bonus.bytes");
			obj.setTransXYZ(trans[i].x,trans[i].y-22.0f,0.0f);
			obj.changeSeq(4,false);
			obj.setParentObj(this);
			m_noticeObjList.Add(obj);
		}
		//光(下)
		m_lightBaseObj=new SS5AnimeObj();
		m_lightBaseObj.load("Graphics/UI/anim/login_bonus.bytes");
		// Both light layers sit 8 below the current slot. Sequence 11 is drawn first, with
		// sequence 10 over it.
		m_lightBaseObj.setTransXYZ(trans[idx].x,trans[idx].y-8.0f,0.0f);
		m_lightBaseObj.changeSeq(11,false);
		m_lightBaseObj.setParentObj(this);
		//光
		m_lightObj=new SS5AnimeObj();
		m_lightObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_lightObj.setTransXYZ(trans[idx].x,trans[idx].y-8.0f,0.0f);
		m_lightObj.changeSeq(10,false);
		m_lightObj.setParentObj(this);
		//アイコン
		m_bonusTodayObj = new LoginBonusSingleObj();
		m_bonusTodayObj.setTransXYZ(trans[idx].x,trans[idx].y,0.0f);
		if(lb!=null&&lb.m_bonusMap!=null&&lb.m_bonusMap.Count>idx){
			m_bonusTodayObj.setup(idx,lb.m_bonusMap[idx]);
		}else{
			m_bonusTodayObj.setup(idx);
		}
		m_bonusTodayObj.setParentObj(this);
		//発行済み(本日)＋告知
		m_noticeTodayObj=new SS5AnimeObj();
		m_noticeTodayObj.load("Graphics/UI/anim/login_bonus.bytes");
		// The today marker sits 64 below the current slot. It is drawn last, above every other
		// part.
		m_noticeTodayObj.setTransXYZ(trans[idx].x,trans[idx].y-64.0f,0.0f);
		m_noticeTodayObj.changeSeq(3,false);
		m_noticeTodayObj.setParentObj(this);
		//基本設定
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
}
