/*
 * Builds and runs a scrolling ranking screen that shows either a ranking list (setupRanking) or a
 * reward list (setupReward), stacking rows downward from a running y value and sizing a vertical
 * scroll object from the final height. The category buttons come from setup and updataButton,
 * which read RankingSceneManager.m_category. Each frame, exec updates the scroll and touch
 * controls before the fade move and matrix calculation, then updates the buttons and rows. draw
 * paints backgrounds, then icons, then text across all rows, so the layers stack. The touch
 * queries read row matrices and ignore anything above DisplayPos.TOP - 88; exit releases the
 * record buttons, the icon control and the scroll object.
 */
using UnityEngine;
using System.Collections.Generic;


/*===============================================================================
*
*	@file		RankingObj.cs
*
*	@par		処理概要
*				ランキングシーン
*
=============================================================================*/
public class RankingObj : FadeMoveObj
{
	protected MenuButtonObj			m_timeRecordButtonObj;		// 最速記録ボタンオブジェクト
	protected MenuButtonObj			m_topRecordButtonObj;		// 1位獲得回数ボタンオブジェクト

	protected MenuButtonObj			m_yesterDayButtonObj;		// 昨日のランキングボタンオブジェクト
	protected MenuButtonObj			m_rewardButtonObj;			// 報酬確認ボタンオブジェクト


	protected ButtonBaseObj			m_rankTouchControl;			// 順位タッチコントロール


	// オブジェクト
	protected SS5AnimeObj			m_topBaseObj;						// TOPのベースオブジェクト
	protected SS5AnimeObj			m_topObj;							// TOPオブジェクト
	protected SS5AnimeObj			m_partitionObj;						// TOPの仕切りオブジェクト


	// 以下シーン番号で種類が変わる
	protected RankingRankSingleObj	m_myYseterdayRankObj;				// 自分の昨日ランキング
	protected RankingRankSingleObj	m_myRankObj;						// 自分
	protected RankingMyRewardObj	m_myRewardObj;						// 自分の報酬
	/// <summary>
	/// Only checkTriggerReleaseRanker sets this, when a row is hit; getTouchRankerData and
	/// updataTouchRankerFriend read it, and it keeps its value until the next hit.
	/// </summary>
	protected RankingRankSingleObj	m_touchRankingObj;					// タッチしたランキングオブジェクト

	protected List<RankingRankSingleObj>	m_rankingObjList = new List<RankingRankSingleObj>();	// ランキング
	protected List<RankingRewardObj>		m_rankingRewardObjList = new List<RankingRewardObj>();	// 報酬
	/// <summary>
	/// Holds one entry per unit of reward, not one per reward type; setupRanking fills it by
	/// expanding m_id by m_num.
	/// </summary>
	protected List<int>						m_myRewardList = new List<int>();	// 自分の報酬ID

	protected RankingExObj m_rankingExObj;								// ランキング例外オブジェクト



	// アイテムアイコンタッチ
	protected ButtonBaseObj			m_iconTouchControl;				// アイコンタッチコントロール


	// スクロール
	protected ScrollBaseObj			m_scrollObj;	// スクロールオブジェクト




	// 初期化
	public override void init()
	{
	}


	// 実行
	public override void exec()
	{
		// スクロール
		if( m_scrollObj != null ){
			// The scroll object and the rank touch control run before fadeMoveExec and calcMatrix,
			// so this object's matrix is computed after this frame's scroll update.
			m_scrollObj.exec();
		}



		// ランキング順位タッチコントロール
		if( m_rankTouchControl != null ){
			m_rankTouchControl.exec();
		}



		// フェードムーブ
		fadeMoveExec();

		// mtx計算
		calcMatrix();



		// 最速記録ボタン
		if( m_timeRecordButtonObj != null ){
			m_timeRecordButtonObj.exec();
		}
		// 1位獲得回数ボタン
		if( m_topRecordButtonObj != null ){
			m_topRecordButtonObj.exec();
		}


		// 昨日のランキング
		if( m_yesterDayButtonObj != null ){
			m_yesterDayButtonObj.exec();
		}
		// 報酬確認オブジェクト
		if( m_rewardButtonObj != null ){
			m_rewardButtonObj.exec();
		}


		// TOPのベースオブジェクト
		if(m_topBaseObj != null)
		{
			m_topBaseObj.exec();
		}

		// TOPオブジェクト
		if(m_topObj != null)
		{
			m_topObj.exec();
		}

		// TOPの仕切りオブジェクト
		if(m_partitionObj != null)
		{
			m_partitionObj.exec();
		}




		// 昨日の自分
		if( m_myYseterdayRankObj != null ){
			m_myYseterdayRankObj.exec();
		}
		// 自分
		if( m_myRankObj != null ){
			m_myRankObj.exec();
		}
		// 自分の報酬
		if( m_myRewardObj != null ){
			m_myRewardObj.exec();
		}




		// ランキングオブジェクトリストの実行
		for( int ii = 0; ii < m_rankingObjList.Count; ++ii ){
			// The rows run after this object's matrix is calculated, because they are parented to
			// it.
			m_rankingObjList[ii].exec();
		}

		// ランキング報酬オブジェクトリストの実行
		for( int ii = 0; ii < m_rankingRewardObjList.Count; ++ii ){
			m_rankingRewardObjList[ii].exec();
		}


		if( m_rankingExObj != null ){
			m_rankingExObj.exec();
		}
	}


