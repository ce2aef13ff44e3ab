/*
 * Builds and drives one guerrilla stage-group panel. `setup` reads a `StageDataGu` and creates the
 * banner, frames, weather, countdown, cost and name labels, plus three single-stage buttons side
 * by side. `exec` updates each created part and then decides whether the panel is close enough to
 * the screen to draw. Drawing is split into `drawS` for sprites and `drawFont` for text, so the
 * owner can draw every panel's sprites before any text; `draw` itself does nothing. The three
 * open/close windows in the data drive both the countdown and `checkTimeOver`.
 */
using UnityEngine;

public class SSGuerrillaButtonObj : BaseObj {
	protected int m_state;
	protected int m_limitType;
	
	protected TexObj m_ssaObj;
	protected FontObj m_nameObj;

	protected StageDataGu m_data = null;
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj m_lineObj;

	protected SS5AnimeObj m_costBaseObj;
	protected SS5AnimeObj m_weatherBaseObj;
	protected SS5AnimeObj m_terrainBaseObj;
	protected SS5AnimeObj m_recordBaseObj;

	protected SS5AnimeObj m_clearObj;

	protected SSelectWeatherObj m_weatherObj;
	protected SSelectTimeLiitObj m_timeLimitObj;

	/// <summary>
	/// Holds three entries once `setup` runs, one per stage in `m_data.m_stage`.
	/// </summary>
	protected SSGuerrillaSingleButtonObj[] m_sgsObj = null;

	protected TexObj m_bannerObj;

	protected FontObj m_aereNameObj;
	protected FontObj m_terrainObj;
	protected FontObj m_costObj;
	protected FontObj m_recordObj;

	/// <summary>
	/// Set by `exec`; false when the panel lies far off screen, so `drawS` and `drawFont` skip it.
	/// </summary>
	protected bool m_drawFlag = true;

	override public void init()
	{
	}

	override public void exec()
	{
		// The matrix is computed first so every child below updates against this frame's position.
		calcMatrix();
		if(m_baseObj != null) {
			m_baseObj.exec();
		}
		if(m_lineObj != null) {
			m_lineObj.exec();
		}
		if(m_costBaseObj != null) {
			m_costBaseObj.exec();
		}
		if(m_weatherBaseObj != null) {
			m_weatherBaseObj.exec();
		}
		if(m_terrainBaseObj != null) {
			m_terrainBaseObj.exec();
		}
		if(m_recordBaseObj != null) {
			m_recordBaseObj.exec();
		}
		if(m_clearObj != null) {
			m_clearObj.exec();
		}
		if(m_weatherObj != null) {
			m_weatherObj.exec();
		}
		if(m_timeLimitObj != null) {
			m_timeLimitObj.exec();
		}
		if(m_sgsObj != null) {
			// Indexes 0–2 directly, matching the three buttons `setup` creates.
			for(int j=0;j<3;j++) {
				m_sgsObj[j].exec();
			}
		}
		if(m_bannerObj != null) {
			m_bannerObj.exec();
		}
		if(m_aereNameObj != null) {
			m_aereNameObj.exec();
		}
		if(m_terrainObj != null) {
			m_terrainObj.exec();
		}
		if(m_costObj != null) {
			m_costObj.exec();
		}
		if(m_recordObj != null) {
			m_recordObj.exec();
		}

		// Hides panels whose y is more than 200 beyond the top or bottom display edge. For
		// example, if `TOP` were 360, a panel at y 600 (above 560) would not be drawn.
		m_drawFlag = true;
		if(getMatrix().m13 > DisplayPos.TOP+200.0f) {
			m_drawFlag = false;
		}
		if(getMatrix().m13 < DisplayPos.BOTTOM-200.0f) {
			m_drawFlag = false;
		}
	}

	/// <summary>
	/// Intentionally empty; the owner calls `drawS` and `drawFont` instead.
	/// </summary>
	override public void draw()
	{
	}

