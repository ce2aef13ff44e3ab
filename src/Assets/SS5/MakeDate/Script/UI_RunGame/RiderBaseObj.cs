/*
 * Holds the rider animation for a porter. setup stores the porter and rider master data, loads the
 * rider animation by rider id, and picks the sequence from the porter's ride type. exec then
 * advances that animation by m_tick each frame. setupMasterData and changeSeq reuse the player
 * that setup creates, so setup must run before them.
 */
using UnityEngine;

//	ポーターの背中のライダー
public class RiderBaseObj : BaseObj
{
	protected RiderAnimePlayer		m_riderAnimePlayer;
	protected PorterData			m_porterMasterData;
	protected RiderData				m_riderMasterData;
	/// <summary>
	/// The default of 1.0 advances one tick per exec until setTick changes it.
	/// </summary>
	protected float					m_tick = 1.0f;
	protected Matrix4x4				m_riderMat = new Matrix4x4();
	
	//	コンストラクタ
	public RiderBaseObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		//	アニメの更新
		if( m_riderAnimePlayer != null )
		{
			m_riderAnimePlayer.tick( m_tick );
		}
	}

	public override void draw()
	{
	}

	public override void exit()
	{
	}
	
	//	行列のセット
	public void setMatrix( Matrix4x4 mat )
	{
		// This is only stored here; nothing in this class reads it.
		m_riderMat = mat;
	}
	
	//	セットアップ
	public void setup( PorterData pdata, RiderData rdata )
	{
		m_porterMasterData = pdata;
		m_riderMasterData = rdata;
		
		//	アニメのロード
		m_riderAnimePlayer = new RiderAnimePlayer();
		m_riderAnimePlayer.load( PATH_ANIM.RUN_RIDER( m_riderMasterData.m_id ) );
		m_riderAnimePlayer.changeSeq( m_porterMasterData.m_rideType, false );
	}
	
	//	マスターデータの再設定
	public void setupMasterData( PorterData pdata, RiderData rdata )
	{
		m_porterMasterData = pdata;
		m_riderMasterData = rdata;
		
		//	アニメの変更
		m_riderAnimePlayer.changeSeq( m_porterMasterData.m_rideType, false );
	}

	//	ティック設定
	public void setTick( float tick )
	{
		m_tick = tick;
	}
	//	ティック取得
	public float getTick()
	{
		return m_tick;
	}

	//	アニメ情報の取得
	public RiderAnimePlayer getSsaPlayer()
	{
		return m_riderAnimePlayer;
	}

	//	アニメの変更
	public void changeSeq( int seq )
	{
		// Only sequence 0 (run) is handled; any other value leaves the animation as it is.
		switch( seq )
		{
		case 0:	//	走る
			m_riderAnimePlayer.changeSeq( 0, false );
			break;
		}
	}
}
