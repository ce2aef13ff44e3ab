/*
 * Builds a modal level-up window that previews the level change and the sphere balance one
 * level-up would leave. When both sphere balances are zero or below, it builds a shorter window
 * with a cancel button and a purchase button instead. After setup, the window grows from scale 0
 * by m_openSpeed on each exec, and its buttons stay disabled until the scale reaches 1.
 * keepButtonScroll(true) parks the other buttons and scrolls under a fixed key, and
 * keepButtonScroll(false) brings them back, so the two calls must come in pairs. exit calls
 * registOut on every button in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetailLeveleUpWindowObj : BaseObj
{
	public int				m_phase;
	public int				m_phaseScale;
	public int				m_phaseCom;

	public int				m_type;
	public ulong			m_useItemBoxID;

	protected TexObj		m_filterObj;

	public SS5AnimeObj		m_windowObj;

	public SS5AnimeObj		m_spherePayObj;
	public SS5AnimeObj		m_sphereFreeObj;

	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();

	public FontObj			m_titleFontObjObj;
	public FontObj			m_exFontObj;
	public FontObj			m_cautionFontObjObj;
	public FontObj			m_extensionFontObjObj;
	public FontObj			m_sphereFreeFontObjObj;
	public FontObj			m_spherePayFontObjObj;
	public FontObj			m_useItemFontObj;

	public StWWW			m_stWWW;

	public string			m_errorStr = string.Empty;

	/// <summary>
	/// With 0.3, the scale goes 0.3, 0.6, 0.9, then 1.2, which is clamped to 1, so the buttons
	/// enable on the fourth exec after setup.
	/// </summary>
	public float			m_openSpeed = 0.3f;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// 毎フレーム
	/// </summary>
	public override void exec()
	{
		// Phase 0 grows the window, and phase 1 holds it at full size. Only the setup methods
		// reset the phase to 0.
		switch (m_phaseScale)
		{
			case 0:
				m_scale.x += m_openSpeed;
				m_scale.y += m_openSpeed;
				// The buttons are enabled only here, so no button in the list can be pressed
				// during the opening animation.
				if (m_scale.x >= 1.0f)
				{
					m_scale.x = 1.0f;
					m_scale.y = 1.0f;
					for (int i = 0; i < m_buttonListObj.Count; ++i)
					{
						m_buttonListObj[i].enable();
					}
					m_phaseScale++;
				}
				break;

			case 1:
				break;
		}

		// The matrix is calculated after the scale update so the children use this frame's scale.
		calcMatrix();

		if (m_filterObj != null)
		{
			m_filterObj.exec();
		}
		
		if (m_windowObj != null)
		{
			m_windowObj.exec();
		}

		if (m_spherePayObj != null)
		{
			m_spherePayObj.exec();
		}
		
		if (m_sphereFreeObj != null)
		{
			m_sphereFreeObj.exec();
		}

		for (int i = 0; i < m_buttonListObj.Count; ++i)
		{
			m_buttonListObj[i].exec();
		}

		if (m_titleFontObjObj != null)
		{
			m_titleFontObjObj.exec();
		}

		if (m_exFontObj != null)
		{
			m_exFontObj.exec();
		}

		if (m_cautionFontObjObj != null)
		{
			m_cautionFontObjObj.exec();
		}

		if (m_extensionFontObjObj != null)
		{
			m_extensionFontObjObj.exec();
		}

		if (m_sphereFreeFontObjObj != null)
		{
			m_sphereFreeFontObjObj.exec();
		}

		if (m_spherePayFontObjObj != null)
		{
			m_spherePayFontObjObj.exec();
		}

		if (m_useItemFontObj != null)
		{
			m_useItemFontObj.exec();
		}

	}

	/// <summary>
	/// 描画
	/// </summary>
	public override void draw()
	{
		if (m_filterObj!=null)
		{
			m_filterObj.draw();
		}

		if (m_windowObj!=null)
		{
			m_windowObj.draw();
		}

		if (m_spherePayObj!=null)
		{
			m_spherePayObj.draw();
		}

		if (m_sphereFreeObj!=null)
		{
			m_sphereFreeObj.draw();
		}

		for (int i = 0; i < m_buttonListObj.Count; ++i)
		{
			m_buttonListObj[i].draw();
		}

		if (m_titleFontObjObj!=null)
		{
			m_titleFontObjObj.draw();
		}

		if (m_exFontObj!=null)
		{
			m_exFontObj.draw();
		}

		if (m_cautionFontObjObj!=null)
		{
			m_cautionFontObjObj.draw();
		}

		if (m_extensionFontObjObj!=null)
		{
			m_extensionFontObjObj.draw();
		}

		if (m_sphereFreeFontObjObj!=null)
		{
			m_sphereFreeFontObjObj.draw();
		}

		if (m_spherePayFontObjObj!=null)
		{
			m_spherePayFontObjObj.draw();
		}

		if (m_useItemFontObj != null)
		{
			m_useItemFontObj.draw();
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void exit()
	{
		// ボタン削除
		if( m_buttonListObj != null )
		{
			for( int i=0; i<m_buttonListObj.Count; ++i)
			{
				m_buttonListObj[i].registOut();
			}
		}
	}

	public void setup(BoxDataPorter porter)
	{
		int nowLv = porter.m_lv;
		int maxLv = DatabaseManager.getMaxLvRarity(porter.m_mdata.m_rarity);
		setup(nowLv, maxLv);
	}

	public void setup(BoxDataRider rider)
	{
		int nowLv = rider.m_lv;
		int maxLv = DatabaseManager.getMaxLvRarity(rider.m_mdata.m_rarity);
		setup(nowLv, maxLv);
	}

	public void setup(int nowLv, int maxLv)
	{
		// The filter and window are built before the sphere check, so both layouts share them.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		// A 1x1 white texture is stretched to 1136x900 and tinted black at 40% alpha.
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f); 
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
		m_filterObj.setCentering(true);

		// ウインドウ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		// スフィアが０の場合チェック
		if (UserInfo.SPHERE_FREE <= 0 && UserInfo.SPHERE_PAY <= 0 )
		{
			setupNoSphereWindow();
			return;
		}

		// ボタン
		MenuButtonObj buttonObj;
		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/detail.bytes");
		buttonObj.setTransXYZ(-144.0f, -164.0f, 0.0f);
		buttonObj.changeSeq2(30, 0);
		buttonObj.setParentObj(this);
		buttonObj.setSize(256.0f, 80.0f);
		// In this layout, list index 0 is the confirm button and index 1 is the cancel button. The
		// no-sphere layout uses a different order.
		buttonObj.regist("決定");
		// Buttons start disabled, and exec enables them when the open animation finishes.
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);

		// ボタン
		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ(128.0f, -164.0f, 0.0f);
		buttonObj.changeSeq2(17, 3);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist("キャンセル");
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);

		// タイトルフォント
		m_titleFontObjObj = new FontObj();
		m_titleFontObjObj.setTransXYZ(0.0f, 192.0f, 0.0f);
		m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObjObj.setParentObj(this);
		m_titleFontObjObj.setSize(32);
		m_titleFontObjObj.setColor(1.0f, 1.0f, 0.0f, 1.0f);
		m_titleFontObjObj.text("レベルアップ");

		// 説明フォント
		m_exFontObj				= new FontObj();
		m_exFontObj.setTransXYZ(0.0f, 120.0f, 0.0f);
		m_exFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_exFontObj.setParentObj(this);
		m_exFontObj.setSize(20);
		m_exFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_exFontObj.text("スフィアを1個消費して、レベルを");
		// textAdd appends a segment in its own colour after the text set just before, so the "1"
		// is highlighted within the sentence.
		m_exFontObj.textAdd("1", new Color(0.0f, 0.9f, 1.0f, 1.0f));
		m_exFontObj.textAdd("上昇させます。", new Color(1.0f, 1.0f, 1.0f, 1.0f));

		// 注釈フォント
		m_cautionFontObjObj				= new FontObj();
		m_cautionFontObjObj.setTransXYZ(0.0f, 82.0f, 0.0f);
		m_cautionFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_cautionFontObjObj.setParentObj(this);
		m_cautionFontObjObj.setSize(20);
		m_cautionFontObjObj.setColor(1.0f, 1.0f, 0.0f, 1.0f);
		m_cautionFontObjObj.text("※無償スフィアが優先して消費されます。");

		// 延長フォント
		m_extensionFontObjObj				= new FontObj();
		m_extensionFontObjObj.setTransXYZ(0.0f, 44.0f, 0.0f);
		m_extensionFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_extensionFontObjObj.setParentObj(this);
		m_extensionFontObjObj.setSize(24);
		m_extensionFontObjObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_extensionFontObjObj.text("0 -> 0");
		m_extensionFontObjObj.text("Lv " + nowLv.ToString() + " → ");
		// Only an exact match adds the suffix. For example, nowLv 29 with maxLv 30 shows "Lv 29 →
		// " followed by "Lv 30" plus the suffix in cyan.
		if( nowLv + 1 == maxLv )
		{
			m_extensionFontObjObj.textAdd("Lv " + (nowLv+1).ToString() + "(最大)", new Color(0.0f, 0.9f, 1.0f, 1.0f));
		}
		else
		{
			m_extensionFontObjObj.textAdd("Lv " + (nowLv+1).ToString(), new Color(0.0f, 0.9f, 1.0f, 1.0f));
		}

		// スフィア無償フォント
		m_sphereFreeFontObjObj				= new FontObj();
		m_sphereFreeFontObjObj.setTransXYZ(0.0f, -16.0f, 0.0f);
		m_sphereFreeFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_sphereFreeFontObjObj.setParentObj(this);
		m_sphereFreeFontObjObj.setSize(20);
		m_sphereFreeFontObjObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_sphereFreeFontObjObj.text(UserInfo.SPHERE_FREE.ToString() + " → ");

		// スフィア有償フォント
		m_spherePayFontObjObj				= new FontObj();
		m_spherePayFontObjObj.setTransXYZ(0.0f, -56.0f, 0.0f);
		m_spherePayFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_spherePayFontObjObj.setParentObj(this);
		m_spherePayFontObjObj.setSize(20);
		m_spherePayFontObjObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_spherePayFontObjObj.text(UserInfo.SPHERE_PAY.ToString() +  " → ");


		// 無償スフィア
		m_sphereFreeObj = new SS5AnimeObj();
		m_sphereFreeObj.load("Graphics/UI/anim/shop1.bytes");
		m_sphereFreeObj.setTransXYZ(-104.0f, -18.0f, 0.0f);
		m_sphereFreeObj.changeSeq2(1, 1, false);
		m_sphereFreeObj.setParentObj(this);

		// 有償スフィア
		m_spherePayObj = new SS5AnimeObj();
		m_spherePayObj.load("Graphics/UI/anim/shop1.bytes");
		m_spherePayObj.setTransXYZ(-104.0f, -60.0f, 0.0f);
		m_spherePayObj.changeSeq2(1, 0, false);
		m_spherePayObj.setParentObj(this);

		// Free spheres are checked first. For example, free 5 and pay 10 leaves only the free row,
		// showing "5 → " followed by a red "4". The paid icon and text are nulled, so exec and
		// draw skip them.
		if (UserInfo.SPHERE_FREE > 0)
		{
			m_sphereFreeObj.setTransXYZ(-104.0f, -18.0f, 0.0f);
			m_sphereFreeFontObjObj.setTransXYZ(0.0f, -16.0f, 0.0f);
			m_spherePayObj	= null;
			m_spherePayFontObjObj = null;
			m_sphereFreeFontObjObj.textAdd((UserInfo.SPHERE_FREE-1).ToString(), new Color(1.0f, 0.0f, 0.0f, 1.0f));
		}
		else if (UserInfo.SPHERE_PAY > 0)
		{
			// When only paid spheres remain, the paid icon and text move up to the free row's
			// position. The free row is nulled, so one row is shown in either case.
			m_spherePayObj.setTransXYZ(-104.0f, -18.0f, 0.0f);
			m_spherePayFontObjObj.setTransXYZ(0.0f, -16.0f, 0.0f);
			m_sphereFreeObj	= null;
			m_sphereFreeFontObjObj = null;
			m_spherePayFontObjObj.textAdd((UserInfo.SPHERE_PAY-1).ToString(), new Color(1.0f, 0.0f, 0.0f, 1.0f));
		}
		else
		{
			m_sphereFreeFontObjObj.textAdd(UserInfo.SPHERE_FREE.ToString(), new Color(1.0f, 0.0f, 0.0f, 1.0f));
			m_spherePayFontObjObj.textAdd(UserInfo.SPHERE_PAY.ToString(), new Color(1.0f, 0.0f, 0.0f, 1.0f));
		}

		// The window starts at zero scale so exec plays the opening growth from phase 0.
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	/// <summary>
	/// This method expects setup to have already built the filter and window. It appends to
	/// m_buttonListObj rather than replacing its contents.
	/// </summary>
	public void setupNoSphereWindow()
	{
		// ボタン
		MenuButtonObj buttonObj;

		// In this layout, list index 0 is the cancel button and index 1 is the purchase button.
		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ(0.0f, -164.0f, 0.0f);
		buttonObj.changeSeq2(17, 3);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist("キャンセル");
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);

		buttonObj = new MenuButtonObj();
		buttonObj.load("Graphics/UI/anim/common.bytes");
		buttonObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		buttonObj.changeSeq2(17, 4);
		buttonObj.setParentObj(this);
		buttonObj.setSize(180.0f, 80.0f);
		buttonObj.regist("スフィア購入");
		buttonObj.disable();
		m_buttonListObj.Add(buttonObj);

		// 注釈フォント
		m_cautionFontObjObj				= new FontObj();
		m_cautionFontObjObj.setTransXYZ(0.0f, 128.0f, 0.0f);
		m_cautionFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_cautionFontObjObj.setParentObj(this);
		m_cautionFontObjObj.setSize(24);
		m_cautionFontObjObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_cautionFontObjObj.text("スフィアが不足しています。");

		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}

	/// <summary>
	/// The true branch sleeps, saves and resets both managers under the same key. The false branch
	/// restores from that key, wakes everything and deletes the key, so the key strings in the two
	/// branches must stay identical.
	/// </summary>
	public void keepButtonScroll(bool flag)
	{
		if( flag )
		{
			// ボタン一時停止
			ButtonManager.sleepAll(true);
			ButtonManager.keepList("レベルアップ処理用一時保存");
			ButtonManager.reset();

			// スクロール一時停止
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("レベルアップ処理用一時保存");
			ScrollManager.reset();
		}
		else
		{
			// ボタン再開
			ButtonManager.restoreList("レベルアップ処理用一時保存",false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("レベルアップ処理用一時保存");

			// スクロール再開
			ScrollManager.restoreList("レベルアップ処理用一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("レベルアップ処理用一時保存");
		}
	}
}
