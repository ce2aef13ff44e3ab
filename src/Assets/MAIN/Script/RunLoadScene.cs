/// <summary>
/// Runs a loading scene that asks the server for ghost runners on the current stage, then moves on
/// to the preparation scene. Each frame, exec first advances the phase state machine and then runs
/// the task manager, while draw draws the tasks and removes those flagged as killed. START switches
/// to COM_MATCHING only once. COM_MATCHING then sends the request, polls until it completes and
/// fills RunGhostManager.
/// </summary>
public class RunLoadScene : GameSceneBase {
	public enum PHASE {
		START,
		COM_MATCHING,
		MAX,
	}

	TaskManager m_taskMan;

	PHASE m_phase;
	int m_phaseStart;
	int m_phaseComMatching;


	CommonWindowObj m_cwindowObj;

	StWWW m_stWWW;

	string m_logID;

	public override void init() {
		SceneManager.setFade(0, 0, 0, 1);
		m_taskMan = new TaskManager(6, 6);
	}

	public override void exec() {
		GameMain.ortho();
		switch(m_phase) {
		case PHASE.START: phaseStart(); break;
		case PHASE.COM_MATCHING: phaseComMatching(); break;
		}

		m_taskMan.execTask();
	}

	public override void draw() {
		m_taskMan.drawTask();
		m_taskMan.removeKillFlagTask();
	}

	public override void exit() {
		m_taskMan = null;

		ResourceBinder.clearAll();
	}

	public void phaseStart() {
		switch(m_phaseStart) {
		case 0:
			m_phase = PHASE.COM_MATCHING;
			m_phaseStart++;
			break;
		case 1:
			break;
		}
	}

	public void phaseComMatching() {
		switch(m_phaseComMatching) {
		case 0:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.addField("stid", MapData.m_stageID.ToString());

			m_stWWW.setApiUrl("matching.php");
			
			StWWWManager.add(m_stWWW);

			m_phaseComMatching++;
			break;
		case 1:
			// Any state other than COMPLETE just waits and polls again next frame. A finished
			// request, whatever its status or count, ends in case 2 and leaves for
			// PreparationScene.
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE) {
				JSONObject json	= m_stWWW.m_json;
				int jsonSts	= m_stWWW.m_jsonSts;

				RunGhostManager.init();

				if(jsonSts != 0) {
					m_phaseComMatching = 2;
					break;
				}

				//マッチング人数
				int num	= (int)json.GetField("num").n;
				if(num <= 0) {
					m_phaseComMatching++;
					break;
				}
				// At most seven ghosts are read; for example, a num of 10 reads only data[0]
				// through data[6].
				if(num > 7) {
					num	= 7;
				}

				JSONObject data	= json.GetField("data");

				GhostUserData gdata	= null;
				for(int i = 0; i < num; i++) {
					gdata			= new GhostUserData();
					gdata.m_frame	= (int)data[i].GetField("frame").n;
					gdata.m_pid		= (int)data[i].GetField("po_id").n;
					gdata.m_rid		= (int)data[i].GetField("ri_id").n;
					gdata.m_name	= data[i].GetField("name").str;
					gdata.m_rank	= (int)data[i].GetField("rank").n;
					gdata.m_openID	= (uint)data[i].GetField("ouid").n;
					gdata.m_friend	= (int)data[i].GetField("fr").n;
					gdata.m_gdata	= GhostFileManager.decord_Base64(data[i].GetField("log").str);
					// An entry whose log fails to decode is skipped, so fewer than num ghosts may
					// be added.
					if(gdata.m_gdata == null) {
						continue;
					}

					RunGhostManager.add(gdata);
				}
				m_phaseComMatching++;
			}
			break;
			
		case 2:
			GameMain.changeScene(new PreparationScene());
			break;
		}
	}
}
