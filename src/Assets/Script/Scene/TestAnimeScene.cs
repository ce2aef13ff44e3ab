using UnityEngine;

/// <summary>
/// アニメテストシーン.
/// </summary>
public class TestAnimeScene : GameSceneBase {
	private TaskManager m_taskMan;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void init() {
		SceneManager.setFade(0f, 0f, 0f, 0f);
		
		// ボタンマネージャ初期化
		ButtonManager.init();
		
		// スクロールマネージャ初期化
		ScrollManager.init();
		
		// タスク作成
		m_taskMan = new TaskManager(6, 6);
		
		// 背景.
		TexObj bg = new TexObj();
		bg.load(PATH_TEX.MENU_BG(2));
		bg.setTransXYZ(0f, 0f, 50f);
		bg.setCentering(true);
		m_taskMan.addTail(bg, 0, 0);

		SS5PerformanceAnimeObj aObj = null;
		aObj = new SS5PerformanceAnimeObj();
		aObj.load("Graphics/effect_gacha/anim/gacha_arrow.bytes");
		aObj.setTransXYZ(0f, 0f, 0f);
		aObj.changeSeq(1, false);
		aObj.setColor(1f, 1f, 1f, 1f);
		m_taskMan.addTail(aObj, 1, 1);
	}

	/// <summary>
	/// Exec this instance.
	/// </summary>
	public override void exec() {
		// ゲームメインのシーンから呼ばれる１フレームに１回呼び出される処理
		// 直交投影開始
		GameMain.ortho();
		
		// 規定タスク実行
		m_taskMan.execTask();
	}

	/// <summary>
	/// Draw this instance.
	/// </summary>
	public override void draw() {
		// 規定タスク描画
		m_taskMan.drawTask();
		
		// キルフラグが立ったタスクの除去
		m_taskMan.removeKillFlagTask();
	}

	/// <summary>
	/// Exit this instance.
	/// </summary>
	public override void exit() {
		// 管理オブジェクト削除
		m_taskMan = null;
		
		ResourceBinder.clearAll();
	}
}
