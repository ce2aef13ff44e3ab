/// <summary>
/// アイテム強化演出
/// </summary>
public class PerformancePowerUpScene : GameSceneBase
{
	///描画順
	private enum DRAW_ORDER
	{
		BG ,						// 背景本体
		OBJ , 						// 演出アニメ
		SKIP ,						// スキップボタン

		MAX
	} ;

	// フェーズ作成時に使ってない（作ったつもりで作ってないフェーズがある）場合にこのenumでエラーが起こる、と過去の俺が教えてくれている。
	// フェーズ追加は下のenumの値を使うように。
	/// 処理順
	private enum EXEC_ORDER
	{
		BG ,						// 背景本体
		OBJ , 						// 演出アニメ
		SKIP ,						// スキップボタン

		MAX
	} ;

	/// <summary>
	/// フェーズ
	/// </summary> 
	public enum PHASE
	{
		START ,

		MAX
	} ;

	private TaskManager			m_taskMan ;				// タスクマネージャ
	private PHASE				m_phase ;				// フェーズ
	/// <summary>
	/// Step counter for the phaseStart state machine, not a frame count. init seeds it with 0, 10
	/// or 20 according to the performance type. Every path then reaches step 30 and ends at 35.
	/// </summary>
	private int					m_phaseStart;			// フェーズ開始フレーム
	private bool				m_returnSceneFlag;		// シーンから抜けてよいフラグ

	private SS5PerformanceAnimeObj	m_performanceObj;	// 演出アニメ
	private SS5PerformanceAnimeObj	m_mojiObj;			// 演出文字アニメ
	private MenuButtonObj		m_skipObj;				// スキップボタン
	private CommonWindowObj		m_cWindowObj;			// 共通ウィンドウ

