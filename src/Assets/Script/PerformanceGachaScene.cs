/*
 * Runs the gacha presentation as three step-by-step state machines. The first is a run-up where
 * the character, plus a partner for pair pulls, runs past a flag until a ball appears. The second
 * is a reveal of one card, and the third is a results list with detail views. Each frame, exec
 * checks the skip key, calls the current phase method and then updates the shared TaskManager.
 * Each phase method waits until the scene fade ends, then moves its own step counter forward.
 * Phases hand off by setting m_phase and the next phase's counter directly. The ResourceBinder
 * group is swapped partway through the scene.
 */
using UnityEngine;
using System.Security.Cryptography;

public class PerformanceGachaScene : GameSceneBase
{
	//=========================================================================
	//【静的変数・定数宣言】
	//=========================================================================
	enum DRAW_ORDER
	{
		BG,
		OBJ,

		MAX = 6,
	};
	
	enum EXEC_ORDER
	{
		BG,
		OBJ,

		MAX = 6,
	};
	
	public enum PHASE 
	{
		START,
		PERFOM,
		RESULT,

		MAX,
	};
	
	//=========================================================================
	//【メンバ変数】
	//=========================================================================
	TaskManager m_taskMan = null;
	/// <summary>
	/// Each phase keeps its own counter below. A handoff sets the target counter to enter a
	/// sub-path, such as 10, 50 or 100.
	/// </summary>
	private PHASE m_phase = PHASE.START;
	private int m_phaseStart = 0;
	private int m_phasePerfom = 0;
	private int m_phaseResult = 0;
	private bool m_returnSceneFlag = false;
	/// <summary>
	/// Created by start step 7 or result step 52. setBackGround does nothing while this is null.
	/// </summary>
	TexObj m_resultBGObj = null;
	
	GachaRunBgObj m_bgFObj = null;
	GachaRunBgObj m_bgNObj = null;

	GachaFloorObj m_floorObj = null;
	GachaFlagObj m_flagObj = null;
	GachaPRObj m_charaObj = null;
	GachaPRObj m_pairObj = null;
	GachaPerfomObj m_perfomObj = null;
	
	GachaResultObj m_resultObj = null;
	
	CommonWindowObj m_cWindowObj = null;
	GachaResultTitleObj m_rTitleObj = null;

	/// <summary>
	/// Card ID for the reveal, read from the result list's current selection.
	/// </summary>
	int m_perfomID = 0;
	
	//ディテールシーン用
	BoxDataPorter m_detailDataP = null;
	/// <summary>
	/// Result step 101 sets one of these, and step 110 opens the detail scene with whichever one is
	/// non-null, then clears it.
	/// </summary>
	BoxDataRider m_detailDataR = null;
	
	//スキップ
	bool m_skipFlag = false;

	//=========================================================================
	//【メンバ関数】
	//=========================================================================
	/** コンストラクタ */
	public PerformanceGachaScene ()
	{
	}
	
