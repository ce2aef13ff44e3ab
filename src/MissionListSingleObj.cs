/*
 * Builds and draws one mission row: a base graphic, reward boxes, a bulk-receive button, either a
 * progress counter or an achieved mark, the mission text, an optional limit line and an optional
 * new mark. setup must run first with a MissionData, and it reads flags from MissionManager and
 * LocalSaveData to decide which parts to create. Each part is parented to this row or to another
 * part, so it follows the row's position. exec updates all parts and draw renders them at once,
 * while drawMission, drawIcon, drawFont, drawReceived and drawNum split the same parts into the
 * layers the list draws across rows. checkTouchIcon forwards touch checks to the reward boxes.
 */
using System;
using System.Collections.Generic;

public class MissionListSingleObj : BaseObj
{
	/// <summary>
	/// The mission shown by this row; setup stores it and addLimit reads it again.
	/// </summary>
	protected MissionData m_data;
	protected bool m_drawFlag = true;

	//アニメ
	protected SS5AnimeObj m_baseObj = null;
	
	protected SS5AnimeObj m_newObj = null;
	protected SS5AnimeObj m_limitObj = null;
	protected SS5AnimeObj m_achieveObj = null;//達成時表示する.

	//進捗率のベース(達成していない時だけ).
	protected SS5AnimeObj m_statusBaseObj = null;
	//一括受け取りボタン.
	protected ListButtonObj m_receiveButtonObj = null;

	//文字.
	protected FontObj m_limitFontObj = null;
	protected FontObj m_contentTextObj = null;

	//数値.
	protected NumObj m_statusNowObj = null;
	protected NumObj m_statusMaxObj = null;
	protected SS5AnimeObj m_statusSlashObj = null;
	
	//報酬.
	protected List<RewardObj> m_rewardList = new List<RewardObj>();

	public override void init()
	{
	}
	
