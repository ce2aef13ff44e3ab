/*
 * A scrolling ticker: exec moves the text left 1.5 units per frame and, once its right end passes
 * x -568, loads the next telop, which restarts at x 568. setup must run before exec, because exec
 * uses m_textObj without a null check.
 */
using UnityEngine;

public class GuidanceBarObj : BaseObj
{	
	protected SS5AnimeObj m_baseObj	= null;	// 背景用
	protected FontObj     m_textObj	= null;	// テキスト用

    protected string m_text = string.Empty;

    public GuidanceBarObj() { }

    // 初期化
    public override void init()
    {

    }

    // 実行
    public override void exec()
    {
		m_textObj.setTransX(m_textObj.getTrans().x - 1.5f);
		// With a text width of 300 the reset comes at x -868, which is 1436 units from 568, or
		// about 958 frames.
		if(m_textObj.getTrans().x <= -(568 + m_textObj.getStrWidth()))
		{
			setTelopData(TelopManager.getNextTelop());
		}
		
		calcMatrix();

        if (m_baseObj != null)		m_baseObj.exec();
        if (m_textObj != null) 		m_textObj.exec();
    }

    // 描画
    public override void draw()
    {
        // 子の描画
        if (m_baseObj != null)		m_baseObj.draw();
        if (m_textObj != null) 		m_textObj.draw();
    }

    // 解放
    public override void exit()
    {
    }

    public void setup()
    {
		// ベース
		m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/home.bytes");
		m_baseObj.setTransXYZ(0,0,0);
        m_baseObj.setScaleX(1.2f);
		m_baseObj.changeSeq(0,false);
		m_baseObj.setParentObj(this);
		
		// テキスト
        m_textObj = new FontObj();
        // The x set here is overwritten by setTelopData, which places the text at 568.
        m_textObj.setTransXYZ(-558f,2f,-1);
        m_textObj.setSize(24);
        m_textObj.setParentObj(this);
		
		
		// 初期情報をセット
		setTelopData(TelopManager.getNowTelop());
		
    }
	
	/// <summary>
	/// Type 0 is white, 1 is red with a "NEWS : " prefix, and 2 is blue; any other type keeps the
	/// old text and colour, but the position still resets.
	/// </summary>
	public void setTelopData(TelopData data)
	{
		m_textObj.setTransX(568f);
		
		if(data.m_type == 0)
		{
			m_textObj.setColor(1,1,1,1);
			m_textObj.text(data.m_str);
		}
		else if(data.m_type == 1)
		{
			m_textObj.setColor(1,0,0,1);
			m_textObj.text("NEWS : " + data.m_str + "");
		}
		else if(data.m_type == 2)
		{
			m_textObj.setColor(0,0,1,1);
			m_textObj.text(data.m_str);
		}
	}
}
