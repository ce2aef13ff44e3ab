/*
 * Shows a modal window that lists the player's runner and every ghost runner. open puts the button
 * and scroll managers to sleep, saves their lists under one key, resets them, removes the side
 * menu and builds the window. close undoes those steps in reverse order and deletes the saved
 * lists. While the window is open, exec grows the window's scale and collects the return string of
 * the runner entry that was touched. draw draws all entries one layer at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreparationRunnerWindowObj : BaseObj {
	
	protected int m_team;
	
	protected string m_returnStr;
	
	protected TexObj m_filterObj = null;
	
	protected SS5AnimeObj m_baseObj = null;
	
	protected MenuButtonObj m_buttonCloseObj = null;
	
	/// <summary>
	/// Index 0 is always the player's runner. Index i of 1 or more holds ghost i-1, so getPorter,
	/// getRider and getGhostUserData use that numbering. setup appends entries and does not clear
	/// the list.
	/// </summary>
	protected List<PreparationRunnerPairObj> m_runnerList = new List<PreparationRunnerPairObj>();
	
	public PreparationRunnerWindowObj () {

	}
	
	public override void init() {
	}
	
	public override void exec() {
		
		// ボタンの結果取得
		m_returnStr = null;
		// If more than one entry reports a string in the same frame, the one with the highest
		// index wins.
		for (int i=0; i<m_runnerList.Count; i++) {
			if (m_runnerList[i].getReturnStr() != null) {
				m_returnStr = m_runnerList[i].getReturnStr();
			}
		}
		
		// 表示位置山
		if (m_scale.x < 1) {
			m_scale.x += 0.2f;
			if (m_scale.x > 1) {
				m_scale.x = 1;
			}
			
			m_scale.y = m_scale.x;
		}
		
		calcMatrix();
		
		if (m_filterObj != null) {
			m_filterObj.exec();
		}
		
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		
		if (m_buttonCloseObj != null) {
			m_buttonCloseObj.exec();
		}
		
		if (m_runnerList != null) {
			for(int i=0;i < m_runnerList.Count;i++) {
				m_runnerList[i].exec();
			}
		}
	}
	
	public override void draw() {
		
		if (m_filterObj != null) {
			m_filterObj.draw();
		}
		
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		
		if (m_buttonCloseObj != null) {
			m_buttonCloseObj.draw();
		}
		
		// Draws each layer for every entry before starting the next layer, so one runner's fonts
		// and icons never end up under another runner's background.
		if (m_runnerList != null) {
			for(int i=0;i < m_runnerList.Count;i++) {
				m_runnerList[i].drawPre();
			}
			
			for(int i=0;i < m_runnerList.Count;i++) {
				m_runnerList[i].drawIcon();
			}
			
			for(int i=0;i < m_runnerList.Count;i++) {
				m_runnerList[i].drawIconParts();
			}
			
			for(int i=0;i < m_runnerList.Count;i++) {
				m_runnerList[i].drawFont();
			}
		}
	}
	
	
	public override void exit() {
	}
	
	public void setup(int team = 0) {
		
		m_scale.x = 0;
		
		// 黒くする
		{
			m_filterObj = new TexObj();
			m_filterObj.load("Graphics/Image/white01.png");
			
			m_filterObj.setSize(1,1);
			m_filterObj.setCentering(true);
			
			// A 1x1 centered texture scaled to 1136x740 becomes a full-area black overlay at 60%
			// alpha behind the window.
			m_filterObj.setScaleXYZ(1136, 740, 0);
			
			m_filterObj.setColor(0,0,0,0.6f);
		}
		
		// 石のデザイン
		{
			m_baseObj = new SS5AnimeObj();
			
			m_baseObj.load("Graphics/UI/anim/preparation.bytes");
			m_baseObj.changeSeq2(10, 0);
			
			m_baseObj.setParentObj(this);
		}
		
		// 終了ボタン
		{
			m_buttonCloseObj = new MenuButtonObj();
			m_buttonCloseObj.load("Graphics/UI/anim/preparation.bytes");
			
			m_buttonCloseObj.setTransXYZ(0, -204,0);
			m_buttonCloseObj.changeSeq(2);
			
			m_buttonCloseObj.setParentObj(this);
			
			m_buttonCloseObj.setSize(180,80);
			m_buttonCloseObj.regist("閉じる");
		}
		
		// ランナー(自分)
		{
			PreparationRunnerPairObj temp = null;
			temp = new PreparationRunnerPairObj();
			// The team comes from m_team, which only setTeam sets, so setTeam has to be called
			// before open for the player's entry to use it.
			temp.setup(0,m_team);
			
			temp.setParentObj(this);
			temp.setTransXYZ(-406,98,0);
			
			m_runnerList.Add(temp);
		}
		
		// ランナー(ゴースト)
		{
			PreparationRunnerPairObj temp = null;
			
			List<GhostUserData> list = RunGhostManager.m_ghostList;
			for(int i=1;i<list.Count+1;i++) {
				temp = new PreparationRunnerPairObj();
				temp.setup(i,list[i-1]);
				
				temp.setParentObj(this);
				// Lays entries out four to a row, 270 apart, with rows 170 apart, and the player
				// takes slot 0. For example, i=3 gives (404,98) and i=4 starts the second row at
				// (-406,-72).
				temp.setTransXYZ(-406+((i%4)*270),98-((i/4)*170),0);
				
				m_runnerList.Add(temp);
			}
		}
		
		
	}
	
	public void setTeam(int team) {
		m_team = team;
	}
	
	public void open() {
		
		// 埋められるところをsleep状態にして動かないようにする
		ButtonManager.sleepAll(true);
		// The same key is used in close, which restores the lists and then deletes them.
		ButtonManager.keepList("走者確認用一時保存");
		ButtonManager.reset();
		
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("走者確認用一時保存");
		ScrollManager.reset();
		
		MenuSideController.delete();
		
		setup(0);
	}
	
	public void close() {
		
		// 埋められるところの復活
		ButtonManager.restoreList("走者確認用一時保存",false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList("走者確認用一時保存");
		
		ScrollManager.restoreList("走者確認用一時保存");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("走者確認用一時保存");
		
		MenuSideController.create(null);
	}
	
	public string getReturnStr() {
		return m_returnStr;
	}
	
	public BoxDataPorter getPorter(int num){
		return m_runnerList[num].getPorter();
	}
	
	public BoxDataRider getRider(int num){
		return m_runnerList[num].getRider();
	}
	
	public GhostUserData getGhostUserData(int num) {
		return m_runnerList[num].getGhostUserData();
	}
}
