/*
 * Shows a result window listing reward items: setup builds the backdrop filter, the window frame,
 * base, title and touch prompt, one row object per reward and a rectangular alpha mask, and adds a
 * scroll control only when there are more than three rows. The row objects hang off a dummy parent
 * that follows the window's position and, when scrolling exists, the scroll control, so scrolling
 * moves every row together. Each frame exec advances the scroll and an opening animation on the
 * vertical scale, then updates every part; draw shows the frame parts at once and the mask and
 * rows only after the window is fully open. setup must run before exec or draw, since those walk
 * the row list it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunResultItemWindowObj : BaseObj
{
	//.................................
	
	protected List<ResultReward> 	m_rewardList;

	// 表示オブジェクト関連
	protected BaseObj	m_scrollDummyObj;
	protected TexObj	m_filterObj;
	protected SS5AnimeObj		m_windowObj;
	protected SS5AnimeObj		m_baseObj;
	protected SS5AnimeObj		m_titleObj;
	protected SS5AnimeObj		m_touchObj;
	protected List<RunResultItemSingleObj>	m_itemObjList;
	protected FontObj			m_numFontObj;
	protected AlphaMaskRectObj	m_alphaMaskObj;
	protected ScrollBaseObj		m_scrollObj;

	//.................................
	
	// コンストラクタ
	public RunResultItemWindowObj(){}
	
	// 初期化(new時に1回呼ぶ)
	public override void init()
	{
	}
	
	// 更新＆描画
	public override void exec()
	{
		// The scroll runs before the matrices are computed so the rows use this frame's scroll
		// offset.
		if(m_scrollObj != null){m_scrollObj.exec();}

		// ウィンドウ開閉
		if(m_scale.y < 1.0f){m_scale.y += 0.1f;}

		calcMatrix();
		if(m_scrollDummyObj != null){
			// The dummy parent copies the window's position so the rows stay inside the window
			// wherever it is placed.
			m_scrollDummyObj.setTransXYZ(m_trans.x, m_trans.y, m_trans.z);
			m_scrollDummyObj.calcMatrix();
		}
		if(m_filterObj != null){m_filterObj.exec();}
		if(m_windowObj != null){m_windowObj.exec();}
		if(m_baseObj != null){m_baseObj.exec();}
		if(m_titleObj != null){m_titleObj.exec();}
		if(m_touchObj != null){m_touchObj.exec();}

		for(int i=0; i<m_itemObjList.Count; i++)
		{
			m_itemObjList[i].exec();
		}

		if(m_numFontObj != null){m_numFontObj.exec();} 

		if(m_alphaMaskObj != null){m_alphaMaskObj.exec();}
	}
	
	// 描画
	public override void draw()
	{
		if(m_filterObj != null){m_filterObj.draw();}
		if(m_windowObj != null){m_windowObj.draw();}
		if(m_baseObj != null){m_baseObj.draw();}
		if(m_titleObj != null){m_titleObj.draw();}
		if(m_touchObj != null){m_touchObj.draw();}

		// While the window is still opening, the mask, rows, number font and scroll bar are not
		// drawn.
		if(m_scale.y < 1.0f){return;}
		if(m_alphaMaskObj != null){m_alphaMaskObj.draw();}

		// The rows are drawn in three passes, so every background comes first, then every icon,
		// then every label, and no row's background covers another row's icon or text.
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

		if(m_scrollObj != null){m_scrollObj.draw();}
	}
	
	// 解放
	public override void exit()
	{
		// Only the scroll control is unregistered, because it is the only part that was
		// registered.
		if(m_scrollObj != null){m_scrollObj.registOut();}
	}
	
	// ハンドル
	public void setup(List<ResultReward> rl)
	{
		m_rewardList = rl;
		
		m_itemObjList = new List<RunResultItemSingleObj>();
		int numTotal = 0;

		// Starting at zero makes exec play the opening animation from closed.
		m_scale.y = 0.0f;

		// フィルターオブジェクト
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
        m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
        m_filterObj.setCentering(true);
        
		// ウィンドウオブジェクト
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.changeSeq(0, false);
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.setParentObj(this);
		
		// ベースオブジェクト
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(5, false);
		m_baseObj.setTransXYZ(0.0f, -16.0f, 0.0f);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(m_windowObj);

		m_titleObj = new SS5AnimeObj();
		m_titleObj.load("Graphics/UI/anim/result.bytes");
		m_titleObj.changeSeq2(37, 11, false);
		m_titleObj.setTransXYZ(0.0f, 208.0f, 0.0f);
		m_titleObj.setParentObj(m_windowObj);
		
		m_touchObj = new SS5AnimeObj();
		m_touchObj.load("Graphics/UI/anim/result.bytes");
		m_touchObj.changeSeq(25, false);
		m_touchObj.setTransXYZ(0.0f, -280.0f, 0.0f);
		m_touchObj.setUVSqueezeFlag(true, 1.0f);

		m_scrollDummyObj = new BaseObj();
		for(int i=0; i<m_rewardList.Count; i++)
		{
			RunResultItemSingleObj itemObj = new RunResultItemSingleObj();
			itemObj.setup(m_rewardList[i]);
			// Rows sit 134 apart, starting at 118: the first row is at 118, the second at -16, the
			// third at -150 and the fourth at -284.
			itemObj.setTransXYZ(0.0f, 118.0f - (i*134), 0.0f);
			itemObj.setParentObj(m_scrollDummyObj);
			m_itemObjList.Add(itemObj);

			numTotal += m_rewardList[i].m_num;
		}

		// スクロールオブジェクト
		if(m_itemObjList.Count > 3)
		{
			m_scrollObj = new ScrollBaseObj();
			m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT+256.0f, DisplayPos.TOP-96.0f, DisplayPos.RIGHT-256.0f, DisplayPos.BOTTOM+96.0f);
			// The scroll range covers the rows beyond the first three; for example, five rows give
			// (5-3)*134 = 268, two rows of travel.
			m_scrollObj.setVirtical((m_itemObjList.Count-3)*134, 0.0f);
			m_scrollObj.regist("特殊獲得報酬");
			m_scrollObj.createBarV(346.0f);
			m_scrollObj.setBarTrans(260.0f, -24.0f, -10.0f);
			
			// When there is no scroll control, the dummy parent has no parent, and the rows simply
			// follow the position copied in exec.
			m_scrollDummyObj.setParentObj(m_scrollObj);
		}

		// マスクオブジェクト
		m_alphaMaskObj = new AlphaMaskRectObj();
		// The mask rectangle clips the rows to the window's list area, which hides rows that have
		// scrolled out of view.
		m_alphaMaskObj.setRect(-280.0f, 172.0f, 280.0f, -208.0f);
		m_alphaMaskObj.setParentObj(this);
		m_alphaMaskObj.setTransZ(-5.0f);
	}
	
	// ウィンドウ外　タッチチェック
	public bool checkTouchOutWindow()
	{
		// Touches are ignored until the window has fully opened; after that, any trigger plays a
		// sound and reports true.
		if(m_scale.y < 1.0f){return false;}

		if(StTouch.getTrigger(-1))
		{
			StSound.playSe(3);
			return true;
		}
		return false;
	}
}
