/*
 * A single shop item panel. setup builds a background plate, an item icon, a kind badge, a payment
 * badge, name and price texts and a buy button from one MerchantData entry, all parented to this
 * panel. exec advances every part. draw renders the parts in one go, while drawShop, drawIcon and
 * drawFont split them into layers so a list can draw every panel's frame first, then icons, then
 * text. getMerchantData, getBuyButtonObj and checkTouchIcon expose the data and inputs to the
 * owning list.
 */
using UnityEngine;
/// <summary>
/// アイテムショップ個別オブジェクト
/// </summary>
public class ItemShopSingleObj : BaseObj
{
	protected SS5AnimeObj	m_baseObj;
	protected ListButtonObj m_buyButtonObj;		///	購入ボタン

	protected MerchantData	m_data;						///	データ
	protected MerchIconObj	m_iconObj;					///	アイコン

	protected SS5AnimeObj	m_kindObj;
	protected SS5AnimeObj	m_timeObj;
	protected SS5AnimeObj	m_payObj;

	protected FontObj m_nameObj;
	protected FontObj m_priceObj;


	public ItemShopSingleObj() : base()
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

		// m_baseObj and m_buyButtonObj are used without null checks, so exec and draw require
		// setup to have run.
		m_baseObj.exec();

		m_buyButtonObj.exec();

		if (m_iconObj != null)
		{
			m_iconObj.exec();
		}

		if (m_kindObj != null) {
			m_kindObj.exec ();
		}

		if (m_timeObj != null) {
			m_timeObj.exec ();
		}

		if (m_payObj != null) {
			m_payObj.exec ();
		}

		if (m_nameObj != null)
		{
			m_nameObj.exec();
		}
		if (m_priceObj != null)
		{
			m_priceObj.exec();
		}
	}

	// 描画
	public override void draw()
	{
		m_baseObj.draw();

		m_buyButtonObj.draw();

		if (m_iconObj != null)
		{
			m_iconObj.draw();
		}

		if (m_kindObj != null) {
			m_kindObj.draw ();
		}

		if (m_timeObj != null) {
			m_timeObj.draw ();
		}

		if (m_payObj != null) {
			m_payObj.draw ();
		}

		if (m_nameObj != null)
		{
			m_nameObj.draw();
		}

		if (m_priceObj != null)
		{
			m_priceObj.draw();
		}
	}
	// ショップ描画
	public void drawShop()
	{
		if (m_baseObj != null)
		{
			m_baseObj.draw();
		}

		if (m_kindObj != null) {
			m_kindObj.draw ();
		}

		if (m_timeObj != null) {
			m_timeObj.draw ();
		}

		if (m_payObj != null) {
			m_payObj.draw ();
		}

		// 販売ボタンは奥にしたいので、別処理になりました
		if (m_buyButtonObj != null)
		{
			m_buyButtonObj.draw();
		}
	}
	// アイコン描画
	public void drawIcon()
	{
		if (m_iconObj != null)
		{
			m_iconObj.draw();
		}
	}
	// 文字描画
	public void drawFont()
	{
		if (m_nameObj != null)
		{
			m_nameObj.draw();
		}
		if (m_priceObj != null)
		{
			m_priceObj.draw();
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
	public void setup(MerchantData data)
	{
		m_data = data;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/shop1.bytes");
		m_baseObj.setTransXYZ(0, 0, 0);
		m_baseObj.changeSeq(8, false);
		m_baseObj.setParentObj(this);

		m_iconObj = new MerchIconObj();
		m_iconObj.setTransXYZ(-149, 19, 0.0F);
		m_iconObj.setup(m_data);
		m_iconObj.setParentObj(this);

		m_kindObj = new SS5AnimeObj();
		m_kindObj.load ("Graphics/UI/anim/shop1.bytes");
		m_kindObj.setTransXYZ(-29, 56, 0.0F);
		// m_kind selects the badge frame: 1 uses 0, 5 uses 1, 2 uses 2, 6 uses 3, and 3, 4 and 7
		// share 4. Any other kind leaves the sequence unset.
		switch (m_data.m_kind) {
		case 1:
			m_kindObj.changeSeq2 (0, 0, false);
			break;
		case 2:
			m_kindObj.changeSeq2 (0, 2, false);
			break;
		case 3:
		case 4:
			m_kindObj.changeSeq2 (0, 4, false);
			break;
		case 5:
			m_kindObj.changeSeq2 (0, 1, false);
			break;
		case 6:
			m_kindObj.changeSeq2 (0, 3, false);
			break;
		case 7:
			m_kindObj.changeSeq2 (0, 4, false);
			break;
		}
		m_kindObj.setParentObj(this);

		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-76, 19, 0.0F);
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameObj.setParentObj(this);
		m_nameObj.setSize(20);
		m_nameObj.setStrWidthLimit(272.0F);
		m_nameObj.setColor(1.0F, 1.0F, 1.0f, 1.0f);
		m_nameObj.text(m_data.m_name.ToString());

		m_payObj = new SS5AnimeObj();
		m_payObj.load ("Graphics/UI/anim/shop1.bytes");
		m_payObj.setTransXYZ(-135, -60, 0.0F);
		// The frame index is 3 minus the payment type. For example, m_pay 0 uses frame 3 and m_pay
		// 1 uses frame 2.
		m_payObj.changeSeq2 (1, 3 - m_data.m_pay, false);
		m_payObj.setParentObj(this);

		m_priceObj = new FontObj();
		m_priceObj.setTransXYZ(-112, -59, 0.0F);
		m_priceObj.setPlacement(FontObj.PLACE.LEFT);
		m_priceObj.setParentObj(this);
		m_priceObj.setSize(24);
		m_priceObj.setColor(1.0F, 1.0F, 1.0f, 1.0f);
		// The price is formatted with group separators, so 12000 becomes 12,000 under the current
		// culture. Pay type 0 gets a G suffix and any other type gets 個.
		m_priceObj.text(m_data.m_price.ToString("#,0"));
		if (m_data.m_pay == 0)
		{
			m_priceObj.textAdd("G", m_priceObj.getColor());
		}
		else
		{
			m_priceObj.textAdd("個", m_priceObj.getColor());
		}

		m_buyButtonObj = new ListButtonObj();
		m_buyButtonObj.load("Graphics/UI/anim/shop1.bytes");
		m_buyButtonObj.setTransXYZ(115, -42, 0);
		m_buyButtonObj.changeSeq(11);
		m_buyButtonObj.setParentObj(this);
		// The buy button's key is the item id followed by "itembuy", for example 105itembuy.
		m_buyButtonObj.regist(m_data.m_itemID.ToString() + "itembuy");
		m_buyButtonObj.setSize(180.0F, 80.0F);
		// Limits touches to x from -568 to 568 and from 136 below the top edge down to the bottom
		// edge.
		m_buyButtonObj.setTouchAreaRestrict(-568, DisplayPos.TOP - 64.0F - 48.0F - 24.0F, 568, DisplayPos.BOTTOM);
	}

	public MerchantData getMerchantData()
	{
		return m_data;
	}

	/// <summary>
	/// 購入ボタンを返す
	/// </summary>
	public MenuButtonObj getBuyButtonObj()
	{
		return m_buyButtonObj;
	}

	public string checkTouchIcon()
	{
		// Delegates to the icon. ItemShopObj treats any non-null result as a hit.
		return m_iconObj.checkTouchIcon();
	}
}
