/*
 * Builds the header of a ranking screen: a ribbon whose look follows the category, three
 * difficulty buttons, the stage name and, for a finished period ranking, a reward deadline line.
 * setup creates all of these from the given stage data. Afterwards, changeCategory and
 * changeButtonSML switch sequences, and getButtonIndexSML reads back which button is selected.
 * exit unregisters the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

// =========================================================================
//
public class RankingTopObj : BaseObj
{
	protected StageDataGSingle m_data;

	// リボン画像
	protected SS5AnimeObj m_categoryObj;

	// ステージ名
	protected FontObj m_stageNameObj;
	protected List<MenuButtonObj> m_buttonObjList = new List<MenuButtonObj>();

	// ランキング終了時刻
	protected FontObj m_rewardLimitObj;

	// =========================================================================
	//
	public RankingTopObj() {}
	public override void init()
	{
	}
	public override void exec()
	{
		// 行列操作
		calcMatrix();

		// リボン画像
		if (m_categoryObj != null) {	m_categoryObj.exec();	}

		// 各種ボタン
		for (int i = 0; i < m_buttonObjList.Count; ++i)
		{
			m_buttonObjList[i].exec();
		}

		// ステージ名
		if (m_stageNameObj != null) {	m_stageNameObj.exec();	}

		// ランキング終了時刻
		if (m_rewardLimitObj != null) {	m_rewardLimitObj.exec();	}
	}
	public override void draw()
	{
		// リボン画像
		if (m_categoryObj != null) {	m_categoryObj.draw();	}

		// 各種ボタン
		for (int i = 0; i < m_buttonObjList.Count; ++i)
		{
			m_buttonObjList[i].draw();
		}

		// ステージ名
		if (m_stageNameObj != null) {	m_stageNameObj.draw();	}

		// ランキング終了時刻
		if (m_rewardLimitObj != null) {	m_rewardLimitObj.draw();	}
	}
	public override void exit()
	{
		// 生成したボタンを開放
		releaseButtonScroll();
	}
	public void setup(int category, StageDataGSingle data)
	{
		m_data = data;

		// マネージャーに登録するリスト生成
		m_buttonObjList = new List<MenuButtonObj>();

		// リボン生成
		{
			m_categoryObj = new SS5AnimeObj();
			m_categoryObj.load("Graphics/UI/anim/ranking.bytes");
			// The sequence variant is 1 - category, so category 0 shows variant 1 and category 1
			// shows variant 0.
			m_categoryObj.changeSeq2(25, 1 - category, false);
			m_categoryObj.setTransTopXYZ(0.0f, -64.0f, 0.0f);
		}

		// 難易度変更ボタン生成
		{
			MenuButtonObj t_buttonObj = null;

			string[] t_nameArray = new string[] { "ショート", "ミドル", "ロング" };

			for (int i = 0; i < 3;++i)
			{
				t_buttonObj = new MenuButtonObj();
				t_buttonObj.load("Graphics/UI/anim/ranking.bytes");
				// The buttons sit at x 208, 312 and 416 and use sequences 4, 5 and 6.
				t_buttonObj.setTransTopXYZ(208.0f + i * 104,-48.0f, 0.0f);
				t_buttonObj.changeSeq(4 + i);
				t_buttonObj.setSize(80.0f, 80.0f);
				t_buttonObj.regist(t_nameArray[i]);

				m_buttonObjList.Add(t_buttonObj);
			}
		}

		// ステージ名生成
		{
			m_stageNameObj = new FontObj();
			m_stageNameObj.setTransTopXYZ(0.0f, -20.0f, 0.0f);
			m_stageNameObj.setPlacement(FontObj.PLACE.CENTER);
			m_stageNameObj.setSize(26);
			m_stageNameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_stageNameObj.text(m_data.m_name);
		}
	}

	public void releaseButtonScroll()
	{
		// ボタン開放
		if (m_buttonObjList != null)
		{
			for (int i = 0; i < m_buttonObjList.Count; ++i) {	m_buttonObjList[i].registOut();	}
		}
	}
	public void changeCategory(int idx)
	{
		m_categoryObj.changeSeq2(25, 1 - idx, false);
	}
	/// <summary>
	/// Sets every button to variant 0, then the chosen one to variant 1; idx must be 0 to 2, or the
	/// list index throws.
	/// </summary>
	public void changeButtonSML(int idx)
	{
		for (int i = 0; i < 3; ++i)
		{
			m_buttonObjList[i].changeSeq2(4 + i, 0);
		}

		m_buttonObjList[idx].changeSeq2(4 + idx, 1);
	}
	/// <summary>
	/// Returns the index of the first button in variant 1, or -1 when none is.
	/// </summary>
	public int getButtonIndexSML()
	{
		for (int i = 0; i < 3; ++i)
		{
			if (m_buttonObjList[i].getSeq2Num() == 1)
			{
				return i;
			}
		}

		return -1;
	}
	/// <summary>
	/// The label is cleared first, so any call that fails a check leaves no label. It is built only
	/// when show is true, the scene category is PERIOD, a period stage exists, its close time has
	/// passed and it is not aggregating.
	/// </summary>
	public void rewardLimit(bool show)
	{
		// ランキング終了時刻をいったん削除
		m_rewardLimitObj = null;

		// 表示しないなら処理しない
		if (!show) {	return;	}

		// 期間ランキングではないならか処理しない
		if ( RankingSceneManager.m_category != RankingSceneManager.CATEGORY.PERIOD ) {	return;	}

		// 期間ランキングが開催中ではないなら処理しない
		StageDataG t_rankingData = DatabaseManager.getOpnePeriodRankingStage();
		if (t_rankingData == null) {	return;	}

		// 期間ランキングが終了していないなら処理しない
		if (UserInfo.getUnixUtcTimeNow() < t_rankingData.m_close_date_ranking) {	return;	}

		// 集計中なら処理しない
		if (t_rankingData.m_aggregate_ranking == 1) {	return;	}

		// 期間ランキングの報酬受取期限を取得
		string t_limitStr = UserInfo.convertUtcUnixToJstStr(t_rankingData.m_finish_date_ranking);

		// ランキング終了時刻生成
		m_rewardLimitObj = new FontObj();

		m_rewardLimitObj.setTransTopXYZ(-464.0f, -76.0f, 0.0f);
		m_rewardLimitObj.setPlacement(FontObj.PLACE.LEFT);
		m_rewardLimitObj.setSize(22);
		m_rewardLimitObj.setStrWidthLimit(336.0f);
		m_rewardLimitObj.setColor(1.0f, 1.0f, 0.0f, 1.0f);
		m_rewardLimitObj.text("受取り期限 : " + t_limitStr);
	}
}
