/*
 * Keeps all sound state in static fields and splits the work into requests and execution. playBgm,
 * playJingle, stopBgm, the pause calls and playSe only record IDs, flags and fade settings.
 * execBgm and execSe then apply the pending requests to the two AudioSources and clear them. The
 * sources and clip lists must be handed in through the setters first: execBgm does nothing while
 * the BGM source or list is null, and execSe reads the SE list and source whenever it plays.
 */
using UnityEngine;
using System.Collections.Generic;

//====================================================================================
// サウンド(BGMとメイン)
//====================================================================================
public class StSound
{
	// サウンドクラス
	static private AudioSource m_audioBgm = null;
	static private AudioSource m_audioSe = null;
	
	// BGMリスト
	static public List<AudioClip> m_bgmList = null;
	
	// SEリスト
	static public List<AudioClip> m_seList = null;
		
	// BGMとSE
	static public int m_bgmID = -1;
	/// <summary>
	/// m_bgmID is the pending request, and every execBgm call resets it to -1. m_bgmKeepID is the
	/// ID that execBgm last applied, which lets a repeated request leave the playing track alone.
	/// </summary>
	static public int m_bgmKeepID = -1;
	/// <summary>
	/// Queue of SE IDs waiting for execSe. playSe keeps it free of duplicates.
	/// </summary>
	static public List<int> m_seID = new List<int>();
	
	// ループフラグ
	static public bool m_loopFlag = true;
	
	// BGMとSEフラグ
	static public bool m_bgmFlag = true;
	static public bool m_seFlag = true;
	static public bool m_changeVolumeBgmFlag = false;
	static public bool m_changeVolumeSeFlag = false;
	
	// 再生中フラグ
	static public bool m_isPlayingBgm = false;
	
	// 一時停止用再生中フラグ
	static public bool m_isPlayingBgmPause = false;
	
	// BGMピッチ用
	static public bool m_bgmPitchFlag = false;
	static public float m_bgmPitch = 1.0f;

	// BGMのボリュームのフェード
	static public float m_bgmVolume = 1.0f;

	// BGMフェードフェーズ
	static public int m_phaseBgmFade = 0;
	/// <summary>
	/// m_phaseBgmFade is 0 for no fade, 10 after fadeInBgm and 20 after fadeOutBgm.
	/// m_bgmFadeFrameVolume is the volume step per frame.
	/// </summary>
	static public int m_bgmFadeFrame = 0;
	static public float m_bgmFadeFrameVolume = 1.0f;
	
	// 再開再生用
	static public bool m_restartBgmFlag = false;
	static public int m_restartBgmID = -1;
	static public float m_stopBgmTime = 0.0f;	
	
	//====================================================================================
	// サウンドの初期化
	//====================================================================================
	// サウンドのソースをセット
	static public void setAudioSourceBgm(AudioSource audioSource)
	{
		m_audioBgm = audioSource;
	}
	
	// サウンドのソースを取得
	static public AudioSource getAudioSourceBgm()
	{
		return m_audioBgm;
	}

	// サウンドのソースをセット
	static public void setAudioSourceSe(AudioSource audioSource)
	{
		m_audioSe = audioSource;
	}
	
	// サウンドのソースを取得
	static public AudioSource getAudioSourceSe()
	{
		return m_audioSe;
	}
	
	// BGMリストをセットする
	static public void setBgmList( List<AudioClip> bgmList )
	{
		m_bgmList = bgmList;
	}
	
	// SEリストをセットする
	static public void setSeList( List<AudioClip> seList )
	{
		m_seList = seList;
	}

	//====================================================================================
	// BGM制御
	//====================================================================================
	// BGMを再生する
	static public void playBgm( int id, bool flag = true )
	{
		// A saved BGM setting of 0 drops the request without changing any state.
		if( LocalSaveData.SAVE_DATA_CONFIG.Config_bgm == 0 ) return;
		
		m_bgmID = id;
		m_loopFlag = flag;		
		m_bgmPitch = 1.0f;
		
		m_bgmVolume = 1.0f;
		
		m_isPlayingBgm = true;
		m_phaseBgmFade = 0;
	}

