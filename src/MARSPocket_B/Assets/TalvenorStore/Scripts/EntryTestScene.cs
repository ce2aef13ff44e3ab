/*
 * Runs the start-up flow as a per-frame state machine: exec calls one phase method, and each phase
 * advances its own step counter and passes control on by setting m_phase. A first launch checks
 * the version, takes a name, registers it for a UUID and saves it in PlayerPrefs; a later launch
 * reloads the UUID and logs in directly. Login trades the UUID for the TUID that every later
 * request sends. Master data is then parsed on a thread and missing resource packages are
 * downloaded. FINISH then sends control out to load packs and fetch user, box and telop data
 * before switching to MenuHomeScene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

using ArrayObject = System.Collections.Generic.List<object>;

public class EntryTestScene : GameSceneBase {
	public static SS5AnimeObj sstestObj = null;
	/// <summary>
	/// Layer indices for the TaskManager; MAX is the layer count passed to its constructor, so a
	/// new layer must go before MAX.
	/// </summary>
	private enum DRAW_ORDER {
		BG,
		OBJ,
		MAX
	}
	/// <summary>
	/// Execution layers, sized the same way as DRAW_ORDER; every addTail call passes BG or OBJ here
	/// together with the matching draw layer.
	/// </summary>
	private enum EXEC_ORDER {
		BG,
		OBJ,
		MAX
	}

	/// <summary>
	/// States dispatched by exec. The enum order is not the run order, which is set by each phase
	/// method. MAX has no case in exec, so it would leave only the task manager running.
	/// </summary>
	enum PHASE {
		START,
		NAME_ENTRY,
		LOAD_RESOURCE,
		FINISH,
		COM_JUDGE_VERSION,
		COM_REGIST,
		COM_LOGIN,
		COM_MASTERDATA,
		COM_BOXDATA,
		COM_TEAMDATA,
		COM_USERDATA,
		COM_LOGINCHECK,
		COM_GETTELOP,
		COM_CHECKRESOURCE,
		COM_DOWNLOAD,
		
		MAX
	}

	TaskManager	m_taskMan;

	/// <summary>
	/// Not set in init, so it begins as START, the enum's zero value.
	/// </summary>
	private PHASE m_phase;
	/// <summary>
	/// Step counters, one per phase, kept across frames so a phase can wait several frames for a
	/// fade or a request. Most only move forward, so a phase re-entered after its last step just
	/// repeats that step, which for the Com phases hands control back at once.
	/// </summary>
	private int m_phaseStart = 0;
	private int m_phaseNameEntry = 0;
	private int m_phaseLoadResource = 0;
	private int m_phaseFinish = 0;
	private int m_phaseComJudgeVersion = 0;
	private int m_phaseComCheckResource = 0;
	private int m_phaseComRegist = 0;
	private int m_phaseComLogin = 0;
	private int m_phaseComMasterData = 0;
	private int m_phaseComBoxData = 0;
	private int m_phaseComTeamData = 0;
	private int m_phaseComUserData = 0;
	private int m_phaseComGetTelop = 0;
	private int m_phaseComDownload = 0;

	/// <summary>
	/// The name typed by the player is cut to 8 characters by nameEntry. The UUID comes from
	/// createUser.php or PlayerPrefs. The TUID from getTuid.php is sent as the tuid field of the
	/// later requests.
	/// </summary>
	string	m_entryName = string.Empty;
	string	m_entryUUID = string.Empty;
	string	m_entryTUID = string.Empty;

	string	m_resVer = string.Empty;
    string  m_masterUrl = string.Empty;
    /// <summary>
    /// Filled by phaseComCheckResource: entries with a type below 100 go to m_resData, the others
    /// to m_resAssetBundleData. phaseComDownload removes entries from m_resData as they are found
    /// cached or downloaded, while m_resID keeps every listed ID for phaseLoadResource.
    /// </summary>
    List<DLResourceData>  m_resData = null;
    List<DLResourceData>  m_resAssetBundleData = null;
    List<int> m_resID = null;
    SS5AnimeObj m_entryPlateObj;
	FontObj	m_nameObj;
	TouchScreenKeyboard	m_keyBoard;

    /// <summary>
    /// The worker builds master data from m_masterStr. m_stWWW is the request currently awaited,
    /// and each step that starts a new request replaces it.
    /// </summary>
    StThread   m_stThread = null;
    StWWW       m_stWWW = null;
    String      m_masterStr;
	public override void init()
	{
		// Assetを使う
		ResourceBinder.m_outsideFlag = false;
		
		// phaseStart waits for checkFadeEnd before doing anything, so this initial fade state
		// gates the first phase step.
		SceneManager.setFade( 0.0f, 0.0f, 0.0f, 1.0f );

		m_taskMan = new TaskManager( (int)DRAW_ORDER.MAX, (int)EXEC_ORDER.MAX );

		// ロード
		TexObj bgTex = new TexObj();
        // The background goes on the BG layers. Two instances of the same name_entry animation
        // follow: sequence 0 as the backdrop and sequence 1 as the plate, which is kept in
        // m_entryPlateObj so the name text can be placed on it.
        bgTex.load("Graphics/Ss5Res/tex/bg_01.png");
		bgTex.setTransXYZ( 0.0f, 0.0f, 50.0f );
		bgTex.setCentering( true );
		m_taskMan.addTail( bgTex, (int)DRAW_ORDER.BG, (int)EXEC_ORDER.BG );


		// 表示
		SS5AnimeObj albionObj = null;
        albionObj = new SS5AnimeObj();
        albionObj.load("Graphics/Ss5Res/anim/name_entry.bytes");
		albionObj.setTransXYZ( 0.0f, 0.0f, 0.0f );
		albionObj.changeSeq(0, false);
		m_taskMan.addTail( albionObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );

        SS5AnimeObj entryPlateObj = new SS5AnimeObj();
        entryPlateObj.load("Graphics/Ss5Res/anim/name_entry.bytes");
        // Offset to z -0.1 so the plate does not sit at the same depth as sequence 0.
        entryPlateObj.setTransXYZ(0.0f, 0.0f, -0.1f);
        entryPlateObj.changeSeq(1, false);
        m_taskMan.addTail(entryPlateObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ);
        m_entryPlateObj = entryPlateObj;

		MenuButtonObj menuBtnObj;
        // The labels double as button keys: phaseNameEntry polls ButtonManager.checkPressKey with
        // the same strings, so changing one means changing both.
        string[] btnName =  {"決定", "キャンセル"};
		for( int ii = 0; ii < 2; ++ii )
		{
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/Ss5Res/anim/common.bytes");
			// ii 0 gives x -128 and sequence 18; ii 1 gives x 128 and sequence 19. Both buttons
			// sit at y -88 with size 180x80.
			menuBtnObj.setTransXYZ( -128.0f + ii * 256, -88.0f, 0 );
			menuBtnObj.changeSeq( 18 + ii );
			menuBtnObj.setSize( 180, 80 );
			menuBtnObj.regist( btnName[ii] );
			m_taskMan.addTail( menuBtnObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );
		}

		// 2byteのため縦長時に文字が消える不具合
		m_nameObj = new FontObj();
        // Placed at the plate's position, 0.1 lower in z than the plate. phaseNameEntry also uses
        // this position for the tap rectangle that opens the keyboard.
        m_nameObj.setTransXYZ(m_entryPlateObj.getTrans().x, m_entryPlateObj.getTrans().y, m_entryPlateObj.getTrans().z - 0.1f );
		
        m_nameObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameObj.setSize( 24 );
		m_nameObj.setColor( 0, 0, 0, 1 );
		// m_entryName is still empty here, so the plate starts blank.
		m_nameObj.text( m_entryName );
		m_taskMan.addTail( m_nameObj, (int)DRAW_ORDER.OBJ, (int)EXEC_ORDER.OBJ );
	}

	/// <summary>
	/// GameMain.ortho is called each frame before the phase step. Tasks run after the phase, so
	/// objects changed by a phase are updated in the same frame.
	/// </summary>
	public override void exec()
	{
		GameMain.ortho();
		switch( m_phase )
		{
		case PHASE.START:
			phaseStart();
			break;
				
		case PHASE.NAME_ENTRY:
			phaseNameEntry();
			break;

				
		case PHASE.LOAD_RESOURCE:
			phaseLoadResource();
			break;

		case PHASE.FINISH:
			phaseFinish();
			break;

		case PHASE.COM_JUDGE_VERSION:
			phaseComJudgeVersion();
			break;
		
		case PHASE.COM_REGIST:
			phaseComRegist();
			break;
		
		case PHASE.COM_LOGIN:
			phaseComLogin();
			break;
			
		case PHASE.COM_MASTERDATA:
			phaseComMasterData();
			break;
		
		case PHASE.COM_BOXDATA:
			phaseComBoxData();
			break;
		
		case PHASE.COM_TEAMDATA:
			phaseComTeamData();
			break;
		
		case PHASE.COM_USERDATA:
			phaseComUserData();
			break;

		case PHASE.COM_GETTELOP:
			phaseComGetTerop();
			break;
				
		case PHASE.COM_CHECKRESOURCE:
			phaseComCheckResource();
			break;

		case PHASE.COM_DOWNLOAD:
			phaseComDownload();
			break;
		}

		m_taskMan.execTask();
	}
	
	public override void draw()
	{
		StRenderer.setCullingFlag( false );
		StRenderer.setDepthFlag( true );
		
		m_taskMan.drawTask();
		// Flagged tasks are dropped after drawing, not during exec.
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
			
		ResourceBinder.clearAll();
	}

	// ネーム制限をかける
	public string nameEntry( string name )
	{
		string name2 = string.Empty;
		// Keeps at most the first 8 characters: "ABCDEFGHIJ" returns "ABCDEFGH", "ABC" comes back
		// unchanged and an empty string stays empty. A null name throws on Length; the caller
		// passes the keyboard text.
		if( name.Length >= 8 )
		{
			name2 = name.Substring( 0, 8 );
		}
		else
		{
			name2 = name;
		}
		
		return name2;
	}

    // マスターデータのスレッド内作成処理
    public void funcMasterDataCreate()
    {
        // Runs on the worker thread started in phaseComMasterData, which sets m_masterStr before
        // starting it and polls checkFinish before moving on.
        DatabaseManager.createData(m_masterStr);
    }

	public void phaseStart()
	{
		// Every step waits for the current fade to end first, which lets step 3 run only after the
		// fade-out started in step 2 is done.
		if( !SceneManager.checkFadeEnd() )
		{
			return;
		}

		switch( m_phaseStart )
		{
		case 0:
			// The version check returns to START with this counter at 1.
			m_phase = PHASE.COM_JUDGE_VERSION;
			m_phaseStart = 1;
			break;
			
		case 1:
			// 得られるなら自動でComで再度ユーザーデータをもらいに行く
			if( PlayerPrefs.HasKey( "USER_NAME" ) )
			{
				// USER_NAME is written together with UUID in phaseComRegist, so its presence means
				// a registration finished. The saved UUID is used to log in, and name entry is
				// skipped.
				UserInfo.NAME = PlayerPrefs.GetString( "USER_NAME" );
				UserInfo.UUID = PlayerPrefs.GetString( "UUID" );
				UserInfo.RES_VERSION = PlayerPrefs.GetString( "RES_VERSION" );
				
				m_entryUUID = UserInfo.UUID;
				m_phase = PHASE.COM_LOGIN;
			}
			else
			{
				// With no saved user, the phase fades out and then enters name entry once the fade
				// ends.
				m_phaseStart = 2;
			}
			break;

		case 2:
			SceneManager.fade( SceneManager.FLOW.FADE_OUT, 8 );
			m_phaseStart = 3;
			break;
				
		case 3:
			m_phase = PHASE.NAME_ENTRY;
			break;
		}
	}

	
	public void phaseNameEntry()
	{
		switch( m_phaseNameEntry )
		{
		case 0:
			// A tap released within a 220x36 rectangle at the name text opens the keyboard with
			// the current name. The buttons are checked only when no such tap occurs.
			if( StTouch.touchRectTriggerRelease( 0, m_nameObj.getTrans().x, m_nameObj.getTrans().y, 220, 36) )
			{
				m_keyBoard = TouchScreenKeyboard.Open( m_entryName, TouchScreenKeyboardType.Default, false, false );
				m_phaseNameEntry = 1;
			}
			else if( ButtonManager.checkPressKey( "決定", true ) )
			{
                // Decide goes through step 10 so an empty name can be rejected there.
                m_phaseNameEntry = 10;
			}
			else if( ButtonManager.checkPressKey( "キャンセル", true ) )
			{
                GameMain.changeScene(new MenuHomeScene());

			}
			break;
				
		case 1:
			// Waits until the keyboard closes, then keeps its text cut to 8 characters.
			if( m_keyBoard.active == false )
			{
				m_entryName = nameEntry( m_keyBoard.text );
				m_nameObj.text( m_entryName );
				m_phaseNameEntry = 0;
			}
			break;

        case 10:
            // An empty name sends the player back to step 0 instead of registering.
            if (m_entryName.Length > 0)
            {
                m_phase = PHASE.COM_REGIST;
            }
            else
            {
                m_phaseNameEntry = 0;
            }
            break;
		}
	}

	public void phaseLoadResource()
	{
		switch( m_phaseLoadResource )
		{
		case 0:
		    //①パッケージファイルで指定ディレクトリにあるファイルを対象にする
			FilePackerManager.initPack();
            // m_resID holds every ID listed by the server, including packages already cached, so
            // each one is registered as a pack.
            for (int ii = 0; ii < m_resID.Count; ++ii)
            {
                DebugLog.Log(m_resID[ii]);
                FilePackerManager.addPack(PATH_PACKAGE.RESOURCE(m_resID[ii]));
            }
			// Set only after all packs are added; init set it to false so earlier loads used the
			// built-in assets.
			ResourceBinder.m_outsideFlag = true;
			m_phaseLoadResource = 1;
			break;

		case 1:
			// Goes back to FINISH, whose counter is now 1.
			m_phase = PHASE.FINISH;
			break;
		}
	}

	public void phaseFinish()
	{
		// FINISH is a hub: each step sends control to another phase that returns here. The counter
		// is advanced before leaving, so the next visit takes the next step. Nothing proceeds
		// while a fade is running.
		if( !SceneManager.checkFadeEnd() )
		{
			return;
		}
			
		switch( m_phaseFinish )
		{
		case 0:
			m_phase = PHASE.LOAD_RESOURCE;
			m_phaseFinish = 1;
			break;

		case 1:// ユーザ情報（セリフ、ミッション達成状況データ）
			m_phase = PHASE.COM_USERDATA; 
			m_phaseFinish = 2;
			break;

		case 2:// 倉庫情報
			m_phase = PHASE.COM_BOXDATA; 
			m_phaseFinish = 3;
			break;
		case 3://データ完成後（キャラデータを流し込む）
			// Step 3 does no work and only moves on to the telop request.
			m_phaseFinish = 4;
			break;
		
		case 4:// テロップ情報
			m_phase =  PHASE.COM_GETTELOP;
			m_phaseFinish = 5;
			break;

		case 5:
			if( !SceneManager.checkFadeOut() )
			{
				SceneManager.fade( SceneManager.FLOW.FADE_IN, 8 );
			}
			m_phaseFinish = 6;
			break;

		case 6:
			// Reached once any fade started in step 5 has ended, because of the check at the top.
			SceneManager.changeScene( new MenuHomeScene() );
			break;
		}
	}

	public void phaseComRegist() // UUID請求
	{
		switch( m_phaseComRegist )
		{
		case 0:
			// Sends the device and app fields plus the chosen name to createUser.php; a reply with
			// status 0 carries the new uuid, and any other status abandons entry and returns to
			// MenuHomeScene.
			m_stWWW = new StWWW();
			m_stWWW.addFieldPID();
			m_stWWW.addFieldOSV();
			m_stWWW.addFieldAPPV();
			m_stWWW.addFieldRESV();
			m_stWWW.addFieldMODEL();
			m_stWWW.addField("name", m_entryName );
			m_stWWW.setApiUrl("createUser.php");
            StWWWManager.add(m_stWWW);
			m_phaseComRegist++;
			break;
		
		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					m_entryUUID = json.GetField( "uuid" ).str;
					m_phaseComRegist++;
				}
				else
				{
					SceneManager.changeScene( new MenuHomeScene() );
				}
			}
			break;

		case 2:
			UserInfo.NAME = m_entryName;
			UserInfo.UUID = m_entryUUID;
			
			// Saved so that the next launch finds USER_NAME in phaseStart and logs in without
			// asking for a name.
			PlayerPrefs.SetString( "USER_NAME", m_entryName );
			PlayerPrefs.SetString( "UUID", m_entryUUID );
			PlayerPrefs.Save();
			
			m_phase = PHASE.COM_LOGIN;
			break;
		}
	}

	public void phaseComLogin()
	{
		switch( m_phaseComLogin )
		{
		case 0:
			m_stWWW = new StWWW();
			// Trades the UUID for the TUID that UserInfo and the following requests use.
			m_stWWW.addField("uuid", m_entryUUID );
			m_stWWW.setApiUrl("getTuid.php");
            StWWWManager.add(m_stWWW);

			m_phaseComLogin++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					m_entryTUID = json.GetField( "tuid" ).str;
					m_phaseComLogin++;
				}
				else
				{
					// ここからやり直しで失敗
					m_phaseComLogin = 100;
				}
			}
			break;

		case 2:
			UserInfo.TUID = m_entryTUID;
			m_phaseComLogin++;
			break;
			
		case 3:
			m_phase = PHASE.COM_MASTERDATA;
			break;
		}
	}

	
	public void phaseComJudgeVersion()
	{
		switch( m_phaseComJudgeVersion )
		{
		case 0:
			// Sends the platform, OS and app version fields. Either reply status moves on; a
			// non-zero one only logs the server's msg text. Control then returns to START.
			m_stWWW = new StWWW();
			m_stWWW.addFieldPID();
			m_stWWW.addFieldOSV();
			m_stWWW.addFieldAPPV();
			m_stWWW.setApiUrl("judgeVersion.php");
            StWWWManager.add(m_stWWW);

			m_phaseComJudgeVersion++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					m_phaseComJudgeVersion++;
				}
				else
				{
					JSONObject data = json.GetField("data");
					
					string text = json.GetField("msg").str;
					DebugLog.Log( text );
					
					m_phaseComJudgeVersion++;
				}
			}
			break;

		case 2:
			m_phase = PHASE.START;
			break;
		}
	}


	public void phaseComMasterData()
	{
		switch( m_phaseComMasterData )
		{
		case 0:
			// Two requests run in a row: getMasterVer.php returns the master data URL in mas_url,
			// and step 2 then downloads that URL directly.
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getMasterVer.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComMasterData++;
			break;
			
		case 1:
            // URL取得待ち
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
	                m_masterUrl = json.GetField("mas_url").str;
					m_phaseComMasterData++;
				}
				else
				{
					m_phaseComMasterData = 100;
				}
			}
			break;

        case 2:
            // 指定URLに変更しDL開始
            m_stWWW = new StWWW();
            // Set false for the raw download, whose body is read as text in step 3 rather than
            // through m_json.
            m_stWWW.m_jsonDataFlag = false;
            m_stWWW.setUrl(m_masterUrl);
            StWWWManager.add(m_stWWW);
            m_phaseComMasterData++;
            break;

        case 3:
            // マスターデータDL待ち
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
                // m_masterStr must be set before the thread starts because funcMasterDataCreate
                // reads it. LCViewController.m_connecting stays true until the thread reports
                // finished.
                m_masterStr = m_stWWW.m_www.text;
                m_stThread = new StThread();
                m_stThread.start(funcMasterDataCreate);
                m_phaseComMasterData++;
                LCViewController.m_connecting = true;
            }
            break;

        case 4:
            // スレッド終了待ち
            if (m_stThread.checkFinish())
            {
                m_stThread = null;
                // The resource check follows master data.
                m_phase = PHASE.COM_CHECKRESOURCE;
                LCViewController.m_connecting = false;
            }
            break;

		case 100:
			break;
		}
	}


	public void phaseComBoxData()
	{
		switch( m_phaseComBoxData )
		{
		case 0:
			// Four requests run in order: porters, riders, item box, then items. Each one starts
			// only after the previous reply had status 0, and each reply goes to its own
			// BoxManager builder.
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getPorter.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComBoxData++;
			break;
			
		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					BoxManager.createPorter( m_stWWW.m_json );
					m_phaseComBoxData++;
				}
				else
				{
					m_phaseComBoxData = 100;
				}
			}
			break;

		case 2:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getRider.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComBoxData++;
			break;
			
		case 3:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					BoxManager.createRider( m_stWWW.m_json );
					m_phaseComBoxData++;
				}
				else
				{
					m_phaseComBoxData = 100;
				}
			}
			break;

		case 4:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getItemBox.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComBoxData++;
			break;
			
		case 5:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					BoxManager.createItem( m_stWWW.m_json );
					m_phaseComBoxData++;
				}
				else
				{
					m_phaseComBoxData = 100;
				}
			}
			break;

		case 6:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getItems.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComBoxData++;
			break;
			
		case 7:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					BoxManager.createItemSp( m_stWWW.m_json );
					m_phaseComBoxData++;
				}
				else
				{
					m_phaseComBoxData = 100;
				}
			}
			break;
			
		case 8:
			// Returns to the FINISH hub, whose counter was set to 3 before coming here.
			m_phase = PHASE.FINISH;
			break;
		}
	}

	
	public void phaseComTeamData()
	{
		switch( m_phaseComTeamData )
		{
		case 0:
			m_stWWW = new StWWW();
			// Fetches team data for OrganaizationManager and returns to FINISH.
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getTeam.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComTeamData++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					OrganaizationManager.create( m_stWWW.m_json );
					m_phaseComTeamData++;
				}
				else
				{
					m_phaseComTeamData = 100;
				}
			}
			break;
			
		case 2:
			m_phase = PHASE.FINISH;
			break;
		}
	}
	
	
	public void phaseComUserData()
	{
		switch( m_phaseComUserData )
		{
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getUserData.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComUserData++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					// The same reply feeds both UserInfo and OrganaizationManager.
					UserInfo.createData( m_stWWW.m_json );
					OrganaizationManager.create( m_stWWW.m_json );
					m_phaseComUserData++;
				}
				else
				{
					m_phaseComUserData = 100;
				}
			}
			break;

		case 2:
			// Back to FINISH, whose counter 2 leads on to box data.
			m_phase = PHASE.FINISH;
			break;
		}
	}

	public void phaseComGetTerop()
	{
		switch( m_phaseComGetTelop )
		{
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.setApiUrl("getTelop.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComGetTelop++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				int sts = m_stWWW.m_jsonSts;
				if( sts == 0 )
				{
					// Telop data goes to TelopManager; FINISH then continues with its counter at
					// 5, the fade step.
					TelopManager.create( m_stWWW.m_json );
					m_phaseComGetTelop++;
				}
				else
				{
					m_phaseComGetTelop = 100;
				}
			}
			break;

		case 2:
			m_phase = PHASE.FINISH;
			break;
		}
	}

	public void phaseComCheckResource() // DL資材情報
	{
		switch( m_phaseComCheckResource )
		{
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addField("tuid", m_entryTUID );
			m_stWWW.addFieldPID();
			m_stWWW.addFieldAPPV();
			// Sends the TUID, platform and app version, with the resource version fixed at "00".
			m_stWWW.addField("resv", "00" );
			m_stWWW.setApiUrl("checkResource.php");
            StWWWManager.add(m_stWWW);
			
			m_phaseComCheckResource++;
			break;

		case 1:
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE )
			{
				JSONObject json = m_stWWW.m_json;
				int sts = m_stWWW.m_jsonSts;
				// Created for either status, so the later phases find a list, which is empty when
				// no entries are read.
				m_resData = new List<DLResourceData>();
				if( sts == 0 )
				{
					m_phaseComCheckResource++;
				}
				else
				{
					m_resAssetBundleData = new List<DLResourceData>();
					
					DLResourceData data = null;
					
					string resVer = json.GetField("res_ver").str;
					
					JSONObject ress  = json.GetField( "ress" );  // 対象資材ID
					JSONObject resUrl= json.GetField( "resUrl" );// 対象資材URL
					JSONObject types = json.GetField( "types" );  // 対象資材種別
					JSONObject vers  = json.GetField( "vers" );  // 対象資材バージョン
					JSONObject crcs  = json.GetField( "crcs" );  // 対象資材CRC
                    // ress, types, vers and crcs are parallel arrays read at the same index.
                    // resUrl is an object keyed by the ID as text: ID 12 reads resUrl["12"].
                    for (int ii = 0; ii < ress.Count; ++ii)
                    {
                        data = new DLResourceData();
						data.m_id = (int)ress[ii].n;
						data.m_type = (int)types[ii].n;
						data.m_ver = (int)vers[ii].n;
						data.m_crc = (int)crcs[ii].n;
						data.m_url = resUrl.GetField(""+data.m_id).str;
						
						// Types below 100 are package files handled by phaseComDownload; 100 and
						// above are kept apart in m_resAssetBundleData.
						if( data.m_type < 100 )
						{
							m_resData.Add( data );
                        }
						else
						{
							m_resAssetBundleData.Add( data );
						}

					}
					
					m_phaseComCheckResource++;
				}
			}
			break;

		case 2:
            // Taken before phaseComDownload drops cached entries, so m_resID keeps every listed
            // ID.
            m_resID = new List<int>();
            
            // ダウンロードしたもののIDをとっておく
            for (int ii = 0; ii < m_resData.Count; ++ii)
            {
                m_resID.Add(m_resData[ii].m_id);
            }

            m_phase = PHASE.COM_DOWNLOAD;
			break;
		}
	}

    public void phaseComDownload()
    {
	    switch( m_phaseComDownload )
	    {
	    case 0:
			// Compares the cache folder with the server list. The ID is padded to five digits, so
			// ID 12 gives Package00012.dat. A file whose name contains that for a listed ID has
			// the entry marked with m_dl 0; a file matching no listed ID is deleted.
			if (FileManager.checkDirectryCaches(FilePackerManager.RESOURCE_FOLDER))
			{
				string[] listFile = FileManager.getFileListDirectryCaches(FilePackerManager.RESOURCE_FOLDER);
				bool deleteFlag = false;
				for( int ii = 0; ii < listFile.Length; ++ii )
				{
					deleteFlag = true;
					// すでにDLしてるものなら、サーバ情報と比べDL状態を保持する
                    for (int jj = 0; jj < m_resData.Count; ++jj)
                    {
						if( listFile[ii].Contains( String.Format( "Package{0:00000}.dat", m_resData[jj].m_id ) ) )
						{
							deleteFlag = false;
							m_resData[jj].m_dl = 0;
							break;
						}
					}
					// 最新リソースにないものなら削除
					if( deleteFlag )
					{
						FileManager.deleteFile( listFile[ii] );
					}
				}
				m_phaseComDownload++;
			}
			else
			{
				m_phaseComDownload++;
			}
		    break;

		case 1:
			if( m_resData != null )
			{
				for( int ii = 0; ii < m_resData.Count; ++ii )
				{
					if( m_resData[ii].m_dl == 0 )
					{
						// Removing at ii shifts the next entry into ii, so ii is stepped back to
						// test that entry too.
						m_resData.RemoveAt( ii );
						--ii;
					}
				}
			}
			m_phaseComDownload++;
			break;
	    	
		case 2:
		    // ④すべてのファイルがダウンロード完了しているか判定！
			if( m_resData == null || m_resData.Count == 0 )
			{
				// With nothing left to download, control goes to FINISH with its counter still 0,
				// which leads to loading the packs.
				m_phase = PHASE.FINISH;
			}
			else
			{
				m_phaseComDownload++;
			}
			break;
	    	
		case 3:
			// Downloads the head of the list as raw bytes, with a 600-second timeout.
			m_stWWW = new StWWW();
			m_stWWW.m_jsonDataFlag = false;
			m_stWWW.m_timeOutSecond = 600;
			m_stWWW.setUrl( m_resData[0].m_url );
            StWWWManager.add(m_stWWW);
	    	
		    m_phaseComDownload++;
		    break;
	    
		case 4:
		    // ③ダウンロード！
		    if( m_stWWW.getState() == StWWW.STATE.COMPLETE ){
		    	FileManager.createDirectryCaches( FilePackerManager.RESOURCE_FOLDER );
		    	// Saved under the same PATH_PACKAGE.RESOURCE path that phaseLoadResource registers
		    	// as a pack.
		    	FileManager.saveByteDataCaches( PATH_PACKAGE.RESOURCE( m_resData[0].m_id ), m_stWWW.m_www.bytes );
		        m_phaseComDownload++;
		    }
		    break;

		case 5:
			// Drops the finished entry and loops back to step 2, so files are fetched one at a
			// time until the list is empty.
			m_resData.RemoveAt(0);
			m_phaseComDownload = 2;
			break;
	    }
    }
}
