/*
 * Each frame this drives the one BGM AudioSource from StSound's shared static BGM state. It
 * handles stop requests, the resume position and fade volume, and then writes back whether the
 * source is playing.
 */
using UnityEngine;

//====================================================================================
// BGMの制御 (GameObject "SoundBgm" に AudioSource と一緒に付ける)
//====================================================================================
public class SoundBgm : MonoBehaviour
{
	AudioSource m_audio;

	// 開始
	public void Start()
	{
		m_audio = GetComponent<AudioSource>();
		// Unity runs Start before the first Update, so the source is registered before any frame
		// logic touches it.
		StSound.setAudioSourceBgm( m_audio );
	}

	// 毎フレームの実行
	public void Update()
	{
		// 停止は StSound.execBgm が扱わないのでここで止める
		if( StSound.m_bgmID == SOUND_DEF.STOP_ID ) stop();

		StSound.execBgm();

		// 再開位置から鳴らす
		if( StSound.m_restartBgmFlag )
		{
			StSound.m_restartBgmFlag = false;
			m_audio.time = StSound.m_stopBgmTime;
			// The stored time is zeroed once it has been applied, so a later restart flag without
			// a new stop time begins at zero.
			StSound.m_stopBgmTime = 0.0f;
		}

		// フェードイン・フェードアウト
		if( StSound.m_phaseBgmFade == 10 )
		{
			// Phase 10 raises the volume by a fixed step each frame until it reaches 1. For
			// example, a step of 0.05 from 0 takes 20 frames.
			StSound.m_bgmVolume = Mathf.Min( StSound.m_bgmVolume + StSound.m_bgmFadeFrameVolume, 1.0f );
			if( StSound.m_bgmVolume >= 1.0f ) StSound.m_phaseBgmFade = 0;
		}
		else if( StSound.m_phaseBgmFade == 20 )
		{
			StSound.m_bgmVolume = Mathf.Max( StSound.m_bgmVolume - StSound.m_bgmFadeFrameVolume, 0.0f );
			if( StSound.m_bgmVolume <= 0.0f )
			{
				StSound.m_phaseBgmFade = 0;
				// Fade-out ends by stopping, which also clears the keep ID.
				stop();
			}
		}
		// The volume is written every frame, even when no fade is running.
		m_audio.volume = StSound.m_bgmVolume;

		StSound.m_isPlayingBgm = m_audio.isPlaying;
	}

	// 止める (同じBGMをまた鳴らせるように再生中IDを消す)
	void stop()
	{
		m_audio.Stop();
		StSound.m_bgmKeepID = -1;
	}
}