	public void drawS() {
		if(m_drawFlag == false) {
			return;
		}
		
		if(m_baseObj != null) {
			m_baseObj.draw();
		}
		if(m_bannerObj != null) {
			m_bannerObj.draw();
		}
		if(m_lineObj != null) {
			m_lineObj.draw();
		}
		if(m_costBaseObj != null) {
			m_costBaseObj.draw();
		}
		if(m_weatherBaseObj != null) {
			m_weatherBaseObj.draw();
		}
		if(m_terrainBaseObj != null) {
			m_terrainBaseObj.draw();
		}
		if(m_recordBaseObj != null) {
			m_recordBaseObj.draw();
		}
		if(m_clearObj != null) {
			m_clearObj.draw();
		}
		if(m_weatherObj != null) {
			m_weatherObj.draw();
		}
		if(m_timeLimitObj != null) {
			// The countdown starts at 0 and becomes the seconds left in the first window that
			// contains now. For example, now 940 with close time 1000 gives 60. Outside every
			// window it stays 0.
			m_timeLimitObj.setSecond(0);
			long nowTime = UserInfo.getUnixUtcTimeNowCS();
			for(int i=0;i<3;i++) {
				if(nowTime >= m_data.m_open_time[i] && nowTime < m_data.m_close_time[i]) {
					m_timeLimitObj.setSecond((int)(m_data.m_close_time[i] - nowTime));
					break;
				}
			}
			m_timeLimitObj.draw();
		}
		if(m_sgsObj != null) {
			for(int j=0;j<3;j++) {
				m_sgsObj[j].drawS();
			}
		}
	}

	public void drawFont() {
		if(m_drawFlag == false) {
			return;
		}

		if(m_aereNameObj != null) {
			m_aereNameObj.draw();
		}
		if(m_terrainObj != null) {
			m_terrainObj.draw();
		}
		if(m_costObj != null) {
			m_costObj.draw();
		}
		if(m_recordObj != null) {
			m_recordObj.draw();
		}
		if(m_sgsObj != null) {
			for(int j=0;j<3;j++) {
				m_sgsObj[j].drawFont();
			}
		}
	}
	
	override public void exit()
	{
		base.exit();
	}
	
	/// <summary>
	/// Reads indexes 0–2 of `m_stage`, `m_open_time` and `m_close_time` directly, so the data must
	/// hold at least three of each.
	/// </summary>
	public void setup(StageDataGu data)
	{
		m_data = data;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/stageselect.bytes");
		m_baseObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_GU_AREA_BASE,0,false);
		m_baseObj.setUVSqueezeFlag(true,1);
		m_baseObj.setParentObj(this);

		m_bannerObj = new TexObj();
		m_bannerObj.load(PATH_TEX.BANNER_STAGE(data.m_stage[0].m_bg));
		m_bannerObj.setSize(922,218);
		m_bannerObj.setTransXYZ(0,36,0);
		m_bannerObj.setTextureUV(0,0.1484375f,0.9003906f,1.0f);
		m_bannerObj.setCentering(true);
		m_bannerObj.setParentObj(this);

