/*
 * Shows a modal result window after paid spheres are bought. The window has a dimming filter, a
 * window animation, a sphere animation, one OK button, a title and a "before → after" count. setup
 * builds these parts, sets the scale to zero and puts the existing buttons and scrolls to sleep.
 * exec then grows the window each frame and enables OK only once the window is fully open, before
 * running every child. draw uses the same order as exec, and keepButtonScroll(false) is the
 * matching call that restores the lists setup kept.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 有償スフィア購入完了コンポーネントのクラス
/// </summary>
public class BuySphereFinishWindowObj : BaseObj
{
	/// <summary>
	/// フェーズ
	/// </summary>
	protected int m_phase;

	/// <summary>
	/// 拡大処理での状態
	/// 0:拡大中 1:拡大中以外
	/// </summary>
	protected int m_phaseScale;

	/// <summary>
	/// 開閉速度
	/// </summary>
	protected float m_openSpeed = 0.3f;

	/// <summary>
	/// タイプ
	/// </summary>
	protected int m_type;

	/// <summary>
	/// 背景フィルタオブジェクト
	/// </summary>
	protected TexObj m_filterObj;

	/// <summary>
	/// ウィンドウオブジェクト
	/// </summary>
	protected SS5AnimeObj m_windowObj;

	/// <summary>
	/// スフィアアイコンオブジェクト
	/// </summary>
	protected SS5AnimeObj m_sphereIconObj;

	/// <summary>
	/// ボタンオブジェクト一覧 0:OK
	/// </summary>
	protected List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();
	/// <summary>
	/// タイトルフォントオブジェクト
	/// </summary>
	protected FontObj m_titleFontObjObj;
	/// <summary>
	/// 説明文フォントオブジェクト
	/// </summary>
	protected FontObj m_numExFontObj;
	protected FontObj m_numFontObj;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BuySphereFinishWindowObj()
	{
	}

	/// <summary>
	/// 初期化。フレーム毎なら実行処理に入れるべき
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// フレーム毎の描画とタッチ判定処理
	/// </summary>
	public override void exec()
	{
		// Phase 0 grows the window: with m_openSpeed 0.3 from scale 0, the x scale goes 0.3, 0.6,
		// 0.9, then 1.2 on the fourth exec, which is clamped to 1 here.
		switch (m_phaseScale)
		{
			case 0:
				// 拡大
				m_scale.x += m_openSpeed;
				m_scale.y += m_openSpeed;

				// 終了
				if (m_scale.x >= 1f)
				{
					m_scale.x = 1f;
					m_scale.y = 1f;

					// 各ボタンを有効化する
					for (int i = 0; i < m_buttonListObj.Count; i++)
					{
						// OK was disabled in setup and is enabled only here, so it cannot respond
						// while the window is still opening.
						m_buttonListObj[i].enable();
					}
					// Phase 1 does no more scaling, so the window stays at full size until setup
					// runs again.
					m_phaseScale++;
				}
				break;

			case 1:
				break;
		}

		// 行列取得
		calcMatrix();

		// calcMatrix runs after the scale change, so this frame's matrix already has the new scale
		// when the children parented to this object run.
		if (m_filterObj != null) m_filterObj.exec();
		if (m_windowObj != null) m_windowObj.exec();
		if (m_sphereIconObj != null) m_sphereIconObj.exec();

		for (int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].exec();
		}

		if (m_titleFontObjObj != null) m_titleFontObjObj.exec();
		if (m_numExFontObj != null) m_numExFontObj.exec();
		if (m_numFontObj != null) m_numFontObj.exec();
	}

	/// <summary>
	/// 透過無し画像の描画系コマンド送信
	/// </summary>
	public override void draw()
	{
		if (m_filterObj != null) m_filterObj.draw();
		if (m_windowObj != null) m_windowObj.draw();
		if (m_sphereIconObj != null) m_sphereIconObj.draw();

		for (int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].draw();
		}

		if (m_titleFontObjObj != null) m_titleFontObjObj.draw();
		if (m_numExFontObj != null) m_numExFontObj.draw();
		if (m_numFontObj != null) m_numFontObj.draw();
	}

	/// <summary>
	/// 終了処理。画面切替毎の終了前に呼ぶべし。
	/// </summary>
	public override void exit()
	{
	}

	/// <summary>
	/// セットアップ処理
	/// </summary>
	/// <param name="beforeSphere">有償スフィア数(変更前)</param>
	/// <param name="afterSphere">有償スフィア数(変更後)</param>
	public void setup(int beforeSphere, int afterSphere)
	{
		// Runs before any part is created, so the sleep, keep and reset act on the buttons and
		// scrolls that existed before, and the OK button is registered after the reset.
		keepButtonScroll(true);

		// 背景フィルタ
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		// A 1x1 white image is scaled to 1136x900 and tinted black at 40% alpha; unlike the other
		// parts it is not given this object as parent, so it is left out of the window's growing
		// scale.
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136f, 900f, 0f);
		m_filterObj.setColor(0f, 0f, 0f, 0.40f);
		m_filterObj.setCentering(true);

		// ウィンドウオブジェクト
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0f, 0f, 0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		// スフィアアニメ
		m_sphereIconObj = new SS5AnimeObj();
		m_sphereIconObj.load("Graphics/UI/anim/shop1.bytes");
		m_sphereIconObj.setTransXYZ(-128f, 0f, 0f);
		m_sphereIconObj.changeSeq2(1, 0, false);
		m_sphereIconObj.setParentObj(this);

		// ボタン生成
		// OK
		MenuButtonObj button = new MenuButtonObj();
		button.load("Graphics/UI/anim/common.bytes");
		button.setTransXYZ(0f, -144f, -0.1f);
		button.changeSeq(15);
		button.setParentObj(this);
		button.setSize(180f, 80f);
		button.regist("OK");
		// Stays disabled until the open animation in exec reaches full size.
		button.disable();
		m_buttonListObj.Add(button);

		// フォント生成
		// メッセージ
		m_titleFontObjObj = new FontObj();
		m_titleFontObjObj.setTransXYZ(0f, 128f, -1f);
		m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
		m_titleFontObjObj.setParentObj(this);
		m_titleFontObjObj.setSize(28);
		m_titleFontObjObj.setColor(1f, 1f, 1f, 1f);
		m_titleFontObjObj.text("有償スフィアを購入しました。");

		// スフィア数
		m_numFontObj = new FontObj();
		m_numFontObj.setTransXYZ(0f, 0f, -1f);
		m_numFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_numFontObj.setParentObj(this);
		m_numFontObj.setSize(22);
		m_numFontObj.setColor(1f, 1f, 1f, 1f);
		// For example, beforeSphere 100 and afterSphere 150 give "100 → " in white followed by
		// "150" in cyan.
		m_numFontObj.textAdd(beforeSphere.ToString() + " → ", new Color(1f, 1f, 1f, 1f));
		m_numFontObj.textAdd(afterSphere.ToString(), new Color(0f, 0.9f, 1f, 1f));

		// Resetting the scale to 0 and the phase to 0 makes exec replay the open animation each
		// time setup runs.
		m_phaseScale = 0;
		m_scale.x = 0f;
		m_scale.y = 0f;
	}

	/// <summary>
	/// ボタンとスクロールの有効化切り替え
	/// </summary>
	/// <param name="flag">true:無効化 false:有効化</param>
	public void keepButtonScroll(bool flag)
	{
		// When flag is true, this sleeps all buttons and scrolls, keeps their lists under
		// "スフィア購入完了" and resets. When false, it restores the lists under that same key, wakes them
		// and deletes the kept list, so the key must match in both branches.
		if (flag)
		{
			ButtonManager.sleepAll(true);
			ButtonManager.keepList("スフィア購入完了");
			ButtonManager.reset();

			ScrollManager.sleepAll(true);
			ScrollManager.keepList("スフィア購入完了");
			ScrollManager.reset();
		}
		else
		{
			ButtonManager.restoreList("スフィア購入完了", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("スフィア購入完了");

			ScrollManager.restoreList("スフィア購入完了");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("スフィア購入完了");
		}
	}
}
