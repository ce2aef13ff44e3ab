/*
 * Builds and runs a scrollable list of mission rows, one MissionListSingleObj per mission taken
 * from the static lists in MissionManager. setup or resetup creates the rows and a new
 * ScrollSoundObj, then makes that scroll object the list's parent so scrolling moves every row.
 * exec advances the fade, the matrix, each row and the scroll object. draw renders only the rows
 * near the scroll offset, in five layered passes across all of them. Touches go to the rows
 * through checkTouchIcon, which ignores them while the scroll object is inactive.
 */
using System;
using System.Collections.Generic;

public class MissionListObj : FadeMoveObj
{
	/// <summary>
	/// Spacing between rows, which is also used for the scroll range, the snapping interval and the
	/// window of visible rows in draw.
	/// </summary>
	protected float m_listInterval = 192;
	protected MissionListSingleObj m_selectObj = null;
	protected List<MissionListSingleObj> m_missionList = null;
	protected ScrollSoundObj m_scrollObj = null;

	public override void init()
	{
	}

	public override void exec()
	{
		fadeMoveExec();
		calcMatrix();

		for(int i=0;i<m_missionList.Count;i++)
		{
			m_missionList[i].exec();
		}

		if(m_scrollObj != null)m_scrollObj.exec();
	}
	public override void draw()
	{
		// The first row drawn is one above the row at the scroll offset. For example, offset 500
		// gives 500/192 = 2, minus 1, so row 1; endRoop is then 7, cut down to the list count, and
		// each loop clamps a negative start to 0.
		int startRoop = (int)(m_scrollObj.m_trans.y / m_listInterval) - 1;
		int endRoop = startRoop + 6;
		if (m_missionList.Count < endRoop)endRoop = m_missionList.Count;

		//ベースを表示.
		for(int i=(startRoop > 0 ? startRoop:0);i<endRoop;i++)
		{
			// Each layer is drawn for every visible row before the next layer starts, so one row's
			// icons, text, received marks and numbers are never covered by a neighbouring row's
			// base.
			m_missionList[i].drawMission();
		}
		//アイコンを表示(ベースより前).
		for(int i=(startRoop > 0 ? startRoop:0);i<endRoop;i++)
		{
			m_missionList[i].drawIcon();
		}
		//文字(アイコンより前).
		for(int i=(startRoop > 0 ? startRoop:0);i<endRoop;i++)
		{
			m_missionList[i].drawFont();
		}
		//backCol.
		for(int i=(startRoop > 0 ? startRoop:0);i<endRoop;i++)
		{
			m_missionList[i].drawReceived();
		}
		//最前.
		for(int i=(startRoop > 0 ? startRoop:0);i<endRoop;i++)
		{
			m_missionList[i].drawNum();
		}

		if(m_scrollObj != null)m_scrollObj.draw();
	}
	public override void exit()
	{
		//念のため終了処理.
		if(m_scrollObj != null)
		{
			// Releases the registered scroll object and drops the reference, so a later exit or
			// resetup does not release it a second time.
			m_scrollObj.registOut();
			m_scrollObj = null;}
	}

