using UnityEngine;

// SsaObj、SpriteStudioのプレイヤーをBaseObjに継承して使いやすくした

public class SsaObj : BaseObj
{
	protected SsaPlayer m_ssaPlayer = new SsaPlayer();

	public SsaObj()
	{
	}

	protected float m_tick = 1.0f;
	protected int m_keepSeq = -1;

	public override void init()
	{

	}
	
	public override void exec()
	{		
		// プレイヤー演算
		m_ssaPlayer.tick ( m_tick );
			
		// モデル座標を決定する
		calcMatrix();
	}
	
	/// <summary>
	/// 描画処理
	/// </summary>
	public override void draw()
	{
		m_ssaPlayer.draw( m_mat , m_color );
	}
	
	public override void exit()
	{
		
	}
	

	/// <summary>
	/// SSのデータを読み込む処理
	/// </summary>
	public void load(string path)
	{
		m_ssaPlayer.load(path);
	}


    public bool setSsaPath(string path)
    {
        return m_ssaPlayer.setSsaPath(path);
    }


    public bool setTexturePath(int index, string path)
    {
        return m_ssaPlayer.setTexturePath(index, path);
    }

    /// <summary>
    /// シーケンスの変更
    /// </summary>
    /// <param name="seq"></param>
    public void changeSeq(int seq , bool sameSkip = false )
	{
		if ( sameSkip == true )
		{
			if ( m_keepSeq == seq )		return;
		}

		m_ssaPlayer.changeSeq( seq , false );

		m_keepSeq = seq;
	}

	/// <summary>
	/// プレイヤーそのものを取得する
	/// 変なことをしたい場合これを呼ぶ
	/// </summary>
	/// <returns></returns>
	public SsaPlayer getSsaPlayer() { return m_ssaPlayer; }

	/// <summary>
	/// 再生スピードの設定
	/// 1.0f で通常の速さ
	/// 0.0f で停止
	/// </summary>
	/// <param name="tick"></param>
	public void setTick(float tick) { m_tick = tick; }
	public float getTick() { return m_tick; }

	/// <summary>
	/// シーケンス番号を返す
	/// </summary>
	/// <returns></returns>
	public int getSeqNum() { return m_ssaPlayer.getSeqNum(); }
	public int getSeqNo() { return m_ssaPlayer.getSeqNum(); }

	/// <summary>
	/// キープシーケンスをリセットする
	/// </summary>
	public void resetKeepSeq()
	{
		m_keepSeq = -1;
	}

	/// <summary>
	/// アニメーションの再生が終わったかどうか
	/// </summary>
	/// <returns></returns>
	public bool checkAnimEnd() { return m_ssaPlayer.checkAnimEnd(); }

    /// <summary>
    /// パース付の描画
    /// </summary>
    public void setPerspective(bool flag) { m_ssaPlayer.setPerspectiveFlag(flag); }


	/// <summary>
	/// 途中フレームを取得
	/// </summary>
	/// <returns>The now frame.</returns>
	public int getNowFrame() { return m_ssaPlayer.getNowFrame(); }


	/// <summary>
	/// 途中フレームを設定
	/// 予めtickを0.0
	/// </summary>
	public void setNowFrame( int frame ) { m_ssaPlayer.setNowFrame( frame ); }

	/// <summary>
	/// 読み込んでいるSSオブジェクトのパスを返す
	/// </summary>
	/// <returns></returns>
	public string getSsaPath() {	return m_ssaPlayer.getSsaPath(); }

    /// <summary>
    /// DS版なんか汚いし、、、デバッグ用です
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="param"></param>
	public void setUVSqueezeFlag(bool flag, float param = 1f) { m_ssaPlayer.setUVSqueezeFlag(flag, param); }
	
	public void setGetSpriteNumber(int num)
	{
		m_ssaPlayer.setGetSpriteNumber(num);
	}
	
	public void setGetSpriteFlag(int flag ) 
	{
		m_ssaPlayer.setGetSpriteFlag ( flag );
	}
	
	public Vector3 getGetSpriteVertex( int idx )
	{
		return m_ssaPlayer.getGetSpriteVertex ( idx );
	}
	
	public Matrix4x4 getGetSpriteMatrix()
	{
		return m_ssaPlayer.getGetSpriteMatrix();
	}
}
