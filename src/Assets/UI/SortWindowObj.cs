/*
 * A modal window for choosing a sort key and direction. open(type) puts the current ButtonManager
 * and ScrollManager registrations to sleep, stores them under a shared key and resets both.
 * setup(type) then builds the frame, the title, one of nine category button layouts chosen by
 * type, the ascending/descending toggles, and the decide and close buttons, each registered under
 * its label. Every exec polls checkTouch, which updates m_sort, m_sortUD and the button
 * highlights, and callers read the choice through getSort and getSortUD. close restores the stored
 * registrations under the same key, wakes them and deletes the key. checkTouch does not handle the
 * 決定 or 閉じる keys.
 */
using System.Collections.Generic;
using UnityEngine;

//ソートウィンドウ
public class SortWindowObj : BaseObj
{
	//========================================================
	//メンバ
	//========================================================
	//上下ソート
	protected int m_sortUD;

	//外枠
	protected SS5AnimeObj m_windowObj;
	//タイトル
	protected SS5AnimeObj m_titleObj;

	//ソート用ボタンリスト
	protected List<MenuButtonObj> m_sortButtonList;

	//昇順用ボタン
	protected MenuButtonObj m_buttonUpObj;
	//降順用ボタン
	protected MenuButtonObj m_buttonDownObj;
	//決定ボタン
	protected MenuButtonObj m_buttonDecideObj;
	//閉じるボタン
	protected MenuButtonObj m_buttoCloseObj;

	//ソートボタン保持
	protected SortButtonObj m_sortButtonObj;

	//ソート
	protected int m_sort = -1;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SortWindowObj()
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
		//行列計算
		calcMatrix();
		
		//タッチチェック
		checkTouch();

		//外枠
		if(m_windowObj != null){
			// Child objects run after checkTouch, so a highlight change made by a press is already
			// set when they execute this frame.
			m_windowObj.exec();
		}
		//タイトル
		if(m_titleObj != null){
			m_titleObj.exec();
		}
			
