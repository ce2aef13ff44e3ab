/*
 * Builds the gacha lineup page top-down. Each rarity gets a heading and a 7-column grid of
 * character icons, with a badge on high-probability or limited ids. Below the grids come an
 * explanation block, two info buttons and, when the content is taller than 640, a vertical scroll
 * that becomes this object's parent. setup must run before exec or draw, because both iterate the
 * lists it creates. checkTouchIcon records the id of a tapped icon for getTouchIconID.
 */
using System.Collections.Generic;
using UnityEngine;

//
// ガチャ用
//	

public class GachaLineupObj : BaseObj
{
	/// <summary>
	/// Holds the id from the last successful checkTouchIcon call; otherwise it keeps its previous
	/// value.
	/// </summary>
	protected int m_touchID;
	protected List<GachaLineupRarity>m_lineupList;
	/// <summary>
	/// Both id lists may be null, which checkHighProb and checkLimnited treat as empty.
	/// </summary>
	protected List<int>m_highProbList;
	protected List<int>m_limitedList;
	protected List<GachaLineupRarityObj>m_rarityObjList;
	protected List<IconSingleObj>m_iconObjList;
	protected List<SS5AnimeObj>m_iconSpObjList;
	protected GachalineupExObj m_exObj;
	protected ButtonBaseObj m_iconControllButton;
	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];
	protected ScrollBaseObj m_scrollObj;

	// 初期化
	public override void init()
	{
	}
	
	// 毎フレーム毎の処理
	public override void exec()
	{
		// When a scroll exists it is this object's parent, so it runs before calcMatrix and the
		// content uses this frame's scroll offset.
		if(m_scrollObj != null){
			m_scrollObj.exec();
		}
		calcMatrix();
		
		for(int i=0;i<m_rarityObjList.Count;i++){
			m_rarityObjList[i].exec();
		}
		for(int i=0;i<m_iconObjList.Count;i++){
			m_iconObjList[i].exec();
		}
		for(int i=0;i<m_iconSpObjList.Count;i++){
			m_iconSpObjList[i].exec();
		}
		if(m_exObj != null){
			m_exObj.exec();
		}
		if(m_buttonObj[0] != null){
			m_buttonObj[0].exec();
		}
		if(m_buttonObj[1] != null){
			m_buttonObj[1].exec();
		}
	}
	
	// 描画
	public override void draw()
	{
		for(int i=0;i<m_rarityObjList.Count;i++){
			m_rarityObjList[i].draw();
		}
		for(int i=0;i<m_iconObjList.Count;i++){
			m_iconObjList[i].drawIcon();
		}
		for(int i=0;i<m_iconSpObjList.Count;i++){
			m_iconSpObjList[i].draw();
		}
		if(m_exObj != null){
			m_exObj.draw();
		}
		if(m_buttonObj[0] != null){
			m_buttonObj[0].draw();
		}
		if(m_buttonObj[1] != null){
			m_buttonObj[1].draw();
		}
		// The scroll is drawn after all content.
		if(m_scrollObj != null){
			m_scrollObj.draw();
		}
	}
		
	// 解放
	public override void exit()
	{
	}
	
	//
	// セットアップ
	//
	public void setup(List<GachaLineupRarity>list, List<int>highProbList, List<int>limitedList)
	{
		m_highProbList = highProbList;
		m_limitedList = limitedList;
		m_lineupList = list;
	
		// List.Sort sorts in place, so the caller's list is reordered: highest rarity first for
		// the grid, and then ascending at the later sort.
		m_lineupList.Sort(sortRarityList);

		// yy is the running top of the next element. Each heading sits at yy, and its icons start
		// 80 below it.
		float yy = -136;
		m_rarityObjList = new List<GachaLineupRarityObj>();
		m_iconObjList = new List<IconSingleObj>();
		m_iconSpObjList = new List<SS5AnimeObj>();
		GachaLineupRarityObj rarityObj = null;
		IconSingleObj iconObj = null;
		SS5AnimeObj spObj = null;
		for(int i=0;i<m_lineupList.Count;i++){
			rarityObj = new GachaLineupRarityObj();
			rarityObj.setTransTopXYZ(-120, yy, 0);
			rarityObj.setup(m_lineupList[i].m_rarity);
			rarityObj.setParentObj(this);
			m_rarityObjList.Add(rarityObj);
			
			yy -= 80;
		
			// Within a rarity, limited ids come first, then high-probability ids, then the rest by
			// ascending id.
			m_lineupList[i].m_idList.Sort(sortIDList);
			for(int j=0;j<m_lineupList[i].m_idList.Count;j++){
				iconObj = new IconSingleObj();
				// Seven columns 134 apart starting at x -402, with rows 116 apart. For example, j
				// = 9 is column 2 (x -134) in row 1 (yy - 116).
				iconObj.setTransTopXYZ(-402+(j%7)*134, yy-(j/7)*116, 0);
				iconObj.setupSimple(m_lineupList[i].m_idList[j]);
				iconObj.setParentObj(this);
				m_iconObjList.Add(iconObj);
				
				// High probability wins: an id in both lists gets only the frame 0 badge. The
				// badge is parented to its icon, 44 below it.
				if(checkHighProb(m_lineupList[i].m_idList[j])){
					spObj = new SS5AnimeObj();
					spObj.load("Graphics/UI/anim/gacha.bytes");
					spObj.setTransXYZ(0,-44,0);
					spObj.changeSeq2(25,0);
					spObj.setParentObj(iconObj);
					m_iconSpObjList.Add(spObj);				
				} else if(checkLimnited(m_lineupList[i].m_idList[j])){
					spObj = new SS5AnimeObj();
					spObj.load("Graphics/UI/anim/gacha.bytes");
					spObj.setTransXYZ(0,-44,0);
					spObj.changeSeq2(25,1);
					spObj.setParentObj(iconObj);
					m_iconSpObjList.Add(spObj);				
				}
			}
			// Moves past all rows of this rarity: (count-1)/7 extra rows plus one. For 8 ids that
			// is 116 + 116 = 232. For 0 ids, integer division gives 0, so only 116.
			yy -= ((m_lineupList[i].m_idList.Count-1)/7)*116;
			yy -= 116;
		}
		
		// Any earlier control button is unregistered before a new one replaces it; its isActive
		// state gates checkTouchIcon.
		if (m_iconControllButton != null) {
			m_iconControllButton.registOut();
			m_iconControllButton = null;
		}
		m_iconControllButton = new ButtonBaseObj();
		m_iconControllButton.regist("アイコン詳細");
		
		m_lineupList.Sort(sortRarityList2);
		yy -= 192;
		m_exObj = new GachalineupExObj();
		m_exObj.setup(m_lineupList);
		m_exObj.setTransTopXYZ(0,yy, 0);
		m_exObj.setParentObj(this);
		
		// After this step, the buttons at yy+348 end up 52 above the explanation block's origin.
		yy -= 296;
		m_buttonObj[0] = new MenuButtonObj();
		m_buttonObj[0].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[0].setTransXYZ(-160, yy+348, 0);
		m_buttonObj[0].changeSeq2(9, 0);
		m_buttonObj[0].setSize(176, 64);
		// Touches above TOP-108 are ignored for these buttons.
		m_buttonObj[0].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[0].regist("特定商取引");
		m_buttonObj[0].setParentObj(this);
		m_buttonObj[1] = new MenuButtonObj();
		m_buttonObj[1].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[1].setTransXYZ(160, yy+348, 0);
		m_buttonObj[1].changeSeq2(9, 1);
		m_buttonObj[1].setSize(240, 36);
		m_buttonObj[1].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP-108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[1].regist("資金決済法");
		m_buttonObj[1].setParentObj(this);
		yy -= 64;
		
		// The scroll range is the overflow past 640. For example, yy = -1000 gives 360. Parenting
		// this object to the scroll moves all content with it.
		if(yy < -640){
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP-88, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			m_scrollObj.setVirtical(StMath.abs(yy)-640, 0);
			m_scrollObj.regist("ステージセレクト");
			m_scrollObj.createBarV(496);
			m_scrollObj.setBarTrans(532, -40, 0);
			setParentObj(m_scrollObj);
		}
	}
	
	public bool checkTouchIcon()
	{
		// Touches whose press or release y is above TOP-88 are rejected, which matches the top of
		// the scroll's touch area. The first icon that reports a tap wins.
		if(!m_iconControllButton.isActive())return(false);
		
		Vector2 pos = StTouch.getTriggerPos(0);
		Vector2 pos2 = StTouch.getReleasePos(0);
		
		if(pos.y > DisplayPos.TOP-88 || pos2.y > DisplayPos.TOP-88)return(false);
		
		for(int i=0;i<m_iconObjList.Count;i++){
			if(m_iconObjList[i].checkTouchTriggerRelease()){
				m_touchID = m_iconObjList[i].getID();
				return(true);
			}
		}
		return(false);
	}
	
	public int getTouchIconID()
	{
		return(m_touchID);
	}
	
	/// <summary>
	/// A linear search; a null list returns false.
	/// </summary>
	public bool checkLimnited(int id)
	{
		if(m_limitedList == null)return(false);
		for(int i=0;i<m_limitedList.Count;i++){
			if(id == m_limitedList[i])return(true);
		}
		return(false);
	}
	
	public bool checkHighProb(int id)
	{
		if(m_highProbList == null)return(false);
		
		for(int i=0;i<m_highProbList.Count;i++){
			if(id == m_highProbList[i])return(true);
		}
		return(false);
	}
	
	/// <summary>
	/// Orders higher rarity first; sortRarityList2 is the ascending counterpart.
	/// </summary>
	public int sortRarityList(GachaLineupRarity data1, GachaLineupRarity data2)
	{
		if(data1.m_rarity > data2.m_rarity)return(-1);
		if(data1.m_rarity < data2.m_rarity)return(1);
		return(0);
	}
	
	public int sortRarityList2(GachaLineupRarity data1, GachaLineupRarity data2)
	{
		if(data1.m_rarity > data2.m_rarity)return(1);
		if(data1.m_rarity < data2.m_rarity)return(-1);
		return(0);
	}
	
	/// <summary>
	/// Each rule decides only when exactly one of the two ids has the property, and plain id order
	/// breaks the remaining ties.
	/// </summary>
	public int sortIDList(int data1, int data2)
	{
		if(checkLimnited(data1) && !checkLimnited(data2))return(-1);
		if(!checkLimnited(data1) && checkLimnited(data2))return(1);
		if(checkHighProb(data1) && !checkHighProb(data2))return(-1);
		if(!checkHighProb(data1) && checkHighProb(data2))return(1);
		if(data1 < data2)return(-1);
		if(data1 > data2)return(1);
		return(0);
	}
}
