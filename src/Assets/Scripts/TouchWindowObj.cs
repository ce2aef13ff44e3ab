/*
 * A modal window that lists user abilities, each as an icon and name, under a title and above a
 * single close button, behind a translucent dark filter. setup builds every child object and
 * zeroes the scale. exec then grows the window to full size and enables the button once it is
 * open. exec and draw pass on to the children in the same order. open stores the button and scroll
 * manager state before building, and close restores it under the same key string, so the two calls
 * must be paired.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
// ユーザーアビリティの簡易表示用ウィンドウ

public class UASimpleWindowObj : BaseObj
{
	// open の表示の種類 (0:そのまま 1:立てる 2:寝かす)
	public class OPEN_TYPE
	{
		public const int LIST_VIEW = 0;
	}
	/// <summary>
	/// Phase 0 grows the window and phase 1 is open and idle; setup sets it back to 0.
	/// </summary>
	public	int	m_phase = 0;
	//--------------------------------------
	public	List<MenuButtonObj>		m_buttonObjList = new List<MenuButtonObj>();
	//--------------------------------------

	public	List<SS5AnimeObj>		m_tIconObjList = new List<SS5AnimeObj>();
	public	List<FontObj>			m_fontNameObjList = new List<FontObj>();
	//--------------------------------------
	protected	TexObj		m_filterObj = null;
	public	SS5AnimeObj		m_windowObj = null;
	//--------------------------------------
	public	float			m_openSpeed = 0.3f;
	//--------------------------------------

	public UASimpleWindowObj(){
	}
	
	public	override void init()
	{
	}
	public override void exec()
	{
		switch(m_phase){
		default:
			break;
		//--------------------------------------
		//出現最終フェイズ
		case 0:
			// With m_openSpeed 0.3, the scale runs 0.3, 0.6, 0.9, then 1.2, which is clamped to 1
			// on the fourth frame.
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1.0f){
				m_scale.x = 1.0f;
				m_scale.y = 1.0f;
				for(int i = 0; i < m_buttonObjList.Count; i++){
					// The close button stays disabled from setup until the window reaches full
					// size.
					m_buttonObjList[i].enable();
				}
				m_phase++;
			}
			break;
		//--------------------------------------
		//終了フェイズ
		case 1:
		break;
		}
		//--------------------------------------
		
		calcMatrix();
		
		// The filter has no parent, so it does not shrink with the open animation; the other
		// children are parented to this window.
		if(m_filterObj  != null){	m_filterObj.exec();  }
		if(m_windowObj  != null){	m_windowObj.exec();  }
		for(int i = 0; i < m_buttonObjList.Count; i++){
			m_buttonObjList[i].exec();  }
		for(int i = 0; i < m_tIconObjList.Count; i++){
			m_tIconObjList[i].exec();  }
		for(int i = 0; i < m_fontNameObjList.Count; i++){
			m_fontNameObjList[i].exec();  }
	}
	public override void draw()
	{
		if(m_filterObj  != null){	m_filterObj.draw();  }
		if(m_windowObj  != null){	m_windowObj.draw();  }
		for(int i = 0; i < m_buttonObjList.Count; i++){
			m_buttonObjList[i].draw();  }
		for(int i = 0; i < m_tIconObjList.Count; i++){
			m_tIconObjList[i].draw();  }
		for(int i = 0; i < m_fontNameObjList.Count; i++){
			m_fontNameObjList[i].draw();  }
	}
	public override void exit()
	{
	}

	//--------------------------------------------------
	//ウィンドウ用オブジェクトを作る

	public	void				setup(List<UserAbilitySetData> ualist, int flag = 0)
	{
		// Clearing the lists keeps a reopened window from piling up objects from earlier calls.
		m_buttonObjList.Clear();
		m_tIconObjList.Clear();
		m_fontNameObjList.Clear();

		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		// A 1x1 white texture scaled to 1136x900 and tinted black at 0.4 alpha dims everything
		// behind the window.
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0);
		m_filterObj.setColor(0, 0, 0, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		MenuButtonObj	butnWk = new MenuButtonObj();
		butnWk.load("Graphics/UI/anim/common.bytes");
		butnWk.setTransXYZ(0, -160.0f, -0.1f);
		butnWk.changeSeq(15);
		butnWk.setParentObj(this);
		butnWk.setSize(180, 80);
		butnWk.regist("閉じる");
		butnWk.disable();
		m_buttonObjList.Add(butnWk);

		//初期化でnullを入れる　それぞれのタブを開く処理で入れる

		SS5AnimeObj iconWk = null;
		FontObj fontWk = null;
		UserAbilityData	uadata = null;

		float strWidthMax = 0;
		int	num = 0;
		
		if(ualist != null){
		// A null list gives zero rows, leaving only the title and the button.
		num = ualist.Count;}
		//フォントオブジェクトと、ユーザーアビリティアイコンの座標にオフセットを入れる
		float fontoffset = num * 14 + 16;

		//下ループ-->ユーザーアビリティ数
		for(int i = 0; i < num; i++){
			
			// An id missing from the database is skipped, but i still advances, so a gap is left
			// in the row spacing.
			uadata = DatabaseManager.getUserAbilityData(ualist[i].m_id);
			
			//チェック
			if(uadata == null){
				//エラー処理　一応
				continue;}

			iconWk = new SS5AnimeObj();
			iconWk.load("Graphics/UI/anim/userability.bytes");
			// Rows step down by 28 from fontoffset = num*14+16, which centres the list vertically.
			// For example, 3 abilities give rows at y 58, 30 and 2, with each icon 1 lower than
			// its text.
			iconWk.setTransXYZ(-296, fontoffset - 28 * i - 1, 0);
			// The icon frame comes from the ability's m_target, shifted to zero-based.
			iconWk.changeSeq2(7, uadata.m_target - 1, false);
			iconWk.setParentObj(this);
			//ユーザーアビリティアイコンと、ユーザーアビリティ名称をワンセットにしてリストに登録
			m_tIconObjList.Add(iconWk);
			
			fontWk = new FontObj();
			fontWk.setTransXYZ(-276, fontoffset - 28 * i, 0);
			fontWk.setPlacement(FontObj.PLACE.LEFT);
			fontWk.setParentObj(this);
			fontWk.setSize(22);
			// Flag 1 greys names whose target is 1, and flag 2 greys all the others. Any other
			// flag leaves every name white.
			if(flag == 1){
				//立てる
				if(uadata.m_target == 1){
				fontWk.setColor(0.5f, 0.5f, 0.5f, 1);}
				else{
				fontWk.setColor(1, 1, 1, 1);}
			}else if(flag == 2){
				//寝かす
				if(uadata.m_target == 1){
				fontWk.setColor(1, 1, 1, 1);}
				else{
				fontWk.setColor(0.5f, 0.5f, 0.5f, 1);}
			}else{
				fontWk.setColor(1, 1, 1, 1);
			}
			
			fontWk.text(uadata.m_name);
			fontWk.setStrWidthLimit(580);

			if(strWidthMax < fontWk.getStrWidth()){
				strWidthMax = fontWk.getStrWidth();}
			
			m_fontNameObjList.Add(fontWk);
		}

		if(strWidthMax > 580){
			strWidthMax = 580;}

		// Icons and names line up by index because both lists grow together, and the title is
		// added only after this loop. A widest name of 300 puts the icons at x -160 and the names
		// at -140.
		for(int i = 0; i < m_fontNameObjList.Count; i++){
			m_tIconObjList[i].setTransX(- (strWidthMax / 2) - 10);
			m_fontNameObjList[i].setTransX(- (strWidthMax / 2) + 10);
		}

		fontWk = new FontObj();
		fontWk.setTransXYZ(0, 192, 0);
		fontWk.setPlacement(FontObj.PLACE.CENTER);
		fontWk.setParentObj(this);
		fontWk.setSize(28);
		
		fontWk.setColor(1, 1, 1, 1);
		
		//セッティングできるものはしておきましょう
		fontWk.text("ユーザーアビリティ");

		m_fontNameObjList.Add(fontWk);
		
		// Zero scale and phase 0 restart the grow animation on every open.
		m_phase = 0;

		m_scale.x = 0;
		m_scale.y = 0;
	}//setup

	public	void	open(List<UserAbilitySetData> ualist, int flag = 0)
	{
		// Existing buttons and scrolls are put to sleep, stored and reset before setup creates
		// this window's close button.
		keepButtonScroll(true);//ボタンスクロール情報保存・リセット

		setup(ualist, flag);
	}

	public	void	close()
	{
		//各ボタンの退出処理
		for(int i = 0; i < m_buttonObjList.Count; i++){
			m_buttonObjList[i].registOut();
		}
		//このウィンドウ用のボタンスクロール情報復帰処理
		keepButtonScroll(false);
	}
	//ボタンスクロール情報退避・復帰処理
	public	void	keepButtonScroll(bool flag)
	{
		if(flag == true){
			
			//ボタンの一時処理
			ButtonManager.sleepAll(true);
			// This key must match the one used for restore and delete in close.
			ButtonManager.keepList("ユーザーアビリティ簡易表示ウィンドウ一時保存");
			ButtonManager.reset();
			
			//スクロールの一時処理
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("ユーザーアビリティ簡易表示ウィンドウ一時保存");
			ScrollManager.reset();
		}
		else{
			
			//ボタンリストの復帰処理
			ButtonManager.restoreList("ユーザーアビリティ簡易表示ウィンドウ一時保存",false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("ユーザーアビリティ簡易表示ウィンドウ一時保存");
			
			//スクロールリストの復帰処理
			ScrollManager.restoreList("ユーザーアビリティ簡易表示ウィンドウ一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("ユーザーアビリティ簡易表示ウィンドウ一時保存");
		}
	}
}
