/*
 * Builds a debug menu screen and runs it frame by frame. init fills one TaskManager with a tinted
 * full-window background, a title, the YMD text, a translucent cursor bar and one label per m_name
 * entry, then stops BGM channel 0. exec sets up the orthographic view, runs the handler for the
 * current phase and then executes every task. draw renders the tasks and prunes those flagged for
 * removal. exit destroys the background-clear object and clears ResourceBinder.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugScene : GameSceneBase
{
	public enum SCENE
	{
		DEBUG_MENU = 0,
		TITLE,
		MAX
	}

	public enum PHASE
	{
		MAIN = 0,
		LINE,
		TWITTER,
		MAX
	}

	/// <summary>
	/// Chooses which handler exec calls each frame; it starts at MAIN, the default value.
	/// </summary>
	private PHASE m_phase;
	/// <summary>
	/// Step counter inside the LINE phase; phaseLine puts it back to 0 when it returns to MAIN.
	/// </summary>
	private int m_phaseLine;

	public string YMD = "2015/02/18";
	/// <summary>
	/// One label per entry, stacked 40 px apart from y 60 by the loop in init.
	/// </summary>
	public string[] m_name = new []{"DEBUG MENU", "TITLE_SCENE"};

	//背景描画用オブジェクト
	private GameObject m_bgClearGO;
	private GameObject m_padGO;

	private TaskManager m_taskMan;

	public static SS5AnimeObj sstestObj;

	private SsaObj m_orthoSsaObj;
	private TexObj m_cursorObj;
	private TexObj m_lineIconObj;

	private static int m_cursorNum = 0;
	//------------------------------------------------------------
	public override void init()
	{
		SceneManager.setFade(0,0,0,0);

		m_bgClearGO = GameMain.createGameObject("DrawPrefab/BGClear");

		m_taskMan = new TaskManager(1, 1);

		//背景の写真表示
		TexObj bg = new TexObj();
		bg.load("Graphics/Image/white01.png");//白テクスチャ
		bg.setTransXYZ(0, 0, 0);
		// The texture is drawn as a unit quad (setSize 1,1), so the scale alone stretches it to
		// the full window.
		bg.setScaleXYZ(GameMain.WINDOW_WIDTH,GameMain.WINDOW_HEIGHT,1);
		bg.setColor(0.16f, 0.31f, 0.23f, 1.0f);
		bg.setSize(1, 1);
		bg.setPerspective(false);
		m_taskMan.addTail(bg, 0, 0);

		// タイトル
		FontObj font = new FontObj();
		font.text("<DEBUG MENU>");
		font.setTransXYZ(DisplayPos.CENTER.x, 30, 0);
		font.setSize(40);
		font.setColor(0, 0, 0, 1);
		font.setPerspective(false);
		font.setCenteringFlag(true);
		m_taskMan.addTail(font, 0, 0);

		// 日付
		font = new FontObj();
		font.text(YMD);
		font.setTransXYZ(DisplayPos.RT.x - 224, 20, 0);
		font.setSize(24);
		font.setColor(0, 0, 0, 1);
		font.setPerspective(false);
		m_taskMan.addTail(font, 0, 0);

		// カーソル
		m_cursorObj = new TexObj();
		m_cursorObj.load("Graphics/Image/white01.png");
		m_cursorObj.setTransXYZ(DisplayPos.CENTER.x, 80, 0);
		// A 640x36 bar at half alpha, centred on the screen's X axis at y 80.
		m_cursorObj.setScaleXYZ(640, 36, 1);
		m_cursorObj.setColor(1, 1, 1, 0.5f);
		m_cursorObj.setSize(1, 1);
		m_cursorObj.setPerspective(false);
		m_cursorObj.setCentering(true);
		m_taskMan.addTail(m_cursorObj, 0, 0);

		// メニュー項目
		for (int i = 0; i < m_name.Length; ++i)
		{
			font = new FontObj();
			font.text(m_name[i]);
			// Example: entry i = 1 is placed at y 60 + 40 = 100, 300 px left of centre.
			font.setTransXYZ(DisplayPos.CENTER.x - 300, 60 + 40 * i, 0);
			font.setSize(40);
			font.setColor(0, 0, 0, 1);
			font.setPerspective(false);
			m_taskMan.addTail(font, 0, 0);
		}

		StSound.stopBgm(0);
	}

	//------------------------------------------------------------
	public override void exec()
	{
		GameMain.ortho();

		switch (m_phase)
		{
		case PHASE.MAIN:
			phaseMain();
			break;
		case PHASE.LINE:
			phaseLine();
			break;
		}
		// Tasks run after the phase handler, so they see any phase change made this frame.
		m_taskMan.execTask();
	}

	//------------------------------------------------------------
	public override void draw()
	{
		StRenderer.setCullingFlag(false);
		StRenderer.setDepthFlag(true);
		m_taskMan.drawTask();
		// Pruning comes after drawTask, so tasks flagged during exec are still drawn this frame.
		m_taskMan.removeKillFlagTask();
	}

	//------------------------------------------------------------
	public override void exit()
	{
		GameMain.destroyGameObject(m_bgClearGO);
		m_taskMan = null;
		ResourceBinder.clearAll();
	}

	//------------------------------------------------------------
	public void phaseMain()
	{
	}

	//------------------------------------------------------------
	public void phaseLine()
	{
		switch (m_phaseLine)
		{
		case 0:
			// The message is sent once and the step advances, so the next frame reaches case 1,
			// which resets the counter and returns to MAIN.
			GameMain.sendLINE("LINEのテストです。");
			m_phaseLine++;
			break;

		case 1:
			m_phaseLine = 0;
			m_phase = PHASE.MAIN;
			break;
		}
	}

	/// <summary>
	/// Parses a fixed JSON literal and reads rtn as an int, msg as a string and dat as serialized
	/// text.
	/// </summary>
	public void jsonTest()
	{
		string str = "{\"rtn\":0,\"msg\":\"メッセージ\",\"dat\":[{\"あああ\"},{\"いいい\"},{\"ううう\"}]}";

		JSONObject wkJO = new JSONObject(str, -2, false, false);

		int wkNum = (int)wkJO.GetField("rtn").n;
		string wkMsg = wkJO.GetField("msg").str;
		string wkDat = wkJO.GetField("dat").ToString();
		// These separators strip the bracket, brace and quote wrappers around each element of the
		// serialized dat array, leaving the element texts between empty pieces.
		string[] array2 = wkDat.Split(new string[]{"[{\"", "\"},{\"", "\"}]", "[{", "},{", "}]"}, System.StringSplitOptions.None);
		List<string> formatedArr2 = new List<string>(array2);
	}
}
