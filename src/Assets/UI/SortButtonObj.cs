/// <summary>
/// A sort button that loads sort_item.bytes as its own graphic, registers under the key "ソート", and
/// carries a child animation showing an icon for the current sort category. m_sortType is an index
/// into UserInfo.SORT_LIST_CATEGORY, and changeCategory() reads the category stored there and maps
/// it to a sequence number of the child. setup must run before setSortTyep or changeCategory(int),
/// because these use m_categoryObj without a null check. exec and draw run the button's own logic
/// first and then the child.
/// </summary>
public class SortButtonObj : MenuButtonObj
{
	//========================================================
	//メンバ
	//========================================================
	//ソートタイプ
	protected int m_sortType;
	//カテゴリ
	protected SS5AnimeObj m_categoryObj;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SortButtonObj()
	{
	}
	
	/// <summary>
	/// ハッシュやリストなどの初期化を行う
	/// シーン上で一回だけ通るところ
	/// </summary>
	/// <returns></returns>
	public override void init()
	{
	}
	
	/// <summary>
	/// 計算
	/// </summary>
	/// <returns></returns>
	public override void exec()
	{
		// The base button logic runs first, then the category icon when it exists.
		base.exec();
		
		//カテゴリ
		if(m_categoryObj != null){
			m_categoryObj.exec();
		}
	}
	
	/// <summary>
	/// 描画
	/// </summary>
	/// <returns></returns>
	public override void draw()
	{
		// The icon is drawn after the button, so it appears over the button graphic.
		base.draw();
		
		//カテゴリ
		if(m_categoryObj != null){
			m_categoryObj.draw();
		}
	}
	
	/// <summary>
	/// リスト、ハッシュの後片付け
	/// シーンの終わりにかならず１回通るところ
	/// </summary>
	/// <returns></returns>
	public override void exit()
	{
		base.exit();
	}
	
	//=========================================================
	//独自function
	//=========================================================
	//セットアップ
	public void setup(int type)
	{
		// The type is stored before the icon is created, so the changeCategory call at the end of
		// setup can read it.
		m_sortType = type;
		
		//読み込みコマンド指定
		load("Graphics/UI/anim/sort_item.bytes");
		
		//アニメーション指定
		changeSeq(0);
		
		//サイズ指定
		setSize(96.0f,70.0f);
		
		//ボタン登録
		regist("ソート");
		
		//カテゴリ
		m_categoryObj = new SS5AnimeObj();
		m_categoryObj.load("Graphics/UI/anim/sort_item.bytes");
		// Sequence 0 of group 1 is only a starting frame, because changeCategory below replaces it
		// at once with the icon for the stored type.
		m_categoryObj.changeSeq2(1,0,false);
		m_categoryObj.setTransXYZ(0,-30,0);
		m_categoryObj.setParentObj(this);
		
		//カテゴリ変更
		changeCategory();
	}
	
	//ソートタイプ変更
	public void setSortTyep(int type)
	{
		// Changing the type refreshes the icon immediately, so the button always reflects the
		// current m_sortType.
		m_sortType = type;
		
		//カテゴリ変更
		changeCategory();
	}
	
	//カテゴリ変更
	public void changeCategory()
	{
		// m_sortType must be a valid index into SORT_LIST_CATEGORY, or this lookup throws.
		int type = UserInfo.SORT_LIST_CATEGORY[m_sortType];
		
		// Sequence numbers do not follow the category order: LOAD maps to 4, ORDER to 3 and WEIGHT
		// to 7. A category not listed leaves the previous icon in place.
		switch(type){
			case UserInfo.SORT_CATEGORY_LV : changeCategory(0); break;
			case UserInfo.SORT_CATEGORY_KP : changeCategory(1); break;
			case UserInfo.SORT_CATEGORY_SP : changeCategory(2); break;
			case UserInfo.SORT_CATEGORY_LOAD : changeCategory(4); break;
			case UserInfo.SORT_CATEGORY_WEIGHT : changeCategory(7); break;
			case UserInfo.SORT_CATEGORY_RARITY : changeCategory(5); break;
			case UserInfo.SORT_CATEGORY_FAVO : changeCategory(6); break;
			case UserInfo.SORT_CATEGORY_ORDER : changeCategory(3); break;
			case UserInfo.SORT_CATEGORY_P_ITEM : changeCategory(8); break;
			case UserInfo.SORT_CATEGORY_R_ITEM : changeCategory(9); break;
			case UserInfo.SORT_CATEGORY_ITEM_TYPE : changeCategory(10); break;
			case UserInfo.SORT_CATEGORY_REGIST : changeCategory(11); break;
			case UserInfo.SORT_CATEGORY_RANK : changeCategory(12); break;
			case UserInfo.SORT_CATEGORY_LOGIN : changeCategory(13); break;
			case UserInfo.SORT_CATEGORY_DEFAULT : changeCategory(14); break;
			case UserInfo.SORT_CATEGORY_FRIEND : changeCategory(18); break;
			case UserInfo.SORT_CATEGORY_PORTER : changeCategory(15); break;
			case UserInfo.SORT_CATEGORY_RIDER : changeCategory(16); break;
			case UserInfo.SORT_CATEGORY_ITEM : changeCategory(17); break;
		}
	}

	//カテゴリ指定
	public void changeCategory(int seq)
	{
		// Group 1 is the same group set in setup, and only the sequence within it changes.
		m_categoryObj.changeSeq2(1,seq,false);
	}
}