	// 描画
	public override void draw()
	{
		// 最速記録ボタン
		if( m_timeRecordButtonObj != null ){
			m_timeRecordButtonObj.draw();
		}
		// 1位獲得回数ボタン
		if( m_topRecordButtonObj != null ){
			m_topRecordButtonObj.draw();
		}

		// 昨日のランキング
		if( m_yesterDayButtonObj != null ){
			m_yesterDayButtonObj.draw();
		}
		// 報酬確認オブジェクト
		if( m_rewardButtonObj != null ){
			m_rewardButtonObj.draw();
		}



		// TOPのベースオブジェクト
		if( m_topBaseObj != null){
			m_topBaseObj.draw();
		}

		// TOPオブジェクト
		if( m_topObj != null){
			m_topObj.draw();
		}

		// TOPの仕切りオブジェクト
		if( m_partitionObj != null ){
			m_partitionObj.draw();
		}


		// 昨日の自分：背景
		if( m_myYseterdayRankObj != null ){
			// Every row's background (drawRanking) is drawn before any icon or text, so a later
			// row's background can't cover an earlier row's icon or text.
			m_myYseterdayRankObj.drawRanking();
		}
		// 自分：背景
		if( m_myRankObj != null ){
			m_myRankObj.drawRanking();
		}


		// 背景以外
		// ランキングオブジェクトリストの順位描画
		for( int ii = 0; ii < m_rankingObjList.Count; ++ii ){
			m_rankingObjList[ii].drawRanking();
		}


		// 自分の報酬
		if( m_myRewardObj != null ){
			// The own-reward block is drawn after the row backgrounds and before the row icons.
			m_myRewardObj.draw();
		}

		// アイコン描画
		if( m_myYseterdayRankObj != null ){
			m_myYseterdayRankObj.drawIcon();
		}
		// アイコン描画
		if( m_myRankObj != null ){
			m_myRankObj.drawIcon();
		}
		// ランキングオブジェクトリストの順位描画
		for( int ii = 0; ii < m_rankingObjList.Count; ++ii ){
			m_rankingObjList[ii].drawIcon();
		}


		// テキスト表示
		if( m_myYseterdayRankObj != null ){
			m_myYseterdayRankObj.drawFont();
		}
		// テキスト表示
		if( m_myRankObj != null ){
			m_myRankObj.drawFont();
		}
		// ランキングオブジェクトリストのテキスト表示
		for( int ii = 0; ii < m_rankingObjList.Count; ++ii ){
			m_rankingObjList[ii].drawFont();
		}

		// 報酬
		// ランキング報酬オブジェクトリストの順位描画
		for( int ii = 0; ii < m_rankingRewardObjList.Count; ++ii ){
			// Reward rows use the same three-pass order: backgrounds, then icons, then text.
			m_rankingRewardObjList[ii].drawRanking();
		}

		// 報酬アイコン描画
		for( int ii = 0; ii < m_rankingRewardObjList.Count; ++ii ){
			m_rankingRewardObjList[ii].drawIcon();
		}

		// テキスト表示
		for( int ii = 0; ii < m_rankingRewardObjList.Count; ++ii ){
			m_rankingRewardObjList[ii].drawFont();
		}

		if( m_rankingExObj != null ){
			m_rankingExObj.draw();
		}

		// スクロールオブジェクト
		if( m_scrollObj != null ){
			// The scroll object is drawn last, so its bar sits on top of every row.
			m_scrollObj.draw();
		}
	}


	// 終了
	public override void exit()
	{
		// タッチ系の破棄
		releaseButtonScroll();
	}


