/*
 * Shows a dash gauge over the master character while it holds special state 210. setup must be
 * called first to bind the master and load sequences 37 and 38 of one animation file. exec copies
 * the master's truncated position to both parts, sets the fill, and raises the flag that draw
 * checks.
 */
using UnityEngine;

public class GaugeDashObj : BaseObj
{
	/** 描画フラグ */
	protected bool m_drawFlag = false;

	/** ゲージ枠のアニメーション */
	protected SS5AnimeObj m_baseObj;

	/** ゲージ本体アニメーション */
	protected SS5GaugeObj m_gaugeObj;

	/** 対象キャラクター */
	protected PorterBaseObj m_masterObj;

	/**
	 * コンストラクタ
	 */
	public GaugeDashObj()
	{
	}

	/**
	 * 初期化
	 */
	public override void init()
	{
	}

	/**
	 * 実行
	 */
	public override void exec()
	{
		// 描画フラグを落とす
		m_drawFlag = false;
		// 座標設定
		m_trans.x = (int)m_masterObj.getTrans().x;
		m_trans.y = (int)m_masterObj.getTrans().y;
		// ベース側にも同じ座標を適応
		m_baseObj.setTransXYZ(m_trans.x, m_trans.y, 0.0f);
		// ゲージ側にも同じ座標を適応
		m_gaugeObj.setTransXYZ(m_trans.x, m_trans.y, 0.0f);

		// After the master finishes, nothing sets the flag, so the gauge stays hidden while both
		// animations keep ticking.
		if (m_masterObj.checkFinish() == true)
		{

		}
		else if (m_masterObj != null)
		{
			// チャージ中ならゲージ描画
			CharaSpParam charaSpData = m_masterObj.getCharaSpStateItem(210);
			if (charaSpData != null)
			{
				m_drawFlag = true;
				// The fill is the remaining frames over the maximum; for example, 30 of 120 frames
				// gives 0.25.
				m_gaugeObj.setGauge((float)(charaSpData.m_charaSpFrame) / charaSpData.m_charaSpFrameMax);
			}
		}
		m_baseObj.exec();
		m_gaugeObj.exec();
	}

	/**
	 * 描画
	 */
	public override void draw()
	{
		// 描画フラグが立っていない場合は無視
		if (m_drawFlag == false)
		{
			return;
		}
		m_baseObj.draw();
		m_gaugeObj.draw();
	}

	/**
	 * 破棄
	 */
	public override void exit()
	{
	}

	/**
	 * セットアップ
	 */
	public void setup(PorterBaseObj master)
	{
		m_masterObj = master;

		// ベースアニメーション
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseObj.setTransXYZ(0, 0, 0);
		m_baseObj.setCameraTrase(false);
		m_baseObj.changeSeq(37, false);

		// ゲージ本体アニメーション
		m_gaugeObj = new SS5GaugeObj();
		m_gaugeObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_gaugeObj.setTransXYZ(0, 0, 0);
		m_gaugeObj.setCameraTrase(false);
		m_gaugeObj.changeSeq(38, false);
	}
}
