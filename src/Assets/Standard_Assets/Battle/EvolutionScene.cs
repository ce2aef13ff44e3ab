/*
 * Runs the evolution screen as a per-frame state machine: exec dispatches on m_phase to one phase
 * method, then runs the task list, and draw renders tasks and drops killed ones. Each phase method
 * advances its own step counter, and waits for fades, windows or network are steps that repeat
 * every frame until their condition holds. START hands off to SELECT, where the target and
 * material slots are chosen through list, detail and sphere-purchase sub-scenes. Confirming moves
 * to COM_EVOL, which sends the request and goes to EVOL_RESULT on success or back to SELECT on
 * error. Selection state is shared through m_evolTarget and ListSceneManager statics.
 */
using UnityEngine;
using System;

public class EvolutionScene : GameSceneBase {
	/// <summary>
	/// Chooses which phase method exec calls each frame; m_phase is changed only from inside the
	/// phase methods.
	/// </summary>
	public enum PHASE {
		START,
		SELECT,
		EVOL_RESULT,	//	進化演出
		COM_EVOL,		//	通信処理：進化
		COM_BOXDATA,	//	通信処理：様々
	};
	
	//	タスクマネージャー
	private TaskManager		m_taskMan			= null;
	//	フェーズ管理
	private PHASE			m_phase				= PHASE.START;
	//	フェーズカウント
	private int				m_phaseStart		= 0;
	/// <summary>
	/// Step counter for phaseSelect, also set from outside its method: phaseStart sets 5 when a
	/// target was handed over or 3 to open the box list, and phaseEvolResult sets 3 after an
	/// evolution.
	/// </summary>
	private int				m_phaseSelect		= 0;
	private int				m_phaseEvolResult	= 0;
	private int				m_phaseComEvol		= 0;
	private int				m_phaseComBoxData	= 0;
	//	ポーターorライダー管理
	private int				m_prType			= 0;
	/// <summary>
	/// Comma-separated string taken from EvolutionObj's left or right return; select step 20 splits
	/// it into slot index, trigger field and kind code.
	/// </summary>
	private string			m_returnStr			= null;
	/// <summary>
	/// Split fields of m_returnStr: index 1 decides list (TRIG) versus detail, and index 2 names
	/// which icon was touched.
	/// </summary>
	private string[]		m_returnStrSplit	= null;
	//	現在選択している素材スロット番号
	private int				m_selectMaterialID	= 0;
	//	ターゲット
	private EvolutionTarget	m_evolTarget		= new EvolutionTarget();
	//	インスタンス：トップバー
	private TopBarObj		m_topBarObj			= null;
	//	インスタンス：サイドメニューダミー
	private MenuSideDummyObj m_sideMenuDummyObj	= null;
	//	インスタンス：進化セットアップ
	private EvolutionObj	m_evolObj			= null;
//	インスタンス：能力表示
	private	DetailAbilityExObj	m_detAbilityExObj;
	//	インスタンス：進化結果
	private EvolitionResult	m_evolResult		= new EvolitionResult();
	//	インスタンス：ユーザーパラメータ
	private UserParamWindowObj	m_userParamObj	= null;
//	通信
	private	StWWW		m_stWWW	= null;

	//	初期化
	public override void init()
	{
		//	フェードイン
		SceneManager.setFade( 0.0F, 0.0F, 0.0F, 1.0F );
		//	タスク生成
		m_taskMan = new TaskManager( 6, 6 );

		//	ボタンマネージャー初期化
		ButtonManager.init();
		//	スクロールマネージャー初期化
		ScrollManager.init();
		//	リストシーン準備
		ListSceneManager.resetNoSelectBoxIDList();
		//	リスト素材リセット
		ListSceneManager.resetPowerUpMaterial();

		//	BGテクスチャ生成
		TexObj	cTexMenuBg = new TexObj();
		cTexMenuBg.load( PATH_TEX.MENU_BG( 2 ) );
		cTexMenuBg.setTransXYZ( 0.0F, 0.0F, 50.0F );
		cTexMenuBg.setCentering( true );
		m_taskMan.addTail( cTexMenuBg, 0, 0 );

		TopBarObj	cTopBar = new TopBarObj();
		cTopBar.setup();
		cTopBar.pageTitle( 0 );
		m_taskMan.addTail( cTopBar, 2, 2 );
		// Kept so later steps can switch the page title as the target kind changes.
		m_topBarObj = cTopBar;

		//	進化セットアップ
		m_evolObj = new EvolutionObj();
		// EvolutionObj runs as a task and is also driven directly by the select and result phases
		// through setup, fades and return strings.
		m_taskMan.addTail( m_evolObj, 1, 1 );

		//	能力表示
		m_detAbilityExObj = new DetailAbilityExObj();
		m_detAbilityExObj.setup( DetailAbilityExObj.TYPE.PU_EVOL );
		m_taskMan.addTail( m_detAbilityExObj, 1, 1 );

		//	画面固定
		MenuSideController.create( null );

		//	事前ステータス引継ぎ
		EvolutionSceneManager.m_targetPorter = DetailSceneManager.m_strEvolTargetPorter;
		EvolutionSceneManager.m_targetRider = DetailSceneManager.m_strEvolTargetRider;
		DetailSceneManager.m_strEvolTargetPorter = null;
		DetailSceneManager.m_strEvolTargetRider = null;

		//	サイドメニュダミー
		MenuSideDummyObj	cMenuSideDummyObj = null;
		cMenuSideDummyObj = new MenuSideDummyObj();
		cMenuSideDummyObj.setup();
		m_taskMan.addTail( cMenuSideDummyObj, 2, 2 );
	}

