/**
 * @file	uAbilityWindowObj.cs
 * @brief	ユーザーアビリティウインドウ作成用基素材クラス
 * @date	2014/09/25
 * @date	2014/09/25		作成開始
 * @date	2014/10/07		分離してみる
 * @date	2014/11/12		アビリティリセットボタン追加
 */
using UnityEngine;
using System.Collections.Generic;

/*
 *******************************************************
 * class
 *******************************************************
 */
//! ユーザーアビリティウインドウ作成用基素材クラス
public class UAbilityWindowObj : BaseObj
{
	/*
	 *******************************************************
	 * const
	 *******************************************************
	 */
	public const string B_DECIDE = "UA決定";
	/// <summary>
	/// These strings are the names the buttons are registered under with regist, and close later
	/// undoes that registration. B_CLOSE is used by both openCLOSE and openRESET, so a caller that
	/// compares names cannot tell which of those two windows the close button came from.
	/// </summary>
	public const string B_CLOSE = "UA閉じる";
	public const string B_NO = "UAいいえ";
	public const string B_YES = "UAはい";
	public const string B_RESET = "UAリセット";

	//! ウインドウタイプ
	public enum TYPE
	{
		CLOSE = 0,						//!< だけ
		NO_YES = 1,						//!< NO,YES
		RESET = 2,
		/// <summary>
		/// MAX follows the last real entry, so its value, 3, is the number of window types.
		/// </summary>
		MAX
	};

	/*
	 *******************************************************
	 * public param
	 *******************************************************
	 */
	public int m_phase;											//!< 拡大用フェーズ

	//TexObj
	public TexObj m_filterObj;									//!< フィルター
	//SS5アニメ
	public SS5AnimeObj m_windowObj;								//!< ウィンドウ
	/// <summary>
	/// Only openRESET adds an icon here: the sphere icon next to the balance text.
	/// </summary>
	public List<SS5AnimeObj> m_iconListObj = new List<SS5AnimeObj>();							//!< アイコン
	//MenuButtonObj
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();						//!< ボタン
	//Font
	public List<FontObj> m_textListObj = new List<FontObj>();									//!< テキスト

	/*
	 *******************************************************
	 * public method
	 *******************************************************
	 */
	//! 初期化
	public override void init(){}
	/// <summary>
	/// Each call grows the window and then runs its parts in a fixed order. The parts are the
	/// filter, the window animation, the icons, the buttons and the text.
	/// </summary>
	public override void exec()
	{
		switch(m_phase){
			case 0:
				// Scale starts at 0 and rises 0.3 per call: 0.3, 0.6, 0.9, then 1.2. On that
				// fourth call it is clamped to 1.0 and the window counts as open.
				m_scale.x += 0.3f;
				m_scale.y += 0.3f;
				if( m_scale.x >= 1.0f ){
					m_scale.x = 1.0f;
					m_scale.y = 1.0f;
					// The open methods create every button disabled. Buttons become pressable only
					// here, once the zoom has finished.
					for( int i = 0; i < m_buttonListObj.Count; i++ ){ m_buttonListObj[i].enable(); }
					m_phase = 1;
				}
				break;
		}
		// This runs on every call, not only during the zoom, so the matrix always matches m_scale.
		// Children attached with setParentObj take their placement from it.
		calcMatrix();


		//TexObj
		if( m_filterObj != null ){ m_filterObj.exec(); }

		//SS5アニメ
		if( m_windowObj != null ){ m_windowObj.exec(); }
		for( int i = 0; i < m_iconListObj.Count; i++ ){ m_iconListObj[i].exec(); }

		//MenuButtonObj
		for( int i = 0; i < m_buttonListObj.Count; i++ ){ m_buttonListObj[i].exec(); }

		//Font
		for( int i = 0; i < m_textListObj.Count; i++ ){ m_textListObj[i].exec(); }
	}
	/// <summary>
	/// Children draw in the same order exec runs them. Text sits at z -1 and buttons at z -0.1.
	/// </summary>
	public override void draw()
	{
		//TexObj
		if( m_filterObj != null ){ m_filterObj.draw(); }

		//SS5アニメ
		if( m_windowObj != null ){ m_windowObj.draw(); }
		for( int i = 0; i < m_iconListObj.Count; i++ ){ m_iconListObj[i].draw(); }

		//MenuButtonObj
		for( int i = 0; i < m_buttonListObj.Count; i++ ){ m_buttonListObj[i].draw(); }

		//Font
		for( int i = 0; i < m_textListObj.Count; i++ ){ m_textListObj[i].draw(); }
	}
	/// <summary>
	/// Nothing is released here; teardown goes through close and delete.
	/// </summary>
	public override void exit(){}

