/// <summary>
/// One shop entry built from a MerchantData by setup: a base panel, icon, kind badge, pay badge,
/// name and price text, a buy button and, for timed items, a countdown. exec updates every part.
/// Besides draw, the parts are split into drawShop, drawIcon, drawFont and drawNum so a parent can
/// draw each layer across many entries. getSale reports false only once a countdown exists and has
/// reached zero, so items without one stay on sale.
/// </summary>
public class CrystalShopSingleObj : BaseObj {

	protected SS5AnimeObj	m_baseObj;
	protected ListButtonObj m_buyButtonObj;
	protected MerchantData	m_data;
	protected ShopTimeLimitObj	m_timeLimitObj;
	protected MerchIconObj	m_iconObj;
	protected SS5AnimeObj	m_kindObj;
	protected SS5AnimeObj	m_payObj;
	protected FontObj		m_nameObj;
	protected FontObj		m_priceObj;
	
	public CrystalShopSingleObj(){
	}

	public override void	init() {
	}

	public override void	exec() {
		calcMatrix();
		m_baseObj.exec();
		m_buyButtonObj.exec();
		if(m_timeLimitObj != null)	m_timeLimitObj.exec();
		if(m_iconObj != null)	m_iconObj.exec();
		if(m_kindObj != null)	m_kindObj.exec();
		if(m_payObj != null)	m_payObj.exec();
		if(m_nameObj != null)	m_nameObj.exec();
		if(m_priceObj != null)	m_priceObj.exec();
	}

	public override void	draw() {
		m_baseObj.draw();
		m_buyButtonObj.draw();
		if(m_iconObj != null)	m_iconObj.draw();
		if(m_timeLimitObj != null)	m_timeLimitObj.draw();
		if(m_kindObj != null)	m_kindObj.draw();
		if(m_payObj != null)	m_payObj.draw();
		if(m_nameObj != null)	m_nameObj.draw();
		if(m_priceObj != null)	m_priceObj.draw();
	}

	public void drawShop()
	{
		if(m_baseObj != null)	m_baseObj.draw();
		if(m_kindObj != null)	m_kindObj.draw();
		if(m_payObj != null)	m_payObj.draw();
		if(m_buyButtonObj != null)	m_buyButtonObj.draw();
		// Only the countdown's base goes in this layer; its text and digits are drawn later by
		// drawFont and drawNum.
		if(m_timeLimitObj != null)	m_timeLimitObj.drawBase();
	}

	public void drawIcon()
	{
		if(m_iconObj != null)	m_iconObj.draw();
	}

	public void drawFont()
	{
		if(m_nameObj != null)	m_nameObj.draw();
		if(m_priceObj != null)	m_priceObj.draw();
		if(m_timeLimitObj != null)	m_timeLimitObj.drawFont();
	}
	
	public void drawNum()
	{
		if(m_timeLimitObj != null)	m_timeLimitObj.drawNum();
	}
	public override void	exit() {
        base.exit();
	}


	public void	setup(MerchantData data){
		// データの記憶
		m_data = data;
		
		// 商品ベース
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/shop1.bytes");
		m_baseObj.setTransXYZ(0, 0, 0);
		m_baseObj.changeSeq(5, false);
		m_baseObj.setParentObj(this);

		// アイコン
		m_iconObj = new MerchIconObj();
		m_iconObj.setTransXYZ(-188, 19, 0);
		m_iconObj.setup(m_data);
		m_iconObj.setParentObj(this);

		// 商品種別
		m_kindObj = new SS5AnimeObj();
		m_kindObj.load("Graphics/UI/anim/shop1.bytes");
		m_kindObj.setTransXYZ(-68, 56, 0);
		// Kinds 3, 4 and 7 share frame 4; kinds outside 1 to 7 leave the badge frame unchanged.
		switch(m_data.m_kind){
		case 1:	m_kindObj.changeSeq2(0, 0, false);	break;
		case 2:	m_kindObj.changeSeq2(0, 2, false);	break;
		case 3:
		case 4:	m_kindObj.changeSeq2(0, 4, false);	break;
		case 5:	m_kindObj.changeSeq2(0, 1, false);	break;
		case 6:	m_kindObj.changeSeq2(0, 3, false);	break;
		case 7:	m_kindObj.changeSeq2(0, 4, false);	break;
		}
		m_kindObj.setParentObj(this);
		
		// 商品名フォント
		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-114, 19, 0);
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameObj.setParentObj(this);
		m_nameObj.setSize(20);
		// Long names are limited to 350 units of width.
		m_nameObj.setStrWidthLimit(350.0f);
		m_nameObj.setColor(1, 1, 1, 1);
		m_nameObj.text(m_data.m_name.ToString());

		// お支払い種別
		m_payObj = new SS5AnimeObj();
		m_payObj.load("Graphics/UI/anim/shop1.bytes");
		m_payObj.setTransXYZ(-174, -60, 0);
		// Frames count down from 3 by pay type, so pay 1 selects frame 2.
		m_payObj.changeSeq2(1, 3 - m_data.m_pay, false);
		m_payObj.setParentObj(this);
		
		// 商品価格フォント
		m_priceObj = new FontObj();
		m_priceObj.setTransXYZ(-154, -59, 0);
		m_priceObj.setPlacement(FontObj.PLACE.LEFT);
		m_priceObj.setParentObj(this);
		m_priceObj.setSize(24);
		m_priceObj.setColor(1, 1, 1, 1);
		// Thousands separators are added and a counter suffix is appended, so 1234 shows as 1,234
		// followed by 個.
		m_priceObj.text(m_data.m_price.ToString("#,0"));
		m_priceObj.textAdd("個", m_priceObj.getColor());

		// 購入ボタン
		m_buyButtonObj = new ListButtonObj();
		m_buyButtonObj.load("Graphics/UI/anim/shop1.bytes");
		m_buyButtonObj.setTransXYZ(152, -42, 0);
		m_buyButtonObj.changeSeq(11);
		m_buyButtonObj.setParentObj(this);
		// The registration key joins the item ID and a fixed suffix, which gives each entry's
		// button its own name.
		m_buyButtonObj.regist(m_data.m_itemID.ToString()+"crystalbuy");
		m_buyButtonObj.setSize(180.0f, 80.0f);// 当たり判定の大きさ
		// Touches count only inside this area, 1136 wide and running from 136 below DisplayPos.TOP
		// down to the bottom.
		m_buyButtonObj.setTouchAreaRestrict(-568, DisplayPos.TOP - 136, 568, DisplayPos.BOTTOM);
		// A countdown is created unless m_toff is 1.
		if(m_data.m_toff != 1){
			// 時間制限表示
			m_timeLimitObj = new ShopTimeLimitObj();
			m_timeLimitObj.setup(m_data.m_closeData);
			m_timeLimitObj.setTransXYZ(126, 56, 0);
			m_timeLimitObj.setParentObj(this);
		}
	}

	public MerchantData	getMerchantData(){
		return m_data;
	}

	public MenuButtonObj	getBuyButtonObj(){
		return m_buyButtonObj;
	}

	public bool			getSale(){
		// With no countdown the item never expires here.
		if(m_timeLimitObj != null){
			if(m_timeLimitObj.getTimeLimit() <= 0){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Requires setup to have created the icon.
	/// </summary>
	public string	checkTouchIcon(){
		return m_iconObj.checkTouchIcon();
	}
}
