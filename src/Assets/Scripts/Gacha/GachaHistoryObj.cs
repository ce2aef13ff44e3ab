/*
 * Builds the scrollable list of gacha history rows, one GachaHistorySingleObj per record, stacked
 * 100 units apart. A vertical ScrollBaseObj is added only when there are more than four rows. In
 * that case it becomes this object's parent, so the rows, which are children of this object, move
 * with it. Each frame, exec updates the scroller first and then the matrices, so rows see the
 * current offset. draw paints the rows before the scroll bar, and exit unregisters the scroller.
 */
using System.Collections.Generic;

public class GachaHistoryObj : BaseObj
{
    protected List<GachaHistoryData> m_historyList;
    protected List<GachaHistorySingleObj> m_historyObjList;
    protected ScrollBaseObj m_scrollObj;

    override public void init()
    {
    }

    override public void exec()
    {
        if (m_scrollObj != null)
            m_scrollObj.exec();

        // This runs after the scroller's exec so that the scroll offset from this frame is already
        // applied when the rows compute their own matrices.
        calcMatrix();

        if (m_historyObjList != null)
        {
            for (int a = 0; a < m_historyObjList.Count; a++)
            {
                m_historyObjList[a].exec();
            }
        }
    }

    override public void draw()
    {
        if (m_historyObjList != null)
        {
            for (int a = 0; a < m_historyObjList.Count; a++)
            {
                m_historyObjList[a].draw();
            }
        }

        if (m_scrollObj != null)
            m_scrollObj.draw();
    }

    override public void exit()
    {
        if (m_scrollObj != null)
        {
            m_scrollObj.registOut();
        }
    }

    public void setup(List<GachaHistoryData> hdlist)
    {
        m_historyList = hdlist;
        
        // The row list is rebuilt from scratch on every setup call. An empty history gives no rows
        // and no scroller.
        m_historyObjList = new List<GachaHistorySingleObj>();
        GachaHistorySingleObj obj = null;
        for (int a = 0; a < m_historyList.Count; a++)
        {
            obj = new GachaHistorySingleObj();
            // Row a is placed at y = -164 - 100a. For example, the third row (a = 2) sits at -364.
            obj.setTransTopXYZ(0f, -164f - a * 100f, 0f);
            obj.setup(m_historyList[a]);
            obj.setParentObj(this);
            m_historyObjList.Add(obj);
        }

        // Four rows fit without scrolling, so the scroller is only created when there is overflow.
        if (m_historyObjList.Count > 4)
        {
            m_scrollObj = new ScrollBaseObj();
            m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 108f, DisplayPos.RIGHT, DisplayPos.BOTTOM);
            // The scroll range equals the height of the overflow rows. With 7 rows it is (7 - 4) *
            // 100 = 300 units.
            m_scrollObj.setVirtical((m_historyObjList.Count - 4) * 100f, 0f);
            m_scrollObj.regist("ガチャ履歴");
            m_scrollObj.createBarV(496f);
            m_scrollObj.setBarTrans(542f, -40f, 0f);
            // Parenting this list to the scroller is what makes every row follow the scroll
            // position through the matrix chain.
            this.setParentObj(m_scrollObj);
        }
    }
}
