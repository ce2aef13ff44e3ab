/*
 * A single day button in the shop's weekday column. setup creates a touchable button registered
 * under the given key and, depending on the ShopData, adds either a warning badge when m_errer is
 * set or, for weekday shops, a sale badge whose frame depends on m_active. drawWeek and
 * drawWarning split drawing so the column can place every warning above every button.
 */
using UnityEngine;
/// <summary>
/// 曜日変更ボタン個別オブジェクト
/// </summary>
public class WeekChangeSingleObj : BaseObj
{
	protected MenuButtonObj m_buttonObj;	///	ボタンオブジェクト
	protected SS5AnimeObj m_saleObj;		///	セールオブジェクト
	protected SS5AnimeObj m_warningObj;

	protected ShopData m_data;				///	データ

	public WeekChangeSingleObj() : base()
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

		m_buttonObj.exec();
		if (m_saleObj != null)
		{
			m_saleObj.exec();
		}

		if (m_warningObj != null)
		{
			m_warningObj.exec();
		}
	}

	// 描画
	public override void draw()
	{
		m_buttonObj.draw();

		if (m_saleObj != null)
		{
			m_saleObj.draw();
		}

		if (m_warningObj != null)
		{
			m_warningObj.draw();
		}
	}
	// 曜日描画
	public void drawWeek()
	{
		m_buttonObj.draw();

		if (m_saleObj != null)
		{
			m_saleObj.draw();
		}
	}
	// 警告描画
	public void drawWarning()
	{
		if (m_warningObj != null)
		{
			m_warningObj.draw();
		}
	}
	// リソース解放
	public override void exit()
	{
		base.exit();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup(ShopData data, string key)
	{
		m_data = data;

		m_buttonObj = new MenuButtonObj();
		m_buttonObj.load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj.setTransXYZ(0, 0, 0.0F);
		m_buttonObj.setSize(168.0F, 64.0F);
		m_buttonObj.regist(key);
		m_buttonObj.setTouchScaleMode(MenuButtonObj.SCALE_MODE.SCALE_MODE_02);
		m_buttonObj.setParentObj(this);

		// The warning and sale badges are exclusive. Data with m_week 0 and no m_errer gets
		// neither badge.
		if (m_data.m_errer)
		{
			m_warningObj = new SS5AnimeObj();
			m_warningObj.load("Graphics/UI/anim/str_evo.bytes");
			m_warningObj.setTransXYZ(80, 16, 0.0F);
			m_warningObj.changeSeq2(5, 0, false);
			// Tick 0 selects the starting point of the warning animation.
			m_warningObj.setTick(0);
			m_warningObj.setParentObj(this);
		}
		//通常と取り扱い以外
		else if (m_data.m_week != 0)
		{
			m_saleObj = new SS5AnimeObj();
			m_saleObj.load("Graphics/UI/anim/shop1.bytes");
			m_saleObj.setTransXYZ(80, 16, 0.0F);
			m_saleObj.setParentObj(this);

			// Active shops use sequence 2, frame 0. Any other m_active value uses sequence 1,
			// frame 4.
			if (m_data.m_active==1)
			{
				m_saleObj.changeSeq2(2, 0, false);
			}
			else
			{
				m_saleObj.changeSeq2(1, 4, false);
			}
		}
	}

	public ShopData getShop()
	{
		return m_data;
	}

	/// <summary>
	/// 曜日用ボタンの状態変更
	/// </summary>
	public void changeWeekButtonSeq(int seq, int seq2)
	{
		// Changes only the button's frame. WeekChangeObj.change drives it with sequence 15.
		m_buttonObj.changeSeq2(seq, seq2);
	}
}