	/*================================================================================
	 * 個別
	================================================================================*/
	// ボタン関係セットアップ
	public void setup()
	{
		// 最速記録ボタン
		m_timeRecordButtonObj = new MenuButtonObj();
		// All buttons load the same animation file; the second argument of changeSeq2 is the state
		// that changeRecordButton switches between 0 and 1 and that getSelectButtonRecordIndex
		// reads back.
		m_timeRecordButtonObj.load( "Graphics/UI/anim/ranking.bytes" );
		m_timeRecordButtonObj.setTransTopXYZ( -476.0f, -164.0f, 0.0f );
		m_timeRecordButtonObj.changeSeq2( 1, 0 );
		m_timeRecordButtonObj.setSize( 164.0f, 64.0f );
		m_timeRecordButtonObj.regist( "最速記録" );
		m_timeRecordButtonObj.setTouchScaleMode( 0 );

		// 1位獲得回数ボタンは期間で表示
		if( RankingSceneManager.m_category == RankingSceneManager.CATEGORY.PERIOD )
		{
			// Created only for PERIOD, so code that uses m_topRecordButtonObj must check for null,
			// as changeRecordButton does.
			m_topRecordButtonObj = new MenuButtonObj();
			m_topRecordButtonObj.load( "Graphics/UI/anim/ranking.bytes" );
			m_topRecordButtonObj.setTransTopXYZ( -476.0f, -252.0f, 0.0f );
			m_topRecordButtonObj.changeSeq2( 0, 0 );
			m_topRecordButtonObj.setSize( 164.0f, 64.0f );
			m_topRecordButtonObj.regist( "1位獲得回数" );
			m_topRecordButtonObj.setTouchScaleMode( 0 );
		}

		// 報酬確認ボタン
		m_rewardButtonObj = new MenuButtonObj();
		m_rewardButtonObj.load( "Graphics/UI/anim/ranking.bytes" );
		m_rewardButtonObj.setTransTopXYZ( -480.0f, -480.0f, 0.0f );
		m_rewardButtonObj.changeSeq2( 3, 0 );
		m_rewardButtonObj.setSize( 164.0f, 64.0f );
		m_rewardButtonObj.regist( "報酬確認" );
	}

	// ボタン関係の変更
	public void updataButton( int y, int re )
	{
		// 昨日のランキングボタンの破棄
		if( m_yesterDayButtonObj != null ){
			// Each existing button is unregistered and dropped before it is rebuilt, so repeated
			// calls don't leave stale buttons registered.
			m_yesterDayButtonObj.registOut();
			m_yesterDayButtonObj = null;
		}

		// 報酬表示ボタンの破棄
		if( m_rewardButtonObj != null ){
			m_rewardButtonObj.registOut();
			m_rewardButtonObj = null;
		}

		// 今日か昨日、報酬確認かランキング確認か
		// 左：ランキング
		// 右：自分の記録情報
		if( (RankingSceneManager.CATEGORY)RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY && re == 0 )
		{
			// 表示を切り替えるボタン
			m_yesterDayButtonObj = new MenuButtonObj();
			m_yesterDayButtonObj.load( "Graphics/UI/anim/ranking.bytes" );
			m_yesterDayButtonObj.setTransTopXYZ( -480.0f, -360.0f, 0.0f );
			m_yesterDayButtonObj.setSize( 164.0f, 64.0f );
			// With DAILY and re == 0, y chooses the label; when y != 0 the method returns early,
			// so no reward button exists while yesterday's ranking is shown. In PERIOD, or when re
			// != 0, no yesterday button is built.
			if( y == 0 )
			{
				m_yesterDayButtonObj.changeSeq2( 2, 0 );
				m_yesterDayButtonObj.regist( "昨日のランキング" );
			}
			else
			{
				m_yesterDayButtonObj.changeSeq2( 2, 1 );
				m_yesterDayButtonObj.regist( "今日のランキング" );
				return;
			}

		}

		// 報酬表示ボタン
		m_rewardButtonObj = new MenuButtonObj();
		m_rewardButtonObj.load( "Graphics/UI/anim/ranking.bytes" );
		m_rewardButtonObj.setTransTopXYZ( -480.0f, -480.0f, 0.0f );
		m_rewardButtonObj.setSize( 164.0f, 64.0f );
		// re picks the reward button's label and state: 0 offers the reward view, anything else
		// offers the way back to the ranking.
		if( re == 0 )
		{
			m_rewardButtonObj.changeSeq2( 3, 0 );
			m_rewardButtonObj.regist( "報酬確認" );
		}
		else
		{
			m_rewardButtonObj.changeSeq2( 3, 1 );
			m_rewardButtonObj.regist( "ランキング確認" );
		}
	}

