/*
 * Holds shared static rendering state: several DrawManager instances plus depth, culling and blend
 * settings kept through plain setters and getters. enablePadDrawManager puts the pad manager into
 * the m_drawManagerOrtho slot and keeps the displaced ortho manager in m_drawManagerTemp;
 * disablePadDrawManager swaps them back. A non-null temp marks the swap as active, so repeated
 * enable or disable calls change nothing.
 */
using UnityEngine;

public class StRenderer
{
	public StRenderer()
	{
	}
	
	public enum COLOR_BLEND	{
		MUL,		// 乗算
		ADD,		// 加算
		MAX,
	};
	
	public enum ALPHA_BLEND	{
		MUL,		// 乗算
		ADD,		// 加算
		MAX,
	};


	public static void init()
	{
		m_drawManager.init();
		m_drawManagerOrtho.init();
		m_drawManagerPad.init();
		
		// Clearing the temp slot ends any active swap without swapping back, so whichever manager
		// is in m_drawManagerOrtho at that moment stays there.
		m_drawManagerTemp = null;
		
		m_drawManagerDisplay.init();
	}
	
	public static void enablePadDrawManager()
	{
		if( m_drawManagerTemp == null ) {
			m_drawManagerTemp = m_drawManagerOrtho;
			m_drawManagerOrtho = m_drawManagerPad;
		}
	}
	
	public static void disablePadDrawManager()
	{
		if( m_drawManagerTemp != null ) {
			// The pad manager is taken back from the ortho slot, so anything assigned to that slot
			// during the swap ends up as the pad manager.
			m_drawManagerPad = m_drawManagerOrtho;
			m_drawManagerOrtho = m_drawManagerTemp;
			m_drawManagerTemp = null;
		}
	}

	public static bool      m_tempManagerFlag = false;
	public static DrawManager m_drawManager = new DrawManager();
	public static DrawManager m_drawManagerOrtho = new DrawManager();
	
	// padから呼んだ時用のマネージャ。PADの毎フレームの状態などはorhtoマネージャで処理する
	public static DrawManager m_drawManagerPad = new DrawManager();
	public static DrawManager m_drawManagerTemp = null;
	
	public static DrawManager m_drawManagerDisplay = new DrawManager();

	public static  bool m_depthFlag = true;
	public static void setDepthFlag( bool flag ) { m_depthFlag = flag; }
	public static bool getDepthFlag() { return m_depthFlag; }

	public static  bool m_cullingFlag = false;
	public static void setCullingFlag( bool flag ) { m_cullingFlag = flag; }
	public static bool getCullingFlag() { return m_cullingFlag; }


	public static StRenderer.COLOR_BLEND m_blendType        = StRenderer.COLOR_BLEND.MUL;
	public static StRenderer.ALPHA_BLEND m_alphaBlendType   = StRenderer.ALPHA_BLEND.MUL;
	public static void setBlendType( StRenderer.COLOR_BLEND type ) { m_blendType = type; }
	public static StRenderer.COLOR_BLEND getBlendType() { return m_blendType; }
	public static void         setAlphaBlendType( StRenderer.ALPHA_BLEND type ) { m_alphaBlendType = type; }
    public static StRenderer.ALPHA_BLEND getAlphaBlendType() { return m_alphaBlendType; }
}
