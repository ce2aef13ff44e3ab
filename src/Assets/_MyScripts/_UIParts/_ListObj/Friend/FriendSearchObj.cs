/*
 * Builds the ID search panel: a frame holding the player's own ID, an input box showing the
 * entered code, a help line and a confirm button. setup must run before exec or draw, which call
 * every part without null checks. The owner polls checkCodeEnter for a tap on the input box,
 * passes the typed text in through setCode and reads it back with getCode. Only the confirm button
 * is registered, so exit unregisters only that.
 */
using UnityEngine;

public class FriendSearchObj : BaseObj
{
	protected SS5AnimeObj	m_baseObj;		
	protected SS5AnimeObj	m_yourIDObj;
	protected SS5AnimeObj	m_codeBaseObj;
	protected MenuButtonObj m_searchButtonObj;	
	protected FontObj		m_exFontObj;		//説明文
	protected FontObj		m_codeFontObj;		//キーボードで入力されたもの
	protected FontObj		m_myCodeFontObj;	//自分のコード
	/// <summary>
	/// Starts empty, so the input box shows no text until setCode supplies some.
	/// </summary>
	protected string		m_code = string.Empty;

	public FriendSearchObj()
	{

	}

	public override void init()
	{

	}

	public override void exec()
	{
		calcMatrix();	
		m_baseObj.exec();
		m_yourIDObj.exec();
		m_codeBaseObj.exec();
		m_searchButtonObj.exec();

		m_exFontObj.exec();
		m_codeFontObj.exec();
		m_myCodeFontObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
		m_codeBaseObj.draw();
		m_yourIDObj.draw();
		m_searchButtonObj.draw();
		m_exFontObj.draw();
		m_codeFontObj.draw();
		m_myCodeFontObj.draw();
	}

	public override void exit()
	{
		if(m_searchButtonObj != null){
			m_searchButtonObj.registOut();
		}
	}

	public void setup()
	{
		//フレーム
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/friend.bytes");
		m_baseObj.changeSeq2((int)UISequenceIdTbl.FRIEND.BASE, 0, false);
		// The frame sits 364 units (52 * 7) below the top edge; the other parts are placed
		// relative to it.
		m_baseObj.setTransTopXYZ(0, -52 * 7, 0.0f); 
		m_baseObj.setParentObj(this);

		//あなたの
		m_yourIDObj = new SS5AnimeObj();
		m_yourIDObj.load("Graphics/UI/anim/friend.bytes");
		m_yourIDObj.changeSeq2((int)UISequenceIdTbl.FRIEND.MYID, 0, false);
		m_yourIDObj.setTransXYZ(-96.0f, 64.0f, 0.0f);
		m_yourIDObj.setParentObj(m_baseObj);

		//名前コード枠
		m_codeBaseObj = new SS5AnimeObj();
		m_codeBaseObj.load("Graphics/UI/anim/friend.bytes");
		m_codeBaseObj.changeSeq2((int)UISequenceIdTbl.FRIEND.ID_BASE, 0, false);
		m_codeBaseObj.setTransXYZ(0, 0, 0.0f);
		m_codeBaseObj.setParentObj(m_baseObj);

		//入力された名前コード
		m_codeFontObj = new FontObj();
		// Copies the input frame's local position, 2 units higher and offset by -0.1 on z, with
		// the same parent as the frame.
		m_codeFontObj.setTransXYZ(m_codeBaseObj.getTrans().x, m_codeBaseObj.getTrans().y + 2.0f, m_codeBaseObj.getTrans().z - 0.1f);
		m_codeFontObj.setPlacement( FontObj.PLACE.CENTER );
		m_codeFontObj.setParentObj(m_baseObj);
		m_codeFontObj.setSize( 24 );
		m_codeFontObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_codeFontObj.text(m_code);

		//説明文
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ(0, 144, 0.0f);
		m_exFontObj.setPlacement( FontObj.PLACE.CENTER );
		m_exFontObj.setParentObj(m_baseObj);
		m_exFontObj.setSize( 24 );
		m_exFontObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_exFontObj.text("IDからユーザーを検索し、フレンド申請できます。");
		m_exFontObj.setShadow( FontObj.SHADOW.EDGE );
		m_exFontObj.setShadowColor( 0.0f, 0.0f, 0.0f, 1.0f );

		//自分のコード
		m_myCodeFontObj = new FontObj();
		m_myCodeFontObj.setTransXYZ(64.0f, 64.0f, 0.0f);
		m_myCodeFontObj.setPlacement( FontObj.PLACE.CENTER );
		m_myCodeFontObj.setParentObj(m_baseObj);
		m_myCodeFontObj.setSize( 28 );
		m_myCodeFontObj.setColor( 1.0f, 1.0f, 1.0f, 1.0f );
		m_myCodeFontObj.text(UserInfo.OPEN_ID);
		m_myCodeFontObj.setShadow( FontObj.SHADOW.EDGE );
		m_myCodeFontObj.setShadowColor( 0.0f, 0.0f, 0.0f, 1.0f );

		//決定
		m_searchButtonObj = new MenuButtonObj();
		m_searchButtonObj.load("Graphics/UI/anim/friend.bytes");
		m_searchButtonObj.changeSeq((int)UISequenceIdTbl.FRIEND.GID_OK);
		m_searchButtonObj.setTransXYZ(0, -128.0f, 0.0f);
		m_searchButtonObj.setParentObj(m_baseObj);
		m_searchButtonObj.setSize(192, 80);
		m_searchButtonObj.regist("コードOK");
	}

	public bool checkCodeEnter()
	{
		// Tests touch 0 against a 320 by 32 rect at the frame's world translation, read from its
		// matrix fields m03 and m13.
		if(StTouch.touchRectTriggerRelease(0, m_codeBaseObj.getMatrix().m03, m_codeBaseObj.getMatrix().m13, 320.0f, 32)){
			return true;
		}
		return false;
	}

	public void setCode(string code)
	{
		if(m_code == code){
			//同じコード入ったら再代入しない
			return;
		}

		m_code = code;
		m_codeFontObj.text(m_code);
	}
	public string getCode()
	{
		return m_code;
	}	
}
