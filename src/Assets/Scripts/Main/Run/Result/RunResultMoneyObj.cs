/*
 * Shows the money gained in a run and counts the held total up to the new amount. setup reads the
 * current balance from UserInfo and the gain from the result, and start moves m_phase from 0 to 1.
 * Each exec in phase 1 then transfers up to m_speed units from m_moneyAdd to m_money and refreshes
 * the total text. When the gain is used up m_phase becomes 2 and checkFinish returns true; skip
 * moves the rest at once.
 */
using UnityEngine;

public class RunResultMoneyObj : BaseObj
{
	//.................................

	protected int				m_money;
	protected int				m_moneyAdd;
	protected int				m_phase;
	protected RunResultParam	m_result;

	// 表示オブジェクト関連.
	protected SS5AnimeObj		m_baseObj;
	protected SS5AnimeObj		m_moneyGetObj;
	protected SS5AnimeObj		m_moneyTotalObj;
	protected SS5AnimeObj[]		m_arrowObj;
	protected SS5AnimeObj		m_bonusObj;
	protected FontObj			m_moneyGetNumFontObj;
	protected FontObj			m_moneyTotalNumFontObj;

	/// <summary>
	/// Units transferred per exec call; a gain of 100 takes four calls: 27, 27, 27, then 19 and the
	/// switch to phase 2.
	/// </summary>
	protected int				m_speed = 27;

	//.................................

	// コンストラクタ
	public RunResultMoneyObj(){}
	
	// 初期化(new時に1回呼ぶ)
	public override void init()
	{
	}
	
	// 更新＆描画
	public override void exec()
	{
		switch(m_phase)
		{
		case 0:
			break;
		case 1:
			for(int i=0; i<m_speed; i++)
			{
				if(m_moneyAdd > 0)
				{
					m_moneyAdd--;
					m_money++;
					// A sound plays whenever the running total reaches a multiple of 3.
					if(m_money % 3 == 0)
					{
						StSound.playSe(24);
					}
					// The shown total is clamped to 999999999 while the remaining gain still runs
					// down, so counting ends on schedule.
					if(m_money > 999999999){m_money=999999999;}
					m_moneyTotalNumFontObj.text(m_money.ToString() + "G");
				}
				else
				{
					// The phase only advances when a step finds nothing left, so a gain of exactly
					// 81 finishes on the fourth call, not the third.
					m_phase++;
					break;
				}
			}
			break;
		}

		calcMatrix();
		if(m_baseObj != null){m_baseObj.exec();}
		if(m_moneyGetObj != null){m_moneyGetObj.exec();}
		if(m_moneyTotalObj != null){m_moneyTotalObj.exec();}
		if(m_arrowObj != null){m_arrowObj[0].exec();}
		if(m_bonusObj != null){m_bonusObj.exec();}
		if(m_moneyGetNumFontObj != null){m_moneyGetNumFontObj.exec();} 
		if(m_moneyTotalNumFontObj != null){m_moneyTotalNumFontObj.exec();} 
	}
	
	// 描画
	public override void draw()
	{
		drawResult();
		drawFont();
	}
	
	// 解放
	public override void exit()
	{
	}
	
	// 描画
	public void drawResult()
	{
		if(m_baseObj != null){m_baseObj.draw();}
		if(m_moneyGetObj != null){m_moneyGetObj.draw();}
		if(m_moneyTotalObj != null){m_moneyTotalObj.draw();}
		if(m_arrowObj != null){m_arrowObj[0].draw();}
		if(m_bonusObj != null){m_bonusObj.draw();}
	}
	
	// 描画
	public void drawFont()
	{
		if(m_moneyGetNumFontObj != null){m_moneyGetNumFontObj.draw();} 
		if(m_moneyTotalNumFontObj != null){m_moneyTotalNumFontObj.draw();} 
	}
	
	// ハンドル
	public void setup(RunResultParam param)
	{
		m_result = param;

		m_money = UserInfo.MONEY;
		m_moneyAdd = m_result.m_moneyAdd;
		// A negative gain is treated as 0; the counter then finishes on the first exec after
		// start.
		if(m_moneyAdd <= 0){m_moneyAdd = 0;}
		
		// ベースオブジェクト
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(1, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj(this);

		m_moneyGetObj = new SS5AnimeObj();
		m_moneyGetObj.load("Graphics/UI/anim/result.bytes");
		m_moneyGetObj.changeSeq2(37, 3, false);
		m_moneyGetObj.setTransXYZ(-112.0f, 10.0f, 0.0f);
		m_moneyGetObj.setParentObj(m_baseObj);

		m_moneyTotalObj = new SS5AnimeObj();
		m_moneyTotalObj.load("Graphics/UI/anim/result.bytes");
		m_moneyTotalObj.changeSeq2(37, 5, false);
		m_moneyTotalObj.setTransXYZ(112.0f, 10.0f, 0.0f);
		m_moneyTotalObj.setParentObj(m_baseObj);
		
		m_arrowObj = new SS5AnimeObj[1];
		for(int i=0; i<1; i++)
		{
			m_arrowObj[i] = new SS5AnimeObj();
			m_arrowObj[i].load("Graphics/UI/anim/result.bytes");
			m_arrowObj[i].changeSeq2(33, 0, false);
			m_arrowObj[i].setTransXYZ(0.0f, 0.0f, 0.0f);
			m_arrowObj[i].setParentObj(m_baseObj);
		}

		// 獲得金額
		m_moneyGetNumFontObj = new FontObj();
		m_moneyGetNumFontObj.setTransXYZ(-112.0f, -14.0f, 0.0f);
		m_moneyGetNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_moneyGetNumFontObj.setParentObj(m_baseObj);
		m_moneyGetNumFontObj.setSize(20);
		m_moneyGetNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// The gained amount text is set once from the clamped gain and does not change while
		// counting.
		m_moneyGetNumFontObj.text(m_moneyAdd.ToString() + "G");     

		// 所持金額
		m_moneyTotalNumFontObj = new FontObj();
		m_moneyTotalNumFontObj.setTransXYZ(112.0f, -14.0f, 0.0f);
		m_moneyTotalNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_moneyTotalNumFontObj.setParentObj(m_baseObj);
		m_moneyTotalNumFontObj.setSize(20);
		m_moneyTotalNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_moneyTotalNumFontObj.text(m_money.ToString() + "G");     
	}

	// 開始
	public void start()
	{
		m_phase = 1;
	}

	// スキップ
	public void skip()
	{
		// skip empties the remaining gain and updates the text but leaves m_phase as it is;
		// checkFinish turns true only after a later exec in phase 1, or never if start was not
		// called.
		while(true)
		{
			if(m_moneyAdd > 0)
			{
				m_moneyAdd--;
				m_money++;
			}
			else
			{
				break;
			}
		}
		if(m_money > 999999999){m_money=999999999;}
		m_moneyTotalNumFontObj.text(m_money.ToString() + "G");
	}

	// 終了チェック
	public bool checkFinish()
	{
		if(m_phase == 2){return true;}
		return false;
	}
}
