/*
 * Builds and runs the scrolling list of survival stages. setup creates one SSSurvivalButtonObj per
 * record from DatabaseManager.getStageDataR, stacks the rows 308 units apart and registers each
 * under its stage ID. When there is more than one stage, it also makes a vertical scroll object
 * this list's parent. exec updates the scroll first so the list's matrix and every row use the
 * current offset. checkButton finds presses by key and getSelectStageData turns them back into
 * stage data, while reward presses are found through each row and kept for getRewardStageData.
 */
using System.Collections.Generic;

public class StageSelectSurvivalObj : FadeMoveObj
{
//================================================================
// CONST / DEF
//================================================================

//================================================================
// MEMBER
//================================================================
	protected	static	float							SCROLL_TAKE_OVER = 0;
	protected	StageDataR								m_rewardSelectData;
	protected	ScrollBaseObj							m_scrollObj;
	protected	List<SSSurvivalButtonObj>				m_stageListObj;
	/// <summary>
	/// Stage ID strings in row order, the same keys the rows are registered under; checkButton
	/// walks them.
	/// </summary>
	protected	List<string>							m_keyList = new List<string>();
	/// <summary>
	/// Key of the last row found pressed; stays empty until checkButton succeeds.
	/// </summary>
	protected	string									m_pressKey = string.Empty;

//================================================================
//============================================================
// 
//============================================================
public StageSelectSurvivalObj()
{
}

//============================================================
// 
//============================================================
public override void init()
{
}

//============================================================
// 
//============================================================
public override void exec()
{
	// The scroll runs before fadeMoveExec and calcMatrix because this list is the scroll object's
	// child. Updating it first lets the rows laid out below use this frame's offset.
	if( m_scrollObj != null ){
		m_scrollObj.exec();
		SCROLL_TAKE_OVER = m_scrollObj.getScrollY();
	}

	fadeMoveExec();

	calcMatrix();

	if( m_stageListObj != null ){
		for( int i=0; i<m_stageListObj.Count; i++ ){
			m_stageListObj[i].exec();
		}
	}
}

//============================================================
// 
//============================================================
public override void draw()
{
	if( m_stageListObj != null ){
		for( int i=0; i<m_stageListObj.Count; i++ ){
			m_stageListObj[i].draw();
		}
	}
}

//============================================================
// 
//============================================================
public override void exit()
{
	if( m_scrollObj != null ){
		m_scrollObj.registOut();
	}
}

//============================================================
// 
//============================================================
public void setup()
{
	setTransTopY( -248 );

	List<StageDataR>	dataList = DatabaseManager.getStageDataR();
	m_stageListObj = new List<SSSurvivalButtonObj>();
	SSSurvivalButtonObj	S = null;
	for( int i=0; i<dataList.Count; i++ ){
		S = new SSSurvivalButtonObj();
		// Row i sits at y -i*308; for example, the third row (i=2) is at -616.
		S.setTransXYZ( 0, (0-i)*308, 0 );
		S.setup( dataList[i] );
		S.setParentObj( this );
		S.regist( "" + dataList[i].m_stageID );
		S.setTouchAreaRestrict( -568, DisplayPos.TOP - 64-32, 568, DisplayPos.BOTTOM );
		m_stageListObj.Add( S );
		m_keyList.Add( "" + dataList[i].m_stageID );
	}

	if( dataList.Count > 1 ){
		m_scrollObj = new ScrollBaseObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP-88, DisplayPos.RIGHT, DisplayPos.BOTTOM );
		// The scroll range equals the distance from the first row to the last; for example, 5
		// stages give 4*308 = 1232.
		m_scrollObj.setVirtical( (dataList.Count-1)*308, 0 );
		m_scrollObj.regist( "ステージセレクト" );
		m_scrollObj.createBarV( 496 );
		m_scrollObj.setBarTrans( 532, -24-16, 0 );
		// Parenting the list to the scroll object is what moves all rows. The saved offset is then
		// applied and the scroll's exec is run once straight away.
		setParentObj( m_scrollObj );
		m_scrollObj.setScrollY( SCROLL_TAKE_OVER );
		m_scrollObj.exec();
	}
}

//============================================================
// 
//============================================================
public bool checkButton()
{
	// Returns on the first pressed key in list order and remembers that key.
	for( int i=0; i<m_keyList.Count; i++ ){
		if( ButtonManager.checkPressKey( m_keyList[i], true ) ){
			m_pressKey = m_keyList[i];
			return( true );
		}
	}
	return( false );
}

//============================================================
// 
//============================================================
public StageDataR getSelectStageData()
{
	List<StageDataR>	dataList = DatabaseManager.getStageDataR();
	// Needs a prior successful checkButton, because int.Parse throws on the initial empty key.
	// Returns null if the ID is not in the freshly fetched list.
	int	stageID = int.Parse( m_pressKey );
	for( int i=0; i<dataList.Count; i++ ){
		if( dataList[i].m_stageID == (stageID) ){						return( dataList[i] ); }
	}
	return( null );
}

//============================================================
// 
//============================================================
public void releaseButtonScroll()
{
	// Requires setup first, since m_stageListObj is only created there.
	for( int i=0; i<m_stageListObj.Count; i++ ){
		m_stageListObj[i].registOut();
	}
	if( m_scrollObj != null ){
		m_scrollObj.registOut();
	}
}

//============================================================
// 
//============================================================
public void updataRewardButton()
{
	for( int i=0; i<m_stageListObj.Count; i++ ){
		m_stageListObj[i].updataRewardButton();
	}
}

//============================================================
// 
//============================================================
public bool checkRewardButton()
{
	for( int i=0; i<m_stageListObj.Count; i++ ){
		// The first row whose reward button is pressed wins. Its data stays in m_rewardSelectData
		// until another reward press replaces it.
		if( m_stageListObj[i].checkRewardButton() == true ){
			m_rewardSelectData = m_stageListObj[i].getStageData();
			return( true );
		}
	}
	return( false );
}

//============================================================
// 
//============================================================
public StageDataR getRewardStageData()
{
	return( m_rewardSelectData );
}
}
