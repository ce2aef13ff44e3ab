/*
 * Builds a dialog for deleting stored resource data: setup(TYPE.CHECK) lays out the explanation
 * with 決定 and キャンセル buttons, and any other type lays out a completion notice with one OK button.
 * exec first grows the window from scale 0 to 1 and enables the buttons when it arrives, then runs
 * the children; close unregisters the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceRepairWindowObj : BaseObj
{
	// ウィンドウの種類 (setup)
	public class TYPE
	{
		/// <summary>
		/// setup only tests for 0, so OK and any other nonzero value give the completion layout.
		/// </summary>
		public const int CHECK = 0;	// 修復するか確認
		public const int OK = 1;		// 修復した
	}

	protected float m_openSpeed = 0.3f;

	protected int m_phase;
	/// <summary>
	/// 0 while opening and 1 once open, the reverse of TakeOverWindowObj where 0 is idle; setup
	/// resets it to 0.
	/// </summary>
	protected int m_phaseScale;

	protected int m_type;

	protected TexObj		m_filterObj;
	protected SS5AnimeObj	m_windowObj;
	
	/// <summary>
	/// Created once and only appended to by setup, so each setup call adds its buttons to any left
	/// from an earlier call.
	/// </summary>
	protected List<MenuButtonObj>	m_buttonListObj = new List<MenuButtonObj>();
	/// <summary>
	/// Null until setup, which replaces it with a fresh list; exec and draw check for null.
	/// </summary>
	protected List<FontObj>	m_fontObjList;

	public ResourceRepairWindowObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		switch(m_phaseScale)
		{
		// At the default speed of 0.3 the window reaches full size on the fourth frame (0.3, 0.6,
		// 0.9, then 1.2 clamped to 1).
		case 0:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1f)
			{
				m_scale.x = 1f;
				m_scale.y = 1f;

				// Buttons are created disabled and enabled only here, so none takes a press during
				// the open animation.
				for(int i = 0; i < m_buttonListObj.Count; i++)
				{
					m_buttonListObj[i].enable();
				}
				m_phaseScale++;
			}
			break;

		case 1:
			break;
		}

		calcMatrix();
		
		if(m_filterObj != null)
			m_filterObj.exec();
		if(m_windowObj != null)
			m_windowObj.exec();
		for(int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].exec();
		}
		if(m_fontObjList != null)
		{
			for(int i = 0; i < m_fontObjList.Count; i++)
			{
				m_fontObjList[i].exec();
			}
		}
	}

	public override void draw()
	{
		if(m_filterObj != null)
			m_filterObj.draw();
		if(m_windowObj != null)
			m_windowObj.draw();
		for(int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].draw();
		}
		if(m_fontObjList != null)
		{
			for(int i = 0; i < m_fontObjList.Count; i++)
			{
				m_fontObjList[i].draw();
			}
		}
	}

	public override void exit()
	{
	}

	public void setup(int type = 0)
	{
		// Full-screen dimming overlay: a 1×1 white texture scaled to 1136×900 and tinted black at
		// 40% alpha, the one part not parented to this window.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136f, 900f, 0f);
		m_filterObj.setColor(0f,0f,0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0f, 0f, 0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		MenuButtonObj buttonObj;
		FontObj fontObj = null;
		m_fontObjList = new List<FontObj>();
		if(type == 0)
		{
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			// The two buttons sit at x −128 and 128; the single OK button in the other layout is
			// centred at 0.
			buttonObj.setTransXYZ(-128f, -144f, -0.1f);
			buttonObj.changeSeq2(13, 0);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180f, 80f);
			buttonObj.regist("決定");
			buttonObj.disable();
			m_buttonListObj.Add(buttonObj);
			
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(128f, -144f, -0.1f);
			buttonObj.changeSeq(14);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180f, 80f);
			buttonObj.regist("キャンセル");
			buttonObj.disable();
			m_buttonListObj.Add(buttonObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(0f, 144f, -1f);
			fontObj.setPlacement(FontObj.PLACE.CENTER);
			fontObj.setParentObj(this);
			fontObj.setSize(26);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("リソース修復");
			m_fontObjList.Add(fontObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(-296f, 64f, -1f);
			fontObj.setPlacement(FontObj.PLACE.LEFT);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("保存されているリソースデータを削除し、次回ゲームスタート時に\n再度、リソースデータをダウンロード可能な状態にします。");
			m_fontObjList.Add(fontObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(-296f, 16f, -1f);
			fontObj.setPlacement(FontObj.PLACE.LEFT);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("※ユーザーデータは削除されません。", new Color(1f,1f,0f,1f));
			m_fontObjList.Add(fontObj);
		}
		else
		{
			buttonObj = new MenuButtonObj();
			buttonObj.load("Graphics/UI/anim/common.bytes");
			buttonObj.setTransXYZ(0f, -144f, -0.1f);
			buttonObj.changeSeq(15);
			buttonObj.setParentObj(this);
			buttonObj.setSize(180f, 80f);
			buttonObj.regist("OK");
			buttonObj.disable();
			m_buttonListObj.Add(buttonObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(0f, 144f, -1f);
			fontObj.setPlacement(FontObj.PLACE.CENTER);
			fontObj.setParentObj(this);
			fontObj.setSize(26);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("リソース修復");
			m_fontObjList.Add(fontObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(0f, 64f, -1f);
			fontObj.setPlacement(FontObj.PLACE.CENTER);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("リソースデータの削除が完了しました。");
			m_fontObjList.Add(fontObj);

			fontObj = new FontObj();
			fontObj.setTransXYZ(-248f, 16f, -1f);
			fontObj.setPlacement(FontObj.PLACE.LEFT);
			fontObj.setParentObj(this);
			fontObj.setSize(20);
			fontObj.setColor(1f, 1f, 1f, 1f);
			fontObj.text("※次回ゲームスタート時に再度、リソースデータの\n　ダウンロードが行われます。\n　大容量の通信が発生するため、Wi-Fi環境での通信を\n　推奨致します。", new Color(1f,1f,0f,1f));
			m_fontObjList.Add(fontObj);
		}
		
		m_phaseScale = 0;
		m_scale.x = 0f;
		m_scale.y = 0f;
	}

	/// <summary>
	/// Unregisters the buttons only; every part remains and is still run and drawn while the owner
	/// keeps calling exec and draw.
	/// </summary>
	public void close()
	{
		for(int i = 0; i < m_buttonListObj.Count; i++)
		{
			m_buttonListObj[i].registOut();
		}
	}
}
