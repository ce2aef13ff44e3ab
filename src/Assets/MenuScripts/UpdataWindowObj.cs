/*
 * Shows a window with a "data is being updated" message. setup loads the window animation and one
 * centered text, parents both to this object, and sets the scale to zero. Each exec call grows the
 * scale until it is full size, recomputes the matrix, then updates the window and text; draw
 * renders them in the same order. Before setup runs, exec only changes the scale, because both
 * children are null-checked.
 */
using UnityEngine;

public class UpdataWindowObj : BaseObj 
{
	protected int m_phase;
	protected int m_phaseScale;
	protected float m_openSpeed = 0.3f;  // 開く速度

	SS5AnimeObj m_windowObj = null;

	FontObj m_fontObj;
	FontObj m_countFontObj;
	FontObj m_exFontObj;

	// ------------------------------------------------
	// 初期化処理
	// ------------------------------------------------
	public override void init(){}

	// ------------------------------------------------
	// 実行
	// ------------------------------------------------
	public override void exec()
	{
		switch( m_phaseScale )
		{
		case 0: // 拡大中
			// With m_openSpeed 0.3 the scale goes 0.3, 0.6, 0.9, then 1.2, which is clamped to 1.0
			// on the fourth call; only x is tested because both axes grow together.
			m_scale.x += m_openSpeed; m_scale.y += m_openSpeed; if( m_scale.x >= 1.0f ){ m_scale.x = 1.0f; m_scale.y = 1.0f; m_phaseScale++; }; break;
		case 1: // 動作中
			// 拡大縮小することはない
			break;
		}

		calcMatrix();

		// ウィンドウ
		if( m_windowObj != null ){ m_windowObj.exec(); }

		if( m_fontObj != null ){ m_fontObj.exec(); }
	}

	// ------------------------------------------------
	// 描画
	// ------------------------------------------------
	public override void draw()
	{
		// ウィンドウ
		if( m_windowObj != null ){ m_windowObj.draw(); }

		if( m_fontObj != null ){ m_fontObj.draw(); }
	}

	// ------------------------------------------------
	// 解放
	// ------------------------------------------------
	public override void exit(){}

	public void setup()
	{
		// ウィンドウ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/download.bytes");
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);

		// フォント生成
		m_fontObj = new FontObj();
		m_fontObj.setTransXYZ(0,0,0);
		m_fontObj.setSize(28);
		m_fontObj.setColor(1,1,1,1);
		m_fontObj.text("データを更新しています。");
		m_fontObj.setPlacement(FontObj.PLACE.CENTER);
		m_fontObj.setParentObj(this);

		// Scale starts at zero, so the zoom begins on the next exec call.
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;

	}
}