	//	メイン処理
	public override void exec()
	{
		GameMain.ortho();

		//	フェーズによる場合分け
		switch( m_phase ) {
			case PHASE.START:		phaseStart();		break;
			case PHASE.SELECT:		phaseSelect();		break;
			case PHASE.EVOL_RESULT:	phaseEvolResult();	break;
			case PHASE.COM_EVOL:	phaseComEvol();		break;
			case PHASE.COM_BOXDATA:						break;
		}
		
		//	タスク実行
		m_taskMan.execTask();
	}
	//	描画処理
	public override void draw()
	{
		StRenderer.setCullingFlag( false );
		StRenderer.setDepthFlag( true );
		//	タスク描画
		m_taskMan.drawTask();
		//	削除
		m_taskMan.removeKillFlagTask();
	}
	//	後始末
	public override void exit()
	{
		//	開放
		m_taskMan = null;
		// Evolution hand-over data and the list's evolution materials are reset, so the next visit
		// starts without a target or materials.
		ResourceBinder.clearAll();
		//	進化準備情報をリセット
		EvolutionSceneManager.reset();
		//	リスト素材をリセット
		ListSceneManager.resetEvolMaterial();

		//	固定解除
		MenuSideController.delete();
	}

	//	ボタンマネージャー＆スクロールマネージャー停止
	public void buttonScrollSleep( bool flag )
	{
		// Called with true before fades, sub-scene hops and modal windows, and with false when the
		// flow settles back into select step 0.
		ButtonManager.sleepAll( flag );
		ScrollManager.sleepAll( flag );
	}

	//	ユーザー情報ウィンドウ生成
	public void createUserParam()
	{
		//	生成済みの場合はスキップを解除
		if( m_userParamObj != null ) {
			// Calling again while a window exists only clears its skip flag, so repeated returns
			// from the list in step 4 do not add a second window task.
			m_userParamObj.setSkipFlag( false );
		} else {
			//	インスタンス
			m_userParamObj = new UserParamWindowObj();
			//	座標値セット
			m_userParamObj.setTransTopXYZ( 128.0F, -42.0F, 0.0F );
			//	セットアップ
			m_userParamObj.setup( 1 );
			//	タスク登録
			m_taskMan.addTail( m_userParamObj, 2, 2 );
		}
	}
	//	ユーザー情報ウィンドウ削除
	public void deleteUserParam()
	{
		//	生成していない場合は何もしない
		if( m_userParamObj == null ) {
			return;
		} else {
			//	キル
			m_taskMan.remove( m_userParamObj );
			m_userParamObj.kill();
			// Removed from the task list and killed, then nulled so the next createUserParam
			// builds a new one.
			m_userParamObj = null;
		}
	}

	//	ダミーのサブウィジェット生成
	public void createDummySideButton()
	{
	}
	//	ダミーのサブウィジェット削除
	public void deleteDummySideButton()
	{
	}

	//	決定ボタンの状態を更新
	public void updataDecide()
	{
		//	チュートリアル中は何もしない
		if( TutorialManager.checkExecMain() == true ) return;
		
		//	進化情報のインスタンスが存在した場合
		if( m_evolObj != null ) {
			// Only result 0 enables the decide button; select step 40 maps 1, 2 and 3 to its
			// messages. During a tutorial the button state is left as it is.
			if( m_evolObj.checkEvolution() == 0 ) {
				ButtonManager.active( "決定", true );
			} else {
				ButtonManager.active( "決定", false );
			}
		}
	}

