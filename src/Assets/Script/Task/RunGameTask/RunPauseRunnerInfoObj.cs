/*
 * Shows one runner's card on the pause screen. The card holds pilot and machine icons with up to
 * two equipment icons each, their names, the pilot's characteristic text, and the machine skill's
 * name, distance and text. Depending on the pilot's ability state it also shows a dark filter or a
 * lock mark. setup(idx) reads either the guest run data or the team pair at idx, and builds every
 * part as a child of the base animation. exec recomputes the matrix and uses checkDraw to decide
 * whether the card is near enough to the camera to draw. draw renders everything at once, while
 * drawPause, drawIcon and drawFont render its layers separately so a parent can interleave several
 * cards.
 */
using UnityEngine;

/*!
 ラン一時停止　パネル制御
*/
public class RunPauseRunnerInfoObj : BaseObj
{
	// パイロットとマシンを隣に一組配置するクラス
	protected SS5AnimeObj m_baseObj;
	// ラン番号
	protected SS5AnimeObj m_runNumObj;
	// ロック
	protected SS5AnimeObj m_charaLockObj;
	// コスト０時の暗転
	protected TexObj m_charaFilterObj;
	// パイロットのアイコン
	protected IconSingleObj m_porterIconObj;
	// マシンのアイコン
	protected IconSingleObj m_riderIconObj;
	// パイロットの名称
	protected FontObj m_namePFontObj;
	// マシンの名称
	protected FontObj m_nameRFontObj;
	// パイロットの解説
	protected FontObj m_charaNameFontObj;
	protected FontObj m_charaExFontObj;
	// マシンのスキル名
	protected FontObj m_skillNameFontObj;
	protected FontObj m_skillDistFontObj;
	// マシンのスキル解説
	protected FontObj m_skillExFontObj;

	// 装備アイテムのアイコン
	protected IconSingleObj[] m_porterItemIconObj = new IconSingleObj[2];
	protected IconSingleObj[] m_riderItemIconObj = new IconSingleObj[2];

	/// <summary>
	/// Set on each exec by checkDraw; when false, every draw method returns at once, skipping cards
	/// that are scrolled far off screen.
	/// </summary>
	protected bool m_drawFlag = true; // 左右の描画判定

	// -----------------------------------
	/*!
	 コンストラクタ
	*/
	public RunPauseRunnerInfoObj()
	{
	}

	/*!
	 初期化
	*/
	public override void init()
	{
	}

	/*!
	 実行
	*/
	public override void exec()
	{
		//自分のMatrixとの再計算が必要か確認
		calcMatrix();

		// Taken after calcMatrix, so the test uses this frame's position.
		m_drawFlag = checkDraw();			// 内部表示判定

		//--------------------------------------------------------

		if ( m_baseObj != null ) m_baseObj.exec();

		if ( m_runNumObj != null ) m_runNumObj.exec();

		if ( m_porterIconObj != null ) m_porterIconObj.exec();
		if ( m_riderIconObj != null ) m_riderIconObj.exec();

		// Equipment icons stay null for empty slots or for a guest card, hence the checks.
		if ( m_porterItemIconObj[0] != null ) m_porterItemIconObj[0].exec();
		if ( m_porterItemIconObj[1] != null ) m_porterItemIconObj[1].exec();
		if ( m_riderItemIconObj[0] != null ) m_riderItemIconObj[0].exec();
		if ( m_riderItemIconObj[1] != null ) m_riderItemIconObj[1].exec();

		if ( m_namePFontObj != null ) m_namePFontObj.exec();
		if ( m_nameRFontObj != null ) m_nameRFontObj.exec();

		if ( m_charaNameFontObj != null ) m_charaNameFontObj.exec();
		if ( m_charaExFontObj != null ) m_charaExFontObj.exec();
		if ( m_skillNameFontObj != null ) m_skillNameFontObj.exec();
		if ( m_skillDistFontObj != null ) m_skillDistFontObj.exec();
		if ( m_skillExFontObj != null ) m_skillExFontObj.exec();

		if ( m_charaFilterObj != null ) m_charaFilterObj.exec();
		if ( m_charaLockObj != null ) m_charaLockObj.exec();
	}

