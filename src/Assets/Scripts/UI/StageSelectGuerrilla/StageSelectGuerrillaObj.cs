/*
 * Lists the guerrilla stage groups open now as a vertical, scrollable stack of panels and reports
 * which stage was pressed. `setup` builds one panel per open group, 424 units apart. With more
 * than one panel, it also builds a scroll object that becomes this object's parent, and the static
 * `SCROLL_TAKE_OVER` carries the scroll position to the next instance. `exec` recounts open groups
 * every frame so `checkStageCount` can tell the owner the list is stale. `checkButton` records the
 * pressed stage key, and `getSelectStageData` turns it back into stage data.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageSelectGuerrillaObj : FadeMoveObj
{
	protected int m_stageCount;
	/// <summary>
	/// Number of panels built in `setup`; `m_stageCount` is the live count from `exec`.
	/// </summary>
	protected int m_stageKeepCount;

	protected List<SSGuerrillaButtonObj> m_stageListObj;
	protected ScrollBaseObj m_scrollObj;

	/// <summary>
	/// Three stage ID strings per panel, in the same form the stage buttons register under.
	/// </summary>
	protected List<string> m_keyList = new List<string>();
	protected string m_pressKey = string.Empty;

	protected static float SCROLL_TAKE_OVER = 0;

	override public void init()
	{
	}
	
	override public void exec()
	{
		List<StageDataGu> dataList = DatabaseManager.getStageDataGu();
		int cnt = 0;
		for(int i=0;i<dataList.Count;i++) {
			if(checkOpen(dataList[i]) == false) {
				continue;
			}
			cnt++;
		}
		m_stageCount = cnt;
		if(m_scrollObj != null) {
			m_scrollObj.exec();
			// Saved every frame so a rebuilt list restores the same scroll position.
			SCROLL_TAKE_OVER = m_scrollObj.getScrollY();
		}
		fadeMoveExec();
		
		calcMatrix();
		
		if(m_stageListObj != null)
		{
			for(int i=0;i<m_stageListObj.Count;i++)
			{
				m_stageListObj[i].exec();
			}
		}
	}
	
	override public void draw()
	{
		if(m_stageListObj != null)
		{
			for(int i=0;i<m_stageListObj.Count;i++)
			{
				m_stageListObj[i].drawS();
			}

			for(int i=0;i<m_stageListObj.Count;i++)
			{
				m_stageListObj[i].drawFont();
			}
		}
		if(m_scrollObj != null) {
			m_scrollObj.draw();
		}
	}
	
	override public void exit()
	{
		if(m_scrollObj != null) {
			m_scrollObj.registOut();
		}
	}

	public void setup()
	{
		setTransTopY(-314);

		List<StageDataGu> dataList = DatabaseManager.getStageDataGu();
		m_stageListObj = new List<SSGuerrillaButtonObj>();
		SSGuerrillaButtonObj button = null;
		int cnt = 0;
		for(int j=0;j<dataList.Count;j++)
		{
			if(checkOpen(dataList[j]) == false) {
				continue;
			}

			button = new SSGuerrillaButtonObj();
			button.setTransXYZ(0,0-(cnt)*424,0);

			button.setup(dataList[j]);
			button.setParentObj(this);
			m_stageListObj.Add(button);

			m_keyList.Add(dataList[j].m_stage[0].m_stageID.ToString());
			m_keyList.Add(dataList[j].m_stage[1].m_stageID.ToString());
			m_keyList.Add(dataList[j].m_stage[2].m_stageID.ToString());

			cnt++;
		}
		m_stageKeepCount = cnt;
		if(m_stageListObj.Count > 1) {
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT,DisplayPos.TOP-88.0f,DisplayPos.RIGHT,DisplayPos.BOTTOM);
			// The scroll range covers every panel after the first; for example, 3 panels give
			// 2×424 = 848.
			m_scrollObj.setVirtical((m_stageListObj.Count-1)*424,0);
			m_scrollObj.regist("ステージセレクト");
			m_scrollObj.createBarV(500-4);
			m_scrollObj.setBarTrans(532,-40,0);
			// This object hangs under the scroll object, so scrolling moves every panel with it.
			setParentObj(m_scrollObj);
			m_scrollObj.setScrollY(SCROLL_TAKE_OVER);
			m_scrollObj.exec();
		}

	}

	/// <summary>
	/// A group is open when now lies in any of its three windows; each window includes its open
	/// time and excludes its close time.
	/// </summary>
	public bool checkOpen(StageDataGu data) {
		long nowTime = UserInfo.getUnixUtcTimeNowCS();
		if(nowTime >= data.m_open_time[0] && nowTime < data.m_close_time[0]) {
			return true;
		}
		if(nowTime >= data.m_open_time[1] && nowTime < data.m_close_time[1]) {
			return true;
		}
		if(nowTime >= data.m_open_time[2] && nowTime < data.m_close_time[2]) {
			return true;
		}
		return false;
	}

	public bool checkButton()
	{
		for(int j=0;j<m_keyList.Count;j++)
		{
			if(ButtonManager.checkPressKey(m_keyList[j],true) == true)
			{
				m_pressKey = m_keyList[j];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Call only after `checkButton` returned true, because `m_pressKey` starts empty and is parsed
	/// as an integer. Returns null if no current group holds that stage ID.
	/// </summary>
	public StageDataGuSingle getSelectStageData() {
		List<StageDataGu> dataList = DatabaseManager.getStageDataGu();
		int stage_id = int.Parse(m_pressKey);
		for(int j=0;j<dataList.Count;j++) {
			if(dataList[j].m_stage[0].m_stageID == stage_id) {
				return dataList[j].m_stage[0];
			}
			if(dataList[j].m_stage[1].m_stageID == stage_id) {
				return dataList[j].m_stage[1];
			}
			if(dataList[j].m_stage[2].m_stageID == stage_id) {
				return dataList[j].m_stage[2];
			}
		}
		return null;
	}

	/// <summary>
	/// `setup` must have run, since `m_stageListObj` is iterated without a null check.
	/// </summary>
	public void releaseButtonScroll() {
		for(int i=0;i<m_stageListObj.Count;i++) {
			m_stageListObj[i].releaseButton();
		}
		if(m_scrollObj != null) {
			m_scrollObj.registOut();
		}
	}

	/// <summary>
	/// True once the number of open groups differs from the number `setup` built.
	/// </summary>
	public bool checkStageCount() {
		if(m_stageKeepCount != m_stageCount) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True as soon as any panel has all three of its windows closed.
	/// </summary>
	public bool checkTimeOver() {
		if(m_stageListObj != null) {
			for(int i=0;i<m_stageListObj.Count;i++)
			{
				if(m_stageListObj[i].checkTimeOver()) {
					return true;
				}
			}
		}
		return false;
	}
}
