/*
 * Builds and runs a row of reward items for the ranking screen. Each item has an icon, a count
 * plate and an "xN" label, and the row can also have a background, a receive button, "received"
 * overlays and a reward-limit panel. setupReceive, setupRankNow or setup fill the fields, and exec
 * and draw then visit each part every frame, skipping any that were never created. draw renders
 * everything, while drawRanking, drawIcon, drawFont and drawRanking2 render subsets so a caller
 * can layer several rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingMyRewardObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected MenuButtonObj m_receiveButtonObj;
	protected List<SS5AnimeObj> m_numBaseObjList;
	protected List<IconSingleObj> m_iconObjList;
	/// <summary>
	/// Filled only by setupReceive when rewardFlag is nonzero, with one overlay per icon.
	/// </summary>
	protected List<SS5AnimeObj> m_receivedObjList;
	
	protected List<FontObj> m_numFontObjList;
	
	/// <summary>
	/// Created only when rewardFlag is 0 and the ranking category is N.
	/// </summary>
	protected RankingRewardLimitObj m_rewardLimitObj;
	
	public RankingMyRewardObj()
	{
	}
	
	public override void init ()
	{
	}
	
	public override void exec()
	{
		// calcMatrix runs before any child's exec, so children parented to this object run after
		// its matrix is recalculated.
		calcMatrix();
		
		if(m_baseObj != null){
			m_baseObj.exec();
		}
		
		if(m_numBaseObjList != null){
			for(int i = 0; i < m_numBaseObjList.Count; i++){
				m_numBaseObjList[i].exec();
			}
		}
		
		if(m_iconObjList != null){
			for(int i = 0; i < m_iconObjList.Count; i++){
				m_iconObjList[i].exec();
			}
		}
		
		if(m_numFontObjList != null){
			for(int i = 0; i < m_numFontObjList.Count; i++){
				m_numFontObjList[i].exec();
			}
		}
		
		if(m_receiveButtonObj != null){
			m_receiveButtonObj.exec();
		}
		
		if(m_receivedObjList != null){
			for(int i = 0; i < m_receivedObjList.Count; i++){
				m_receivedObjList[i].exec();
			}
		}
		
		if(m_rewardLimitObj != null){
			m_rewardLimitObj.exec();
		}
	}
	
	public override void draw()
	{
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		
		if(m_numBaseObjList != null){
			for(int i = 0; i < m_numBaseObjList.Count; i++){
				m_numBaseObjList[i].draw();
			}
		}
		
		if(m_iconObjList != null){
			for(int i = 0; i < m_iconObjList.Count; i++){
				m_iconObjList[i].drawIcon();
			}
		}
		
		if(m_numFontObjList != null){
			for(int i = 0; i < m_numFontObjList.Count; i++){
				m_numFontObjList[i].draw();
			}
		}
		
		if(m_receiveButtonObj != null){
			m_receiveButtonObj.draw();
		}
		
		if(m_receivedObjList != null){
			for(int i = 0; i < m_receivedObjList.Count; i++){
				m_receivedObjList[i].draw();
			}
		}
		
		if(m_rewardLimitObj != null){
			m_rewardLimitObj.draw();
		}
	}
	
	public override void exit()
	{		
	}

	/// <summary>
	/// Draws the receive button and count plates only; the background, icons, labels and overlays
	/// come from the other draw methods.
	/// </summary>
	public void drawRanking()
	{
		if(m_receiveButtonObj != null){
			m_receiveButtonObj.draw();
		}
		
		if(m_numBaseObjList != null){
			for(int i = 0; i < m_numBaseObjList.Count; i++){
				m_numBaseObjList[i].draw();
			}
		}
	}
	
	public void drawIcon()
	{
		if(m_iconObjList != null){
			for(int i = 0; i < m_iconObjList.Count; i++){
				m_iconObjList[i].drawIcon();
			}
		}
	}
	
	public void drawFont()
	{
		if(m_numFontObjList != null){
			for(int i = 0; i < m_numFontObjList.Count; i++){
				m_numFontObjList[i].draw();
			}
		}
	}
	
	public void drawRanking2()
	{
		if(m_receivedObjList != null){
			for(int i = 0; i < m_receivedObjList.Count; i++){
				m_receivedObjList[i].draw();
			}
		}
		
		if(m_rewardLimitObj != null){
			m_rewardLimitObj.draw();
		}
	}
	
	/// <summary>
	/// Replaces all three item lists on each call, so a second call drops the earlier items. Items
	/// sit 128 units apart starting at x -260, so item 2 lands at -260 + 256 = -4; icons are at y
	/// 18, plates at y -54 and labels at y -52.
	/// </summary>
	public void setup(RankingRewardData rewardData, float offsetY = 0.0f)
	{
		m_iconObjList = new List<IconSingleObj>();
		m_numBaseObjList = new List<SS5AnimeObj>();
		m_numFontObjList = new List<FontObj>();
		IconSingleObj iconObj = null;
		SS5AnimeObj numBaseObj = null;
		FontObj numFontObj = null;

		// With no reward data, six placeholder items with icon ID 0 and the label "x1" fill the
		// row.
		if(rewardData == null){
			for(int i = 0; i < 6; i++){
				iconObj = new IconSingleObj();
				iconObj.setTransXYZ(-260.0f + (i * 128), 18.0f, 0.0f);
				iconObj.setupSimple(0);
				iconObj.setParentObj(this);
				m_iconObjList.Add(iconObj);
				
				numBaseObj = new SS5AnimeObj();
				numBaseObj.load("Graphics/UI/anim/ranking.bytes");
				numBaseObj.setTransXYZ(-260.0f + (i * 128), -54.0f, 0.0f);
				numBaseObj.changeSeq(18, false);
				numBaseObj.setParentObj(this);
				m_numBaseObjList.Add(numBaseObj);
				
				numFontObj = new FontObj();
				numFontObj.setTransXYZ(-260.0f + (i * 128), -52.0f, 0.0f);
				numFontObj.setSize(18);
				numFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				numFontObj.text("x1");
				numFontObj.setPlacement(FontObj.PLACE.CENTER);
				numFontObj.setParentObj(this);
				m_numFontObjList.Add(numFontObj);
			}
		}
		else{
			// One item per entry of m_id; m_num is indexed with the same i, so it must hold at
			// least as many entries.
			for(int i = 0; i < rewardData.m_id.Count; i++){
				iconObj = new IconSingleObj();
				iconObj.setTransXYZ(-260.0f + (i * 128), 18.0f, 0.0f);
				iconObj.setupSimple(rewardData.m_id[i]);
				iconObj.setParentObj(this);
				m_iconObjList.Add(iconObj);
				
				numBaseObj = new SS5AnimeObj();
				numBaseObj.load("Graphics/UI/anim/ranking.bytes");
				numBaseObj.setTransXYZ(-260.0f + (i * 128), -54.0f, 0.0f);
				numBaseObj.changeSeq(18, false);
				numBaseObj.setParentObj(this);
				m_numBaseObjList.Add(numBaseObj);
				
				numFontObj = new FontObj();
				numFontObj.setTransXYZ(-260.0f + (i * 128), -52.0f, 0.0f);
				numFontObj.setSize(18);
				numFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				numFontObj.text("x" + rewardData.m_num[i].ToString());
				numFontObj.setPlacement(FontObj.PLACE.CENTER);
				numFontObj.setParentObj(this);
				m_numFontObjList.Add(numFontObj);
			}
		}
	}
	
	/// <summary>
	/// A null rankingData leaves rewardData null and yields the placeholder row over background
	/// frame 8.
	/// </summary>
	public void setupReceive(RankingData rankingData)
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.changeSeq(8, false);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);
		
		RankingRewardData rewardData = null;
		int rewardFlag = 0;
		
		if(rankingData != null){
			rewardData = rankingData.m_reward;
			rewardFlag = rankingData.m_rewardFlag;
		}
		
		if(rewardData != null){
			// A flag of 0 adds the receive button at x -380, accepting touches only inside the
			// restricted rectangle.
			if(rewardFlag == 0){
				setup(rewardData);
			
				m_receiveButtonObj = new MenuButtonObj();
				m_receiveButtonObj.load("Graphics/UI/anim/ranking.bytes");
				m_receiveButtonObj.setTransXYZ(-380.0f, 0.0f, 0.0f);
				m_receiveButtonObj.changeSeq(7);
				m_receiveButtonObj.setSize(100.0f, 70.0f);
				m_receiveButtonObj.setParentObj(this);
				m_receiveButtonObj.regist("報酬受け取り");
				m_receiveButtonObj.setTouchAreaRestrict(-568.0f, DisplayPos.TOP - 96.0f, 568.0f, DisplayPos.BOTTOM);
			
				if(RankingSceneManager.m_category == RankingSceneManager.CATEGORY.N){
					m_rewardLimitObj = new RankingRewardLimitObj();
					m_rewardLimitObj.setTransX(60.0f);
					m_rewardLimitObj.setup(0);
					m_rewardLimitObj.setParentObj(this);
				}
			}
			else{
				// Any nonzero flag puts a seq 21 overlay on each icon at offset (0, 0, 0), so the
				// overlay moves with its icon. The overlays are built after setup because they
				// need the icons.
				setup(rewardData);
				
				if(m_iconObjList != null && m_iconObjList.Count > 0){
					m_receivedObjList = new List<SS5AnimeObj>();
					SS5AnimeObj receivedObj = null;
					
					for(int i = 0; i < m_iconObjList.Count; i++){
						receivedObj = new SS5AnimeObj();
						receivedObj.load("Graphics/UI/anim/ranking.bytes");
						receivedObj.setTransXYZ(0.0f, 0.0f, 0.0f);
						receivedObj.changeSeq(21, false);
						receivedObj.setParentObj(m_iconObjList[i]);
						m_receivedObjList.Add(receivedObj);
					}
				}
			}
		}
		else{
			setup(rewardData);
		}
	}
	
	/// <summary>
	/// Gives the same item row as setup over background frame 9, with no button, overlays or limit
	/// panel.
	/// </summary>
	public void setupRankNow(RankingRewardData rewardData)
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.changeSeq(9, false);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);

		setup(rewardData);
	}
	
	/// <summary>
	/// Returns the ID of the first icon that reports a long touch, or -1 if none does. setup must
	/// have run first, because m_iconObjList is read without a null check.
	/// </summary>
	public int getTouchIconID()
	{
		for(int i = 0; i < m_iconObjList.Count; i++){
			if(m_iconObjList[i].checkLongTouch()){
				return(m_iconObjList[i].getID());
			}
		}
		
		return(-1);
	}
}
