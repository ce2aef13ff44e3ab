/*
 * Drives one mode button on the stage-select screen. `setup` loads its art from a sequence chosen
 * by the id. `exec` runs each frame: it tracks touch, scales the art and keeps a campaign badge
 * matching whichever campaign is open. Touch moves through three states (idle, pressed, dragged
 * off), and a release inside the button raises a press flag for one frame, which `press()`
 * reports. While inactive, the button is greyed and skips touch and badge work; `draw` renders the
 * base art and then each overlay that exists.
 */
using UnityEngine;

public class StageModeButtonObj : ButtonBaseObj
{
	/// <summary>
	/// Touch state: 0 is idle, 1 is pressed inside the rect, and 2 means the touch left the rect
	/// and the button is waiting for the finger to lift.
	/// </summary>
	protected int m_state;
	/// <summary>
	/// Taken from the `setup` id; selects which campaign priority list `campaignExec` checks.
	/// </summary>
	protected int m_mode;
	/// <summary>
	/// Campaign ID the badge currently reflects, 0 when none; compared every frame so the badge is
	/// rebuilt only when the ID changes.
	/// </summary>
	protected int m_campaign;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_campaignObj;
	protected TexObj m_baseTexObj;
	protected FontObj m_limitFontObj;

	override public void init()
	{
	}