	/*!
	 描画
	*/
	public override void draw()
	{
		if ( m_drawFlag == false ) return;

		if ( m_baseObj != null ) m_baseObj.draw();

		if ( m_runNumObj != null ) m_runNumObj.draw();

		if ( m_porterIconObj != null ) m_porterIconObj.drawIcon();
		if ( m_riderIconObj != null ) m_riderIconObj.drawIcon();

		if ( m_porterItemIconObj[0] != null ) m_porterItemIconObj[0].drawIcon();
		if ( m_porterItemIconObj[1] != null ) m_porterItemIconObj[1].drawIcon();
		if ( m_riderItemIconObj[0] != null ) m_riderItemIconObj[0].drawIcon();
		if ( m_riderItemIconObj[1] != null ) m_riderItemIconObj[1].drawIcon();

		if ( m_namePFontObj != null ) m_namePFontObj.draw();
		if ( m_nameRFontObj != null ) m_nameRFontObj.draw();

		if ( m_charaNameFontObj != null ) m_charaNameFontObj.draw();
		if ( m_charaExFontObj != null ) m_charaExFontObj.draw();
		if ( m_skillNameFontObj != null ) m_skillNameFontObj.draw();
		if ( m_skillDistFontObj != null ) m_skillDistFontObj.draw();
		if ( m_skillExFontObj != null ) m_skillExFontObj.draw();
	
		if ( m_charaFilterObj != null ) m_charaFilterObj.draw();
		if ( m_charaLockObj != null ) m_charaLockObj.draw();
	}

	/*!
	 解放
	*/
	public override void exit()
	{
	}

    /*!
     描画
    */
    public void drawPause()
    {
        // Base layer only, the frame and the run number; the pause screen draws every card's base
        // before any icons.
        if ( m_drawFlag == false ) return;
        if ( m_baseObj != null ) m_baseObj.draw();
        if ( m_runNumObj != null ) m_runNumObj.draw();
    }
    /// <summary>
    /// Icon layer, made up of the pilot, machine and equipment icons.
    /// </summary>
    public void drawIcon()
    {
        if ( m_drawFlag == false ) return;

		if ( m_porterIconObj != null ) m_porterIconObj.drawIcon();
		if ( m_riderIconObj != null ) m_riderIconObj.drawIcon();

		if ( m_porterItemIconObj[0] != null ) m_porterItemIconObj[0].drawIcon();
		if ( m_porterItemIconObj[1] != null ) m_porterItemIconObj[1].drawIcon();
		if ( m_riderItemIconObj[0] != null ) m_riderItemIconObj[0].drawIcon();
		if ( m_riderItemIconObj[1] != null ) m_riderItemIconObj[1].drawIcon();
    }
    public void drawFont()
    {
        // Text layer; the filter and lock are drawn last here, so they cover the card's texts and
        // icons.
        if ( m_drawFlag == false ) return;

		if ( m_namePFontObj != null ) m_namePFontObj.draw();
		if ( m_nameRFontObj != null ) m_nameRFontObj.draw();
		
		if ( m_charaNameFontObj != null ) m_charaNameFontObj.draw();
		if ( m_charaExFontObj != null ) m_charaExFontObj.draw();
		if ( m_skillNameFontObj != null ) m_skillNameFontObj.draw();
		if ( m_skillDistFontObj != null ) m_skillDistFontObj.draw();
		if ( m_charaNameFontObj != null ) m_charaNameFontObj.draw();
		if ( m_skillExFontObj != null ) m_skillExFontObj.draw();
	
		if ( m_charaFilterObj != null ) m_charaFilterObj.draw();
		if ( m_charaLockObj != null ) m_charaLockObj.draw();
    }

