/*
 * Draws a minimap bar with one cursor per runner and, in GUERRILLA mode, fixed markers at
 * accumulated checkpoint distances. setup stores the runner list and builds every piece once. exec
 * then moves each runner cursor along the bar in proportion to its distance over
 * MapData.m_mapDist, and draw renders the map, the checkpoints and the runners in that order.
 */
using System.Collections.Generic;
using UnityEngine;

// 走る ゲーム画面
public class RunUiMiniMapObj : BaseObj
{
	// メンバー ////
	protected int m_porterCount = 0;					// 走者 数
	/// <summary>
	/// Stays 0 outside GUERRILLA mode, so the exec and draw loops never touch m_checkPointPieceObj,
	/// which is created only in that mode.
	/// </summary>
	protected int m_checkPointCount = 0;				// チェックポイント 数
	protected List<PorterBaseObj> m_porterList;			// 走者 補完
	protected SS5AnimeObj m_miniMapObj;					// ミニマップ
	protected List<SS5AnimeObj> m_porterPieceObj;		// 走者
	protected List<SS5AnimeObj> m_checkPointPieceObj;	// チェックポイント

	/** 初期化。 */
	public override void init(){
	}
	/** 実行。 */
	public override void exec(){
		// ミニマップ
		if (m_miniMapObj != null){
			m_miniMapObj.exec();
		}
		// チェックポイント
		for (int i=0;i<m_checkPointCount;i++){
			m_checkPointPieceObj[i].exec();
		}
		// 走者
		float pos = 0.0f;
		for (int i=0;i<m_porterCount;i++){
			pos = m_porterList[i].getDistanceNowF();
			// 距離の範囲内?
			if (pos <= MapData.m_mapDist){
				// Maps distance onto the X range -224 to 424, which is 648 wide. Half the map
				// distance gives -224 + 324 = 100, the minimap's own X. Once a runner passes
				// m_mapDist, its cursor keeps its last position.
				pos = -224.0f + 648.0f*(pos/MapData.m_mapDist);
				m_porterPieceObj[i].setTransX(pos);
			}
			m_porterPieceObj[i].exec();
		}
	}
	/** 描画。 */
	public override void draw(){
		// ミニマップ
		if (m_miniMapObj != null){
			m_miniMapObj.draw();
		}
		// チェックポイント
		for (int i=0;i<m_checkPointCount;i++){
			m_checkPointPieceObj[i].draw();
		}
		// 走者
		for (int i=0;i<m_porterCount;i++){
			m_porterPieceObj[i].draw();
		}
	}
	/** 解放。 */
	public override void exit(){
	}
	/** ミニマップ セットアップ。 */
	public void setup(List<PorterBaseObj> porters){
		m_porterList = porters;
		m_porterCount = m_porterList.Count;
		// ミニマップ
		m_miniMapObj = new SS5AnimeObj();
		m_miniMapObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_miniMapObj.setTransTopXYZ(+100.0f, -52.0f, 0.0f);
		m_miniMapObj.changeSeq(13, false);
		// 走者のカーソル作成
		m_porterPieceObj = new List<SS5AnimeObj>();
		SS5AnimeObj runnerCursorObj = null;
		for (int i=0;i<m_porterCount;i++){
			runnerCursorObj = new SS5AnimeObj();
			runnerCursorObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			runnerCursorObj.setTransTopXYZ(-224.0f, -48.0f, 0.0f);
			runnerCursorObj.changeSeq(14, false);
			m_porterPieceObj.Add(runnerCursorObj);
		}
		// Greys every cursor except the last one, so the runner at the end of the list keeps full
		// colour. With one runner or none, this loop does nothing.
		for (int i=0;i<m_porterCount-1;i++){
			m_porterPieceObj[i].setColor(0.5f,0.5f,0.5f,1.0f);
		}
		// チェックポイント
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.GUERRILLA){
			m_checkPointPieceObj = new List<SS5AnimeObj>();
			SS5AnimeObj chPointObj = null;
			int dist = 0;
			// Accumulates the segment lengths of m_needRunner−1 entries and places a marker at
			// each running total. Zero entries are skipped and add no marker. For example, entries
			// 300, 0 and 200 on a 1000 map put markers at 300 and 500, which is X -29.6 and 100.
			for (int i=0;i<MapData.m_needRunner-1;i++){
				// 乗らない?
				if (MapData.m_dataGu.m_distAlone[i] != 0){
					dist += MapData.m_dataGu.m_distAlone[i];
					chPointObj = new SS5AnimeObj();
					chPointObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
					chPointObj.setTransTopXYZ(-224.0f + 648.0f*((float)dist/(float)MapData.m_mapDist), -48.0f, 0.0f);
					chPointObj.setColor(0.5f,0.5f,0.5f,1.0f);
					chPointObj.changeSeq(14, false);
					m_checkPointPieceObj.Add(chPointObj);
					m_checkPointCount++;
				}
			}
		}
	}
}
