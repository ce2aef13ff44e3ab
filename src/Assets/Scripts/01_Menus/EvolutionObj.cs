/****************************************
進化オブジェクト対応
*****************************************/
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionObj : ButtonBaseObj
{
	////////////////////////////////////////
	// メンバ変数
	////////////////////////////////////////
	// 左側オブジェ
	protected EvolutionLeftObj m_leftObj;
	// 右側オブジェ
	protected EvolutionRightObj m_rightObj;

	// 左側オブジェ値返し
	protected string m_returnLeftStr;
	// 右側オブジェ値返し
	protected string m_returnRightStr;


	/// <summary>
	/// Set to 0 by setupP and 1 by setupR.
	/// </summary>
	protected int m_targetType;
	/// <summary>
	/// Box ID handed to both panels whenever they are rebuilt.
	/// </summary>
	protected UInt64 m_boxID;

	/*************************************************************************/
	//!	コンストラクタ
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public EvolutionObj()
	{
	}

	/*************************************************************************/
	//!	初期化処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void init()
	{
	}

	/*************************************************************************/
	//!	実行処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void exec()
	{
		// Cleared at the start of every frame, so checkRightReturn yields null for any frame in
		// which this object is inactive.
		m_returnRightStr = null;

		// Touch checks run only while active, but the panels still run exec below, so they keep
		// updating while input is ignored.
		if( this.isActive() ){
			if( m_leftObj != null ){
				m_returnLeftStr = m_leftObj.checkTouchIcon();
			}
			if( m_rightObj != null ){
				m_returnRightStr = m_rightObj.checkTouchIcon();
			}

		}

		this.calcMatrix();
		if( m_leftObj != null ){
			m_leftObj.exec();
		}
		if( m_rightObj != null ){
			m_rightObj.exec();
		}
	}

	/*************************************************************************/
	//!	描画処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void draw()
	{
		if( m_leftObj != null ){
			m_leftObj.draw();
		}
		if( m_rightObj != null ){
			m_rightObj.draw();
		}
	}

	/*************************************************************************/
	//!	終了処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void exit()
	{
		// Undoes the registration made by setup.
		this.registOut();
	}

	/*************************************************************************/
	//!	インスタンス登録
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public void setup()
	{
		// Called by setupP and setupR before the panels are built.
		this.regist("進化画面");
	}

	/// <summary>
	/// Porter variant of setup: records target type 0 and the box ID, then disposes any existing
	/// panels before building new ones, so calling it again rebuilds both panels for the new box.
	/// </summary>
	public void setupP( UInt64 boxID )
	{
		m_targetType = 0;
		m_boxID = boxID;
		this.setup();
		if( m_leftObj != null ){
			m_leftObj.exit();
			m_leftObj = null;
		}
		m_leftObj = new EvolutionLeftObj();
		m_leftObj.setupP( m_boxID );

		if( m_rightObj != null ){
			m_rightObj.exit();
			m_rightObj = null;
		}
		m_rightObj = new EvolutionRightObj();
		m_rightObj.setupP( m_boxID );
	}

	/// <summary>
	/// Rider variant of setupP: identical flow but records target type 1 and calls setupR on both
	/// panels.
	/// </summary>
	public void setupR( UInt64 boxID )
	{
		m_targetType = 1;
		m_boxID = boxID;
		this.setup();
		if( m_leftObj != null ){
			m_leftObj.exit();
			m_leftObj = null;
		}
		m_leftObj = new EvolutionLeftObj();
		m_leftObj.setupR( m_boxID );

		if( m_rightObj != null ){
			m_rightObj.exit();
			m_rightObj = null;
		}
		m_rightObj = new EvolutionRightObj();
		m_rightObj.setupR( m_boxID );
	}

	/// <summary>
	/// fadeIn and fadeOut forward only to panels that exist, so they are harmless before setup.
	/// </summary>
	public void fadeIn(){
		if( m_leftObj != null ){
			m_leftObj.fadeIn();
		}
		if( m_rightObj != null ){
			m_rightObj.fadeIn();
		}
	}
	public void fadeOut(){
		if( m_leftObj != null ){
			m_leftObj.fadeOut();
		}
		if( m_rightObj != null ){
			m_rightObj.fadeOut();
		}
	}
	/// <summary>
	/// Returns true while at least one panel is still fading; returns false when neither panel has
	/// been built.
	/// </summary>
	public bool isFadeActive(){
		if( (m_leftObj == null) && (m_rightObj == null) ){
			return false;
		}

		//一個でもフェードしてたらtrue返す
		if( m_leftObj.isFadeMoveActive() ){
			return true;
		}
		if( m_rightObj.isFadeMoveActive() ){
			return true;
		}

		return false;
	}

	/*************************************************************************/
	//!	左側アイコンタッチ確認
	/*!
		@param	None
		@retval NULL:タッチしてない
		@retval プレイヤーしか押せない
	*/
	/*************************************************************************/
	public string checkLeftReturn()
	{
		// Value captured by the left panel's checkTouchIcon during the last exec in which this
		// object was active.
		return m_returnLeftStr;
	}

	/*************************************************************************/
	//!	左側アイコン取得
	/*!
		@param	None
		@retval アイコンオブジェ
	*/
	/*************************************************************************/
	public IconSingleObj getLeftIconObj(){
		// Requires setupP or setupR to have run, because m_leftObj is dereferenced without a null
		// check; the same holds for every accessor below that reads either panel.
		return m_leftObj.getIconObj();
	}

	/*************************************************************************/
	//!	右側アイコンタッチ確認
	/*!
		@param	None
		@retval NULL:タッチしてない
		@retval プレイヤーしか押せない
	*/
	/*************************************************************************/
	public string checkRightReturn()
	{
		// Null when the object was inactive this frame; otherwise whatever the right panel's
		// checkTouchIcon returned.
		return m_returnRightStr;
	}

	/*************************************************************************/
	//!	右側アイコン取得
	/*!
		@param	idx
		@retval アイコンオブジェ
	*/
	/*************************************************************************/
	public IconSingleObj getRightIconObj( int idx ){
		// idx is passed to the right panel unchanged.
		return m_rightObj.getIconObj( idx );
	}

	//進化情報設定
	public void updataMaterial(){
		if( m_rightObj != null ){
		}
	}

	/// <summary>
	/// Material data, the evolution check result and the material item list all come from the right
	/// panel.
	/// </summary>
	public EvolusionMaterial getEvolutionMaterialInfo(int idx){
		return m_rightObj.getEvolutionMaterialInfo(idx);
	}

	public int checkEvolution(){
		return m_rightObj.checkEvolution();
	}

	public List<int> getMaterialItemList(){
		return m_rightObj.getMaterialItemList();
	}

	/// <summary>
	/// The porter and rider data come from the left panel.
	/// </summary>
	public BoxDataPorter getEvolPorter(){
		return m_leftObj.getEvolPorter();
	}

	public BoxDataRider getEvolRider(){
		return m_leftObj.getEvolRider();
	}

	//友情ランク特殊能力中身説明ポップアップ
	//ポップアップ開いているかどうかを返すメソッド
	public bool checkTouchAbility(){
		// Both ability-popup queries are answered by the left panel.
		return m_leftObj.checkTouchAbility();
	}
	//押下したポップアップボタンの名前を返すメソッド
	public string getTouchAbilityStr( ){
		return m_leftObj.getTouchAbilityStr();

	}
}
