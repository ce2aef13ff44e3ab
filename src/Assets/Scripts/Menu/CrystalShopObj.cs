/// <summary>
/// Shows the crystal shop as a scrolling two-column grid of items taken from ShopManager.m_merch.
/// resetup rebuilds the item objects, a new scroll object that this object is parented to, and a
/// bottom button, and adds an unavailable window when there are no items. draw renders only the
/// rows near the scroll offset, one layer at a time. checkTrigList or checkTouchIcon must set
/// m_selectObj before getSelectData or getSelectSale is called.
/// </summary>
public class CrystalShopObj : FadeMoveObj {

	protected CrystalShopSingleObj		m_selectObj;			// 選択オブジェクト
	protected System.Collections.Generic.List<CrystalShopSingleObj>	m_crystalShopList;		// 表示用リスト

	protected ScrollSoundObj			m_scrollObj;

	protected BottomShopButtonObj		m_bsbObj;				// ボトムボタン

	protected ShopWindowObj				m_windowObj;			// ウィンドウオブジェクト

	public				CrystalShopObj(){

	}

	public override void	init(){
	}

	public override void	exec(){
		fadeMoveExec();
		calcMatrix();
		for(int i = 0;i < m_crystalShopList.Count;i++){
			m_crystalShopList[i].exec();
		}
		if(m_scrollObj != null) m_scrollObj.exec();
		if(m_bsbObj != null) m_bsbObj.exec();

		if(m_windowObj != null) m_windowObj.exec();
	}

	public override void	draw(){
		// スクロール背景描画
		if(m_scrollObj != null) m_scrollObj.draw();
		// 背景描画
		int start = (int)(m_scrollObj.m_trans.y / 200) * 2;
		int end = start + 10;
		if(m_crystalShopList.Count < end) {
			end = m_crystalShopList.Count;
		}
		// Each layer is drawn for all visible items before the next one, which keeps text and
		// numbers above every base.
		for(int i = start;i < end;i++){
			m_crystalShopList[i].drawShop();
		}
		for(int i = start;i < end;i++){
			m_crystalShopList[i].drawIcon();
		}
		for(int i = start;i < end;i++){
			m_crystalShopList[i].drawFont();
		}
		for(int i = start;i < end;i++){
			m_crystalShopList[i].drawNum();
		}
		// スクロールステンシル
		if(m_scrollObj != null) m_scrollObj.draw();
		// ボトムボタン描画
		if(m_bsbObj != null) m_bsbObj.draw();

		if(m_windowObj != null) m_windowObj.draw();
	}

	public override void	exit(){
		// 親クラスのエグジット
		base.exit();
		// スクロールオブジェクトの削除
		if(m_scrollObj != null){
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
	}


	public void			setup(){

		resetup();

	}

	public void			resetup(){

		// スクロール位置の記憶
		float scroll = -200;

		// 一時保存ウィンドウの削除
		if(m_windowObj != null){
			m_windowObj.kill();
			m_windowObj = null;
		}
		
		// 商品リストの取得
		System.Collections.Generic.List<MerchantData> merchlist = null;
		merchlist = ShopManager.m_merch;

		m_crystalShopList = new System.Collections.Generic.List<CrystalShopSingleObj>();
		
		if(merchlist.Count == 0){
			m_windowObj = new ShopWindowObj();
			m_windowObj.setupUnavailable("クリスタルショップ");
			m_windowObj.setParentObj(this);
		}
		
		CrystalShopSingleObj base_obj = null;
		for(int i = 0;i < merchlist.Count;i++){
			// 商品情報一つ分
			base_obj = new CrystalShopSingleObj();
			// Even indices sit at x -268 and odd ones at +268, and each pair drops 200 lower, so
			// index 3 lands at (268, -400).
			base_obj.setTransTopXYZ(268.0f * ((i % 2) * 2 - 1), scroll - (float)(i / 2 * 200), 0);
			base_obj.setup(merchlist[i]);
			base_obj.setParentObj(this);
			m_crystalShopList.Add(base_obj);
		}

		// Rows are rounded up, so 5 items give 2 + 1 = 3.
		int item_count = m_crystalShopList.Count / 2 + m_crystalShopList.Count % 2;

		if(m_scrollObj != null){
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
		float max = 0.0f;
		m_scrollObj = new ScrollSoundObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 32 * 3, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		m_scrollObj.regist("クリスタルショップ");
		max = m_scrollObj.getOffsetInterval(item_count, 200, GameMain.WINDOW_HEIGHT - 200);
		m_scrollObj.setVirtical(max, 0);
		// The bar and step interval are created only when the list is taller than the view.
		if(m_scrollObj.getScrollMax() != 0.0f) {
			m_scrollObj.createBarV(16*31);
			m_scrollObj.setBarTrans(542.0f, -40.0f, 0);
			m_scrollObj.setPlayInterval(200.0f);
		}

		// Parenting to the scroll object moves all items by its offset.
		setParentObj(m_scrollObj);

		m_bsbObj = new BottomShopButtonObj();
		m_bsbObj.setup();
		
		// リストが1画面に収まるかどうか(max == 0 が収めた時)
		if(max <= 0.0f) {
			// 収めたなら通常位置にボトムボタンを設置する
			m_bsbObj.setTransBottomY(48.0f);
		}
		else {
			// 収まらなかったならリストの下にボトムボタンを設置する
			m_bsbObj.setTransY(m_crystalShopList[m_crystalShopList.Count-1].m_trans.y - 150.0f);
		}

		// ボトムボタンの関連付け
		m_bsbObj.setParentObj(this);
	}

	public void			removeEndMerch(CrystalShopSingleObj obj){
		if(obj == null)	return;
		ShopManager.removeMerchList(obj.getMerchantData());
		m_crystalShopList.Remove(obj);
		obj = null;
	}
	/// <summary>
	/// The first pressed buy button also becomes the selection.
	/// </summary>
	public bool				checkTrigList(){
		for(int i = 0;i < m_crystalShopList.Count;i++){
			if(m_crystalShopList[i].getBuyButtonObj().press() == true){
				m_selectObj = m_crystalShopList[i];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null while the scroll is inactive; otherwise the first touched icon becomes the
	/// selection.
	/// </summary>
	public string		checkTouchIcon(){
		if(!m_scrollObj.isActive())	return null;
		for(int i = 0;i < m_crystalShopList.Count;i++){
			if(m_crystalShopList[i].checkTouchIcon() != null){
				m_selectObj = m_crystalShopList[i];
				return m_crystalShopList[i].checkTouchIcon();
			}
		}
		return null;
	}

	public MerchantData	getSelectData(){
		return m_selectObj.getMerchantData();
	}
	public bool			getSelectSale(){
		return m_selectObj.getSale();
	}

	/// <summary>
	/// Stepping i back after a removal stops the item that shifted into this index from being
	/// skipped.
	/// </summary>
	public bool			checkEndMerch(){
		bool res = false;
		for(int i = 0;i < m_crystalShopList.Count;i++){
			if(m_crystalShopList[i].getSale() == false){
				removeEndMerch(m_crystalShopList[i]);
				i--;
				res = true;
			}
		}
		return res;
	}

}
