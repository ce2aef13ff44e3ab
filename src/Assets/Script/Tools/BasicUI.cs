/*
 * Provides a touch-driven decide button and a shared modal message window, driven from outside one
 * frame at a time. RBDecideButtonObj tests finger 0 against its rectangle on each exec and raises
 * its press flag only in the frame the finger is released inside. CommonWindowController is a
 * static front end over one CommonWindowObj that must be assigned elsewhere; while it is null,
 * every call does nothing. An open call first closes the old content and parks the other buttons
 * and scroll areas, then builds new content. A later close restores what was parked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Runs a three-state touch machine: 0 waits for a touch, 1 means held inside the rectangle, and 2
/// means the finger slid out, which cancels the press until it is lifted.
/// </summary>
public class RBDecideButtonObj : ButtonBaseObj
{
	// ------------------------------------------------------------
	// フィールド
	// ------------------------------------------------------------

	protected int			m_state   = 0;
	/// <summary>
	/// Created only by setup(); until then exec returns at once and draw draws nothing.
	/// </summary>
	protected SsaObj		m_ssaObj = null;

	// ------------------------------------------------------------
	// コンストラクタ
	// ------------------------------------------------------------

	public RBDecideButtonObj(){}
	
	// ------------------------------------------------------------
	// 初期化
	// ------------------------------------------------------------
	public override void init()
	{
	}



	// ------------------------------------------------------------
	// 実行
	// ------------------------------------------------------------
	public override void exec()
	{
		if (m_ssaObj == null) {
			return;
		}

		// Taken from the translation column (m03, m13) of the animation's matrix, so the hit test
		// follows where the parented animation actually sits.
		Vector2 bottomPosition;

		// ボタンを押したかどうかのフラグを降ろす
		m_pressFlag = false;

		// ローカル座標系を取得
		bottomPosition = new Vector2(m_ssaObj.getMatrix().m03, m_ssaObj.getMatrix().m13);

		// 空間制御用カメラのトレースアンカーからの相対位置で押しているかどうかを判断する
		if (CameraManager.m_traseCamera != null)
		{
			// Subtracting the trace camera position tests the rectangle relative to that camera: a
			// button at x=426 with the camera at x=100 is tested at x=326.
			bottomPosition.x -= CameraManager.m_traseCamera.transform.position.x;
			bottomPosition.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		// 初期状態
		switch (m_state)
		{
		case 0:
			// Only a fresh touch that begins inside the rectangle arms the button; a finger
			// dragged in from outside does not.
			if (StTouch.touchRectTrigger(0, bottomPosition.x, bottomPosition.y, m_width, m_height)){
				m_state++;
			}
			break;

		// While armed, holding inside keeps the state, releasing inside fires for this frame and
		// returns to idle, and anything else falls through to state 2.
		case 1:
			// 長押し抑止対策
			if (StTouch.touchRectHold(0, bottomPosition.x, bottomPosition.y, m_width, m_height))
			{
				break;
			}
			// 押した状態からリリースした際GO信号
			else if (StTouch.touchRectTriggerRelease(0, bottomPosition.x, bottomPosition.y, m_width, m_height))
			{
				m_pressFlag = true;
				m_state     = 0;
				break;
			}
			// Reached when the finger is still down but has left the rectangle, so a later release
			// does not fire.
			m_state++;
			break;

		case 2:
			// 押していないなら初期状態に戻す
			if (!StTouch.getHold(0))
			{
				// State 2 ends only when finger 0 is fully lifted, so sliding back inside does not
				// re-arm the button.
				m_state = 0;
			}
			break;
		}

		// Sequence 21 is shown only while armed (state 1) and sequence 20 otherwise, giving
		// pressed and normal looks.
		switch (m_state)
		{
		case 1:
			m_ssaObj.changeSeq(21, true);
			break;

		default:
			m_ssaObj.changeSeq(20, true);
			break;
		}

		// オブジェクトとしての座標を更新する
		calcMatrix();

		if (m_ssaObj != null)
		{
			m_ssaObj.exec();
		}
	}


	// ------------------------------------------------------------
	// 描画
	// ------------------------------------------------------------
	public override void draw()
	{
		if(m_ssaObj != null)
		{
			m_ssaObj.draw();
		}
	}
	// ------------------------------------------------------------
	// 後始末
	// ------------------------------------------------------------
	public override void exit()
	{
		base.exit();
	}

	/// <summary>
	/// Reflects only the latest exec, so callers must poll it after exec in the same frame or they
	/// miss the release.
	/// </summary>
	public override bool press()
	{
		return m_pressFlag;
	}

	/// <summary>
	/// The bottom position and the 180x100 size set here form the touch rectangle used by exec;
	/// this must run before exec has any effect.
	/// </summary>
	public void setup()
	{
		setTransBottomXYZ(426, 40, -0.1f);
		setSize(180, 100);
		
		m_ssaObj = new SsaObj();
		m_ssaObj.load("Graphics/Ss3Res/common.bytes");
		m_ssaObj.changeSeq(20, false);
		
		// Parenting makes the animation follow this button's matrix, which exec updates with
		// calcMatrix before running it.
		m_ssaObj.setParentObj(this);
		
	}
}

public class CommonWindowController
{
	// ------------------------------------------------------------
	// デフォルトの列挙定義
	// ------------------------------------------------------------
	public static CommonWindowObj.TYPE			m_type = CommonWindowObj.TYPE.OK;
	/// <summary>
	/// Every method here first checks this reference; checkOpen and checkClose report false while
	/// it is null.
	/// </summary>
	public static  CommonWindowObj m_commonWindowObj = null;

	// ------------------------------------------------------------
	// 基本ウィンドウを開く
	// ------------------------------------------------------------
	public static void open(CommonWindowObj.TYPE type, string txt, string titleTxt = null)
	{
		// 基本ウィンドウがnullだったら処理をしない
		if (m_commonWindowObj == null) {
			return;
		}

		// The open methods append to m_buttonListObj, so closing first unregisters and clears the
		// previous buttons rather than stacking new ones on them.
		m_commonWindowObj.close();
		// Parks the other buttons and scroll areas so only the window's buttons respond until
		// close() restores them.
		m_commonWindowObj.buttonScrollControl(true);
		m_type     = type;
		// Only the OK and CLOSE types read this flag in openOK: 0 gives one truncated text block,
		// while openDC and openYN ignore it.
		m_commonWindowObj.setCentering(0);

		switch (m_type)
		{
		case CommonWindowObj.TYPE.OK:
			m_commonWindowObj.openOK(txt, titleTxt);
			break;

		case CommonWindowObj.TYPE.CLOSE:
			m_commonWindowObj.openClose(txt, titleTxt);
			break;

		case CommonWindowObj.TYPE.DC:
			m_commonWindowObj.openDC(txt);
			break;

		case CommonWindowObj.TYPE.YN:
			m_commonWindowObj.openYN(txt);
			break;
		}
	}


	public static void openCentering(CommonWindowObj.TYPE type, string txt, string titleTxt = null)
	{
		// 基本ウィンドウがnullだったら処理をしない
		if (m_commonWindowObj == null) {
			return;
		}

		m_commonWindowObj.close();
		m_commonWindowObj.buttonScrollControl(true);
		m_type     = type;
		// Flag 1 makes openOK split the text into one FontObj per line, laid out symmetrically
		// around the window centre.
		m_commonWindowObj.setCentering(1);

		switch (m_type)
		{
		case CommonWindowObj.TYPE.OK:
			m_commonWindowObj.openOK(txt, titleTxt);
			break;

		case CommonWindowObj.TYPE.CLOSE:
			m_commonWindowObj.openClose(txt, titleTxt);
			break;

		case CommonWindowObj.TYPE.DC:
			m_commonWindowObj.openDC(txt);
			break;

		case CommonWindowObj.TYPE.YN:
			m_commonWindowObj.openYN(txt);
			break;
		}
	}






	// エラー用の基本ウィンドウ (テキストの文字数が50文字で折り返して処理を行う) 
	public static void openError(CommonWindowObj.TYPE type, string txt)
	{
		// 基本ウィンドウがnullだったら処理をしない
		if (m_commonWindowObj == null) {
			return;
		}

		m_commonWindowObj.close();
		m_commonWindowObj.buttonScrollControl(true);

		string str;

		str = "";

		// Inserts a newline after every 50th character: 120 characters become lines of 50, 50 and
		// 20. A text of exactly 100 ends with a newline. txt must not be null, or Length throws.
		for (int i=0; i<txt.Length; i++)
		{
			str += txt[i];

			if ((i+1)%50 == 0)
			{
				str += "\n";
			}
		}

		m_type     = type;

		switch (m_type)
		{
		case CommonWindowObj.TYPE.OK:
			m_commonWindowObj.openOK(str);
			break;

		case CommonWindowObj.TYPE.CLOSE:
			m_commonWindowObj.openClose(str);
			break;

		case CommonWindowObj.TYPE.DC:
			m_commonWindowObj.openDC(str);
			break;

		case CommonWindowObj.TYPE.YN:
			m_commonWindowObj.openYN(str);
			break;
		}
	}
	// ------------------------------------------------------------
	// 基本ウィンドウを閉じる
	// ------------------------------------------------------------
	public static void close()
	{
		// 基本ウィンドウがnullだったら処理をしない
		if (m_commonWindowObj == null) {
			return;
		}

		// Restores the parked buttons and scroll areas before the window's own buttons are
		// unregistered and dropped.
		m_commonWindowObj.buttonScrollControl(false);
		m_commonWindowObj.close();
	}

	//ウィンドウが開いたかチェック
	public static bool checkOpen()
	{
		if(m_commonWindowObj == null){
			return false;
		}

		// True only once the window exists and its grow animation has finished.
		return m_commonWindowObj.checkOpen();
	}

	//ウィンドウが閉じたかチェック
	public static bool checkClose()
	{
		if (m_commonWindowObj == null) {
			return false;
		}

		// True once delete() has dropped the window animation, which close() does.
		return m_commonWindowObj.checkClose();
	}
}

public class CommonWindowObj : BaseObj
{
	// ------------------------------------------------------------
	// 定義
	// ------------------------------------------------------------
	public enum TYPE
	{
		OK,
		CLOSE,
		DC,
		YN,
		MAX,
	};
	
	/// <summary>
	/// Upper limit in characters for the text in the uncentred OK path and in openDC; longer text
	/// is cut, not wrapped.
	/// </summary>
	public const int	LENGTH_MAX    = 512;
	/// <summary>
	/// Names passed to regist for each window button; close() and openClose withdraw them with
	/// registOut.
	/// </summary>
	public const string B_OK     = "基本OK";
	public const string B_CLOSE    = "基本閉じる";
	public const string B_DECIDE = "基本決定";
	public const string B_CANCEL = "基本キャンセル";

	// ------------------------------------------------------------
	// フィールド
	// ------------------------------------------------------------

	public int	m_phase       = 0;
	public int	m_centeringFlag    = 0;

	protected TexObj		m_filterObj  = null;
	public SS5AnimeObj		m_windowObj  = null;
	public FontObj          m_fontObj    = null;
	public FontObj          m_fontTitleObj    = null;

	public List<FontObj>	m_fontObjList = null;		// 配置を文字単位から行単位に変更

	/// <summary>
	/// Added to both scale axes on every exec: at 0.3 the scale goes 0.3, 0.6, 0.9, then 1.2, which
	/// is clamped to 1 on the fourth frame.
	/// </summary>
	public float			m_openSpeed   = 0.3f;

	public List<MenuButtonObj>	m_buttonListObj = new List<MenuButtonObj>();
	
	// ------------------------------------------------------------
	// コンストラクタ
	// ------------------------------------------------------------

	public CommonWindowObj() {}
	
	// ------------------------------------------------------------
	// 初期化
	// ------------------------------------------------------------
	public override void init()
	{
		
	}

	
	// ------------------------------------------------------------
	// 実行
	// ------------------------------------------------------------
	public override void exec()
	{
		switch(m_phase)
		{
		case 0:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1.0f){
				m_scale.x  = 1.0f;
				m_scale.y  = 1.0f;
				// Buttons are created asleep and woken only at full scale, so they cannot be
				// pressed during the grow animation.
				for(int i=0;i<m_buttonListObj.Count;i++)m_buttonListObj[i].sleep(false);
				m_phase++;
			}
			break;
		case 1:
			break;
		}

		// Updates this object's matrix before the children run, since they are all parented to it.
		calcMatrix();

		if (m_filterObj != null) {
			m_filterObj.exec();
		}

		if(m_windowObj != null){
			m_windowObj.exec();
		}

		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].exec();
		}

		if(m_fontObj != null){
			m_fontObj.exec();
		}
		if(m_fontTitleObj != null){
			m_fontTitleObj.exec();
		}

		if (m_fontObjList != null) {
			for (int i=0; i<m_fontObjList.Count; i++) {
				m_fontObjList[i].exec();
			}
		}
	}


	// ------------------------------------------------------------
	// 描画
	// ------------------------------------------------------------
	public override void draw()
	{
		// Draws the dimming filter first, then the frame, the buttons and the text in that order.
		if(m_filterObj != null){
			m_filterObj.draw();
		}

		if(m_windowObj != null){
			m_windowObj.draw();
		}

		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].draw();
		}

		if(m_fontObj != null){
			m_fontObj.draw();
		}
		if(m_fontTitleObj != null){
			m_fontTitleObj.draw();
		}
		if (m_fontObjList != null) {
			for (int i=0; i<m_fontObjList.Count; i++) {
				m_fontObjList[i].draw();
			}
		}
	}
	// ------------------------------------------------------------
	// 後始末
	// ------------------------------------------------------------
	public override void exit()
	{
	}
	
	// ------------------------------------------------------------
	// OKウィンドウを開く
	// ------------------------------------------------------------
	public void openOK(string str, string titleStr = null)
	{
		string[] strArray;
		int      strSize;

		// A 1x1 white texture stretched to 1136x900 and tinted black at 0.4 alpha dims everything
		// behind the window.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0, 0, 0, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0, 0, 0);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		MenuButtonObj menuButton;
		
		menuButton = new MenuButtonObj();
		menuButton.load("Graphics/UI/anim/common.bytes");
		menuButton.setTransXYZ(0, -128f, -0.1f);
		menuButton.changeSeq(15);
		menuButton.setParentObj(this);
		menuButton.setSize(180, 80);
		menuButton.regist(CommonWindowObj.B_OK);
		menuButton.sleep(true);
		m_buttonListObj.Add(menuButton);

		if(m_centeringFlag == 0){
			// 文字列が長いので省略を行う
			string deleteSubStr = string.Empty;
			// Keeps only the first 512 characters.
			if(str.Length > CommonWindowObj.LENGTH_MAX){
				deleteSubStr = str.Substring(0, CommonWindowObj.LENGTH_MAX);
			} else {
				deleteSubStr = str;
			}

			// 改行コード数を取得
			int strLength = deleteSubStr.Length;
			int changeLineNum = 0;
			// Each newline raises the block by 12 units: with 3 newlines the text sits at y=100
			// and a title at y=148, which keeps a taller block centred above the button at y=-128.
			for(int charaLoop = 0; charaLoop < strLength; ++charaLoop){
				if(deleteSubStr[charaLoop] == '\n'){
					changeLineNum++;
				}
			}

			m_fontObj = new FontObj();
			m_fontObj.setTransXYZ(0, (64f + (12 * changeLineNum)), -1f);
			m_fontObj.setPlacement(FontObj.PLACE.CENTER);
			m_fontObj.setParentObj(this);
			m_fontObj.setSize(24);
			m_fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			// A text of exactly "a" is replaced by the UserInfo identifiers, drawn without the
			// edge shadow.
			if(deleteSubStr == "a"){
				m_fontObj.text("UUID : " + UserInfo.UUID + "\nTUID : " + UserInfo.TUID + "\nNAME : " + UserInfo.NAME + "\n");
			}else{
				m_fontObj.setShadow(FontObj.SHADOW.EDGE);
				m_fontObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
				m_fontObj.text(deleteSubStr);
			}

			// タイトル用の文字。存在しなかったら作らない
			if(titleStr != null){
				m_fontTitleObj = new FontObj();
				m_fontTitleObj.setTransXYZ(0, (64f + (12 * changeLineNum) + 48), -1f);
				m_fontTitleObj.setPlacement(FontObj.PLACE.CENTER);
				m_fontTitleObj.setParentObj(this);
				m_fontTitleObj.setSize(26);
				m_fontTitleObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				m_fontTitleObj.setShadow(FontObj.SHADOW.EDGE);
				m_fontTitleObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
				m_fontTitleObj.text(titleStr);
			}
		} else {
			// 改行コードを変換
			string changeLineStr = str.Replace("\\r\\n", "\n");
			changeLineStr = changeLineStr.Replace("\\n", "\n");

			// 1行単位で配置するように分割
			strArray = changeLineStr.Split('\n');
			strSize = strArray.Length;

			float fontLocalPos;						// 文字位置はここを基準に上下に配置

			m_fontObjList = new List<FontObj>();
			FontObj fontObj = null;

			for (int i=0; i<strSize; i++)
			{
				fontObj = new FontObj();
				// Line i sits at 16*n - 32*i: for 3 lines that gives y=48, 16 and -16, spacing
				// them by 32 and centring the block around y=0.
				fontLocalPos = 0 - (32 * (i)) + (16 * strSize);
				fontObj.setTransXYZ(0, fontLocalPos, -1f);
				fontObj.setPlacement(FontObj.PLACE.CENTER);
				fontObj.setParentObj(this);
				fontObj.setSize(24);
				fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				fontObj.setShadow(FontObj.SHADOW.EDGE);
				fontObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
				fontObj.text(strArray[i]);
				m_fontObjList.Add(fontObj);
			}

			// タイトル用の文字。存在しなかったら作らない
			if(titleStr != null){

				// Places the title 64 units above the first line's base offset: y=112 for 3 lines.
				fontLocalPos = 0 + (16 * strSize) + 64;

				m_fontTitleObj = new FontObj();
				m_fontTitleObj.setTransXYZ(0, fontLocalPos, -1f);
				m_fontTitleObj.setPlacement(FontObj.PLACE.CENTER);
				m_fontTitleObj.setParentObj(this);
				m_fontTitleObj.setSize(26);
				m_fontTitleObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				m_fontTitleObj.setShadow(FontObj.SHADOW.EDGE);
				m_fontTitleObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
				m_fontTitleObj.text(titleStr);
			}
		}

		// Scale zero and phase 0 make exec replay the grow animation from nothing.
		m_phase   = 0;
		m_scale.x = 0;
		m_scale.y = 0;
		
	}
	
	// ------------------------------------------------------------
	// CLOSEウィンドウを開く(ボタンは閉じるボタンのみ)
	// ------------------------------------------------------------
	public void openClose(string str, string titleStr = null)
	{
		openOK(str, titleStr);
		
		// Reuses the OK layout, withdraws the single button's B_OK registration and switches its
		// animation.
		m_buttonListObj[0].registOut();
		m_buttonListObj[0].changeSeq2(17, 3);
	}
	
	// ------------------------------------------------------------
	// Yesno決定ウィンドウを開く
	// ------------------------------------------------------------
	public void openDC(string str)
	{
		// Builds two buttons without a title or centred layout: index 0 is cancel at x=128 and
		// index 1 is decide at x=-128. openYN depends on this order.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136, 900, 0);
		m_filterObj.setColor(0, 0, 0, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0, 0, 0);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		MenuButtonObj 	menuButton;
		
		menuButton = new MenuButtonObj();
		menuButton.load("Graphics/UI/anim/common.bytes");
		menuButton.setTransXYZ(128, -128, -0.1f);
		menuButton.changeSeq(14);
		menuButton.setParentObj(this);
		menuButton.setSize(180, 80);
		menuButton.regist(CommonWindowObj.B_CANCEL);
		menuButton.sleep(true);
		m_buttonListObj.Add(menuButton);

		menuButton = new MenuButtonObj();
		menuButton.load("Graphics/UI/anim/common.bytes");
		menuButton.setTransXYZ(-128, -128, -0.1f);
		menuButton.changeSeq(13);
		menuButton.setParentObj(this);
		menuButton.setSize(180, 80);
		menuButton.regist(CommonWindowObj.B_DECIDE);
		menuButton.sleep(true);
		m_buttonListObj.Add(menuButton);

		// 文字列が長いので省略を行う
		string deleteSubStr = string.Empty;
		if(str.Length > CommonWindowObj.LENGTH_MAX){
			deleteSubStr = str.Substring(0, CommonWindowObj.LENGTH_MAX);
		} else {
			deleteSubStr = str;
		}
			
		// 改行コード数を取得
		int strLength = deleteSubStr.Length;
		int changeLineNum = 0;
		for(int charaLoop = 0; charaLoop < strLength; ++charaLoop){
			if(deleteSubStr[charaLoop] == '\n'){
				changeLineNum++;
			}
		}
		m_fontObj = new FontObj();
		// Uses the same 64 + 12-per-newline lift as the uncentred OK text, but without a shadow.
		m_fontObj.setTransXYZ(0, (64f + (12 * changeLineNum)), -1f);
		m_fontObj.setPlacement(FontObj.PLACE.CENTER);
		m_fontObj.setParentObj(this);
		m_fontObj.setSize(24);
		m_fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_fontObj.text(deleteSubStr);

		m_phase   = 0;
		m_scale.x = 0;
		m_scale.y = 0;
		
	}

	
	// ------------------------------------------------------------
	// Yesno選択ウィンドウを開く
	// ------------------------------------------------------------
	public void openYN(string str)
	{
		// Keeps openDC's layout and registrations and changes only the two buttons' animations, by
		// index.
		openDC(str);
		
		m_buttonListObj[0].changeSeq2(14, 1);
		m_buttonListObj[1].changeSeq2(13, 1);
	}
	
	// ------------------------------------------------------------
	// 閉じる
	// ------------------------------------------------------------
	public void close()
	{
		// Unregisters each button before delete() clears the list; clearing alone would leave
		// stale registrations.
		for (int i=0; i<m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].registOut();
		}
		delete();
	}
	
	// ------------------------------------------------------------
	// 削除
	// ------------------------------------------------------------
	public void delete()
	{
		// Dropping m_windowObj is what makes checkClose report true; m_phase and the scale are
		// left as they were.
		m_filterObj = null;
		m_windowObj = null;
		
		m_buttonListObj.Clear();

		m_fontObj = null;
		m_fontTitleObj = null;

		m_fontObjList = null;
	}

	//ウィンドウが開いたかチェック
	public bool checkOpen()
	{
		//ウィンドウがいない || 演出フレーム中
		if(m_windowObj != null && m_phase != 0){
			return true;
		}
		
		return false;
	}
	
	//ウィンドウが閉じたかチェック
	public bool checkClose()
	{
		//ウィンドウがいない
		if(m_windowObj == null){
			return true;
		}

		return false;
	}

	
	/// <summary>
	/// Sets the per-frame scale step read by exec; it affects openings already in progress.
	/// </summary>
	public void setOpenSpeed(float speed)
	{
		m_openSpeed = speed;
	}

	// 後はセンタリングに変更
	public void setCentering(int cflag) {
		m_centeringFlag = cflag;
	}

	public void buttonScrollControl(bool flag)
	{
		// Uses one fixed key for both managers. The button manager is saved before it is put to
		// sleep, while the scroll manager is put to sleep before it is saved, so its parked list
		// is restored already asleep and woken afterwards.
		if(flag){
			ButtonManager.keepList("基本ウィンドウ用一時保存");
			ButtonManager.sleepAll(true);
			ButtonManager.reset();

			ScrollManager.sleepAll(true);
			ScrollManager.keepList("基本ウィンドウ用一時保存");
			ScrollManager.reset();
		}else{
			ButtonManager.restoreList("基本ウィンドウ用一時保存", true);
			ButtonManager.deleteList("基本ウィンドウ用一時保存");

			ScrollManager.restoreList("基本ウィンドウ用一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("基本ウィンドウ用一時保存");
		}
	}
}