	//=========================================================================
	//【上書き関数】
	//=========================================================================
	public override void init()
	{
		//シーンキーの設定
		m_sceneKey = "ガチャ演出";
		
		//リソースバインダに登録
		ResourceBinder.setResourceGroup("PerformanceGachaScene");
		
		// DRAW_ORDER and EXEC_ORDER share index values, so each object is added with matching draw
		// and exec layers.
		m_taskMan = new TaskManager(
			(int)(DRAW_ORDER.MAX),
			(int)(EXEC_ORDER.MAX));

		//--------------------------------------------
		//共通オブジェクト
		//--------------------------------------------
		string bgPath = 
		( GachaSceneManager.m_gachaKind == GachaSceneManager.GACHA_KIND.NORMAL ) ?
		"Graphics/effect_gacha/tex/gacha_bg01.png" : "Graphics/effect_gacha/tex/gacha_bg02.png";
		
		GachaRunBgObj bgFObj = new GachaRunBgObj();
		bgFObj.load(bgPath);

		bgFObj.setTransZ(10.0f);
		bgFObj.setSize(2048.0f, 840.0f);
		// The vertical UV span from 184 to 1024 is 840, the same as the quad height set above.
		bgFObj.setTextureSizeUV(0.0f, 184.0f, 2048.0f, 1024.0f);
		// Step 0 of phaseStart sets speed 0 before the first fade-in.
		bgFObj.setScrollSpeed(0.002f, 0.045f);
		
		bgFObj.setCentering(true);
		m_taskMan.addTail(bgFObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);
		m_bgFObj = bgFObj;
		
		//フロア
		GachaFloorObj flObj = new GachaFloorObj();
		flObj.setup();

		m_taskMan.addTail(flObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);
		m_floorObj = flObj;
		
		//--------------------------------------------
		//キャラ表示
		//--------------------------------------------
		m_charaObj = new GachaPRObj();
		
		m_charaObj.setTransXYZ(
		-800.0f, -164.0f, 0.0f);

		m_charaObj.setScaleXYZ(1.0f, 1.0f, 1.0f);
		m_charaObj.setupGacha(
			GachaSceneManager.m_performancePorterID, GachaSceneManager.m_performanceRiderID, true);
		
		//ダッシュ
		m_charaObj.setupDash();
		m_charaObj.setOffset((-88.0f));
		
		//走る
		m_charaObj.changeSeq(1, 0);
		
		m_taskMan.addTail(m_charaObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
		
		//ペアキャラの表示
		if( GachaSceneManager.m_gachaKind == GachaSceneManager.GACHA_KIND.PAIR )
		{
			// Pair pulls move the main runner 424 units further left (-1224 against -800), and the
			// partner takes the original spot.
			m_charaObj.setTransXYZ(
			-1224.0f, -164.0f, 0.0f);

			m_charaObj.setOffset((-256.0f));
			
			m_pairObj = new GachaPRObj();
			
			m_pairObj.setTransXYZ(
			-800.0f, -164.0f, 0.0f);

			m_pairObj.setScaleXYZ(1.0f, 1.0f, 1.0f);
			m_pairObj.setFriendFlag();
			m_pairObj.setupGacha(
				GachaSceneManager.m_performancePorterPairID, GachaSceneManager.m_performanceRiderPairID, true);
			m_pairObj.setOffset(168.0f);
		
			m_pairObj.changeSeq(1, 0);
			m_taskMan.addTail(m_pairObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
		}
		
		//--------------------------------------------
		//フラッグ
		//--------------------------------------------
		GachaFlagObj fObj = new GachaFlagObj();
		fObj.setup();
		
		fObj.setRotateZ(20.0f);
		fObj.setTransBottomXYZ(360.0f, 0.0f, 0.0f);

		m_taskMan.addTail(fObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
		m_flagObj = fObj;
		
		//--------------------------------------------
		//リザルトタイトル
		//-------------------------------------------- 
		m_rTitleObj = new GachaResultTitleObj();
		// Set up now but added to the task manager only in start step 2, once the flag finishes.
		m_rTitleObj.setup();
	}
	
	public override void exec()
	{
		GameMain.ortho();
		
		//--------------------------------------------
		//演出スキップ
		//-------------------------------------------- 
		if( !m_skipFlag && ButtonManager.checkPressKey ("ガチャスキップ", true) )
		{
			m_skipFlag = true;
			
			m_phase = PHASE.RESULT;
			m_phaseResult = 50;
		}
		
		//--------------------------------------------
		//シーン制御
		//-------------------------------------------- 
		switch(m_phase)
		{
			case PHASE.START:	phaseStart();	break;
			case PHASE.PERFOM:	phasePerfom();	break;
			case PHASE.RESULT:	phaseResult();	break;
		}

		// Runs after the phase step, so objects added in this step are updated in the same frame.
		m_taskMan.execTask();

		if( m_returnSceneFlag )
		{
			SceneManager.returnScene();
		}
	}
	
	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}
	
	public override void exit()
	{
		//タスクの削除
		m_taskMan = null;
		
		//リソースバインダの削除
		ResourceBinder.deleteResourceGroup("PerformanceGachaScene");
		// Which group is registered last depends on how far the phases got. Start step 7 sets
		// AppearanceGacha and result step 52 sets ResultGacha, so both are deleted.
		ResourceBinder.deleteResourceGroup("AppearanceGacha");
		ResourceBinder.deleteResourceGroup("ResultGacha");
		ResourceBinder.clearCache();
	}

	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("PerformanceGachaScene");
	}
	
	//=========================================================================
	//【ローカル関数】
	//=========================================================================
	public void changeScroll(int num = 0)
	{
		// Once start step 7 or result step 52 has killed the backdrop and floor, this call does
		// nothing.
		if( m_bgFObj == null || m_floorObj == null )
		{
			return;
		}

		// Modes 1 and 2 both apply the running speeds: backdrop 0.012, floor 48 and runners 12.
		// Any other mode stops everything.
		if( num == 1 )
		{
			m_bgFObj.setScrollSpeed(0.012f, 0.045f);
			m_floorObj.setSpeed(48.0f);
			m_charaObj.setSpeed(12.0f);
			
			if( m_pairObj != null )
			{
				m_pairObj.setSpeed(12.0f);
			}
		}
		else if( num == 2 )
		{
			m_bgFObj.setScrollSpeed(0.012f, 0.045f);
			m_floorObj.setSpeed(48.0f);
			m_charaObj.setSpeed(12.0f);
			
			if( m_pairObj != null )
			{
				m_pairObj.setSpeed(12.0f);
			}
		}
		else
		{
			m_bgFObj.setScrollSpeed(0f, 0f);
			m_floorObj.setSpeed(0.0f);
			m_charaObj.setSpeed(0.0f);
			
			if( m_pairObj != null )
			{
				m_pairObj.setSpeed(0.0f);
			}
		}
	}

	//-------------------------------------------------------------------------
	public void phaseStart()
	{
		//-------------------------------
		if( !SceneManager.checkFadeEnd() ){ return; }
		//-------------------------------
		switch(m_phaseStart)
		{
			case 0:
			{
				changeScroll(0);
				m_phaseStart++;
			}
			break;
			
			case 1:
			{
				SceneManager.fade(SceneManager.FADE.IN, 8);
				m_phaseStart++;
			}
			break;

			case 2:
			{
				//フラッグ終了待ち
				if( m_flagObj.checkFinish() )
				{
					m_flagObj.kill();
					m_flagObj = null;
					
					//ここでリザルトタイトル生成
					m_taskMan.addTail(m_rTitleObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
					
					m_charaObj.startPR();
					
					if( m_pairObj != null )
					{
						m_pairObj.startPR();
					}

					changeScroll(1);
					m_phaseStart++;
				}
			}
			break;
			
			case 3:
			{
				//ボールが出るまで
				if( m_charaObj.checkBallStart() )
				{
					changeScroll(2);
					m_phaseStart++;
				}
			}
			break;
			
			case 4:
			{
				//最後まで行ったらリザルト
				if( m_charaObj.checkFinish() )
				{
					//止める
					changeScroll(0);
					// Steps 5 to 7 wait behind this fade because of the fade check at the top.
					SceneManager.fade(SceneManager.FADE.COLOR_OUT, 8);
					m_phaseStart++;
				}
			}
			break;
			
			case 5:
			{
				//キャラを消す
				m_charaObj.kill();
				m_charaObj = null;
				
				if( m_pairObj != null )
				{
					m_pairObj.kill();
					m_pairObj = null;
				}
				
				m_phaseStart++;
			}
			break;
			
			case 6:
			{
				//リソース消すだけ
				ResourceBinder.deleteResourceGroup("PerformanceGachaScene");
				ResourceBinder.clearCache();
				m_phaseStart++;
			}
			break;
			
			case 7:
			{
				//リソースを取り直す
				ResourceBinder.setResourceGroup("AppearanceGacha");
				
				//共通リソースを消す
				m_bgFObj.kill();
				m_bgFObj = null;
				
				m_floorObj.kill();
				m_floorObj = null;
				
				//結果画面に必要なものを作る
				m_resultBGObj = new TexObj();
				// m_resultBGObj must be assigned first, because setBackGround returns early while
				// it is null.
				setBackGround(6);
				m_taskMan.addTail(m_resultBGObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

				m_resultObj = new GachaResultObj();
				m_resultObj.setup();
				m_resultObj.setTransXYZ(0f, 0f, 0f);
				m_taskMan.addTail(m_resultObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
				
				m_phaseStart++;
			}
			break;
			
			case 8:
			{
				//単発なら
				if( GachaSceneManager.m_getCount == 1 )
				{
					m_phase = PHASE.PERFOM;
				}
				else
				{
					m_phase = PHASE.RESULT;
					m_phaseResult = 10;
				}
			}
			break;
		}
	}
	
	public void phasePerfom()
	{
		//-------------------------------
		if( !SceneManager.checkFadeEnd() ){ return; }
		//-------------------------------
		switch(m_phasePerfom)
		{
			case 0:
			{
				//ID取得と背景設定
				m_perfomID = m_resultObj.getSelectID();

				//背景セット
				int rarity = DatabaseManager.getRarity(m_perfomID);
				// Maps rarity to a backdrop: 5 gives 5, 3 or 4 gives 4, 1 or 2 gives 3, and
				// anything else stays 0. For example, rarity 4 calls setBackGround(4).
				int num = 0;
				
				if(      rarity == 5    ){ num = 5; }
				else if( rarity == 3
					  || rarity == 4 ){ num = 4; }
				else if( rarity == 1
					  || rarity == 2 ){ num = 3; }
					  
				setBackGround(num);
				m_phasePerfom++;
			}
			break;
			
			case 1:
			{
				SceneManager.fade(SceneManager.FADE.COLOR_IN, 30);
				m_phasePerfom++;
			}
			break;
			
			case 2:
			{
				m_perfomObj = new GachaPerfomObj();
				m_perfomObj.setup(m_perfomID);
				m_taskMan.addTail(m_perfomObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
				m_phasePerfom++;
			}
			break;
			
			case 3:
			{
				//単発以外はスキップするフェイズ
				if( GachaSceneManager.m_getCount != 1 )
				{
					// Multi pulls pass through this step. Single pulls wait for the ball to fall,
					// then remove the skip button.
					m_phasePerfom++;
				}
				else
				{
					//結果表記関連
					if( m_perfomObj.checkFallBall() )
					{
						m_rTitleObj.deleteSkepButton();
						m_phasePerfom++;
					}
				}
			}
			break;
			
			case 4:
			{
				//演出終了待ち
				if( m_perfomObj.checkFinish() )
				{
					m_phasePerfom++;
				}
			}
			break;
			
			case 5:
			{
				// Restarts the BGM if nothing is playing, then waits for a touch to fade out.
				if( !StSound.m_isPlayingBgm )
				{
					StSound.restartBgm(30, true);
				}
				
				if( StTouch.getTrigger(0) )
				{
					StSound.restartBgm(30, true);
					SceneManager.fade(SceneManager.FADE.OUT, 8);
					m_phasePerfom++;
				}
			}
			break;
			
			case 6:
			{
				//演出を消してリザルトに行く
				m_perfomObj.kill();
				m_perfomObj = null;
				m_phasePerfom++;
				break;
			}
			
			case 7:
			{
				setBackGround(6);
				m_resultObj.restartResult();
				// Resets this counter so the next reveal starts at step 0. Result step 1 or 53 has
				// already set m_phaseResult to 0.
				m_phasePerfom = 0;
				m_phase = PHASE.RESULT;
			}
			break;

			//演出スキップ用の処理
			
			case 50:
			{
				//ID取得と背景設定
				m_perfomID = m_resultObj.getSelectID();

				//背景セット
				int rarity = DatabaseManager.getRarity(m_perfomID);
				int num = 0;
				
				if(      rarity == 5    ){ num = 5; }
				else if( rarity == 3
					  || rarity == 4 ){ num = 4; }
				else if( rarity == 1
					  || rarity == 2 ){ num = 3; }
					  
				setBackGround(num);
				
				// Result step 51 kills any earlier reveal, so on the skip path the reveal object
				// is created here. createSkip then builds it for the selected card.
				if( m_perfomObj == null )
				{
					m_perfomObj = new GachaPerfomObj();
					m_perfomObj.setTransXYZ(0f, 0f, 0f);
					m_taskMan.addTail(m_perfomObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
				}
				
				m_perfomObj.createSkip(m_perfomID);
				m_phasePerfom++;
			}
			break;
			
			case 51:
			{
				SceneManager.fade(SceneManager.FADE.IN, 8);
				// Rejoins the normal reveal at step 3.
				m_phasePerfom = (3);
			}
			break;
		}
	}
	
	public void phaseResult()
	{
		//-------------------------------
		if( !SceneManager.checkFadeEnd() ){ return; }
		//-------------------------------
		switch(m_phaseResult)
		{
			case 0:
			{
				//結果1個ならここで結果を与える
				if( GachaSceneManager.m_getCount == 1 )
				{
					m_rTitleObj.changeResult(0);
				}
				
				//ペア召喚なら飛ばす
				if( GachaSceneManager.m_gachaKind == GachaSceneManager.GACHA_KIND.PAIR )
				{
					// Pair pulls discard the list and go to step 100. Their detail choice then
					// goes through the title object's icons.
					m_resultObj.kill();
					m_resultObj = null;
					m_phaseResult = 100;
				}
				else
				{
					m_phaseResult++;
				}
				
				SceneManager.fade(SceneManager.FADE.IN, 8);
				break;
			}

			case 1:
			{
				//演出
				if( m_resultObj.checkPerfom() )
				{
					// checkPerfom is tested before checkFinish, so a reveal request wins if both
					// hold on the same frame.
					SceneManager.fade(SceneManager.FADE.COLOR_OUT, 8);
					
					m_phase = PHASE.PERFOM;
					m_phaseResult = 0;
				}
				//選択待ち
				else if( m_resultObj.checkFinish() )
				{
					m_phaseResult = 100;
				}
			}
			break;
			
			//スキップ用処理
			case 10:
			{
				SceneManager.fade(SceneManager.FADE.COLOR_IN, 8);
				m_phaseResult = 1;
			}
			break;
			
			case 50:
			{
				SceneManager.fade(SceneManager.FADE.OUT, 8);
				m_phaseResult++;
			}
			break;
			
			case 51:
			{
				// The skip can arrive at any step, so each run-up and reveal object is killed only
				// if it is still alive.
				m_rTitleObj.deleteSkepButton();
				
				//リソース破棄
				if( m_charaObj != null )
				{
					m_charaObj.kill();
					m_charaObj = null;
				}
				
				if( m_pairObj != null )
				{
					m_pairObj.kill();
					m_pairObj = null;
				}
				
				if( m_perfomObj != null )
				{
					m_perfomObj.kill();
					m_perfomObj = null;
				}

				//リソース消すだけ
				ResourceBinder.deleteResourceGroup("PerformanceGachaScene");
				ResourceBinder.clearCache();
				m_phaseResult++;
			}
			break;
			
			case 52:
			{
				ResourceBinder.setResourceGroup("ResultGacha");
				
				//もし既に生成してるなら間を抜く
				if( m_resultBGObj == null )
				{
					// If the skip came before start step 7, the run-up backdrop and floor still
					// exist and are replaced here. Otherwise the result backdrop is reused.
					m_resultBGObj = new TexObj();
					m_taskMan.addTail(m_resultBGObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);

					m_bgFObj.kill();
					m_bgFObj = null;
					
					m_floorObj.kill();
					m_floorObj = null;
				}
				
				//背景セット
				setBackGround(6);

				if( m_resultObj != null )
				{
					m_resultObj.kill();
					m_resultObj = null;
				}
				
				// Any existing list is discarded and a freshly set-up one takes its place.
				m_resultObj = new GachaResultObj();
				m_resultObj.setup();
				m_resultObj.setTransXYZ(0f, 0f, 0f);
				m_taskMan.addTail(m_resultObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
				
				m_phaseResult++;
			}
			break;
			
			case 53:
			{
				//BGM処理
				if( GachaSceneManager.m_getCount != 1 )
				{
					StSound.restartBgm(30, true);
				}
				else
				{
					// Uses the first porter if one exists, otherwise the first rider. Above rarity
					// 2 the BGM stops and jingle rarity + 1 plays, so rarity 5 plays jingle 6.
					int rarity = 0;
					
					if( GachaSceneManager.m_getPorterList.Count != 0 )
					{
						rarity = DatabaseManager.getRarity(GachaSceneManager.m_getPorterList[0].m_id);
					}
					else
					{
						rarity = DatabaseManager.getRarity(GachaSceneManager.m_getRiderList[0].m_id);
					}
					
					if( rarity > 2 )
					{
						StSound.setStopBgmTime();
						StSound.playJingle(rarity + 1, false);
					}
				}
				
				m_resultObj.createSkip();
				
				//1回限りのガチャなら演出に直で移動する
				if( GachaSceneManager.m_getCount == 1 )
				{
					// Single pulls continue to the reveal's skip entry. Multi pulls wait at result
					// step 0.
					m_phase = PHASE.PERFOM;
					m_phasePerfom = 50;
				}
				
				m_phaseResult = 0;
			}
			break;
			
			case 100:
			{
				if( GachaSceneManager.m_getCount != 1 )
				{
					m_rTitleObj.changeResult(2);
				}
				
				m_phaseResult++;
			}
			break;
			
			case 101:
			{
				// The scene-key button ends the results. Otherwise a touched icon picks a card for
				// the detail scene.
				if( ButtonManager.checkPressKey(m_sceneKey,true) )
				{
					m_phaseResult++;
				}
				//選択キャラ処理
				else if( GachaSceneManager.m_gachaKind != GachaSceneManager.GACHA_KIND.PAIR )
				{
					if( m_resultObj != null && m_resultObj.checkTouchIconP() != null )
					{
						m_detailDataP = m_resultObj.checkTouchIconP();
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_FLAG_PATTERN.GACHA_RESULT);
						m_phaseResult = 110;
					}
					else if( m_resultObj != null && m_resultObj.checkTouchIconR() != null )
					{
						m_detailDataR = m_resultObj.checkTouchIconR();
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_FLAG_PATTERN.GACHA_RESULT);
						m_phaseResult = 110;
					}
				}
				else
				{
					// For pair pulls, SELF takes whichever list holds exactly one entry. PAIR
					// takes the partner porter or rider and uses the NO_SELL template.
					if( m_rTitleObj.checkTouchIcon() == "SELF" )
					{
						if( GachaSceneManager.m_getPorterList.Count == 1 )
						{
							m_detailDataP = GachaSceneManager.m_getPorterList[0];
						}
						else if( GachaSceneManager.m_getRiderList.Count == 1 )
						{
							m_detailDataR = GachaSceneManager.m_getRiderList[0];
						}
							
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_FLAG_PATTERN.GACHA_RESULT);
						m_phaseResult = 110;
					}
					else if( m_rTitleObj.checkTouchIcon() == "PAIR" )
					{
						if( GachaSceneManager.m_getPairPorter != null )
						{
							m_detailDataP = GachaSceneManager.m_getPairPorter;
						}
						else if( GachaSceneManager.m_getPairRider != null )
						{
							m_detailDataR = GachaSceneManager.m_getPairRider;
						}
						
						DetailSceneManager.setNoUseFlagTemplate(DetailSceneManager.NOUSE_FLAG_PATTERN.NO_SELL);
						m_phaseResult = 110;
					}
				}
			}
			break;
			
			case 102:
			{
				SceneManager.fade(SceneManager.FADE.OUT, 8);
				m_phaseResult++;
			}
			break;
			
			case 103:
			{
				//取得した図鑑情報を取り直しておく
				if( m_resultObj != null )
				{
					// Pair pulls killed the list in step 0, hence the null check.
					m_resultObj.addNewCollection();
				}
				
				m_returnSceneFlag = true;
			}
			break;
			
			case 110:
			{
				if( m_detailDataP != null )
				{
					DetailSceneManager.changeDetailScene(m_detailDataP);
					m_detailDataP = null;
				}
				else if( m_detailDataR != null )
				{
					DetailSceneManager.changeDetailScene(m_detailDataR);
					m_detailDataR = null;
				}
				
				m_phaseResult++;
			}
			break;
			
			case 111:
			{
				// After the detail scene, the results go back to waiting at step 101.
				DetailSceneManager.restoreScene();
				m_phaseResult = 101;
			}
			break;
		}
	}
	
	//ガチャ用の画像読み込みと表示
	public void setBackGround(int num)
	{
		// num selects the texture through PATH_TEX.BG_GACHA: 6 for the results list and 3 to 5 for
		// the rarity backdrops above.
		if( m_resultBGObj == null ){ return ;}
		
		m_resultBGObj.load(PATH_TEX.BG_GACHA(num));
		m_resultBGObj.setSize(1250, 818);
		m_resultBGObj.setTextureUV(0f, 0.20117188f, 0.61035156f, 1f);
		m_resultBGObj.setCentering(true);
	}
}
