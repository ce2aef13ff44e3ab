/*
 * Lists one shop's merchandise as a two-column grid that scrolls vertically. resetup reads
 * ShopManager.m_merch, builds one ItemShopSingleObj per entry, creates a ScrollSoundObj sized to
 * the number of rows and makes it this object's parent, then places a bottom button below the
 * grid. An empty list adds an unavailable window instead. draw renders only the rows near the
 * scroll offset, in three passes: all panels, then all icons, then all text. checkTrigList and
 * checkTouchIcon store the touched row in m_selectObj for getSelectData.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// アイテムショップ内容オブジェクト
/// </summary>
public class ItemShopObj : FadeMoveObj
{
	protected ItemShopSingleObj		m_selectObj;		///	選択オブジェクト
	protected List<ItemShopSingleObj> m_itemShopList;	///	アイテムショップ個別リスト
	protected ScrollSoundObj		m_scrollObj;		///	スクロールオブジェクト
	protected BottomShopButtonObj	m_bsbObj;
	protected ShopWindowObj			m_windowObj;		///	ショップウインドウ
	public ItemShopObj() : base()
	{

	}
	// 初期化
	public override void init()
	{

	}
	// 実行
	public override void exec()
	{
		fadeMoveExec();
		calcMatrix();

		for (int i = 0; i < m_itemShopList.Count; i++)
		{
			m_itemShopList[i].exec();
		}

		if (m_scrollObj != null)
		{
			m_scrollObj.exec();
		}

		if (m_bsbObj != null)
		{
			m_bsbObj.exec();
		}

		if (m_windowObj != null)
		{
			m_windowObj.exec();
		}
	}

	// 描画
	public override void draw()
	{
		//スクロール表示
		int start = (int)(m_scrollObj.m_trans.y / 200.0F) * 2;
		// start is the first item of the row at the scroll offset, with 200 units per row and two
		// items per row. For example, a scroll y of 450 gives row 2, start 4 and end 12, and end
		// is then clamped to the list size.
		int end = start + 8;

		if (m_itemShopList.Count < end)
		{
			end = m_itemShopList.Count;
		}
 
		// ショップ
		for (int i = start; i < end; i++)
		{
			m_itemShopList[i].drawShop();
		}

		// アイコン
		for (int i = start; i < end; i++)
		{
			m_itemShopList[i].drawIcon();
		}

		// 文字
		for (int i = start; i < end; i++)
		{
			m_itemShopList[i].drawFont();
		}

		if (m_scrollObj != null)
		{
			m_scrollObj.draw();
		}

		if (m_bsbObj != null)
		{
			m_bsbObj.draw();
		}

		if (m_windowObj != null)
		{
			m_windowObj.draw();
		}
	}

	// リソース解放
	public override void exit()
	{
		base.exit();

		if (m_scrollObj != null)
		{
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup(ShopData data)
	{
		resetup(data);
	}
	/// <summary>
	/// 再セットアップ
	/// </summary>
	public void resetup(ShopData data)
	{
		float offsetStart = -200.0F;
		float offsetX = 72.0F;

		// 一旦リストを削除
		if (m_windowObj != null)
		{
			m_windowObj.kill();
			m_windowObj = null;
		}

		List<MerchantData> merch = null;

		merch = ShopManager.m_merch;

		m_itemShopList = new List<ItemShopSingleObj>();

		// With no merchandise, an unavailable window named after the shop replaces the grid.
		if (merch.Count == 0)
		{
			m_windowObj = new ShopWindowObj();
			m_windowObj.setTransX(offsetX);
			m_windowObj.setupUnavailable(data.m_name);
			m_windowObj.setParentObj(this);
		}

		//スクロールの最低値を計算
		int totalLineNum = merch.Count / 2 + (merch.Count % 2 > 0 ? 1 : 0);

		ItemShopSingleObj tempObj = null;

		for (int i = 0; i < merch.Count; i++)
		{
			tempObj = new ItemShopSingleObj();
			// Even indices sit at offsetX - 230 and odd indices at offsetX + 230, and each row
			// steps down 200 from -200. For example, i = 3 sits at (302, -400).
			tempObj.setTransTopXYZ(offsetX + 230.0F * (((i % 2) * 2) - 1), offsetStart - ((i / 2) * 200), 0.0F);
			tempObj.setup(merch[i]);
			tempObj.setup(merch[i]);

			tempObj.setParentObj(this);

			m_itemShopList.Add(tempObj);
		}

		//終わったら行きたいとこへダイレクトアタック
		if (m_scrollObj != null)
		{
			m_scrollObj.registOut();
			m_scrollObj = null;
		}

		float endY = 0.0F;

		m_scrollObj = new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT + 180.0F, DisplayPos.TOP - 96.0F, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_scrollObj.regist("アイテムショップ");
		// endY is the scroll range for totalLineNum rows of 200 each, within the window height
		// minus 200. A scroll max of zero skips the scroll bar.
		endY = m_scrollObj.getOffsetInterval(totalLineNum, 200, GameMain.WINDOW_HEIGHT - 200);
		m_scrollObj.setVirtical(endY, 0);

		if (m_scrollObj.getScrollMax() != 0.0F)
		{
			m_scrollObj.createBarV(496.0F);
			m_scrollObj.setBarTrans(542.0F, -40.0F, 0.0F);
			m_scrollObj.setPlayInterval(200);
		}

		// The grid becomes a child of the scroll object, so scrolling moves every row.
		setParentObj(m_scrollObj);

		//バック購入ボタン
		m_bsbObj = new BottomShopButtonObj();
		m_bsbObj.setup();
		m_bsbObj.setTransX(offsetX);

		// When nothing scrolls, the button is fixed near the bottom edge. Otherwise it sits 150
		// below the last item's y.
		if (endY <= 0.0F)
		{
			m_bsbObj.setTransBottomY(48);
		}
		else
		{
			m_bsbObj.setTransY(m_itemShopList[m_itemShopList.Count - 1].m_trans.y - 150);
		}

		m_bsbObj.setParentObj(this);
	}


	// リスト内のボタンが押されたかのチェック
	public bool checkTrigList()
	{
		for (int i = 0; i < m_itemShopList.Count; i++)
		{
			if (m_itemShopList[i].getBuyButtonObj().press())
			{
				m_selectObj = m_itemShopList[i];

				return true;
			}
		}

		return false;
	}
	public string checkTouchIcon()
	{
		// Icon touches are ignored while the scroll object is not active.
		if (!m_scrollObj.isActive())
		{
			return null;
		}

		for (int i = 0; i < m_itemShopList.Count; i++)
		{
			if (m_itemShopList[i].checkTouchIcon() != null)
			{
				m_selectObj = m_itemShopList[i];

				return m_itemShopList[i].checkTouchIcon();
			}
		}

		return null;
	}

	/// <summary>
	/// 選択中のデータを返す
	/// </summary>
	public MerchantData getSelectData()
	{
		return m_selectObj.getMerchantData();
	}

	// 暗転開始
	public override void fadeOut()
	{
		// Button input is put to sleep while the view fades out and woken when it fades back in.
		ButtonManager.sleepAll(true);

		base.fadeOut();
	}

	// 復帰開始
	public override void fadeIn()
	{
		ButtonManager.sleepAll(false);

		base.fadeIn();
	}
}