	//	フェーズ：開始
	public void phaseStart()
	{
		//	フェードチェック
		if( SceneManager.checkFadeEnd() == false ) {
			// Every step waits here while a fade runs, so step 1 starts only after the fade begun
			// in step 0 has ended.
			return;
		}
		//	段階別
		switch( m_phaseStart ) {
//	フェードイン
		case 0:
			SceneManager.fade( 1, 8 );
			m_phaseStart++;
			break;
//	通信
		case 1:
			//	ターゲットがポーターの場合
			if( EvolutionSceneManager.m_targetPorter != null ) {
				// A porter handed over from the detail scene skips the box list: select step 5
				// sets it up directly from the selection just stored in ListSceneManager.
				m_prType = 0;
				ListSceneManager.m_selectBoxPorter = EvolutionSceneManager.m_targetPorter;
				m_phaseSelect = 5;
				//	ユーザー情報ウィンドウ生成
				createUserParam();
			//	ターゲットがライダーの場合
			} else if( EvolutionSceneManager.m_targetRider != null ) {
				// The porter check comes first, so if both were handed over the rider is ignored.
				m_prType = 1;
				ListSceneManager.m_selectBoxRider = EvolutionSceneManager.m_targetRider;
				m_phaseSelect = 5;
				//	ユーザー情報ウィンドウ生成
				createUserParam();
			//	何もターゲットがいない場合はそれぞれのBOX1へ
			} else {
				// With no hand-over, step 3 opens the box list using the default m_prType of 0.
				m_phaseSelect = 3;
			}
		
			// m_phaseStart is not reset anywhere, so START runs its steps once per scene instance.
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//	フェーズ：選択
	public void phaseSelect()
	{
		//	フェードチェック
		if( SceneManager.checkFadeEnd() == false ) {
			return;
		}
		//	段階別
		switch( m_phaseSelect ) {
//	boxData選択待機
		case 0:
			//	スフィア購入
			if( ButtonManager.checkPressKey( "スフィア購入", true ) == true ) {
				m_phaseSelect = 500;
			//	戻る
			} else if( ButtonManager.checkPressKey( "戻る", true ) == true ) {
				// Back fades the icons out in steps 1 and 2 and then reopens the box list in step
				// 3; the scene itself is left only when the list returns without a selection (step
				// 4 to 10).
				m_phaseSelect++;
			//	決定
			} else if( ButtonManager.checkPressKey( "決定", true ) == true ) {
				//	オッケーウィンドウ
				m_phaseSelect = 40;
				//	ボタンスクロールスリープ
				buttonScrollSleep( true );
			//	能力表示
			} else if( m_evolObj.checkTouchAbility() == true ) {
				// The else-if chain handles at most one input per frame, checked in this order.
				m_detAbilityExObj.setStr( m_evolObj.getTouchAbilityStr() );
			//	左側のボタンを押した
			} else if( m_evolObj.checkLeftReturn() != null ) {
				// Any left or right icon touch stores its return string and goes to step 20 for
				// parsing.
				m_returnStr = m_evolObj.checkLeftReturn();
				m_phaseSelect = 20;
			//	右側のボタンを押した
			} else if( m_evolObj.checkRightReturn() != null ) {
				m_returnStr = m_evolObj.checkRightReturn();
				m_phaseSelect = 20;
			}
			break;
//	リストへ遷移処理
		case 1:
			//	ボタンスクロールスリープ
			buttonScrollSleep( true );
			//	演出：左アイコンのフェードアウト
			m_evolObj.fadeOut();
			m_phaseSelect++;
			break;
//	演出完了待ち
		case 2:
			//	左チップのフェードアウトが完了するまで待機
			if( m_evolObj.isFadeActive() == false ) {
				m_phaseSelect++;
			}
			break;
//	リストへ遷移
		case 3:
			//	トップバー情報切り替え
			m_topBarObj.pageTitle( 0 );

			//	ユーザー情報ウィンドウ削除
			deleteUserParam();

			//	リスト情報準備
			//	ポーターの場合
			if( m_prType == 0 ) {
				// Porter targets open the EVOL_P list, anything else EVOL_R.
				ListSceneManager.m_listType = ListSceneManager.TYPE.EVOL_P;
			//	ライダーの場合
			} else {
				ListSceneManager.m_listType = ListSceneManager.TYPE.EVOL_R;
			}

			//	ダミー生成
			createDummySideButton();
			//	BOX一覧シーンへ遷移
			ListSceneManager.changeListScene();
			// Step 4 runs once the list scene hands control back.
			m_phaseSelect++;
			break;
//	リストから戻ってきたならば
		case 4:
			//	リストシーンから復帰
			ListSceneManager.restoreScene();
			//	ダミー削除
			deleteDummySideButton();
			//	戻り値が特殊なものならば
			if( ListSceneManager.m_returnType != ListSceneManager.RETURN_TYPE.SELECT_NON ) {
				//	ポーターの場合
				if( ListSceneManager.m_returnType == ListSceneManager.RETURN_TYPE.SELECT_P ) {
					// m_prType is taken from the list's return type rather than kept from before
					// the list opened.
					m_prType = 0;
				//	ライダーの場合
				} else {
					m_prType = 1;
				}

				//	トップバー情報切り替え
				if( m_prType == 0 ) {
					m_topBarObj.pageTitle( 10 );
				} else {
					m_topBarObj.pageTitle( 12 );
				}

				//	ユーザー情報生成
				createUserParam();

				m_phaseSelect++;
			//	特殊でなければ
			} else {
				// No selection means leaving: steps 10 and 11 fade out and switch to PRMenuScene.
				m_phaseSelect = 10;
			}
			break;
//	復帰：ポーター＆ライダー情報をセットアップ
		case 5:
			//	ポーターの場合
			if( m_prType == 0 ) {
				//	素材リセット
				ListSceneManager.initEvolMaterial( ListSceneManager.m_selectBoxPorter );
				//	トップバー情報切り替え
				m_topBarObj.pageTitle( 10 );
				//	パワーアップ先を既定する
				ListSceneManager.setPowerUpTarget( ListSceneManager.m_selectBoxPorter );
				//	セットアップ
				m_evolObj.setupP( ListSceneManager.m_selectBoxPorter.m_boxID );
				//	ターゲット初期化
				m_evolTarget.init();
				//	ターゲットを進化予定のポーター情報に設定
				m_evolTarget.m_porter = BoxManager.getPorterBoxID( ListSceneManager.m_selectBoxPorter.m_boxID );
			//	ライダーの場合
			} else {
				//	素材リセット
				ListSceneManager.initEvolMaterial( ListSceneManager.m_selectBoxRider );
				//	トップバー情報切り替え
				m_topBarObj.pageTitle( 12 );
				//	パワーアップ先を既定する
				ListSceneManager.setPowerUpTarget( ListSceneManager.m_selectBoxRider );
				//	セットアップ
				m_evolObj.setupR( ListSceneManager.m_selectBoxRider.m_boxID );
				//	ターゲット初期化
				m_evolTarget.init();
				//	ターゲットを進化予定のライダー情報に設定
				m_evolTarget.m_rider = BoxManager.getRiderBoxID( ListSceneManager.m_selectBoxRider.m_boxID );
			}
			//	演出：左アイコンのフェードイン
			m_evolObj.fadeIn();
			
			// Step 5 resets the material slots for the chosen box, makes it the power-up target,
			// rebuilds EvolutionObj from its boxID and loads the box data into m_evolTarget; step
			// 6 waits for the fade-in started here.
			m_phaseSelect++;
			break;
//	演出完了待ち
		case 6:
			//	左チップのフェードインが完了するまで待機
			if( m_evolObj.isFadeActive() == false ) {
				//	ボタンスクロールスリープ解除
				buttonScrollSleep( false );
				//	決定ボタン状態更新
				updataDecide();
				
				// Input wakes only after the fade-in, and the decide button is refreshed so step 0
				// starts with it matching the new checkEvolution result.
				m_phaseSelect = 0;
			}
			break;
//	元画面に戻る
		case 10:
			//	演出：シーンフェードアウト
			SceneManager.fade( 2, 8 );
			// Step 10 starts the fade-out; step 11 changes scene once the fade check at the top of
			// this method passes.
			m_phaseSelect++;
			break;
		case 11:
			//	シーン切り替え
			SceneManager.changeScene( new PRMenuScene() );
			break;
//	戻り値セット
		case 20:
			//[ ] < 最初のDは選択した素材ID
				//[ ] < 間のTRIGは押した
				//[ ] < 最後のTPはターゲットポーター BP:ボックスポーター TR:ターゲットライダー BR:ボックスライダー
			//	元情報を分割
			m_returnStrSplit = m_returnStr.Split( new char[] { ',' } );
			//	選択した素材ID
			m_selectMaterialID = int.Parse( m_returnStrSplit[0] );

			// Example: "2,TRIG,P" gives slot 2 here, and step 21 reads TRIG and P and opens the
			// material porter list for slot 2. int.Parse needs the first field to be numeric.
			m_phaseSelect++;
			break;
//	戻り値分岐
		case 21:
			//	トリガー
			if( m_returnStrSplit[1] == "TRIG" ) {
				//	ターゲットポーター挿入
				if( m_returnStrSplit[2] == "TP" ) {
					//	待機へ
					m_phaseSelect = 0;
				//	ターゲットライダー挿入
				} else if( m_returnStrSplit[2] == "TR" ) {
					//	待機へ
					m_phaseSelect = 0;
				//	ボックスポーター
				} else if( m_returnStrSplit[2] == "BP" ) {
					//	待機へ
					m_phaseSelect = 0;
				//	ボックスライダー
				} else if( m_returnStrSplit[2] == "BR" ) {
					//	待機へ
					m_phaseSelect = 0;
				//	素材ポーター
				} else if( m_returnStrSplit[2] == "P" ) {
					//	リストディテールシーンへ
					m_phaseSelect = 30;
					
					//	リスト種別を変更
					ListSceneManager.m_listType = ListSceneManager.TYPE.MATERIAL_EVOL_P;

					//	素材枠をセットして貰う
					ListSceneManager.m_evolMaterialIdx = m_selectMaterialID;
					//	既に入っている素材情報をクリア
					ListSceneManager.m_evolMaterialPorter[ m_selectMaterialID ] = null;

					//	選択している素材のボックスID
					int		iSelectID	= ListSceneManager.m_evolMaterialID[ m_selectMaterialID ];
					//	現在の所持数
					int		iNowCount	= BoxManager.getPossessionCount( iSelectID );
					//	現在の所持数を判定
					if( m_evolTarget.m_porter.m_id == iSelectID ) {
						// One copy of a material with the target's own id is the target itself.
						// Example: owning 1 box of that id gives 1 - 1 = 0, so the list is skipped
						// and the flow returns to step 0 instead of step 30.
						iNowCount = iNowCount - 1;
					}
					//	所持数が足りていない場合
					if( iNowCount <= 0 ) {
						//	リストが送られてこないので待機に戻る
						m_phaseSelect = 0;
					}
				//	素材ライダー
				} else if( m_returnStrSplit[2] == "R" ) {
					//	リストディテールシーンへ
					m_phaseSelect = 30;
					
					//	リスト種別を変更
					ListSceneManager.m_listType = ListSceneManager.TYPE.MATERIAL_EVOL_R;

					//	素材枠をセットして貰う
					ListSceneManager.m_evolMaterialIdx = m_selectMaterialID;
					//	既に入っている素材情報をクリア
					ListSceneManager.m_evolMaterialRider[ m_selectMaterialID ] = null;

					//	選択している素材のボックスID
					int		iSelectID	= ListSceneManager.m_evolMaterialID[ m_selectMaterialID ];
					//	現在の所持数
					int		iNowCount	= BoxManager.getPossessionCount( iSelectID );
					//	現在の所持数を判定
					if( m_evolTarget.m_rider.m_id == iSelectID ) {
						// Same possession check for riders; the slot has already been cleared
						// above in either outcome.
						iNowCount = iNowCount - 1;
					}
					//	所持数が足りていない場合
					if( iNowCount <= 0 ) {
						//	リストが送られてこないので待機に戻る
						m_phaseSelect = 0;
					}
				} else {
					//	リストが送られてこないので待機に戻る
					m_phaseSelect = 0;
				}
			//	ディテール
			} else {
				//	ディテールシーンへ
				m_phaseSelect = 100;
				
				//	No_Useフラグの設定
				DetailSceneManager.setNoUseFlagTemplate( 3 );

				//	進化予定：色変更フラグを更新
				if( m_returnStrSplit[2] == "TP" ) {
					// A target icon whose getEvolPorter or getEvolRider data has collection 0
					// opens the detail in black; template 3 set above is then replaced by 1 for TP
					// and TR.
					if( m_evolObj.getEvolPorter().m_mdata.m_collection == 0 ) {
						DetailSceneManager.setColorBlack();
					}
				} else if( m_returnStrSplit[2] == "TR" ) {
					if( m_evolObj.getEvolRider().m_mdata.m_collection == 0 ) {
						DetailSceneManager.setColorBlack();
					}
				}
				//	ターゲットポーター: Grayモード
				if( m_returnStrSplit[2] == "TP" ) {
					//	No_Useフラグの設定
					DetailSceneManager.setNoUseFlagTemplate( 1 );
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolObj.getEvolPorter() );
				//	ターゲットライダー: Grayモード
				} else if( m_returnStrSplit[2] == "TR" ) {
					//	No_Useフラグの設定
					DetailSceneManager.setNoUseFlagTemplate( 1 );
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolObj.getEvolRider() );
				//	ボックスポーター
				} else if( m_returnStrSplit[2] == "BP" ) {
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolTarget.m_porter );
				//	ボックスライダー
				} else if( m_returnStrSplit[2] == "BR" ) {
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolTarget.m_rider );
				//	素材ポーター
				} else if( m_returnStrSplit[2] == "P" ) {
					//	既に生成済みの場合
					if( ListSceneManager.m_evolMaterialPorter[ m_selectMaterialID ] != null ) {
						//	ディテール情報設定
						DetailSceneManager.changeDetailScene( ListSceneManager.m_evolMaterialPorter[ m_selectMaterialID ] );
					}
					//	プラスマークのアイコンの場合
					else {
						//	ディテール情報設定
						DetailSceneManager.changeDetailScene( m_evolObj.getRightIconObj( m_selectMaterialID ).getID() );
					}
				//	素材ライダー
				} else if( m_returnStrSplit[2] == "R" ) {
					//	既に生成済みの場合
					if( ListSceneManager.m_evolMaterialRider[ m_selectMaterialID ] != null  ) {
						//	ディテール情報設定
						DetailSceneManager.changeDetailScene( ListSceneManager.m_evolMaterialRider[ m_selectMaterialID ] );
					}
					//	プラスマークのアイコンの場合
					else {
						//	ディテール情報設定
						DetailSceneManager.changeDetailScene( m_evolObj.getRightIconObj( m_selectMaterialID ).getID() );
					}
				} else if( m_returnStrSplit[2] == "IN" ) {
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolObj.getRightIconObj( m_selectMaterialID ).getID() );
				} else if( m_returnStrSplit[2] == "IS" ) {
					//	ディテール情報設定
					DetailSceneManager.changeDetailScene( m_evolObj.getRightIconObj( m_selectMaterialID ).getID() );
				//	不明
				} else {
					//	待機へ
					m_phaseSelect = 0;
				}
			}
			// Each branch that opens a detail scene leaves step 100 set, so the scene is restored
			// when control comes back. Filled material slots show their stored box; empty slots,
			// IN and IS show the right icon's ID. An unknown kind code resets to step 0 without
			// opening anything.
			break;