	/// <summary>
	/// 初期化
	/// </summary>
	public override void init() 
	{	
		// シーン名キーセット
		m_sceneKey			= "強化演出";
		
		// リソースグループセットアップ
		ResourceBinder.setResourceGroup("PerformancePowerUpScene") ;

		// The execution and draw slot counts come from the MAX members, so a new order needs its
		// enum entry placed before MAX.
		m_taskMan			= new TaskManager(( int )EXEC_ORDER.MAX , ( int )DRAW_ORDER.MAX) ; 
		// The task manager calls this per draw order, which lets the SKIP slot switch resources
		// before it is drawn.
		m_taskMan.m_drawCallBack = drawCallBack ;

		// 背景タスク
		
		TexObj backTask = new TexObj() ;
		backTask.load( PATH_TEX.MENU_BG( 2 ));
		backTask.setTransXYZ( 0.0f , 0.0f , 50.0f ) ;
		backTask.setCentering( true );
		
		m_taskMan.addTail( backTask , ( int )EXEC_ORDER.BG , ( int )DRAW_ORDER.BG ) ;
		
		// 演出アニメ設定
		SS5PerformanceAnimeObj performanceObj	= new SS5PerformanceAnimeObj();

		performanceObj.load("Graphics/effect_str/anim/powerup_move.bytes");

		// テクスチャを設定する
		performanceObj.setTexturePath( 0, PATH_TEX.DETAIL( PowerUpSceneManager.m_targetID ) );
		// Texture slot 0 holds the target's detail image, and slots 1 upward hold one icon per
		// material in list order.
		for ( int i = 0; i < PowerUpSceneManager.m_materialIDList.Count; i++ )
		{
			performanceObj.setTexturePath( i + 1, PATH_TEX.ICON( PowerUpSceneManager.m_materialIDList[ i ] ) );
		}

		performanceObj.setTransXYZ( 0.0f , 0.0f , 0.0f );

		// The sequence index follows the material count; for example, three materials select
		// sequence 2.
		performanceObj.changeSeq( PowerUpSceneManager.m_materialIDList.Count - 1 , false ) ;
		performanceObj.setUVSqueezeFlag( true , 1.0f) ;

		m_taskMan.addTail( performanceObj , ( int )EXEC_ORDER.OBJ , ( int )DRAW_ORDER.OBJ ) ;
		m_performanceObj = performanceObj;

		m_performanceObj.setLoopType(1u);

		// 　表示するアニメによって、開始フェーズを変化させる
		if (PowerUpSceneManager.m_performanceType == (int)PowerUpDef.PERFORMANCE.MATERIAL)
		{
			// 強化素材にして選んだとき
			m_performanceObj.changeSeq(PowerUpSceneManager.m_materialIDList.Count - 1, false);
			m_performanceObj.setLoopType(1u);
			// Each branch chooses where phaseStart begins: 0 for MATERIAL, 10 for BASE and 20 for
			// RESULT. Any other type leaves the field at its default of 0, which runs the MATERIAL
			// steps.
			m_phaseStart = 0;
		}
		else if (PowerUpSceneManager.m_performanceType == (int)PowerUpDef.PERFORMANCE.BASE)
		{
			// 強化実行を押した時の土台の時
			m_performanceObj.changeSeq(11, false);
			m_performanceObj.setLoopType(1u);
			m_phaseStart = 10;
		}
		else if (PowerUpSceneManager.m_performanceType == (int)PowerUpDef.PERFORMANCE.RESULT)
		{
			// 強化実行を押した時の素材の時
			m_performanceObj.changeSeq(PowerUpSceneManager.m_materialIDList.Count - 1, false);
			m_performanceObj.setLoopType(1u);
			m_phaseStart = 20;
		}

		// スキップボタンの設定
		MenuButtonObj	skipObj = new MenuButtonObj();

		skipObj.load( "Graphics/effect_str/anim/powerup_skip.bytes" ) ;
		skipObj.setTransTopXYZ( 400.0f, -80.0f , 0.0f ) ;
		skipObj.changeSeq( 0 ) ;
		skipObj.setSize( 192.0f, 80.0f ) ;
		
		// This name is the key phaseStart polls through ButtonManager.checkPressKey to detect
		// skips.
		skipObj.regist( "スキップ" ) ;

		m_taskMan.addTail( skipObj , ( int )EXEC_ORDER.SKIP , ( int )DRAW_ORDER.SKIP ) ;

		m_skipObj = skipObj;

		// チュートリアル関連
		if( TutorialManager.checkExecMain() )
		{
			// 押せないようにして置く
			m_skipObj.setSkipFlag( true );
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void exec() 
	{
		GameMain.ortho() ;
		// フェーズ別での処理
		switch (m_phase)
		{
			case PHASE.START   :
				phaseStart();
				break ;
		}

		// Tasks run after the phase step, so sequence changes and new objects from this frame
		// execute at once.
		m_taskMan.execTask( ) ;

		if (m_returnSceneFlag)
		{
			// This keeps being called on every frame after step 35 sets the flag, because nothing
			// clears the flag again.
			SceneManager.returnScene();
		}

	}

	/// <summary>
	/// 描画
	/// </summary>
	public override void draw()
	{
		m_taskMan.drawTask() ;
		// Tasks are removed only after drawing, so an object killed during exec is still drawn in
		// that frame.
		m_taskMan.removeKillFlagTask() ;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void exit()
	{	
		m_taskMan			= null ;		// タスクマネージャ

		// リソースの多重取得を防ぐ為
		// シーン専用のリソースグループはここで消す
		// 消す際はWarningが出ていただろうが気にしなくていい
		ResourceBinder.deleteResourceGroup("PerformancePowerUpScene") ;
		ResourceBinder.clearCache() ;//使用の有無に関係なくキャッシュを削除

	}

	/// <summary>
	/// This sets up the scene's resource group again, using the same call init makes.
	/// </summary>
	public override void restoreProc()
	{  
		// リソースグループセットアップ
		ResourceBinder.setResourceGroup("PerformancePowerUpScene") ;
	}


	/// <summary>
	/// ドロコール
	/// </summary>
	public void drawCallBack( int order )
	{
		switch( order )
		{
			case ( int )DRAW_ORDER.BG			:
				break ;
			
			case ( int )DRAW_ORDER.OBJ			:
				break ;
			
			// 以降はフェードアウトしてほしくないので、共通リソースに変えておく
			case ( int )DRAW_ORDER.SKIP			:
							ResourceBinder.resetCurrent( ) ;
				break ;

		}
	}

	/// <summary>
	/// フェーズ開始
	/// </summary>
	public void phaseStart() 
	{
		// フェード処理
		// フラグの初期化はフェードが終わってからにしておく
		// フェードの処理中に次のフェーズに遷移してはいけない
		if (SceneManager.checkFadeEnd() == false)
		{
			// While any fade runs, no step advances. A step that starts a fade therefore holds the
			// next step until the fade finishes.
			return;
		}

		switch (m_phaseStart)
		{
			case 0:	// フェードイン開始
				SceneManager.fade(SceneManager.FADE_TYPE.IN, 8);
				++m_phaseStart;
				break;
			case 1:	// 映像１待機
				if (ButtonManager.checkPressKey("スキップ", true))
				{
					// Skipping during the first clip jumps to step 4, which bypasses the second
					// clip entirely.
					m_phaseStart = 4;
				}
				else if (m_performanceObj.checkAnimEnd())
				{
					++m_phaseStart;
				}
				break;
			case 2:	// 映像２開始
				// Sequence 10 is the second clip of the MATERIAL path.
				m_performanceObj.changeSeq(10, false);
				m_performanceObj.setLoopType(1u);

				++m_phaseStart;
				break;
			case 3:	// 映像２待機
				if (ButtonManager.checkPressKey("スキップ", true))
				{
					++m_phaseStart;
				}
				else if (m_performanceObj.checkAnimEnd())
				{
					++m_phaseStart;
				}
				break;
			case 4: // スキップボタンを開放
				m_skipObj.kill();
				m_skipObj = null;

				SceneManager.setFade(1.0f, 1.0f, 1.0f, 1.0f);

				// Every skip-release step jumps to 30, the shared result section.
				m_phaseStart = 30;
				break;
			case 10:	// フェードイン開始
				SceneManager.fade(SceneManager.FADE_TYPE.IN, 8);
				++m_phaseStart;
				break;
			case 11:	// 映像１待機
				if (ButtonManager.checkPressKey("スキップ", true))
				{
					// Skipping and the clip ending both lead to step 12, so the BASE path plays
					// only one clip.
					m_phaseStart = 12;
				}
				else if (m_performanceObj.checkAnimEnd())
				{
					++m_phaseStart;
				}
				break;
			case 12: // スキップボタンを開放
				m_skipObj.kill();
				m_skipObj = null;

				SceneManager.setFade(1.0f, 1.0f, 1.0f, 1.0f);

				m_phaseStart = 30;
				break;
			case 20:	// フェードイン開始
				SceneManager.fade(SceneManager.FADE_TYPE.IN, 8);
				++m_phaseStart;
				break;
			case 21:	// 映像１待機
				if (ButtonManager.checkPressKey("スキップ", true))
				{
					// Skipping here goes straight to step 24, which starts its own white-out
					// before the result loads.
					m_phaseStart = 24;
				}
				else if (m_performanceObj.checkAnimEnd())
				{
					// The skip button is disabled while the white-out runs, and step 22 enables it
					// again.
					m_skipObj.setSkipFlag( true );

					// Because of the fade check at the top, step 22 waits until this white-out
					// completes.
					SceneManager.fade( SceneManager.FADE_TYPE.WHITE_OUT , 15 );
					++m_phaseStart;
				}
				break;
			case 22:	// 映像２開始
				// Sequence 11 is the second clip of the RESULT path; the BASE path also starts
				// with it.
				m_performanceObj.changeSeq(11, false);
				m_performanceObj.setLoopType(1u);

				m_skipObj.setSkipFlag( false );

				SceneManager.fade( SceneManager.FADE_TYPE.WHITE_IN , 15 );
				++m_phaseStart;
				break;
			case 23:	// 映像２待機
				if (ButtonManager.checkPressKey("スキップ", true))
				{
					++m_phaseStart;
				}
				else if (m_performanceObj.checkAnimEnd())
				{
					++m_phaseStart;
				}
				break;
			case 24: // スキップボタンを開放
				SceneManager.fade( SceneManager.FADE_TYPE.WHITE_OUT , 15 );

				m_skipObj.kill();
				m_skipObj = null;

				m_phaseStart = 30;
				break;
			case 30: // 新しい演出ファイルを読み込む
				
				// 演出アニメ設定
				m_performanceObj.kill();
				// The first animation object is killed and replaced by a fresh one that loads the
				// result file, rather than being reused.
				m_performanceObj = null;

				m_performanceObj	= new SS5PerformanceAnimeObj() ;

				m_performanceObj.load( "Graphics/effect_str/anim/powerup_result.bytes" ) ;

				// テクスチャを設定する
				m_performanceObj.setTexturePath( 0, PATH_TEX.DETAIL( PowerUpSceneManager.m_targetID ) ) ;
				m_performanceObj.setTransXYZ( 0.0f , 0.0f , 0.0f ) ;

				// m_performanceSuccess picks the result sequence directly.
				m_performanceObj.changeSeq( PowerUpSceneManager.m_performanceSuccess , false ) ;
				m_performanceObj.setUVSqueezeFlag( true , 1.0f) ;

				m_taskMan.addTail( m_performanceObj , ( int )EXEC_ORDER.OBJ , ( int )DRAW_ORDER.OBJ ) ;

				// Step 31 waits for this 30-step white-in to finish before it creates the text
				// animation.
				SceneManager.fade( SceneManager.FADE_TYPE.WHITE_IN , 30 );

				++m_phaseStart;
				break;
			case 31:

				// 文字表示用のやつ
				m_mojiObj			= new SS5PerformanceAnimeObj() ;

				m_mojiObj.load( "Graphics/effect_str/anim/powerup_moji.bytes" ) ;

				m_mojiObj.setTransXYZ( 0.0f , -224.0f , 0.0f ) ;

				// Each success value owns two text sequences. For a success of 1, sequence 2 plays
				// first and step 32 switches to sequence 3.
				m_mojiObj.changeSeq( PowerUpSceneManager.m_performanceSuccess * 2 , false ) ;
				m_mojiObj.setUVSqueezeFlag( true , 1.0f ) ;
				m_taskMan.addTail( m_mojiObj , ( int )EXEC_ORDER.OBJ , ( int )DRAW_ORDER.OBJ ) ;

				m_mojiObj.setLoopType(1u);
				
				++m_phaseStart;
				break;
			case 32:	// 映像２待機
				// The second text sequence is started but not waited on, and step 33 waits for a
				// touch.
				if ( m_mojiObj.checkAnimEnd())
				{
					m_mojiObj.changeSeq(PowerUpSceneManager.m_performanceSuccess * 2 + 1, false);
					++m_phaseStart;
				}
				break;
			case 33:	// triggerされて次に進むか、
				// Only touch index 0 is checked, and the step advances on its trigger.
				if( StTouch.getTrigger( 0 ) )
				{
					++m_phaseStart;
				}
				break;
			case 34: // フェードアウト開始
				SceneManager.fade(SceneManager.FADE_TYPE.OUT, 8);
				++m_phaseStart;
				break;
			case 35: // おわり
				// The step counter stays at 35, so this step repeats on later frames.
				m_returnSceneFlag = true;
				break;
		}
	}
}
