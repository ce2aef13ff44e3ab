using UnityEngine;

public class GuestHomeScene : GameSceneBase {

	//	変数 --------------------
	public enum PHASE : int{
		START = 0,
		SELECT,
		COM_GETOPENUSER,
		COM_FRIEND_APPLY,
		COM_FRIEND_ACCEPT,
		COM_FRIEND_DECLINE,
		COM_FRIEND_RELEASE,
		COM_FRIEND_CANCEL,
		MAX,
	}
	
	private		TaskManager	m_taskMan;
	private		ListSceneManager.TYPE	m_listType;
	private		PHASE		m_phase;
	private		int			m_phaseStart;
	private		int			m_phaseSelect;
	private		int			m_phaseComGetOpenUser;
	private		int			m_phaseComFriendApply;
	private		int			m_phaseComFriendAccept;
	private		int			m_phaseComFriendDecline;
	private		int			m_phaseComFriendRelease;
	private		int			m_phaseComFriendCancel;
	private		bool		m_returnSceneFlag;

	private		string		m_openID;
	private		FriendData	m_fdata;

	private		TopBarObj		m_topBarObj;
	private		MenuButtonObj	m_friendButtonObj;
	private		MenuButtonObj	m_friendButton2Obj;

	private		StWWW		m_stWWW;
	private		PHASE		m_phaseFriendCom = PHASE.COM_FRIEND_ACCEPT;
	private		string		m_confirmStr = "";
	
	//	初期
	public GuestHomeScene(){
	}
	
