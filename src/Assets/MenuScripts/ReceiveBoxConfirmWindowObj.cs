/*
 * Shows a modal confirmation window for receiving items in bulk. open picks one of four layouts
 * from the ReceiveOrderInfo, builds the dimming filter, window animation, texts and buttons, and
 * sets the scale to zero. Each exec call grows the scale until it is full size, then wakes the
 * sleeping buttons; exec and draw then handle the filter, window, buttons and texts in the same
 * order. open and close pass the same key string to the button and scroll managers through
 * buttonScrollControl, so every open has to be paired with a close.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReceiveBoxConfirmWindowObj : BaseObj
{
	/// <summary>
	/// 0 while the window is zooming in, 1 once it is full size; open sets it back to 0.
	/// </summary>
	public int m_phase;
	/// <summary>
	/// Added to both scale axes on each exec call: 0.3, 0.6, 0.9, then 1.2, which is clamped to
	/// 1.0, so the window is fully open on the fourth call.
	/// </summary>
	public float m_openSpeed = 0.3f;  // 開く速度

	/// <summary>
	/// Created by open but never given this object as parent, so it stays full size while the
	/// window zooms.
	/// </summary>
	protected TexObj m_filterObj;
	public SS5AnimeObj m_windowObj;
	/// <summary>
	/// Buttons are created asleep in open, woken by exec when the zoom ends, and unregistered by
	/// exit and close; open adds to this list without clearing it.
	/// </summary>
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();
	public List<FontObj> m_fontList;
	public FontObj m_fontObj;

	// ------------------------------------------------
	// 初期化処理
	// ------------------------------------------------
	public override void init(){}
	// ------------------------------------------------
	// 実行
	// ------------------------------------------------
	public override void exec()
	{
		switch( m_phase )
		{
		case 0: // 拡大中
			// Only x is tested because x and y always grow by the same step; both are clamped so
			// no overshoot is kept.
			m_scale.x += m_openSpeed; m_scale.y += m_openSpeed; if( m_scale.x >= 1.0f ){ m_scale.x = 1.0f; m_scale.y = 1.0f;
				 // Buttons stay asleep during the zoom, so they cannot be pressed until the window
				 // is full size.
				 for( int i=0; i<m_buttonListObj.Count; i++ ){ m_buttonListObj[i].sleep(false); }
				 m_phase++; }; break;
		case 1: // 動作中
			// 拡大縮小することはない
			break;
		}
		// Runs after the scale change, so this frame's scale is the one used.
		calcMatrix();

		// フィルタ
		if( m_filterObj != null ){ m_filterObj.exec(); }
		// ウィンドウ
		if( m_windowObj != null ){ m_windowObj.exec(); }

		for( int i=0; i<m_buttonListObj.Count; i++ ){ m_buttonListObj[i].exec(); }
		if( m_fontObj != null ){ m_fontObj.exec(); }
		if( m_fontList != null ){ for( int i=0; i<m_fontList.Count; i++ ){ m_fontList[i].exec(); } }
	}
	// ------------------------------------------------
	// 描画
	// ------------------------------------------------
	public override void draw()
	{
		// フィルタ
		if( m_filterObj != null ){ m_filterObj.draw(); }
		// ウィンドウ
		if( m_windowObj != null ){ m_windowObj.draw(); }

		for( int i=0; i<m_buttonListObj.Count; i++ ){ m_buttonListObj[i].draw(); }
		if( m_fontObj != null ){ m_fontObj.draw(); }
		if( m_fontList != null ){ for( int i=0; i<m_fontList.Count; i++ ){ m_fontList[i].draw(); } }
	}
	// ------------------------------------------------
	// 解放
	// ------------------------------------------------
	public override void exit()
	{
		// Releases only the buttons; close also gives the saved button and scroll lists back
		// through buttonScrollControl(false).
		for( int i=0; i<m_buttonListObj.Count; i++ ){ m_buttonListObj[i].registOut(); }
	}

	/// <summary>
	/// Branch order matters: the over-limit check runs first whatever m_execCount is; the sphere
	/// check and the "nothing to receive" message apply only when m_execCount is 0; anything else
	/// gets the normal bulk confirmation. Two-button layouts put cancel at x=128 and confirm at
	/// x=-128.
	/// </summary>
	public void open( ReceiveOrderInfo info )
	{
		// ボタンのみを操作不可にする
		buttonScrollControl(true);

		// フィルタ
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		// The 1x1 texture is stretched to 1136 by 900 and tinted black at 0.4 alpha, dimming what
		// lies behind the window.
		m_filterObj.setScaleXYZ(1136.0f,900.0f,0);
		m_filterObj.setColor(0,0,0,0.4f);
		m_filterObj.setCentering(true);


		// ウィンドウ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);

		m_fontList = new List<FontObj>();

		FontObj obj = null;
		MenuButtonObj buttonObj;

		// Items over the limit can still be received here, so this layout shows both cancel and
		// confirm.
		if( info.checkOverItem() )
		{
			obj= new FontObj();
			obj.setTransXYZ(0,144,-1);
			obj.setPlacement(FontObj.PLACE.CENTER);
			obj.setParentObj(this);
			obj.setSize(24);
			obj.setColor(1,1,1,1);
			obj.text("上限を超えて受け取ってもよろしいですか？");
			m_fontList.Add(obj);

			obj= new FontObj();
			obj.setTransXYZ(0,112,-1);
			obj.setPlacement(FontObj.PLACE.CENTER);
			obj.setParentObj(this);
			obj.setSize(22);
			obj.setColor(1,1,0,1);
			obj.text("※上限を超えて受け取ったものは消滅します。");
			m_fontList.Add(obj);

			string text = string.Empty;
			// Rises by 12 for each listed line, so the left-aligned list at x=-88 starts higher as
			// it grows: three flagged kinds give height 36.
			float height = 0.0f;
			// 一覧表示
			if( info.m_over_money == 1 )
			{
				text += "・ゴールド\n";
				height+=12.0f;
			}
			if( info.m_over_gacha_f == 1 )
			{
				text += "・フリーガチャP\n";
				height+=12.0f;
			}
			if( info.m_over_gacha_p == 1 )
			{
				text += "・バディガチャP\n";
				height+=12.0f;
			}
			if( info.m_over_water == 1 )
			{
				text += "・経験値の水\n";
				height+=12.0f;
			}
			if( info.m_over_crystal == 1 )
			{
				text += "・クリスタル\n";
				height+=12.0f;
			}
			if( info.m_over_item_sp == 1 )
			{
				text += "・特殊アイテム\n";
				height+=12.0f;
			}

			obj= new FontObj();
			obj.setTransXYZ(-88,height,-1);
			obj.setPlacement(FontObj.PLACE.LEFT);
			obj.setParentObj(this);
			obj.setSize(22);
			obj.setColor(1,1,1,1);
			obj.text(text);
			m_fontList.Add(obj);

			// キャンセルボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(128,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.RIGHT1_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("キャンセル");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);

			// はいボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(-128,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.LEFT1_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("決定");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);

		}
		else if( info.m_execCount == 0 && info.checkOverSphere() )
		{
			// エッグのスフィアついっぱいですか？
			obj= new FontObj();
			obj.setTransXYZ(0,40,-1);
			obj.setPlacement(FontObj.PLACE.CENTER);
			obj.setParentObj(this);
			obj.setSize(24);
			obj.setColor(1,1,1,1);
			obj.text("上限を超えるため受け取れません。");
			m_fontList.Add(obj);

			// キャンセルボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(0,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.CENTER2_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("キャンセル");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);
		}
		else if( info.m_execCount == 0 )
		{
			obj= new FontObj();
			obj.setTransXYZ(0,40,-1);
			obj.setPlacement(FontObj.PLACE.CENTER);
			obj.setParentObj(this);
			obj.setSize(24);
			obj.setColor(1,1,1,1);
			obj.text("受け取れるアイテムがありません。");
			m_fontList.Add(obj);

			// キャンセルボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(0,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.CENTER2_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("キャンセル");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);
		}
		else
		{
			// 通常
			obj= new FontObj();
			obj.setTransXYZ(0,40,-1);
			obj.setPlacement(FontObj.PLACE.CENTER);
			obj.setParentObj(this);
			obj.setSize(24);
			obj.setColor(1,1,1,1);
			obj.text("一括でアイテムを受取りますか？");
			m_fontList.Add(obj);

			// キャンセルボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(128,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.RIGHT1_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("キャンセル");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);

			// はいボタン
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(-128,-128,-0.1f);
			buttonObj.changeSeq(MenuButtonObj.SEQ_NO.LEFT1_2);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180.0f,80.0f);
			buttonObj.regist("決定");
			buttonObj.sleep(true);
			m_buttonListObj.Add(buttonObj);
		}

		// Resetting phase and scale makes the next exec calls zoom the window in from zero.
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	public void close()
	{
		for( int i=0; i<m_buttonListObj.Count; i++ )
		{
			m_buttonListObj[i].registOut();
		}
		// Runs after the buttons are unregistered, so the restored lists do not hold this window's
		// buttons.
		buttonScrollControl(false);
	}

	public void buttonScrollControl( bool flag )
	{
		// The order of calls on the same key string is keepList then reset when opening, and
		// restoreList, wake, then deleteList when closing.
		if( flag ){

			ButtonManager.sleepAll(true);
			ButtonManager.keepList("受け取り確認ウィンドウ用一時保存");
			ButtonManager.reset();
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("受け取り確認ウィンドウ用一時保存");
			ScrollManager.reset();

		}else{

			ButtonManager.restoreList("受け取り確認ウィンドウ用一時保存", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("受け取り確認ウィンドウ用一時保存");

			ScrollManager.restoreList("受け取り確認ウィンドウ用一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("受け取り確認ウィンドウ用一時保存");

		}

	}

}