	// ジングルを再生する
	static public void playJingle( int id, bool flag = false )
	{	
		if( LocalSaveData.SAVE_DATA_CONFIG.Config_bgm == 0 ) return;
		
		m_bgmKeepID = m_bgmID;
		// Jingles sit in the BGM list after the tracks, so JINGLE_GAMEOVER 2 becomes index 22.
		// Looping defaults to false here, unlike playBgm.
		m_bgmID = id + 20;
		m_loopFlag = flag;
		m_bgmPitch = 1.0f;
		
		m_isPlayingBgm = true;
		m_phaseBgmFade = 0;
	}
	
	// BGMの再開位置を設定する
	static public void setStopBgmTime()
	{
		if( LocalSaveData.SAVE_DATA_CONFIG.Config_bgm == 0 ) return;
		
		// Both playJingle and execBgm overwrite m_bgmKeepID, so the ID saved here depends on when
		// this is called relative to them.
		m_restartBgmID = m_bgmKeepID;
				
		// SoundBgmがあればそちらの再生位置を見てストップ位置にする
		GameObject gameObjSoundBgm = null;
		gameObjSoundBgm = GameObject.Find("SoundBgm");
		// If no object named SoundBgm is found, the previous m_stopBgmTime is kept.
		if( gameObjSoundBgm != null )
		{
			m_stopBgmTime = gameObjSoundBgm.GetComponent<AudioSource>().time;
		}
	}
	
	// BGMを再開する
	static public void restartBgm( int fade = 0, bool loop = true )
	{
		if( m_restartBgmID == -1 ) return;
		
		playBgm( m_restartBgmID, loop );
		// Clearing the ID makes a second restartBgm call do nothing until setStopBgmTime runs
		// again.
		m_restartBgmID = -1;
		
		if( m_stopBgmTime > 0.0f )
		{
			m_restartBgmFlag = true;
			// With a fade, the volume starts at 0 and fadeInBgm sets the step. A fade of 30 gives
			// 1/30 per frame, and a fade of 0 gives a step of 1.0.
			if( fade > 0 ) m_bgmVolume = 0.0f;
			fadeInBgm( fade );
		}
	}

	// BGMを止める
	static public void stopBgm( int fadeFrame = 0 )
	{
		// A nonzero fadeFrame only starts a fade-out and leaves the pending ID unchanged.
		if( fadeFrame != 0 )
		{
			fadeOutBgm( fadeFrame );
			return;
		}
		m_bgmID = (int)SOUND_DEF.STOP_ID;
	}
	
	// BGMを一時停止する
	static public void pauseBgm()
	{
		m_bgmID = (int)SOUND_DEF.PAUSE_ID;
	}
	
	// BGMのポーズを解除する
	static public void pauseEndBgm()
	{
		m_bgmID = (int)SOUND_DEF.PAUSE_END_ID;
	}

	// BGMのオンオフ
	static public void onoffBgm( bool flag ) 
	{
		m_bgmFlag = flag;
		m_changeVolumeBgmFlag = true;
		// Re-queuing the last applied ID lets execBgm replay it when BGM is switched on, or stop
		// the source when switched off.
		m_bgmID = m_bgmKeepID;
	}

	// BGMのスピードを変える
	static public void changePitchBgm( float pitch )
	{
		m_bgmPitchFlag = true;
		m_bgmPitch = pitch;
	}
	
	// BGMのフェードイン
	static public void fadeInBgm( int frame )
	{
		m_phaseBgmFade = 10;
		if( frame <= 0 )
		{
			m_bgmFadeFrameVolume = 1.0f;
		}
		else
		{
			m_bgmFadeFrameVolume = 1.0f / frame;
		}
	}
	
	// BGMのフェードアウト
	static public void fadeOutBgm( int frame )
	{
		m_phaseBgmFade = 20;
		if( frame <= 0 )
		{
			m_bgmFadeFrameVolume = 1.0f;
		}
		else
		{
			m_bgmFadeFrameVolume = 1.0f / frame;
		}
	}
	
