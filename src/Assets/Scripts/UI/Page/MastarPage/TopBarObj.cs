/*
 * Builds and runs the top bar of a page from optional parts: a base animation, a back button, a
 * page title, a counter and a sort button. setup creates the base and the back button. pageTitle,
 * setupCounter and setSortButton each add or replace their own parts, and setNum then updates the
 * counter values and colors. exec recomputes this bar's matrix and then ticks each part that is
 * not null, and draw renders the same parts in a fixed order, so any part may be absent. The
 * counter's numbers and slash are parented to the counter base, and the sort button is parented to
 * the bar.
 */
using System.Collections.Generic;
//==============================
// 上部のバー
//==============================

public class TopBarObj : BaseObj
{
	/// <summary>
	/// A-suffixed kinds, TEAM, GACHAPOINT and PAIRGACHAPOINT show one centered current number.
	/// B-suffixed kinds show the current number, a slash and a max. NONE builds no counter, and MAX
	/// matches no case in setupCounter, so it leaves the counter empty too.
	/// </summary>
	public enum COUNT_TYPE
	{
		NONE,
		POSSESSION_A,
		POSSESSION_B,
		NUMBER_A,
		NUMBER_B,
		FRIEND_A,
		FRIEND_B,
		TEAM,
		GACHAPOINT,
		PAIRGACHAPOINT,
		MAX
	}
	
	protected COUNT_TYPE		m_type;
	
	protected int				m_numNow=-1;
	protected SS5AnimeObj		m_baseObj;
	protected LTBackButtonObj	m_backButtonObj;
	protected SS5AnimeObj		m_pageTitleBaseObj;
	protected int				m_nowMax=-1;
	/// <summary>
	/// Selects the rule setNum uses to turn the current number red: 1 means when now &gt; max, 2
	/// means when now &gt;= max. Any other value leaves its color as it is.
	/// </summary>
	protected int				m_overColorType=1;
	protected SS5AnimeObj		m_countBaseObj;
	protected SS5AnimeObj		m_countSlashObj;
	protected NumObj			m_countNumNowObj;
	protected NumObj			m_countNumMaxObj;
	protected SortButtonObj		m_sortButtonObj;
	
	protected List<SS5AnimeObj>	m_attachPartsObj;
	
	protected TexObj			m_pageTitleObj;
	
    unsafe public override void init()
    {
    }

    unsafe public override void exec() 
    {
        // The count base runs before the numbers and slash that are parented to it.
        calcMatrix();
        if (m_baseObj != null)
        {
        	m_baseObj.exec();
        }
        if (m_pageTitleBaseObj != null)
        {
        	m_pageTitleBaseObj.exec();
        }
        if (m_countBaseObj != null)
        {
        	m_countBaseObj.exec();
        }
        if (m_countSlashObj != null)
        {
        	m_countSlashObj.exec();
        }
        if (m_countNumNowObj != null)
        {
        	m_countNumNowObj.exec();
        }
        if (m_countNumMaxObj != null)
        {
        	m_countNumMaxObj.exec();
        }
        if (m_backButtonObj != null)
        {
        	m_backButtonObj.exec();
        }
        if (m_pageTitleObj != null)
        {
        	m_pageTitleObj.exec();
        }
        if (m_sortButtonObj != null)
        {
        	m_sortButtonObj.exec();
        }
    }

    unsafe public override void draw()
    {
   		// Parts are drawn in this order, so the back button, title texture and sort button are
   		// drawn after the base and counter parts.
   		if (m_baseObj != null)
        {
   			m_baseObj.draw();
        }
        if (m_pageTitleBaseObj != null)
        {
        	m_pageTitleBaseObj.draw();
        }
        if (m_countBaseObj != null)
        {
        	m_countBaseObj.draw();
        }
        if (m_countSlashObj != null)
        {
        	m_countSlashObj.draw();
        }
        if (m_countNumNowObj != null)
        {
        	m_countNumNowObj.draw();
        }
        if (m_countNumMaxObj != null)
        {
        	m_countNumMaxObj.draw();
        }
        if (m_backButtonObj != null)
        {
        	m_backButtonObj.draw();
        }
        if (m_pageTitleObj != null)
        {
        	m_pageTitleObj.draw();
        }
        if (m_sortButtonObj != null)
        {
        	m_sortButtonObj.draw();
        }
	}

    unsafe public override void exit()
    {
		// Only the back button is unregistered here; the field keeps its reference and the other
		// parts are left as they are.
		if (m_backButtonObj != null)
        {
			m_backButtonObj.registOut();
        }
	}