		//ソート用ボタン
		if(m_sortButtonList != null){
			// The list stays null until setup, so the guards let exec and draw run on a window
			// that has not been opened yet.
			for(int i=0;i<m_sortButtonList.Count;i++){
				m_sortButtonList[i].exec();
			}
		}
		//昇順用ボタン
		if(m_buttonUpObj != null){
			m_buttonUpObj.exec();
		}
		//降順用ボタン
		if(m_buttonDownObj != null){
			m_buttonDownObj.exec();
		}
		//決定ボタン
		if(m_buttonDecideObj != null){
			m_buttonDecideObj.exec();
		}
		//閉じるボタン
		if(m_buttoCloseObj != null){
			m_buttoCloseObj.exec();
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	/// <returns></returns>
	public override void draw()
	{
		//外枠
		if(m_windowObj != null){
			// Drawing follows the exec order, frame and title first and the buttons after.
			m_windowObj.draw();
		}
		//タイトル
		if(m_titleObj != null){
			m_titleObj.draw();
		}
		
		//ソート用ボタン
		if(m_sortButtonList != null){
			for(int i=0;i<m_sortButtonList.Count;i++){
				m_sortButtonList[i].draw();
			}
		}
		//昇順用ボタン
		if(m_buttonUpObj != null){
			m_buttonUpObj.draw();
		}
		//降順用ボタン
		if(m_buttonDownObj != null){
			m_buttonDownObj.draw();
		}
		//決定ボタン
		if(m_buttonDecideObj != null){
			m_buttonDecideObj.draw();
		}
		//閉じるボタン
		if(m_buttoCloseObj != null){
			m_buttoCloseObj.draw();
		}
	}

	/// <summary>
	/// リスト、ハッシュの後片付け
	/// シーンの終わりにかならず１回通るところ
	/// </summary>
	/// <returns></returns>
	public override void exit()
	{
	}

	//=========================================================
	//独自function
	//=========================================================
	//セットアップ
	public void setup(int type)
	{
		//外枠
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/sort.bytes");
		m_windowObj.changeSeq(0/*外枠*/,false);
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.setUVSqueezeFlag(true,1.0f);
		m_windowObj.setParentObj(this);
		
		//タイトル
		m_titleObj = new SS5AnimeObj();
		m_titleObj.load("Graphics/UI/anim/sort.bytes");
		m_titleObj.changeSeq(20/*タイトル*/,false);
		m_titleObj.setTransXYZ(0,200,0);
		// The title and every button below are parented to the frame rather than to this object,
		// so their positions are offsets from the frame.
		m_titleObj.setParentObj(m_windowObj);

		//ソート用ボタン	
		m_sortButtonList = new List<MenuButtonObj>();
		// One local is reused for every button built in the branch, and each new instance is added
		// to the list before the next one replaces it.
		MenuButtonObj obj = null;

		//何個も作る
		//ユーザー
		if(type == 0){
			//設定
			string[] title = {"LV","KP","スピード","入手順","積載量","レアリティ","お気に入り","デフォルト"}; 
			// Layout for type 0 is four columns at x -216, -72, 72 and 216, each 144 apart, in two
			// rows at y 80 and -48. The title, pos and seq arrays are parallel by index.
			Vector2[] pos = {new Vector2(-216,80),new Vector2(-72,80),new Vector2(72,80),new Vector2(216,80),
							 new Vector2(-216,-48),new Vector2(-72,-48),new Vector2(72,-48),new Vector2(216,-48)}; 
			// Each label is both the text passed to regist and the key that checkTouch and
			// sortButtonOn look up, so a label must match those strings exactly.
			int[] seq = {6,7,10,18,19,9,11,21};

			//設定分はやる
			for(int i=0;i<8;i++){
				// The loop bound is written by hand (8 here) and must equal the length of the
				// three arrays, or indexing throws or buttons are left out.
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//アイテム
		else if(type == 1){
			//設定
			string[] title = {"LV","KP","入手順","体重","レアリティ","お気に入り","デフォルト"}; 
			// Type 1 has seven buttons: three in the top row and all four columns in the bottom
			// row.
			Vector2[] pos = {new Vector2(-216,80),new Vector2(-72,80),new Vector2(72,80),
							 new Vector2(-216,-48),new Vector2(-72,-48),new Vector2(72,-48),new Vector2(216,-48)}; 
			int[] seq = {6,7,18,8,9,11,21};

			//設定分はやる
			for(int i=0;i<7;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//アイテム回収
		else if(type == 2){
			//設定
			string[] title = {"入手順","Pアイテム","Rアイテム","レアリティ","デフォルト"}; 
			// Type 2 fills the top row's four columns and puts its fifth button at the bottom
			// left.
			Vector2[] pos = {new Vector2(-216,80),new Vector2(-72,80),new Vector2(72,80),new Vector2(216,80),
							 new Vector2(-216,-48)}; 
			int[] seq = {18,12,13,9,21};
			
			//設定分はやる
			for(int i=0;i<5;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//アイテム素材選択
		else if(type == 3){
			//設定
			string[] title = {"入手順","レアリティ","デフォルト"}; 
			// Type 3 puts its three buttons in a single centred row at y 0, at x -144, 0 and 144.
			Vector2[] pos = {new Vector2(-144,0),new Vector2(0,0),new Vector2(144,0)}; 
			int[] seq = {18,9,21};
			
			//設定分はやる
			for(int i=0;i<3;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//フレンド
		else if(type == 4){
			//設定
			string[] title = {"登録順","ユーザーランク","KP","スピード","ログイン時間"}; 
			// Types 4, 5 and 7 use three columns at x -144, 0 and 144, with three buttons on top
			// and two below.
			Vector2[] pos = {new Vector2(-144,80),new Vector2(0,80),new Vector2(144,80),
							 new Vector2(-144,-48),new Vector2(0,-48)}; 
			int[] seq = {17,15,7,10,14};
			
			//設定分はやる
			for(int i=0;i<5;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//フレンド申請
		else if(type == 5){
			//設定
			string[] title = {"フレンド","ユーザーランク","KP","スピード","ログイン時間"}; 
			Vector2[] pos = {new Vector2(-144,80),new Vector2(0,80),new Vector2(144,80),
							 new Vector2(-144,-48),new Vector2(0,-48)}; 
			// This branch differs from type 4 only in its first button, labelled "フレンド" with
			// sequence 25.
			int[] seq = {25,15,7,10,14};
			
			//設定分はやる
			for(int i=0;i<5;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//アイテム一覧
		else if(type == 6){
			//設定
			string[] title = {"ポーター","ライダー","アイテム","デフォルト"}; 
			// Types 6 and 8 use a single row of four at y 0 across the same four columns as type
			// 0.
			Vector2[] pos = {new Vector2(-216,0),new Vector2(-72,0),new Vector2(72,0),new Vector2(216,0)}; 
			int[] seq = {22,23,24,21};
			
			//設定分はやる
			for(int i=0;i<4;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//精霊一覧
		else if(type == 7){
			//設定
			string[] title = {"KP","スピード","積載量","レアリティ","デフォルト"}; 
			// Type 7 uses the same three-column, 3+2 layout as type 4 with its own labels.
			Vector2[] pos = {new Vector2(-144,80),new Vector2(0,80),new Vector2(144,80),
							 new Vector2(-144,-48),new Vector2(0,-48)}; 
			int[] seq = {7,10,19,9,21};
			
			//設定分はやる
			for(int i=0;i<5;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		//フィールド精霊一覧
		else if(type == 8){
			//設定
			string[] title = {"KP","体重","レアリティ","デフォルト"}; 
			// Type 8 uses the same single row of four positions as type 6.
			Vector2[] pos = {new Vector2(-216,0),new Vector2(-72,0),new Vector2(72,0),new Vector2(216,0)}; 
			int[] seq = {7,8,9,21};
			
			//設定分はやる
			for(int i=0;i<4;i++){
				obj = new MenuButtonObj();
				obj.load("Graphics/UI/anim/sort.bytes");
				obj.setTransXYZ(pos[i].x,pos[i].y,0);
				obj.changeSeq(seq[i]);
				obj.setSize(128,70);
				obj.regist(title[i]);
				obj.setParentObj(m_windowObj);
				
				//登録
				m_sortButtonList.Add(obj);
			}
		}
		
		//昇順用ボタン
		m_buttonUpObj = new MenuButtonObj();
		m_buttonUpObj.load("Graphics/UI/anim/sort.bytes");
		// The ascending and descending toggles sit in a right-hand column at x 372, at y 128 and
		// 44, which is 84 apart.
		m_buttonUpObj.setTransXYZ(372,128,0);
		m_buttonUpObj.changeSeq(4);
		m_buttonUpObj.setSize(96,70);
		m_buttonUpObj.regist("昇順");
		m_buttonUpObj.setParentObj(m_windowObj);
		//降順用ボタン
		m_buttonDownObj = new MenuButtonObj();
		m_buttonDownObj.load("Graphics/UI/anim/sort.bytes");
		m_buttonDownObj.setTransXYZ(372,44,0);
		m_buttonDownObj.changeSeq(5);
		m_buttonDownObj.setSize(96,70);
		m_buttonDownObj.regist("降順");
		m_buttonDownObj.setParentObj(m_windowObj);
		
		//決定ボタン
		m_buttonDecideObj = new MenuButtonObj();
		m_buttonDecideObj.load("Graphics/UI/anim/sort.bytes");
		// The decide and close buttons mirror each other at x -144 and 144 on the row at y -184.
		m_buttonDecideObj.setTransXYZ(-144,-184,0);
		m_buttonDecideObj.changeSeq(3);
		m_buttonDecideObj.setSize(170,70);
		m_buttonDecideObj.regist("決定");
		m_buttonDecideObj.setParentObj(m_windowObj);
		//閉じるボタン
		m_buttoCloseObj = new MenuButtonObj();
		m_buttoCloseObj.load("Graphics/UI/anim/sort.bytes");
		m_buttoCloseObj.setTransXYZ(144,-184,0);
		m_buttoCloseObj.changeSeq(2);
		m_buttoCloseObj.setSize(170,70);
		m_buttoCloseObj.regist("閉じる");
		m_buttoCloseObj.setParentObj(m_windowObj);
			
		//データ反映
		m_sort = UserInfo.SORT_LIST_CATEGORY[type];
		m_sortUD = UserInfo.SORT_LIST_UD[type];
		// Each case clears every highlight and lights the button whose label matches. If that
		// label is not among the buttons built for this type, no button lights while m_sort still
		// holds the saved value. A category with no case here leaves every button as changeSeq set
		// it.
		switch(UserInfo.SORT_LIST_CATEGORY[type]){
			case UserInfo.SORT_CATEGORY_LV :
				sortButtonOffAll();
				sortButtonOn("LV");
				break;
			case UserInfo.SORT_CATEGORY_KP :
				sortButtonOffAll();
				sortButtonOn("KP");
				break;
			case UserInfo.SORT_CATEGORY_SP :
				sortButtonOffAll();
				sortButtonOn("スピード");
				break;
			case UserInfo.SORT_CATEGORY_LOAD :
				sortButtonOffAll();
				sortButtonOn("積載量");
				break;
			case UserInfo.SORT_CATEGORY_WEIGHT :
				sortButtonOffAll();
				sortButtonOn("体重");
				break;
			case UserInfo.SORT_CATEGORY_RARITY :
				sortButtonOffAll();
				sortButtonOn("レアリティ");
				break;
			case UserInfo.SORT_CATEGORY_FAVO :
				sortButtonOffAll();
				sortButtonOn("お気に入り");
				break;
			case UserInfo.SORT_CATEGORY_ORDER :
				sortButtonOffAll();
				sortButtonOn("入手順");
				break;
			case UserInfo.SORT_CATEGORY_P_ITEM :
				sortButtonOffAll();
				sortButtonOn("Pアイテム");
				break;
			case UserInfo.SORT_CATEGORY_R_ITEM :
				sortButtonOffAll();
				sortButtonOn("Rアイテム");
				break;
			case UserInfo.SORT_CATEGORY_ITEM_TYPE:
				sortButtonOffAll();
				sortButtonOn("種類順");
				break;
			case UserInfo.SORT_CATEGORY_REGIST :
				sortButtonOffAll();
				sortButtonOn("登録順");
				break;
			case UserInfo.SORT_CATEGORY_RANK :
				sortButtonOffAll();
				sortButtonOn("ユーザーランク");
				break;
			case UserInfo.SORT_CATEGORY_LOGIN :
				sortButtonOffAll();
				sortButtonOn("ログイン時間");
				break;
			case UserInfo.SORT_CATEGORY_DEFAULT :
				sortButtonOffAll();
				sortButtonOn("デフォルト");
				break;
			case UserInfo.SORT_CATEGORY_FRIEND :
				sortButtonOffAll();
				sortButtonOn("フレンド");
				break;
			case UserInfo.SORT_CATEGORY_PORTER :
				sortButtonOffAll();
				sortButtonOn("ポーター");
				break;
			case UserInfo.SORT_CATEGORY_RIDER :
				sortButtonOffAll();
				sortButtonOn("ライダー");
				break;
			case UserInfo.SORT_CATEGORY_ITEM :
				sortButtonOffAll();
				sortButtonOn("アイテム");
				break;
		}
		// Any direction value other than SORT_UP is shown as descending.
		if(m_sortUD == UserInfo.SORT_UP){
			m_buttonUpObj.changeSeq2(4,1/*エリア有効*/);
			m_buttonDownObj.changeSeq2(5,0/*エリア無効*/);
		}
		else{
			m_buttonUpObj.changeSeq2(4,0/*エリア無効*/);
			m_buttonDownObj.changeSeq2(5,1/*エリア有効*/);
		}
	}
		
	//ソートボタン変更
	public void changeSortButton(int seq)
	{
		// The call does nothing while m_sortButtonObj is null.
		if(m_sortButtonObj == null){
			return;
		}
		
		// Only the sequence within group 1 is changed.
		m_sortButtonObj.changeSeq2(1,seq);
	}
		
	//オープン
	public void open(int type)
	{
		//指できないようにする
		ButtonManager.sleepAll(true);
		
		//一時保存
		ButtonManager.keepList("ソートウィンドウ用一時保存");
		// The reset runs after keepList, so the stored registrations survive and setup's buttons
		// become the only ones in the fresh list.
		ButtonManager.reset();
		
		//スクロールも止める
		ScrollManager.sleepAll(true);
		
		//一時保存
		ScrollManager.keepList("ソートウィンドウ用一時保存");
		// Scroll registrations are stored and cleared the same way, using the same key string.
		ScrollManager.reset();
		
		//セットアップ
		setup(type);
	}
	
	//クローズ
	public void close()
	{
		//戻し
		ButtonManager.restoreList("ソートウィンドウ用一時保存",false);
		// close must use exactly the key string given in open. The order is restore, wake, then
		// delete the stored entry. Nothing here removes this window's child objects.
		ButtonManager.sleepAll(false);
		
		//リストから指定したキーを削除
		ButtonManager.deleteList("ソートウィンドウ用一時保存");
		
		//スクロールも戻す
		ScrollManager.restoreList("ソートウィンドウ用一時保存");
		ScrollManager.sleepAll(false);
		
		//リストから指定したキーを削除
		ScrollManager.deleteList("ソートウィンドウ用一時保存");
	}
	
	//ソートボタンを全部OFFにする
	public void sortButtonOffAll()
	{
		// Each button keeps its own sequence from getSeqNum, and only the second argument, marked
		// as the area flag, is set to 0.
		for(int i=0;i<m_sortButtonList.Count;i++){
			m_sortButtonList[i].changeSeq2(m_sortButtonList[i].getSeqNum(),0/*エリア無効*/);
		}
	}

	//ソートボタンON
	public void sortButtonOn(string key)
	{
		for(int i=0;i<m_sortButtonList.Count;i++){
			// Only the first button with a matching key is lit, because the loop breaks there.
			// Labels within one type's list are all distinct.
			if(m_sortButtonList[i].checkKey(key) == true){
				m_sortButtonList[i].changeSeq2(m_sortButtonList[i].getSeqNum(),1/*エリア有効*/);
				break;
			}
		}
	}

	//ソート取得
	public int getSort()
	{
		// The value is -1 until setup copies the saved category into it.
		return m_sort;
	}
		
	//ソート取得
	public int getSortUD()
	{
		return m_sortUD;
	}

	//タッチチェック
	public bool checkTouch()
	{
		//LV
		if(ButtonManager.checkPressKey("LV",true) == true){
			// In the else-if chain at most one key is handled per exec, and earlier keys take
			// priority over later ones.
			sortButtonOffAll();
			sortButtonOn("LV");
			m_sort = UserInfo.SORT_CATEGORY_LV;
		}
		//KP
		else if(ButtonManager.checkPressKey("KP",true) == true){
			sortButtonOffAll();
			sortButtonOn("KP");
			m_sort = UserInfo.SORT_CATEGORY_KP;
		}
		//スピード
		else if(ButtonManager.checkPressKey("スピード",true) == true){
			sortButtonOffAll();
			sortButtonOn("スピード");
			m_sort = UserInfo.SORT_CATEGORY_SP;
		}
		//積載量
		else if(ButtonManager.checkPressKey("積載量",true) == true){
			sortButtonOffAll();
			sortButtonOn("積載量");
			m_sort = UserInfo.SORT_CATEGORY_LOAD;
		}
		//体重
		else if(ButtonManager.checkPressKey("体重",true) == true){
			sortButtonOffAll();
			sortButtonOn("体重");
			m_sort = UserInfo.SORT_CATEGORY_WEIGHT;
		}
		//レアリティ
		else if(ButtonManager.checkPressKey("レアリティ",true) == true){
			sortButtonOffAll();
			sortButtonOn("レアリティ");
			m_sort = UserInfo.SORT_CATEGORY_RARITY;
		}
		//お気に入り
		else if(ButtonManager.checkPressKey("お気に入り",true) == true){
			sortButtonOffAll();
			sortButtonOn("お気に入り");
			m_sort = UserInfo.SORT_CATEGORY_FAVO;
		}
		//入手順
		else if(ButtonManager.checkPressKey("入手順",true) == true){
			sortButtonOffAll();
			sortButtonOn("入手順");
			m_sort = UserInfo.SORT_CATEGORY_ORDER;
		}
		//Pアイテム
		else if(ButtonManager.checkPressKey("Pアイテム",true) == true){
			sortButtonOffAll();
			sortButtonOn("Pアイテム");
			m_sort = UserInfo.SORT_CATEGORY_P_ITEM;
		}
		//Rアイテム
		else if(ButtonManager.checkPressKey("Rアイテム",true) == true){
			sortButtonOffAll();
			sortButtonOn("Rアイテム");
			m_sort = UserInfo.SORT_CATEGORY_R_ITEM;
		}
		//種類順
		else if(ButtonManager.checkPressKey("種類順",true) == true){
			sortButtonOffAll();
			sortButtonOn("種類順");
			m_sort = UserInfo.SORT_CATEGORY_ITEM_TYPE;
		}
		//登録順
		else if(ButtonManager.checkPressKey("登録順",true) == true){
			sortButtonOffAll();
			sortButtonOn("登録順");
			m_sort = UserInfo.SORT_CATEGORY_REGIST;
		}
		//ユーザーランク
		else if(ButtonManager.checkPressKey("ユーザーランク",true) == true){
			sortButtonOffAll();
			sortButtonOn("ユーザーランク");
			m_sort = UserInfo.SORT_CATEGORY_RANK;
		}
		//ログイン時間
		else if(ButtonManager.checkPressKey("ログイン時間",true) == true){
			sortButtonOffAll();
			sortButtonOn("ログイン時間");
			m_sort = UserInfo.SORT_CATEGORY_LOGIN;
		}
		//デフォルト
		else if(ButtonManager.checkPressKey("デフォルト",true) == true){
			sortButtonOffAll();
			sortButtonOn("デフォルト");
			m_sort = UserInfo.SORT_CATEGORY_DEFAULT;
		}
		//フレンド
		else if(ButtonManager.checkPressKey("フレンド",true) == true){
			sortButtonOffAll();
			sortButtonOn("フレンド");
			m_sort = UserInfo.SORT_CATEGORY_FRIEND;
		}
		//ポーター
		else if(ButtonManager.checkPressKey("ポーター",true) == true){
			sortButtonOffAll();
			sortButtonOn("ポーター");
			m_sort = UserInfo.SORT_CATEGORY_PORTER;
		}
		//ライダー
		else if(ButtonManager.checkPressKey("ライダー",true) == true){
			sortButtonOffAll();
			sortButtonOn("ライダー");
			m_sort = UserInfo.SORT_CATEGORY_RIDER;
		}
		//アイテム
		else if(ButtonManager.checkPressKey("アイテム",true) == true){
			sortButtonOffAll();
			sortButtonOn("アイテム");
			m_sort = UserInfo.SORT_CATEGORY_ITEM;
		}
		//昇順
		else if(ButtonManager.checkPressKey("昇順",true) == true){
			// The two direction toggles are always set as a pair, so exactly one of them shows the
			// enabled state.
			m_buttonUpObj.changeSeq2(4,1/*エリア有効*/);
			m_buttonDownObj.changeSeq2(5,0/*エリア無効*/);
			m_sortUD = UserInfo.SORT_UP;
		}
		//降順
		else if(ButtonManager.checkPressKey("降順",true) == true){
			m_buttonUpObj.changeSeq2(4,0/*エリア無効*/);
			m_buttonDownObj.changeSeq2(5,1/*エリア有効*/);
			m_sortUD = UserInfo.SORT_DOWN;
		}

		// The method always returns false, whatever was pressed, so the result says nothing about
		// a press.
		return false;
	}
}
