/*
 * Shows one common animation as a placeholder at the bottom of the page. setup anchors this object
 * at y 46 from the bottom reference and parents the animation to it. exec recomputes this object's
 * matrix before it ticks the animation, and draw renders it.
 */
using UnityEngine;


//==============================
// ダミーオブジェクト
//==============================

public class BottomBarDummyObj : BaseObj
{
	protected SS5AnimeObj		m_baseObj;

    unsafe public override void init()
    {
    }


	unsafe public override void exec()
	{
		calcMatrix();

		if(m_baseObj != null)
		{
			m_baseObj.exec();
		}
	}

	unsafe public override void draw()
	{
		if(m_baseObj != null)
		{
			m_baseObj.draw();
		}
	}

    unsafe public override void exit()
    {
	}

    //----------------------------------------
    // Setup
    private const int m_transbottomy = 46;
    
    unsafe public void setup()
    {
    	setTransBottomXYZ(0,m_transbottomy,0);
    	m_baseObj = new SS5AnimeObj();
        m_baseObj.load(Def.PATH_UI_SS5_COMMON);
    	m_baseObj.changeSeq((int)Def.COMMON_ANIME_SEQ.BOTTOM_DUMMY_BASE_SEQ,false);

		m_baseObj.setTransXYZ(0,0,0);
		
		// With this object as its parent, the animation sits at this object's bottom-anchored
		// position with no offset of its own.
		m_baseObj.setParentObj(this);

	}
}