//	リストへ遷移する準備
		case 30:
			//	ボタンスクロールスリープ
			buttonScrollSleep( true );
			//	演出：左アイコンのフェードアウト
			m_evolObj.fadeOut();

			// Steps 30 to 34 mirror the target list round trip for a material slot, but keep
			// m_prType and rebuild EvolutionObj from the same target boxID after the list returns.
			m_phaseSelect++;
			break;
//	演出完了待ち
		case 31:
			//	遷移可能まで待機
			if( m_evolObj.isFadeActive() == false ) {
				//	リスト情報準備
				ListSceneManager.changeListScene();
				m_phaseSelect++;
			}
			break;
//	リストから戻ってきたならば
		case 32:
			//	リストシーンから復帰
			ListSceneManager.restoreScene();

			m_phaseSelect++;
			break;
//	復帰：素材セットアップ
		case 33:
			//	ポーターの場合
			if( m_prType == 0 ) {
				//	セットアップ
				m_evolObj.setupP( ListSceneManager.m_selectBoxPorter.m_boxID );
			//	ライダーの場合
			} else {
				//	セットアップ
				m_evolObj.setupR( ListSceneManager.m_selectBoxRider.m_boxID );
			}
			//	演出：左アイコンのフェードイン
			m_evolObj.fadeIn();
			
			m_phaseSelect++;
			break;
