/*
 * Shows the ranking mode's two banners, daily and period, each with an optional reward mark, plus
 * a status text and an optional finish image under the period banner. setup must run before exec,
 * because exec reads m_buttonController and m_periodFontObj without null checks. Each exec enables
 * or disables the period banner from the open-period check. It rebuilds the status text only when
 * the period stage returned by DatabaseManager changes. exit unregisters the controller and both
 * banners.
 */
using UnityEngine;

// =========================================================================
//
public class RankingModeObj : BaseObj
{
	// 状態記録
	protected int m_openPeriodFlag;

	// 期間ランキング
	protected StageDataG m_periodStageData;

	// 各種ボタン
	protected MenuButtonObj m_dailyObj;
	protected MenuButtonObj m_periodObj;

	// 報酬マーク
	protected SS5AnimeObj m_dailyRewardObj;
	protected SS5AnimeObj m_periodRewardObj;

	// フィールド画像
	protected SS5AnimeObj m_periodFinishObj;

	// 期間テキスト
	protected FontObj m_periodFontObj;

	// ボタン制御用
	protected ButtonBaseObj m_buttonController;

	// =========================================================================
	//
	public RankingModeObj() {}
	public override void init()
	{
	}
	public override void exec()
	{
		// ボタンが動いていなければ何もしない
		if (m_buttonController.isActive())
		{
			// 開催期間中ならタップ可能
			if (DatabaseManager.checkOpnePeriodRanking())
			{
				// This refresh happens every frame, but only while the controller registered as
				// ランキングモード is active.
				if (m_periodObj != null)
				{
					m_periodObj.enable();
				}
			}
			// ではない場合
			else
			{
				if (m_periodObj != null)
				{
					m_periodObj.disable();
				}
			}
		}

		// 期間ランキング情報の更新＆チェック
		StageDataG t_doData = DatabaseManager.getOpnePeriodRankingStage();
		// Compared by reference: the text is rebuilt only when a different StageDataG object, or
		// null, comes back, so field changes on the same object are not picked up. On the first
		// frame with no open period nothing changes, which matches the text set in setup.
		if (m_periodStageData != t_doData)
		{
			{
				// The checks run in order: no stage, aggregating, reward-claim period, otherwise
				// open. The finish image exists only in the aggregating and reward cases.
				m_periodStageData = t_doData;

				// 休憩中
				if (m_periodStageData == null)
				{
					// テキスト変更
					m_periodFontObj.text("開催まで今しばらくお待ちください");

					// フィールド削除
					deletePeriodFinish();
				}
				// 集計中
				else if (m_periodStageData.m_aggregate_ranking == 1)
				{
					// テキスト変更
					m_periodFontObj.text("集計中");

					// フィールド生成
					createPeriodFinish();
				}
				// 報酬受取り可能期間
				else if (DatabaseManager.checkPeriodRankingRewardPeriod())
				{
					// テキスト変更
					string t_text = "報酬受取り期限  :  ";
					// The stage's UTC Unix finish time is converted to a display string and placed
					// between the fixed prefix and suffix.
					t_text += UserInfo.convertUtcUnixToJstStr(m_periodStageData.m_finish_date_ranking);
					t_text += "  まで";

					m_periodFontObj.text(t_text);

					// フィールド生成
					createPeriodFinish();
				}
				// 開催中
				else
				{
					// 開催中
					m_openPeriodFlag = 1;

					// テキスト変更
					string t_text = UserInfo.convertUtcUnixToJstStr(m_periodStageData.m_open_date_ranking);
					t_text += " ～ ";
					t_text += UserInfo.convertUtcUnixToJstStr(m_periodStageData.m_close_date_ranking);

					m_periodFontObj.text(t_text);

					// フィールド削除
					deletePeriodFinish();
				}
			}
		}

		// 行列操作
		{
			// The matrix is computed before the children run, so their parent transform is current
			// for this frame.
			calcMatrix();
		}

		// 各種ボタン
		{
			if (m_dailyObj != null ) {	m_dailyObj.exec();	}
			if (m_periodObj != null) {	m_periodObj.exec();	}
		}

		// 報酬マーク
		{
			if (m_dailyRewardObj != null ) {	m_dailyRewardObj.exec();	}
			if (m_periodRewardObj != null ) {	m_periodRewardObj.exec();	}
		}

		// フィールド画像
		{
			if (m_periodFinishObj != null) {	m_periodFinishObj.exec();	}
		}

		// 期間テキスト
		{
			if ( m_periodFontObj != null ) {	m_periodFontObj.exec();	}
		}
	}
	public override void draw()
	{
		// 各種ボタン
		if (m_dailyObj != null ) {	m_dailyObj.draw();	}
		if (m_periodObj != null) {	m_periodObj.draw();	}

		// 報酬マーク
		if ( m_dailyRewardObj != null ) {	m_dailyRewardObj.draw();	}
		if ( m_periodRewardObj != null ) {	m_periodRewardObj.draw();	}

		// フィールド画像
		if (m_periodFinishObj != null) {	m_periodFinishObj.draw();	}

		// 期間テキスト
		if ( m_periodFontObj != null ) {	m_periodFontObj.draw();	}
	}
	public override void exit()
	{
		// 自身の解除
		if ( m_buttonController != null ) {	m_buttonController.registOut();	}

		// 各種ボタン
		if ( m_dailyObj != null ) {	m_dailyObj.registOut();	}
		if ( m_periodObj != null) {	m_periodObj.registOut();	}
	}
	public void setup()
	{
		// デイリーランキング
		m_dailyObj = new MenuButtonObj();
		m_dailyObj.setSsaPath("Graphics/banner_ranking/anim/ranking_banner.bytes");
		m_dailyObj.setTexturePath(0,"Graphics/banner_ranking/tex/ranking_dairy.png");
		m_dailyObj.setTransXYZ(-268.0f, 0.0f, 0.0f);
		m_dailyObj.changeSeq2(0, 0);
		m_dailyObj.setSize(480.0f, 224.0f);
		m_dailyObj.setParentObj(this);
		m_dailyObj.regist("デイリーランキング");


		// 開催中ステージ
		StageDataG t_periodData = DatabaseManager.getOpnePeriodRankingStage();

		// ステージ番号算出
		int t_stageNo = 1002;
		// Without an open period stage, the banner texture uses stage number 1002; otherwise the
		// first stage's m_bg value selects it.
		if (t_periodData != null)
		{
			t_stageNo = t_periodData.m_stage[0].m_bg;
		}

		// 期間ランキング
		m_periodObj = new MenuButtonObj();
		m_periodObj.setSsaPath("Graphics/banner_ranking/anim/ranking_banner.bytes");
		m_periodObj.setTexturePath(0, PATH_TEX.BANNER_RANKING_PERIOD(t_stageNo));
		m_periodObj.setTransXYZ(+268.0f, 0.0f, 0.0f);
		m_periodObj.changeSeq2(0, 0);
		m_periodObj.setSize(480.0f, 224.0f);
		m_periodObj.setParentObj(this);
		m_periodObj.regist("期間ランキング");

		// 期間ランキングテキスト生成
		m_periodFontObj = new FontObj();
		m_periodFontObj.setTransXYZ(0.0f, -88.0f, 0.0f);
		m_periodFontObj.setSize(20);
		m_periodFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_periodFontObj.text("開催まで今しばらくお待ちください");
		m_periodFontObj.setStrWidthLimit(424.0f);
		m_periodFontObj.setPlacement(FontObj.PLACE.CENTER);
		// Parented to the period banner, so the -88 offset is relative to that banner, which sits
		// at x +268.
		m_periodFontObj.setParentObj(m_periodObj);


		// デイリーランキング報酬表示生成
		if ( UserInfo.NUM_RANKING_REWARD_DAILY > 0 )
		{
			// Created only when the daily reward count is positive; exec and draw skip it
			// otherwise.
			m_dailyRewardObj = new SS5AnimeObj();
			m_dailyRewardObj.load("Graphics/UI/anim/stageselect.bytes");
			m_dailyRewardObj.changeSeq(23, false);
			m_dailyRewardObj.setTransXYZ(0.0f, 144.0f, 0.0f);
			m_dailyRewardObj.setParentObj(m_dailyObj);
		}

		// 期間ランキング報酬表示生成
		if ( UserInfo.NUM_RANKING_REWARD_PERIOD > 0 )
		{
			m_periodRewardObj = new SS5AnimeObj();
			m_periodRewardObj.load("Graphics/UI/anim/stageselect.bytes");
			m_periodRewardObj.changeSeq(23, false);
			m_periodRewardObj.setTransXYZ(0.0f, 144.0f, 0.0f);
			m_periodRewardObj.setParentObj(m_periodObj);
		}
		
		// シーン切り替え用
		m_buttonController = new ButtonBaseObj();
		// This controller has no size or parent; it is only queried through isActive in exec and
		// unregistered in exit.
		m_buttonController.regist("ランキングモード");
	}
	public void createPeriodFinish()
	{
		// Returns early, so the repeated calls from exec keep a single finish image.
		if (m_periodFinishObj != null) { return; }
		m_periodFinishObj = new SS5AnimeObj();
		m_periodFinishObj.load("Graphics/UI/anim/stageselect.bytes");
		m_periodFinishObj.changeSeq2(23, 1, false);
		m_periodFinishObj.setTransXYZ(0.0f, -144.0f, 0.0f);
		m_periodFinishObj.setParentObj(m_periodObj);
	}
	public void deletePeriodFinish()
	{
		// Only drops the reference; exec and draw then skip it.
		m_periodFinishObj = null;
	}
}
