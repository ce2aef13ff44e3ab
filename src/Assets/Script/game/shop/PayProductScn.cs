/*
 * Builds the paid sphere shop list. PayProductObj.setup lays out one PayProductSphereObj tile per
 * PayProductInfo in two columns, adds a caution animation and two legal-notice buttons, and
 * creates a vertical ScrollBaseObj as its own parent when there are more than three rows. Each
 * tile skips its work in exec when its matrix y falls outside a clipping band. PayProductObj.draw
 * draws every tile's base, then every icon, then every font. checkButtonBuy polls each tile's buy
 * button and records the index that getSelectProductInfo reads.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 課金ショップの商品クラス
/// </summary>
public class PayProductSphereObj : BaseObj
{
	/// <summary>
	/// The product given to setup; its m_productID is also the key that the buy button registers
	/// under and that checkButton polls.
	/// </summary>
	protected PayProductInfo m_info;

	/// <summary>
	/// 描画フラグ
	/// </summary>
	protected bool m_drawFlag;

	/// <summary>
	/// BGアニメーション
	/// </summary>
	protected SS5AnimeObj m_baseObj;
	/// <summary>
	/// 商品名ベースアニメーション
	/// </summary>
	protected SS5AnimeObj m_baseNameObj;
	/// <summary>
	/// 金額アニメーション
	/// </summary>
	protected SS5AnimeObj m_priceObj;
	/// <summary>
	/// 購入ボタン
	/// </summary>
	protected MenuButtonObj m_buyButtonObj;
	/// <summary>
	/// アイコン
	/// </summary>
	protected IconSingleObj m_iconObj;
	/// <summary>
	/// 商品名表示フォント
	/// </summary>
	protected FontObj m_nameFontObj;
	/// <summary>
	/// 金額表示フォント
	/// </summary>
	protected FontObj m_priceFontObj;

	/// <summary>
	/// 描画クリッピングの上の座標
	/// </summary>
	protected float m_drawTop = DisplayPos.TOP - 50f + 77f;
	/// <summary>
	/// 描画クリッピングの下の座標
	/// </summary>
	protected float m_drawBottom = DisplayPos.BOTTOM - 77f;

	/// <summary>
	/// Holds the tile's translation (m03, m13) from its matrix; it is refreshed each exec and used
	/// only for the clipping test.
	/// </summary>
	protected UnityEngine.Vector2 m_scPos = new UnityEngine.Vector2();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PayProductSphereObj()
	{
	}

	/// <summary>
	/// 初期化。フレーム毎なら実行処理に入れるべき
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// フレーム毎の描画とタッチ判定処理
	/// </summary>
	public override void exec()
	{
		// 行列取得
		calcMatrix();

		// 描画の有無のチェック
		m_scPos.Set(this.m_mat.m03, this.m_mat.m13);

		// A tile is visible only while its y lies between m_drawBottom (DisplayPos.BOTTOM - 77)
		// and m_drawTop (DisplayPos.TOP + 27). Outside that band, its children are not executed,
		// and drawShop, drawIcon and drawFont draw nothing.
		m_drawFlag = true;
		if (m_drawTop < m_scPos.y)
		{
			m_drawFlag = false;
		}
		else if (m_drawBottom > m_scPos.y)
		{
			m_drawFlag = false;
		}

		if(!m_drawFlag)
		{
			return;
		}

		if (m_baseObj != null) m_baseObj.exec();
		if (m_baseNameObj != null) m_baseNameObj.exec();
		if (m_priceObj != null) m_priceObj.exec();
		if (m_buyButtonObj != null) m_buyButtonObj.exec();
		if (m_iconObj != null) m_iconObj.exec();
		if (m_nameFontObj != null) m_nameFontObj.exec();
		if (m_priceFontObj != null) m_priceFontObj.exec();
	}

	/// <summary>
	/// 透過無し画像の描画系コマンド送信
	/// </summary>
	public override void draw()
	{
		// Unlike drawShop, drawIcon and drawFont, this method ignores m_drawFlag; PayProductObj
		// calls those three methods instead.
		if (m_baseObj != null) m_baseObj.draw();
		if (m_baseNameObj != null) m_baseNameObj.draw();
		if (m_priceObj != null) m_priceObj.draw();
		if (m_buyButtonObj != null) m_buyButtonObj.draw();
		// アイコンは透過物がある！
		if (m_iconObj != null) m_iconObj.drawIcon();
		if (m_nameFontObj != null) m_nameFontObj.draw();
		if (m_priceFontObj != null) m_priceFontObj.draw();
	}

	/// <summary>
	/// ショップ画面の報酬一覧関連だけ描画する
	/// </summary>
	public void drawShop()
	{
		if(!m_drawFlag)
		{
			return;
		}
		if (m_baseObj != null) m_baseObj.draw();
		if (m_baseNameObj != null) m_baseNameObj.draw();
		if (m_priceObj != null) m_priceObj.draw();
		if (m_buyButtonObj != null) m_buyButtonObj.draw();
	}

	/// <summary>
	/// ショップ画面の報酬一覧アイコンだけ描画する
	/// </summary>
	public void drawIcon()
	{
		if(!m_drawFlag)
		{
			return;
		}
		if (m_iconObj != null) m_iconObj.drawIcon();
	}

	/// <summary>
	/// ショップ画面の報酬一覧フォントだけ描画する
	/// </summary>
	public void drawFont()
	{
		if(!m_drawFlag)
		{
			return;
		}
		if (m_nameFontObj != null) m_nameFontObj.draw();
		if (m_priceFontObj != null) m_priceFontObj.draw();
	}

	/// <summary>
	/// 終了処理。画面切替毎の終了前に呼ぶべし。
	/// </summary>
	public override void exit()
	{
		base.exit();
	}

	/// <summary>
	/// 商品情報のセットアップ
	/// </summary>
	public void setup(PayProductInfo info)
	{
		// 商品情報を格納
		m_info = info;

		// BG
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/shop1.bytes");
		m_baseObj.changeSeq2(7, 0, false);
		m_baseObj.setParentObj(this);

		// 購入ボタン
		m_buyButtonObj = new MenuButtonObj();
		m_buyButtonObj.load("Graphics/UI/anim/shop1.bytes");
		m_buyButtonObj.setTransXYZ(160f, -24f, 0f);
		m_buyButtonObj.changeSeq(11);
		m_buyButtonObj.setSize(176f, 64f);
		// Touches are restricted to the band from DisplayPos.TOP - 108 down to DisplayPos.BOTTOM,
		// the same band the scroll base and legal buttons use.
		m_buyButtonObj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP -108f, DisplayPos.RIGHT, DisplayPos.BOTTOM );
		// Registered under the product ID, which checkButton later passes to
		// ButtonManager.checkPressKey.
		m_buyButtonObj.regist(m_info.m_productID);
		m_buyButtonObj.setParentObj(this);

		// アイコン
		m_iconObj = new IconSingleObj();
		m_iconObj.setupSimple(m_info.m_iconID);
		m_iconObj.setTransXYZ(-192f, 0f, 0f);
		m_iconObj.setParentObj(this);

		// 名前
		m_nameFontObj = new FontObj();
		m_nameFontObj.setSize(22);
		m_nameFontObj.setTransXYZ(-120f, 39f, 0f);
		m_nameFontObj.setColor(1f, 1f, 1f, 1f);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameFontObj.setParentObj(this);
		m_nameFontObj.text(m_info.m_inst);

		// 金額
		m_priceFontObj = new FontObj();
		m_priceFontObj.setSize(20);
		m_priceFontObj.setTransXYZ(-40f, 6f, 0f);
		m_priceFontObj.setColor(0f, 0f, 0f, 1f);
		m_priceFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_priceFontObj.setParentObj(this);
		// For example, an m_price of 480 shows "￥480".
		m_priceFontObj.text("￥" + m_info.m_price.ToString());
	}

	/// <summary>
	/// ボタンタッチを確認して返す
	/// </summary>
	public bool checkButton()
	{
		// Asks ButtonManager about the key registered in setup, so this works only after setup.
		if (ButtonManager.checkPressKey(m_info.m_productID, true))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 商品情報を返す
	/// </summary>
	public PayProductInfo getProductInfo()
	{
		return m_info;
	}
}

/// <summary>
/// 課金ショップ親クラス
/// </summary>
public class PayProductObj : BaseObj
{
	/// <summary>
	/// 法令表記ボタンオブジェクト 0:特定商取引法 1:資金決済法
	/// </summary>
	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];

	/// <summary>
	/// 選択商品インデックスID
	/// </summary>
	protected int m_selectID;

	/// <summary>
	/// 注意書きオブジェクト
	/// </summary>
	protected SS5AnimeObj m_cautionObj;

	/// <summary>
	/// 有償スフィア一覧
	/// </summary>
	protected List<PayProductSphereObj> m_productList;

	/// <summary>
	/// スクロールベース
	/// </summary>
	protected ScrollBaseObj m_scrollObj;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PayProductObj()
	{
	}

	/// <summary>
	/// 初期化。フレーム毎なら実行処理に入れるべき
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// フレーム毎の描画とタッチ判定処理
	/// </summary>
	public override void exec()
	{
		// The scroll base runs before calcMatrix; setup makes it this panel's parent, so its state
		// for this frame is in place before the panel's matrix is built.
		if(m_scrollObj != null)
		{
			m_scrollObj.exec();
		}

		// 行列取得
		calcMatrix();

		if (m_cautionObj != null) m_cautionObj.exec();
		if (m_buttonObj[0] != null) m_buttonObj[0].exec();
		if (m_buttonObj[1] != null) m_buttonObj[1].exec();

		// m_productList is created in setup, so setup must run before exec or draw.
		for(int i = 0; i < m_productList.Count; i++)
		{
			m_productList[i].exec();
		}
	}

	/// <summary>
	/// 透過無し画像の描画系コマンド送信
	/// </summary>
	public override void draw()
	{
		if(m_scrollObj != null)
		{
			m_scrollObj.draw();
		}

		if (m_cautionObj != null) m_cautionObj.draw();
		if (m_buttonObj[0] != null) m_buttonObj[0].draw();
		if (m_buttonObj[1] != null) m_buttonObj[1].draw();

		// Three separate passes, instead of one full draw per tile, make all bases draw before any
		// icon and all icons before any font.
		for(int i = 0; i < m_productList.Count; i++)
		{
			m_productList[i].drawShop();
		}
			
		for(int i = 0; i < m_productList.Count; i++)
		{
			m_productList[i].drawIcon();
		}
			
		for(int i = 0; i < m_productList.Count; i++)
		{
			m_productList[i].drawFont();
		}
	}

	/// <summary>
	/// 終了処理。画面切替毎の終了前に呼ぶべし。
	/// </summary>
	public override void exit()
	{
		base.exit();
		// registOut pairs with regist("課金商品購入") in setup; clearing the field keeps a second exit
		// from calling it again.
		if(m_scrollObj != null)
		{
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
	}

	/// <summary>
	/// セットアップ
	/// 外側から商品一覧データを入れること
	/// </summary>
	/// <param name="plist">プロダクト情報一覧</param>
	public void setup(List<PayProductInfo> plist)
	{
		// 注意書き
		m_cautionObj = new SS5AnimeObj();
		m_cautionObj.load("Graphics/UI/anim/shop1.bytes");
		m_cautionObj.setTransTopXYZ(0f, -132f, 0f);
		m_cautionObj.changeSeq(16, false);
		m_cautionObj.setParentObj(this);

		// 各商品の生成データ
		PayProductSphereObj obj = null;
		m_productList = new List<PayProductSphereObj>();

		float ly = 0;

		// 表示
		for (int i = 0; i < plist.Count; i++)
		{
			obj = new PayProductSphereObj();
			// Tiles sit in two columns at x -264 and 264, with rows 160 apart starting at y -240;
			// for example, i = 3 lands at (264, -400).
			obj.setTransTopXYZ(-264f + (i % 2) * 528, -240f - (int)(i / 2) * 160, 0f);
			obj.setup(plist[i]);
			obj.setParentObj(this);
			m_productList.Add(obj);

			// After the loop, ly holds the last tile's y, which is used to place the legal
			// buttons.
			ly = obj.getTrans().y;
		}

		m_buttonObj = new MenuButtonObj[2];

		// 特商法ボタン
		if(((m_productList.Count + 1) / 2) < 3)
		{
			ly = DisplayPos.BOTTOM + 40f;
		}
		else
		{
			ly -= 128f;
		}

		m_buttonObj[0] = new MenuButtonObj();
		m_buttonObj[0].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[0].setTransXYZ(-160f, ly, 0f);
		m_buttonObj[0].changeSeq2(9, 0);
		m_buttonObj[0].setSize(176f, 64f);
		m_buttonObj[0].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP -108f, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[0].regist("特定商取引");
		m_buttonObj[0].setParentObj(this);

		// 資金決済法ボタン
		m_buttonObj[1] = new MenuButtonObj();
		m_buttonObj[1].load("Graphics/UI/anim/shop1.bytes");
		m_buttonObj[1].setTransXYZ(160f, ly, 0f);
		m_buttonObj[1].changeSeq2(9, 1);
		m_buttonObj[1].setSize(240f, 36f);
		m_buttonObj[1].setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP -108f, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_buttonObj[1].regist("資金決済法");     
		m_buttonObj[1].setParentObj(this);

		// スクロールベース生成
		// 横２つ並びで３行で打ち止め
		if(((m_productList.Count + 1) / 2) - 3 > 0)
		{
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP -108f, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			m_scrollObj.setVirtical((((m_productList.Count + 1) / 2) - 3) * 160 + 104f, 0f);
			m_scrollObj.regist("課金商品購入");
			m_scrollObj.createBarV(496f);
			m_scrollObj.setBarTrans(542f, -40f, 0f);

			// The panel becomes a child of the scroll base, which exec runs before building the
			// panel's matrix.
			setParentObj(m_scrollObj);
		}
	}

	/// <summary>
	/// 購入ボタンタッチを確認して返す
	/// </summary>
	public bool checkButtonBuy()
	{
		for(int i = 0; i < m_productList.Count; i++)
		{
			if(m_productList[i].checkButton())
			{
				// Keeps the index of the first tile whose button reports a press;
				// getSelectProductInfo reads this index.
				m_selectID = i;
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// 選択中のアイテム情報を返す
	/// </summary>
	/// <returns>選択した商品情報</returns>
	public PayProductInfo getSelectProductInfo()
	{
		// m_selectID starts at 0 and changes only in checkButtonBuy, so call this after
		// checkButtonBuy returns true.
		return m_productList[m_selectID].getProductInfo();
	}
}
