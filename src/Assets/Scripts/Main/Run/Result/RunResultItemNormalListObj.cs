/*
 * Lays out a list of run rewards two per row under a header with a total count, optionally inside
 * a vertical scroller. setup creates a row plate for every pair of rewards, one
 * RunResultItemSingleObj per reward, and sums the counts; exec and draw walk those lists without
 * null checks, so setup must run before either. When there are more than two rows the whole list
 * is parented to a ScrollBaseObj, which exec steps first and exit unregisters.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunResultItemNormalListObj : FadeMoveObj
{
	//.................................
	
	protected List<ResultReward> 	m_rewardList;

	// 表示オブジェクト関連.
	protected SS5AnimeObj		m_baseObj;
	protected SS5AnimeObj		m_titleObj;
	protected SS5AnimeObj		m_numBaseObj;
	protected List<SS5AnimeObj>	m_itemBaseObjList;
	protected List<RunResultItemSingleObj>	m_itemObjList;
	protected FontObj			m_numFontObj;
	protected ScrollBaseObj		m_scrollObj;

	//.................................
	
	// コンストラクタ
	public RunResultItemNormalListObj(){}
	
	// 初期化(new時に1回呼ぶ)
	public override void init()
	{
	}
	
	// 更新＆描画
	public override void exec()
	{
		if(m_scrollObj != null){m_scrollObj.exec();}

		// Scrolling and fade movement are applied before calcMatrix so the children are positioned
		// from this frame's values.
		fadeMoveExec();
		
		calcMatrix();
		
		if(m_baseObj != null){m_baseObj.exec();}
		if(m_titleObj != null){m_titleObj.exec();}
		if(m_numBaseObj != null){m_numBaseObj.exec();}

		for(int i=0; i<m_itemBaseObjList.Count; i++)
		{
			m_itemBaseObjList[i].exec();
		}
		for(int i=0; i<m_itemObjList.Count; i++)
		{
			m_itemObjList[i].exec();
		}

		if(m_numFontObj != null){m_numFontObj.exec();} 
	}
	
	// 描画
	public override void draw()
	{
		if(m_baseObj != null){m_baseObj.draw();}
		if(m_titleObj != null){m_titleObj.draw();}
		if(m_numBaseObj != null){m_numBaseObj.draw();}

		for(int i=0; i<m_itemBaseObjList.Count; i++)
		{
			m_itemBaseObjList[i].draw();
		}
		// Items are drawn in three passes, so every item's plate is painted before any icon and
		// every icon before any text, keeping neighbouring items from covering each other's text.
		for(int i=0; i<m_itemObjList.Count; i++)
		{
			m_itemObjList[i].drawResult();
		}
		for(int i=0; i<m_itemObjList.Count; i++)
		{
			m_itemObjList[i].drawIcon();
		}
		for(int i=0; i<m_itemObjList.Count; i++)
		{
			m_itemObjList[i].drawFont();
		}

		if(m_numFontObj != null){m_numFontObj.draw();} 

		// The scroll bar is drawn last, over the list.
		if(m_scrollObj != null){m_scrollObj.draw();}
	}
	
	// 解放
	public override void exit()
	{
		if(m_scrollObj != null){m_scrollObj.registOut();}
	}
	
	// ハンドル
	public void setup(List<ResultReward> rl)
	{
		m_rewardList = rl;

		m_itemBaseObjList = new List<SS5AnimeObj>();
		m_itemObjList = new List<RunResultItemSingleObj>();
		int numTotal = 0;

		// ベースオブジェクト
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(3, false);
		m_baseObj.setTransTopXYZ(0.0f, -144.0f, 0.0f);
		m_baseObj.setParentObj(this);

		m_titleObj = new SS5AnimeObj();
		m_titleObj.load("Graphics/UI/anim/result.bytes");
		m_titleObj.changeSeq2(37, 11, false);
		m_titleObj.setTransXYZ(-80.0f, 0.0f, 0.0f);
		m_titleObj.setParentObj(m_baseObj);

		m_numBaseObj = new SS5AnimeObj();
		m_numBaseObj.load("Graphics/UI/anim/result.bytes");
		m_numBaseObj.changeSeq(11, false);
		m_numBaseObj.setTransXYZ(80.0f, 0.0f, 0.0f);
		m_numBaseObj.setParentObj(m_baseObj);

		for(int i=0; i<m_rewardList.Count; i++)
		{
			// Each even index starts a new row: row = i/2 and y = -88 - row*134; index 3 gives row
			// 1 at y -222 and x +252, sharing the plate made for index 2.
			if(i % 2 == 0)
			{
				SS5AnimeObj itemBaseObj = new SS5AnimeObj();
				itemBaseObj = new SS5AnimeObj();
				itemBaseObj.load("Graphics/UI/anim/result.bytes");
				itemBaseObj.changeSeq(4, false);
				itemBaseObj.setTransXYZ(0.0f, -88.0f - (i/2*134), 0.0f);
				itemBaseObj.setParentObj(m_baseObj);
				m_itemBaseObjList.Add(itemBaseObj);
			}

			RunResultItemSingleObj itemObj = new RunResultItemSingleObj();
			itemObj.setup(m_rewardList[i]);
			if(i % 2 == 0){itemObj.setTransXYZ(-252.0f, -88.0f - (i/2*134), 0.0f);}
			else{itemObj.setTransXYZ(252.0f, -88.0f - (i/2*134), 0.0f);}
			itemObj.setParentObj(m_baseObj);
			m_itemObjList.Add(itemObj);

			// The header total is the sum of m_num over all rewards, 0 for an empty list.
			numTotal += m_rewardList[i].m_num;
		}


		// アイテム差分数
		m_numFontObj = new FontObj();
		m_numFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_numFontObj.setSize(20);
		m_numFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_numFontObj.text("総獲得数" + "　　" + numTotal.ToString() + "個");     
		m_numFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_numFontObj.setParentObj(m_numBaseObj);
		
		// スクロールオブジェクト
		if(m_itemBaseObjList.Count > 2)
		{
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP-96.0f, DisplayPos.RIGHT, DisplayPos.BOTTOM+96.0f);
			m_scrollObj.setVirtical((m_itemBaseObjList.Count-2)*134, 0.0f);
			m_scrollObj.regist("通常獲得報酬");
			m_scrollObj.createBarV(400.0f);
			m_scrollObj.setBarTrans(532.0f, 0.0f, 0.0f);
			setParentObj(m_scrollObj);
		}

		// The list starts offset 1136 units on x; exec runs fadeMoveExec every frame before the
		// matrices are computed.
		m_trans.x = 1136.0f;
	}
}
