/*
 * Runs a debug screen for auditioning sounds: three counters pick a BGM, jingle and SE number,
 * on-screen buttons step or play them, and three text lines show the current numbers. init builds
 * the background, nine buttons and the text, then exec runs a two-step phase machine whose SELECT
 * step polls ButtonManager by key string every frame. Each counter change goes through
 * changeSound, which wraps it, rebuilds the text through createFont and stops the BGM, so a caller
 * that wants to hear the new pick plays it afterward.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class SoundTestScene : GameSceneBase
{
	private enum DRAW_ORDER
	{
		BG = 0,
		OBJ,
		MAX
	};
	private enum EXEC_ORDER
	{
		BG = 0,
		OBJ,
		MAX
	};

	enum PHASE
	{
		START = 0,
		SELECT,
		MAX
	};

	TaskManager m_taskMan;

	/// <summary>
	/// Starts at START by default; phaseStart moves it to SELECT on the first exec, so input is
	/// polled from the second frame on.
	/// </summary>
	PHASE m_phase;
	int m_phaseStart;
	/// <summary>
	/// 0 while waiting for input; a run key adds 10, 20 or 30, and the matching case plays the
	/// sound on the next call and sets it back to 0.
	/// </summary>
	int m_phaseSelect;

	/// <summary>
	/// Starts at 0 while the jingle and SE counters start at 1; init's changeSound(1) raises it, so
	/// all three read 1 when the screen first shows.
	/// </summary>
	int m_selectBgm;
	int m_selectJingle = 1;
	int m_selectSe = 1;

	int m_holdTime;

	//Sound
	SoundBgm m_BgmController;
	SoundSe m_SeController;

	TexObj m_bgf;
	TexObj m_bgn;

	FontObj m_fontBgmObj;
	FontObj m_fontJingleObj;
	FontObj m_fontSeObj;

	public SoundTestScene( ) : base()
	{
	}

	override public void init( )
	{
		SceneManager.setFade(0.0f,0.0f,0.0f,0.0f);

		ButtonManager.init( );
		ScrollManager.init( );

		// 引数の数値は個々で決める(arg1=描画の順番の列挙型の最大数 arg2=実行順の列挙型の最大数　※MAXを足すの忘れずに)
		m_taskMan = new TaskManager((int)(DRAW_ORDER.MAX),(int)(EXEC_ORDER.MAX));
		//-------------------------------------------------
		//背景ここから------------------------------------
		m_bgf = new TexObj();
		m_bgf.load(PATH_TEX.BG_F(1001));
		m_bgf.setTransXYZ(0.0f,-80.0f,50.0f);
		m_bgf.setCentering(true);
		m_taskMan.addTail(m_bgf,0,(int)DRAW_ORDER.BG);

		// 背景
		m_bgn = new TexObj();
		m_bgn.load(PATH_TEX.BG_N(1001));
		m_bgn.setTransXYZ(0.0f,-80.0f,50.0f);
		m_bgn.setCentering(true);
		m_taskMan.addTail(m_bgn,0,(int)DRAW_ORDER.BG);
		//背景ここまで-----------------------------------
		//-------------------------------------------------

		//-------------------------------------------------
		//ボタンここから------------------------------------

		DebugButtonObj tempDeButtonObj = null;
		string [] UpButtonKeys =
		{
			"BGM後",
			"ジングル後",
			"SE後",
			"BGM再生/停止",
			"ジングル再生",
			"SE再生"
		};
		for(int i = 0; i < UpButtonKeys.Length; i++)
		{
			tempDeButtonObj = new DebugButtonObj();
			// Rows are 88 apart from y 280, so the six keys land at 280, 192, 104, 16, -72 and
			// -160, and the first three share rows with the text lines createFont draws at x -144.
			tempDeButtonObj.setTransXYZ(-442.0f,280.0f-(88*i),0.0f);
			tempDeButtonObj.setup(UpButtonKeys[i]);
			tempDeButtonObj.regist(UpButtonKeys[i]);
			tempDeButtonObj.setSeID(0);

			m_taskMan.addTail(tempDeButtonObj,1,(int)EXEC_ORDER.OBJ);
		}

		string [] DownButtonKeys =
		{
			"BGM前",
			"ジングル前",
			"SE前"
		};

		for(int i = 0; i < DownButtonKeys.Length; i++)
		{
			tempDeButtonObj = new DebugButtonObj();
			tempDeButtonObj.setTransXYZ(-288.0f,280.0f-(88*i),0.0f);
			tempDeButtonObj.setup(DownButtonKeys[i]);
			tempDeButtonObj.regist(DownButtonKeys[i]);
			tempDeButtonObj.setSeID(0);

			m_taskMan.addTail(tempDeButtonObj,1,(int)EXEC_ORDER.OBJ);
		}
		//ボタンここまで------------------------------------
		//-------------------------------------------------

		changeSound(1);

		//メニュー維持系
		MenuSideController.create(null);
	}

	override public void exec(  )
	{
		GameMain.ortho( );

		switch( m_phase )
		{
		case PHASE.START:
			phaseStart( );
			break;
		case PHASE.SELECT:
			phaseSelect( );
			break;
		}

		m_taskMan.execTask( );
	}

	override public void draw(  )
	{
		m_taskMan.drawTask( );
		m_taskMan.removeKillFlagTask( );
	}

	override public void exit(  )
	{
		m_taskMan = null;
		ResourceBinder.clearAll();

		//メニュー維持系
		MenuSideController.delete();
	}

	/// <summary>
	/// Keys 1, 2 and 3 raise the BGM, jingle or SE counter and -1, -2 and -3 lower it; any other
	/// key returns before anything is redrawn or stopped. Each counter then wraps within its own
	/// range: BGM 1 to 7, jingle 1 to 6, SE 1 to 49.
	/// </summary>
	public void changeSound(int key){
		if(key == 1){
			m_selectBgm++;
		}
		else
		if(key == 2){
			m_selectJingle++;
		}
		else
		if(key == 3){
			m_selectSe++;
		}
		else
		if(key == -1){
			m_selectBgm--;
		}
		else
		if(key == -2){
			m_selectJingle--;
		}
		else
		if(key == -3){
			m_selectSe--;
		}

		else{
			return;
		}

		if(m_selectBgm <= 0){
			m_selectBgm = 7;
		}
		else
		if(m_selectBgm > 7){
			m_selectBgm = 1;
		}

		if(m_selectJingle <= 0){
			m_selectJingle = 6;
		}
		else
		if(m_selectJingle > 6){
			m_selectJingle = 1;
		}

		// Example: SE at 49 with key 3 becomes 50, which is over 49, so it wraps to 1; SE at 1
		// with key -3 becomes 0 and wraps to 49.
		if(m_selectSe <= 0){
			m_selectSe = 49;
		}
		else
		if(m_selectSe > 49){
			m_selectSe = 1;
		}

		createFont();
		// The BGM stops on every accepted change, jingle and SE steps included; the BGM step paths
		// in phaseSelect start the new track right after this returns.
		StSound.stopBgm(0);
	}

	public void createFont(){

		// On the first call, from init, all three are null and nothing is killed; later calls
		// replace all three objects together.
		if(m_fontBgmObj != null || m_fontJingleObj != null || m_fontSeObj != null){
			m_fontBgmObj.kill();
       		m_fontBgmObj = null;
			m_fontJingleObj.kill();
       		m_fontJingleObj = null;
			m_fontSeObj.kill();
       		m_fontSeObj = null;
		}

		m_holdTime = 0;

		//--------------------------------
		//文字BGM---------------------------
		m_fontBgmObj = new FontObj();
		m_fontBgmObj.setTransXYZ(-144.0f,280.0f,0.0f);
		m_fontBgmObj.setSize(20);
		m_fontBgmObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_taskMan.addTail(m_fontBgmObj,1,(int)EXEC_ORDER.OBJ);
		m_fontBgmObj.text("BGM_ID : " + m_selectBgm.ToString( ));

		m_fontBgmObj.setShadow(FontObj.SHADOW.EDGE);
		m_fontBgmObj.setShadowColor(0.0f,0.0f,0.0f,1.0f);

		//--------------------------------
		//文字ジングル---------------------------
		m_fontJingleObj = new FontObj();
		m_fontJingleObj.setTransXYZ(-144.0f,192.0f,0.0f);
		m_fontJingleObj.setSize(20);
		m_fontJingleObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_taskMan.addTail(m_fontJingleObj,1,(int)EXEC_ORDER.OBJ);
		m_fontJingleObj.text("Jingle_ID : " + m_selectJingle.ToString( ));

		m_fontJingleObj.setShadow(FontObj.SHADOW.EDGE);
		m_fontJingleObj.setShadowColor(0.0f,0.0f,0.0f,1.0f);
		//--------------------------------
		//文字SE---------------------------
		m_fontSeObj = new FontObj();
		m_fontSeObj.setTransXYZ(-144.0f,104.0f,0.0f);
		m_fontSeObj.setSize(20);
		m_fontSeObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_taskMan.addTail(m_fontSeObj,1,(int)EXEC_ORDER.OBJ);
		m_fontSeObj.text("SE_ID  : " + m_selectSe.ToString( ));

		m_fontSeObj.setShadow(FontObj.SHADOW.EDGE);
		m_fontSeObj.setShadowColor(0.0f,0.0f,0.0f,1.0f);
	}

	public void phaseStart(  )
	{
		switch( m_phase )
		{
		case PHASE.START:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect( )
	{

		// Only one branch runs per frame: the six hold checks come first, then the six press
		// checks, then the three run keys, so a key that counts as held on a frame never reaches
		// its press branch.
		switch( m_phaseSelect )
		{
			//選択中
			case 0:
				//BGM//
				if(ButtonManager.checkHoldKey("BGM前")){
					// Hold repeat: the count passes 30 on the 31st held frame and steps once;
					// changeSound clears the count through createFont, and the 25 set afterward
					// makes each further step come 6 frames later while the key stays down.
					m_holdTime++;

					if(m_holdTime > 30){
						//BGM前
						changeSound(1);//ここは個別に表記しないと途中からジングル後や効果音前になる時があります

						// The key named BGM前 raises the counter and BGM後 lowers it; both restart
						// the BGM with the new number after changeSound stopped it.
						StSound.playBgm(m_selectBgm, true);
						m_holdTime = 25;
					}
				}
				else
				if(ButtonManager.checkHoldKey("BGM後")){
					m_holdTime++;

					if(m_holdTime > 30){
						//BGM後
						changeSound(-1);

						StSound.playBgm(m_selectBgm, true);
						m_holdTime = 25;
					}
				}

				//ジングル//
				else
				if(ButtonManager.checkHoldKey("ジングル前")){
					m_holdTime++;

					if(m_holdTime > 30){
						//ジングル前
						changeSound(2);

						StSound.playJingle(m_selectJingle, false);
						m_holdTime = 25;
					}
				}

				else
				if(ButtonManager.checkHoldKey("ジングル後")){
					m_holdTime++;

					if(m_holdTime > 30){
						//ジングル後
						changeSound(-2);

						StSound.playJingle(m_selectJingle, false);
						m_holdTime = 25;
					}
				}

				//SE//
				else
				if(ButtonManager.checkHoldKey("SE前")){
					m_holdTime++;

					if(m_holdTime > 30){
						//SE前
						changeSound(3);

						StSound.playSe(m_selectSe);
						m_holdTime = 25;
					}
				}

				else
				if(ButtonManager.checkHoldKey("SE後")){
					m_holdTime++;

					if(m_holdTime > 30){
						//SE後

						changeSound(-3);
						StSound.playSe(m_selectSe);
						m_holdTime = 25;
					}
				}


				//お試し再生//
				//BGM//
				else
				if(ButtonManager.checkPressKey("BGM前", true)){
					//BGM前
					changeSound(1);

					StSound.playBgm(m_selectBgm, true);
				}
				else
				if(ButtonManager.checkPressKey("BGM後", true)){
					//BGM後
					changeSound(-1);

					StSound.playBgm(m_selectBgm, true);
				}


				//ジングル//
				else
				if(ButtonManager.checkPressKey("ジングル前", true)){
					//ジングル前
					changeSound(2);

					StSound.playJingle(m_selectJingle, false);
				}
				else
				if(ButtonManager.checkPressKey("ジングル後", true)){
					//ジングル後
					changeSound(-2);

					StSound.playJingle(m_selectJingle, false);
				}


				//SE//
				else
				if(ButtonManager.checkPressKey("SE前", true)){
					//SE前
					changeSound(3);

					StSound.playSe(m_selectSe);
				}
				else
				if(ButtonManager.checkPressKey("SE後", true)){
					//SE後
					changeSound(-3);

					StSound.playSe(m_selectSe);
				}


				//run//
				else
				if(ButtonManager.checkPressKey("BGM再生/停止", true)){
					//BGM再生/停止
					m_phaseSelect = (int)(m_phaseSelect + 10);
				}
				else
				if(ButtonManager.checkPressKey("ジングル再生", true)){
					//ジングル再生
					m_phaseSelect = (int)(m_phaseSelect + 20);
				}
				else
				if(ButtonManager.checkPressKey("SE再生", true)){
					//SE再生
					m_phaseSelect = (int)(m_phaseSelect + 30);
				}
				break;

			// Toggles on StSound.m_isPlayingBgm: a playing BGM is stopped, otherwise the current
			// BGM number is played.
			case 10://BGM再生/停止
				if(StSound.m_isPlayingBgm){
					StSound.stopBgm(0);
				}else{
					StSound.playBgm(m_selectBgm, true);
				}
				m_phaseSelect = 0;
				break;

			case 20://ジングル再生
				StSound.playJingle(m_selectJingle, false);
				m_phaseSelect = 0;
				break;

			case 30://SE再生
				StSound.playSe(m_selectSe);
				m_phaseSelect = 0;
				break;
		}
	}
}