	public void setup( int idx )
	{
		// The pair is read even for the guest slot, but there only its item box numbers are
		// consulted, and ghostFlag suppresses those icons.
		OrgPair pair = OrganaizationManager.getPair( (int)( UserInfo.TEAM_USE - 1 ), idx );
		PorterData porter = null;
		RiderData rider = null;
		SkillData pSkill = null;
		SkillData rSkill = null;
		string pInstStr = null;
		string rInstStr = null;

		bool ghostFlag = false;

		int pID = 0;
		int rID = 0;
		int pLv = 0;
		int rLv = 0;
		int sLv = 0;
		int ability = 0;

		// For the guest slot, ids and levels come from MapData's guest record and master data from
		// DatabaseManager, and ghostFlag is set; otherwise everything comes from the player's
		// boxes named by the pair.
		if( MapData.m_guestRunNum == idx ){		//　ゲストなら用のデータを使用
			pID = MapData.m_guestRunData.m_pID;
			rID = MapData.m_guestRunData.m_rID;
			pLv = MapData.m_guestRunData.m_pLevel;
			rLv = MapData.m_guestRunData.m_rLevel;
			sLv = MapData.m_guestRunData.m_rSkillLevel;
			ability = MapData.m_guestRunData.m_pAbility;

			porter = DatabaseManager.getPorter( pID );
			rider = DatabaseManager.getRider( rID );

			ghostFlag = true;				//　ゴーストフラグ
		}
		else{									//　ゲストでないならば
			// Box entries carry the player's levels and also the master data in m_mdata, so no
			// database lookup is needed on this branch.
			BoxDataPorter setPorter = BoxManager.getPorterBoxID( pair.m_pBoxNum );
			BoxDataRider setRider = BoxManager.getRiderBoxID( pair.m_rBoxNum );

			pID = setPorter.m_id;
			rID = setRider.m_id;
			pLv = setPorter.m_lv;
			rLv = setRider.m_lv;
			sLv = setRider.m_skillLv;
			ability = setPorter.getAbilityState();

			porter = setPorter.m_mdata;
			rider = setRider.m_mdata;
		}

		// The pilot text comes from its characteristic skill, the machine text from its skill.
		pSkill = DatabaseManager.getSkillData( porter.m_characteristic );
		rSkill = DatabaseManager.getSkillData( rider.m_skill );

		// The stored texts hold line breaks written out as backslash sequences; the CRLF form is
		// replaced first, because replacing the LF form first would leave a literal backslash-r in
		// front of each new line.
		pInstStr = pSkill.m_inst.Replace("\\r\\n", "\n");
		pInstStr = pInstStr.Replace("\\n", "\n");
		rInstStr = rSkill.m_inst.Replace("\\r\\n", "\n");
		rInstStr = rInstStr.Replace("\\n", "\n");

		//--------------------------------

		// ベース
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load( "Graphics/UI_Run/anim/pause.bytes" );
		m_baseObj.changeSeq( 0, false );
		m_baseObj.setParentObj( this );

		// The run number is shown only in guerrilla mode, where several cards exist; its animation
		// is chosen from sequence group 5 by the card index.
		if( MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA ){
			// キャラの番号
			m_runNumObj = new SS5AnimeObj();
			m_runNumObj.load( "Graphics/UI_Run/anim/pause.bytes" );
			m_runNumObj.changeSeq2( 5, idx, false );
			m_runNumObj.setTransXYZ( -368, 162, 0 );
			m_runNumObj.setParentObj( m_baseObj );
		}

		// Porterのアイコン
		m_porterIconObj = new IconSingleObj();
		m_porterIconObj.setTransXYZ( -358, 72, 0 );
		m_porterIconObj.setupSimpleP( pID );
		m_porterIconObj.setParentObj( m_baseObj );

		// Riderのアイコン
		m_riderIconObj = new IconSingleObj();
		m_riderIconObj.setTransXYZ( -358, -112, 0 );
		m_riderIconObj.setupSimpleR( rID );
		m_riderIconObj.setParentObj( m_baseObj );

		// Cleared first, so a card that is set up again keeps no icons from an earlier pair.
		m_porterItemIconObj[0] = null;
		m_porterItemIconObj[1] = null;
		m_riderItemIconObj[0] = null;
		m_riderItemIconObj[1] = null;

		// A box number of 0 means an empty slot, and a guest card never gets these icons; the two
		// slots sit at x -237 and -135 at 0.8 scale, in the pilot row at y 72 and the machine row
		// at y -112.
		for( int i = 0; i < 2; i++ ){
			if( pair.m_pItemBoxNum[i] > 0 && !ghostFlag ){	//　装備系アイテムを持っておりGhostでないならば
				m_porterItemIconObj[i] = new IconSingleObj();
				m_porterItemIconObj[i].setTransXYZ( -237 + i*102, 72, 0 );
				m_porterItemIconObj[i].setScaleXYZ( 0.8f, 0.8f, 1 );
				m_porterItemIconObj[i].setupSimple( BoxManager.getItemBoxID( pair.m_pItemBoxNum[i] ).m_id );
				m_porterItemIconObj[i].setParentObj( m_baseObj );
			}
		}
		for( int i = 0; i < 2; i++ ){
			if( pair.m_rItemBoxNum[i] > 0 && !ghostFlag ){	//　装備系アイテムを持っておりGhostでないならば
				m_riderItemIconObj[i] = new IconSingleObj();
				m_riderItemIconObj[i].setTransXYZ( -237 + i*102, -112, 0 );
				m_riderItemIconObj[i].setScaleXYZ( 0.8f, 0.8f, 1 );
				m_riderItemIconObj[i].setupSimple( BoxManager.getItemBoxID( pair.m_rItemBoxNum[i] ).m_id );
				m_riderItemIconObj[i].setParentObj( m_baseObj );
			}
		}
		// パイロットの表示名
		m_namePFontObj = new FontObj();
		m_namePFontObj.setTransXYZ( -56, 151, 0 );
		m_namePFontObj.setParentObj( m_baseObj );
		m_namePFontObj.setSize( 24 );
		m_namePFontObj.setColor( 1, 1, 1, 1 );
		m_namePFontObj.text( porter.m_name );
		// Names are capped at 460 wide so long names stay inside the card; the skill name below is
		// capped at 176.
		m_namePFontObj.setStrWidthLimit( 460.0f );
		m_namePFontObj.setPlacement( FontObj.PLACE.LEFT );

		// Rider側の表示名
		m_nameRFontObj = new FontObj();
		m_nameRFontObj.setTransXYZ( -56, -35, 0 );
		m_nameRFontObj.setParentObj( m_baseObj );
		m_nameRFontObj.setSize( 24 );
		m_nameRFontObj.setColor( 1, 1, 1, 1 );
		m_nameRFontObj.text( rider.m_name );
		m_nameRFontObj.setStrWidthLimit( 460.0f );
		m_nameRFontObj.setPlacement( FontObj.PLACE.LEFT );

		// パイロットと機体のスキルオーバーライド分
		// パイロット側解説
		m_charaExFontObj = new FontObj();
		m_charaExFontObj.setTransXYZ( -56, 78, 0 );
		m_charaExFontObj.setParentObj( m_baseObj );
		m_charaExFontObj.setSize( 20 );
		m_charaExFontObj.setSpaceOffsetY( 6.0f );
		m_charaExFontObj.setColor( 1, 1, 1, 1.0f );
		m_charaExFontObj.text( pInstStr );
		m_charaExFontObj.setPlacement( FontObj.PLACE.LEFT );

		// Riderのスキル名
		m_skillNameFontObj = new FontObj();
		m_skillNameFontObj.setTransXYZ( 30, -78, 0 );
		m_skillNameFontObj.setParentObj( m_baseObj );
		m_skillNameFontObj.setSize( 22 );
		m_skillNameFontObj.setColor( 1, 1, 1, 1 );
		m_skillNameFontObj.text( rSkill.m_name );
		m_skillNameFontObj.setStrWidthLimit( 176.0f );
		m_skillNameFontObj.setPlacement( FontObj.PLACE.LEFT );
		// Rider側スキルの効果時間
		m_skillDistFontObj = new FontObj();
		m_skillDistFontObj.setTransXYZ( 336, -78, 0 );
		m_skillDistFontObj.setParentObj( m_baseObj );
		m_skillDistFontObj.setSize( 24 );
		m_skillDistFontObj.setColor( 1, 1, 1, 1 );
		// The distance is computed from the machine skill and its skill level, then shown with an
		// m suffix.
		m_skillDistFontObj.text( DatabaseManager.getCalcSkillDist( rider.m_skill, sLv ).ToString() + "m" );
		m_skillDistFontObj.setPlacement( FontObj.PLACE.LEFT );

		// Riderスキル解説
		m_skillExFontObj = new FontObj();
		m_skillExFontObj.setTransXYZ( -56, -110, 0 );
		m_skillExFontObj.setParentObj( m_baseObj );
		m_skillExFontObj.setSize( 20 );
		m_skillExFontObj.setSpaceOffsetY( 6.0f );
		m_skillExFontObj.setColor( 1, 1, 1, 1.0f );
		m_skillExFontObj.text( rInstStr );
		m_skillExFontObj.setPlacement( FontObj.PLACE.LEFT );

		m_charaFilterObj = null;
		// ability selects the overlays: 0 gets both the filter and the lock, 1 only the filter, 3
		// only the lock, and 2 neither.
		if( ability <= 1 ){
			// パイロットが暗い
			m_charaFilterObj = new TexObj();
			m_charaFilterObj.load( "Graphics/Image/white01.png" );
			m_charaFilterObj.setSize( 1, 1 );
			m_charaFilterObj.setTransXYZ( 170, 60, 0 );
			// A 1x1 white texture scaled to 472x62 and tinted half-opacity black, laid over the
			// pilot area.
			m_charaFilterObj.setScaleXYZ( 472, 62, 0 );
			m_charaFilterObj.setCentering( true );
			m_charaFilterObj.setColor( 0, 0, 0, 0.5f );
			m_charaFilterObj.setParentObj( m_baseObj );
		}

		m_charaLockObj = null;
		if( ability == 0 || ability == 3 ){
			// パイロットがロックされた画面
			m_charaLockObj = new SS5AnimeObj();
			m_charaLockObj.load( "Graphics/UI/anim/detail.bytes" );
			m_charaLockObj.changeSeq( 29, false );
			m_charaLockObj.setTransXYZ( 388, 34, 0 );
			m_charaLockObj.setParentObj( m_baseObj );
		}
	}
	
	/*!
	 左右の範囲外なのかを演算する
	*/
	public bool checkDraw()
	{
		// m03 and m13 are the translation part of the card's matrix; subtracting the tracking
		// camera's position, when a camera is set, makes the test relative to the view.
		Vector2 checkVec = new Vector2( m_mat.m03, m_mat.m13 );
		if( CameraManager.m_traseCamera != null ){
			checkVec.x -= CameraManager.m_traseCamera.transform.position.x;
			checkVec.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		// Only x is tested: a card more than 1000 left or right of the camera is hidden, e.g. a
		// neighbour card 1136 away while another card is centred.
		if( checkVec.x < -1000.0f ){
			return false;
		}
		if( checkVec.x > 1000.0f ){
			return false;
		}
		return true;
	}
}