	override public void exec()
	{
		// Nothing to update until `setup` has created the base art.
		if(m_baseObj == null)
		{
			return;
		}

		// Cleared every frame, so `press()` is true only in the frame the release happens.
		m_pressFlag = false;
		// Inactive buttons are greyed and skip touch handling, badge selection and the overlays;
		// `m_state` is left as it was.
		if(isActive() == false)
		{
			m_baseObj.setColor(0.7f,0.7f,0.7f,1.0f);
			calcMatrix();
			m_baseObj.exec();
			return;
		}
		
		m_baseObj.setColor(1.0f,1.0f,1.0f,1.0f);
		
		Vector2 touch;
		// The touch rect is centred on the base art's world translation, shifted by the tracing
		// camera's position when that camera exists.
		touch = new Vector2(m_baseObj.getMatrix().m03,m_baseObj.getMatrix().m13);
		if(CameraManager.m_traseCamera != null) {
			touch.x -= CameraManager.m_traseCamera.transform.position.x;
			touch.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		switch(m_state)
		{
		case 0:
			// A new touch inside the `m_width`×`m_height` rect enters the pressed state.
			if(StTouch.touchRectTrigger(0,touch.x,touch.y,m_width,m_height) == true)
			{
				m_state++;
			}
			break;

		case 1:
			// Still held inside the rect, so the button stays pressed.
			if(StTouch.touchRectHold(0,touch.x,touch.y,m_width,m_height) == true)
			{
			}
			else{
				// A release inside the rect counts as a press; anything else means the finger slid
				// out, and the button waits in state 2.
				if(StTouch.touchRectTriggerRelease(0,touch.x,touch.y,m_width,m_height) == true)
				{
					m_pressFlag = true;
					m_state = 0;
				}
				else{
					m_state++;
				}
			}
			break;

		case 2:
			// Returns to idle only once touch 0 is no longer held, so a touch dragged out and back
			// cannot press the button.
			if(StTouch.getHold(0) == false)
			{
				m_state = 0;
			}
			break;
		}
		
		switch(m_state)
		{
		case 1:		//押した
			// Pressed buttons shrink to 98%; every other state restores full scale.
			m_scale.x = 0.98f;
			m_scale.y = 0.98f;
			break;

		default:
			m_scale.x = 1.0f;
			m_scale.y = 1.0f;
			break;
		}
		
		// Recomputed after the scale change so the children updated below see this frame's scale.
		calcMatrix();
		m_baseObj.exec();
		// Runs before the badge's own `exec`, so a badge rebuilt this frame is also updated this
		// frame.
		campaignExec();
		if(m_campaignObj != null) {
			m_campaignObj.exec();
		}
		if(m_baseTexObj != null) {
			m_baseTexObj.exec();
		}
		if(m_limitFontObj != null) {
			m_limitFontObj.exec();
		}
	}

	override public void draw()
	{
		if(m_baseObj != null)
		{
			m_baseObj.draw();
		}

		if(m_campaignObj != null) {
			m_campaignObj.draw();
		}
		if(m_baseTexObj != null) {
			m_baseTexObj.draw();
		}
		if(m_limitFontObj != null) {
			m_limitFontObj.draw();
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

	/// <summary>
	/// Sets a 360×240 touch rect, keeps the id as the mode for `campaignExec`, and shows sequence
	/// id of the game-select animation.
	/// </summary>
	public void setup(int id)
	{
		m_width = 360;
		m_height = 240;
		this.m_mode = id;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/gameselect.bytes");
		m_baseObj.changeSeq(id,false);
		m_baseObj.setParentObj(this);
	}

	/// <summary>
	/// A `seq1` of -1 removes the badge; any other value builds a new badge at (-128, 96) showing
	/// `changeSeq2(seq1, seq2)`. The previous badge object is simply replaced.
	/// </summary>
	public void createCampaign(int seq1,int seq2 = 0) {
		if(seq1 == -1) {
			m_campaignObj = null;
			return;
		}
		m_campaignObj = new SS5AnimeObj();
		m_campaignObj.load("Graphics/UI/anim/campaign_stage.bytes");
		m_campaignObj.setTransXYZ(-128,96,0);
		m_campaignObj.changeSeq2(seq1,seq2,false);
		m_campaignObj.setParentObj(this);
	}

	/// <summary>
	/// Picks the first open campaign from a fixed per-mode priority list (0 if none) and rebuilds
	/// the badge only when that ID differs from `m_campaign`. For example, in mode 0 with both 23
	/// and 17 open, 23 wins and `createCampaign(3,0)` runs once; later frames see no change and do
	/// nothing. Several IDs share one badge. Modes outside 0–3 never touch the badge.
	/// </summary>
	public void campaignExec() {
		if(m_mode == 0) {
			int camp = 0;
			if(DatabaseManager.checkCampaignOpen(23)) {
				camp = 23;
			}
			else if(DatabaseManager.checkCampaignOpen(17)) {
				camp = 17;
			}
			else if(DatabaseManager.checkCampaignOpen(18)) {
				camp = 18;
			}
			else if(DatabaseManager.checkCampaignOpen(19)) {
				camp = 19;
			}
			else if(DatabaseManager.checkCampaignOpen(20)) {
				camp = 20;
			}
			else if(DatabaseManager.checkCampaignOpen(21)) {
				camp = 21;
			}
			else if(DatabaseManager.checkCampaignOpen(22)) {
				camp = 22;
			}
			else if(DatabaseManager.checkCampaignOpen(26)) {
				camp = 26;
			}
			else if(DatabaseManager.checkCampaignOpen(27)) {
				camp = 27;
			}
			else if(DatabaseManager.checkCampaignOpen(28)) {
				camp = 28;
			}
			else if(DatabaseManager.checkCampaignOpen(38)) {
				camp = 38;
			}
			else if(DatabaseManager.checkCampaignOpen(39)) {
				camp = 39;
			}
			else if(DatabaseManager.checkCampaignOpen(40)) {
				camp = 40;
			}

			// With nothing open, `camp` is 0. Because `m_campaign` also starts at 0, no badge is
			// built at first, and a badge already shown is removed through the final else when the
			// ID drops to 0.
			if(m_campaign != camp) {
				m_campaign = camp;
				// `m_campaign` and `camp` are equal here, so each test matches either of its two
				// listed IDs; for example, 17 and 26 both give badge (1,0).
				if(m_campaign == 23) {
					createCampaign(3,0);
				}
				else if(m_campaign == 17 || camp == 26) {
					createCampaign(1,0);
				}
				else if(m_campaign == 18 || camp == 27) {
					createCampaign(1,1);
				}
				else if(m_campaign == 19 || camp == 28) {
					createCampaign(1,2);
				}
				else if(m_campaign == 20 || camp == 38) {
					createCampaign(2,0);
				}
				else if(m_campaign == 21 || camp == 39) {
					createCampaign(2,1);
				}
				else if(m_campaign == 22 || camp == 40) {
					createCampaign(2,2);
				}
				else {
					createCampaign(-1,0);
				}
			}
		}
		else if(m_mode == 1) {
			int camp = 0;
			if(DatabaseManager.checkCampaignOpen(24)) {
				camp = 24;
			}
			else if(DatabaseManager.checkCampaignOpen(16)) {
				camp = 16;
			}
			else if(DatabaseManager.checkCampaignOpen(17)) {
				camp = 17;
			}
			else if(DatabaseManager.checkCampaignOpen(18)) {
				camp = 18;
			}
			else if(DatabaseManager.checkCampaignOpen(19)) {
				camp = 19;
			}
			else if(DatabaseManager.checkCampaignOpen(20)) {
				camp = 20;
			}
			else if(DatabaseManager.checkCampaignOpen(21)) {
				camp = 21;
			}
			else if(DatabaseManager.checkCampaignOpen(22)) {
				camp = 22;
			}
			else if(DatabaseManager.checkCampaignOpen(29)) {
				camp = 29;
			}
			else if(DatabaseManager.checkCampaignOpen(30)) {
				camp = 30;
			}
			else if(DatabaseManager.checkCampaignOpen(31)) {
				camp = 31;
			}
			else if(DatabaseManager.checkCampaignOpen(41)) {
				camp = 41;
			}
			else if(DatabaseManager.checkCampaignOpen(42)) {
				camp = 42;
			}
			else if(DatabaseManager.checkCampaignOpen(43)) {
				camp = 43;
			}
			if(m_campaign != camp) {
				m_campaign = camp;
				if(m_campaign == 24) {
					createCampaign(3,0);
				}
				else if(m_campaign == 16) {
					createCampaign(0,0);
				}
				else if(m_campaign == 17 || camp == 29) {
					createCampaign(1,0);
				}
				else if(m_campaign == 18 || camp == 30) {
					createCampaign(1,1);
				}
				else if(m_campaign == 19 || camp == 31) {
					createCampaign(1,2);
				}
				else if(m_campaign == 20 || camp == 41) {
					createCampaign(2,0);
				}
				else if(m_campaign == 21 || camp == 42) {
					createCampaign(2,1);
				}
				else if(m_campaign == 22 || camp == 43) {
					createCampaign(2,2);
				}
				else {
					createCampaign(-1,0);
				}
			}
		}
		else if(m_mode == 2) {
			int camp = 0;
			if(DatabaseManager.checkCampaignOpen(17)) {
				camp = 17;
			}
			else if(DatabaseManager.checkCampaignOpen(18)) {
				camp = 18;
			}
			else if(DatabaseManager.checkCampaignOpen(19)) {
				camp = 19;
			}
			else if(DatabaseManager.checkCampaignOpen(20)) {
				camp = 20;
			}
			else if(DatabaseManager.checkCampaignOpen(21)) {
				camp = 21;
			}
			else if(DatabaseManager.checkCampaignOpen(22)) {
				camp = 22;
			}
			else if(DatabaseManager.checkCampaignOpen(32)) {
				camp = 32;
			}
			else if(DatabaseManager.checkCampaignOpen(33)) {
				camp = 33;
			}
			else if(DatabaseManager.checkCampaignOpen(34)) {
				camp = 34;
			}
			else if(DatabaseManager.checkCampaignOpen(44)) {
				camp = 44;
			}
			else if(DatabaseManager.checkCampaignOpen(45)) {
				camp = 45;
			}
			else if(DatabaseManager.checkCampaignOpen(46)) {
				camp = 46;
			}
			if(m_campaign != camp) {
				m_campaign = camp;
				// Mode 2's list starts at 17, so this mode never shows the sequence-3 badge.
				if(m_campaign == 17 || camp == 32) {
					createCampaign(1,0);
				}
				else if(m_campaign == 18 || camp == 33) {
					createCampaign(1,1);
				}
				else if(m_campaign == 19 || camp == 34) {
					createCampaign(1,2);
				}
				else if(m_campaign == 20 || camp == 44) {
					createCampaign(2,0);
				}
				else if(m_campaign == 21 || camp == 45) {
					createCampaign(2,1);
				}
				else if(m_campaign == 22 || camp == 46) {
					createCampaign(2,2);
				}
				else {
					createCampaign(-1,0);
				}
			}
		}
		else if(m_mode == 3) {
			int camp = 0;
			if(DatabaseManager.checkCampaignOpen(25)) {
				camp = 25;
			}
			else if(DatabaseManager.checkCampaignOpen(17)) {
				camp = 17;
			}
			else if(DatabaseManager.checkCampaignOpen(18)) {
				camp = 18;
			}
			else if(DatabaseManager.checkCampaignOpen(19)) {
				camp = 19;
			}
			else if(DatabaseManager.checkCampaignOpen(20)) {
				camp = 20;
			}
			else if(DatabaseManager.checkCampaignOpen(21)) {
				camp = 21;
			}
			else if(DatabaseManager.checkCampaignOpen(22)) {
				camp = 22;
			}
			else if(DatabaseManager.checkCampaignOpen(35)) {
				camp = 35;
			}
			else if(DatabaseManager.checkCampaignOpen(36)) {
				camp = 36;
			}
			else if(DatabaseManager.checkCampaignOpen(37)) {
				camp = 37;
			}
			else if(DatabaseManager.checkCampaignOpen(47)) {
				camp = 47;
			}
			else if(DatabaseManager.checkCampaignOpen(48)) {
				camp = 48;
			}
			else if(DatabaseManager.checkCampaignOpen(49)) {
				camp = 49;
			}
			if(m_campaign != camp) {
				m_campaign = camp;
				// 25 heads mode 3's list, as 23 and 24 head modes 0 and 1, and each of these
				// leading IDs gets the sequence-3 badge.
				if(m_campaign == 25) {
					createCampaign(3,0);
				}
				else if(m_campaign == 17 || camp == 35) {
					createCampaign(1,0);
				}
				else if(m_campaign == 18 || camp == 36) {
					createCampaign(1,1);
				}
				else if(m_campaign == 19 || camp == 37) {
					createCampaign(1,2);
				}
				else if(m_campaign == 20 || camp == 47) {
					createCampaign(2,0);
				}
				else if(m_campaign == 21 || camp == 48) {
					createCampaign(2,1);
				}
				else if(m_campaign == 22 || camp == 49) {
					createCampaign(2,2);
				}
				else {
					createCampaign(-1,0);
				}
			}
		}
	}
}
