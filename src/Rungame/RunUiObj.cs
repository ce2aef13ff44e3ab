/*
 * Builds and runs the in-race HUD for one runner: a speed readout and gauge, a KP gauge and text,
 * runner and rider icons, elapsed time, distance, a crystal or treasure count, action buttons, and
 * an optional rank and minimap. Call setup(runnerObj) before exec, because exec reads the runner
 * and several number objects without null checks. setupMiniMap is a separate call. exec derives
 * display values from the runner, MapData and GameGlobal and then advances each piece, while draw
 * renders the pieces and rebuilds the KP text itself. The packed time from exec and the stored
 * rank are read back through getTime and getRank.
 */
using System.Collections.Generic;
using UnityEngine;

// 走る ゲーム画面
public class RunUiObj : BaseObj
{
	// メンバー ////
	protected float m_keepSpeedNum;
	protected int m_rank;
	protected int m_showKp;
	/// <summary>
	/// Counts exec calls; a new jitter offset is drawn after every four calls.
	/// </summary>
	protected int m_speedRandTimer;
	protected float m_speedRandamAdd;
	/// <summary>
	/// Holds the packed elapsed time minutes*10000 + seconds*100 + fraction. Only non-MEDAL modes
	/// set it, so in MEDAL mode it stays 0.
	/// </summary>
	protected int m_timeNum;
	/// <summary>
	/// Holds the last count written to m_tcNumObj, so setNum and setPlacement run only when the
	/// count changes.
	/// </summary>
	protected int m_tcKeepNum;
	/// <summary>
	/// These three cached environment codes start at 0. The environment text is rebuilt only when
	/// one of them differs from the runner's current value.
	/// </summary>
	protected int m_terrain;
	protected int m_weather;
	protected int m_wind;
	protected SS5AnimeObj m_buttonJumpbaseObj;
	protected RunJumpButtonObj m_buttonJumpObj;
	protected RunUiSkillButtonObj m_buttonSkillObj;
	protected RunUiItemButtonObj m_buttonItemObj;
	protected SS5AnimeObj m_stateBaseObj;
	protected SS5AnimeObj m_stateFilterObj;
	protected SS5GaugeObj m_speedGaugeObj;
	protected NumObj m_speedNumObj;
	protected NumObj m_speedNumFewObj;
	protected SS5AnimeObj m_speedNumPointObj;
	protected SS5AnimeObj m_kpGaugeObj;
	protected SS5GaugeObj m_kpGaugeFilterObj;
	protected SS5AnimeObj m_badStatusObj;
	protected SS5AnimeObj m_baseTimeObj;
	protected SS5AnimeObj m_baseDistanceObj;
	protected SS5AnimeObj m_baseTCObj;
	protected RunUiMiniMapObj m_miniMapObj;
	protected NumObj m_timeMinNumObj;
	protected NumObj m_timeSecNumObj;
	protected NumObj m_timeMsecinNumObj;
	protected SS5AnimeObj m_timeColonObj;
	protected SS5AnimeObj m_timeCommaObj;
	protected NumObj m_distanceNumObj;
	protected SS5AnimeObj m_distanceMObj;
	protected SS5AnimeObj m_tcObj;
	protected SS5AnimeObj m_tcCrossObj;
	protected NumObj m_tcNumObj;
	protected SS5AnimeObj m_porterStatusIconObj;
	protected SS5AnimeObj m_riderStatusIconObj;
	protected RunRankObj m_rankObj;
	protected FontObj m_environmentFontObj;
	protected FontObj m_kpNowFontObj;
	protected FontObj m_kpMaxFontObj;
	protected PorterBaseObj m_runnerObj;

