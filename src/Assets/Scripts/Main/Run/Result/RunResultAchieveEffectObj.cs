/*
 * Shows a dimming overlay, plays one animation sequence chosen by id and, once that sequence has
 * ended, a tap prompt; checkTouch reports when the player taps after the end. setup builds all
 * three parts and must run before exec, draw or checkTouch, since checkTouch reads the animation
 * without a null check.
 */
using UnityEngine;

public class RunResultAchieveEffectObj : BaseObj
{
	//.................................

	//.................................

	// 表示オブジェクト関連.
	protected TexObj		m_filterObj;
	protected SS5AnimeObj		m_animeObj;
	protected SS5AnimeObj		m_touchObj;

	//.................................


	// コンストラクタ
	public RunResultAchieveEffectObj(){}

	// 初期化(new時に1回呼ぶ)
	public override void init()
	{

	}

	// 更新＆描画
	public override void exec()
	{
		calcMatrix();
		if(m_filterObj != null){m_filterObj.exec();}
		if(m_animeObj != null){m_animeObj.exec();}
		if(m_touchObj != null){m_touchObj.exec();}
	}

	// 描画
	public override void draw()
	{
		if(m_filterObj != null){m_filterObj.draw();}
		if(m_animeObj != null)
		{
			m_animeObj.draw();
			// The tap prompt is stepped every frame but drawn only once the main animation has
			// finished.
			if(m_animeObj.checkAnimEnd())
			{
				if(m_touchObj != null){m_touchObj.draw();}
			}
		}
	}

	// 解放
	public override void exit()
	{

	}

	// ハンドル
	public void setup(int id)
	{
		// フィルターオブジェクト
		m_filterObj = new TexObj();
		// A 1x1 white texture scaled to 1136 by 900 and tinted black at 0.4 alpha gives a
		// translucent dark layer behind the animation.
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1, 1);
		m_filterObj.setScaleXYZ(1136.0f, 900.0f, 0.0f);
        m_filterObj.setColor(0.0f, 0.0f, 0.0f, 0.4f);
        m_filterObj.setCentering(true);

		// アニメオブジェクト
		m_animeObj = new SS5AnimeObj();
		m_animeObj.load("Graphics/UI/anim/result.bytes");
		// The sequence index is offset by id, so id 2 plays sequence 41.
		m_animeObj.changeSeq(39+id, false);
		m_animeObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_animeObj.setParentObj(this);
		m_animeObj.setTick(2.0f);

		// タップフォントオブジェクト
		m_touchObj = new SS5AnimeObj();
		m_touchObj.load("Graphics/UI/anim/result.bytes");
		m_touchObj.changeSeq(25, false);
		m_touchObj.setTransXYZ(0.0f, -280.0f, 0.0f);
		m_touchObj.setUVSqueezeFlag(true, 1.0f);
		m_touchObj.setParentObj(this);
		m_touchObj.setTick(2.0f);

		StSound.playSe(10);
	}

	// タッチポイント
	public bool checkTouch()
	{
		// Taps are ignored until the animation has ended, so the player cannot dismiss it early.
		if(!m_animeObj.checkAnimEnd()){return false;}

		if(!StTouch.getTrigger(-1)){return false;}

		StSound.playSe(3);
		return true;
	}
}