//	演出完了待ち
		case 34:
			//	素材待機へ
			if( m_evolObj.isFadeActive() == false ) {
				//	ボタンスクロールスリープ解除
				buttonScrollSleep( false );

				//	決定ボタン状態更新
				updataDecide();

				m_phaseSelect = 0;
			}
			break;
//	進化OKウィンドウ
		case 40:
			//	試算：お金が足りていない
			if( m_evolObj.checkEvolution() == 1 ) {
				// checkEvolution is re-evaluated per branch; codes 1, 2 and 3 show a single-button
				// OK window handled in steps 41 to 43, and any other code shows the decide/cancel
				// confirmation handled in steps 50 to 55.
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "お金が足りません。", null );
				m_phaseSelect++;
			//	試算：素材が足りていない
			} else if( m_evolObj.checkEvolution() == 2 ) {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "素材が足りません。", null );
				m_phaseSelect++;
			//	試算：素材が揃っていない
			} else if( m_evolObj.checkEvolution() == 3 ) {
				CommonWindowController.open( CommonWindowObj.TYPE.OK, "素材をBOXから選択してください", null );
				m_phaseSelect++;
			//	OK
			} else {
				//	警告を出す
				CommonWindowController.open( CommonWindowObj.TYPE.DC, "進化してもよろしいですか？\n\n※素材にしたものは無くなります。", null );
				//	警告画面の分岐へ
				m_phaseSelect = 50;
			}
			break;
