/*
 * Builds and runs a modal lobby dialog for shop purchases, shop opening, plain messages and an
 * unavailable notice. Each open method creates a dark backdrop, a window animation, texts, icons
 * and buttons, registers each button under one of the B_ strings, and resets m_phase and m_scale
 * so exec grows the window in. Each frame, exec advances that growth, recomputes the matrix and
 * runs every child; draw renders them in a fixed back-to-front order. close unregisters the
 * buttons and delete drops every child, after which checkClose is true. The open methods only
 * append to the lists, so opening twice without close or delete in between keeps the earlier texts
 * and buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindowObj : BaseObj
{
	// ボタン文字列.
	public const string B_GOLD = "ゴールドで購入";
	public const string B_CRYSTAL = "クリスタルで購入";
	public const string B_SPHERE = "スフィアで購入";
	public const string B_CLOSE = "閉じる";
	public const string B_OK = "購入OK";
	public const string B_BUY_SPHERE = "スフィア購入へ";
	public const string B_OPEN_SPHERE = "ショップ開放スフィア";
	public const string B_OPEN_ITEM = "ショップ開放アイテム";

	// ウィンドウタイプ.
	public enum TYPE
	{
		/// <summary>
		/// MAX equals the number of window types listed before it, which is seven.
		/// </summary>
		GOLD = 0,
		CRYSTAL,
		SPHERE_FREE,
		SPHERE_PAY,
		OPEN,
		OK,
		CLOSE,
		BUY_SPHERE,
		MAX,
	}

	/// <summary>
	/// 0 while the window is growing in and 1 once it reaches full size; every open method except
	/// setupUnavailable sets it back to 0.
	/// </summary>
	public int m_phase = 0;

	public TexObj m_filterObj = null;
	public SS5AnimeObj m_windowObj = null;
	public IconSingle2Obj m_itemIconObj = null;
	public List<SS5AnimeObj> m_iconListObj = new List<SS5AnimeObj>();
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();
	public List<FontObj> m_textListObj = new List<FontObj>();
	
	// コンストラクタ.
	public ShopWindowObj()
		: base()
	{
	}

	// 初期化.
	public override void init()
	{
	}

	// 実行.
	public override void exec()
	{
		switch(m_phase)
		{
		case 0:
			// Starting from the zero scale the open methods set, x and y read 0.3, 0.6 and about
			// 0.9, then pass 1.0 on the fourth frame, where they are clamped and the phase
			// advances.
			m_scale.x += 0.3f;
			m_scale.y += 0.3f;
			
			if(m_scale.x >= 1.0f)
			{
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				m_phase++;
			}
			break;
		// At full size nothing changes, so the window stays at scale 1 until it is closed.
		case 1:
			break;
		}
		
		// The matrix is recomputed after the scale change and before the children run, because
		// every child is parented to this object.
		calcMatrix();

		if(m_filterObj != null) m_filterObj.exec();
		if(m_windowObj != null) m_windowObj.exec();
		for(int i=0;i<m_iconListObj.Count;i++) m_iconListObj[i].exec();
		if(m_itemIconObj != null) m_itemIconObj.exec();
		for(int i=0;i<m_buttonListObj.Count;i++) m_buttonListObj[i].exec();
		for(int i=0;i<m_textListObj.Count;i++) m_textListObj[i].exec();
	}

	// 描画.
	public override void draw()
	{
		if(m_filterObj != null) m_filterObj.draw();
		if(m_windowObj != null) m_windowObj.draw();
		// The single item icon uses drawIcon and is drawn before the icon list; only openShop
		// creates it.
		if(m_itemIconObj != null) m_itemIconObj.drawIcon();
		for(int i=0;i<m_iconListObj.Count;i++) m_iconListObj[i].draw();
		for(int i=0;i<m_buttonListObj.Count;i++) m_buttonListObj[i].draw();
		for(int i=0;i<m_textListObj.Count;i++) m_textListObj[i].draw();
	}

	// 解放.
	public override void exit()
	{
	}
	
	public void openClose(string str)
	{
		// Message window with a single close button; the text is raised by 12 for each line break
		// so taller text does not run into the button.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		// Counts line breaks for the text offset: with two '\n' the text sits at y = 64 + 12 * 2 =
		// 88.
		int count = str.Length;
		int cnt = 0;
		for(int i=0;i<count;i++)
		{
			if(str[i] == '\n') cnt++;
		}
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, (float)64 + 12 * cnt, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(24);
		load.setColor(1, 1, 1, 1);
		load.setShadow(FontObj.SHADOW.EDGE);
		load.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		load.text(str);
		
		m_textListObj.Add(load);
		
		MenuButtonObj button = null;
		button = new MenuButtonObj();
		button.load("Graphics/UI/anim/common.bytes");
		button.setTransXYZ(0.0f, -176.0f, -0.1f);
		button.changeSeq(15);
		button.setParentObj(this);
		button.setSize(180, 80);
		button.regist(ShopWindowObj.B_CLOSE);
		m_buttonListObj.Add(button);
		
		m_phase = 0;
		// Zero scale plus phase 0 makes exec grow the window in from nothing.
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void openGold(MerchantData data)
	{
		// createBuyObj adds the shared backdrop, window, title, item name and close button; the
		// code below adds the gold price line, the gold button and the balance row.
		createBuyObj(data);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 96.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text("ゴールドを");
		load.textAdd(data.m_price.ToString("#,0"), Color.red);
		load.textAdd("G消費して購入します。", Color.white);
		m_textListObj.Add(load);

		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -16.0f, -0.1f);
		button.changeSeq2(3, 6);
		button.setParentObj(this);
		button.setSize(256, 80);
		button.regist(ShopWindowObj.B_GOLD);
		m_buttonListObj.Add(button);
		// ボタン生成
		
		// ゴールドアイコン.
		SS5AnimeObj load02 = new SS5AnimeObj();
		load02.load("Graphics/UI/anim/shop1.bytes");
		load02.changeSeq2(1, 3, false);
		// figure is the digit count of the balance, for example 12345 gives 5 and icon x = -72 - 5
		// * 13 = -137, so the icon moves left as the right-aligned number grows; zero or negative
		// balances keep figure at 1.
		int figure = 1;
		int money = UserInfo.MONEY;
		while(10 <= money)
		{
			money /= 10;
			figure++;
		}
		load02.setTransXYZ((float)-72-figure*13, -80.0f, -1.0f);
		load02.setParentObj(this);
		
		m_iconListObj.Add(load02);

		load = new FontObj();
		// Both balance texts share the anchor x = 11: the RIGHT-placed "before →" ends there and
		// the LEFT-placed " after" starts there, so together they read as one line.
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.RIGHT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text(UserInfo.MONEY.ToString("#,0")+" →");
		m_textListObj.Add(load);

		load = new FontObj();
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.LEFT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 0, 0, 1);
		// The remaining balance is the current gold minus the price and is shown as it is,
		// including a minus sign if the price is larger.
		load.text(" "+(UserInfo.MONEY-data.m_price).ToString("#,0"));
		m_textListObj.Add(load);

		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void openCrystal(MerchantData data)
	{
		createBuyObj(data);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 96.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text("クリスタルを");
		load.textAdd(data.m_price.ToString("#,0"), Color.red);
		load.textAdd("個消費して購入します。", Color.white);
		m_textListObj.Add(load);

		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -16.0f, -0.1f);
		button.changeSeq2(3, 4);
		button.setParentObj(this);
		button.setSize(256, 80);
		button.regist(ShopWindowObj.B_CRYSTAL);
		m_buttonListObj.Add(button);
		// ボタン生成

		// クリスタルアイコン.
		SS5AnimeObj load02 = new SS5AnimeObj();
		load02.load("Graphics/UI/anim/shop1.bytes");
		// Same layout as the gold window but using the crystal count and the crystal icon
		// sequence, which sits 3 units lower than the text row.
		load02.changeSeq2(1, 2, false);
		int figure = 1;
		int money = UserInfo.CRYSTAL;
		while(10 <= money)
		{
			money /= 10;
			figure++;
		}
		load02.setTransXYZ((float)-72-figure*13, -83.0f, -1.0f);
		load02.setParentObj(this);

		m_iconListObj.Add(load02);

		load = new FontObj();
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.RIGHT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text(UserInfo.CRYSTAL.ToString("#,0")+" →");
		m_textListObj.Add(load);

		load = new FontObj();
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.LEFT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 0, 0, 1);
		load.text(" "+(UserInfo.CRYSTAL-data.m_price).ToString("#,0"));
		m_textListObj.Add(load);

		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void openSphereFree(MerchantData data)
	{
		createBuyObj(data);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 96.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text("スフィアを");
		load.textAdd(data.m_price.ToString("#,0"), Color.red);
		load.textAdd("個消費して購入します。", Color.white);
		m_textListObj.Add(load);
		
		load = new FontObj();
		load.setTransXYZ(0.0f, 64.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 0, 1);
		load.text("※無償スフィアが優先して消費されます。");
		m_textListObj.Add(load);
		
		// length is the digit count of the larger of the free and paid balances, so both rows put
		// their icons at the same x: free 5 and paid 1234 give length 4 and x = -62 - 4 * 13 =
		// -114.
		int length = 1;
		int length01 = 1;
		int length02 = 1;
		
		int sphereFree = UserInfo.SPHERE_FREE;
		while(10 <= sphereFree)
		{
			sphereFree /= 10;
			length01++;
		}
		
		int spherePay = UserInfo.SPHERE_PAY;
		while(10 <= spherePay)
		{
			spherePay /= 10;
			length02++;
		}
		
		length = (int)Mathf.Max(length01, length02);
		
		int cnt = 0;
		
		// Free spheres are spent first and the shortfall comes from paid ones: free 3, paid 10,
		// price 5 gives free = -2, so paid becomes 8 and free becomes 0.
		int free = UserInfo.SPHERE_FREE-data.m_price;
		int pay = UserInfo.SPHERE_PAY;
		if(free < 0)
		{
			pay += free;
			free = 0;
		}
		
		// This instance is used for the free row; when that row is skipped, it is replaced below
		// without being added.
		SS5AnimeObj load02 = new SS5AnimeObj();

		// A row appears only for a balance that changes. If the free spheres cover the price, only
		// the free row shows. With a price of 0, neither row shows.
		if(UserInfo.SPHERE_FREE != free)
		{
			// 無償スフィア.
			load02.load("Graphics/UI/anim/shop1.bytes");
			load02.changeSeq2(1, 1, false);
			load02.setTransXYZ((float)-62-length*13, -80.0f, -1.0f);
			load02.setParentObj(this);
			
			m_iconListObj.Add(load02);
			
			load = new FontObj();
			load.setTransXYZ(11.0f, -80.0f, -1.0f);
			load.setPlacement(FontObj.PLACE.RIGHT);
			load.setParentObj(this);
			load.setSize(22);
			load.setColor(1, 1, 1, 1);
			load.text(UserInfo.SPHERE_FREE.ToString("#,0")+" →");
			m_textListObj.Add(load);
			
			load = new FontObj();
			load.setTransXYZ(11.0f, -80.0f, -1.0f);
			load.setPlacement(FontObj.PLACE.LEFT);
			load.setParentObj(this);
			load.setSize(22);
			load.setColor(1, 0, 0, 1);
			load.text(" "+free.ToString("#,0"));
			m_textListObj.Add(load);
			
			cnt++;
		}
		
		if(UserInfo.SPHERE_PAY != pay)
		{
			// 有償スフィア.
			load02 = new SS5AnimeObj();
			load02.load("Graphics/UI/anim/shop1.bytes");
			load02.changeSeq2(1, 0, false);
			// cnt is 1 only when the free row was shown, so the paid row drops by 32 to sit
			// beneath it.
			load02.setTransXYZ((float)-62-length*13, -80.0f+(-32)*cnt, -1.0f);
			load02.setParentObj(this);
			
			m_iconListObj.Add(load02);
			
			load = new FontObj();
			load.setTransXYZ(11.0f, -80.0f+(-32)*cnt, -1.0f);
			load.setPlacement(FontObj.PLACE.RIGHT);
			load.setParentObj(this);
			load.setSize(22);
			load.setColor(1, 1, 1, 1);
			load.text(UserInfo.SPHERE_PAY.ToString("#,0")+" →");
			m_textListObj.Add(load);
			
			load = new FontObj();
			load.setTransXYZ(11.0f, -80.0f+(-32)*cnt, -1.0f);
			load.setPlacement(FontObj.PLACE.LEFT);
			load.setParentObj(this);
			load.setSize(22);
			load.setColor(1, 0, 0, 1);
			load.text(" "+pay.ToString("#,0"));
			m_textListObj.Add(load);
		}
		
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -16.0f, -0.1f);
		// This uses the same button sequence and the same B_SPHERE name as openSpherePay, so the
		// pressed name alone does not tell the two payment modes apart.
		button.changeSeq2(3, 0);
		button.setParentObj(this);
		button.setSize(256, 80);
		button.regist(ShopWindowObj.B_SPHERE);
		m_buttonListObj.Add(button);
		
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	public void openSpherePay(MerchantData data)
	{
		createBuyObj(data);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 96.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text("有償スフィアを");
		load.textAdd(data.m_price.ToString("#,0"), Color.red);
		load.textAdd("個消費して購入します。", Color.white);
		m_textListObj.Add(load);
		
		load = new FontObj();
		load.setTransXYZ(0.0f, 64.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 0, 1);
		load.text("※無償スフィアでは購入できません。");
		m_textListObj.Add(load);
		
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -16.0f, -0.1f);
		button.changeSeq2(3, 0);
		button.setParentObj(this);
		button.setSize(256, 80);
		button.regist(ShopWindowObj.B_SPHERE);
		m_buttonListObj.Add(button);
		// ボタン生成
		
		// スフィアアイコン.
		int figure = 1;
		SS5AnimeObj load02 = new SS5AnimeObj();
		load02.load("Graphics/UI/anim/shop1.bytes");
		load02.changeSeq2(1, 0, false);
		// Only the paid balance is shown here, because this mode does not touch free spheres; the
		// after value is paid minus price.
		int sphere = UserInfo.SPHERE_PAY;
		while(10 <= sphere)
		{
			sphere /= 10;
			figure++;
		}
		load02.setTransXYZ((float)-72-figure*13, -80.0f, -1.0f);
		load02.setParentObj(this);
		
		m_iconListObj.Add(load02);
		
		load = new FontObj();
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.RIGHT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.text(UserInfo.SPHERE_PAY.ToString("#,0")+" →");
		m_textListObj.Add(load);
		
		load = new FontObj();
		load.setTransXYZ(11.0f, -80.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.LEFT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 0, 0, 1);
		load.text(" "+(UserInfo.SPHERE_PAY-data.m_price).ToString("#,0"));
		m_textListObj.Add(load);
		
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	

	/// <summary>
	/// Shared base of the four purchase windows: backdrop, window, a yellow title, the merchant
	/// item's name and a close button at y = -176. It does not reset m_phase or the scale, so each
	/// caller does that after adding its own parts.
	/// </summary>
	private void createBuyObj(MerchantData data)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		// A 1×1 texture is scaled to 1136×900 and tinted black at 40% alpha to dim everything
		// behind the window.
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 192.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(30);
		load.setColor(1, 1, 0, 1);
		load.text("購入アイテム");
		
		m_textListObj.Add(load);
		
		load = new FontObj();
		load.setTransXYZ(0.0f, 152.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(26);
		load.setColor(1, 1, 1, 1);
		load.text(data.m_name);

		m_textListObj.Add(load);
		
// ボタン生成
		
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -176.0f, -0.1f);
		button.changeSeq(13);
		button.setParentObj(this);
		button.setSize(180, 80);
		button.regist(ShopWindowObj.B_CLOSE);
		m_buttonListObj.Add(button);
	}
	
	public void openShop(ShopData data)
	{
		// m_week 1 to 7 maps to Sunday through Saturday. Any other value leaves week empty, so the
		// sentences below appear without a day name.
		string week = string.Empty;
		if(data.m_week == 1) week = "日曜日";
		else if(data.m_week == 2) week = "月曜日";
		else if(data.m_week == 3) week = "火曜日";
		else if(data.m_week == 4) week = "水曜日";
		else if(data.m_week == 5) week = "木曜日";
		else if(data.m_week == 6) week = "金曜日";
		else if(data.m_week == 7) week = "土曜日";
		
		// フィルター.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, 208.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(26);
		load.setColor(1, 1, 1, 1);
		load.text("スフィアかアイテムを");
		load.textAdd("１", Color.red);
		// The red "1" is the cost: one sphere or one item opens that day's shop.
		load.textAdd("個消費して\n "+week+"のショップを開放します。", Color.white);
		
		m_textListObj.Add(load);
		
		load = new FontObj();
		load.setTransXYZ(0.0f, 140.0f, 0.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(19);
		load.setColor(1, 1, 0, 1);
		load.text("※開放してから３時間、"+week+"ショップが利用できます。");
		
		m_textListObj.Add(load);
		
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, 72.0f, -0.1f);
		button.changeSeq2(3, 5);
		button.setParentObj(this);
		button.setSize(272, 80);
		button.regist(ShopWindowObj.B_OPEN_SPHERE);
		// The sphere-open button is never disabled here, even when both sphere counts are zero.
		m_buttonListObj.Add(button);
		
		int sphere = 0;
		int figure = 1;
		SS5AnimeObj animeObj = new SS5AnimeObj();
		animeObj.load("Graphics/UI/anim/shop1.bytes");
		// Paid spheres are shown only when there are no free ones and some paid ones; in every
		// other case, including both zero, the free count and free icon are shown.
		if(0 == UserInfo.SPHERE_FREE && 0 != UserInfo.SPHERE_PAY)
		{
			sphere = UserInfo.SPHERE_PAY;
			animeObj.changeSeq2(1, 0, false);
		}
		else
		{
			sphere = UserInfo.SPHERE_FREE;
			animeObj.changeSeq2(1, 1, false);
		}
		
		int length = sphere;
		while(10 <= length)
		{
			length /= 10;
			figure++;
		}
		
		// This window steps the icon 11 per digit instead of the 13 used in the purchase windows.
		animeObj.setTransXYZ((float)-72-figure*11, 12.0f, -1.0f);
		animeObj.setParentObj(this);
		
		m_iconListObj.Add(animeObj);
		
		// 現在のスフィア所有数.
		load = new FontObj();
		load.setTransXYZ(11.0f, 12.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.RIGHT);
		load.setParentObj(this);
		load.setSize(20);
		load.setColor(1, 1, 1, 1);
		
		// With no spheres, only "0 " is shown, without an arrow or an after value.
		if(sphere <= 0)
		{
			load.text("0 ");
			m_textListObj.Add(load);
		}
		else
		{
			load.text(sphere.ToString("#,0")+" →");
			m_textListObj.Add(load);
		
			// 消費後のスフィア所有数.
			load = new FontObj();
			load.setTransXYZ(11.0f, 12.0f, -1.0f);
			load.setPlacement(FontObj.PLACE.LEFT);
			load.setParentObj(this);
			load.setSize(20);
			load.setColor(1, 0, 0, 1);
			load.text(" "+(sphere-1).ToString("#,0"));
			m_textListObj.Add(load);
		}

		// The possession count of this item controls the item button's enabled state, the icon
		// offset and the texts below.
		int item = BoxManager.getPossessionCount(30090301);
		button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -56.0f, -0.1f);
		button.changeSeq2(3, 3);
		button.setParentObj(this);
		button.setSize(272, 80);
		button.regist(ShopWindowObj.B_OPEN_ITEM);
		// With none of the item, the button stays in the list and is drawn, but it is disabled.
		if(item == 0) button.disable();
		m_buttonListObj.Add(button);
		
		figure = 1;
		length = item;
		while(10 <= length)
		{
			length /= 10;
			figure++;
		}
		
		// This is the only icon kept outside m_iconListObj; it is shrunk to 0.3 and placed left of
		// the item count using the same digit rule.
		m_itemIconObj = new IconSingle2Obj();
		m_itemIconObj.setTransXYZ((float)-72-figure*11, -112.0f, 1.0f);
		m_itemIconObj.setScaleXYZ(0.3f, 0.3f, 1.0f);
		m_itemIconObj.setupSimple(30090301);
		m_itemIconObj.setParentObj(this);
		
		// 現在のアイテム所有数.
		load = new FontObj();
		load.setTransXYZ(11.0f, -112.0f, -1.0f);
		load.setPlacement(FontObj.PLACE.RIGHT);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		
		// As with spheres, a zero count shows "0 " only; otherwise it shows the count and the
		// count minus one.
		if(item <= 0)
		{
			load.text("0 ");
			m_textListObj.Add(load);
		}
		else
		{
			load.text(item.ToString("#,0")+" →");
			m_textListObj.Add(load);
		
			// 消費後のアイテム所有数.
			load = new FontObj();
			load.setTransXYZ(11.0f, -112.0f, -1.0f);
			load.setPlacement(FontObj.PLACE.LEFT);
			load.setParentObj(this);
			load.setSize(22);
			load.setColor(1, 0, 0, 1);
			load.text(" "+(item-1).ToString("#,0"));
			m_textListObj.Add(load);
		}

		// 閉じるボタン.
		button = new MenuButtonObj();
		button.load("Graphics/UI/anim/shop1.bytes");
		button.setTransXYZ(0.0f, -176.0f, -0.1f);
		button.changeSeq(13);
		button.setParentObj(this);
		button.setSize(180, 80);
		button.regist(ShopWindowObj.B_CLOSE);
		m_buttonListObj.Add(button);

		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	/// <summary>
	/// Confirmation window with an OK button at y = -128 and text above it, without the edge shadow
	/// used by openClose.
	/// </summary>
	public void openOK(string str)
	{
		// フィルター.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		MenuButtonObj load = new MenuButtonObj();
		load.load("Graphics/UI/anim/common.bytes");
		load.setTransXYZ(0.0f, -128.0f, -0.1f);
		load.changeSeq(15);
		load.setParentObj(this);
		load.setSize(180, 80);
		load.regist(ShopWindowObj.B_OK);
		
		m_buttonListObj.Add(load);
		
		int count = str.Length;
		int cnt = 0;
		for(int i=0;i<count;i++)
		{
			if(str[i] == '\n') cnt++;
		}
		
		FontObj load02 = null;
		load02 = new FontObj();
		// Same line-break offset as openClose: a one-line message sits at y = 64.
		load02.setTransXYZ(0.0f, (float)64 + 12 * cnt, -1.0f);
		load02.setPlacement(FontObj.PLACE.CENTER);
		load02.setParentObj(this);
		load02.setSize(24);
		load02.setColor(1, 1, 1, 1);
		load02.text(str);
		
		m_textListObj.Add(load02);
		
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	
	/// <summary>
	/// Yes/no window: the text starts from a higher base (128 + 12 per line break), with a
	/// B_BUY_SPHERE button at y = -16 and a B_CLOSE button at y = -176.
	/// </summary>
	public void openBuySphere(string str)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		int count = str.Length;
		int cnt = 0;
		for(int i=0;i<count;i++)
		{
			if(str[i] == '\n') cnt++;
		}
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0.0f, (float)128 + 12 * cnt, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(24);
		load.setColor(1, 1, 1, 1);
		load.setShadow(FontObj.SHADOW.EDGE);
		load.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		load.text(str);
		
		m_textListObj.Add(load);
		
		MenuButtonObj button = null;
		button = new MenuButtonObj();
		button.load("Graphics/UI/anim/common.bytes");
		button.setTransXYZ(0.0f, -16.0f, -0.1f);
		button.changeSeq2(17, 4);
		button.setParentObj(this);
		button.setSize(180, 80);
		button.regist(ShopWindowObj.B_BUY_SPHERE);
		m_buttonListObj.Add(button);
		// はいボタン.
		
		button = null;
		button = new MenuButtonObj();
		button.load("Graphics/UI/anim/common.bytes");
		button.setTransXYZ(0.0f, -176.0f, -0.1f);
		button.changeSeq2(17, 3);
		button.setParentObj(this);
		button.setSize(180, 80);
		button.regist(ShopWindowObj.B_CLOSE);
		m_buttonListObj.Add(button);
		// いいえボタン.
		
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	/// <summary>
	/// Builds only a title-style window and a two-line notice with name in yellow, without a
	/// backdrop or buttons. It leaves m_phase and m_scale as they are, so it skips the pop-in reset
	/// that the open methods do.
	/// </summary>
	public void setupUnavailable(string name = "このショップ")
	{
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/title.bytes");
		m_windowObj.setTransXYZ(0, 0, 0.0f);
		m_windowObj.changeSeq2(0, 1, false);
		m_windowObj.setParentObj(this);
		
		FontObj load = null;
		load = new FontObj();
		load.setTransXYZ(0, 22, -1.0f);
		load.setPlacement(FontObj.PLACE.CENTER);
		load.setParentObj(this);
		load.setSize(22);
		load.setColor(1, 1, 1, 1);
		load.setShadow(FontObj.SHADOW.EDGE);
		load.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		load.text("現在、");
		load.textAdd(name, Color.yellow);
		load.textAdd("をご利用いただく事はできません。\n再開まで今しばらくお待ちください。", Color.white);
		
		m_textListObj.Add(load);
	}

	public void close()
	{
		// Buttons are unregistered before delete clears the list; after Clear there would be no
		// reference left to unregister them.
		for(int i=0;i<m_buttonListObj.Count;i++)
		{
			m_buttonListObj[i].registOut();
		}
		
		delete();
	}
	
	/// <summary>
	/// Drops every child but leaves m_phase as it is; checkOpen still turns false because the
	/// window is now null.
	/// </summary>
	public void delete()
	{
		// 生成物削除.
		m_filterObj = null;
		m_windowObj = null;
		m_itemIconObj = null;
		m_iconListObj.Clear();
		m_buttonListObj.Clear();
		m_textListObj.Clear();
	}
	
	public bool checkOpen()
	{
		// True only after the pop-in has finished (phase 1) while a window exists, so it is false
		// during the growth frames.
		if(m_windowObj != null && m_phase != 0) return true;
		return false;
	}
	
	public bool checkClose()
	{
		// True before any open and after close or delete, because only the window reference is
		// checked.
		if(m_windowObj == null) return true;		
		return false;
	}
}
