/*
 * Represents one stage button inside a guerrilla panel. `setup` shows its button art, a
 * required-runner indicator and the record time. `exec` runs a three-state touch machine using the
 * `ButtonBaseObj` rect checks, so `press()` is true only in the frame when a touch that began on
 * the button is released over it. Sprites and text are drawn by separate `drawS` and `drawFont`
 * calls so the owner can layer them.
 */
using UnityEngine;

public class SSGuerrillaSingleButtonObj : ButtonBaseObj {
	protected int m_state;
	
	protected SS5AnimeObj m_ssaObj;
	protected SS5AnimeObj m_crownObj;
	protected SS5AnimeObj m_needRunnerNumObj;
	protected FontObj m_nameObj;
	protected FontObj m_recordObj;

	protected StageDataGuSingle m_data = null;

	protected Vector3 m_baseScale = new Vector3();

	override public void init()
	{
	}

	override public void exec()
	{
		if(m_ssaObj == null)
		{
			return;
		}
		
		m_pressFlag = false;
		// Inactive buttons still update their parts but ignore touch and keep their state.
		if(isActive() == false)
		{
			calcMatrix();
			m_ssaObj.exec();
			if(m_crownObj != null) {
				m_crownObj.exec();
			}
			if(m_needRunnerNumObj != null) {
				m_needRunnerNumObj.exec();
			}
			if(m_nameObj != null) {
				m_nameObj.exec();
			}
			if(m_recordObj != null) {
				m_recordObj.exec();
			}
			return;
		}

		Vector2 touch;
		touch = new Vector2(m_ssaObj.getMatrix().m03,m_ssaObj.getMatrix().m13);
		if(CameraManager.m_traseCamera != null) {
			touch.x -= CameraManager.m_traseCamera.transform.position.x;
			touch.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		switch(m_state)
		{
		case 0:
			// Uses the base-class rect checks; a touch that slides out of the rect moves to state
			// 2 until the finger lifts.
			if(checkRectTrigger(touch.x,touch.y,m_width,m_height) == true)
			{
				m_state++;
			}
			break;
			
		case 1:
			if(checkRectHold(touch.x,touch.y,m_width,m_height) == true)
			{
			}
			else if(checkTriggerRelease(touch.x,touch.y,m_width,m_height) == true)
			{
				m_pressFlag = true;
				m_state = 0;
			}
			else{
				m_state++;
			}
			break;
			
		case 2:
			if(StTouch.getHold(0) == false)
			{
				m_state = 0;
			}
			break;
		}
		
		switch(m_state)
		{
		case 1:		//押した
			// The pressed state shrinks the button to 90%.
			m_scale.x = 0.9f;
			m_scale.y = 0.9f;
			break;
			
		default:
			m_scale.x = 1.0f;
			m_scale.y = 1.0f;
			break;
		}
		
		calcMatrix();
		m_ssaObj.exec();
		if(m_crownObj != null) {
			m_crownObj.exec();
		}
		if(m_needRunnerNumObj != null) {
			m_needRunnerNumObj.exec();
		}
		if(m_nameObj != null) {
			m_nameObj.exec();
		}
		if(m_recordObj != null) {
			m_recordObj.exec();
		}
	}
	
	override public void draw()
	{
	}

	public void drawS() {
		if(m_ssaObj != null) {
			m_ssaObj.draw();
		}
		if(m_crownObj != null) {
			m_crownObj.draw();
		}
		if(m_needRunnerNumObj != null) {
			m_needRunnerNumObj.draw();
		}
	}

	public void drawFont() {
		if(m_nameObj != null) {
			m_nameObj.draw();
		}
		if(m_recordObj != null) {
			m_recordObj.draw();
		}
	}
	
	override public void exit()
	{
		base.exit();
	}
	
	override public bool press()
	{
		return m_pressFlag;
	}

	public void setup(StageDataGuSingle data,int idx = 0) {
		m_data = data;

		m_ssaObj = new SS5AnimeObj();
		m_ssaObj.load("Graphics/UI/anim/stageselect.bytes");
		m_ssaObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_GU_BUTTON,idx,false);
		m_ssaObj.setUVSqueezeFlag(true,1);
		m_ssaObj.setParentObj(this);

		// Counts the nonzero entries among the four `m_distAlone` slots; the count (0–4) picks the
		// player-requirement sub-sequence. For example, {3,0,5,0} gives 2.
		int dist_alone = 0;
		for(int j=0;j<4;j++) {
			if(data.m_distAlone[j] != 0) {
				dist_alone++;
			}
		}

		m_needRunnerNumObj = new SS5AnimeObj();
		m_needRunnerNumObj.load("Graphics/UI/anim/stageselect.bytes");
		m_needRunnerNumObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_GU_PLAYER_REQ,dist_alone,false);
		m_needRunnerNumObj.setTransXYZ(40,16,0);
		m_needRunnerNumObj.setParentObj(this);

		m_recordObj = new FontObj();
		m_recordObj.setTransXYZ(38,-25,0);
		m_recordObj.setSize(24);
		m_recordObj.setColor(1.0f,1f,1f,1f);
		// Placeholder text shown while no record exists.
		m_recordObj.text("―:―.―");
		m_recordObj.setPlacement(FontObj.PLACE.CENTER);
		m_recordObj.setParentObj(this);
		if(m_data.m_recordTime != 0) {
			// The record packs two-digit fields as decimal digits: 12345 splits into 1, 23 and 45
			// and shows as 01:23.45.
			int hour = m_data.m_recordTime/10000;
			int min = (m_data.m_recordTime - hour*10000)/100;
			int bun = m_data.m_recordTime%100;
			m_recordObj.text(string.Format("{0:00}:{1:00}.{2:00}",hour,min,bun));
		}

		// Sets a 300×116 touch rect for the checks in `exec`.
		setSize(300,116);
	}

	public void changeSeq(int seq) {
	}
}
