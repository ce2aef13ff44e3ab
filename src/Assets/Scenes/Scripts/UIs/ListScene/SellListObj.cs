/*
 * Lays out the current sell list as a scrolling grid of icons. setupSellList clears earlier icons
 * and picks one icon kind from the first entry of ListSceneManager.m_sellList. It builds that kind
 * for every entry, then creates a vertical scroller and parents the list to it. The lifecycle
 * overrides only pass through to IconListObj.
 */
using UnityEngine;
using System.Collections.Generic;

//リスト一覧
public class SellListObj : IconListObj{

    //--------------|--------------|--------------|--------------|--------------|

    public override void init(){
        base.init();
    }

    public override void exec(){
        base.exec();
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void draw(){
        base.draw();
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void exit(){
        base.exit();
    }

    //--------------|--------------|--------------|--------------|--------------|
    
    public void setupSellList(){
        // reset runs before the empty checks, so a null or empty list leaves the grid cleared and
        // no scroller is created here.
        reset();
        if(ListSceneManager.m_sellList == null){return;}
        if(ListSceneManager.m_sellList.Count == 0){return;}
        
        float top = DisplayPos.TOP - 100.0f + 54.0f;
        float bottom = DisplayPos.BOTTOM - 54.0f;
        
        List<SellData> list = ListSceneManager.m_sellList;
        // The first entry decides the type for the whole list, and every later entry is read
        // through that same field.
        if(list[0].m_porter != null){m_type = 0;}
        else if(list[0].m_rider != null){m_type = 1;}
        else if(list[0].m_item != null){m_type = 2;}
        else{m_type = 3;}
        
        if(m_buttonControllObj == null){
            m_buttonControllObj = new ButtonBaseObj();
            m_buttonControllObj.regist("リスト一覧");
        }
        
        IconSingleObj iconObj = null;
        
        if(m_type == 0){
            m_iconCount = list.Count;
            for(int i=0;i<m_iconCount;++i){
                iconObj = new IconSingleObj();
                // Seven columns 128 apart starting at x -384, and rows 128 apart going down from y
                // -172. Index 9 lands in column 2, row 1, at (-128, -300).
                iconObj.setTransTopXYZ(-384.0f+((i%7)*128),-172-((i/7)*128),0.0f);
                iconObj.setDrawAreaTB(top,bottom);
                iconObj.setupP(list[i].m_porter);
                iconObj.setParentObj(this);
                iconObj.updataSelect(m_typeSelect);
                m_iconListObj.Add(iconObj);
            }
        }else if(m_type == 1){
            m_iconCount = list.Count;
            for(int i=0;i<m_iconCount;++i){
                iconObj = new IconSingleObj();
                iconObj.setTransTopXYZ(-384.0f+((i%7)*128),-172-((i/7)*128),0.0f);
                iconObj.setDrawAreaTB(top,bottom);
                iconObj.setupR(list[i].m_rider);
                iconObj.setParentObj(this);
                iconObj.updataSelect(m_typeSelect);
                m_iconListObj.Add(iconObj);
            }
        }else if(m_type == 2){
            m_iconCount = list.Count;
            for(int i=0;i<m_iconCount;++i){
                iconObj = new IconSingleObj();
                iconObj.setTransTopXYZ(-384.0f+((i%7)*128),-172-((i/7)*128),0.0f);
                iconObj.setDrawAreaTB(top,bottom);
                iconObj.setupItem(list[i].m_item);
                iconObj.setParentObj(this);
                iconObj.updataSelect(m_typeSelect);
                m_iconListObj.Add(iconObj);
            }
        }else if(m_type == 3){
            m_iconCount = list.Count;
            for(int i=0;i<m_iconCount;++i){
                iconObj = new IconSingleObj();
                iconObj.setTransTopXYZ(-384.0f+((i%7)*128),-172-((i/7)*128),0.0f);
                iconObj.setDrawAreaTB(top,bottom);
                iconObj.setupItemSp(list[i].m_itemSp);
                iconObj.setParentObj(this);
                iconObj.updataSelect(m_typeSelect);
                m_iconListObj.Add(iconObj);
            }
        }
        
        // Rows needed plus one, using integer division. 20 icons give 3, and 14 icons also give 3.
        int sizeFirst = m_iconCount/7 + 1;
        
        //スクロール用
        m_scrollObj = new ScrollBaseObj();
        m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT,DisplayPos.TOP-108.0f,DisplayPos.RIGHT,DisplayPos.BOTTOM+88.0f);
        // The scroll range is everything beyond three rows. For 35 icons it is (6 - 3) × 128 =
        // 384.
        m_scrollObj.setVirtical((sizeFirst-3)*128,0.0f);
        m_scrollObj.regist("一覧");
        m_scrollObj.createBarV(432.0f);
        m_scrollObj.setBarTrans(532.0f,-8,0.0f);

        setParentObj(m_scrollObj);
        
        // Places the list at x 1136 with the scroller asleep, so it stays inactive until other
        // code wakes it.
        m_trans.x = 1136.0f;
        m_scrollObj.sleep(true);
    }
}
