//====================================================================
/**	
 * @file        ButtonSsaObj.cs
 * @brief		クラスファイル
					アニメーション付きボタンのクラス
 */
//====================================================================

using UnityEngine;

public class ButtonSsaObj : ButtonBaseObj
{
	/// <summary>
	/// The animation that shows this button. It is created by load, setSsaPath or setTexturePath
	/// and must exist before changeSeq, changeSeq2, getSeqNum or getSeq2Num is called.
	/// </summary>
	protected SS5AnimeObj m_ssaObj = null;

	public ButtonSsaObj()
	{
	}

	//初期化
	public override void init()
	{
	}


	//計算
	public override void exec()
	{
	}

	//描画
	public override void draw()
	{
	}

	//解放
	public override void exit()
	{
		// base.exit unregisters the button from ButtonManager.
		base.exit();
	}

	public override bool press()
	{
		return m_pressFlag;
	}

	public void load( string path)
	{
		// Each load creates a new animation object, replacing any object built by the path
		// setters.
		m_ssaObj = new SS5AnimeObj ();
		m_ssaObj.load ( path );
		m_ssaObj.setParentObj ( this );
	}

	/*
	 * 	SSAパスのセット
	 */
	public void setSsaPath( string path )
	{
		// Creates the animation lazily so paths can be set before load, or without it.
		if (m_ssaObj == null) {
			m_ssaObj = new SS5AnimeObj ();
			m_ssaObj.setParentObj ( this );
		}
		m_ssaObj.setSsaPath( path );
	}

	public void setTexturePath( int idx , string path )
	{
		if (m_ssaObj == null) {
			m_ssaObj = new SS5AnimeObj ();
			m_ssaObj.setParentObj ( this );
		}
		m_ssaObj.setTexturePath (idx, path);
	}

	//シーケンス変更
	public void changeSeq( int seq )
	{
		m_ssaObj.changeSeq( seq , false );
	}
	public void changeSeq2( int seq , int seq2 )
	{
		m_ssaObj.changeSeq2( seq , seq2,false );
	}

	public int getSeqNum()
	{
		return m_ssaObj.getSeqNum ();
	}
	public int getSeq2Num()
	{
		return m_ssaObj.getSeq2Num ();
	}
}
