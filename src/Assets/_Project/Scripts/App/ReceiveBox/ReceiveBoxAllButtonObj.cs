/*
 * Owns the bulk-receive button and shows or hides it by display mode. exec updates this object's
 * matrix before the button's, and draw forwards to the button while it exists. change drops the
 * old button, rebuilds it only in mode 0, then updata enables it only when
 * ReceiveBoxManager.m_receiveList has entries.
 */
using UnityEngine;

public class ReceiveBoxAllButtonObj : BaseObj
{
	/// <summary>
	/// Display mode set by change: 0 creates the button, any other value leaves it null.
	/// </summary>
	protected int	m_mode;

	// 一括受取りボタン
	protected MenuButtonObj	m_buttonObj;

//////////////////////////////////////////////////////////////////////////

	// コンストラクタ
	public ReceiveBoxAllButtonObj()
	{
	}

	// 初期化
	override public void init()
	{
	}
	
	// 動作
	override public void exec()
	{
		calcMatrix();
		if(m_buttonObj != null)
		{
			m_buttonObj.exec();
		}
	}

	// 描画
	override public void draw()
	{
		if(m_buttonObj != null)
		{
			m_buttonObj.draw();
		}
	}
	
	// 解放
	override public void exit()
	{
	}

//////////////////////////////////////////////////////////////////////////

	// セットアップ
	public void setup()
	{
		createButton();
	}

	// ボタン作成
	public void createButton()
	{
		m_buttonObj = new MenuButtonObj();
		m_buttonObj.load("Graphics/UI/anim/receivesBOX.bytes");
		m_buttonObj.changeSeq(9);
		m_buttonObj.setSize(170, 64);
		m_buttonObj.regist("一括受け取り");
		m_buttonObj.setParentObj(this);
	}

	// 表示切り替え
	public void change(int mode)
	{
		m_mode = mode;

		if(m_buttonObj != null)
		{
			// The previous button is always released first, so a mode switch never keeps two
			// buttons registered.
			m_buttonObj.registOut();
			m_buttonObj = null;
		}
		
		switch(mode)
		{
		// 受け取り
		case 0:
			createButton();
			break;
		// 受取済み
		case 1:
			break;
		}

		// In mode 0 this runs right after createButton, so the button is never null inside
		// updata's mode-0 branch.
		updata();
	}

	// 更新
	public void updata()
	{
		if(m_mode == 0)
		{
			// A null list and an empty list both count as nothing to receive, so the button is
			// disabled in either case.
			if(ReceiveBoxManager.m_receiveList == null || ReceiveBoxManager.m_receiveList.Count <= 0)
			{
				m_buttonObj.disable();
			}
			else
			{
				m_buttonObj.enable();
			}
		}
	}
}
