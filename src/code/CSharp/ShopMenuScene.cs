/*
 * Runs a shop menu scene. It fades in, builds its background, top bar, shop menu, user parameter
 * window and side menu as tasks, and then polls named buttons each frame to pick a destination. A
 * phase value moves from START to SELECT once the fade-in ends. A step counter in phaseSelect then
 * tracks the current route: fade and change scene, a sphere purchase round trip, or a cost
 * recovery window. exec advances the phase before running the tasks, and draw removes killed tasks
 * only after drawing them.
 */
using UnityEngine;

public class ShopMenuScene : GameSceneBase {
	
	
	
	private TaskManager m_taskMan;
	
	private PHASE	m_phase;
	private int		m_phaseStart;
	private int		m_phaseSelect;

	private ShopMenuObj				m_smObj;
	private CostRecoveryWindowObj	m_crWindowObj;



	public enum PHASE : int {
		START = 0,
		SELECT,

		MAX,

	}	//	enum PHASE
	
	
	
	public ShopMenuScene() {
		
	}
	
	
	
	public override void init() {
		SceneManager.setFade( 0, 0, 0, 1 );
		
		ButtonManager.init();
		ScrollManager.init();
		
		m_taskMan = new TaskManager(6, 6);
		
		TexObj to;

		to = new TexObj();
		to.load(PATH_TEX.MENU_BG(2));
		to.setTransXYZ(0, 0, 0);
		to.setCentering(true);
		m_taskMan.addTail(to, 0, 0);

		TopBarObj tbo;

		tbo = new TopBarObj();
		tbo.setup();
		tbo.pageTitle( 49 );
		m_taskMan.addTail(tbo, 2, 2);

		m_smObj = new ShopMenuObj();
		m_smObj.setup();
		m_taskMan.addTail(m_smObj, 1, 1);

		UserParamWindowObj upwObj;

		upwObj = new UserParamWindowObj();
		upwObj.setTransTopXYZ( 128, -42, 0 );
		upwObj.setup( 1 );
		m_taskMan.addTail( upwObj, 2, 2 );

		MenuSideController.create( null );
		MenuSideDummyObj msObj = null;
		msObj = new MenuSideDummyObj();
		msObj.setup();
		m_taskMan.addTail(msObj, 2, 2);
	}
	
	public override void exec() {
		GameMain.ortho();
		
		switch(m_phase) {
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		}

		m_taskMan.execTask();
	}

	public override void draw() {
		m_taskMan.drawTask();
		// Killed tasks, such as the cost recovery window after step 41, are removed here after
		// drawing, so they no longer run from the next frame.
		m_taskMan.removeKillFlagTask();
	}
	
	public override void exit() {
		m_taskMan = null;
		ResourceBinder.clearAll();
		MenuSideController.delete();
	}



	/// <summary>
	/// saveButtonScroll and loadButtonScroll work as a pair. Save deactivates everything, keeps it
	/// under the "Shop" list and resets. Load restores that list, reactivates it and deletes it, so
	/// each load needs an earlier save.
	/// </summary>
	public void saveButtonScroll() {
		ButtonManager.activeAll(false);
		ButtonManager.keepList("Shop");
		ButtonManager.reset();

		ScrollManager.activeAll(false);
		ScrollManager.keepList("Shop");
		ScrollManager.reset();
	}

	public void loadButtonScroll() {
		ButtonManager.restoreList("Shop");
		ButtonManager.activeAll(true);
		ButtonManager.deleteList("Shop");

		ScrollManager.restoreList("Shop");
		ScrollManager.activeAll(true);
		ScrollManager.deleteList("Shop");
	}

	public void phaseStart() {
		// Every step waits while a fade runs, so a fade started in one step holds back the next
		// step until it ends.
		if( !SceneManager.checkFadeEnd() )	return;
		
		switch(m_phaseStart) {
		case 0:
			SceneManager.fade(1,8);

			++m_phaseStart;
			break;
		case 1:
			m_phase = PHASE.SELECT;
			break;
		}
	}

	public void phaseSelect() {
		if( !SceneManager.checkFadeEnd() )	return;
		
		// Step 0 takes only the first pressed key in this order. Any other value is a step inside
		// a route.
		switch(m_phaseSelect) {
		case 0:
			if( ButtonManager.checkPressKey("戻る", true) ) {
				++m_phaseSelect;
			}
			else if( ButtonManager.checkPressKey("SHスフィア購入", true) ) {
				m_phaseSelect = 10;
			}
			else if( ButtonManager.checkPressKey("SH各種拡張", true) ) {
				m_phaseSelect = 20;
			}
			else if( ButtonManager.checkPressKey("SHコスト回復", true) ) {
				m_phaseSelect = 40;
			}
			else if( ButtonManager.checkPressKey("SHクリスタルショップ", true) ) {
				m_phaseSelect = 50;
			}
			else if( ButtonManager.checkPressKey("SHアイテムショップ", true) ) {
				m_phaseSelect = 60;
			}
			else if( ButtonManager.checkPressKey("スフィア購入", true) ) {
				m_phaseSelect = 110;
			}
			break;
		case 1:
			SceneManager.fade(2,8);

			++m_phaseSelect;
			break;
		case 2:
			SceneManager.changeScene(new MenuHomeScene());

			break;
		// Sphere purchase round trip: change scene, then on the next pass restore it and return to
		// step 0.
		case 10:
			BuySphereSceneManager.changeScene();

			++m_phaseSelect;
			break;
		case 11:
			BuySphereSceneManager.restoreScene();

			m_phaseSelect = 0;
			break;
		case 20:
			SceneManager.fade(2,8);

			++m_phaseSelect;
			break;
		case 21:
			ExtensionShopScene scene = new ExtensionShopScene();
			SceneManager.changeScene(scene);

			m_phaseSelect = 0;
			break;
		case 30:
			SceneManager.fade(2,8);

			++m_phaseSelect;
			break;
		case 31:
			PaidPlanScene ppScene = new PaidPlanScene();
			SceneManager.changeScene(ppScene);

			m_phaseSelect = 0;
			break;
		case 40:
			// Adding the window as a task lets the task manager run and draw it. Step 41 polls it
			// until it finishes, kills it and returns to button selection.
			m_crWindowObj = new CostRecoveryWindowObj();
			m_crWindowObj.open();
			m_taskMan.addTail(m_crWindowObj, 2, 2);

			++m_phaseSelect;
			break;
		case 41:
			if( m_crWindowObj.checkFinish() ) {
				m_crWindowObj.kill();
				m_crWindowObj = null;

				m_phaseSelect = 0;
			}
			break;
		case 50:
			SceneManager.fade(2,8);

			++m_phaseSelect;
			break;
		case 51:
			SceneManager.changeScene(new CrystalShopScene());
			break;
		case 60:
			SceneManager.fade(2,8);

			++m_phaseSelect;
			break;
		case 61:
			SceneManager.changeScene(new ItemShopScene());
			break;
		case 110:
			BuySphereSceneManager.changeScene();
			
			++m_phaseSelect;
			break;
		case 111:
			BuySphereSceneManager.restoreScene();

			m_phaseSelect = 0;
			break;
		}
	}

}	//	class ShopMenuScene
