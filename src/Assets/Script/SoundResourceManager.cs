/*
 * Loads the BGM, jingle and SE clips from Resources by numbered file name and hands the lists to
 * StSound. Each list index matches the sound number.
 */
using UnityEngine;
using System.Collections.Generic;

//====================================================================================
// サウンドリソース管理 (クリップを読み込んで StSound に渡す)
//====================================================================================
public class SoundResourceManager
{
	// BGM (SOUND_DEF の番号)
	public enum BGM
	{
		/// <summary>
		/// Both names share one value, so they refer to the same track.
		/// </summary>
		ORGANAIZATION = SOUND_DEF.BGM_MENU,
		OTHERMENU = SOUND_DEF.BGM_MENU,
	}

	// SE (SOUND_DEF の番号)
	public enum SE
	{
		ORGANAIZATION_TOUCH_1 = SOUND_DEF.SE_DECIDE,
		ORGANAIZATION_NON_SELECT = SOUND_DEF.SE_ERROR,
	}

	//====================================================================================
	// 読み込み
	//====================================================================================
	// BGMリストは BGM番号 1～ と ジングル番号+JINGLE_OFFSET、SEリストは SE番号 1～ の位置に置く
	static public void load()
	{
		List<AudioClip> bgmList = new List<AudioClip>();
		for( int i = 0; i <= SOUND_DEF.JINGLE_OFFSET + SoundIdMax.JINGLE_NUM_MAX; i++ )
		{
			// Index 0 and the numbers between BGM_NUM_MAX and JINGLE_OFFSET get null entries so
			// the later clips keep their positions. With an offset of 100, index 101 loads
			// jingle_01.
			if( i > SOUND_DEF.JINGLE_OFFSET ) bgmList.Add( loadClip( "Sound/jingle_{0:00}", i - SOUND_DEF.JINGLE_OFFSET ) );
			else bgmList.Add( ( i >= 1 && i <= SoundIdMax.BGM_NUM_MAX ) ? loadClip( "Sound/bgm_{0:00}", i ) : null );
		}
		StSound.setBgmList( bgmList );

		List<AudioClip> seList = new List<AudioClip>();
		for( int i = 0; i <= SoundIdMax.SE_NUM_MAX; i++ )
		{
			seList.Add( i >= 1 ? loadClip( "Sound/se_{0:00}", i ) : null );
		}
		StSound.setSeList( seList );
	}

	// クリップを読み込む
	static AudioClip loadClip( string format, int id )
	{
		// {0:00} pads to two digits, so id 5 gives "Sound/se_05". A missing file adds null at that
		// index.
		return Resources.Load( string.Format( format, id ), typeof(AudioClip) ) as AudioClip;
	}
}
