/*
 * Spawns and manages a cloud of FogSingleObj sprites. Two are created per frame for nine frames,
 * held for 301 frames, then all are told to fade out. The object waits for every fog to finish
 * before reaching phase 3, where isActive turns false. Each exec runs the phase logic and then
 * every fog's exec; draw draws every fog.
 */
using UnityEngine;
using System.Collections.Generic;

/* 必殺エフェクトフォグオブジェクト */
public class SpFogObj : BaseObj
{
	/* メンバー変数 */
	protected int m_phase;
	protected int m_phaseEnd;
	protected int m_frame;
	protected int m_timer;
	protected int m_count;
	
	protected PorterBaseObj m_targetRunnerObj;
	protected List<FogSingleObj> m_fogObjList = new List<FogSingleObj>();
	
	/* コンストラクタ */
	public SpFogObj(){
	}
	/* 初期化 */
	public override void init()
	{
		base.init();
	}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:	/* 発生中 */
			for(int i = 0; i < 2; i++){
				createFog();
			}
			m_count++;
			// With m_count starting at 0 this makes 18 fogs (2 per frame × 9 frames).
			if(m_count >= 9){
				m_phase++;
			}
			break;
		case 1:	/* タイマー */
			m_timer++;
			if(m_timer > 300){
				for (int i = 0; i < m_fogObjList.Count; i++)
				{
					m_fogObjList[i].shifFinish();
				}
				m_phase++;
			}
			break;
		case 2:	/* 消滅待ち */
			// Set when any fog has not yet reached its finished phase; an empty list counts as all
			// finished.
			bool finish = false;
			for (int i = 0; i < m_fogObjList.Count; i++)
			{
				if(!m_fogObjList[i].checkFinish()){
					finish = true;
					break;
				}
			}
			if (finish){
			}
			else{
				m_fogObjList.Clear();
				m_fogObjList = new List<FogSingleObj>();
				m_phase++;
			}
			break;
		}

		if (m_fogObjList != null)
		{
			for (int i = 0; i < m_fogObjList.Count; i++)
			{
				m_fogObjList[i].exec();
			}
		}
	}
	/* 描画 */
	public override void draw()
	{
		if (m_fogObjList != null)
		{
			for (int i = 0; i < m_fogObjList.Count; i++)
			{
				m_fogObjList[i].draw();
			}
		}
	}
	/* 開放 */
	public override void exit()
	{
		base.exit();
	}
	/* セットアップ */
	public void setup()
	{
		m_phase = 0;
	}
	/* リセット */
	public void reset()
	{
		m_timer = 0;
		// During the hold phase only the countdown restarts; in other phases the fogs are dropped
		// and spawning begins again.
		if(m_phase != 1){
			m_fogObjList.Clear();
			m_fogObjList = new List<FogSingleObj>();
			m_phase = 0;
		}
	}
	/* 終了 */
	public void finish()
	{
		// Forces the hold-phase timer past 300, so the fade-out starts on the next phase-1 frame.
		if(m_phase < 2)
			m_timer = 10000;
	}
	/* 存在チェック */
	public bool isActive()
	{
		if (m_phase != 3)
			return true;

		return false;
	}
	/* 作成 */
	public void createFog()
	{
		FogSingleObj fogObj = new FogSingleObj();
		fogObj.load("Graphics/UI_Run/anim/skillanim.bytes");
		fogObj.changeSeq(3, false);
		// Random position with x from -80 to 540 and y from -350 to 350.
		fogObj.setTransXYZ(-80+StMath.random(0f,620f), -350 + StMath.random(0f, 700f), 0);
		fogObj.setup();
		fogObj.setFrame((short)StMath.random(0,60));
		m_fogObjList.Add(fogObj);
	}
}