	// BGMを再生中のID
	static public int getPlayingBgmID()
	{
		return m_bgmKeepID;
	}
	
	// BGMを再生中かどうか
	static public bool isPlayingBgm()
	{
		return m_isPlayingBgm;
	}
	
	//====================================================================================
	// SE制御
	//====================================================================================
	// SEを再生する
	static public void playSe( int id )
	{
		if( LocalSaveData.SAVE_DATA_CONFIG.Config_se == 0 ) return;
		
		// IDs of 0 or below are ignored, and an ID already queued is not added again, so each SE
		// sounds at most once per execSe.
		if( id <= 0 ) return;
		
		for( int i = 0; i < m_seID.Count; i++ )
		{
			if( id == m_seID[i] ) return;
		}		
		
		m_seID.Add( id );
	}

	// SEのオンオフ
	static public void onoffSe( bool flag )
	{
		m_seFlag = flag;
		m_changeVolumeSeFlag = true;
	}
	
	//====================================================================================
	// サウンドの実行
	//====================================================================================
	// BGMの実行
	static public void execBgm()
	{
		// サウンドクラスがない場合は実行しない
		if( m_audioBgm == null ) return;
	
		// BGMリストがセットされていない場合は実行しない
		if( m_bgmList == null ) return;
				
		// BGMの実行
		if( m_bgmID < 0 || m_bgmID >= m_bgmList.Count )
		{
			// Any ID outside 0 to Count-1, including the negative control IDs, becomes -1 and
			// nothing is played for it.
			m_bgmID = -1;
		}
		
		if( m_bgmID != -1 )
		{
			// BGMのオンオフチェック
			if( m_bgmFlag )
			{
				// オンオフの切り替わり時は一回鳴らして止めて変更する
				if( m_changeVolumeBgmFlag )
				{
					// On an on/off switch the kept ID is moved back into m_bgmID and then cleared,
					// so the comparison below differs and the track restarts from the beginning.
					// For example, kept 3 becomes request 3, compared against a kept value of -1.
					m_changeVolumeBgmFlag = false;
					m_bgmID = m_bgmKeepID;
					m_bgmKeepID = -1;
				}
				
				if( m_bgmID == (int)SOUND_DEF.PAUSE_ID )
				{
					// 一時停止
					m_audioBgm.Stop();
				}
				else
				if( m_bgmID != m_bgmKeepID )
				{
					// A new clip always starts at pitch 1.0. A pitch from changePitchBgm is
					// applied below only while its flag is set.
					m_audioBgm.clip = m_bgmList[ m_bgmID ];
					m_audioBgm.loop = m_loopFlag;
					m_audioBgm.pitch = 1.0f;
					m_audioBgm.Play();	
				}
			}
			else
			{
				if( m_changeVolumeBgmFlag )
				{
					m_changeVolumeBgmFlag = false;
					m_audioBgm.Stop();
				}
			}
			
			// 現在のBGMのIDと以前のIDが一緒なら鳴らさない
			m_bgmKeepID = m_bgmID;
		}
		
		m_bgmID = -1;
		
		// BGMピッチがオンならピッチを変える
		if( m_bgmPitchFlag )
		{
			m_bgmPitchFlag = false;
			m_audioBgm.pitch = m_bgmPitch;
		}
	}
	
	// SEの実行
	static public void execSe()
	{
		// SEのオンオフがオンならSEを鳴らす
		if( m_seFlag )
		{
			for( int i = 0; i < m_seID.Count; i++ )
			{
				// Out-of-range IDs are skipped. PlayOneShot lets several SEs from the same batch
				// overlap on one source.
				if( m_seID[i] < 0 || m_seID[i] >= m_seList.Count ) continue;
			
				m_audioSe.PlayOneShot( m_seList[ m_seID[i] ] );
			}
		}
		
		// The queue is cleared even when SE is switched off, so muted requests are discarded
		// instead of being played later.
		m_seID.Clear();
	}	
}