	// ランキングセットアップ
	// JSONから割り当てる
	public void setupRanking( int type, RankingData rankingData = null )
	{
		// 再設定
		resetRanking();
		// 報酬もここで削除しておく
		resetReward();

		RankingSingleData		myRanking = null;			// 自分の順位
		RankingSingleData		myRankingYesterday = null;	// 自分の順位
		List<RankingSingleData>	rankingList = null;			// 順位リスト	
		RankingRewardData		myReward = null;			// 自分の報酬
		int						myRewardReceiveFlag = 0;	// 受け取ったか判定

		// Each block subtracts half its height before it is placed and half again after, so it
		// sits centred in its slot. Own and ranker rows take 140, reward blocks 176, the top
		// banner 120, partitions 32 and the Ex row 80.
		float baseY = -112.0f;		// 順位の縦

		// 初期化
		float scrollMax = 0.0f;	// スクロール幅

		// なしなら仮データ作成
		if( rankingData == null )
		{
			// With no data, myRanking becomes an empty placeholder and rankingList stays null,
			// which later makes ten placeholder rows.
			myRanking = new RankingSingleData();

			rankingList = null;

			myReward = null;
		}
		else
		{
			// USERに関しての情報
			if( rankingData.m_myRanking != null )
				myRanking = rankingData.m_myRanking;

			if( rankingData.m_rankingList != null )
				rankingList = rankingData.m_rankingList;

			// 昨日のランキング情報
			if( rankingData.m_myRankingYesterday != null )
				myRankingYesterday = rankingData.m_myRankingYesterday;

			// 報酬確認
			if( rankingData.m_reward != null ){
				myReward = rankingData.m_reward;
				myRewardReceiveFlag = rankingData.m_rewardFlag;
			}
		}



		// 今日のランキング報酬確認の場合
		if( myReward != null && myRewardReceiveFlag == 0 && RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY )
		{
			// 昨日の自分の順位
			baseY -= 70.0f;

			// Runs only for DAILY with a reward that hasn't been received (flag 0): yesterday's
			// row, the reward and a partition go above the own row. Because m_myYseterdayRankObj
			// is then set, the block after the top ten is skipped, so yesterday's row appears only
			// once.
			m_myYseterdayRankObj = new RankingRankSingleObj();	// ランキングオブジェクト
			m_myYseterdayRankObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			m_myYseterdayRankObj.setType( type );
			m_myYseterdayRankObj.setupMy( myRankingYesterday, 1 );
			m_myYseterdayRankObj.setParentObj( this );


			baseY -= 70.0f;


			// 昨日の1位オブジェクトから報酬
			baseY -= 88.0f;

			m_myRewardObj = new RankingMyRewardObj();	// 自分の報酬
			m_myRewardObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			// rankingData is non-null here, because myReward is only ever taken from it.
			m_myRewardObj.setupReceive( rankingData );
			m_myRewardObj.setParentObj( this );


			baseY -= 88.0f;



			// 仕切り
			baseY -= 16.0f;

			// TOPの仕切りオブジェクト
			m_partitionObj = new SS5AnimeObj();	// TOPのベースオブジェクト
			m_partitionObj.load( "Graphics/UI/anim/ranking.bytes" );
			m_partitionObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			m_partitionObj.changeSeq2( 35, 0, false );
			m_partitionObj.setParentObj( this );

			baseY -= 16.0f;
		}




		// 自分の順位
		baseY -= 70.0f;

		m_myRankObj = new RankingRankSingleObj();	// ランキングオブジェクト
		m_myRankObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
		m_myRankObj.setType( type );

		if( (RankingSceneManager.CATEGORY)RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY )
		{
			// setupMy receives mode 0 for DAILY; PERIOD passes 2 without a reward and 3 with one;
			// yesterday rows use 1.
			m_myRankObj.setupMy( myRanking, 0 );
		}
		else
		{
			if( myReward == null )
				m_myRankObj.setupMy( myRanking, 2 );
			else
				m_myRankObj.setupMy( myRanking, 3 );
		}

		m_myRankObj.setParentObj( this );
		m_myRankObj.createRaceButton();


		baseY -= 70.0f;


		// 自分のオブジェクトから報酬
		// 報酬確認であってデータがある場合
		if( myReward != null && RankingSceneManager.m_category == RankingSceneManager.CATEGORY.PERIOD )
		{
			// For PERIOD, the reward block sits under the own row instead of above it.
			baseY -= 88.0f;

			m_myRewardObj = new RankingMyRewardObj();	// 自分の報酬
			m_myRewardObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			m_myRewardObj.setupReceive( rankingData );
			m_myRewardObj.setParentObj( this );

			baseY -= 88.0f;
		}




		// TOPオブジェクト
		baseY -= 60.0f;

		// Both categories use animation sequence 27; only the second argument changes with the
		// category.
		m_topObj = new SS5AnimeObj();	// TOPのベースオブジェクト
		m_topObj.load( "Graphics/UI/anim/ranking.bytes" );
		m_topObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
		// モードによってはもっとかっこいいうさぎ
		// daily
		if( (RankingSceneManager.CATEGORY)RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY )
			m_topObj.changeSeq2( 27, 1, false );
		// 期間
		else
			m_topObj.changeSeq2( 27, 0, false );

		m_topObj.setParentObj( this );

		baseY -= 60.0f;



		// 1～10位オブジェクト
		RankingRankSingleObj createObj = null;

		m_rankingObjList = new List<RankingRankSingleObj>();

		// ランキングリストがある場合10個もないので
		if( rankingList != null )
		{
			// One row per server entry, so a list of three entries gives three rows. setupTop10
			// receives the index ii as the position.
			for( int ii = 0; ii < rankingList.Count; ++ii )
			{
				baseY -= 70.0f;

				createObj = new RankingRankSingleObj();	// ランキングオブジェクト
				createObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				createObj.setType( type );
				createObj.setupTop10( ii, rankingList[ii] );
				createObj.setParentObj( this );
				m_rankingObjList.Add( createObj );


				baseY -= 70.0f;
			}
		}
		// 空の場合用意
		else
		{
			// Without a list, ten rows with empty data keep the layout and scroll height fixed.
			for( int ii = 0; ii < 10; ++ii )
			{
				baseY -= 70.0f;

				createObj = new RankingRankSingleObj();	// ランキングオブジェクト
				createObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				createObj.setType( type );
				createObj.setupTop10( ii, new RankingSingleData() );
				createObj.setParentObj( this );
				m_rankingObjList.Add( createObj );


				baseY -= 70.0f;
			}
		}


		// ランキングの1位～10位のあと
		// 昨日の自分をもってたら表示
		if( m_myYseterdayRankObj == null )
		{
			// Yesterday's row and its partition go below the top ten only if the DAILY-unreceived
			// block above didn't already create them.
			if( myRankingYesterday != null )
			{
				// 仕切り
				baseY -= 16.0f;

				// TOPの仕切りオブジェクト
				m_partitionObj = new SS5AnimeObj();	// TOPのベースオブジェクト
				m_partitionObj.load( "Graphics/UI/anim/ranking.bytes" );
				m_partitionObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				m_partitionObj.changeSeq2( 35, 0, false );
				m_partitionObj.setParentObj( this );

				baseY -= 16.0f;




				// 昨日の自分の順位
				baseY -= 70.0f;

				m_myYseterdayRankObj = new RankingRankSingleObj();	// ランキングオブジェクト
				m_myYseterdayRankObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				m_myYseterdayRankObj.setType( type );
				m_myYseterdayRankObj.setupMy( myRankingYesterday, 1 );
				m_myYseterdayRankObj.setParentObj( this );


				baseY -= 70.0f;


				// An already received reward (flag 1) is shown under yesterday's row; with flag 0
				// it was placed in the earlier block instead.
				if( myReward != null && myRewardReceiveFlag == 1 )
				{
					// 昨日の1位オブジェクトから報酬
					baseY -= 88.0f;

					m_myRewardObj = new RankingMyRewardObj();	// 自分の報酬
					m_myRewardObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
					m_myRewardObj.setupReceive( rankingData );
					m_myRewardObj.setParentObj( this );


					baseY -= 88.0f;
				}
			}
		}



		// 通報ボタン
		baseY -= 80.0f;

		// Only the upper half of this row is subtracted, so baseY ends at its position, and the
		// scroll range below is taken from that value.
		m_rankingExObj = new RankingExObj();	// ランキングオブジェクト
		m_rankingExObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
		m_rankingExObj.setup( type );
		m_rankingExObj.setParentObj( this );


		// アイコンにタッチできるように
		if( m_iconTouchControl != null ){
			// The old control is unregistered before a new one replaces it, so repeated setups
			// don't stack registrations.
			m_iconTouchControl.registOut();
		}
		m_iconTouchControl = new ButtonBaseObj();
		m_iconTouchControl.regist( "アイコン制御" );


		// 順位にタッチできるように
		if( m_rankTouchControl != null ){
			m_rankTouchControl.registOut();
		}
		m_rankTouchControl = new ButtonBaseObj();
		m_rankTouchControl.regist( "順位タッチ制御" );




		// スクロールオブジェクト
		if( m_scrollObj != null ){
			m_scrollObj.registOut();
		}

		// スクロール幅
		scrollMax = Mathf.Abs( baseY );
		// Example: PERIOD with no data gives -112 → -252 after the own row → -372 after the banner
		// → -1772 after ten rows → -1852 at the Ex row, so the range is 1852 - 520 = 1332. Short
		// content goes negative and is clamped to 0, which means no scrolling.
		scrollMax -= 520.0f;
		if( scrollMax <= 0.0f ){
			scrollMax = 0.0f;
		}


		// A new scroll object is built on every setup, and this object is then parented to it, so
		// every row parented to this object moves with the scroll.
		m_scrollObj = new ScrollBaseObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP - 88.0f,		// クラスの一番はしに合わせると順位表示が見えないことがあったので、88の幅だけ伸ばす
									  DisplayPos.RIGHT, DisplayPos.BOTTOM );
		m_scrollObj.setVirtical( scrollMax, 0.0f );
		m_scrollObj.regist( "ランキング" );
		m_scrollObj.createBarV( 496.0f );
		m_scrollObj.setBarTrans( 548.0f, -40.0f, 0.0f );

