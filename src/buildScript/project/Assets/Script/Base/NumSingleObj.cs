/*
 * One digit slot: an SS5 animation whose playback can be held for a set number of frames.
 */
using UnityEngine;

	/// <summary>
	/// NumのUnit
	/// </summary>
	public class NumSingleObj : SS5AnimeObj
	{
		protected int m_delayTimer;		// アニメをdelay

		public NumSingleObj ()
		{
		}

		// 初期化
		public override void init ()
		{
			base.init ();
		}
		// 更新
		public override void exec ()
		{
			// While the delay counts down, the player ticks by 0 and holds its frame.
			if (m_delayTimer > 0)
			{
				--m_delayTimer;
				m_ssaPlayer.tick (0.0f);
			}
			else
			{
				m_ssaPlayer.tick (m_tick);
			}
			calcMatrix ();
		}
		// 描画
		public override void draw ()
		{
			base.draw ();
		}
		// 終了処理
		public override void exit ()
		{
			base.exit ();
		}

		public void setDelayTiemr(int frame)
		{
			m_delayTimer = frame;
		}
	}
