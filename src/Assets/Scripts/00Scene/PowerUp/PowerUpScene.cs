/*
 * Runs the power-up screen as a per-frame state machine. exec dispatches on m_phase, and each
 * phase moves its own step counter forward; the start, select and result phases return early until
 * the scene fade ends. Selection hands control to list and detail scenes through the static
 * ListSceneManager and DetailSceneManager fields, then resumes at a return step. Confirming sends
 * powerUp.php, keeps a copy of the target from before the request and enters RESULT. RESULT shows
 * the effect scene and the before/after detail screen, then goes back to target setup.
 */
using System.Collections.Generic;

//--------------------------------------------
// 強化シーン
//--------------------------------------------
public class PowerUpScene : GameSceneBase
{
	/// <summary>
	/// START is the default value of m_phase, so the scene begins there without init setting it.
	/// </summary>
	public enum PHASE
	{
		START,
		SELECT,
		RESULT,			// 強化演出
		COM_POWERUP,	// 通信処理：強化
	}

	private TaskManager			m_taskMan;
	private PHASE				m_phase;
	private int					m_phaseStart;
	/// <summary>
	/// phaseStart sets this to 3 (open the porter list) or 5 (set up a known target) before SELECT
	/// runs. Step 0 is idle input.
	/// </summary>
	private int					m_phaseSelect;
	private int					m_phaseResult;
	private int					m_phaseCom;
	private int					m_prType;			// 0:ポーター 1:ライダー
	private TopBarObj			m_topBarObj;
	private PowerUpObj			m_powerUpObj;
	private DetailAbilityExObj	m_detAbilityExObj;
	private BoxDataPorter		m_beforePorter;		// 強化前
	private BoxDataRider		m_beforeRider;
	private StWWW				m_stWWW;

	//----------------------------------------
	// 初期化
	public override void init()
	{
		m_sceneKey = "強化";
		SceneManager.setFade( 0.0F, 0.0F, 0.0F, 1.0F );
		m_taskMan = new TaskManager( 6, 6 );
		ButtonManager.init();
		ScrollManager.init();
		// Material and selection lists are reset on every entry, so choices from an earlier visit
		// are not carried in.
		ListSceneManager.resetNoSelectBoxIDList();
		ListSceneManager.resetPowerUpMaterial();

		TexObj bg = new TexObj();
		bg.load( PATH_TEX.MENU_BG( 2 ) );
		bg.setTransXYZ( 0.0F, 0.0F, 50.0F );
		bg.setCentering( true );
		m_taskMan.addTail( bg, 0, 0 );

		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle( 0 );
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		m_powerUpObj = new PowerUpObj();
		m_taskMan.addTail( m_powerUpObj, 1, 1 );

		// 能力表示
		m_detAbilityExObj = new DetailAbilityExObj();
		m_detAbilityExObj.setup( DetailAbilityExObj.TYPE.PU_EVOL );
		m_taskMan.addTail( m_detAbilityExObj, 1, 1 );

		MenuSideController.create( null );

		// 詳細画面から来たならその強化対象
		PowerUpSceneManager.m_targetPorter = DetailSceneManager.m_strEvolTargetPorter;
		// The detail scene's fields are cleared right after copying, so the next entry from
		// elsewhere finds null and opens the list.
		PowerUpSceneManager.m_targetRider = DetailSceneManager.m_strEvolTargetRider;
		DetailSceneManager.m_strEvolTargetPorter = null;
		DetailSceneManager.m_strEvolTargetRider = null;

		MenuSideDummyObj msdo = new MenuSideDummyObj();
		msdo.setup();
		m_taskMan.addTail( msdo, 2, 2 );
	}