		// ランキングオブジェクトのペアレント登録
		setParentObj( m_scrollObj );



		// 報酬id設定
		m_myRewardList = new List<int>();

		// 自分の保持してるのから
		if( myReward != null ){
			// m_num is read in parallel with m_id by index. Example: m_id {A, B} with m_num {2, 1}
			// gives [A, A, B].
			int typeLength = myReward.m_id.Count;	// 種類数
			for( int ii = 0; ii < typeLength; ++ii ){
				for( int kk = 0; kk < myReward.m_num[ii]; ++kk ){
					m_myRewardList.Add( myReward.m_id[ii] );
				}
			}
		}

		
		// 消えてしまうのを、修正するための表示初期位置は端
		m_trans.x = 1136.0f;
	}

	// リセット
	public void resetRanking()
	{
		// Only drops references; it doesn't unregister anything. m_myRewardObj is left to
		// resetReward, which is why both setup methods call both resets.
		m_myRankObj = null;
		m_myYseterdayRankObj = null;
		m_topBaseObj = null;
		m_topObj = null;
		m_partitionObj = null;

		m_rankingObjList.Clear();

		m_rankingExObj = null;
	}




	// 報酬からセットアップ
	public void setupReward( int type, List<RankingRewardData> list, RankingRewardData myReward = null )
	{
		// 再設定
		resetRanking();
		// 報酬もここで削除しておく
		resetReward();


		// Same layout rules as setupRanking: an optional own-reward block and partition, then
		// reward rows 176 tall.
		float baseY = -112.0f;		// 順位の縦

		// 初期化
		float scrollMax = 0.0f;	// スクロール幅


		// 本日のランキング情報
		if( myReward != null )
		{
			// 昨日の自分の順位
			baseY -= 120.0f;

			// 自分
			m_myRewardObj = new RankingMyRewardObj();	// 自分の報酬
			// setupRankNow is used here instead of setupReceive, and it receives the reward data
			// directly.
			m_myRewardObj.setupRankNow( myReward );
			m_myRewardObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			m_myRewardObj.setParentObj( this );


			baseY -= 88.0f;



			// 仕切り
			baseY -= 16.0f;

			// TOPの仕切りオブジェクト
			m_partitionObj = new SS5AnimeObj();	// TOPのベースオブジェクト
			m_partitionObj.load( "Graphics/UI/anim/ranking.bytes" );
			m_partitionObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
			m_partitionObj.changeSeq2( 35, 0, false );
			m_partitionObj.setParentObj( this );

			baseY -= 16.0f;
		}




		// 1～10位オブジェクト
		RankingRewardObj createObj = null;


		m_rankingRewardObjList = new List<RankingRewardObj>();
		// 受け取った場合
		if( list != null ){
			// One reward row per entry; with a null list, ten rows built with setupDaily(null)
			// keep the layout fixed.
			for( int ii = 0; ii < list.Count; ++ii ){
				baseY -= 88.0f;

				createObj = new RankingRewardObj();	// ランキング報酬オブジェクト
				createObj.setupDaily( list[ii] );
				createObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				createObj.setParentObj( this );
				m_rankingRewardObjList.Add( createObj );

				baseY -= 88.0f;
			}
		}
		// 空の場合用意
		else
		{
			for( int ii = 0; ii < 10; ++ii )
			{
				baseY -= 88.0f;

				createObj = new RankingRewardObj();	// ランキング報酬オブジェクト
				createObj.setupDaily( null );
				createObj.setTransTopXYZ( 80.0f, baseY, 0.0f );
				createObj.setParentObj( this );
				m_rankingRewardObjList.Add( createObj );

				baseY -= 88.0f;
			}
		}


		// アイコンにタッチできるように
		if( m_iconTouchControl != null ){
			m_iconTouchControl.registOut();
		}
		m_iconTouchControl = new ButtonBaseObj();
		m_iconTouchControl.regist( "アイコン制御" );


		// 順位にタッチできるように
		if( m_rankTouchControl != null ){
			m_rankTouchControl.registOut();
		}
		m_rankTouchControl = new ButtonBaseObj();
		// Same rank touch control as in setupRanking, registered under its own name for the reward
		// view.
		m_rankTouchControl.regist( "自分の順位タッチ制御" );




		// スクロールオブジェクト
		if( m_scrollObj != null ){
			m_scrollObj.registOut();
		}

		// スクロール幅
		scrollMax = Mathf.Abs( baseY );
		// Example: no myReward and a null list gives -112 - 10 × 176 = -1872, so the range is 1872
		// - 520 = 1352.
		scrollMax -= 520.0f;
		if( scrollMax <= 0.0f ){
			scrollMax = 0.0f;
		}


		m_scrollObj = new ScrollBaseObj();
		m_scrollObj.setTouchAreaLTRB( DisplayPos.LEFT, DisplayPos.TOP - 88.0f,		// クラスの一番はしに合わせると順位表示が見えないことがあったので、88の幅だけ伸ばす
									  DisplayPos.RIGHT, DisplayPos.BOTTOM );
		m_scrollObj.setVirtical( scrollMax, 0.0f );
		m_scrollObj.regist( "報酬" );
		m_scrollObj.createBarV( 496.0f );
		m_scrollObj.setBarTrans( 548.0f, -40.0f, 0.0f );

		// ランキングオブジェクトのペアレント登録
		setParentObj( m_scrollObj );

		
		// 消えてしまうのを、修正するための表示初期位置は端
		m_trans.x = 1136.0f;
	}

	// リセット
	public void resetReward()
	{
		// Clears the existing list and drops the own-reward block; resetRanking doesn't touch
		// either.
		m_rankingRewardObjList.Clear();

		m_myRewardObj = null;
	}




	/*================================================================================
	 * スクロールとタッチ関係
	================================================================================*/
	public int getSelectButtonRecordIndex()
	{
		// 1位獲得回数
		if( m_timeRecordButtonObj.getSeq2Num() == 0 )
			return 1;
		// 最速記録
		else
			return 0;
	}

	/// <summary>
	/// idx 0 puts the time button in state 1 and the top-count button in state 0; any other idx
	/// swaps them. getSelectButtonRecordIndex then returns 0 after changeRecordButton(0) and 1
	/// otherwise. setup must run first, because m_timeRecordButtonObj is used without a null check.
	/// </summary>
	public void changeRecordButton( int idx )
	{
		if( idx == 0 )
		{
			m_timeRecordButtonObj.changeSeq2( 1, 1 );
			if( m_topRecordButtonObj != null ){
				m_topRecordButtonObj.changeSeq2( 0, 0 );
			}
		}
		else
		{
			m_timeRecordButtonObj.changeSeq2( 1, 0 );
			if( m_topRecordButtonObj != null ){
				m_topRecordButtonObj.changeSeq2( 0, 1 );
			}
		}
	}



	/// <summary>
	/// Unregisters without setting the fields to null; the reward, yesterday and rank-touch
	/// controls aren't handled here.
	/// </summary>
	public void releaseButtonScroll()
	{
		// 最速記録
		if( m_timeRecordButtonObj != null ){
			m_timeRecordButtonObj.registOut();
		}

		// 1位獲得回数
		if( m_topRecordButtonObj != null ){
			m_topRecordButtonObj.registOut();
		}




		// アイコンタッチ制御
		if( m_iconTouchControl != null ){
			m_iconTouchControl.registOut();
		}


		// スクロールオブジェクト
		if( m_scrollObj != null ){
			m_scrollObj.registOut();
		}
	}





	// タッチしたアイコンのIDを返す
	public int getTouchIconID()
	{
		// アイコンタッチ判定
		if( !m_iconTouchControl.isActive() ){
			// m_iconTouchControl is dereferenced directly, so setupRanking or setupReward must
			// have run. An inactive control means no icon hit (-1).
			return -1;
		}



		// タッチ位置
		Vector2 touchPos = StTouch.getTriggerPos(0);
		// ちょっと判定が広かったので、設定を変更
		if( touchPos.y > DisplayPos.TOP - 88.0f )
		{
			return -1;
		}


		// all
		int ret = -1;


		// 自分のアイコン
		if( m_myRewardObj != null ){
			// The own reward is checked first; only a positive ID counts as a hit, so 0 or a
			// negative value falls through to the reward rows.
			ret = m_myRewardObj.getTouchIconID();
			if( ret > 0 ){
				return ret;
			}
		}


		// 値があるとその分だけアイコンがあるのでそういう風に処理を作っておく
		for( int ii = 0; ii < m_rankingRewardObjList.Count; ++ii ){
			ret = m_rankingRewardObjList[ii].getTouchIconID();
			if( ret > 0 ){
				return ret;
			}
		}




		// Reached when neither the own reward nor any reward row reports a positive ID.
		return -1;
	}

	public List<int> getMyRewardIDList()
	{
		// Returns the live list, not a copy; the next setupRanking replaces it.
		return m_myRewardList;
	}








	// 自分の順位をタッチしたか判定
	public bool checkTouchMyRankToday()
	{
		// 順位タッチしたか判定
		if( m_rankTouchControl == null ){
			return false;
		}
		if( !m_rankTouchControl.isActive() ){
			return false;
		}


		// 自分のランキング
		if( m_myRankObj == null ){
			return false;
		}
		
		
		// 自分が作れると同時にタッチ制御に切り替わるのでズレててタッチできないことがあったので、スクロール制御に切り替わったときに判定できるように処理を追加
		if( m_myRankObj.getMatrix().m13 > DisplayPos.TOP - 88.0f )
		{
			// m13 is the row's world y translation; a row scrolled above DisplayPos.TOP - 88 can't
			// be touched.
			return false;
		}
		
		
		// The hit test uses an 800 × 128 rectangle at the row's world translation (m03, m13) and
		// fires on touch release.
		if( StTouch.touchRectTriggerRelease( 0, m_myRankObj.getMatrix().m03, m_myRankObj.getMatrix().m13,
											 800.0f, 128.0f ) )
		{
			return true;
		}
		
		return false;
	}

	// ランカーの順位をタッチしたか判定
	public bool checkTriggerReleaseRanker()
	{
		// 順位タッチしたか判定
		if( m_rankTouchControl == null ){
			return false;
		}
		if( !m_rankTouchControl.isActive() ){
			return false;
		}
		
		if( m_rankingObjList == null ){
			return false;
		}
		
		// クラスの一番はしはExecとかできないので
		if( StTouch.getTriggerPos(0).y > DisplayPos.TOP - 88.0f )
		{
			return false;
		}

		
		// Rows are checked from first to last, and the first row that is hit wins. Rows above the
		// top strip are skipped one by one, so lower rows can still be hit.
		for( int ii = 0; ii < m_rankingObjList.Count; ++ii ){
			//　お知らせが使われるように表示順が変更されたので、一旦使われてない大元のクラスではExec出来てないようにしてみる（お知らせが上になったとき用）
			if( m_rankingObjList[ii].getMatrix().m13 > DisplayPos.TOP - 88.0f )
			{
				// クラスの一番はしはExecとかできないので
				continue;
			}
			
			
			if( StTouch.touchRectTriggerRelease( 0, m_rankingObjList[ii].getMatrix().m03, m_rankingObjList[ii].getMatrix().m13,
												 800.0f, 128.0f ) )
			{
				// The hit row is kept for getTouchRankerData and updataTouchRankerFriend, and the
				// select sound plays once.
				m_touchRankingObj = m_rankingObjList[ii];
				StSound.playSe( (int)SE_ENUM.Cmn_item_select );
				return true;
			}
		}
		
		return false;
	}

	// 順位をタッチしたランカーのデータを返す
	public RankingSingleData getTouchRankerData()
	{
		if( m_touchRankingObj == null )
		{
			// Null when no ranker row has been hit yet.
			return null;
		}
		
		return m_touchRankingObj.getRankingSingleData();
	}


	// フレンド登録/解除変更のフラグをたてる
	public void updataTouchRankerFriend()
	{
		if( m_touchRankingObj == null )
		{
			// Does nothing until checkTriggerReleaseRanker has recorded a row.
			return;
		}
		
		m_touchRankingObj.updataFriend();
	}
}
