/*
 * Builds the title screen's new-or-login choice: setup creates two buttons and a caution
 * animation, all parented to this object, and exec and draw walk them each frame, animation first.
 * exit unregisters both buttons without a null check, so setup must have filled both array slots
 * before it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleNewSelectObj : BaseObj
{
	private MenuButtonObj[]	m_buttonObj = new MenuButtonObj[2];
	
	protected SS5AnimeObj m_cautionObj;
	protected List<FontObj>	m_cautionFontList = new List<FontObj>();

	public TitleNewSelectObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		
		if(m_cautionObj != null)
			m_cautionObj.exec();
		
		// Slots stay null until setup, hence the check.
		for(int i = 0; i < 2; i++)
		{
			if(m_buttonObj[i] != null)
				m_buttonObj[i].exec();
		}
		
		for(int i = 0; i < m_cautionFontList.Count; i++)
		{
			m_cautionFontList[i].exec();
		}	
	}

	public override void draw()
	{
		if(m_cautionObj != null)
			m_cautionObj.draw();
		
		for(int i = 0; i < 2; i++)
		{
			if(m_buttonObj[i] != null)
				m_buttonObj[i].draw();
		}
		
		for(int i = 0; i < m_cautionFontList.Count; i++)
		{
			m_cautionFontList[i].draw();
		}		
	}

	public override void exit()
	{
		for(int i = 0; i < 2; i++)
		{
			m_buttonObj[i].registOut();
		}
	}

	public void setup()
	{
		string[] str = {"新規", "ログイン"};
		for(int i = 0; i < 2; i++)
		{
			m_buttonObj[i] = new MenuButtonObj();
			m_buttonObj[i].load("Graphics/UI/anim/title.bytes");
			// i = 0 lands at x −200 and i = 1 at x 200; the same i picks sequence 6 or 7 and the
			// button key from str.
			m_buttonObj[i].setTransXYZ(-200f + (i * 400), -240, 0f);
			m_buttonObj[i].changeSeq(6 + i);
			m_buttonObj[i].setSize(280f, 70f);
			m_buttonObj[i].regist(str[i]);
			m_buttonObj[i].setParentObj(this);
		}
		
		m_cautionObj = new SS5AnimeObj();
		m_cautionObj.load("Graphics/UI/anim/title.bytes");
		m_cautionObj.changeSeq2(14, 0, false);
		m_cautionObj.setTransXYZ(0,-112,0);
		m_cautionObj.setParentObj(this);
	}
}