    //----------------------------------------
    //
    //	初期化
    //
    unsafe public void setup()
    {
    	m_baseObj = new SS5AnimeObj();
        m_baseObj.load( Def.PATH_UI_SS5_COMMON );
    	m_baseObj.changeSeq((int)Def.COMMON_ANIME_SEQ.TOP_BASE_SEQ,false);
    	m_baseObj.setTransTopXYZ(0,-50,0);
    	
    	m_backButtonObj = new LTBackButtonObj();
    	m_backButtonObj.setup();
    	m_backButtonObj.setSeID(2);
    	m_backButtonObj.regist("戻る");
	}
	
	
	//----------------------------------------
    //
    //	戻るボタン作成
    //
	public void createBack()
	{
		// Replaces the field without calling registOut on a button already held; deleteBack is the
		// path that unregisters one.
		m_backButtonObj = new LTBackButtonObj();
    	m_backButtonObj.setup();
    	m_backButtonObj.setSeID(2);
    	m_backButtonObj.regist("戻る");
    }
    
    
    //----------------------------------------
    //
    //	戻るボタン削除
    //
	public void deleteBack() 
	{
		if (m_backButtonObj != null)
        {
			m_backButtonObj.registOut();
			// Once the field is cleared, exec, draw, exit and a repeat deleteBack all skip the
			// back button.
			m_backButtonObj = null;
        }
    }
    
    //----------------------------------------
    // pageTitle
    //
    public void pageTitle(int num)
    {
    	// The texture's existence is checked in FilePackerManager only when
    	// ResourceBinder.m_outsideFlag is set. If the texture is missing, both title parts are
    	// cleared so exec and draw skip them, and no load of the missing path is attempted.
    	if (ResourceBinder.m_outsideFlag == true)
		{
    		if(FilePackerManager.checkExist(PATH_TEX.PAGE_TITLE(num)) == false)
    		{
    			m_pageTitleBaseObj = null;
    			m_pageTitleObj = null;
    			return;
    		}
		}
    	
    	m_pageTitleBaseObj = new SS5AnimeObj();
        m_pageTitleBaseObj.load(Def.PATH_UI_SS5_COMMON);
        m_pageTitleBaseObj.changeSeq((int)Def.COMMON_ANIME_SEQ.MAIN_PAGE_TITLE_BASE_SEQ,false);
        // The title texture below is offset by (-64, +24) from this base; keep that offset when
        // moving either one.
        m_pageTitleBaseObj.setTransTopXYZ(-400,-30,0);
        
        m_pageTitleObj = new TexObj();
        m_pageTitleObj.load(PATH_TEX.PAGE_TITLE(num));
        m_pageTitleObj.setTransTopXYZ(-464,-6,0);
        m_pageTitleObj.setUVSqueezeFlag(true,1.0f);
    }
	
    //----------------------------------------
    //
    //	アタッチ
    //
    public void addAttach(SS5AnimeObj obj)
    {
     	// The list is created on the first attach and stays null until then.
     	if (m_attachPartsObj == null)
    	{
    		m_attachPartsObj = new List<SS5AnimeObj>();
    	}
    	m_attachPartsObj.Add(obj);
    }
    
    public void removeAttach(SS5AnimeObj obj)
    {
    	if (m_attachPartsObj == null)
    	{
    		return;
    	}
    	else if (obj == null)
    	{
    		// Passing null drops the whole list instead of one entry, and the next addAttach
    		// starts a new list.
    		m_attachPartsObj = null;
    		return;
    	}
    	else
    	{
    		// List.Remove deletes only the first matching reference and does nothing if obj is not
    		// in the list.
    		m_attachPartsObj.Remove(obj);
    	}
    }
    
