/*
 * Shows two mode-switch buttons and an optional count badge for the receive box. setup builds both
 * buttons and must run before exec or draw, which use the array slots without null checks. exec
 * reads the pending count from ReceiveBoxManager each frame. draw skips the badge objects when
 * that count is zero or below. change marks one button as selected by frame index.
 */
using UnityEngine;

public class ReceiveBoxChangeObj : BaseObj
{
	// 所持数
	protected int m_num;

	// 未受取りアラート
	protected SS5AnimeObj m_numBaseObj;
	protected FontObj m_numFontObj;

	// ボタン
	protected MenuButtonObj[]	m_buttonObj = new MenuButtonObj[2];

//////////////////////////////////////////////////////////////////////////

	// コンストラクタ
	public ReceiveBoxChangeObj()
	{
	}

	// 初期化
	override public void init()
	{
	}
	
	// 動作
	override public void exec()
	{
		// Refreshed every exec, so draw in the same frame hides the badge as soon as the count
		// reaches 0.
		m_num = ReceiveBoxManager.getReceiveCount();

		calcMatrix();
		for(int i=0; i<2; i++)
		{
			m_buttonObj[i].exec();
		}
		if(m_numBaseObj != null)
		{
			m_numBaseObj.exec();
		}
		if(m_numFontObj != null)
		{
			m_numFontObj.exec();
		}
	}

	// 描画
	override public void draw()
	{
		for(int i=0; i<2; i++)
		{
			m_buttonObj[i].draw();
		}
		// Buttons are always drawn; only the badge parts depend on the count.
		if(m_num <= 0)
		{
			return;
		}
		if(m_numBaseObj != null)
		{
			m_numBaseObj.draw();
		}
		if(m_numFontObj != null)
		{
			m_numFontObj.draw();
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
		m_buttonObj[0] = new MenuButtonObj();
		m_buttonObj[0].load("Graphics/UI/anim/receivesBOX.bytes");
		// Both buttons share x -478 and are placed 92 units apart vertically, -164 and -256.
		m_buttonObj[0].setTransTopXYZ(-478, -164, 0);
		m_buttonObj[0].changeSeq(14);
		m_buttonObj[0].setSize(144, 64);
		m_buttonObj[0].regist("未受け取り");
		m_buttonObj[0].setTouchScaleMode(0);
		
		m_buttonObj[1] = new MenuButtonObj();
		m_buttonObj[1].load("Graphics/UI/anim/receivesBOX.bytes");
		m_buttonObj[1].setTransTopXYZ(-478, -256, 0);
		m_buttonObj[1].changeSeq(13);
		m_buttonObj[1].setSize(144, 64);
		m_buttonObj[1].regist("受け取り済み");
		m_buttonObj[1].setTouchScaleMode(0);

		// 切り替え
		change(0);
	}

	// 表示切り替え
	public void change(int mode)
	{
		// Both buttons are reset to frame 0 first, so at most one shows frame 1 afterwards; a mode
		// other than 0 or 1 leaves both unselected.
		m_buttonObj[0].changeSeq2(14, 0);
		m_buttonObj[1].changeSeq2(13, 0);

		switch(mode)
		{
		// 受け取り
		case 0:
			m_buttonObj[0].changeSeq2(14, 1);
			break;
		// 受取済み
		case 1:
			m_buttonObj[1].changeSeq2(13, 1);
			break;
		}
	}
}