	/** 初期化。 */
	public override void init(){
	}
	/** 実行。 */
	public override void exec(){
		// Bad-status handling runs before the pieces advance, so a badge created here is also
		// exec'd this frame.
		base.exec();
		// バッドステータスアイコン制御
		badStatusControl();
		// ゲームミニマップ
		if (m_miniMapObj != null){
			m_miniMapObj.exec();
		}
		// スピードメーター
		float speedNum = (float)m_runnerObj.getSpeedNow() ;
		int showSpeedInt = 0;
		int showSpeedIntPoint = 0;
		// Eases the displayed value toward the real speed and clamps it so it never overshoots.
		// For example, with 10 shown and 12 real, it goes 10.8, 11.6, 12.4, then clamps to 12.
		if (m_keepSpeedNum < speedNum){
			m_keepSpeedNum += 0.8f;
			if (m_keepSpeedNum > speedNum){
				m_keepSpeedNum = speedNum;
			}
		}
		else if (m_keepSpeedNum > speedNum){
			m_keepSpeedNum -= 0.8f;
			if (m_keepSpeedNum < speedNum){
				m_keepSpeedNum = speedNum;
			}
		}
		// Scales by 46 into tenths of the shown unit. A held speed of 2.5 becomes 115, which reads
		// as 11.5.
		speedNum = m_keepSpeedNum * 4.6f*10;
		// A nonzero reading gets a jitter of StMath.random(0,4) − 2, refreshed every fourth frame,
		// and is clamped at 0. An exact zero skips the jitter, so a stopped runner reads exactly
		// 0.
		if (speedNum != 0){
			m_speedRandTimer ++;
			if (m_speedRandTimer > 3){
				m_speedRandTimer = 0;
				m_speedRandamAdd = StMath.random(0,4) - 2;
			}
			speedNum = speedNum + m_speedRandamAdd;
			if (speedNum <= 0){
				speedNum = 0;
			}
		}
		// Splits the tenths value into the whole and fractional digits; 115 becomes 11 and 5.
		showSpeedInt   = (int)speedNum / 10;
		showSpeedIntPoint   = (int)speedNum % 10;
		m_speedNumObj.setNum(showSpeedInt, true) ;
		m_speedNumFewObj.setNum(showSpeedIntPoint, true) ;
		float  num    = (float)showSpeedInt;
		float  range    = 0.0f;
		
		if (num > 120)
		{
			num = 120;  // 数値の上限を 120 に丸めます 
		}
		// This works out to num / 120 after capping num at 120, so 60 fills half the gauge and 120
		// or more fills all of it.
		range  = 1.0f  - (120.0f - num) / 120.0f;  // 0?1 の割合に変換します 
		if (range > 1)
		{
			range = 1;
		}
		m_speedGaugeObj.setGauge(range);
		// KP
		if (m_kpGaugeFilterObj != null){
			m_showKp = m_runnerObj.getKpNow();
			// Sets the filter to the spent share of KP; 30 of 100 KP gives 0.7.
			m_kpGaugeFilterObj.setGauge(1.0f-(m_showKp / (float)m_runnerObj.getKpMax() ));
		}
		if (m_porterStatusIconObj != null){
			// 走者？
			if (m_runnerObj.checkRider() == true){
				m_porterStatusIconObj.changeSeq2(40,0,true);	// 走者アイコン
				m_riderStatusIconObj.changeSeq2(40,2,true);		// 乗ってる？
			}
			else{
				// 走者が減速中？
				if (m_runnerObj.getPorterData().m_speedDown != 0){
					m_porterStatusIconObj.changeSeq2(40,1,true);	// 走者アイコン
				}
				else{
					m_porterStatusIconObj.changeSeq2(40,0,true);	// 走者アイコン
				}
				m_riderStatusIconObj.changeSeq2(40,3,true);		// 乗ってない？
			}
		}
		// 表示部
		if (m_stateBaseObj != null){
			m_stateBaseObj.exec();
		}
		if (m_stateFilterObj != null){
			m_stateFilterObj.exec();
		}
		// ゲージ部
		if (m_speedGaugeObj != null){
			m_speedGaugeObj.exec();
		}
		// 数字 (整数部)
		if (m_speedNumObj != null){
			m_speedNumObj.exec();
		}
		// 数字 (小数部)
		if (m_speedNumFewObj != null){
			m_speedNumFewObj.exec();
		}
		// 点
		if (m_speedNumPointObj != null){
			m_speedNumPointObj.exec();
		}
		// KPゲージ
		if (m_kpGaugeObj != null){
			m_kpGaugeObj.exec();
		}
		// KPゲージ (フィルター)
		if (m_kpGaugeFilterObj != null){
			m_kpGaugeFilterObj.exec();
		}
		// バッドステータスアイコン
		if (m_badStatusObj != null){
			m_badStatusObj.exec();
		}
		// アイコン
		if (m_porterStatusIconObj != null){
			m_porterStatusIconObj.exec();
		}
		if (m_riderStatusIconObj != null){
			m_riderStatusIconObj.exec();
		}
		// 背景 (経過時間)
		if (m_baseTimeObj != null){
			// Breaks m_time into minutes (mod 99), seconds and a 0–97 fraction. For example, 7530
			// gives 2 minutes (7530/3600), 5 seconds (330/60) and 49 (30 × 1.66), which packs to
			// 20549. The m_baseTimeObj check also guards the three number objects, since setup
			// creates them together.
			int timeMin  = (int)((MapData.m_time/3600)%99);
			int timeSec  = (int)((MapData.m_time%3600)/60);
			int timeMsec = (int)((MapData.m_time%60)*1.66f);
			m_timeMinNumObj.setNum(timeMin, true);
			m_timeSecNumObj.setNum(timeSec, false);
			m_timeMsecinNumObj.setNum(timeMsec, false);
			m_timeNum = timeMin*10000 + timeSec*100 + timeMsec;
		}
		// 数字 (距離)
		m_distanceNumObj.setNum(m_runnerObj.getDistanceNow(), true);
		// 数字 (TC)
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.MEDAL){
			if (m_tcKeepNum != GameGlobal.m_crystalCount){
				m_tcKeepNum = GameGlobal.m_crystalCount;
				m_tcNumObj.setNum(m_tcKeepNum, true);
				m_tcNumObj.setPlacement(NumObj.PLACEMENT.LEFT);
			}
		}
		else{
			if (m_tcKeepNum != GameGlobal.getTreasureCount()){
				m_tcKeepNum = GameGlobal.getTreasureCount();
				m_tcNumObj.setNum(m_tcKeepNum, true);
				m_tcNumObj.setPlacement(NumObj.PLACEMENT.LEFT);
			}
		}
		if (m_baseTimeObj != null){
			m_baseTimeObj.exec();
		}
		// 背景 (距離)
		if (m_baseDistanceObj != null){
			m_baseDistanceObj.exec();
		}
		// 背景 (TC)
		if (m_baseTCObj != null){
			m_baseTCObj.exec();
		}
		// 時間: 分
		if (m_timeMinNumObj != null){
			m_timeMinNumObj.exec();
		}
		// 時間: 秒
		if (m_timeSecNumObj != null){
			m_timeSecNumObj.exec();
		}
		// 時間: ミリ秒
		if (m_timeMsecinNumObj != null){
			m_timeMsecinNumObj.exec();
		}
		// 時間: :
		if (m_timeColonObj != null){
			m_timeColonObj.exec();
		}
		// 時間: ,
		if (m_timeCommaObj != null){
			m_timeCommaObj.exec();
		}
		// 距離数字
		if (m_distanceNumObj != null){
			m_distanceNumObj.exec();
		}
		// M
		if (m_distanceMObj != null){
			m_distanceMObj.exec();
		}
		// TC
		if (m_tcObj != null){
			m_tcObj.exec();
		}
		// TC ×
		if (m_tcCrossObj != null){
			m_tcCrossObj.exec();
		}
		// TC数字
		if (m_tcNumObj != null){
			m_tcNumObj.exec();
		}
		// ジャンプボタン (背景)
		if (m_buttonJumpbaseObj != null){
			m_buttonJumpbaseObj.exec();
		}
		// ジャンプボタン
		if (m_buttonJumpObj != null){
			m_buttonJumpObj.exec();
		}
		// スキルボタン
		if (m_buttonSkillObj != null){
			m_buttonSkillObj.exec();
		}
		// アイテムボタン
		if (m_buttonItemObj != null){
			m_buttonItemObj.exec();
		}
		// ランク
		if (m_rankObj != null){
			m_rankObj.exec();
		}
		// When any code changes, the text is rebuilt as up to three lines for terrain, weather and
		// wind. A code with no listed case adds no line for that part.
		if (m_environmentFontObj != null){
			// 環境が変わった時?
			if (m_runnerObj.getTerrain() != m_terrain || m_runnerObj.getWeather() != m_weather || m_runnerObj.getWind() != m_wind){
				m_terrain = m_runnerObj.getTerrain();
				m_weather = m_runnerObj.getWeather();
				m_wind = m_runnerObj.getWind();
				string showString = string.Empty;
				// 地形
				if (m_terrain == 2){ showString += "陸\n"; }
				else if (m_terrain == 3){ showString += "海\n";
}
				else if (m_terrain == 1){ showString += "空\n";
}
				// 天気
				if (m_weather == 1){ showString += "晴れ\n"; }
				else if (m_weather == 2){ showString += "曇り\n";
				}
				else if (m_weather == 3){ showString += "雨\n";
				}
				else if (m_weather == 4){ showString += "雪\n";
				}
				// 風
				if (m_wind == 0){ showString += "無風\n"; }
				else if (m_wind == 1){ showString += "追い風\n";
				}
				else if (m_wind == 2){ showString += "向かい風\n";
				}
				m_environmentFontObj.text(showString);
			}
			m_environmentFontObj.exec();
		}
		if (m_kpNowFontObj != null){
			m_kpNowFontObj.exec();
		}
		if (m_kpMaxFontObj != null){
			m_kpMaxFontObj.exec();
		}
	}
	/** 描画。 */
	public override void draw(){
		// ゲームミニマップ
		if (m_miniMapObj != null){
			m_miniMapObj.draw();
		}
		// 表示部
		if (m_stateBaseObj != null){
			m_stateBaseObj.draw();
		}
		// ゲージ部
		if (m_speedGaugeObj != null){
			m_speedGaugeObj.draw();
		}
		// 数字 (整数部)
		if (m_speedNumObj != null){
			m_speedNumObj.draw();
		}
		// 数字 (小数部)
		if (m_speedNumFewObj != null){
			m_speedNumFewObj.draw();
		}
		// 点
		if (m_speedNumPointObj != null){
			m_speedNumPointObj.draw();
		}
		// KPゲージ
		if (m_kpGaugeObj != null){
			m_kpGaugeObj.draw();
		}
		// KPゲージ (フィルター)
		if (m_kpGaugeFilterObj != null){
			m_kpGaugeFilterObj.draw();
		}
		// バッドステータスアイコン
		if (m_badStatusObj != null){
			m_badStatusObj.draw();
		}
		if (m_stateFilterObj != null){
			m_stateFilterObj.draw();
		}
		// アイコン
		if (m_porterStatusIconObj != null){
			m_porterStatusIconObj.draw();
		}
		if (m_riderStatusIconObj != null){
			m_riderStatusIconObj.draw();
		}
		// 背景 (経過時間)
		if (m_baseTimeObj != null){
			m_baseTimeObj.draw();
		}
		// 背景 (距離)
		if (m_baseDistanceObj != null){
			m_baseDistanceObj.draw();
		}
		// 背景 (TC)
		if (m_baseTCObj != null){
			m_baseTCObj.draw();
		}
		// 時間: 分
		if (m_timeMinNumObj != null){
			m_timeMinNumObj.draw();
		}
		// 時間: 秒
		if (m_timeSecNumObj != null){
			m_timeSecNumObj.draw();
		}
		// 時間: ミリ秒
		if (m_timeMsecinNumObj != null){
			m_timeMsecinNumObj.draw();
		}
		// 時間: :
		if (m_timeColonObj != null){
			m_timeColonObj.draw();
		}
		// 時間: ,
		if (m_timeCommaObj != null){
			m_timeCommaObj.draw();
		}
		// 距離数字
		if (m_distanceNumObj != null){
			m_distanceNumObj.draw();
		}
		// M
		if (m_distanceMObj != null){
			m_distanceMObj.draw();
		}
		// TC
		if (m_tcObj != null){
			m_tcObj.draw();
		}
		// TC ×
		if (m_tcCrossObj != null){
			m_tcCrossObj.draw();
		}
		// TC数字
		if (m_tcNumObj != null){
			m_tcNumObj.draw();
		}
		// ジャンプボタン (背景)
		if (m_buttonJumpbaseObj != null){
			m_buttonJumpbaseObj.draw();
		}
		// ジャンプボタン
		if (m_buttonJumpObj != null){
			m_buttonJumpObj.draw();
		}
		// スキルボタン
		if (m_buttonSkillObj != null){
			m_buttonSkillObj.draw();
		}
		// アイテムボタン
		if (m_buttonItemObj != null){
			m_buttonItemObj.draw();
		}
		// ランク
		if (m_rankObj != null){
			m_rankObj.draw();
		}
		if (m_environmentFontObj != null){
			m_environmentFontObj.draw();
		}
		if (m_kpNowFontObj != null){
			// Rebuilds the KP text on every draw as "now/max", for example "30/100", replacing the
			// "0/0" set in setup.
			m_kpNowFontObj.text(m_runnerObj.getKpNow().ToString() + "/" + m_runnerObj.getKpMax().ToString());
			m_kpNowFontObj.draw();
		}
		if (m_kpMaxFontObj != null){
			m_kpMaxFontObj.draw();
		}
	}
	/** 解放。 */
	public override void exit(){
	}
	/** ゲームUI セットアップ。 */
	public void setup(PorterBaseObj runnerObj){
		// The runner is stored first because the buttons below and every later exec read it.
		m_runnerObj = runnerObj;
		m_showKp = m_runnerObj.getKpNow();
		// ボタン ジャンプ
		m_buttonJumpbaseObj = new SS5AnimeObj();
		m_buttonJumpbaseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		// The jump base and the jump button share one position so that they stack.
		m_buttonJumpbaseObj.setTransBottomXYZ(+478.0f, +80.0f, 0.0f);
		m_buttonJumpbaseObj.changeSeq(7, false);
		m_buttonJumpObj = new RunJumpButtonObj();
		m_buttonJumpObj.setTransBottomXYZ(+478.0f, +80.0f, 0.0f);
		m_buttonJumpObj.setup(runnerObj);
		m_buttonJumpObj.regist("ジャンプ");
		// ボタン スキル
		m_buttonSkillObj = new RunUiSkillButtonObj();
		m_buttonSkillObj.setTransBottomXYZ(-492.0f, +112.0f, 0.0f);
		m_buttonSkillObj.setup(runnerObj);
		m_buttonSkillObj.regist("スキル");
		// ボタン アイテム
		m_buttonItemObj = new RunUiItemButtonObj();
		m_buttonItemObj.setTransBottomXYZ(+308.0f, +72.0f, 0.0f);
		m_buttonItemObj.setup(runnerObj);
		m_buttonItemObj.regist("アイテム");
		// 表示部
		m_stateBaseObj = new SS5AnimeObj();
		m_stateBaseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_stateBaseObj.setTransBottomXYZ(-100.0f, +36.0f, 0.0f);
		m_stateBaseObj.changeSeq(15, false);
		m_stateFilterObj = new SS5AnimeObj();
		m_stateFilterObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_stateFilterObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_stateFilterObj.changeSeq2(20, 0, false);
		// State-panel parts are placed with setTransXYZ and attached to m_stateBaseObj through
		// setParentObj. Top-level parts use setTransTopXYZ or setTransBottomXYZ instead.
		m_stateFilterObj.setParentObj(m_stateBaseObj);
		// ゲージ部
		m_speedGaugeObj = new SS5GaugeObj();
		m_speedGaugeObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_speedGaugeObj.setTransXYZ(-168.0f, 0.0f, 0.0f);
		m_speedGaugeObj.changeSeq(16, false);
		m_speedGaugeObj.setParentObj(m_stateBaseObj);
		// The gauge starts full; the first exec replaces this with the eased speed.
		m_speedGaugeObj.setGauge(1.0f);
		// 数字 (整数部)
		m_speedNumObj = new NumObj(3, 28.0f);
		m_speedNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_speedNumObj.setNumTransXYZ(-180.0f, +0.0f, 0.0f);
		m_speedNumObj.setNumSeq(24);
		m_speedNumObj.setNum(0, true);
		m_speedNumObj.setParentObj(m_stateBaseObj);
		// 数字 (小数部)
		m_speedNumFewObj = new NumObj(1, 28.0f);
		m_speedNumFewObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_speedNumFewObj.setNumTransXYZ(-83.0f, +0.0f, 0.0f);
		m_speedNumFewObj.setNumSeq(24);
		m_speedNumFewObj.setNum(0, true);
		m_speedNumFewObj.setParentObj(m_stateBaseObj);
		// 点
		m_speedNumPointObj = new SS5AnimeObj();
		m_speedNumPointObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_speedNumPointObj.setTransXYZ(-106.0f, 0.0f, 0.0f);
		m_speedNumPointObj.changeSeq2(24, 10, false);
		m_speedNumPointObj.setParentObj(m_stateBaseObj);
		// KPゲージ
		m_kpGaugeObj = new SS5AnimeObj();
		m_kpGaugeObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_kpGaugeObj.setTransXYZ(170.0f, 0.0f, 0.0f);
		m_kpGaugeObj.changeSeq(18, false);
		m_kpGaugeObj.setParentObj(m_stateBaseObj);
		// KPゲージ (フィルター)
		m_kpGaugeFilterObj = new SS5GaugeObj();
		m_kpGaugeFilterObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_kpGaugeFilterObj.setTransXYZ(170.0f, 0.0f, 0.0f);
		m_kpGaugeFilterObj.changeSeq(19, false);
		m_kpGaugeFilterObj.setParentObj(m_stateBaseObj);
		// This starting value of 0.7 lasts only until the first exec recomputes it from KP.
		m_kpGaugeFilterObj.setGauge(0.7f);
		m_kpGaugeFilterObj.setRevers(1);
		// アイコン
		m_porterStatusIconObj = new SS5AnimeObj();
		m_porterStatusIconObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_porterStatusIconObj.setTransXYZ(-292.0f, +56.0f, 0.0f);
		m_porterStatusIconObj.changeSeq2(40,0, false);		// 走者アイコン
		m_porterStatusIconObj.setParentObj(m_stateBaseObj);
		m_riderStatusIconObj = new SS5AnimeObj();
		m_riderStatusIconObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_riderStatusIconObj.setTransXYZ(-224.0f, +56.0f, 0.0f);
		m_riderStatusIconObj.changeSeq2(40,2, false);		// 乗ってる
		m_riderStatusIconObj.setParentObj(m_stateBaseObj);
		// 背景 (経過時間)
		if (MapData.m_mode != RUNGAME_STRUCT.MODE.MEDAL){
			m_baseTimeObj = new SS5AnimeObj();
			m_baseTimeObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_baseTimeObj.setTransTopXYZ(-440.0f, -150, 0.0f);
			m_baseTimeObj.changeSeq2(10, 1, false);
			// 時間: 分
			m_timeMinNumObj = new NumObj(2, 17.0f);
			m_timeMinNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_timeMinNumObj.setNumTransTopXYZ(-450.0f, -146, 0.0f);
			m_timeMinNumObj.setNumSeq(28);
			m_timeMinNumObj.setNum(0, true);
			// 時間: 秒
			m_timeSecNumObj = new NumObj(2, 17.0f);
			m_timeSecNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_timeSecNumObj.setNumTransTopXYZ(-409.0f, -146, 0.0f);
			m_timeSecNumObj.setNumSeq(28);
			m_timeSecNumObj.setNum(0, false);
			// 時間: ミリ?
			m_timeMsecinNumObj = new NumObj(2, 17.0f);
			m_timeMsecinNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_timeMsecinNumObj.setNumTransTopXYZ(-368.0f, -146, 0.0f);
			m_timeMsecinNumObj.setNumSeq(28);
			m_timeMsecinNumObj.setNum(0, false);
			// 時間: コロン(:)
			m_timeColonObj = new SS5AnimeObj();
			m_timeColonObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_timeColonObj.setTransTopXYZ(-421.0f, -146.0f, 0.0f);
			m_timeColonObj.changeSeq2(28, 10, false);
			// 時間: コンマ(,)
			m_timeCommaObj = new SS5AnimeObj();
			m_timeCommaObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
			m_timeCommaObj.setTransTopXYZ(-380.0f, -146.0f, 0.0f);
			m_timeCommaObj.changeSeq2(28, 11, false);
		}
		// 背景 (距離)
		m_baseDistanceObj = new SS5AnimeObj();
		m_baseDistanceObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseDistanceObj.setTransTopXYZ(-440.0f, -112.0f, 0.0f);
		m_baseDistanceObj.changeSeq2(10, 0, false);
		// 距離数字 M
		m_distanceMObj = new SS5AnimeObj();
		m_distanceMObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_distanceMObj.setTransTopXYZ(-352.0f, -112.0f, 0.0f);
		m_distanceMObj.changeSeq2(28, 13, false);
		// 距離数字
		m_distanceNumObj = new NumObj(5, 17.0f);
		m_distanceNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_distanceNumObj.setNumTransTopXYZ(-437.0f, -110.0f, 0.0f);
		m_distanceNumObj.setNumSeq(28);
		m_distanceNumObj.setNum(0, true);
		// The distance shows five digits and the count shows four; both use the same number
		// sequence as the time digits, except that the count uses 27.
		m_distanceNumObj.setFixed(true);
		// 背景 (TC)
		m_baseTCObj = new SS5AnimeObj();
		m_baseTCObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseTCObj.setTransTopXYZ(-392.0f, -70.0f, 0.0f);
		m_baseTCObj.changeSeq(11, false);
		// TC
		m_tcObj = new SS5AnimeObj();
		m_tcObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_tcObj.setTransTopXYZ(-428.0f, -40.0f, 0.0f);
		m_tcObj.changeSeq2(12, 0, false);
		// TC ×
		m_tcCrossObj = new SS5AnimeObj();
		m_tcCrossObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_tcCrossObj.setTransTopXYZ(-392.0f, -44.0f, 0.0f);
		m_tcCrossObj.changeSeq2(27, 10, false);
		// TC数字
		m_tcNumObj = new NumObj(4, 17.0f);
		m_tcNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_tcNumObj.setNumTransTopXYZ(-372.0f, -44.0f, 0.0f);
		m_tcNumObj.setNumSeq(27);
		m_tcNumObj.setNum(0, true);
		m_tcNumObj.setFixed(true);
		m_tcNumObj.setPlacement(NumObj.PLACEMENT.LEFT);
		// TC種類
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.MEDAL){
			// Overrides the frame chosen at creation: frame 0 for MEDAL mode, frame 1 otherwise.
			m_tcObj.changeSeq2(12, 0, false);
		}
		else{
			m_tcObj.changeSeq2(12, 1, false);
		}
		// ランク
		if (MapData.m_mode == RUNGAME_STRUCT.MODE.GHOST){
			// The rank widget exists only in GHOST mode. setRank still stores the value in other
			// modes.
			m_rankObj = new RunRankObj();
			m_rankObj.setup();
			m_rankObj.setTransBottomXYZ(-488.0f, +202.0f, 0.0f);
		}
		// KP文字
		m_kpNowFontObj = new FontObj();
		m_kpNowFontObj.setTransBottomXYZ(28.0f, 44.0f, 0.0f);
		m_kpNowFontObj.setSize(20);
		m_kpNowFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_kpNowFontObj.text("0/0");
		m_kpNowFontObj.setPlacement(FontObj.PLACE.CENTER);
	}
	/** ゲームUI セットアップ。 */
	public void setupMiniMap(List<PorterBaseObj> porters){
		// This can be called apart from setup. Until it is called, exec and draw skip the minimap.
		m_miniMapObj = new RunUiMiniMapObj();
		m_miniMapObj.setup(porters);
	}
	/** リザルト ランク設定。 */
	public void setRank(int rank){
		// The value is kept even when no rank widget exists, so getRank still returns it.
		m_rank = rank;
		if (m_rankObj == null){
			return;
		}
		m_rankObj.setRank(rank);
	}
	/** リザルト ランク取得。 */
	public int getRank(){
		return m_rank;
	}
	/** リザルト タイム取得。 */
	public int getTime(){
		return m_timeNum;
	}
	/** バッドステータスアイコン 制御。 */
	public void badStatusControl(){
		// Returns early when setup has not run and there is no runner to read.
		if (m_runnerObj == null){
			return;
		}
		// バッドステータスアイコン
		// [ズルッ]状態
		if (m_runnerObj.checkCharaSpState(20) == true ||
			m_runnerObj.checkCharaSpState(22) == true
			){
			// 無いなら
			if (m_badStatusObj == null){
				// Creates the badge once, when state 20 or 22 first appears, at the same offset as
				// the KP gauge.
				m_badStatusObj = new SS5AnimeObj();
				m_badStatusObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
				m_badStatusObj.setTransXYZ(170.0f, 0.0f, 0.0f);
				m_badStatusObj.changeSeq(39, false);
				m_badStatusObj.setParentObj(m_stateBaseObj);
			}
		}
		else{
			// Dropping the reference when neither state is active makes the next occurrence
			// rebuild the badge from the start.
			m_badStatusObj = null;
		}
	}
}
