/*
 * Two UI pieces built on BaseObj. MsgWindowObj shows a tutorial message box: open loads the base
 * and arrow animations, text creates the message object on first use and starts a new message, and
 * each frame a tap shows the full text at once. RarityObj draws a star frame built in its
 * constructor and, after setRare, one star per rarity point.
 */
using UnityEngine;


//! メッセージ表示画面
public class MsgWindowObj : BaseObj
{
	// 進行パターン
	protected int m_arrowPhase;

	// ベース表示
	protected SS5AnimeObj m_baseObj;

	// 矢印表示
	protected SS5AnimeObj m_arrowObj;

	// メッセージ表示
	protected MsgObj m_msgObj;


	// コンストラクタ
	public MsgWindowObj()
	{
	}


	// 初期化
	public override void init()
	{
	}
	
	
	// 毎フレーム
	public override void exec()
	{
		// The skip applies only while the message is still running and more than four characters
		// are visible, so a tap during the first four characters does nothing.
		if(m_msgObj != null && m_msgObj.isActive() && m_msgObj.getMsgShowLength() > 4 && StTouch.getTrigger(0)){
			m_msgObj.showAll();
		}
		
		calcMatrix();
		
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		if (m_arrowObj != null) {
			m_arrowObj.exec();
		}
		
		if(m_msgObj != null){
			m_msgObj.exec();	
		}
	}
	
	
	// 描画直前に実行
	public override void draw()
	{
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		// The arrow is drawn only while the message object reports isArrow; before text is first
		// called there is no message object, so no arrow is drawn.
		if (m_msgObj != null && m_msgObj.isArrow() && m_arrowObj != null) {
			m_arrowObj.draw();
		}
		if(m_msgObj != null){
			m_msgObj.draw();	
		}
	}
	
	
	// 終了必ず呼んでください
	public override void exit()
	{
	}


	public void open()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/tutorial.bytes");
		m_baseObj.changeSeq( (int)StTutorial.SEQ.BASE );
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0);
		m_baseObj.setUVSqueezeFlag( true, 1.0f );
		m_baseObj.setParentObj(this);

		m_arrowObj = new SS5AnimeObj();
		m_arrowObj.load("Graphics/UI/anim/tutorial.bytes");
		m_arrowObj.changeSeq( (int)StTutorial.SEQ.ARROW  );
		m_arrowObj.setTransXYZ(416.0f, -72.0f, 0);
		m_arrowObj.setParentObj(this);
	}

	public void close()
	{
		m_baseObj = null;
		m_msgObj = null;

	}


	public void text(string txt)
	{
		if(m_msgObj == null){
			m_msgObj = new MsgObj();
			// Created once and reused: later calls clear and restart the same object, setting the
			// colour to white and the arrow phase to 0.
			m_msgObj.setTransXYZ(-256, 64, 0);
			m_msgObj.setSize(26);
			m_msgObj.setParentObj(this);
		}
		m_msgObj.clear();
		m_msgObj.setColor(1,1,1,1);
		m_msgObj.start( txt );
		m_arrowPhase = 0;

	}

	public void textClear()
	{
		m_msgObj.clear();
	}


	public bool checkEndMsg()
	{
		if( m_msgObj == null ){
			return true;
		}
		// Returns true when no message object exists, and also once the message is no longer
		// active.
		return m_msgObj.isActive() == false;
	}



	// 矢印表示のON/OFF
	public void setArrowFlag(bool flag){
		if(m_msgObj == null){
			return;	
		}		
		m_msgObj.setArrowFlag( flag );
	}
};

//! 希少度画面表示クラス
public class RarityObj : BaseObj
{
	// 画像表示
	protected SsaObj m_baseObj;

	// 星表示
	protected System.Collections.Generic.List <SsaObj> m_starObjList = new System.Collections.Generic.List <SsaObj>();


	// コンストラクタ
	public RarityObj()
	{
		// セットアップ
		setup();
	}


	// 初期化
	public override void init()
	{
	}
	
	
	// 毎フレーム
	public override void exec()
	{
		calcMatrix();
		
		m_baseObj.exec();
		
		for (int i=0; i<m_starObjList.Count; ++i){
			m_starObjList [i].exec();
		}
	}
	
	
	// 描画直前に実行
	public override void draw()
	{
		m_baseObj.draw();
		for (int i=0; i<m_starObjList.Count; ++i){
			m_starObjList [i].draw();
		}	
	}
	
	
	// 終了必ず呼んでください
	public override void exit()
	{
	}

	// 1. セットアップ
	public void setup()
	{
		// ベース表示
		m_baseObj = new SsaObj();
		m_baseObj.load("Graphics/Ss3Res/common.bytes");
		m_baseObj.setTransXYZ(0.0f,0.0f,0);
		m_baseObj.changeSeq( (int)StCommonHitEffect.ANIME_SEQ.STAR_BASE );
		m_baseObj.setParentObj(this);
	}
	
	// レアリティを設置
	public void setRare(int num)
	{
		m_starObjList.Clear();
		m_starObjList = new System.Collections.Generic.List <SsaObj>();
		for (int i=0; i<num; ++i){
			SsaObj obj = new SsaObj();
			obj.load("Graphics/Ss3Res/common.bytes");
			// Stars are placed 27 units apart from x = -68; for num 3 they sit at -68, -41 and
			// -14, and num 0 or less leaves no stars.
			obj.setTransXYZ(-68+i*27, 0.0f, 0);
			obj.changeSeq( (int)StCommonHitEffect.ANIME_SEQ.STAR );
			obj.setParentObj(this);
			m_starObjList.Add(obj);
		}
	}
}
