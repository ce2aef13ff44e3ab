/*
 * Draws a count bubble: a common badge background with a centred white number. The caller
 * positions it and parents it to a button. exec recomputes its own matrix before running the two
 * children.
 */
using UnityEngine;

public class HomeNumAnnounceObj : BaseObj
{	
	protected SS5AnimeObj m_baseObj	= null;	// 背景用
	protected FontObj m_fontObj		= null;	// 数字用文字

    public HomeNumAnnounceObj() { }

    // 初期化
    public override void init()
    {

    }

    // 実行
    public override void exec()
    {
        calcMatrix();

        if (m_baseObj != null)		m_baseObj.exec();
        if (m_fontObj != null) 		m_fontObj.exec();
    }

    // 描画
    public override void draw()
    {
        // 子の描画
        if (m_baseObj != null)		m_baseObj.draw();
        if (m_fontObj != null) 		m_fontObj.draw();
    }

    // 解放
    public override void exit()
    {
    }

    /// <summary>
    /// Each call builds new children; the number is printed without a limit, so 12 shows as "12"
    /// and 150 as "150".
    /// </summary>
    public void setup(int num)
    {
		// 背景
		m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/common.bytes");
		m_baseObj.setTransXYZ(0,0,0);
		m_baseObj.changeSeq2(16,0,false);
		m_baseObj.setParentObj(this);
		
		// 文字
        m_fontObj = new FontObj();
        // Raised 2 units above the badge centre.
        m_fontObj.setTransXYZ(0f,2f,0.0f);
		// 文字の位置はセンタリング
		m_fontObj.setPlacement(FontObj.PLACE.CENTER);
        m_fontObj.setParentObj(this);
        m_fontObj.setSize(18);
        m_fontObj.setColor(1,1,1,1);
        m_fontObj.text(num.ToString());
    }
}