    //----------------------------------------
    //
    // カウンター作成
    //
    public void setupCounter(COUNT_TYPE type)
    {
    	m_type = type;
    	
    	// Every counter part is cleared first, so calling again with a new type discards the
    	// previous counter, and NONE leaves the bar without one.
    	m_countBaseObj	 = null;
    	m_countNumNowObj = null;
    	m_countNumMaxObj = null;
    	m_countSlashObj  = null;
    	
    	
    	
    	if(m_type == COUNT_TYPE.NONE)
		{
    		
    		return;
		}
    	
    	float x = 0;
    	
    	// Every type except NONE and MAX gets the shared count base here, so the two switches
    	// below can use m_countBaseObj without a null check.
    	switch(type)
		{
    		case COUNT_TYPE.POSSESSION_A:
    		case COUNT_TYPE.POSSESSION_B:
    		case COUNT_TYPE.NUMBER_A:
    		case COUNT_TYPE.NUMBER_B:
    		case COUNT_TYPE.FRIEND_A:
    		case COUNT_TYPE.FRIEND_B:
    		case COUNT_TYPE.TEAM:
    		case COUNT_TYPE.GACHAPOINT:
    		case COUNT_TYPE.PAIRGACHAPOINT:
    			m_countBaseObj = new SS5AnimeObj();
    			m_countBaseObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countBaseObj.changeSeq((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,false);
    			m_countBaseObj.setTransTopXYZ(-344,-84,0);
    			break;
		}
    	
    	switch(m_type)
		{
    		case COUNT_TYPE.POSSESSION_A:
    		case COUNT_TYPE.POSSESSION_B:
    			// changeSeq2 selects the MAIN_COUNT_PARTS entry that matches the type within the
    			// count base sequence.
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.POSSESSION,false);
    			break;
    		case COUNT_TYPE.NUMBER_A:
    		case COUNT_TYPE.NUMBER_B:
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.NUMBER,false);
    			break;
    		case COUNT_TYPE.FRIEND_A:
    		case COUNT_TYPE.FRIEND_B:
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.FRIEND,false);
    			break;
    		case COUNT_TYPE.TEAM:
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.TEAM,false);
    			break;
    		case COUNT_TYPE.GACHAPOINT:
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.GACHAPOINT,false);
    			break;
    		case COUNT_TYPE.PAIRGACHAPOINT:
    			m_countBaseObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_COUNT_PARTS_BASE_SEQ,(int)Def.MAIN_COUNT_PARTS.PAIRGACHAPOINT,false);
    			break;
		}
    	
    	switch(m_type)
		{
    		case COUNT_TYPE.POSSESSION_A:
    		case COUNT_TYPE.NUMBER_A:
    		case COUNT_TYPE.FRIEND_A:
    		case COUNT_TYPE.TEAM:
    			// For single-number kinds x is 40, so the number is placed at 40 + 40 = 80 on the
    			// count base, centered.
    			x = 40;
    			m_countNumNowObj = new NumObj(4,14);
    			m_countNumNowObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countNumNowObj.setNumTransXYZ(40 + x,10,0);
    			m_countNumNowObj.setNumSeq((int)Def.COMMON_ANIME_SEQ.MAIN_NUM_MIN_MAX);
    			m_countNumNowObj.setNum(0,true);
    			m_countNumNowObj.setPlacement(NumObj.PLACEMENT.CENTER);
    			m_countNumNowObj.setParentObj(m_countBaseObj);
    			break;
    		case COUNT_TYPE.GACHAPOINT:
    		case COUNT_TYPE.PAIRGACHAPOINT:
    			x = 40;
    			// Gacha point kinds differ from the other single-number kinds only by passing 6
    			// instead of 4 as the first NumObj argument.
    			m_countNumNowObj = new NumObj(6,14);
    			m_countNumNowObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countNumNowObj.setNumTransXYZ(40 + x,10,0);
    			m_countNumNowObj.setNumSeq((int)Def.COMMON_ANIME_SEQ.MAIN_NUM_MIN_MAX);
    			m_countNumNowObj.setNum(0,true);
    			m_countNumNowObj.setPlacement(NumObj.PLACEMENT.CENTER);
    			m_countNumNowObj.setParentObj(m_countBaseObj);
    			break;
    		
    		
    		case COUNT_TYPE.POSSESSION_B:
    		case COUNT_TYPE.NUMBER_B:
    		case COUNT_TYPE.FRIEND_B:
    			// For now/max kinds x is 0. The current number is at 40 with RIGHT placement, the
    			// slash is at 56 and the max is at 72 with LEFT placement, all relative to the
    			// count base.
    			x = 0;
    			m_countNumNowObj = new NumObj(4,14);
    			m_countNumNowObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countNumNowObj.setNumTransXYZ(40 + x,10,0);
    			m_countNumNowObj.setNumSeq((int)Def.COMMON_ANIME_SEQ.MAIN_NUM_MIN_MAX);
    			m_countNumNowObj.setNum(0,true);
    			m_countNumNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
    			m_countNumNowObj.setParentObj(m_countBaseObj);
    			
    			m_countNumMaxObj = new NumObj(4,14);
    			m_countNumMaxObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countNumMaxObj.setNumTransXYZ(72 + x,10,0);
    			m_countNumMaxObj.setNumSeq((int)Def.COMMON_ANIME_SEQ.MAIN_NUM_MIN_MAX);
    			m_countNumMaxObj.setNum(0,true);
    			m_countNumMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
    			m_countNumMaxObj.setParentObj(m_countBaseObj);
    			
    			m_countSlashObj = new SS5AnimeObj();
    			m_countSlashObj.load(Def.PATH_UI_SS5_COMMON);
    			m_countSlashObj.setTransXYZ(56 + x,10,0);
				m_countSlashObj.changeSeq2((int)Def.COMMON_ANIME_SEQ.MAIN_NUM_MIN_MAX,(int)Def.NEW_NUM_SLASH.SEQ,false);
				m_countSlashObj.setParentObj(m_countBaseObj); 
    			break;

		}
    	
    			
    }
    
    
    public void setNum(int now,int max = -1)
    {
    	
		// Placement is applied again after each value change: RIGHT when a slash exists (the
		// now/max kinds) and CENTER otherwise, as in setupCounter.
		if (m_countNumNowObj != null)
    	{
    		m_countNumNowObj.setNum(now,true);
    		if (m_countSlashObj != null)
			{
    			m_countNumNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			}
    		else
    		{
    			m_countNumNowObj.setPlacement(NumObj.PLACEMENT.CENTER);
    		}
    	}
		if (m_countNumMaxObj != null)
    	{
    		// A max of -1, the default, keeps the max number already shown.
    		if (max != -1)
			{
				m_countNumMaxObj.setNum(max,true);
        		m_countNumMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
			}
			
        	// The red check runs only for now/max kinds and compares now against the max argument,
        	// not against the max already shown. Example: now 10 with max 10 stays white under
        	// type 1 but turns red under type 2.
        	if (m_overColorType == 1)
			{
				if(now > max)
				{
					setNumNowColor(1,0,0,1);
				}
				else
				{
					setNumNowColor(1,1,1,1);
				}
			}
			else if (m_overColorType == 2)
			{
				if (now >= max)
				{
					setNumNowColor(1,0,0,1);
				}
				else
				{
					setNumNowColor(1,1,1,1);
				}
			}
    	}
    }
    
    public void setOverColorType(int type)
    {
    	m_overColorType = type;
    }
    
    
    /// <summary>
    /// setNum can overwrite the current number's color afterwards when the red check applies.
    /// </summary>
    public void setNumColor(float r,float g,float b,float a)
    {
		if (m_countNumNowObj != null)
    	{
    		m_countNumNowObj.setNumColor(r,g,b,a);
    	}
		if (m_countNumMaxObj != null)
    	{
    		m_countNumMaxObj.setNumColor(r,g,b,a);
    	}
    }
    
    public void setNumNowColor(float r,float g,float b,float a)
    {
		if (m_countNumNowObj != null)
    	{
    		m_countNumNowObj.setNumColor(r,g,b,a);
    	}
    }
    
    public void setNumMaxColor(float r,float g,float b,float a)
    {
		if (m_countNumMaxObj != null)
    	{
    		m_countNumMaxObj.setNumColor(r,g,b,a);
    	}
    }
    
    
    //----------------------------------------
	//
	//	ソートボタン
	//
	//
	public void setSortButton(int type)
	{
		// Any existing sort button is unregistered and dropped before a new one is built, so
		// repeated calls keep only one.
		if (m_sortButtonObj != null)
        {
			m_sortButtonObj.registOut();
			m_sortButtonObj = null;
        }
	
		m_sortButtonObj = new SortButtonObj();
		
		m_sortButtonObj.setTransTopXYZ(370,-48,0);
		
		m_sortButtonObj.setup(type);
		m_sortButtonObj.setParentObj(this);
	}
	
	public void setSortType(int type)
	{
		// Does nothing until setSortButton has created a button.
		if (m_sortButtonObj != null)
		{
			m_sortButtonObj.setSortTyep(type);
		}
	}
	
	public SortButtonObj getSortButton()
	{
		// Returns null before setSortButton is called or after deleteSort.
		return m_sortButtonObj;
	}
	
	
	public void deleteSort()
	{
		if (m_sortButtonObj != null)
		{
			m_sortButtonObj.kill();
			// Once the field is cleared, exec, draw and getSortButton see no sort button.
			m_sortButtonObj = null;
		}
	}
}
