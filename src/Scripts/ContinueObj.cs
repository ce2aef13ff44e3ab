/*
 * Builds and runs a panel for taking over an existing account, with two layouts. setupEntry lays
 * out three labelled input boxes (user ID, support ID, code) and one button. setupResult lays out
 * a success screen that shows UserInfo.NAME and has one button. After a setup call, exec and draw
 * walk every child that setup created and skip the null ones. A caller polls the checkTouch
 * methods, passes typed text to the set methods, which keep at most 10 characters, and reads it
 * back with the get methods; exit unregisters the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinueEntryObj : BaseObj{

	/// <summary>
	/// Number of live entries in m_buttonObj. It stays 0 until a setup method runs, which keeps the
	/// exec, draw and exit loops from indexing the still-null array.
	/// </summary>
	protected int m_buttonCount;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_userIDObj;
	protected SS5AnimeObj m_userIDBaseObj;
	protected SS5AnimeObj m_supportIDObj;
	protected SS5AnimeObj m_supportIDBaseObj;
	protected SS5AnimeObj m_codeObj;
	protected SS5AnimeObj m_codeBaseObj;
	protected MenuButtonObj[] m_buttonObj;
	protected SS5AnimeObj[] m_titleObj;
	protected SS5AnimeObj[] m_fontBaseObj;
	protected FontObj m_userIDFontObj;
	protected FontObj m_supportIDFontObj;
	protected FontObj m_codeFontObj;
	protected FontObj[] m_registInfoFontObj;

	/// <summary>
	/// Held text for the three fields. They start empty, setupEntry seeds the on-screen texts from
	/// them, and the set methods store only truncated values here.
	/// </summary>
	protected string m_userID = string.Empty;
	protected string m_supportID = string.Empty;
	protected string m_code = string.Empty;

	/// <summary>
	/// Free text lines created by the setup methods. Entries are only ever added, so calling a
	/// setup method again appends to whatever is already in the list.
	/// </summary>
	protected List<FontObj> m_fontList = new List<FontObj>();

	public ContinueEntryObj(){
	
	}
	public override void init(){
		
	}                 
	public override void exec(){
		// Children are attached to this object or to one another with setParentObj, so this
		// object's calcMatrix is called before any child's exec.
		calcMatrix ();
		
		if(m_baseObj != null){
			m_baseObj.exec();
		}
		if(m_userIDObj != null){
			m_userIDObj.exec();
		}
		if(m_userIDBaseObj != null){
			m_userIDBaseObj.exec();
		}
		if(m_supportIDObj != null){
			m_supportIDObj.exec();
		}
		if(m_supportIDBaseObj != null){
			m_supportIDBaseObj.exec();
		}
		if(m_codeObj != null){
			m_codeObj.exec();
		}
		if(m_codeBaseObj != null){
			m_codeBaseObj.exec();
		}
		// The loop is bounded by m_buttonCount rather than by the array length, so before any
		// setup the null m_buttonObj is never indexed.
		for(int i = 0; i < m_buttonCount; i ++){
			if(m_buttonObj[i] != null){
				m_buttonObj[i].exec ();
			}
		}
		// This class never assigns m_titleObj, m_fontBaseObj or m_registInfoFontObj, so their null
		// checks skip these fixed three-element loops. If they are ever assigned, each must hold
		// three non-null entries, because elements are not checked.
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
		// Free texts run after the boxes and buttons, and the field texts run last, so each text
		// parented to a box is executed after its parent.
		for(int i = 0; i < m_fontList.Count; i ++){
			m_fontList[i].exec();
		}
		if(m_userIDFontObj != null){
			m_userIDFontObj.exec();
		}
		if(m_supportIDFontObj != null){
			m_supportIDFontObj.exec();
		}
		if(m_codeFontObj != null){
			m_codeFontObj.exec();
		}
		if(m_registInfoFontObj != null){
			for(int i = 0; i < 3; i ++){
				m_registInfoFontObj[i].exec();
			}
		}
	}

	public override void draw(){
		
		// Same order as exec: background and box sprites first, then buttons, then every text, so
		// each text is drawn after the box it sits on.
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		if(m_userIDObj != null){
			m_userIDObj.draw();
		}
		if(m_userIDBaseObj != null){
			m_userIDBaseObj.draw();
		}
		if(m_supportIDObj != null){
			m_supportIDObj.draw();
		}
		if(m_supportIDBaseObj != null){
			m_supportIDBaseObj.draw();
		}
		if(m_codeObj != null){
			m_codeObj.draw();
		}
		if(m_codeBaseObj != null){
			m_codeBaseObj.draw();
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
		if(m_userIDFontObj != null){
			m_userIDFontObj.draw();
		}
		if(m_supportIDFontObj != null){
			m_supportIDFontObj.draw();
		}
		if(m_codeFontObj != null){
			m_codeFontObj.draw();
		}
		if(m_registInfoFontObj != null){
			for(int i = 0; i < 3; i ++){
				m_registInfoFontObj[i].draw();
			}
		}
	}
	public override void exit(){
		// Every button a setup call creates is registered with regist, so each one is unregistered
		// here. With no setup call, m_buttonCount is 0 and nothing runs.
		for(int i = 0; i < m_buttonCount; i ++){
			m_buttonObj[i].registOut();
		}
	}

	public void setupEntry(){

		// The background is placed at y -364 with setTransTopXYZ. The confirm button is parented
		// to this background, not to the panel, so the button's y of -192 is relative to it.
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load ("Graphics/UI/anim/title.bytes");
		m_baseObj.changeSeq2 (0, 2, false);
		m_baseObj.setTransTopXYZ (0.0f, -364.0f, 0.0f);
		m_baseObj.setParentObj (this);

		// Row heights shared by each label and its box. Index 0 is the user ID row, 1 the support
		// ID row and 2 the code row, so the code row sits highest at -260.
		float[] offsetY = new float[]{
			-352.0f,
			-436.0f,
			-260.0f
		};

		// Each row pairs a label sprite at x -160 with an input box sprite at x 128. The
		// checkTouch methods hit-test the box, not the label.
		m_userIDObj = new SS5AnimeObj();
		m_userIDObj.load ("Graphics/UI/anim/title.bytes");
		m_userIDObj.changeSeq2 (10, 1, false);
		m_userIDObj.setTransTopXYZ (-160.0f, offsetY[0], 0.0f);
		m_userIDObj.setParentObj (this);

		m_userIDBaseObj = new SS5AnimeObj();
		m_userIDBaseObj.load ("Graphics/UI/anim/title.bytes");
		m_userIDBaseObj.changeSeq2 (1, 0, false);
		m_userIDBaseObj.setTransTopXYZ (128.0f, offsetY[0], 0.0f);
		m_userIDBaseObj.setParentObj (this);

		m_supportIDObj = new SS5AnimeObj();
		m_supportIDObj.load ("Graphics/UI/anim/title.bytes");
		m_supportIDObj.changeSeq2 (10, 2, false);
		m_supportIDObj.setTransTopXYZ (-160.0f, offsetY[1], 0.0f);
		m_supportIDObj.setParentObj (this);
		
		m_supportIDBaseObj = new SS5AnimeObj();
		m_supportIDBaseObj.load ("Graphics/UI/anim/title.bytes");
		m_supportIDBaseObj.changeSeq2 (1, 0, false);
		m_supportIDBaseObj.setTransTopXYZ (128.0f, offsetY[1], 0.0f);
		m_supportIDBaseObj.setParentObj (this);

		m_codeObj = new SS5AnimeObj();
		m_codeObj.load ("Graphics/UI/anim/title.bytes");
		m_codeObj.changeSeq2 (10, 3, false);
		m_codeObj.setTransTopXYZ (-160.0f, offsetY[2], 0.0f);
		m_codeObj.setParentObj (this);
		
		m_codeBaseObj = new SS5AnimeObj();
		m_codeBaseObj.load ("Graphics/UI/anim/title.bytes");
		m_codeBaseObj.changeSeq2 (1, 0, false);
		m_codeBaseObj.setTransTopXYZ (128.0f, offsetY[2], 0.0f);
		m_codeBaseObj.setParentObj (this);

		m_buttonCount = 1;
		m_buttonObj = new MenuButtonObj[m_buttonCount];
		m_buttonObj [0] = new MenuButtonObj ();
		m_buttonObj [0].load ("Graphics/UI/anim/title.bytes");
		m_buttonObj [0].setTransXYZ (0.0f, -192.0f, 0.0f);
		m_buttonObj [0].changeSeq(3);
		m_buttonObj [0].setSize (280.0f, 70.0f);
		m_buttonObj [0].regist ("決定");
		m_buttonObj [0].setParentObj (m_baseObj);

		FontObj fontObj = null;
		fontObj = new FontObj ();
		fontObj.setTransTopXYZ(0.0f, -160.0f, 0.0f);
		fontObj.setSize(28);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("引継コードとユーザーID、サポートIDを入力してください。");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		// Field texts are parented to their boxes with a y offset of 2. They start with the
		// currently held values, which are empty on a fresh instance.
		m_userIDFontObj = new FontObj ();
		m_userIDFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_userIDFontObj.setSize(26);
		m_userIDFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_userIDFontObj.text(m_userID);
		m_userIDFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_userIDFontObj.setParentObj(m_userIDBaseObj);

		m_supportIDFontObj = new FontObj ();
		m_supportIDFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_supportIDFontObj.setSize(26);
		m_supportIDFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_supportIDFontObj.text(m_supportID);
		m_supportIDFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_supportIDFontObj.setParentObj(m_supportIDBaseObj);

		m_codeFontObj = new FontObj ();
		m_codeFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_codeFontObj.setSize(26);
		m_codeFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_codeFontObj.text(m_code);
		m_codeFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_codeFontObj.setParentObj(m_codeBaseObj);
	}

	public void setupResult(){

		// The result layout replaces the background, the user ID label and box, and the button. It
		// leaves the support ID and code objects untouched; on a fresh instance those stay null
		// and are skipped.
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load ("Graphics/UI/anim/title.bytes");
		m_baseObj.changeSeq2 (0, 1, false);
		m_baseObj.setTransXYZ (0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj (this);

		m_userIDObj = new SS5AnimeObj ();
		m_userIDObj.load ("Graphics/UI/anim/title.bytes");
		m_userIDObj.changeSeq2 (10, 0, false);
		m_userIDObj.setTransXYZ (0.0f, 52.0f, 0.0f);
		m_userIDObj.setParentObj (this);
		
		m_userIDBaseObj = new SS5AnimeObj();
		m_userIDBaseObj.load ("Graphics/UI/anim/title.bytes");
		m_userIDBaseObj.changeSeq2 (1, 0, false);
		m_userIDBaseObj.setTransXYZ (0.0f, 0.0f, 0.0f);
		m_userIDBaseObj.setParentObj (this);
		
		m_userIDFontObj = new FontObj ();
		m_userIDFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_userIDFontObj.setSize(26);
		m_userIDFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// In this layout the user ID box shows UserInfo.NAME, not m_userID.
		m_userIDFontObj.text(UserInfo.NAME);
		m_userIDFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_userIDFontObj.setParentObj(m_userIDBaseObj);

		FontObj fontObj = null;
		fontObj = new FontObj ();
		fontObj.setTransXYZ(0.0f, 112.0f, 0.0f);
		fontObj.setSize(30);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text("ログインに成功しました!");
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj (this);
		m_fontList.Add (fontObj);

		m_buttonCount = 1;
		m_buttonObj = new MenuButtonObj[m_buttonCount];
		m_buttonObj [0] = new MenuButtonObj ();
		m_buttonObj [0].load ("Graphics/UI/anim/title.bytes");
		m_buttonObj [0].setTransXYZ (0.0f, -112.0f, 0.0f);
		m_buttonObj [0].changeSeq(4);
		m_buttonObj [0].setSize (280.0f, 70.0f);
		m_buttonObj [0].regist ("ホームへ");
		m_buttonObj [0].setParentObj (this);
	}

	public bool checkTouchUserID(){
		if(m_userIDBaseObj == null){
			return false;
		}
		// m03 and m13 are the translation x and y of the box's matrix, so the 256 by 70 touch
		// rectangle follows the box wherever its parents place it.
		if(StTouch.touchRectTrigger(0, m_userIDBaseObj.getMatrix().m03, m_userIDBaseObj.getMatrix().m13, 256.0f, 70.0f)){
			return true;
		}
		return false;
	}

	public void setUserID(string userID){
		// Without a setup call there is no text object, so the value is dropped and m_userID is
		// not changed.
		if(m_userIDFontObj == null){
			return;
		}
		string tmpStr = string.Empty;
		// Input of 11 or more characters is cut to its first 10, and shorter input is kept as is,
		// so the stored value never exceeds 10 characters. A 12-character ID keeps characters 0 to
		// 9; a 10-character ID is kept whole. userID must not be null, because its Length is read
		// directly.
		if(userID.Length >= 11){
			tmpStr = userID.Substring(0, 10);
		}
		else{
			tmpStr = userID;
		}
		m_userID = tmpStr;
		m_userIDFontObj.text(m_userID);
	}

	public string getUserID(){
		return m_userID;
	}

	public bool checkTouchSupportID(){
		if(m_supportIDBaseObj == null){
			return false;
		}
		if(StTouch.touchRectTrigger(0, m_supportIDBaseObj.getMatrix().m03, m_supportIDBaseObj.getMatrix().m13, 256.0f, 70.0f)){
			return true;
		}
		return false;
	}


	public void setSupportID(string supportID){
		// This also returns early after only setupResult, because that layout never creates the
		// support ID text.
		if(m_supportIDFontObj == null){
			return;
		}
		string tmpStr = string.Empty;
		// Same 10-character cap as setUserID.
		if(supportID.Length >= 11){
			tmpStr = supportID.Substring(0, 10);
		}
		else{
			tmpStr = supportID;
		}
		m_supportID = tmpStr;
		m_supportIDFontObj.text(m_supportID);
	}

	public string getSupportID(){
		return m_supportID;
	}


	public bool checkTouchCode(){
		if(m_codeBaseObj == null){
			return false;
		}
		if(StTouch.touchRectTrigger(0, m_codeBaseObj.getMatrix().m03, m_codeBaseObj.getMatrix().m13, 256.0f, 70.0f)){
			return true;
		}
		return false;
	}
	
	
	public void setCode(string code){
		// Returns early unless setupEntry has created the code text.
		if(m_codeFontObj == null){
			return;
		}
		string tmpStr = string.Empty;
		// Same 10-character cap: a 16-character code is stored and shown as its first 10
		// characters.
		if(code.Length >= 11){
			tmpStr = code.Substring(0, 10);
		}
		else{
			tmpStr = code;
		}
		m_code = tmpStr;
		m_codeFontObj.text(m_code);
	}
	
	public string getCode(){
		return m_code;
	}
}
