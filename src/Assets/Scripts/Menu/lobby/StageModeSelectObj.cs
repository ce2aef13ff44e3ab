/*
 * Creates four mode buttons in a 2×2 grid, each registered under its mode label, and forwards
 * exec, draw and unregistering to them; setup must run before the other methods because it creates
 * the array.
 */
using UnityEngine;


public class StageModeSelectObj : BaseObj
{
	protected StageModeButtonObj[] m_modeButtonObj;

	public StageModeSelectObj() : 
		base()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		
		for (int i = 0; 4 > i; i++)
		{
			m_modeButtonObj[i].exec();
		}
	}

	public override void draw()
	{
		for (int i = 0; 4 > i; i++)
		{
			m_modeButtonObj[i].draw();
		}
	}

	public override void exit()
	{
	}

	public void setup()
	{
		string[] text = new string[] { "大会モード", "メダルモード", "サバイバルモード", "ゲリラモード" };
		
		this.m_modeButtonObj = new StageModeButtonObj[4];
		for (int i = 0; 4 > i; i++)
		{
			this.m_modeButtonObj[i] = new StageModeButtonObj();
			// i / 2 picks the column and i % 2 picks the row: i = 3 gives x = -245 + 490 = 245 and
			// y = -224 - 256 = -480.
			this.m_modeButtonObj[i].setTransTopXYZ(-245f + (float)(i / 2 * 490), -224f - (float)(i % 2 * 256), 0f);
			this.m_modeButtonObj[i].setParentObj(this);
			this.m_modeButtonObj[i].setup(i);
			this.m_modeButtonObj[i].regist(text[i]);
		}
	}
	
	public void releaseButton()
	{
		for (int i = 0; 4 > i; i++)
		{
			m_modeButtonObj[i].registOut();
		}
	}
}
