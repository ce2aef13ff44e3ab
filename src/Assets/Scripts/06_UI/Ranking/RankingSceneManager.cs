using UnityEngine;


public class RankingSceneManager
{
	// いくつめか
	// 0:最速記録
	// 1:1位獲得回数
	public enum RECORD
	{
		SPEED = 0,	// 最速記録、速度
		TOP_COUNT,	// 1位獲得回数

		MAX,
	};

	// D:本日、昨日 M:累計、1週間、1ヶ月
	public enum CATEGORY
	{
		DAILY,	// Y
		PERIOD,	// M
		N = PERIOD,
	};





	// 外部からメニューシーンに渡す用
	public static RECORD m_record;	// どの記録のランキングか
	public static CATEGORY m_category;	// どの期間のランキングか

	// チャレンジモード用
	public static StageDataGSingle	m_stageDataG;

	// ランキングを変えたときシーン繊維するか
	public static int m_shifSSFlag = 0;	// 切り替えるか判定
	public static int m_shifSSMode = 0;	// どっちにきりかえるか
	public static int m_shitSSID = 0;	// どのSSに切り替えるか

	public static void resetShiftSS()
	{
		m_shifSSFlag = 0;
		m_shifSSMode = 0;
		m_shitSSID = 0;
	}
}
