/*
 * Builds the stage information panel for the preparation screen. It shows the stage name on its
 * base plate, then either a play-limit display in survival mode or a stamina cost window in other
 * modes, then the weather and terrain labels with their values. setup reads weather, terrain and
 * the stage name from the static MapData. exec updates its own matrix first and then runs every
 * child that exists, and draw draws them in the same order. Children that setup did not create
 * stay null and are skipped.
 */
using UnityEngine;

public class PreparationInfoObj : BaseObj {
	
	protected int m_costNow;
	protected int m_costMax;
	
	protected PreparationCostObj m_costWindowObj = null;
	protected SS5AnimeObj m_stageNameBaseObj = null;
	protected SS5AnimeObj m_weatherMojiObj = null;
	protected SS5AnimeObj m_terrainMojiObj = null;
	
	
	protected SSelectWeatherObj m_weatherObj = null;
	protected SSelectPlayLimitObj m_playLimitObj = null;
	
	protected FontObj m_costFontObj = null;
	protected FontObj m_stageNameObj = null;
	
	protected FontObj m_terrainStrObj = null;
	
	public PreparationInfoObj () {

	}
	
	public override void init() {
	}
	
	public override void exec() {
		
		calcMatrix();
		
		if (m_costWindowObj != null) {
			m_costWindowObj.exec();
		}
		
		if (m_stageNameBaseObj != null) {
			m_stageNameBaseObj.exec();
		}
		
		if (m_weatherMojiObj != null) {
			m_weatherMojiObj.exec();
		}
		
		if (m_terrainMojiObj != null) {
			m_terrainMojiObj.exec();
		}
		
		if (m_weatherObj != null) {
			m_weatherObj.exec();
		}
		
		if (m_playLimitObj != null) {
			m_playLimitObj.exec();
		}
		
		if (m_stageNameObj != null) {
			m_stageNameObj.exec();
		}
		
		if (m_terrainStrObj != null) {
			m_terrainStrObj.exec();
		}
	}
	
	public override void draw() {
		
		if (m_costWindowObj != null) {
			m_costWindowObj.draw();
		}
		
		if (m_stageNameBaseObj != null) {
			m_stageNameBaseObj.draw();
		}
		
		if (m_weatherMojiObj != null) {
			m_weatherMojiObj.draw();
		}
		
		if (m_terrainMojiObj != null) {
			m_terrainMojiObj.draw();
		}
		
		if (m_weatherObj != null) {
			m_weatherObj.draw();
		}
		
		if (m_playLimitObj != null) {
			m_playLimitObj.draw();
		}
		
		if (m_stageNameObj != null) {
			m_stageNameObj.draw();
		}
		
		if (m_terrainStrObj != null) {
			m_terrainStrObj.draw();
		}
	}
	
	
	public override void exit() {
	}
	
	
	public void setup() {
		
		// 石頭
		{
			m_stageNameBaseObj = new SS5AnimeObj();
			
			m_stageNameBaseObj.load("Graphics/UI/anim/preparation.bytes");
			m_stageNameBaseObj.changeSeq2(15, 0);
			
			m_stageNameBaseObj.setTransTopXYZ(0, -28, 0);
			m_stageNameBaseObj.setParentObj(this);
		}
		
		// プレイ回数制限
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.SURVIVAL) {
			m_playLimitObj = new SSelectPlayLimitObj();
			m_playLimitObj.setup();
			m_playLimitObj.setTransTopXYZ(340, -76, 0);
		}
		// コスト表示
		else {
			m_costWindowObj = new PreparationCostObj();
			m_costWindowObj.setTransTopXYZ(324, -28, 0);
			m_costWindowObj.setup();
		}
		
		
		// Weather and terrain are taken from the first non-null stage entry, checked in the order
		// m_dataG, m_dataR, m_dataM, m_dataGu. Both stay 0 if all four are null.
		int weather = 0;
		int geo = 0;
		if (MapData.m_dataG != null) {
			weather = MapData.m_dataG.m_weather;
			geo = MapData.m_dataG.m_geo;
		} else if (MapData.m_dataR != null) {
			weather = MapData.m_dataR.m_weather;
			geo = MapData.m_dataR.m_geo;
		} else if (MapData.m_dataM != null) {
			weather = MapData.m_dataM.m_weather;
			geo = MapData.m_dataM.m_geo;
		} else if (MapData.m_dataGu != null) {
			weather = MapData.m_dataGu.m_weather;
			geo = MapData.m_dataGu.m_geo;
		}
		
		// 天気の文字
		m_weatherMojiObj = new SS5AnimeObj();
		
		m_weatherMojiObj.load("Graphics/UI/anim/preparation.bytes");
		// Both labels come from the same sequence 16: frame 1 is used here for weather and frame 0
		// below for terrain.
		m_weatherMojiObj.changeSeq2(16, 1);
		
		m_weatherMojiObj.setTransTopXYZ(-106, -72, 0);
		
		m_weatherMojiObj.setParentObj(this);
		
		// 天気
		m_weatherObj = new SSelectWeatherObj();
		// The weather display builds its own content from the raw weather value; only its position
		// and parent are set here.
		m_weatherObj.setup(weather);
		m_weatherObj.setTransTopXYZ(-24, -72, 0);
		m_weatherObj.setParentObj(this);
		
		
		// フィールドの文字
		m_terrainMojiObj = new SS5AnimeObj();
		
		m_terrainMojiObj.load("Graphics/UI/anim/preparation.bytes");
		m_terrainMojiObj.changeSeq2(16, 0);
		
		m_terrainMojiObj.setTransTopXYZ(74, -72, 0);
		
		m_terrainMojiObj.setParentObj(this);
		
		// フィールドの文字
		m_terrainStrObj = new FontObj();
		m_terrainStrObj.setTransTopXYZ(128,-72,0);
		m_terrainStrObj.setSize(20);
		m_terrainStrObj.setColor(1,1,1,1);
		// The terrain number is turned into display text through the database lookup, not shown as
		// a number.
		m_terrainStrObj.text(DatabaseManager.getStageTerrainStr(geo));
		m_terrainStrObj.setParentObj(this);
		
		
		// フィールド名
		m_stageNameObj = new FontObj();
		m_stageNameObj.setTransTopXYZ(0,-26,-1);
		// The name is centered on the same point as the plate at (0,-28), so a name of any length
		// stays centered on it.
		m_stageNameObj.setPlacement(FontObj.PLACE.CENTER);
		m_stageNameObj.setParentObj(this);
		
		m_stageNameObj.setSize(24);
		m_stageNameObj.setColor(1,1,1,1);
		// The black edge shadow keeps the white name readable on the plate.
		m_stageNameObj.setShadow(FontObj.SHADOW.EDGE);
		m_stageNameObj.setShadowColor(0,0,0,1);
		m_stageNameObj.text(MapData.m_stageName);
	}
}
