/*
 * Builds the result panel for run distance and experience gained: a base animation parented to
 * this object, with label animations and two number texts parented to the base, so moving this
 * object moves the whole panel. setup must run first; exec steps each part and draw paints the
 * animations before the texts.
 */
using UnityEngine;

public class RunResultDistanceObj : BaseObj
{
	//.................................

	protected RunResultParam	m_result;

	// 表示オブジェクト関連.
	protected SS5AnimeObj		m_baseObj;
	protected SS5AnimeObj		m_distanceObj;
	protected SS5AnimeObj		m_expObj;
	protected SS5AnimeObj[]		m_arrowObj;
	protected SS5AnimeObj		m_bonusObj;
	protected FontObj			m_distanceNumFontObj;
	protected FontObj			m_expNumFontObj;

	//.................................

	// コンストラクタ
	public RunResultDistanceObj(){}

	// 初期化(new時に1回呼ぶ)
	public override void init()
	{
	}

	// 更新＆描画
	public override void exec()
	{
		calcMatrix();

		if(m_baseObj != null){m_baseObj.exec();}
		if(m_distanceObj != null){m_distanceObj.exec();}
		if(m_expObj != null){m_expObj.exec();}
		if(m_bonusObj != null){m_bonusObj.exec();}
		// m_arrowObj holds one element, so only index 0 is stepped and drawn.
		if(m_arrowObj != null){m_arrowObj[0].exec();}
		if(m_distanceNumFontObj != null){m_distanceNumFontObj.exec();} 
		if(m_expNumFontObj != null){m_expNumFontObj.exec();} 
	}

	// 描画
	public override void draw()
	{
		// Splitting drawing into drawResult and drawFont lets the numbers be drawn after all panel
		// graphics.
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
		if(m_distanceObj != null){m_distanceObj.draw();}
		if(m_expObj != null){m_expObj.draw();}
		if(m_bonusObj != null){m_bonusObj.draw();}
		if(m_arrowObj != null){m_arrowObj[0].draw();}
	}

	// 描画
	public void drawFont()
	{
		if(m_distanceNumFontObj != null){m_distanceNumFontObj.draw();} 
		if(m_expNumFontObj != null){m_expNumFontObj.draw();} 
	}

	// ハンドル
	public void setup(RunResultParam param)
	{
		m_result = param;
		
		// The experience shown is the result's experience minus the user's stored value, e.g. 1500
		// - 1200 = 300, so setup has to run before UserInfo.EXP is raised to the new total, or it
		// would show 0.
		int malAddExp = m_result.m_uexp - UserInfo.EXP;
		
		// ベースオブジェクト
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(1, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj(this);

		m_distanceObj = new SS5AnimeObj();
		m_distanceObj.load("Graphics/UI/anim/result.bytes");
		// Frames 0 and 1 of sequence 37 sit 112 units left and right of the base centre; the
		// number texts use the same x offsets at y -14 so each sits under its frame.
		m_distanceObj.changeSeq2(37, 0, false);
		m_distanceObj.setTransXYZ(-112.0f, 10.0f, 0.0f);
		m_distanceObj.setParentObj(m_baseObj);

		m_expObj = new SS5AnimeObj();
		m_expObj.load("Graphics/UI/anim/result.bytes");
		m_expObj.changeSeq2(37, 1, false);
		m_expObj.setTransXYZ(112.0f, 10.0f, 0.0f);
		m_expObj.setParentObj(m_baseObj);
		
		m_arrowObj = new SS5AnimeObj[1];
		for(int i=0; i<1; i++)
		{
			m_arrowObj[i] = new SS5AnimeObj();
			m_arrowObj[i].load("Graphics/UI/anim/result.bytes");
			m_arrowObj[i].changeSeq2(33, 0, false);
			m_arrowObj[i].setTransXYZ(0.0f, 0.0f, 0.0f);
			m_arrowObj[i].setParentObj(m_baseObj);
		}

		// 距離数
		m_distanceNumFontObj = new FontObj();
		m_distanceNumFontObj.setTransXYZ(-112.0f, -14.0f, 0.0f);
		m_distanceNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_distanceNumFontObj.setParentObj(m_baseObj);
		m_distanceNumFontObj.setSize(20);
		m_distanceNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// Distance is shown as the integer followed by "m".
		m_distanceNumFontObj.text(m_result.m_runDist.ToString() + "m");     

		// 経験値数
		m_expNumFontObj = new FontObj();
		m_expNumFontObj.setTransXYZ(112.0f, -14.0f, 0.0f);
		m_expNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_expNumFontObj.setParentObj(m_baseObj);
		m_expNumFontObj.setSize(20);
		m_expNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_expNumFontObj.text(malAddExp.ToString());     
	}
}
