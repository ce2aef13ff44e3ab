/*
 * Draws one calendar slot: a base frame chosen by slot index and two item icons parented to that
 * frame. setup must run before exec or draw do anything beyond computing this object's matrix.
 * drawLogin and drawIcon split the draw so a parent can draw every slot's frame before any icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusSingleObj : BaseObj
{
	//フィールド---
	protected LoginBonusMapSingle m_mapSingle;
	protected SS5AnimeObj m_baseObj;
	protected List<IconSingleObj> m_iconObjList = new List<IconSingleObj>();
	//メソッド-----
	public LoginBonusSingleObj(){}
	public override void init(){}
	public override void exec(){
		calcMatrix();
		if(m_baseObj!=null){m_baseObj.exec();}
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].exec();}
	}
	public override void draw(){
		if(m_baseObj!=null){m_baseObj.draw();}
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].drawIcon();}
	}
	public override void exit(){}
	public void drawLogin(){
		if(m_baseObj!=null){m_baseObj.draw();}
	}
	public void drawIcon(){
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].drawIcon();}
	}
	public void setup(int idx,LoginBonusMapSingle mapS = null){
		m_baseObj=new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
		// changeSeq2(14, idx) picks this slot's frame variant from the shared animation file.
		m_baseObj.changeSeq2(14,idx,false);
		m_baseObj.setParentObj(this);
		// Without a map entry both ids stay 0, and two icons are still built with id 0.
		int[] idList = new int[2];
		if(mapS!=null)
		{
			idList[0] = mapS.m_item1;
			idList[1] = mapS.m_item2;
		}
		// num is fixed at 2, so the single-icon branch is never taken. The icons land at x -54 and
		// 54, 22 below the frame.
		int num=2;
		IconSingleObj iconObj=null;
		for(int i=0;i<num;i++){
			iconObj = new IconSingleObj();
			if(num==1){iconObj.setTransXYZ(0.0f,-22.0f,0.0f);}
			else      {iconObj.setTransXYZ(-54.0f+i*108,-22.0f,0.0f);}
			iconObj.setupSimple(idList[i]);
			iconObj.setParentObj(m_baseObj);
			m_iconObjList.Add(iconObj);
		}
	}
}