	public override void exec()
	{
		// The phase logic runs before the tasks in the same frame, so state changes made here are
		// seen by the tasks at once.
		GameMain.ortho();
		switch( m_phase ) {
		case PHASE.START:		phaseStart();		break;
		case PHASE.SELECT:		phaseSelect();		break;
		case PHASE.RESULT:		phaseResult();		break;
		case PHASE.COM_POWERUP:	phaseComPowerUp();	break;
		}
		m_taskMan.execTask();
	}

	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
		ResourceBinder.clearAll();
		PowerUpSceneManager.reset();
		MenuSideController.delete();
	}

	// ボタンマネージャー＆スクロールマネージャー停止
	public void buttonScrollSleep( bool flag )
	{
		ButtonManager.sleepAll( flag );
		ScrollManager.sleepAll( flag );
	}

	//----------------------------------------
	// フェーズ：開始
	public void phaseStart()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseStart ) {
		case 0:
			// Step 1 runs only after this fade-in ends, because the guard at the top returns until
			// then.
			SceneManager.fade( SceneManager.FADE_TYPE.IN, 8 );
			m_phaseStart++;
			break;
		case 1:
			// 対象が決まっていればセットアップ、なければBOXから選ぶ
			ListSceneManager.m_listType = ListSceneManager.TYPE.PU_P;
			// With no target given, step 3 opens the porter list. A porter target is checked
			// before a rider target.
			m_phaseSelect = 3;
			if( PowerUpSceneManager.m_targetPorter != null ) {
				m_prType = 0;
				ListSceneManager.m_selectBoxPorter = PowerUpSceneManager.m_targetPorter;
				m_phaseSelect = 5;
			} else if( PowerUpSceneManager.m_targetRider != null ) {
				m_prType = 1;
				ListSceneManager.m_selectBoxRider = PowerUpSceneManager.m_targetRider;
				m_phaseSelect = 5;
			}
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//----------------------------------------
	// フェーズ：選択
	public void phaseSelect()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseSelect ) {
//	待機
		case 0:
			if( ButtonManager.checkPressKey( "戻る", true ) == true ) {
				// 強化対象の選び直し
				ListSceneManager.m_listType = ( m_prType == 0 ) ? ListSceneManager.TYPE.PU_P : ListSceneManager.TYPE.PU_R;
				m_phaseSelect = 1;
			} else if( ButtonManager.checkPressKey( "決定", true ) == true ) {
				// Buttons and scrolls stay asleep through the confirm flow until step 51 or step 7
				// wakes them.
				buttonScrollSleep( true );
				m_phaseSelect = 40;
			} else if( ButtonManager.checkPressKey( "経験値の水", true ) == true ) {
				// 水を使う／戻す
				if( m_powerUpObj.getUseWater() > 0 ) {
					m_powerUpObj.resetWater();
				} else if( m_prType == 0 ) {
					m_powerUpObj.updataWater( ListSceneManager.m_powerUpTarget.m_porter, ListSceneManager.getCalcPowerUpMaterialExp() );
				} else {
					m_powerUpObj.updataWater( ListSceneManager.m_powerUpTarget.m_rider, ListSceneManager.getCalcPowerUpMaterialExp() );
				}
				// The shown added EXP is recomputed after either branch as material EXP plus the
				// water now in use.
				m_powerUpObj.updataExpAdd( ListSceneManager.getCalcPowerUpMaterialExp() + m_powerUpObj.getUseWater() );
			} else if( m_powerUpObj.checkTouchAbility() == true ) {
				m_detAbilityExObj.setStr( m_powerUpObj.getTouchAbilityStr() );
			} else if( m_powerUpObj.checkLeftReturn() != null ) {
				// 長押しで強化対象の詳細
				if( m_powerUpObj.checkLeftReturn().Contains( "HOLD" ) ) {
					DetailSceneManager.setNoUseFlagTemplate( (int)DetailScene.NO_USE_TEMPLATE.POWERUP );
					if( m_prType == 0 ) {
						DetailSceneManager.changeDetailScene( ListSceneManager.m_powerUpTarget.m_porter );
					} else {
						DetailSceneManager.changeDetailScene( ListSceneManager.m_powerUpTarget.m_rider );
					}
					m_phaseSelect = 100;
				}
			} else if( m_powerUpObj.checkRightReturn() != null ) {
				// [0]:素材枠 [1]:TRIG/HOLD
				string[] str = m_powerUpObj.checkRightReturn().Split( ',' );
				// For example, "2,HOLD" gives idx 2. A TRIG on any slot opens the material box,
				// and a HOLD on an empty slot (idx not below the list count) does nothing.
				int idx = int.Parse( str[0] );
				if( str[1] == "TRIG" ) {
					// 素材BOXへ
					ListSceneManager.m_listType = ( m_prType == 0 ) ? ListSceneManager.TYPE.MATERIAL_P : ListSceneManager.TYPE.MATERIAL_R;
					m_phaseSelect = 1;
				} else if( idx < ListSceneManager.m_powerUpMaterialList.Count ) {
					// 長押しで素材の詳細
					PowerUpMaterial mat = ListSceneManager.m_powerUpMaterialList[ idx ];
					DetailSceneManager.setNoUseFlagTemplate( (int)DetailScene.NO_USE_TEMPLATE.POWERUP_MATERIAL );
					// Types 1 to 3 pick m_materialP, m_materialR and m_materialIN. Any other type
					// falls through to m_materialIS.
					if( mat.m_type == 1 ) {
						DetailSceneManager.changeDetailScene( mat.m_materialP );
					} else if( mat.m_type == 2 ) {
						DetailSceneManager.changeDetailScene( mat.m_materialR );
					} else if( mat.m_type == 3 ) {
						DetailSceneManager.changeDetailScene( mat.m_materialIN );
					} else {
						DetailSceneManager.changeDetailScene( mat.m_materialIS );
					}
					// Step 100 restores this scene's state after the detail screen and returns to
					// idle.
					m_phaseSelect = 100;
				}
			}
			break;
//	リストへ：アイコンのフェードアウト
		case 1:
			buttonScrollSleep( true );
			m_powerUpObj.fadeOut();
			m_phaseSelect++;
			break;
		case 2:
			// The list opens only after the icon fade-out ends.
			if( m_powerUpObj.isFadeActive() == false ) {
				m_phaseSelect++;
			}
			break;
//	リストへ遷移( 強化対象 or 素材 )
		case 3:
			ListSceneManager.changeListScene();
			m_phaseSelect++;
			break;
//	リストから復帰
		case 4:
			ListSceneManager.restoreScene();
			// Coming back from a material list only refreshes the materials at step 6. BACK from a
			// target list leaves the scene. A chosen target sets m_prType to 0 for SELECT_P and 1
			// for anything else.
			if( ListSceneManager.m_listType == ListSceneManager.TYPE.MATERIAL_P || ListSceneManager.m_listType == ListSceneManager.TYPE.MATERIAL_R ) {
				m_phaseSelect = 6;
			} else if( ListSceneManager.m_returnType == ListSceneManager.RETURN_TYPE.BACK ) {
				m_phaseSelect = 10;
			} else {
				m_prType = ( ListSceneManager.m_returnType == ListSceneManager.RETURN_TYPE.SELECT_P ) ? 0 : 1;
				m_phaseSelect = 5;
			}
			break;
//	強化対象のセットアップ
		case 5:
			if( m_prType == 0 ) {
				ListSceneManager.setPowerUpTarget( ListSceneManager.m_selectBoxPorter );
				m_powerUpObj.setupP( ListSceneManager.m_selectBoxPorter.m_boxID );
			} else {
				ListSceneManager.setPowerUpTarget( ListSceneManager.m_selectBoxRider );
				m_powerUpObj.setupR( ListSceneManager.m_selectBoxRider.m_boxID );
			}
			// Title index 9 is for porters and 11 for riders (9 + 1 * 2).
			m_topBarObj.pageTitle( 9 + m_prType * 2 );
			// Materials are cleared whenever a target is set up, including on return from a
			// completed power-up.
			ListSceneManager.resetPowerUpMaterial();
			m_phaseSelect++;
			break;
//	素材を反映してフェードイン
		case 6:
			m_powerUpObj.updataMaterial();
			// Water is reset whenever the materials change, so the added EXP shows only material
			// EXP until water is chosen again.
			m_powerUpObj.resetWater();
			m_powerUpObj.updataExpAdd( ListSceneManager.getCalcPowerUpMaterialExp() );
			m_powerUpObj.fadeIn();
			m_phaseSelect++;
			break;
		case 7:
			if( m_powerUpObj.isFadeActive() == false ) {
				buttonScrollSleep( false );
				m_phaseSelect = 0;
			}
			break;
//	元画面に戻る
		case 10:
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, 8 );
			m_phaseSelect++;
			break;
		case 11:
			SceneManager.changeScene( new PRMenuScene() );
			break;