	public void setup()
	{
		resetup();
	}
	public void resetup()
	{
		//変数初期化.
		float scrollAddX = -220;
		float addListY = 84;
		List<MissionData> dataList = null;

		//サブオブジェ作成.
		m_missionList = new List<MissionListSingleObj>();

		//通常状態.
		if(MissionManager.m_completeFlag == false)
		{
			if(MissionManager.m_missionType == 0 )
			{
				//通常ミッション達成済みあり.
				dataList = MissionManager.m_normalAchvData;
			}
			else
			{
				//デイリー.
				dataList = MissionManager.m_dailyAchvData;
			}
			// Achieved missions are placed first, and resCount shifts the unachieved rows below
			// them. With 2 achieved rows, the first unachieved row gets a second coordinate of
			// -220 - 2*192 = -604.
			int resCount = 0;
			MissionListSingleObj addTemp0 = null;
			for(int i = 0;i < dataList.Count;i ++)
			{
				//達成済みリストからデータ作成(通常).
				addTemp0 = new MissionListSingleObj();
				addTemp0.setTransTopXYZ(addListY,scrollAddX -i * m_listInterval,0);
				addTemp0.setup(dataList[i]);
				addTemp0.setParentObj(this);
				m_missionList.Add(addTemp0);
				resCount ++;
			}
			if(MissionManager.m_missionType == 0 )
			{
				//未達成を追加.
				dataList = MissionManager.m_normalData;
			}
			else
			{
				//デイリー.
				dataList = MissionManager.m_dailyData;
			}
			for(int i = 0;i < dataList.Count;i ++)
			{
				//未達成リストからデータ作成.
				addTemp0 = new MissionListSingleObj();
				addTemp0.setTransTopXYZ(addListY,scrollAddX -(resCount + i) * m_listInterval,0);
				addTemp0.setup(dataList[i]);
				addTemp0.setParentObj(this);
				m_missionList.Add(addTemp0);
			}
		}
		else
		{
			//完了済み.
			dataList = MissionManager.m_completeData;

			MissionListSingleObj addTemp0 = null;
			for(int i = 0;i < dataList.Count;i ++)
			{
				//完了リストからデータ作成.
				addTemp0 = new MissionListSingleObj();
				addTemp0.setTransTopXYZ(addListY,scrollAddX -i*m_listInterval,0);
				addTemp0.setup(dataList[i]);
				addTemp0.setParentObj(this);
				m_missionList.Add(addTemp0);
			}
		}

		//終了処理.
		if(m_scrollObj != null)
		{
			// The old scroll object is released before a new one is registered, so calling resetup
			// again rebuilds both rows and scroll without leaving the old one registered.
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
		
		//ミッションのスクロールを作成.
		float outRangeFarY = 0;

		
		//スクロールバー作成.
		m_scrollObj = new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT+180,DisplayPos.TOP-96,DisplayPos.RIGHT,DisplayPos.BOTTOM);
		m_scrollObj.regist("ミッション");

		//スクロールできる範囲を取得.
		outRangeFarY = m_scrollObj.getOffsetInterval( m_missionList.Count,m_listInterval,GameMain.WINDOW_HEIGHT - 140);

		//スクロールの上下限を設定.
		m_scrollObj.setVirtical(outRangeFarY,0);
		//スクロールバーを作成.
		if(m_scrollObj.getScrollMax() != 0)
		{
			// The bar and the snapping interval are set up only when getScrollMax is nonzero, that
			// is, when there is something to scroll.
			m_scrollObj.createBarV(496);
			m_scrollObj.setBarTrans(542,-40,0);
			m_scrollObj.setPlayInterval(m_listInterval);
		}
		
		//スクロールをロックしてリストがスクロールするようにする.
		setParentObj(m_scrollObj);
	}

	//------------------------------------------------------------------------
	//タッチ.
	public string checkTouchIcon()
	{
		// The first row whose rewards report a touch is remembered in m_selectObj, and its touch
		// result is returned.
		if (m_scrollObj.isActive() == false )
			return null;

		for (int i=0;i< m_missionList.Count;i++)
		{
			if(m_missionList[i].checkTouchIcon() != null)
			{
				m_selectObj = m_missionList[i];
				return m_missionList[i].checkTouchIcon();
			}
		}
		return null;
	}

	public override void fadeOut()
	{
		// Buttons are put to sleep or woken on every fade, but the fade itself only runs when the
		// list has at least one row.
		ButtonManager.sleepAll(true);
		//画面外に出たらタッチを切っておく.
		if(m_missionList.Count != 0)
		{
			base.fadeOut();
		}
	}
	public override void fadeIn()
	{
		ButtonManager.sleepAll(false);
		if(m_missionList.Count != 0)
		{
			base.fadeIn();
		}
	}
}