	public override void exec()
	{
		calcMatrix();

		//アニメ.
		if(m_baseObj != null)m_baseObj.exec();
		if(m_newObj != null)m_newObj.exec();
		if(m_limitObj != null)m_limitObj.exec();
		if(m_statusBaseObj != null)m_statusBaseObj.exec();
		
		if(m_achieveObj != null)m_achieveObj.exec();

		//一括受け取り.
		if(m_receiveButtonObj != null)m_receiveButtonObj.exec();

		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].exec();
		}

		//文字.
		if(m_limitFontObj != null)m_limitFontObj.exec();
		if(m_contentTextObj != null)m_contentTextObj.exec();
		//進捗数.
		if(m_statusSlashObj != null)m_statusSlashObj.exec();
		if(m_statusNowObj != null)m_statusNowObj.exec();
		if(m_statusMaxObj != null)m_statusMaxObj.exec();
	}
	public override void draw()
	{
		if(m_baseObj != null)m_baseObj.draw();
		if(m_newObj != null)m_newObj.draw();
		if(m_limitObj != null)m_limitObj.draw();
		if(m_statusBaseObj != null)m_statusBaseObj.draw();
		if(m_achieveObj != null)m_achieveObj.draw();

		//一括受け取り.
		if(m_receiveButtonObj != null)m_receiveButtonObj.draw();

		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].draw();
		}
		//文字.
		if(m_limitFontObj != null)m_limitFontObj.draw();
		if(m_contentTextObj != null)m_contentTextObj.draw();
		//進捗数.
		if(m_statusSlashObj != null)m_statusSlashObj.draw();
		if(m_statusNowObj != null)m_statusNowObj.draw();
		if(m_statusMaxObj != null)m_statusMaxObj.draw();
	}

	//バックグラウンドを表示.
	public void drawMission()
	{
		// First layer: base, new and limit marks, progress base, receive button and reward boxes.
		// The achieved mark is left out here and drawn in drawReceived, so it ends up above the
		// text.
		if(m_baseObj != null)m_baseObj.draw();
		if(m_newObj != null)m_newObj.draw();
		if(m_limitObj != null)m_limitObj.draw();
		if(m_statusBaseObj != null)m_statusBaseObj.draw();
		
		//一括受け取り.
		if(m_receiveButtonObj != null)m_receiveButtonObj.draw();
		
		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].drawReward();
		}
	}
	//アイコンを表示.
	public void drawIcon()
	{
		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].drawIcon();
		}
	}
	//フォントを表示.
	public void drawFont()
	{
		//文字.
		if(m_limitFontObj != null)m_limitFontObj.draw();
		if(m_contentTextObj != null)m_contentTextObj.draw();
		
		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].drawFont();
		}
		
	}
	//受け取り済みの文字を表示.
	public void drawReceived()
	{
		//報酬.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			m_rewardList[i].drawReceived();
		}
		
		//達成の時.
		if(m_achieveObj != null)m_achieveObj.draw();
	}

	//数値だけは最前面に表示.
	public void drawNum()
	{
		//進捗数.
		if(m_statusSlashObj != null)m_statusSlashObj.draw();
		// The progress numbers are drawn in the last pass, so nothing else in any visible row
		// covers them.
		if(m_statusNowObj != null)m_statusNowObj.draw();
		if(m_statusMaxObj != null)m_statusMaxObj.draw();
	}
	
	public override void exit()
	{
	}
	
	public void setup(MissionData data)
	{
		//最初の状態.
		m_data = data;

		//サブオブジェ作成.
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/mission.bytes");
		m_baseObj.setTransXYZ(0,0,0);
		m_baseObj.changeSeq(0,false);
		m_baseObj.setParentObj(this);

		//プレゼントボックスをここで作っておく.
		RewardObj addTemp = null;
		for(int i=0; i<m_data.m_rewardList.Count; i++)
		{
			//ボックス追加.
			addTemp = new RewardObj();
			addTemp.setup(m_data.m_rewardList[i]);
			// Boxes are spaced 128 apart along the first axis, starting at 116. The third reward
			// (i=2), for example, sits at 116 + 256 = 372.
			addTemp.setTransXYZ(116 + i*128,0,0);
			addTemp.setParentObj(this);
			m_rewardList.Add(addTemp);
		}
		
		//下記の処理方法は通常時とデイリーで処理方法が違う.
		//通常時は一度全部触ったら、触ったものを作り直すか、消しておき増やしていくかする.
		//デイリー時は達成されたら自動的に一番下に移動して減ってる.
		
		//一括受け取り作成.
		if(MissionManager.m_completeFlag == false)
		{
			// The receive button exists only outside the completed list. Its registered name
			// appends the mission ID so that each row's button is distinct, and it starts disabled
			// while m_achieve is 0.
			m_receiveButtonObj = new ListButtonObj();
			m_receiveButtonObj.load("Graphics/UI/anim/mission.bytes");
			m_receiveButtonObj.setTransXYZ(2,0,0);
			m_receiveButtonObj.changeSeq(6);
			m_receiveButtonObj.setSize(108,80);
			m_receiveButtonObj.regist ("一括報酬受取り"+data.m_missionID.ToString());
			m_receiveButtonObj.setParentObj(this);
			if(m_data.m_achieve == 0)m_receiveButtonObj.disable();
			m_receiveButtonObj.setTouchAreaRestrict(-568,DisplayPos.TOP-124,568,DisplayPos.BOTTOM);
		}
		
		//進捗.
		if(m_data.m_achieve == 0)
		{
			//進捗率のベース(達成していない時だけ).
			m_statusBaseObj = new SS5AnimeObj();
			m_statusBaseObj.load("Graphics/UI/anim/mission.bytes");
			m_statusBaseObj.setTransXYZ(-250.0f,-58.0f,0);
			m_statusBaseObj.changeSeq(9,false);
			m_statusBaseObj.setParentObj(this);
			//進捗数.
			int orderLength = m_data.m_goal.ToString().Length;
			//進捗スラッシュ.
			//スラッシュオブジェクトは必ず1ケタなので、表示位置がケタに影響を受けてしまうのでここで数値取る必要有り.
			//文字列の長さ：×14.
			m_statusSlashObj = new SS5AnimeObj();
			m_statusSlashObj.load("Graphics/UI/anim/common.bytes");
			// The slash is positioned by the digit count of the goal at 14 per digit. A goal of
			// 250 has 3 digits, giving 144 - 42 = 102.
			m_statusSlashObj.setTransXYZ(144.0f - 14*orderLength,0,0);
			m_statusSlashObj.changeSeq2(7,11,false);
			m_statusSlashObj.setParentObj(m_statusBaseObj);
			//進捗.
			m_statusNowObj = new NumObj(5,14);
			m_statusNowObj.load("Graphics/UI/anim/common.bytes");
			m_statusNowObj.setNumTransXYZ(-15,0,0);
			m_statusNowObj.setNumSeq(7);
			m_statusNowObj.setNum(m_data.m_prog,true);
			m_statusNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			m_statusNowObj.setParentObj(m_statusSlashObj);
			
			m_statusMaxObj = new NumObj(5,14);
			m_statusMaxObj.load("Graphics/UI/anim/common.bytes");
			m_statusMaxObj.setNumTransXYZ(15,0,0);
			m_statusMaxObj.setNumSeq(7);
			m_statusMaxObj.setNum(m_data.m_goal,true);
			m_statusMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
			m_statusMaxObj.setParentObj(m_statusSlashObj);
		}
		else
		{
			//達成時表示される達成アニメ.
			m_achieveObj = new SS5AnimeObj();
			m_achieveObj.load("Graphics/UI/anim/mission.bytes");
			m_achieveObj.setTransXYZ(-250.0f,0,0);
			m_achieveObj.changeSeq(11,false);
			m_achieveObj.setParentObj(this);
		}
		
		//文章.
		string savestr = m_data.m_inst.Replace("\\r\\n", "\n");
		savestr = savestr.Replace("\\n", "\n");
		
		//本文.
		m_contentTextObj = new FontObj();
		m_contentTextObj.setTransXYZ(-424,0,0);
		m_contentTextObj.setPlacement(FontObj.PLACE.LEFT);
		m_contentTextObj.setParentObj(this);
		m_contentTextObj.setSize(20);
		m_contentTextObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_contentTextObj.text(savestr);
		
		// Daily missions always get a limit line, and other missions only when m_limit is nonzero;
		// without a limit line the text moves up to 52 instead.
		if(MissionManager.m_missionType == 1 || m_data.m_limit != 0)
		{
			//同一IDは1つしか持たず、毎日更新されるのがデイリーミッション.
			//期限がないものは表示せず.
			addLimit();
		}
		else m_contentTextObj.setTransXYZ(-424,52,0);

		//Newアニメを出す条件.
		if(MissionManager.m_completeFlag)
		{
			// The first matching branch creates the new mark. In the completed list, that is when
			// the ID is still in the unsaved complete list. For normal missions, it is when the ID
			// is in the unsaved list. For daily missions, it is when the week differs from the
			// saved week or when getUnixTimeSubNow of the last daily save exceeds 604800-86400 =
			// 518400.
			if(MissionManager.checkUnsaveCompleteList(m_data.m_missionID))
				addNew();
		}
		else if(MissionManager.m_missionType == 0 && MissionManager.checkUnsaveList(m_data.m_missionID))
		{
			//未達成で通常ミッションの時に、unsavedのリストに入っていると表示(それ以外は表示しない).
			addNew();
		}
		else if(MissionManager.m_missionType == 1 && m_data.m_week != LocalSaveData.SAVE_DATA_MISSION.m_missionWeek)
			//以下Week更新処理を行っている時
			addNew();
		else if(MissionManager.m_missionType == 1 &&
		        UserInfo.getUnixTimeSubNow(LocalSaveData.SAVE_DATA_MISSION.m_lastDailySaveUnixUtc) > 604800-86400)
			addNew();
	}
	
	//new作成.
	public void addNew()
	{
		//New達成マークを作成.
		m_newObj = new SS5AnimeObj();
		m_newObj.load("Graphics/UI/anim/mission.bytes");
		m_newObj.setTransXYZ(-408,84,0);
		m_newObj.changeSeq(12,false);
		m_newObj.setParentObj(this);
	}

	//limit作成.
	public void addLimit()
	{
		//期限が記入されていたら表示.
		m_limitObj = new SS5AnimeObj();
		m_limitObj.load("Graphics/UI/anim/mission.bytes");
		m_limitObj.setTransXYZ(-364,52,0);
		m_limitObj.changeSeq(5,false);
		m_limitObj.setParentObj(this);
		
		m_limitFontObj = new FontObj();
		m_limitFontObj.setTransXYZ(-424,30,0);
		m_limitFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_limitFontObj.setParentObj(this);
		m_limitFontObj.setSize(22);
		m_limitFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
		
		string saveLimit = string.Empty;
		if(MissionManager.m_missionType == 1)
		{
			//デイリーの時は日付表示.
			int dailyTime = (int)(UserInfo.NEXT_DAY_TIME - 18000);
			if(dailyTime - (int)UserInfo.getUnixUtcTimeNowCS() < 0 )
				dailyTime += 86400;
			saveLimit = UserInfo.convertUtcUnixToJstStr(dailyTime -1) + "59秒";
		}
		else
		{
			//ロングなら数字列表記.
			saveLimit += UserInfo.convertUtcUnixToJstStr(m_data.m_limit);
		}
		m_limitFontObj.text(saveLimit);
	}

	//------------------------------------------------------------------------
	//タッチ.
	public string checkTouchIcon()
	{
		// Returns the first non-null touch result among the reward boxes, or null when no box
		// reports a touch.
		for(int i=0;i<m_rewardList.Count;i++)
		{
			if(m_rewardList[i].checkTouchIcon() != null)
			{
				return m_rewardList[i].checkTouchIcon();
			}
		}
		return null;
	}
}