	//! オープン（CLOSE）
	public void openCLOSE(string str, Vector2 offset)
	{
		//TexObj
		m_filterObj = new TexObj();
		// A 1x1 white texture is scaled to 1136x900 and tinted black at 40% alpha to dim the
		// screen. It is never given this object as parent, so the zoom does not scale it.
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		//SS5アニメ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load( "Graphics/UI/anim/log.bytes" );
		m_windowObj.setTransXYZ(offset.x, offset.y, 0);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		int cnt = 0;
		int len = str.Length;
		// Counts the newlines in str so the text can be moved up 12 units per extra line.
		for( int i = 0; i < len; i++ ){ if( str[i] == '\n' ){ cnt++; } }
		//Font
		FontObj fontObj = null;
		fontObj = new FontObj();
		// With one newline (two lines), the text sits at offset.y + 76.
		fontObj.setTransXYZ(offset.x, offset.y + 64 + 12 * cnt, -1);
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj(this);
		fontObj.setSize(24);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.setShadow(FontObj.SHADOW.EDGE);
		fontObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		fontObj.text(str);
		m_textListObj.Add(fontObj);
		//MenuButtonObj
		MenuButtonObj buttonObj = null;
		buttonObj = new MenuButtonObj();
		buttonObj.load( "Graphics/UI/anim/common.bytes" );
		// The close button sits 128 units below the window centre.
		buttonObj.setTransXYZ(offset.x, offset.y + -128, -0.1f);
		buttonObj.changeSeq(15);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist(B_CLOSE);
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);
		//
		m_phase = 0;
		// Phase 0 at scale 0 makes exec start the zoom from nothing.
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	//! オープン（NO_YES）
	public void openN_Y(string str, Vector2 offset)
	{
		// The dimming filter is built only when the window is centred at (0,0). For any other
		// offset, no filter is created and m_filterObj keeps whatever it held before.
		if( offset == new Vector2(0,0) )
		{
			//TexObj
			m_filterObj = new TexObj();
			m_filterObj.load("Graphics/Image/white01.png");
			m_filterObj.setSize(1, 1);
			m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
			m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
			m_filterObj.setCentering(true);
		}
		//SS5アニメ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load( "Graphics/UI/anim/log.bytes" );
		m_windowObj.setTransXYZ(offset.x, offset.y, 0);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		int cnt = 0;
		int len = str.Length;
		for( int i = 0; i < len; i++ ){ if( str[i] == '\n' ){ cnt++; } }
		//Font
		FontObj fontObj = null;
		fontObj = new FontObj();
		fontObj.setTransXYZ(offset.x, offset.y + 64 + 12 * cnt, -1);
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj(this);
		fontObj.setSize(24);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.setShadow(FontObj.SHADOW.EDGE);
		fontObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		fontObj.text(str);
		m_textListObj.Add(fontObj);
		//MenuButtonObj
		MenuButtonObj buttonObj = null;
		buttonObj = new MenuButtonObj();
		buttonObj.load( "Graphics/UI/anim/userability.bytes" );
		// NO goes 128 units to the right and YES 128 to the left. Both share a row 128 units below
		// the centre.
		buttonObj.setTransXYZ(offset.x  + 128, offset.y + -128, -0.1f);
		buttonObj.changeSeq2(5, 2);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist(B_NO);
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);
		buttonObj = new MenuButtonObj();
		buttonObj.load( "Graphics/UI/anim/userability.bytes" );
		buttonObj.setTransXYZ(offset.x + -128, offset.y + -128, -0.1f);
		buttonObj.changeSeq2(5, 3);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist(B_YES);
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);
		//
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	//! オープン（RESET）
	public void openRESET()
	{
		//TexObj
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);
		//SS5アニメ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load( "Graphics/UI/anim/log.bytes" );
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		//Font
		FontObj fontObj = null;
		fontObj = new FontObj();
		// openRESET takes no offset. The window keeps its default position, and all of its parts
		// use fixed coordinates.
		fontObj.setTransXYZ(0, 160, -1);
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj(this);
		fontObj.setSize(24);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.setShadow(FontObj.SHADOW.EDGE);
		fontObj.setShadowColor(0.2f, 0.2f, 0.2f, 1.0f);
		fontObj.text("スフィアを");
		// textAdd appends to the text set above, so the count can be shown in red inside the white
		// sentence.
		fontObj.textAdd("１", Color.red);
		fontObj.textAdd("個消費して\nボードの開放をリセットします。", Color.white);
		m_textListObj.Add(fontObj);
		fontObj = new FontObj();
		fontObj.setTransXYZ(0, 96 , -1);
		fontObj.setPlacement(FontObj.PLACE.CENTER);
		fontObj.setParentObj(this);
		fontObj.setSize(22);
		fontObj.setColor(1.0f, 1.0f, 0.0f, 1.0f);
		// The smaller yellow note sits 64 units below the main message.
		fontObj.text("※無償スフィアが優先して消費され、\nセットされているアビリティも全て外します。");
		m_textListObj.Add(fontObj);
		//MenuButtonObj
		MenuButtonObj buttonObj = null;
		buttonObj = new MenuButtonObj();
		buttonObj.load( "Graphics/UI/anim/userability.bytes" );
		buttonObj.setTransXYZ(0, -160, -0.1f);
		buttonObj.changeSeq2(5, 1);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist(B_CLOSE);
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);
		buttonObj = new MenuButtonObj();
		buttonObj.load( "Graphics/UI/anim/userability.bytes" );
		buttonObj.setTransXYZ(0, -16, -0.1f);
		buttonObj.changeSeq(6);
		buttonObj.setParentObj(this);
		buttonObj.setSize(256.0f, 80.0f);
		buttonObj.regist(B_RESET);
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);
		//
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
		//ユーザー情報から該当するフォームへ伝える
		int gem = 0, cnt = 1;
		SS5AnimeObj animeObj = new SS5AnimeObj();
		animeObj.load("Graphics/UI/anim/shop1.bytes");
		// The paid balance is shown only when the free balance is zero and the paid one is not. In
		// every other case, including both zero, the free balance is shown, with a different icon
		// frame for each choice.
		if( UserInfo.SPHERE_FREE == 0 && UserInfo.SPHERE_PAY != 0 ){
			gem = UserInfo.SPHERE_PAY;
			animeObj.changeSeq2(1, 0, false);
		}else{
			gem = UserInfo.SPHERE_FREE;
			animeObj.changeSeq2(1, 1, false);
		}
		int tmp = gem;
		// For gem = 1234, tmp goes 123, 12, 1, so cnt = 4. The icon then lands at x = -72 - 44 =
		// -116, moving left as the number gets longer.
		while( 10 <= tmp ){ tmp /= 10; cnt++; }
		animeObj.setTransXYZ(-72-cnt*11, -80, -1);
		animeObj.setParentObj(this);
		m_iconListObj.Add(animeObj);
		// Two texts share the anchor x = 11. The right-aligned "old →" and the left-aligned new
		// value meet there, so 1234 reads "1,234 → 1,233".
		if( 0 != gem ){
			fontObj = new FontObj();
			fontObj.setTransXYZ(11, -80, -1);
			fontObj.setPlacement(FontObj.PLACE.RIGHT);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			fontObj.text(gem.ToString("#,0")+" →");
			m_textListObj.Add(fontObj);
			fontObj = new FontObj();
			fontObj.setTransXYZ(11, -80, -1);
			fontObj.setPlacement(FontObj.PLACE.LEFT);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			// The red, reduced value appears only for a positive balance. A negative one is shown
			// unchanged in white.
			if( 0 < gem ){
				fontObj.setColor(1.0f, 0.0f, 0.0f, 1.0f);
				fontObj.text(" "+(gem-1).ToString("#,0"));
			}else{
				fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
				fontObj.text(" "+gem.ToString("#,0"));
			}
			m_textListObj.Add(fontObj);
		}else{
			fontObj = new FontObj();
			fontObj.setTransXYZ(0, -80, -1);
			fontObj.setPlacement(FontObj.PLACE.CENTER);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			fontObj.text("0");
			m_textListObj.Add(fontObj);
		}
		//
		m_phase = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
	//! クローズ  基本Objに自分が破棄される処理をしてもらう
	public void close()
	{
		// Buttons are unregistered before delete clears the list. Reversing the order would leave
		// them registered with nothing left to reach them.
		for( int i = 0; i < m_buttonListObj.Count; i++ ){ m_buttonListObj[i].registOut(); }
		delete();
	}
	//! 削除
	public void delete()
	{
		//TexObj
		m_filterObj = null;
		//SS5アニメ
		m_windowObj = null;
		// Clearing only drops the references; none of the children has exit called here.
		m_iconListObj.Clear();
		//MenuButtonObj
		m_buttonListObj.Clear();
		//Font
		m_textListObj.Clear();
	}
	//! オープン完了チェック
	public bool checkOpen()
	{
		// True only after exec has finished the zoom and before delete has run.
		if( null != m_windowObj && 0 != m_phase ){ return true; }
		return false;
	}
	//! クローズ完了チェック
	public bool checkClose()
	{
		// True after delete, and also before any open method has run.
		if( null == m_windowObj ){ return true; }
		return false;
	}
};