	//	初期化
	public override void init(){
		//	リソースバインダのグループを読み込む
		ResourceBinder.setResourceGroup( "GuestHomeScene" );
		
		//	各パラメータ代入
        m_openID = GuestHomeSceneManager.m_openID;
        m_fdata = GuestHomeSceneManager.m_friendData;
		
		//	タスクマネージャ初期化(タイプ別)
		m_taskMan = new TaskManager( 6, 6 );

        HomeMenuBgObj homeMenuBgObj = null;
        homeMenuBgObj = new HomeMenuBgObj();
        homeMenuBgObj.setup();
        m_taskMan.addTail(homeMenuBgObj, 0, 0);

        m_topBarObj = new TopBarObj();
        m_topBarObj.setup();
        m_topBarObj.pageTitle(0);
        m_taskMan.addTail(m_topBarObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

		if(m_fdata != null) {	//	データ取得済みなら
			createObject();
		}
	}
	
	//	毎フレーム
	public override void exec(){
		GameMain.ortho();	//	正射影の切り替え
		
		switch( m_phase ){
		case PHASE.START:				phaseStart();				break;
		case PHASE.SELECT:				phaseSelect();				break;
		case PHASE.COM_GETOPENUSER:		phaseComGetOpenUser();		break;
		case PHASE.COM_FRIEND_APPLY:	phaseComFriendApply();		break;
		case PHASE.COM_FRIEND_ACCEPT:	phaseComFriendAccept();		break;
		case PHASE.COM_FRIEND_DECLINE:	phaseComFriendDecline();	break;
		case PHASE.COM_FRIEND_RELEASE:	phaseComFriendRelease();	break;
		case PHASE.COM_FRIEND_CANCEL:	phaseComFriendCancel();		break;
		}

		m_taskMan.execTask();
		
		//	シーン返還
		if(m_returnSceneFlag == true) {
			if(m_fdata != null) {
				GuestHomeSceneManager.m_returnFriend = m_fdata.m_frend;
			}
			SceneManager.returnScene();
		}
	}
	
	//	描画
	public override void draw(){
		m_taskMan.drawTask();

		m_taskMan.removeKillFlagTask();
	}
	
	//	終了
	public override void exit(){
		//	タスクマネージャ破棄
		m_taskMan = null;

		GuestHomeSceneManager.m_friendData = null;
		GuestHomeSceneManager.m_openID = null;
		
		//	リソースバインダのグループを破棄する
		ResourceBinder.deleteResourceGroup( "GuestHomeScene" );
		
		//	リソースバインダのキャッシュを削除
		ResourceBinder.clearCache();
	}

	//	---------------------------

	//	オブジェクト生成
	public void createObject() {
        //	ポータパネル生成
		MenuPRObj menuPRObj = new MenuPRObj();
		menuPRObj.setTransXYZ(448.0f, -176.0f, 0.0f);
		menuPRObj.setScaleXYZ(0.7f, 0.7f, 1.0f);
		menuPRObj.setup(m_fdata.m_pID, m_fdata.m_rID, true);
		m_taskMan.addTail(menuPRObj, (int)TaskCtrlMain.UP.NORMAL, (int)TaskCtrlMain.DRAW.NORMAL);

		TexObj texObj;

		//	ライダーアイコン
		texObj = new TexObj();
		texObj.load(PATH_TEX.DETAIL_RIDER(m_fdata.m_rID));
		texObj.setTransXYZ(114.0f, 24.0f, 0.0f);
		texObj.setScaleXYZ(0.64f, 0.64f, 1.0f);
		texObj.setCentering(true);
		m_taskMan.addTail(texObj, (int)TaskCtrlMain.UP.NORMAL, (int)TaskCtrlMain.DRAW.NORMAL);

		//	ポーターアイコン
		texObj = new TexObj();
		texObj.load(PATH_TEX.DETAIL_PORTER(m_fdata.m_pID));
		texObj.setTransXYZ(-256.0f, 24.0f, 0.0f);
		texObj.setScaleXYZ(0.64f, 0.64f, 1.0f);
		texObj.setCentering(true);
		m_taskMan.addTail(texObj, (int)TaskCtrlMain.UP.NORMAL, (int)TaskCtrlMain.DRAW.NORMAL);

        SS5AnimeObj ss5AnimeObj = null;
        FontObj fontObj = null;

        //  ユーザー名背景
        ss5AnimeObj = new SS5AnimeObj();
        ss5AnimeObj.load("Graphics/UI/anim/friend.bytes");
        ss5AnimeObj.changeSeq2(22, 0, false);
        ss5AnimeObj.setTransTopXYZ(0.0f, -52.0f, 0.0f);
        m_taskMan.addTail(ss5AnimeObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

        //  ユーザー名
        fontObj = new FontObj();
        fontObj.setTransXYZ(-88.0f, 2.0f, 0.0f);
		fontObj.setSize(24);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text(m_fdata.m_name);
        fontObj.setPlacement(FontObj.PLACE.CENTER);
        fontObj.setParentObj(ss5AnimeObj);
        m_taskMan.addTail(fontObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

        PorterData porterData = DatabaseManager.getPorter(m_fdata.m_pID);
		RiderData rData = DatabaseManager.getRider(m_fdata.m_rID);

        //  プロフィール背景
        ss5AnimeObj = new SS5AnimeObj();
        ss5AnimeObj.load("Graphics/UI/anim/friend.bytes");
        ss5AnimeObj.changeSeq2(23, 0, false);
        ss5AnimeObj.setTransBottomXYZ(0.0f, 64.0f, 0.0f);
        m_taskMan.addTail(ss5AnimeObj, (int)TaskCtrlMain.UP.NORMAL, (int)TaskCtrlMain.DRAW.NORMAL);

        //  ポーター名
        fontObj = new FontObj();
        fontObj.setTransXYZ(-216.0f, 28.0f, 0.0f);
		fontObj.setSize(23);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text(porterData.m_name);
        fontObj.setStrWidthLimit(400f);
        fontObj.setPlacement(FontObj.PLACE.LEFT);
        fontObj.setParentObj(ss5AnimeObj);
        m_taskMan.addTail(fontObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

        //  ライダー名
        fontObj = new FontObj();
        fontObj.setTransXYZ(-216.0f, -13.0f, 0.0f);
		fontObj.setSize(23);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text(rData.m_name);
        fontObj.setStrWidthLimit(400f);
        fontObj.setPlacement(FontObj.PLACE.LEFT);
        fontObj.setParentObj(ss5AnimeObj);
        m_taskMan.addTail(fontObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

		//	KP表記
		int setKp = (DatabaseManager.getKpPorter(m_fdata.m_pID, m_fdata.m_pLevel, m_fdata.m_pKpAdd) + DatabaseManager.getKpRider(m_fdata.m_rID, m_fdata.m_rLevel, m_fdata.m_rKpAdd));
		float setSpeed = (float)DatabaseManager.getSpeedPorter(m_fdata.m_pID, m_fdata.m_pLevel, m_fdata.m_pSpdAdd) / 100.0f;
		
		fontObj = new FontObj();
        fontObj.setTransXYZ(208.0f, 18.0f, 0.0f);
		fontObj.setSize(20);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text(setKp.ToString());
        fontObj.setPlacement(FontObj.PLACE.LEFT);
        fontObj.setParentObj(ss5AnimeObj);
        m_taskMan.addTail(fontObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
		
		//	速度表記
		fontObj = new FontObj();
        fontObj.setTransXYZ(208.0f, -24.0f, 0.0f);
		fontObj.setSize(20);
		fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		fontObj.text(setSpeed.ToString("0.00"));
        fontObj.setPlacement(FontObj.PLACE.LEFT);
        fontObj.setParentObj(ss5AnimeObj);
        m_taskMan.addTail(fontObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);

		//	ペアガチャボタン生成
		MenuButtonObj menuBtnObj = null;
        menuBtnObj = new MenuButtonObj();
        menuBtnObj.load("Graphics/UI/anim/friend.bytes");
        menuBtnObj.setTransBottomXYZ(468.0f, 66.0f, 0.0f);
        menuBtnObj.changeSeq2(24, 0);
        menuBtnObj.setSize(176.0f, 80.0f);
		menuBtnObj.regist("ペアガチャ");
        m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
        
        updataFriendButton();
	}

	public void updataFriendButton() {
        //  前回作ったボタンは削除
		if(m_friendButtonObj != null) {
			m_friendButtonObj.registOut();
			m_friendButtonObj.kill();
			m_friendButtonObj = null;
		}
		if(m_friendButton2Obj != null) {
			m_friendButton2Obj.registOut();
			m_friendButton2Obj.kill();
			m_friendButton2Obj = null;
		}

		MenuButtonObj menuBtnObj = null;
        //	現在のフレンド状態	0:フレンドじゃない 1:フレンド 2:申請中 3:承認待ち
		if(m_fdata.m_frend == 0) {
			//	フレンド申請ボタン生成
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/UI/anim/friend.bytes");
            menuBtnObj.setTransBottomXYZ(-468.0f, 66.0f, 0.0f);
            menuBtnObj.changeSeq2(25, 0);
            menuBtnObj.setSize(176.0f, 80.0f);
			menuBtnObj.regist("フレンド申請");
            m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
			m_friendButtonObj = menuBtnObj;
		}else if(m_fdata.m_frend == 1) {
			//	フレンド解除ボタン生成
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/UI/anim/friend.bytes");
            menuBtnObj.setTransBottomXYZ(-468.0f, 66.0f, 0.0f);
            menuBtnObj.changeSeq2(26, 0);
            menuBtnObj.setSize(176.0f, 80.0f);
			menuBtnObj.regist("フレンド解除");
            m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
			m_friendButtonObj = menuBtnObj;
		}else if(m_fdata.m_frend == 2) {
			//	フレンド取り消しボタン生成
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/UI/anim/friend.bytes");
            menuBtnObj.setTransBottomXYZ(-468.0f, 66.0f, 0.0f);
            menuBtnObj.changeSeq2(17, 0);
            menuBtnObj.setSize(176.0f, 80.0f);
			menuBtnObj.regist("フレンド取り消し");
            m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
			m_friendButtonObj = menuBtnObj;
		}else if(m_fdata.m_frend == 3) {
			//	フレンド承認ボタン生成
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/UI/anim/friend.bytes");
            menuBtnObj.setTransBottomXYZ(-468.0f, 100.0f, 0.0f);
            menuBtnObj.changeSeq2(16, 0);
            menuBtnObj.setSize(176.0f, 64.0f);
			menuBtnObj.regist("フレンド承認");
            m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
			m_friendButtonObj = menuBtnObj;
			//	フレンド拒否ボタン生成
            menuBtnObj = new MenuButtonObj();
            menuBtnObj.load("Graphics/UI/anim/friend.bytes");
            menuBtnObj.setTransBottomXYZ(-468.0f, 32.0f, 0.0f);
            menuBtnObj.changeSeq2(15, 0);
            menuBtnObj.setSize(176.0f, 64.0f);
			menuBtnObj.regist("フレンド拒否");
            m_taskMan.addTail(menuBtnObj, (int)TaskCtrlMain.UP.OVER, (int)TaskCtrlMain.DRAW.OVER);
            m_friendButton2Obj = menuBtnObj;
		}
	}

	//	フェイズスタート
	public void phaseStart(){
		//	処理開始待ち
		if( SceneManager.checkFadeEnd() == false )	{ return; }
		
		switch( m_phaseStart ){
		case 0:
			
			if(m_openID != null) {	//	openIDが渡されていればフレンドデータの取得から
				m_phaseStart = 10;
				break;
			}
			
			//	フェードイン
			SceneManager.fade( (int)SceneManager.FADE_TASK.FADE_NORMAL_IN, 8 );
			++m_phaseStart;
			break;
		case 1:
			
			//	フレンド選択へ
			m_phase = PHASE.SELECT;
			break;
			
		case 10:
			//	フレンド取得通信
			m_phase = PHASE.COM_GETOPENUSER;
			++m_phaseStart;
			break;
		case 11:
			//	オブジェクト生成
			createObject();
			
			//	フェードイン
			SceneManager.fade( (int)SceneManager.FADE_TASK.FADE_NORMAL_IN, 8 );
			++m_phaseStart;
			break;
		case 12:
			
			//	フレンド選択へ
			m_phase = PHASE.SELECT;
			break;
		}
	}
	
	//	フェイズ選択
	public void phaseSelect(){
		//	処理開始待ち
		if( SceneManager.checkFadeEnd() == false )	{ return; }
		
		switch( m_phaseSelect ){
		case 0:
			
			if(ButtonManager.checkPressKey("戻る", true) == true) {	//	戻る
				m_phaseSelect = 10;
				
			}else if(ButtonManager.checkPressKey("ペアガチャ", true) == true) {	//	ペアガチャ
				m_phaseSelect = 20;
				
			}else if(ButtonManager.checkPressKey("フレンド申請", true) == true) {	//	フレンド申請
				m_confirmStr = m_fdata.m_name + "さんに\n";
				m_confirmStr = m_confirmStr + "フレンド申請しますか?";
				m_phaseFriendCom = PHASE.COM_FRIEND_APPLY;
				m_phaseSelect = 50;
				
			}else if(ButtonManager.checkPressKey("フレンド解除", true) == true) {	//	フレンド解除
				m_confirmStr = m_fdata.m_name + "さんとの\n";
				m_confirmStr = m_confirmStr + "フレンド登録を解除しますか?";
				m_phaseFriendCom = PHASE.COM_FRIEND_RELEASE;
				m_phaseSelect = 50;
				
			}else if(ButtonManager.checkPressKey("フレンド承認", true) == true) {	//	フレンド承認
				m_confirmStr = m_fdata.m_name + "さんからの\n";
				m_confirmStr = m_confirmStr + "申請を承認しますか?";
				m_phaseFriendCom = PHASE.COM_FRIEND_ACCEPT;
				m_phaseSelect = 50;
				
			}else if(ButtonManager.checkPressKey("フレンド拒否", true) == true) {	//	フレンド拒否
				m_confirmStr = m_fdata.m_name + "さんからの\n";
				m_confirmStr = m_confirmStr + "申請を拒否しますか?";
				m_phaseFriendCom = PHASE.COM_FRIEND_DECLINE;
				m_phaseSelect = 50;
				
			}else if(ButtonManager.checkPressKey("フレンド取り消し", true) == true) {	//	フレンド取り消し
				m_confirmStr = m_fdata.m_name + "さんへの\n";
				m_confirmStr = m_confirmStr + "申請を取り消しますか?";
				m_phaseFriendCom = PHASE.COM_FRIEND_CANCEL;
				m_phaseSelect = 50;
				
			}
			break;
			
		case 10:
			//	フェードアウト
			SceneManager.fade( (int)SceneManager.FADE_TASK.FADE_NORMAL_OUT, 8 );
			++m_phaseSelect;
			break;
		case 11:
			//	シーンを戻す
			m_returnSceneFlag = true;
			SceneManager.fade( (int)SceneManager.FADE_TASK.FADE_NORMAL_IN, 8 );
			break;

		case 20:
			//	フェードアウト
			SceneManager.fade( (int)SceneManager.FADE_TASK.FADE_NORMAL_OUT, 8 );
			++m_phaseSelect;
			break;
		case 21:
			//	ペアガチャ呼び出し
			GachaSceneManager.setPairGachaFriend(m_fdata);

			SceneManager.changeScene(new GachaScene());
			break;
			
		case 50:
			//	ボタン押下ブロック
			ButtonManager.sleepAll(true);

			//	確認メッセージ開ける
			CommonWindowController.open(CommonWindowObj.TYPE.DC, m_confirmStr, null);
			++m_phaseSelect;
			break;
		case 51:
			if(ButtonManager.checkPressKey("基本決定", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				++m_phaseSelect;
				
			}else if(ButtonManager.checkPressKey("基本キャンセル", true) == true) {	//	キャンセル
				//	メッセージを閉じる
				CommonWindowController.close();
				//	ボタン押下ブロック解除
				ButtonManager.sleepAll(false);
				m_phaseSelect = 0;
				
			}
			break;
		case 52:
			m_phase = m_phaseFriendCom;
			++m_phaseSelect;
			break;
		case 53:
			//	ボタン押下ブロック解除
			ButtonManager.sleepAll(false);

			//	ボタン状態更新
			updataFriendButton();
				
			m_phaseSelect = 0;
			break;
		}
	}
	
    //	通信：フレンド（openID）を取得する
    public void phaseComGetOpenUser() {
        switch(m_phaseComGetOpenUser) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
            m_stWWW.addField("ouid", m_openID);
            m_stWWW.setApiUrl("getOpenUser.php");
            StWWWManager.add(m_stWWW);
            m_phaseComGetOpenUser++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComGetOpenUser = 100;
                    break;
                }

                m_fdata = new FriendData();

                m_fdata.m_name          = json.GetField("name").str;
                m_fdata.m_openID        = uint.Parse(m_openID);

                m_fdata.m_rank          = (int)json.GetField("rank").n;

                m_fdata.m_rID           = (int)json.GetField("r_id").n;
                m_fdata.m_rLevel        = (int)json.GetField("r_level").n;
                m_fdata.m_rAbility      = (int)json.GetField("r_abi").n;
                m_fdata.m_rSkillLevel   = (int)json.GetField("r_sklv").n;
                m_fdata.m_rKpAdd        = (int)json.GetField("r_kpa").n;
                m_fdata.m_rItemSlot     = (int)json.GetField("r_item").n;

                m_fdata.m_pID           = (int)json.GetField("p_id").n;
                m_fdata.m_pLevel        = (int)json.GetField("p_level").n;
                m_fdata.m_pAbility      = (int)json.GetField("p_abi").n;
                m_fdata.m_pSpdAdd       = (int)json.GetField("p_spa").n;
                m_fdata.m_pKpAdd        = (int)json.GetField("p_kpa").n;
                m_fdata.m_pItemSlot     = (int)json.GetField("p_item").n;
                
                m_fdata.m_date          = (long)json.GetField("lastlogin").n;

				m_fdata.m_frend			= (int)json.GetField("stat").n;

				m_phaseComGetOpenUser++;
            }
            break;
        case 2: //  ＿終了
			m_phaseComGetOpenUser = 0;
			m_phase = PHASE.START;
            break;

        case 100:   //  エラー表示
            string msg = null;
            switch(m_stWWW.m_jsonSts) {
            case 400:   //  TUIDがない
                msg = "IDが入力されていません。";
                break;
            case 403:   //  自分のopenIDが返ってきた
                msg = "自分のIDが入力されています。";
                break;
            default:    //  openIDがなくてJSONが帰ってこなかった
                msg = "入力されたIDのユーザーは見つかりませんでした。";
                break;
            }
            CommonWindowController.open(CommonWindowObj.TYPE.OK, msg, null);
            m_phaseComGetOpenUser++;
            break;
        case 101:
            if(ButtonManager.checkPressKey("基本OK", true) == true) {   //  決定
                CommonWindowController.close();
                m_phaseComGetOpenUser++;
                SceneManager.fade((int)SceneManager.FADE_TASK.FADE_NORMAL_IN, 8);
                m_returnSceneFlag = true;
            }
            break;
        }
    }

	//	通信：フレンド申請
    public void phaseComFriendApply() {
        switch(m_phaseComFriendApply) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_fdata.m_openID.ToString());
            m_stWWW.setApiUrl("friendApply.php");
            StWWWManager.add(m_stWWW);
            m_phaseComFriendApply++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComFriendApply = 100;
                    break;
                }
                m_phaseComFriendApply++;
            }
            break;
        case 2: //  ＿確認メッセージ開ける
            CommonWindowController.open(CommonWindowObj.TYPE.OK, "申請しました。", null);
            m_phaseComFriendApply++;
            break;
        case 3:
            if(ButtonManager.checkPressKey("基本OK", true) == true) {   //  決定
                //	メッセージを閉じる
                CommonWindowController.close();
				m_phaseComFriendApply = 0;
				if(m_friendButtonObj != null) {
					m_friendButtonObj.registOut();
					m_friendButtonObj.kill();
					m_friendButtonObj = null;
				}
				m_fdata.m_frend = 2;
                m_phase = PHASE.SELECT;
            }
            break;

        case 100:   //  エラー表示
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComFriendApply++;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendApply = 0;
				m_phase = PHASE.SELECT;
			}
			break;
        }
    }

	//	通信：フレンド承認
	public void phaseComFriendAccept() {
		switch(m_phaseComFriendAccept) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_fdata.m_openID.ToString());
            m_stWWW.setApiUrl("friendAccept.php");
            StWWWManager.add(m_stWWW);
            m_phaseComFriendAccept++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComFriendAccept = 100;
                    break;
                }
				m_phaseComFriendAccept = 10;

				//	UI用ステータスをフレンド中に変更
				m_fdata.m_frend = 1;
            }
            break;
        case 2:
			break;

		case 10:	//	成功メッセージ
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "申請を承認しました。", null);
			m_phaseComFriendAccept++;
			break;
		case 11:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendAccept = 0;

                m_phase = PHASE.SELECT;
			}
			break;

        case 100:   //  エラー表示
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComFriendAccept++;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendAccept = 0;
				m_phase = PHASE.SELECT;
			}
			break;
        }
	}

	//	通信：フレンド拒否
	public void phaseComFriendDecline() {
		switch(m_phaseComFriendDecline) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_fdata.m_openID.ToString());
            m_stWWW.setApiUrl("friendDecline.php");
            StWWWManager.add(m_stWWW);
            m_phaseComFriendDecline++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComFriendDecline = 100;
                    break;
                }
				m_phaseComFriendDecline = 10;

				m_fdata.m_frend = 0;
            }
            break;
        case 2:
			break;

		case 10:	//	成功メッセージ
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "申請を拒否しました。", null);
			m_phaseComFriendDecline++;
			break;
		case 11:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendDecline = 0;
                m_phase = PHASE.SELECT;
			}
			break;

        case 100:   //  エラー表示
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComFriendDecline++;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendDecline = 0;
				m_phase = PHASE.SELECT;
			}
			break;
        }
	}

	//	通信：フレンド解除
	public void phaseComFriendRelease() {
		switch(m_phaseComFriendRelease) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_fdata.m_openID.ToString());
            m_stWWW.setApiUrl("friendRelease.php");
            StWWWManager.add(m_stWWW);
            m_phaseComFriendRelease++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComFriendRelease = 100;
                    break;
                }
				m_phaseComFriendRelease = 10;

				m_fdata.m_frend = 0;
            }
            break;
        case 2:
			break;

		case 10:	//	成功メッセージ
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "フレンド登録を解除しました。", null);
			m_phaseComFriendRelease++;
			break;
		case 11:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendRelease = 0;
                m_phase = PHASE.SELECT;
			}
			break;

        case 100:   //  エラー表示
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComFriendRelease++;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendRelease = 0;
				m_phase = PHASE.SELECT;
			}
			break;
        }
	}

	//	通信：フレンド申請取り消し
	public void phaseComFriendCancel() {
		switch(m_phaseComFriendCancel) {
        case 0: //  _API呼び出し①
            m_stWWW = new StWWW();
            m_stWWW.addFieldTUID();
			m_stWWW.addField("ouid", m_fdata.m_openID.ToString());
            m_stWWW.setApiUrl("friendCancel.php");
            StWWWManager.add(m_stWWW);
            m_phaseComFriendCancel++;
            break;
        case 1: //  ＿通信待ち
            if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
                JSONObject json = (JSONObject)m_stWWW.m_json;
                int status = m_stWWW.m_jsonSts;
                if(status != 0) {
                    m_phaseComFriendCancel = 100;
                    break;
                }
				m_phaseComFriendCancel = 10;

				m_fdata.m_frend = 0;
            }
            break;
        case 2:
			break;

		case 10:	//	成功メッセージ
			CommonWindowController.open(CommonWindowObj.TYPE.OK, "申請を取り消しました。", null);
			m_phaseComFriendCancel++;
			break;
		case 11:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendCancel = 0;
                m_phase = PHASE.SELECT;
			}
			break;

        case 100:   //  エラー表示
			CommonWindowController.open(CommonWindowObj.TYPE.OK, m_stWWW.m_error, null);
			m_phaseComFriendCancel++;
			break;
		case 101:
			if(ButtonManager.checkPressKey("基本OK", true) == true) {	//	決定
				//	メッセージを閉じる
				CommonWindowController.close();
				m_phaseComFriendCancel = 0;
				m_phase = PHASE.SELECT;
			}
			break;
        }
	}

}