//	警告判定：単体OKウィンドウ
		case 41:
			//	ウィンドウが開ききったか確認
			if( CommonWindowController.checkOpen() == true ) {
				// Window handling waits for the open animation, then for the button, then for the
				// close, each as its own step.
				m_phaseSelect++;
			}
			break;
		case 42:
			//	OK待機
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ) {
				//	ウィンドウ閉じる
				CommonWindowController.close();
				m_phaseSelect++;
			}
			break;
		case 43:
			//	ウィンドウ閉じられたか確認
			if( CommonWindowController.checkClose() == true ) {
				m_phaseSelect = 0;
				//	ボタンスクロールスリープ解除
				buttonScrollSleep( false );
			}
			break;
//	警告判定：決定
		case 50:
			//	ウィンドウが開ききったか確認
			if( CommonWindowController.checkOpen() == true ) {
				m_phaseSelect++;
			}
			break;
		case 51:
			//	OK待機
			if( ButtonManager.checkPressKey( "基本決定", true ) == true ) {
				//	ウィンドウ閉じる
				CommonWindowController.close();
				// Decide goes to step 55 and cancel to step 52; both wait for the window to close
				// before moving on.
				m_phaseSelect = 55;
			//	Cancel待機
			} else if( ButtonManager.checkPressKey( "基本キャンセル", true ) == true ) {
				//	ウィンドウ閉じる
				CommonWindowController.close();
				m_phaseSelect++;
			}
			break;
		case 52:
			//	ウィンドウ閉じられたか確認
			if( CommonWindowController.checkClose() == true ) {
				m_phaseSelect = 0;
				//	ボタンスクロールスリープ解除
				buttonScrollSleep( false );
			}
			break;
		case 55:
			//	ウィンドウ閉じられたか確認
			if( CommonWindowController.checkClose() == true ) {
				// m_phaseSelect is reset to 0 now while input stays asleep: the error path of
				// phaseComEvol wakes it, and the success path reopens the list through step 3.
				m_phaseSelect = 0;
				//	「進化通信処理」遷移
				m_phase = PHASE.COM_EVOL;
			}
			break;
