/*
 * Builds and runs a full-screen debug menu: a translucent black filter with one DebugButtonObj per
 * KEYS entry, set out in two columns. setup must run before exec or draw, because both use
 * m_filterObj with no null check. Callers pass a button's label to checkPress to learn whether it
 * was pressed, and updata rewrites the two toggle labels from UserInfo's debug flags.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	デバッグメニュー (ボタンの名前で押下を調べる、ButtonManager には登録しない)
//----------------------------------------------------------
public class DebugMenuObj : BaseObj
{
	/// <summary>
	/// The labels are also the lookup keys for checkPress, and updata expects the two display
	/// toggles at indices 2 and 3, so reordering this list changes what updata relabels.
	/// </summary>
	static readonly string[] KEYS = {
		"閉じる", "タイトルへ戻る",
		"FPS系表示ON・OFF", "キャラ判定表示ON・OFF",
		"コスト全快", "ポーター・ライダー確認へ",
		"サウンドテスト", "チュートリアル実行",
		"チュートリアル初期化", "チュートリアル終了",
		"データ消去",
	};

	protected TexObj m_filterObj;
	protected List<DebugButtonObj> m_buttonList = new List<DebugButtonObj>();

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		m_filterObj.exec();
		for (int i = 0; i < m_buttonList.Count; i++) { m_buttonList[i].exec(); }
	}

	public override void draw()
	{
		m_filterObj.draw();
		for (int i = 0; i < m_buttonList.Count; i++) { m_buttonList[i].draw(); }
	}

	public void setup()
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
		m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.6f);
		m_filterObj.setCentering(true);
		m_filterObj.setParentObj(this);

		// 二列に並べる
		for (int i = 0; i < KEYS.Length; i++)
		{
			DebugButtonObj obj = new DebugButtonObj();
			// Even indices sit at x=-150 and odd ones at x=150, and rows step down 88 from y=220;
			// for example i=5 lands at (150, 44).
			obj.setTransXYZ(-150 + (i % 2) * 300, 220 - (i / 2) * 88, 0);
			obj.setup(KEYS[i]);
			obj.setDebugButtonSize(280, 72);
			obj.setKey(KEYS[i]);
			obj.setParentObj(this);
			m_buttonList.Add(obj);
		}
	}

	// ON・OFF の表示を今の設定に合わせる
	public void updata()
	{
		m_buttonList[2].buttonText("FPS系表示:" + (UserInfo.DEB_OPT_FPS ? "ON" : "OFF"));
		m_buttonList[3].buttonText("キャラ判定表示:" + (UserInfo.DEB_OPT_HITBOX ? "ON" : "OFF"));
	}

	public bool checkPress(string key)
	{
		for (int i = 0; i < m_buttonList.Count; i++)
		{
			// The first button whose key matches decides the result; a key that no button has
			// gives false.
			if (m_buttonList[i].checkKey(key)) { return m_buttonList[i].press(); }
		}
		return false;
	}
}
