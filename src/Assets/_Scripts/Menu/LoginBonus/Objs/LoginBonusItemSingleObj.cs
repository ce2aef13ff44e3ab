/*
 * Builds and runs one reward row in the login bonus result window. The row has a base plate, a
 * name plate, a count plate, one icon and two text labels, and every plate is loaded from the same
 * login bonus animation file. setup must run first: until then every child is null, so exec only
 * recomputes this object's matrix and draw does nothing. A parent can draw the row in one call
 * with draw, or in three passes with drawLogin, drawIcon and drawFont, so that plates of all rows
 * come before any icon and all icons come before any text.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusItemSingleObj : BaseObj
{
	//フィールド---
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_nameBaseObj;
	protected SS5AnimeObj m_numBaseObj;
	protected FontObj m_nameFontObj;
	protected FontObj m_numFontObj;
	protected List<IconSingle2Obj> m_iconObjList = new List<IconSingle2Obj>();
	//メソッド-----
	public LoginBonusItemSingleObj(){}
	public override void init(){}
	public override void exec(){
		// The matrix is recalculated before the children run, so children parented to this row
		// work from its current transform.
		calcMatrix();
		if(m_baseObj!=null)    {m_baseObj.exec();}
		if(m_nameBaseObj!=null){m_nameBaseObj.exec();}
		if(m_numBaseObj!=null) {m_numBaseObj.exec();}
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].exec();}
		if(m_nameFontObj!=null){m_nameFontObj.exec();}
		if(m_numFontObj!=null) {m_numFontObj.exec();}
	}
	public override void draw(){
		if(m_baseObj!=null)    {m_baseObj.draw();}
		if(m_nameBaseObj!=null){m_nameBaseObj.draw();}
		if(m_numBaseObj!=null) {m_numBaseObj.draw();}
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].drawIcon();}
		if(m_nameFontObj!=null){m_nameFontObj.draw();}
		if(m_numFontObj!=null) {m_numFontObj.draw();}
	}
	public override void exit(){}
	public void drawLogin(){
		if(m_baseObj!=null)    {m_baseObj.draw();}
		if(m_nameBaseObj!=null){m_nameBaseObj.draw();}
		if(m_numBaseObj!=null) {m_numBaseObj.draw();}
	}
	public void drawIcon(){
		for(int i=0;i<m_iconObjList.Count;i++){m_iconObjList[i].drawIcon();}
	}
	public void drawFont(){
		if(m_nameFontObj!=null){m_nameFontObj.draw();}
		if(m_numFontObj!=null) {m_numFontObj.draw();}
	}
	public void setup(int id,int num){
		int type = 0;
		string name = string.Empty;
		// The entry kind comes from the digits above the lowest seven. For example,
		// 10000102/10000000 = 1 selects the porter table, and 20000102 gives 2, which selects the
		// rider table. Any other quotient, including 0, falls through to the item table. If the
		// lookup returns null, name stays empty.
		type = id/10000000;
		if(type==1){
			PorterData porter = DatabaseManager.getPorter(id);
			if(porter!=null) {name = porter.m_name;}
		}else
		if(type==2){
			RiderData rider = DatabaseManager.getRider(id);
			if(rider!=null) {name = rider.m_name;}
		}else{
			ItemData item = DatabaseManager.getItem(id);
			if(item!=null) {name = item.m_name;}
		}
		// The three plates are children of this row, so they follow its transform. Sequences 8, 7
		// and 6 choose which part of the shared animation file each plate shows.
		m_baseObj=new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
		m_baseObj.changeSeq(8,false);
		m_baseObj.setParentObj(this);
		m_nameBaseObj=new SS5AnimeObj();
		m_nameBaseObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_nameBaseObj.setTransXYZ(80.0f,32.0f,0.0f);
		m_nameBaseObj.changeSeq(7,false);
		m_nameBaseObj.setUVSqueezeFlag(true,1.0f);
		m_nameBaseObj.setParentObj(this);
		m_numBaseObj=new SS5AnimeObj();
		m_numBaseObj.load("Graphics/UI/anim/login_bonus.bytes");
		m_numBaseObj.setTransXYZ(236.0f,-32.0f,0.0f);
		m_numBaseObj.changeSeq(6,false);
		m_numBaseObj.setUVSqueezeFlag(true,1.0f);
		m_numBaseObj.setParentObj(this);
		IconSingle2Obj iconObj=null;
		// The loop runs exactly once, creating a single icon at the left end of the row.
		for(int i=0;i<1;i++){
			iconObj = new IconSingle2Obj();
			iconObj.setTransXYZ(-214.0f,0.0f,0.0f);
			iconObj.setupSimple(id);
			iconObj.setParentObj(this);
			m_iconObjList.Add(iconObj);
		}
		m_nameFontObj=new FontObj();
		m_nameFontObj.setTransXYZ(-176.0f,4.0f,0.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		// The name label is parented to the name plate, not the row, so its offset (-176,4) is
		// measured from the plate at (80,32). setStrWidthLimit caps its width at 352.
		m_nameFontObj.setParentObj(m_nameBaseObj);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setStrWidthLimit(352.0f);
		m_nameFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_nameFontObj.text(name);
		m_numFontObj=new FontObj();
		m_numFontObj.setTransXYZ(0.0f,2.0f,0.0f);
		m_numFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_numFontObj.setParentObj(m_numBaseObj);
		m_numFontObj.setSize(20);
		m_numFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		// The count is shown as the number followed by the 個 counter suffix, so num 3 shows "3個".
		m_numFontObj.text(num.ToString()+"個");
	}
}