//	強化の確認
		case 40:
			// The checks run in order: nothing used at all, then money below the needed cost. Both
			// errors show an OK window at step 41, which closes into 51.
			if( ListSceneManager.getPowerUpMaterialTotalCount() == 0 && m_powerUpObj.getUseWater() == 0 ) {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "素材をBOXから選択してください", null );
				m_phaseSelect++;
			} else if( UserInfo.MONEY < ListSceneManager.getCalcPowerUpNeedMoney() ) {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "お金が足りません。", null );
				m_phaseSelect++;
			} else {
				CommonWindowController.open( CommonWindowObj.TYPE.DC, "強化してもよろしいですか？\n\n※素材にしたものは無くなります。", null );
				// In the confirm window, decide leads to 52 and the request, and cancel leads to
				// 51.
				m_phaseSelect = 50;
			}
			break;
		case 41:
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ) {
				CommonWindowController.close();
				m_phaseSelect = 51;
			}
			break;
		case 50:
			if( ButtonManager.checkPressKey( "基本決定", true ) == true ) {
				CommonWindowController.close();
				m_phaseSelect = 52;
			} else if( ButtonManager.checkPressKey( "基本キャンセル", true ) == true ) {
				CommonWindowController.close();
				m_phaseSelect = 51;
			}
			break;
