/*
 * Runs the user-name registration panel in two layouts. setupEntry shows a prompt, one name input
 * box and a confirm button. setupResult shows a completion screen listing UserInfo.NAME, OPEN_ID
 * and CLOSE_ID in three rows, with two buttons. exec and draw use the same order over whichever
 * children the chosen setup created, skipping null fields. The caller polls checkTouchName, passes
 * typed text to setName, which keeps at most 8 characters, reads it back with getName, and calls
 * exit to unregister the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleNameEntryObj : BaseObj{

	/// <summary>
	/// Live entry count of m_buttonObj: 1 after setupEntry, 2 after setupResult, and 0 before
	/// either, which keeps the button loops off the null array.
	/// </summary>
	protected int m_buttonCount;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_userNameObj;
	protected SS5AnimeObj m_userNameBaseObj;
	MenuButtonObj[] m_buttonObj;
	protected SS5AnimeObj[] m_titleObj;
	protected SS5AnimeObj[] m_fontBaseObj;
	protected FontObj m_nameFontObj;
	protected FontObj[] m_registInfoFontObj;

	protected string m_name = string.Empty;

	/// <summary>
	/// Collects every free text line from the setup methods; nothing removes entries.
	/// </summary>
	protected List<FontObj> m_fontList = new List<FontObj>();

	public TitleNameEntryObj(){
	
	}
	public override void init(){
		
	}                 
	public override void exec(){
		calcMatrix ();
		
		if(m_baseObj != null){
			m_baseObj.exec();
		}
		if(m_userNameObj != null){
			m_userNameObj.exec();
		}
		if(m_userNameBaseObj != null){
			m_userNameBaseObj.exec();
		}
		for(int i = 0; i < m_buttonCount; i ++){
			if(m_buttonObj[i] != null){
				m_buttonObj[i].exec ();
			}
		}
		// Only setupResult fills these three arrays, each with exactly three entries. That is why
		// the loops use a fixed count and check only the array, not each element.
		if(m_titleObj != null){
			for(int i = 0; i < 3; i ++){
				m_titleObj[i].exec();
			}
		}
		if(m_fontBaseObj != null){
			for(int i = 0; i < 3; i ++){
				m_fontBaseObj[i].exec();
			}
		}
		// Free texts run before m_nameFontObj and the three row texts. Two of them, added by
		// setupResult, are parented to row texts 1 and 2.
		for(int i = 0; i < m_fontList.Count; i ++){
			m_fontList[i].exec();
		}
		if(m_nameFontObj != null){
			m_nameFontObj.exec();
		}
		if(m_registInfoFontObj != null){
			for(int i = 0; i < 3; i ++){
				m_registInfoFontObj[i].exec();
			}
		}
	}

	public override void draw(){
		
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		if(m_userNameObj != null){
			m_userNameObj.draw();
		}
		if(m_userNameBaseObj != null){
			m_userNameBaseObj.draw();
		}
		for(int i = 0; i < m_buttonCount; i ++){
			if(m_buttonObj[i] != null){
				m_buttonObj[i].draw ();
			}
		}
		if(m_titleObj != null){
			for(int i = 0; i < 3; i ++){
				m_titleObj[i].draw();
			}
		}
		if(m_fontBaseObj != null){
			for(int i = 0; i < 3; i ++){
				m_fontBaseObj[i].draw();
			}
		}
		for(int i = 0; i < m_fontList.Count; i ++){
			m_fontList[i].draw();
		}
		if(m_nameFontObj != null){
			m_nameFontObj.draw();
		}
		if(m_registInfoFontObj != null){
			for(int i = 0; i < 3; i ++){
				m_registInfoFontObj[i].draw();
			}
		}
	}
	public override void exit(){
		// Each of the one or two buttons was registered during setup, so each is unregistered
		// here.
		for(int i = 0; i < m_buttonCount; i ++){
			m_buttonObj[i].registOut();
		}
	}

	public void setupEntry(){

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load ("Graphics/UI/anim/title.bytes");
		m_baseObj.changeSeq2 (0, 1, false);
		m_baseObj.setTransXYZ (0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj (this);

		// The label at x -160 and the input box at x 128 share y 40. The name text is parented to
		// the box, and checkTouchName hit-tests the box.
		m_userNameObj = new SS5AnimeObj ();
		m_userNameObj.load ("Graphics/UI/anim/title.bytes");
		m_userNameObj.changeSeq2 (10, 0, false);
		m_userNameObj.setTransXYZ (-160.0f, 40.0f, 0.0f);
		m_userNameObj.setParentObj (this);

		m_userNameBaseObj = new SS5AnimeObj ();
		m_userNameBaseObj.load ("Graphics/UI/anim/title.bytes");
		m_userNameBaseObj.changeSeq2 (1, 0, false);
		m_userNameBaseObj.setTransXYZ (128.0f, 40.0f, 0.0f);
		m_userNameBaseObj.setParentObj (this);

		m_buttonCount = 1;
		m_buttonObj = new MenuButtonObj[m_buttonCount];
		m_buttonObj [0] = new MenuButtonObj ();
		m_buttonObj [0].load ("Graphics/UI/anim/title.bytes");
		m_buttonObj [0].setTransXYZ (0.0f, -128.0f, 0.0f);
		m_buttonObj [0].changeSeq(3);
		m_buttonObj [0].setSize (280.0f, 70.0f);
		m_buttonObj [0].regist ("決定");
		m_buttonObj [0].setParentObj (this);


		FontObj fontObj = null;
		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, 120.0f, 0.0f);
		fontObj.setSize(32);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("ユーザー名を入力してください。");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		fontObj = new FontObj ();
		// This note is left-aligned from x -300 and contains a line break, so it spans two lines.
		fontObj.setTransXYZ(-300.0f, -24.0f, 0.0f);
		fontObj.setSize(20);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("※ユーザー名は最大8文字です。それ以上の文字は削除されます。\n※ユーザー名は後で変更することができます。");
		fontObj.setPlacement(FontObj.PLACE.LEFT);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		// The name text starts from m_name, which is empty on a fresh instance.
		m_nameFontObj = new FontObj ();
		m_nameFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_nameFontObj.setSize(26);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.text(m_name);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_userNameBaseObj);

	}

	public void setupResult(){
		
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load ("Graphics/UI/anim/title.bytes");
		m_baseObj.changeSeq2 (0, 2, false);
		m_baseObj.setTransXYZ (0.0f, -48.0f, 0.0f);
		m_baseObj.setParentObj (this);

		m_titleObj = new SS5AnimeObj[3];
		m_fontBaseObj = new SS5AnimeObj[3];
		m_registInfoFontObj = new FontObj[3];
		// Row i sits at y 80 - i*90, which gives 80, -10 and -100. Each row has a label using
		// sequence index i, a box at x 128, and a text parented to that box.
		for(int i = 0; i < 3; i ++){
			m_titleObj [i] = new SS5AnimeObj ();
			m_titleObj [i].load ("Graphics/UI/anim/title.bytes");
			m_titleObj [i].changeSeq2 (10, i, false);
			m_titleObj [i].setTransXYZ (-160.0f, 80.0f - (i * 90), 0.0f);
			m_titleObj [i].setParentObj (this);

			m_fontBaseObj [i] = new SS5AnimeObj ();
			m_fontBaseObj [i].load ("Graphics/UI/anim/title.bytes");
			m_fontBaseObj [i].changeSeq2 (1, 0, false);
			m_fontBaseObj [i].setTransXYZ (128.0f, 80.0f - (i * 90), 0.0f);
			m_fontBaseObj [i].setParentObj (this);

			m_registInfoFontObj[i] = new FontObj ();
			m_registInfoFontObj[i].setTransXYZ(0.0f, 2.0f, 0.0f);
			m_registInfoFontObj[i].setSize(26);
			m_registInfoFontObj[i].setColor(1.0f, 1.0f, 1.0f, 1.0f);
			// Row 0 shows UserInfo.NAME, row 1 UserInfo.OPEN_ID and row 2 UserInfo.CLOSE_ID.
			if (i == 0) {
				m_registInfoFontObj[i].text(UserInfo.NAME);
			} else if (i == 1) {
				m_registInfoFontObj[i].text(UserInfo.OPEN_ID);
			} else if (i == 2) {
				m_registInfoFontObj[i].text(UserInfo.CLOSE_ID);
			}
			m_registInfoFontObj[i].setPlacement(FontObj.PLACE.CENTER);
			m_registInfoFontObj[i].setParentObj(m_fontBaseObj[i]);
		}
		// Two buttons side by side, at x -240 and x 240, both at y -240.
		m_buttonCount = 2;
		m_buttonObj = new MenuButtonObj[m_buttonCount];
		m_buttonObj[0] = new MenuButtonObj();
		m_buttonObj[0].load("Graphics/UI/anim/title.bytes");
		m_buttonObj[0].setTransXYZ(-240.0f, -240.0f, 0.0f);
		m_buttonObj[0].changeSeq(8);
		m_buttonObj[0].setSize(280.0f, 70.0f);
		m_buttonObj[0].regist("メール");
		m_buttonObj[0].setParentObj(this);
		m_buttonObj[1] = new MenuButtonObj();
		m_buttonObj[1].load("Graphics/UI/anim/title.bytes");
		m_buttonObj[1].setTransXYZ(240.0f, -240.0f, 0.0f);
		m_buttonObj[1].changeSeq(9);
		m_buttonObj[1].setSize(280.0f, 70.0f);
		m_buttonObj[1].regist("チュートリアル");
		m_buttonObj[1].setParentObj(this);

		FontObj fontObj = null;

		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, 176.0f, 0.0f);
		fontObj.setSize(28);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("ユーザー登録完了しました!");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, 140.0f, 0.0f);
		fontObj.setSize(22);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("※ユーザーIDとサポートIDは絶対に忘れたり、他人に教えたりしないでください。");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, -36.0f, 0.0f);
		fontObj.setSize(16);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("フレンドの募集等で使います。");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		// This caption is parented to row text 1, so it sits 36 below the OPEN_ID value and moves
		// with it. The next caption does the same for row 2.
		fontObj.setParentObj (m_registInfoFontObj[1]);
		m_fontList.Add (fontObj);

		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, -36.0f, 0.0f);
		fontObj.setSize(16);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("お問合せ等で使用します。");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (m_registInfoFontObj[2]);
		m_fontList.Add (fontObj);
	}

	public bool checkTouchName(){
		if(m_userNameBaseObj == null){
			return false;
		}
		// m03 and m13 are the translation x and y of the box's matrix, where the 256 by 70
		// rectangle is checked. This returns false until setupEntry creates the box, and also
		// after only setupResult.
		if(StTouch.touchRectTrigger(0, m_userNameBaseObj.getMatrix().m03, m_userNameBaseObj.getMatrix().m13, 256.0f, 70.0f)){
			return true;
		}
		return false;
	}

	public void setName(string name){
		// Without setupEntry there is no name text, so the value is not stored either.
		if(m_nameFontObj == null){
			return;
		}
		string tmpStr = string.Empty;
		// Names of 8 or more characters keep their first 8, and shorter ones are kept: a
		// 10-character name becomes its first 8, a 5-character name is unchanged. name must not be
		// null.
		if(name.Length >= 8){
			tmpStr = name.Substring(0, 8);
		}
		else{
			tmpStr = name;
		}
		m_name = tmpStr;
		m_nameFontObj.text(m_name);
	}

	public string getName(){
		return m_name;
	}
}
