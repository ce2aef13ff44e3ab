/*
 * Draws a rarity label made of a base graphic followed by one star per rarity point, laid out left
 * to right. setup must run before exec or draw, because both loop over m_starObjList, which setup
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaLineupRarityObj : BaseObj
{
    public SS5AnimeObj m_baseObj;
    public List<SS5AnimeObj> m_starObjList;

    override public void init()
    {
    }

    override public void exec()
    {
        // The matrix is updated before the children, so the base graphic and the stars use this
        // frame's parent transform.
        calcMatrix();

        if (m_baseObj != null)
            m_baseObj.exec();

        for (int a = 0; a < m_starObjList.Count; a++)
        {
            m_starObjList[a].exec();
        }
    }

    override public void draw()
    {
        if (m_baseObj != null)
            m_baseObj.draw();

        for (int a = 0; a < m_starObjList.Count; a++)
        {
            m_starObjList[a].draw();
        }
    }

    override public void exit()
    {
    }

    public void setup(int rarity)
    {
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/gacha.bytes");
        m_baseObj.changeSeq(24, false);
        m_baseObj.setTransXYZ(-320, 0, 0f);
        m_baseObj.setParentObj(this);

        m_starObjList = new List<SS5AnimeObj>();
        SS5AnimeObj obj = null;
        // A rarity of 0 or less leaves the list empty, so no stars are drawn. Stars are spaced 38
        // apart from x -368: rarity 3 puts them at -368, -330 and -292.
        for (int a = 0; a < rarity; a++)
        {
            obj = new SS5AnimeObj();
            obj.load("Graphics/UI/anim/gacha.bytes");
            obj.changeSeq(22, false);
            obj.setTransXYZ(-368 + a * 38, 8, 0f);
            obj.setParentObj(this);
            m_starObjList.Add(obj);
        }
    }
}
