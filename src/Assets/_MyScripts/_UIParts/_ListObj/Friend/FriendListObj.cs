/*
 * Builds and runs a vertically scrolling list of friend rows. setup picks one FriendManager list
 * by row type, creates one FriendListSingleObj per entry, sorts the rows, then creates a
 * ScrollBaseObj and makes it this list's parent so scrolling moves every row. exec runs the
 * scroller before this object's fade and matrix, then the rows, so rows read a current parent
 * transform. The check methods poll the rows for presses and store the hit row's data in
 * m_selectData, which getSelectData returns afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendListObj : FadeMoveObj
{
	/// <summary>
	/// Return string of the row last hit by checkTouchList, reset to null when that check finds no
	/// press.
	/// </summary>
	protected string m_returnStr;
	protected int m_sortUD;
	protected int	m_sortType = -1;
	/// <summary>
	/// With the default {1, -1}, sortCommon orders IDs ascending while rank, KP, speed and login
	/// order descending, because those comparers test a &lt; b where sortCommon tests a &gt; b;
	/// swapping the pair reverses every direction at once.
	/// </summary>
	protected int[]			m_sortRtn = {1, -1};
	protected FriendData	m_selectData;
	protected List<FriendListSingleObj>	m_listObj;
	protected ScrollBaseObj				m_scrollObj;

	public FriendListObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		// The scroller runs first so its offset is current when calcMatrix composes this list's
		// matrix from it, since the scroller becomes this list's parent at the end of setup.
		if(m_scrollObj != null){
			m_scrollObj.exec();
		}

		fadeMoveExec();
		calcMatrix();

		if(m_listObj != null){
			for(int i = 0;i < m_listObj.Count;++i){
				m_listObj[i].exec();
			}
		}
	}

	public override void draw()
	{
		if(m_scrollObj != null){
			m_scrollObj.draw();
		}
		if(m_listObj != null){
			for(int i = 0;i < m_listObj.Count;++i){
				m_listObj[i].draw();
			}
		}
	}

	/// <summary>
	/// Unregisters the scroller and each row; m_listObj itself is kept.
	/// </summary>
	public override void exit()
	{
		if(m_scrollObj != null){
			m_scrollObj.registOut();
		}
		if(m_listObj != null){
			for(int i = 0;i < m_listObj.Count;++i){
				m_listObj[i].exit();
			}
		}
	}

	/// <summary>
	/// bottomBar raises the rows' touchable bottom edge by 88 units and uses a shorter scroll bar
	/// (432 instead of 496) placed at y -8 instead of -40, leaving room for a bottom bar.
	/// </summary>
	public void setup(FriendListSingleObj.TYPE type, bool bottomBar = false)
	{
		setTransTopY(-192.0f);

		// F_LIST_SUPPORT and F_LIST_PAIR read the same support list; only the type handed to each
		// row differs.
		List<FriendData> dataList = null;
		if(type == FriendListSingleObj.TYPE.F_LIST){
			dataList = FriendManager.m_friendList;
		}else if(type == FriendListSingleObj.TYPE.F_LIST_RECIVE){
			dataList = FriendManager.m_reciveList;
		}else if(type == FriendListSingleObj.TYPE.F_LIST_SEND){
			dataList = FriendManager.m_sendList;
		}else if(type == FriendListSingleObj.TYPE.F_LIST_SUPPORT){
			dataList = FriendManager.m_supportList;
		}else if(type == FriendListSingleObj.TYPE.F_LIST_PAIR){
			dataList = FriendManager.m_supportList;
		}

		m_listObj = new List<FriendListSingleObj>();
		FriendListSingleObj obj = null;
		for(int i = 0;i < dataList.Count;++i){
			obj = new FriendListSingleObj();
			// Rows stack 144 units apart downward, so row 0 sits at y 0 and row 2 at y -288; sort
			// rewrites these after reordering.
			obj.setTransXYZ(0.0f, 0.0f - (i * 144), 0.0f);
			obj.setup(dataList[i], type);
			obj.setNumber(i);
			obj.setParentObj(this);
			// The registered name comes from the pre-sort index, such as FRIEND0; sorting later
			// changes a row's number and position but not this name.
			obj.regist("FRIEND" + i);
			if(bottomBar){
				obj.setTouchAreaRestrict(-568.0f, DisplayPos.TOP - 88, 568.0f, DisplayPos.BOTTOM + 88);
			}else{
				obj.setTouchAreaRestrict(-568.0f, DisplayPos.TOP - 88, 568.0f, DisplayPos.BOTTOM);
			}
			m_listObj.Add(obj);
		}

		// Friend, received and sent lists use sort settings slot 4 through sort; support and pair
		// lists use slot 5 through sortHelper, which also offers the FRIEND category.
		if(type == FriendListSingleObj.TYPE.F_LIST){
			sort();
		}else if(type == FriendListSingleObj.TYPE.F_LIST_RECIVE){
			sort();
		}else if(type == FriendListSingleObj.TYPE.F_LIST_SEND){
			sort();
		}else if(type == FriendListSingleObj.TYPE.F_LIST_SUPPORT){
			sortHelper();
		}else if(type == FriendListSingleObj.TYPE.F_LIST_PAIR){
			sortHelper();
		}

		// Calling setup again unregisters and drops the previous scroller, so only one stays
		// registered.
		if(m_scrollObj != null){
			m_scrollObj.registOut();
			m_scrollObj = null;
		}

		if(!bottomBar){
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			// The scroll range leaves three rows of view: with 10 rows it is (10 - 3) * 144 = 1008
			// units.
			m_scrollObj.setVirtical((m_listObj.Count - 3) * 144, 0.0f);						
			m_scrollObj.regist("フレンドリスト");
			m_scrollObj.createBarV(496);
			m_scrollObj.setBarTrans(544.0f, -40, 0.0f);
		}else{
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			m_scrollObj.setVirtical((m_listObj.Count - 3) * 144, 0.0f);						
			m_scrollObj.regist("フレンドリスト");
			m_scrollObj.createBarV(432);
			m_scrollObj.setBarTrans(544.0f, -8, 0.0f);
		}
		setParentObj(m_scrollObj);
	}

	/// <summary>
	/// Stops at the first pressed row, so the lowest index wins when several report a press;
	/// m_selectData keeps its old value when nothing is pressed. checkCancel and checkRegistOut
	/// work the same way with their own press checks.
	/// </summary>
	public bool checkDecide()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].checkPressD()){
				m_selectData = m_listObj[i].getData();
				return true;
			}
		}
		return false;
	}

	public bool checkCancel()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].checkPressC()){
				m_selectData = m_listObj[i].getData();
				return true;
			}
		}
		return false;
	}

	public bool checkRegistOut()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].checkPressRegistOut()){
				m_selectData = m_listObj[i].getData();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Splits the row's return string on commas and compares the third field; checkHoldList differs
	/// only in testing HOLD instead of TRIG.
	/// </summary>
	public bool checkTrigList()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].press()){
				string[] str = m_listObj[i].getReturnStr().Split(',');
				if(str[2] == "TRIG"){
					m_selectData = m_listObj[i].getData();
					return true;
				}
			}
		}
		return false;
	}
	public bool checkHoldList()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].press()){
				string[] str = m_listObj[i].getReturnStr().Split(',');
				if(str[2] == "HOLD"){
					m_selectData = m_listObj[i].getData();
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Unlike the other checks, this one keeps the row's whole return string, plays sound effect 3
	/// on a hit, and clears m_returnStr when nothing is pressed.
	/// </summary>
	public bool checkTouchList()
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].press()){
				m_returnStr = m_listObj[i].getReturnStr();
				m_selectData = m_listObj[i].getData();
				StSound.playSe(3);
				return true;
			}
		}
		m_returnStr = null;
		return false;
	}

	/// <summary>
	/// Matches the number set by setup or by the last sort, which equals the row's current index in
	/// m_listObj; returns null when no row has it.
	/// </summary>
	public FriendData getFriandData(int number)
	{
		for(int i = 0;i < m_listObj.Count;++i){
			if(m_listObj[i].getNumber() == number){
				return m_listObj[i].getData();
			}
		}
		return null;
	}

	public string getReturnStr()
	{
		return m_returnStr;
	}

	public FriendData getSelectData()
	{
		return m_selectData;
	}

	///
	/// ソートの下請け関数
	/// c#：３標準のsortは安定ソート（値が同じデータの順番が変わらない）ではないので
	/// 同じ値が複数あるデータはソート結果の順番が不安定になるため、ベタに比較条件を作成
	/// sortCommon/sortRank/sortKP/sortSpeed/sortDate
	/// lhs < rhs => return -1
	/// lhs = rhs => return 0 
	/// lhs > rhs => return 1
	///
	/// フレンドリスト
	public void sort()
	{
		// A zero in SORT_LIST_UD[4] keeps the default result pair; any other value swaps it.
		if(UserInfo.SORT_LIST_UD[4] == 0){
			m_sortRtn[0] = 1;
			m_sortRtn[1] = -1;
		}else{
			m_sortRtn[0] = -1;
			m_sortRtn[1] = 1;
		}

		// A category with no case leaves the order unchanged, but the rows are still re-laid out
		// below.
		switch(UserInfo.SORT_LIST_CATEGORY[4]){
		case UserInfo.LIST_SORT.COMMON://idをソート
			m_listObj.Sort(sortCommon);
			break;
		case UserInfo.LIST_SORT.RANK:
			m_listObj.Sort(sortRank);
			break;
		case UserInfo.LIST_SORT.KP:
			m_listObj.Sort(sortKP);
			break;
		case UserInfo.LIST_SORT.SPEED:
			m_listObj.Sort(sortSpeed);
			break;
		case UserInfo.LIST_SORT.DATE:
			m_listObj.Sort(sortDate);
			break;
		}

		// Positions and numbers are rewritten from the new order, so row i sits at y -144 * i and
		// getFriandData(i) finds it.
		for(int i = 0;i < m_listObj.Count;++i){
			m_listObj[i].setTransXYZ(0.0f, 0.0f - (i * 144), 0.0f);
			m_listObj[i].setNumber(i);
		}
	}
	///
	/// ヘルパーリスト
	public void sortHelper()
	{
		if(UserInfo.SORT_LIST_UD[5] == 0){
			m_sortRtn[0] = 1;
			m_sortRtn[1] = -1;
		}else{
			m_sortRtn[0] = -1;
			m_sortRtn[1] = 1;
		}

		switch(UserInfo.SORT_LIST_CATEGORY[5]){
		case UserInfo.LIST_SORT.COMMON:
			m_listObj.Sort(sortCommon);
			break;
		case UserInfo.LIST_SORT.RANK:
			m_listObj.Sort(sortRank);
			break;
		case UserInfo.LIST_SORT.KP:
			m_listObj.Sort(sortKP);
			break;
		case UserInfo.LIST_SORT.SPEED:
			m_listObj.Sort(sortSpeed);
			break;
		case UserInfo.LIST_SORT.DATE:
			m_listObj.Sort(sortDate);
			break;
		case UserInfo.LIST_SORT.FRIEND:
			m_listObj.Sort(sortFriend);
			break;
		}

		for(int i = 0;i < m_listObj.Count;++i){
			m_listObj[i].setTransXYZ(0.0f, 0.0f - (i * 144), 0.0f);
			m_listObj[i].setNumber(i);
		}
	}

	/// <summary>
	/// Final tie breaker for the other comparers; equal IDs return 0.
	/// </summary>
	public int sortCommon(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		//フレンドIDで昇降
		int a = fso1.getRegistID();
		int b = fso2.getRegistID();
		if(a > b){
			return m_sortRtn[0];
		}else if(a < b){
			return m_sortRtn[1];
		}else{
			return 0;
		}
	}
	/// <summary>
	/// Rows whose getFriend value is 1 come before all others whatever the direction setting; the
	/// rest fall through to login date, then ID.
	/// </summary>
	public int sortFriend(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		int a = fso1.getFriend();
		int b = fso2.getFriend();
		if(a == 1 && b != 1){
			return -1;
		}else if(a != 1 && b == 1){
			return 1;
		}
		return sortDate(fso1, fso2);
	}
	/// <summary>
	/// Equal ranks fall back to ID order under the same direction setting; sortKP and sortSpeed
	/// tie-break the same way.
	/// </summary>
	public int sortRank(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		//フレンドのランクで昇降
		int a = fso1.getUserRank();
		int b = fso2.getUserRank();
		if(a < b){
			return m_sortRtn[0];
		}else if(a > b){
			return m_sortRtn[1];
		}else{
			return sortCommon(fso1, fso2);
		}
	}
	public int sortKP(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		//フレンドのKPで昇降
		int a = fso1.getKP();
		int b = fso2.getKP();
		if(a < b){
			return m_sortRtn[0];
		}else if(a > b){
			return m_sortRtn[1];
		}else{
			return sortCommon(fso1, fso2);
		}
	}
	public int sortSpeed(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		//走破速度で昇降
		float a = fso1.getSpeed();
		float b = fso2.getSpeed();
		if(a < b){
			return m_sortRtn[0];
		}else if(a > b){
			return m_sortRtn[1];
		}else{
			return sortCommon(fso1, fso2);
		}
	}
	
	/// <summary>
	/// Login values are compared as long; equal logins fall back to ID order.
	/// </summary>
	public int sortDate(FriendListSingleObj fso1, FriendListSingleObj fso2)
	{
		//ログイン日時で昇降
		long a = fso1.getLogin();
		long b = fso2.getLogin();
		if(a < b){
			return m_sortRtn[0];
		}else if(a > b){
			return m_sortRtn[1];
		}else{
			return sortCommon(fso1, fso2);
		}
	}
}
