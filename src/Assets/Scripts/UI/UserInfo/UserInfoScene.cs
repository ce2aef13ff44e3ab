//--------------------------------------------
// ユーザー情報シーン
//--------------------------------------------
public class UserInfoScene : GameSceneBase
{
	/// <summary>
	/// START only fades in; SELECT only handles the back button.
	/// </summary>
	public enum PHASE
	{
		START,
		SELECT,
	}

	private TaskManager	m_taskMan;
	private PHASE		m_phase;
	/// <summary>
	/// Step counters inside each phase, starting at 0.
	/// </summary>
	private int			m_phaseStart;
	private int			m_phaseSelect;

	public override void init()
	{
		m_sceneKey = "ユーザー情報";
		SceneManager.setFade( 0, 0, 0, 1 );
		ButtonManager.init();
		ScrollManager.init();

		m_taskMan = new TaskManager( 6, 6 );

		TexObj bgTex = new TexObj();
		bgTex.load( PATH_TEX.MENU_BG( 2 ) );
		bgTex.setTransXYZ( 0, 0, 50 );
		bgTex.setCentering( true );
		m_taskMan.addTail( bgTex, 0, 0 );

		TopBarObj topBarObj = new TopBarObj();
		topBarObj.setup();
		topBarObj.pageTitle( 38 );
		m_taskMan.addTail( topBarObj, 2, 2 );

		UserInfoObj userInfoObj = new UserInfoObj();
		userInfoObj.setup();
		// The user info content goes in at 1, between the background at 0 and the bar at 2.
		m_taskMan.addTail( userInfoObj, 1, 1 );

		// Side buttons created here are removed in exit through MenuSideController.delete.
		MenuSideController.create();
		MenuSideDummyObj msdo = new MenuSideDummyObj();
		msdo.setup();
		m_taskMan.addTail( msdo, 2, 2 );
	}

	public override void exec()
	{
		GameMain.ortho();
		switch( m_phase ) {
		case PHASE.START:	phaseStart();	break;
		case PHASE.SELECT:	phaseSelect();	break;
		}
		m_taskMan.execTask();
	}

	public override void draw()
	{
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit()
	{
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();
	}

	public void phaseStart()
	{
		// Both steps wait for any running fade, so step 1 switches phase only after the fade in
		// from step 0 has ended.
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseStart ) {
		case 0:
			SceneManager.fade( SceneManager.FADE_TYPE.IN, 8 );
			m_phaseStart++;
			break;
		case 1:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseSelect ) {
		case 0:
			// Back is the only way out of this screen.
			if( ButtonManager.checkPressKey( "戻る", true ) == true ) {
				m_phaseSelect++;
			}
			break;
		case 1:
			// The fade out starts here; step 2 is reached only after it ends, because of the check
			// at the top.
			SceneManager.fade( SceneManager.FADE_TYPE.OUT, 8 );
			m_phaseSelect++;
			break;
		case 2:
			// その他メニューへ戻る
			SceneManager.changeScene( new OtherMenuScene() );
			break;
		}
	}
}
