/*
 * Adds a cursor sound to a scroll: each frame, after the base scroll update, it compares the
 * scroll position with the last frame's and plays sound m_seID when the position enters another
 * interval band, returns to 0, or reaches the scroll end.
 */
using UnityEngine;


/**
	効果音付きスクロール.
*/
public class ScrollSoundObj : ScrollBaseObj
{
	protected float	m_prePos	= 0.0f;
	protected float m_interval	= 0;

	protected int	m_seID		= 7;

	// スクロール効果音オフセット
	protected bool m_offsetFlag	= false;

	/**
		コンストラクタ.
	*/
	public ScrollSoundObj()
	{
		m_baseSeFlag = false;
	}


	/**
		初期化.
	*/
	public override void init()
	{
	}
	
	/**
		毎フレーム.
	*/
	public override void exec()
	{
		// スクロールシステム関係
		base.exec();

		// カーソルSE
		if(m_interval != 0){
			float pos;
			if(m_type == TYPE.VERTICAL){
				pos = m_trans.y;
			}else{
				pos = m_trans.x;
			}

			// 間隔を一緒にする
			if(((int)((pos-0.1f)/m_interval) != (int)((m_prePos-0.1f)/m_interval))
			||	(pos == 0.0f && m_prePos != 0.0f)
			||	((m_offsetFlag == false) && pos == m_scrollMax && m_prePos != m_scrollMax))
			{
				// With interval 100, moving from 95 to 105 gives bands (int)(94.9/100)=0 and
				// (int)(104.9/100)=1, so the sound plays; once getOffsetInterval has been called,
				// reaching m_scrollMax no longer plays it.
				StSound.playSe(m_seID);
			}
			m_prePos		= pos;
		}
	}

	/**
		描画直前に実行.
	*/
	public override void draw()
	{
		base.draw();
	}


	/**
		終了必ず呼んでください.
	*/
	public override void exit()
	{
    	base.exit();
	}


	/**
		スクロールバーSEを再生する間隔を設定.
	*/
	public void setPlayInterval(float intrval)
	{
		m_interval = intrval;
	}

	/**
		スクロールバーSEを再生する間隔を取得.
	*/
	public float setPlayInterval()
	{
		return m_interval;
	}

	public void setSeID(int id)
	{
		m_seID		= id;
	}

	public int getSeID()
	{
		return m_seID;
	}

	/**
		スクロールバー効果音をオフセットする移動量を取得.
		効果音を鳴らし始め、鳴らし終わるタイミングをずらすためのオフセット値。
	*/
	public float getOffsetInterval(int row, float interval, float area)
	{
		// スクロールバー効果音オフセット
		m_offsetFlag = true;

		// Example: row 10, interval 100 and area 350 give num 3 and rest 50, so the result is 10−3
		// rows, 700, minus 50, which is 650.
		int num = (int)(area / interval);
		float rest = area - (float)(((float)num) * interval);

		return (float)(((float)(row-num)) * interval) - rest;
	}
}