//	ウィンドウが閉じたら待機へ
		case 51:
			if( CommonWindowController.checkClose() == true ) {
				buttonScrollSleep( false );
				m_phaseSelect = 0;
			}
			break;
//	ウィンドウが閉じたら強化通信へ
		case 52:
			if( CommonWindowController.checkClose() == true ) {
				m_phaseSelect = 0;
				// Buttons stay asleep into the request. The result phase later sets m_phaseSelect
				// to 5, which wakes them at step 7.
				m_phase = PHASE.COM_POWERUP;
			}
			break;
//	詳細から復帰
		case 100:
			DetailSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;
		}
	}

	//----------------------------------------
	// フェーズ：強化演出 → 強化後の詳細
	public void phaseResult()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseResult ) {
		case 0:
			m_powerUpObj.fadeOut();
			m_phaseResult++;
			break;
		case 1:
			if( m_powerUpObj.isFadeActive() == false ) {
				SceneManager.fade( SceneManager.FADE_TYPE.OUT, 8 );
				m_phaseResult++;
			}
			break;
		case 2:
			// Step 3 restores this scene and opens the detail screen, comparing the upgraded
			// target with the copy kept before the request.
			PowerUpSceneManager.changePerformancePUScene();
			m_phaseResult++;
			break;
		case 3:
			PowerUpSceneManager.restoreScene();
			if( m_prType == 0 ) {
				DetailSceneManager.changeDetailScenePW( ListSceneManager.m_powerUpTarget.m_porter, m_beforePorter );
			} else {
				DetailSceneManager.changeDetailScenePW( ListSceneManager.m_powerUpTarget.m_rider, m_beforeRider );
			}
			m_phaseResult++;
			break;
		case 4:
			DetailSceneManager.restoreScene();
			// 強化後の対象でセットアップし直す
			m_phaseResult = 0;
			// Step 5 sets up from m_selectBoxPorter or m_selectBoxRider, which the request step
			// set from the power-up target after updating it.
			m_phaseSelect = 5;
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//----------------------------------------
	// フェーズ：通信処理：強化
	public void phaseComPowerUp()
	{
		switch( m_phaseCom ) {
		case 0:
			// 素材 : ポーター・ライダー(BOXID) / アイテム(BOXID) / 一括アイテム(ID,個数)
			List<string> mate = new List<string>(), item = new List<string>(), itemsp = new List<string>();
			List<int> ids = new List<int>();
			foreach( PowerUpMaterial mat in ListSceneManager.m_powerUpMaterialList ) {
				switch( mat.m_type ) {
				case 1:	mate.Add( mat.m_materialP.m_boxID.ToString() );	ids.Add( mat.m_materialP.m_id );	break;
				case 2:	mate.Add( mat.m_materialR.m_boxID.ToString() );	ids.Add( mat.m_materialR.m_id );	break;
				case 3:	item.Add( mat.m_materialIN.m_boxID.ToString() );	ids.Add( mat.m_materialIN.m_id );	break;
				case 4:	itemsp.Add( mat.m_materialIS.m_id + "," + mat.m_materialIS.m_num );	ids.Add( mat.m_materialIS.m_id );	break;
				}
			}
			PowerUpSceneManager.m_materialIDList = ids;
			// If no materials are present, so only water is used, BASE is chosen; otherwise
			// RESULT.
			PowerUpSceneManager.m_performanceType = (int)( ( ids.Count == 0 ) ? PowerUpDef.PERFORMANCE.BASE : PowerUpDef.PERFORMANCE.RESULT );

			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			// kind is sent as 1 for porter and 2 for rider.
			m_stWWW.addField( "kind", ( m_prType + 1 ).ToString() );
			m_stWWW.addField( "base", ( ( m_prType == 0 ) ? ListSceneManager.m_powerUpTarget.m_porter.m_boxID : ListSceneManager.m_powerUpTarget.m_rider.m_boxID ).ToString() );
			m_stWWW.addField( "mate", string.Join( ",", mate ) );
			m_stWWW.addField( "item", string.Join( ",", item ) );
			// itemsp entries already hold a comma, so two entries join to a flat list such as
			// "7,3,9,1".
			m_stWWW.addField( "itemsp", string.Join( ",", itemsp ) );
			m_stWWW.addField( "water", m_powerUpObj.getUseWater().ToString() );
			m_stWWW.setApiUrl( "powerUp.php" );
			StWWWManager.add( m_stWWW );
			m_phaseCom++;
			break;
		case 1:
			// This polls each frame until the request completes. A non-zero m_jsonSts shows the
			// server error and waits at step 100.
			if( m_stWWW.getState() != StWWW.STATE.COMPLETE ) break;
			if( m_stWWW.m_jsonSts != 0 ) {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, m_stWWW.m_error, null );
				m_phaseCom = 100;
				break;
			}
			JSONObject json = m_stWWW.m_json;
			// 強化前を控えて、強化後のBOXに入れ替える
			PowerUpTarget target = ListSceneManager.m_powerUpTarget;
			if( m_prType == 0 ) {
				// The copy is taken before BoxManager rebuilds from the response, so the result
				// detail can compare before and after.
				m_beforePorter = target.m_porter.getCopy();
				PowerUpSceneManager.m_targetID = target.m_porter.m_id;
				BoxManager.createPorter( json );
			} else {
				m_beforeRider = target.m_rider.getCopy();
				PowerUpSceneManager.m_targetID = target.m_rider.m_id;
				BoxManager.createRider( json );
			}
			BoxManager.createItem( json );
			BoxManager.createItemSp( json );
			ListSceneManager.updataPowerUpTarget();
			ListSceneManager.m_selectBoxPorter = target.m_porter;
			ListSceneManager.m_selectBoxRider = target.m_rider;

			// Gold, water, remaining water and the success value are read as JSON numbers and cast
			// to int.
			UserInfo.MONEY = (int)json.GetField( "gold" ).n;
			UserInfo.WATER = (int)json.GetField( "water" ).n;
			ListSceneManager.m_powerUpWaterRemain = (int)json.GetField( "waterremain" ).n;
			PowerUpSceneManager.m_performanceSuccess = (int)json.GetField( "success" ).n;

			m_phaseCom = 0;
			m_phase = PHASE.RESULT;
			break;
//	エラー
		case 100:
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ) {
				CommonWindowController.close();
				m_phaseCom = 0;
				// After an error, step 51 wakes input once the window has closed.
				m_phaseSelect = 51;
				m_phase = PHASE.SELECT;
			}
			break;
		}
	}
}
