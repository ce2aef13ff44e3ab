/*
 * Builds the column of eight shop-day buttons, a normal slot followed by seven weekday slots, plus
 * a countdown for the selected slot. resetup records the end times of weekday shops and copies the
 * matching day-shop entries from ShopManager.m_shop into m_dataList in slot order. It then creates
 * one WeekChangeSingleObj per slot and calls change, which sets each button's frame and rebuilds
 * the timer. checkEndShop and getSelectSale let the owner poll for expiry.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 曜日変更ボタン全体オブジェクト
/// </summary>
public class WeekChangeObj : BaseObj
{
	protected ShopTimeLimitObj m_timeLimitObj;

	//曜日変更単体
	protected WeekChangeSingleObj[] m_wcsObj = new WeekChangeSingleObj[8];

	protected List<ShopData> m_dataList;	/// shopDataのコピー
	protected List<int> m_endTimeList;		/// 終了時刻リスト

	public WeekChangeObj() : base()
	{

	}
	// 初期化
	public override void init()
	{

	}

	// 実行
	public override void exec()
	{
		calcMatrix();

		for (int i = 0; i < 8; i++)
		{
			m_wcsObj[i].exec();
		}		

		if (m_timeLimitObj != null)
		{
			m_timeLimitObj.exec();
		}
	}

	// 描画
	public override void draw()
	{
		for (int i = 0; i < 8; i++)
		{
			m_wcsObj[i].drawWeek();
		}
		for (int i = 0; i < 8; i++)
		{
			m_wcsObj[i].drawWarning();
		}

		if (m_timeLimitObj != null)
		{
			m_timeLimitObj.draw();
		}
	}

	// リソース解放
	public override void exit()
	{

	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup()
	{
		resetup(0);
	}

	/// <summary>
	/// 再セットアップ
	/// </summary>
	/// mode 選択してほしい曜日
	public void resetup(int mode)
	{
		List<ShopData> shop = null;
		shop = ShopManager.m_shop;

		//終了時刻リストは、まず初めは何も入れずに作る
		m_endTimeList = new List<int>();

		for (int i = 0; i < shop.Count; i++)
		{
			// Only shops that have an end time and a non-zero week are tracked for expiry.
			if (shop[i].m_endtime > 0 && shop[i].m_week != 0)//終了時刻が記載されていて且つ通常でない場合
			{
				m_endTimeList.Add(shop[i].m_endtime);
			}
		}

		string[] key = new string[] 
		{"SH通常", "SH月曜", "SH火曜", "SH水曜", "SH木曜", "SH金曜", "SH土曜", "SH日曜"}
		;

		m_dataList = new List<ShopData>();
		ShopData singleData;

		//各曜日別にデータ抽出
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < ShopManager.m_shop.Count; j++)
			{
				singleData = ShopManager.m_shop[j];

				if (singleData.m_kind != 2)//曜日ショップでない場合
				{
					continue;
				}

				// Slot i maps to m_week as follows: slot 0 to 0, slots 1 to 6 to weeks 2 to 7, and
				// slot 7 to week 1. m_dataList lines up with the slots only when each slot matches
				// exactly one kind-2 shop, because the loop below indexes it by slot.
				if (i == 0 && singleData.m_week == 0
					||
					i == 1 && singleData.m_week == 2
					||
					i == 2 && singleData.m_week == 3
					||
					i == 3 && singleData.m_week == 4
					||
					i == 4 && singleData.m_week == 5
					||
					i == 5 && singleData.m_week == 6
					||
					i == 6 && singleData.m_week == 7
					||
					i == 7 && singleData.m_week == 1)
				{
					m_dataList.Add(singleData);
				}
			}
		}

		for (int i = 0; i < 8; i++)
		{
			m_wcsObj[i] = new WeekChangeSingleObj();
			// Buttons stack downward 64 apart starting at y -135, so slot 7 sits at -583.
			m_wcsObj[i].setTransTopXYZ(-482, -135 - (i * 64), 0.0F);
			m_wcsObj[i].setup(m_dataList[i],key[i]);
			m_wcsObj[i].setParentObj(this);
		}

		change(mode);
	}

	/// <summary>
	/// ショップ変更
	/// </summary>
	/// <param name="mode">表示する曜日</param>
	public void change(int mode)
	{
		for (int i = 0; i < 8; i++)
		{
			if (i == 0)
			{
				m_wcsObj[i].changeWeekButtonSeq(15, 0);
			}
			else
			{
				// Each button first gets its base frame: 0 for slot 0 and i*3+1 otherwise. Active
				// weekday shops then switch to i*3-1, and the selected slot to i*3 (1 for slot 0).
				m_wcsObj[i].changeWeekButtonSeq(15, i * 3 + 1);
			}
		}

		//通常ショップ以外が一つもない時のエラー対策
		if (ShopManager.m_shop.Count == 0)
		{
			return;
		}
		//選択可能な曜日を緑にする
		for (int i = 0; i < ShopManager.m_shop.Count; i++)
		{
			if (ShopManager.m_shop[i].m_week != 0 && ShopManager.m_shop[i].m_active == 1)
			{
				// Maps m_week to a slot the same way resetup does. For example, m_week 1 becomes
				// 0, then 7, and gets frame 20.
				int tempWeekDay = ShopManager.m_shop[i].m_week - 1;
				if (tempWeekDay == 0)
				{
					tempWeekDay = 7;
				}

				m_wcsObj[tempWeekDay].changeWeekButtonSeq(15, (tempWeekDay) * 3 - 1);
			}
		}

		//選択中ボタンを、黄色表示に変更
		if (mode == 0)
		{
			m_wcsObj[0].changeWeekButtonSeq(15, 1);
		}
		else
		{
			m_wcsObj[mode].changeWeekButtonSeq(15, mode * 3);
		}

		//過去の名残を消す
		if (m_timeLimitObj != null)
		{
			// The previous timer is removed before a new one may be created for the selected slot.
			m_timeLimitObj.kill();
			m_timeLimitObj = null;
		}

		//選択ショップの残り時間表示
		if (m_wcsObj[mode].getShop().m_active == 1	//ショップがアクティブ
			&&
			m_wcsObj[mode].getShop().m_week != 0	//曜日ショップ
		)
		{
			m_timeLimitObj = new ShopTimeLimitObj();

			//endtimeが記載されていない場合は 今日の23:59iを指定するように変更
			int end = m_wcsObj[mode].getShop().m_endtime > 0 ? m_wcsObj[mode].getShop().m_endtime : (int)UserInfo.getUnixUtcTimeTTMM(2359) + 60;

			m_timeLimitObj.setup(end);
			m_timeLimitObj.setTransTopXYZ(-340, -74, 0.0F);
			m_timeLimitObj.setParentObj(this);
		}
	}

	/// <summary>
	/// 指定ショップのID返却
	/// </summary>
	public int getShopId(int mode)
	{
		return m_dataList[mode].m_id;
	}

	/// <summary>
	/// 終了チェック
	/// </summary>
	/// <returns>bool</returns>
	public bool checkEndShop()
	{
		for (int i = 0; i < m_endTimeList.Count; i++)
		{
			// Removes and reports at most one expired end time per call, so each deadline triggers
			// once.
			if (UserInfo.getUnixUtcTimeNow() > m_endTimeList[i])
			{
				m_endTimeList.Remove(m_endTimeList[i]);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	///時間切れていたらFalse
	/// </summary>
	/// <returns>bool</returns>
	public bool getSelectSale()
	{
		// Returns true when no timer exists, for example for the normal slot or an inactive shop.
		if (m_timeLimitObj != null && m_timeLimitObj.getTimeLimit() == 0)
		{
			return false;
		}
		return true;
	}
}
