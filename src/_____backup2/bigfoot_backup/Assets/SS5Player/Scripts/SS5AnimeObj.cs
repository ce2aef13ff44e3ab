/*
 * Wraps one SS5AnimePlayer as a BaseObj so it can be updated and drawn like other objects. Apart
 * from the update, draw and tick members, every method forwards its arguments or return value
 * straight to that player. Each exec advances the player by m_tick and then runs calcMatrix. draw
 * then passes m_mat and m_calcColor to the player, so exec should run before draw.
 */
using UnityEngine;

public class SS5AnimeObj : BaseObj
{
	// stageselect.bytes のシーケンス
	public enum STAGE_SELECT
	{
		DF_GU_AREA_BASE		= 1,	// エリアの枠
		DF_GU_BUTTON		= 2,	// ステージボタン
		DF_GU_DIE_COST_BASE	= 6,	// コストの枠
		DF_GU_CLEAR			= 12,	// 全ステージクリア
		DF_GU_AREA_LINE		= 15,	// エリアの線
		DF_MR_WTIME_BASE	= 18,	// 天気・地形の枠
		DF_GU_PLAYER_REQ	= 19,	// 必要な走者数
	}

	/// <summary>
	/// Created with the object, so the forwarding methods can be called before load or setSsaPath
	/// without a null reference.
	/// </summary>
	protected SS5AnimePlayer m_ssaPlayer = new SS5AnimePlayer();
	/// <summary>
	/// Value handed to the player's tick on each exec; it stays 1.0 until setTick changes it.
	/// </summary>
	protected float m_tick = 1.0f;
	
	/// <summary>
	/// -1 means no sequence is kept; resetKeepSeq puts m_keepSeq back to this value.
	/// </summary>
	protected int m_keepSeq = -1;
	protected int m_keepSeq2 = -1;

	public override void init()
	{
	}

	public override void exec()
	{
		// Ticking before calcMatrix means the matrix used by draw reflects this update.
		m_ssaPlayer.tick( m_tick );
		calcMatrix();
	}

	public override void draw()
	{
		// Passes m_mat and m_calcColor as they were left by the last calcMatrix run in exec.
		m_ssaPlayer.draw( m_mat, m_calcColor );
	}

	public override void exit()
	{
		
	}

	public virtual void load(string path)
	{
		
		m_ssaPlayer.load( path );
	}

	/// <summary>
	/// ssa(.ssa拡張子を含まない)を指定
	/// </summary>
	/// <param name="path">
	/// A <see cref="System.String"/>
	/// </param>
	public virtual bool setSsaPath(string path)
	{
		return m_ssaPlayer.setSsaPath( path );
	}
	
	public virtual string getAnimPath()
	{
		return m_ssaPlayer.getAnimPath();
	}

	public virtual void setTexturePath(int idx, string path)
	{
		m_ssaPlayer.setTexturePath( idx, path );
	}
	
	public virtual string getTexturePath(int idx)
	{
		return m_ssaPlayer.getTexturePath( idx );
	}

	public virtual void setTextureInfo(int idx, StTextureInfo info)
	{
		m_ssaPlayer.setTextureInfo( idx, info );
	}
	
	public virtual StTextureInfo getTextureInfo(int idx)
	{
		return m_ssaPlayer.getTextureInfo( idx );
	}
	
	public virtual void setTextureAtlas(TextureAtlas texAt)
	{
			m_ssaPlayer.setTextureAtlas( texAt );
	}
	
	public virtual TextureAtlas getTextureAtlas()
	{
		return m_ssaPlayer.getTextureAtlas();
	}

	public void changeSeq(int seq, bool sameSkip = false)
	{
		m_ssaPlayer.changeSeq( seq, sameSkip);
	}
	
	public void changeSeq2(int seq, int seq2 = 0, bool sameSkip = false)
	{
		m_ssaPlayer.changeSeq2( seq, seq2, sameSkip);
	}

	public void changeSeqRevers(int seq, bool sameSkip = false)
	{
		m_ssaPlayer.changeSeqRevers( seq, sameSkip);
	}
	
	public void changeSeq2Revers(int seq, int seq2, bool sameSkip = false)
	{
		m_ssaPlayer.changeSeq2Revers( seq, seq2, sameSkip);
	}

	public bool checkAnimEnd()
	{
		return m_ssaPlayer.checkAnimEnd();
	}

	public int getSeqNum()
	{
		return m_ssaPlayer.getSeqNum();
	}

	public int getSeq2Num()
	{
		return m_ssaPlayer.getSeq2Num();
	}
	
	public bool checkSeq( int seq )
	{
		return m_ssaPlayer.checkSeq( seq );
	}
	
	public bool checkSeq2( int seq, int seq2 )
	{
		return m_ssaPlayer.checkSeq2( seq, seq2 );
	}
	
	public void resetKeepSeq()
	{
		// Only m_keepSeq is reset; m_keepSeq2 keeps its value.
		m_keepSeq = -1;
	}

	public void setFrame(short frame)
	{
		m_ssaPlayer.setFrame(frame);
	}
	
	public uint getFrameTotal()
	{
		return m_ssaPlayer.getFrameTotal();
	}
	
	public short getFrame()
	{
		return m_ssaPlayer.getFrame();
	}

	public SS5AnimePlayer getSsaPlayer()
	{
		// Returns the owned player itself, so calls made on it affect the instance this object
		// ticks and draws.
		return m_ssaPlayer;
	}

	public void setTick(float tick)
	{
		// Takes effect from the next exec call.
		m_tick = tick;
	}

	public float getTick()
	{
		return m_tick;
	}
	
	public void setResNoRegist(bool flag)
	{
		m_ssaPlayer.setResNoRegist(flag);
	}
	
	public void setPerspective(bool flag)
	{
		m_ssaPlayer.setPerspectiveFlag( flag );
	}
	
	public void setUVSqueezeFlag(bool flag, float param = 1.0f)
	{
		m_ssaPlayer.setUVSqueezeFlag( flag, param );
	}

	public void setLoopType(uint flag)
	{
		m_ssaPlayer.setLoopType( flag );
	}

	public SS5PrioSet getPrioSet(string pname)
	{
		return m_ssaPlayer.getPrioSet(pname);
	}
}