		m_lineObj = new SS5AnimeObj();
		m_lineObj.load("Graphics/UI/anim/stageselect.bytes");
		m_lineObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_GU_AREA_LINE,0,false);
		m_lineObj.setTransXYZ(-352,32,0);
		m_lineObj.setParentObj(this);

		m_costBaseObj = new SS5AnimeObj();
		m_costBaseObj.load("Graphics/UI/anim/stageselect.bytes");
		m_costBaseObj.changeSeq((int)SS5AnimeObj.STAGE_SELECT.DF_GU_DIE_COST_BASE,false);
		m_costBaseObj.setTransXYZ(64,177,0);
		m_costBaseObj.setParentObj(this);

		m_weatherBaseObj = new SS5AnimeObj();
		m_weatherBaseObj.load("Graphics/UI/anim/stageselect.bytes");
		m_weatherBaseObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_MR_WTIME_BASE,0,false);
		m_weatherBaseObj.setTransXYZ(232,177,0);
		m_weatherBaseObj.setParentObj(this);

		m_terrainBaseObj = new SS5AnimeObj();
		m_terrainBaseObj.load("Graphics/UI/anim/stageselect.bytes");
		m_terrainBaseObj.changeSeq2((int)SS5AnimeObj.STAGE_SELECT.DF_MR_WTIME_BASE,1,false);
		m_terrainBaseObj.setTransXYZ(392,177,0);
		m_terrainBaseObj.setParentObj(this);

		m_weatherObj = new SSelectWeatherObj();
		m_weatherObj.setup(m_data.m_weather);
		m_weatherObj.setTransXYZ(270,176,0);
		m_weatherObj.setParentObj(this);

		// The clear mark appears only when all three stages have a nonzero record time.
		if(m_data.m_stage[0].m_recordTime != 0 && m_data.m_stage[1].m_recordTime != 0 && m_data.m_stage[2].m_recordTime != 0) {
			m_clearObj = new SS5AnimeObj();
			m_clearObj.load("Graphics/UI/anim/stageselect.bytes");
			m_clearObj.changeSeq((int)SS5AnimeObj.STAGE_SELECT.DF_GU_CLEAR,false);
			m_clearObj.setUVSqueezeFlag(true,1);
			m_clearObj.setTransXYZ(386,-36,0);
			m_clearObj.setParentObj(this);
		}

		if(m_data.m_open_time[0] != m_data.m_close_time[0]) {
			m_limitType = 0;
		}
		else {
			m_limitType = 1;
		}
		m_timeLimitObj = new SSelectTimeLiitObj();
		m_timeLimitObj.setup();
		m_timeLimitObj.setTransXYZ(-352,64,0);
		m_timeLimitObj.setParentObj(this);

		m_sgsObj = new SSGuerrillaSingleButtonObj[3];
		for(int j=0;j<3;j++) {
			m_sgsObj[j] = new SSGuerrillaSingleButtonObj();
			m_sgsObj[j].setup(m_data.m_stage[j],j);
			// The buttons sit at x -312, 0 and 312, 140 below the panel centre.
			m_sgsObj[j].setTransXYZ(-312+312*j,-140,0);
			m_sgsObj[j].setParentObj(this);
			// Each button registers under its stage ID string, the same keys
			// `StageSelectGuerrillaObj.checkButton` looks for.
			m_sgsObj[j].regist(m_data.m_stage[j].m_stageID.ToString());
			// Touch is limited to x from -568 to 568 and from 96 below the display top down to the
			// bottom edge.
			m_sgsObj[j].setTouchAreaRestrict(-568,DisplayPos.TOP-96.0f,568,DisplayPos.BOTTOM);
		}


		m_aereNameObj = new FontObj();
		m_aereNameObj.setTransXYZ(-450,175,0);
		m_aereNameObj.setSize(24);
		m_aereNameObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_aereNameObj.text(m_data.m_name);
		m_aereNameObj.setStrWidthLimit(416);
		m_aereNameObj.setParentObj(this);

		m_terrainObj = new FontObj();
		m_terrainObj.setTransXYZ(409,177,0);
		m_terrainObj.setSize(20);
		m_terrainObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_terrainObj.text(DatabaseManager.getStageTerrainStr(m_data.m_geo));
		m_terrainObj.setParentObj(this);

		// Cost is halved by integer division while campaign 25 is open, then reduced by the user's
		// ability bonus and floored at 1. For example, 5 halves to 2, and a bonus of 3 gives -1,
		// which is shown as 1.
		int cost = m_data.m_cost;
		if(DatabaseManager.checkCampaignOpen(25)) {
			cost /= 2;
		}
		cost -= UserInfo.getUserAbilityBonusCost();
		if(cost < 1) {
			cost = 1;
		}

		m_costObj = new FontObj();
		m_costObj.setTransXYZ(101,176,0);
		m_costObj.setSize(30);
		m_costObj.setColor(1.0f,1.0f,1.0f,1.0f);
		m_costObj.setPlacement(FontObj.PLACE.CENTER);
		m_costObj.text(cost.ToString());

		m_costObj.setParentObj(this);
	}

	public void changeSeq(int seq) {
	}

	/// <summary>
	/// Unregisters the three stage buttons' keys; `setup` must have run, since `m_sgsObj` is
	/// indexed without a check.
	/// </summary>
	public void releaseButton() {
		for(int j=0;j<3;j++) {
			m_sgsObj[j].registOut();
		}
	}

	/// <summary>
	/// True when now falls outside all three windows. Each window includes its open time and
	/// excludes its close time, so now equal to a close time counts as over.
	/// </summary>
	public bool checkTimeOver() {
		long nowTime = UserInfo.getUnixUtcTimeNowCS();
		for(int i=0;i<3;i++) {
			if(nowTime >= m_data.m_open_time[i] && nowTime < m_data.m_close_time[i]) {
				return false;
			}
		}
		return true;
	}
}
