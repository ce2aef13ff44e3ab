/*
 * Draws three centred background textures stacked A, B and C, and scrolls the UVs of layer B
 * horizontally each frame. setup must run before exec, because exec uses m_bgBObj without a null
 * check.
 */
using UnityEngine;

public class HomeMenuBgObj : BaseObj
{
	/// <summary>
	/// Advances 0.0002 per frame and wraps past 1, so one full scroll cycle takes 5000 frames.
	/// </summary>
	protected	float	m_u				= 0.0f;
	
	protected TexObj	m_bgAObj		= null;	// 背景Ａ
	protected TexObj	m_bgBObj		= null;	// 背景Ｂ
	protected	TexObj	m_bgCObj		= null;	// 背景Ｃ

    public HomeMenuBgObj() { }

    // 初期化
    public override void init()
    {

    }
	
	// 実行
    public override void exec()
    {
		// ハイライト
		m_u += 0.0002f;
		if(m_u > 1.0f)m_u -=1.0f;
		// The UV rectangle is always one texture wide, starting at m_u.
		m_bgBObj.setTextureUV(m_u,0,m_u + 1.0f,1.0f);
		
		
		
        // 子の実行
        if (m_bgAObj != null)				m_bgAObj.exec();
		if (m_bgBObj != null)				m_bgBObj.exec();
		if (m_bgCObj != null)				m_bgCObj.exec();
	}

    // 描画
    public override void draw()
    {
        // 子の描画
        if (m_bgAObj != null)		m_bgAObj.draw();
		if (m_bgBObj != null)		m_bgBObj.draw();
		if (m_bgCObj != null)		m_bgCObj.draw();
    }

    // 解放
    public override void exit()
    {
    }
	
	public void setup()
	{
		m_bgAObj = new TexObj();
		m_bgAObj.load(PATH_TEX.MENU_BG("bg_001a"));
		m_bgAObj.setTransXYZ(0,0,0);
		m_bgAObj.setCentering(true);
		
		m_bgBObj = new TexObj();
		m_bgBObj.load(PATH_TEX.MENU_BG("bg_001b"));
		m_bgBObj.setTransXYZ(0,0,0);
		m_bgBObj.setCentering(true);
		
		m_bgCObj = new TexObj();
		m_bgCObj.load(PATH_TEX.MENU_BG("bg_001c"));
		m_bgCObj.setTransXYZ(0,0,0);
		m_bgCObj.setCentering(true);
	}
}
