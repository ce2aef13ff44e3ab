/*
 * Shows a rank animation that replays whenever the stored rank changes. setup loads the same
 * animation file into this object and into a separate base object, and both must exist before exec
 * or draw runs, since both use m_baseObj. setRank only stores the value; the next exec compares it
 * with the last shown rank and restarts the sequence. Both objects advance every frame but are
 * drawn only while the rank is nonzero.
 */
using UnityEngine;

public class RunRankObj : SS5AnimeObj
{
	protected int m_phase = 0;
	protected int m_rank = 0;
	/// <summary>
	/// Last rank shown; both values start at 0, so nothing replays until a nonzero rank is set.
	/// </summary>
	protected int m_rank_old = 0;
	protected SS5AnimeObj	m_baseObj;
	//--------------------------------------------------------------
	//コンストラクタ
	//--------------------------------------------------------------
	public RunRankObj()
	{

	}
	//--------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------
	public override void init ()
	{
	}
	//--------------------------------------------------------------
	//制御
	//--------------------------------------------------------------
	public override void exec ()
	{
		//ランクが更新されたら演出を表示
		if (m_rank_old != m_rank)
		{
			m_rank_old = m_rank;
			// Ranks are 1-based here: rank 3 selects item 2 of sequence 26.
			changeSeq2(26, m_rank - 1, false);
		}
		
		m_baseObj.exec ();
		base.exec ();
	}
	//--------------------------------------------------------------
	//描画
	//--------------------------------------------------------------
	public override void draw ()
	{
		// Rank 0 hides both objects, while exec still keeps advancing them.
		if (m_rank == 0) {
			return;
		}
		m_baseObj.draw ();
		base.draw ();
	}
	//===================================================================
	// 後片づけ
	//===================================================================
	public override void exit ()
	{
		base.exit();
	}
	//--------------------------------------------------------------
	//セットアップ
	//--------------------------------------------------------------
	public void setup ()
	{
		load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		changeSeq (26, false);
		m_baseObj = new SS5AnimeObj ();
		m_baseObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		// The base object is not parented to this one, so it keeps its own fixed position.
		m_baseObj.setTransBottomXYZ(-488f, 168f, 0f);
		m_baseObj.changeSeq2 (26, 8, false);
	}

	//--------------------------------------------------------------
	//ランクのセット
	//--------------------------------------------------------------
	public void setRank (int rank)
	{
		m_rank = rank;
	}
}