//	ディテールシーンから復帰
		case 100:
			//	ディテールシーンから復帰
			DetailSceneManager.restoreScene();
			//	復帰後はフェーズ0へ
			m_phaseSelect = 0;
			break;

//	スフィア購入処理
		case 500:
			// Step 501 restores this scene after the purchase scene returns and resumes waiting in
			// step 0.
			BuySphereSceneManager.changeScene();
			m_phaseSelect++;
			break;
		case 501:
			BuySphereSceneManager.restoreScene();
			m_phaseSelect = 0;
			break;
		}
	}

	//	フェーズ：進化演出
	public void phaseEvolResult()
	{
		//	フェードチェック
		if( SceneManager.checkFadeEnd() == false ) {
			return;
		}
		//	段階別
		switch( m_phaseEvolResult ) {
//	演出：ポーターor素材をフェードアウト
		case 0:
			//	ボタンスクロールスリープ
			buttonScrollSleep( true );
			//	演出
			m_evolObj.fadeOut();
			// Input sleeps through the whole result sequence and wakes again only at select step 6
			// after the list round trip.
			m_phaseEvolResult++;
			break;
		case 1:
			//	遷移可能まで待機
			if( m_evolObj.isFadeActive() == false ) {
				m_phaseEvolResult++;
				// The scene fade starts here, and the fade check at the top of this method holds
				// step 2 until it ends.
				SceneManager.fade( 2, 8 );
			}
			break;
//	進化演出シーンへ遷移
		case 2:
			//	トップバー情報切り替え
			m_topBarObj.pageTitle( 0 );
			//	ユーザー情報ウィンドウ削除
			deleteUserParam();
			//	進化演出シーンへ遷移
			EvolutionSceneManager.changePerformanceScene();
			// Step 3 restores this scene after the performance scene returns.
			m_phaseEvolResult++;
			break;
//	大背景に戻ってきたら
		case 3:
			//	復帰処理
			EvolutionSceneManager.restoreScene();
			m_phaseEvolResult++;
			break;
	//	進化後のデータに切り替え
		case 4:
			//	ターゲットPorterがnullではない場合
			if( m_evolTarget.m_porter != null ) {
				//	コレクションフラグを強制設定
				m_evolTarget.m_porter.m_mdata.m_collection = 1;
			//	ターゲットRiderがnullではない場合
			} else {
				//	コレクションフラグを強制設定
				m_evolTarget.m_rider.m_mdata.m_collection = 1;
			}
			
			//	ターゲットPorterがnullではない場合
			if( m_evolTarget.m_porter != null ) {
				//	ディテール情報設定
				DetailSceneManager.changeDetailScene( m_evolTarget.m_porter );
			//	ターゲットRiderがnullではない場合
			} else {
				//	ディテール情報設定
				DetailSceneManager.changeDetailScene( m_evolTarget.m_rider );
			}
			// The porter is used when non-null, otherwise the rider. Its m_mdata was reloaded for
			// the evolved id in phaseComEvol, so the detail shows the new data with its collection
			// flag set to 1.
			m_phaseEvolResult++;
			break;
	//	ディテールに遷移&&復帰処理
		case 5:
			//	ディテールシーンから復帰
			DetailSceneManager.restoreScene();
			
			m_phaseEvolResult++;
			break;
	//	終了処理
		case 6:
			//	次回初期フェーズ指定
			m_phaseEvolResult = 0;
			// After the detail returns, the next evolution starts from step 0 and select step 3
			// reopens the box list.
			m_phaseSelect = 3;
			
			//	1つ前のフェーズへ戻す
			m_phase = PHASE.SELECT;
			break;
		}
	}

	//	フェーズ：通信処理：進化
	public void phaseComEvol()
	{
		//	段階別
		switch( m_phaseComEvol ) {
	//	通信生成
		case 0:
			//	ターゲットIDを格納
			if( m_evolTarget.m_porter != null ) {
				// m_id is still the pre-evolution id here; step 1 overwrites it with the evolved
				// id from the response.
				EvolutionSceneManager.m_targetID = m_evolTarget.m_porter.m_id;
			} else {
				EvolutionSceneManager.m_targetID = m_evolTarget.m_rider.m_id;
			}
			//	素材リスト(boxID)
			string	sMaterial = null;
			// Builds a comma list of material boxIDs from the first five slots, with the porter
			// slot taking priority over the rider slot. Example: slots 0 and 3 holding boxIDs 12
			// and 40 give "12,40"; with no materials sMaterial stays null and no mate field is
			// sent.
			for( int i = 0; i < 5; i++ ) {
				if( ListSceneManager.m_evolMaterialPorter[i] != null ) {
					if( sMaterial == null ) {
						sMaterial = ListSceneManager.m_evolMaterialPorter[i].m_boxID.ToString();
					} else {
						sMaterial += "," + ListSceneManager.m_evolMaterialPorter[i].m_boxID.ToString();
					}
				} else if( ListSceneManager.m_evolMaterialRider[i] != null ) {
					if( sMaterial == null ) {
						sMaterial = ListSceneManager.m_evolMaterialRider[i].m_boxID.ToString();
					} else {
						sMaterial += "," + ListSceneManager.m_evolMaterialRider[i].m_boxID.ToString();
					}
				}
			}

			//	通信生成
			m_stWWW = new StWWW();
			//	基本汎用フィールド追加
			m_stWWW.addFieldTUID();
			//	ターゲットの種別がPorterの場合
			if( m_evolTarget.m_porter != null ) {
				// kind is 1 for a porter target and 2 for a rider; base carries the target's
				// boxID, not its id.
				m_stWWW.addField( "kind", "1" );
				m_stWWW.addField( "base", m_evolTarget.m_porter.m_boxID.ToString() );
			//	ターゲットの種別がRiderの場合
			} else {
				m_stWWW.addField( "kind", "2" );
				m_stWWW.addField( "base", m_evolTarget.m_rider.m_boxID.ToString() );
			}
			//	追加フィールド
				//	素材BOXID配列
			if( sMaterial != null ) 	m_stWWW.addField( "mate", sMaterial );
			
			//	API通信文
			m_stWWW.setApiUrl( "evol.php" );
			//	通信開始
			StWWWManager.add( m_stWWW );
			
			// Step 1 polls the request state every frame until it is COMPLETE.
			m_phaseComEvol++;
			break;
	//	通信完了確認
		case 1:
			//	通信が完了していた場合
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ) {
				//	共通APIの確認
				int		iRt = m_stWWW.m_jsonSts;
				// A non-zero m_jsonSts sends the flow to the error window at step 100, which shows
				// the response's msg field; no target data is changed.
				if( iRt != 0 ) {
					m_phaseComEvol = 100;
					break;
				}

				//	通信完了
				m_evolResult = new EvolitionResult();
				//	進化結果作成
				m_evolResult.create( m_stWWW.m_json );
				//	アイテム情報を更新
				m_evolResult.reflectItem();

				//	ポーターの場合
				if( m_evolTarget.m_porter != null ) {		
					//	ポーターIDに進化後IDをセットする
					m_evolTarget.m_porter.m_id = m_evolResult.m_evolID_P;
					//	情報を更新
					m_evolTarget.m_porter.m_mdata = DatabaseManager.getPorter( m_evolTarget.m_porter.m_id );

				//	ライダーの場合
				} else {
					//	ライダーIDに進化後IDをセットする
					m_evolTarget.m_rider.m_id = m_evolResult.m_evolID_R;
					//	レベルが戻ってきた場合
					if( m_evolResult.m_skillLv != 0 ) {
						//	ライダーのスキルLvに進化後スキルLvをセットする
						m_evolTarget.m_rider.m_skillLv = m_evolResult.m_skillLv;
					}
					//	情報を更新
					m_evolTarget.m_rider.m_mdata = DatabaseManager.getRider( m_evolTarget.m_rider.m_id );
				}
			
				// The target's id and master data are replaced with the evolved ones; a rider's
				// skill level is overwritten only when the response's level is non-zero.
				m_phaseComEvol++;
			}
			break;
	//	進化演出へ
		case 2:
			// The counter is reset so a later evolution starts at step 0 again.
			m_phaseComEvol = 0;
			m_phase = PHASE.EVOL_RESULT;
			break;

	//	特殊なエラーの場合に判定する
		case 100:
			//	エラー表示
			CommonWindowController.open( CommonWindowObj.TYPE.OK, m_stWWW.m_json.GetField( "msg" ).str, null );
			// Steps 101 to 103 wait for the window to open, for OK to be pressed, and for the
			// window to close.
			m_phaseComEvol++;
			break;
		case 101:
			//	ウィンドウが開ききったか確認
			if( CommonWindowController.checkOpen() == true ) {
				m_phaseComEvol++;
			}
			break;
		case 102:
			//	OK待機
			if( ButtonManager.checkPressKey( "基本OK", true ) == true ) {
				//	ウィンドウ閉じる
				CommonWindowController.close();
				m_phaseComEvol++;
			}
			break;
		case 103:
			//	ウィンドウ閉じられたか確認
			if( CommonWindowController.checkClose() == true ) {
				// Returning to SELECT resumes at step 0, which was set in select step 55, with
				// input woken and the current target and materials kept.
				m_phaseComEvol = 0;
				m_phase = PHASE.SELECT;
				//	ボタンスクロールスリープ解除
				buttonScrollSleep( false );
			}
			break;
		}
	}
}
