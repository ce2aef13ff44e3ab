/*
 * Plays the evolution animation for EvolutionSceneManager.m_targetID, then the result animation
 * and a caption, and returns to the previous scene after a touch. init resolves the detail
 * textures for the card and its evolved form, plus up to five material icons, and places them into
 * the move animation's texture slots. phaseStart moves forward one step per frame once the fade
 * has ended. Pressing skip and the move animation ending lead to the same swap to the result
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PerformanceEvolScene : GameSceneBase
{
	//=========================================================================
	//【静的変数・定数宣言】
	//=========================================================================
	enum DRAW_ORDER
	{
		BG,
		OBJ,
		/// <summary>
		/// Kept on a separate layer so drawCallBack can reset the resource binder just before the
		/// skip button draws.
		/// </summary>
		SKIP,

		MAX,
	};
	
	enum EXEC_ORDER
	{
		BG,
		OBJ,
		SKIP,

		MAX,
	};
	
	public enum PHASE
	{
		START,
		
		MAX,
	};
	
	//=========================================================================
	//【メンバ変数】
	//=========================================================================
	TaskManager m_taskMan		= null;
	private PHASE m_phase		= PHASE.START;
	private int m_phaseStart	= 0;
	private bool m_returnSceneFlag		= false;
	/// <summary>
	/// Detail textures of the current card and of its evolved form, m_evolveID.
	/// </summary>
	string 		m_targetDetPath			= null;
	string 		m_targetEvolDetPath		= null;
	/// <summary>
	/// One icon path per non-zero material slot, in slot order. The count also picks the move
	/// animation's sequence.
	/// </summary>
	List<string> m_materialIconPath 	= new List<string>();
	SS5PerformanceAnimeObj m_performanceObj = null;
	SS5PerformanceAnimeObj m_mojiObj		= null;
	MenuButtonObj m_skipObj					= null;
	CommonWindowObj m_cWindowObj 			= null;

	//=========================================================================
	//【メンバ関数】
	//=========================================================================
	/** コンストラクタ */
	public PerformanceEvolScene ()
	{
	}
	
	//=========================================================================
	//【上書き関数】
	//=========================================================================
	public override void init()
	{
		//リソースバインダに登録
		ResourceBinder.setResourceGroup("PerformanceEvolScene");
		
		m_taskMan = new TaskManager(
			(int)(DRAW_ORDER.MAX),
			(int)(EXEC_ORDER.MAX));
			
		//描画直前に実行されるコールバック処理を登録
		m_taskMan.m_drawCallBack = new TaskManager.DrawCallBack(drawCallBack);
		
		//リソース作成
		int targetType = EvolutionSceneManager.m_targetID / 10000000;
		int materialType = 0;
		int materialID = 0;
		string materialPath = null;
		
		if( targetType == (int)GameMain.KIND_CHARA.PORTER )
		{
			PorterData porterData = DatabaseManager.getPorter(EvolutionSceneManager.m_targetID);
			m_targetDetPath = PATH_TEX.DETAIL_PORTER(porterData.m_id);
			m_targetEvolDetPath = PATH_TEX.DETAIL_PORTER(porterData.m_evolveID);
			
			for(int i=0 ; i < 5 ; i++)
			{
				materialID = porterData.m_evolveItem[i];
				// Slots holding 0 are skipped, so the list has no gaps and can be shorter than
				// five.
				if( materialID == 0 ){ continue; }
				
				// Materials are classified the same way. Anything that is neither porter nor rider
				// loads an item icon.
				materialType = materialID / 10000000;
				if( materialType == (int)GameMain.KIND_CHARA.PORTER )
				{
					materialPath = PATH_TEX.ICON_PORTER(materialID);
				}
				else if( materialType == (int)GameMain.KIND_CHARA.RIDER )
				{
					materialPath = PATH_TEX.ICON_RIDER(materialID);
				}
				else
				{
					materialPath = PATH_TEX.ICON_ITEM(materialID);
				}
				
				m_materialIconPath.Add(materialPath);
			}
		}
		else
		{
			RiderData riderData = DatabaseManager.getRider(EvolutionSceneManager.m_targetID);
			m_targetDetPath = PATH_TEX.DETAIL_RIDER(riderData.m_id);
			m_targetEvolDetPath = PATH_TEX.DETAIL_RIDER(riderData.m_evolveID);
			
			for(int i=0 ; i < 5 ; i++)
			{
				materialID = riderData.m_evolveItem[i];
				if( materialID == 0 ){ continue; }
				
				materialType = materialID / 10000000;
				if( materialType == (int)GameMain.KIND_CHARA.PORTER )
				{
					materialPath = PATH_TEX.ICON_PORTER(materialID);
				}
				else if( materialType == (int)GameMain.KIND_CHARA.RIDER )
				{
					materialPath = PATH_TEX.ICON_RIDER(materialID);
				}
				else
				{
					materialPath = PATH_TEX.ICON_ITEM(materialID);
				}
				
				m_materialIconPath.Add(materialPath);
			}
		}
		
		TexObj bgObj = new TexObj();
		bgObj.load(PATH_TEX.MENU_BG(2));
		
		bgObj.setTransXYZ(0.0f, 0.0f, 50.0f);
		bgObj.setCentering(true);
		m_taskMan.addTail(bgObj, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG);
		
		SS5PerformanceAnimeObj performanceObj = new SS5PerformanceAnimeObj();
		performanceObj.load("Graphics/effect_evol/anim/evol_move.bytes");
		performanceObj.setTexturePath(0, m_targetDetPath);
		
		for(int i=0 ; i < m_materialIconPath.Count ; i++)
		{
			// Material icons fill texture slots 7 onward, after the target's detail in slot 0.
			performanceObj.setTexturePath(7 + i, m_materialIconPath[i]);
		}
		
		performanceObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		// Sequence index is the material count minus 1, so three materials play sequence 2.
		performanceObj.changeSeq(m_materialIconPath.Count - 1, false);
		performanceObj.setUVSqueezeFlag(true, 1.0f);
		m_taskMan.addTail(performanceObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
		
		m_performanceObj = performanceObj;
		m_performanceObj.setLoopType(1);
		
		m_skipObj = new MenuButtonObj();
		m_skipObj.load("Graphics/effect_evol/anim/evol_skip.bytes");
		m_skipObj.setTransTopXYZ(400.0f, -80.0f, 0.0f);
		m_skipObj.changeSeq(0);
		m_skipObj.setSize(192.0f, 80.0f);
		// This key is checked in phaseStart step 1.
		m_skipObj.regist("スキップ");
		m_taskMan.addTail(m_skipObj, (int)DRAW_ORDER.SKIP, (int)EXEC_ORDER.SKIP);
	}
	
	public override void exec()
	{
		GameMain.ortho();
		
		//--------------------------------------------
		//シーン制御
		//-------------------------------------------- 
		switch(m_phase)
		{
			case PHASE.START:	phaseStart();	break;
			case PHASE.MAX:	break;
		}
		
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
		ResourceBinder.deleteResourceGroup("PerformanceEvolScene");
		ResourceBinder.clearCache();
	}

	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup("PerformanceEvolScene");
	}

	//=========================================================================
	//【ローカル関数】
	//=========================================================================
	public void drawCallBack(int order)
	{
		//テクスチャがかぶったらリソースを復帰して描画する
		switch(order)
		{
			case (int)EXEC_ORDER.BG:	
				break;
				
			case (int)EXEC_ORDER.OBJ:	
				break;
				
			case (int)EXEC_ORDER.SKIP:	
				// Only the SKIP layer triggers a reset. BG and OBJ draw without one.
				ResourceBinder.resetCurrent();
				break;
		}
	}
	
	public void phaseStart()
	{
		//-------------------------------
		if( !SceneManager.checkFadeEnd() ){ return; }
		//-------------------------------
		switch(m_phaseStart)
		{
			case 0:
			{
				SceneManager.fade(SceneManager.FADE.IN, 8);
				m_phaseStart++;
			}
			break;
			
			case 1:
			{
				// Skip and the animation ending run identical steps. Both drop the button and the
				// move animation, and load the result animation with the evolved texture. The fade
				// colour is then set to 1,1,1,1 and colours in over 30.
				if( ButtonManager.checkPressKey ("スキップ",true) )
				{
					m_skipObj.kill();
					m_skipObj = null;
					m_performanceObj.kill();
					m_performanceObj = null;
					
					m_performanceObj = new SS5PerformanceAnimeObj();
					m_performanceObj.load("Graphics/effect_evol/anim/evol_result.bytes");
					m_performanceObj.setTexturePath(0, m_targetEvolDetPath);
					
					m_performanceObj.setTransXYZ(0.0f, 0.0f, 0.0f);
					m_performanceObj.changeSeq(0, false);
					m_performanceObj.setUVSqueezeFlag(true, 1.0f);
					m_taskMan.addTail(m_performanceObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
					
					SceneManager.setFade(
					1.0f, 1.0f, 1.0f, 1.0f);					

					SceneManager.fade(SceneManager.FADE.COLOR_IN, 30);
					m_phaseStart++;
				}
				else if( m_performanceObj.checkAnimEnd() )
				{
					m_skipObj.kill();
					m_skipObj = null;
					m_performanceObj.kill();
					m_performanceObj = null;
					
					m_performanceObj = new SS5PerformanceAnimeObj();
					m_performanceObj.load("Graphics/effect_evol/anim/evol_result.bytes");
					m_performanceObj.setTexturePath(0, m_targetEvolDetPath);
					
					m_performanceObj.setTransXYZ(0.0f, 0.0f, 0.0f);
					m_performanceObj.changeSeq(0, false);
					m_performanceObj.setUVSqueezeFlag(true, 1.0f);
					m_taskMan.addTail(m_performanceObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
					
					SceneManager.setFade(
					1.0f, 1.0f, 1.0f, 1.0f);					

					SceneManager.fade(SceneManager.FADE.COLOR_IN, 30);
					m_phaseStart++;
				}
			}
			break;
			
			case 2:
			{
				m_mojiObj = new SS5PerformanceAnimeObj();
				m_mojiObj.load("Graphics/effect_evol/anim/evol_moji.bytes");
				
				m_mojiObj.setTransXYZ(0.0f, -224.0f, 0.0f);
				m_mojiObj.changeSeq(0, false);
				m_mojiObj.setUVSqueezeFlag(true, 1.0f);
				m_taskMan.addTail(m_mojiObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
				// The caption plays sequence 0 once, and step 3 then switches it to sequence 1.
				m_mojiObj.setLoopType(1);
				m_phaseStart++;
			}
			break;
			
			case 3:
			{
				if( m_mojiObj.checkAnimEnd() )
				{
					m_mojiObj.changeSeq(1, false);
					m_phaseStart++;
				}
			}
			break;
			
			case 4:
			{
				if( StTouch.getTrigger(0) )
				{
					m_phaseStart++;
				}
			}
			break;
			
			case 5:
			{
				// Steps 5 and 6 only move forward, adding two frames before the fade-out.
				m_phaseStart++;
				break;
			}
			
			case 6:
			{
				m_phaseStart++;
				break;
			}
			
			case 7:
			{
				SceneManager.fade(SceneManager.FADE.OUT, 8);
				m_phaseStart++;
			}
			break;
			
			case 8:
			{
				// exec checks this flag after the task update and calls SceneManager.returnScene.
				m_returnSceneFlag = true;
			}
			break;
		}
	}
}
