/*
 * Shows a countdown as whole seconds and a two-digit fraction, taken from
 * MapData.m_crystalLimitFrame on every exec. Call setup first, because exec calls setNum on both
 * number objects without a null check. exec refreshes the values and advances the colon and digit
 * objects, and draw renders them in the same order.
 */
using UnityEngine;

// 走る ゲーム画面
public class RunTimeLimitObj : BaseObj
{
	// メンバー ////
	protected SS5AnimeObj m_numPointObj;		// :
	protected NumObj m_timeSecNumObj;			// 秒
	protected NumObj m_timeMSecNumObj;			// ミリ秒

	/** 初期化。 */
	public override void init(){}
	/** 実行。 */
	public override void exec(){
		// Divides the frame count by 60 to get whole seconds; for example, 150 frames gives 2.
		int timeSec  = (int)(MapData.m_crystalLimitFrame/60);
		// Scales the 0–59 leftover frames by 1.66 to fill the two-digit field; 150 frames leaves
		// 30, and 30 × 1.66 = 49.8, which truncates to 49. The largest result is 97, from 59
		// frames.
		int timeSecMSec = (int)((MapData.m_crystalLimitFrame%60)*1.66f);
		m_timeSecNumObj.setNum(timeSec, false);
		m_timeMSecNumObj.setNum(timeSecMSec, false);
		// 時間: コロン(:)
		if (m_numPointObj != null){
			m_numPointObj.exec();
		}
		// 時間: 秒
		if (m_timeSecNumObj != null){
			m_timeSecNumObj.exec();
		}
		// 時間: ミリ?
		if (m_timeMSecNumObj != null){
			m_timeMSecNumObj.exec();
		}
	}
	/** 描画。 */
	public override void draw(){
		// 時間: コロン(:)
		if (m_numPointObj != null){
			m_numPointObj.draw();
		}
		// 時間: 秒
		if (m_timeSecNumObj != null){
			m_timeSecNumObj.draw();
		}
		// 時間: ミリ?
		if (m_timeMSecNumObj != null){
			m_timeMSecNumObj.draw();
		}
	}
	/** 解放。 */
	public override void exit(){}
	/** ゲームUI セットアップ。 */
	public void setup(){
		// 時間: 秒
		m_timeSecNumObj = new NumObj(2, 48.0f);
		// The seconds digits, the colon and the fraction digits all load the same animation data
		// and differ only in sequence number, position and digit size.
		m_timeSecNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_timeSecNumObj.setNumTransTopXYZ(-80.0f, -126, 0.0f);
		m_timeSecNumObj.setNumSeq(29);
		m_timeSecNumObj.setNum(0, false);
		// 時間: コロン(:)
		m_numPointObj = new SS5AnimeObj();
		m_numPointObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_numPointObj.setTransTopXYZ(4.0f, -134.0f, 0.0f);
		m_numPointObj.changeSeq2(29, 11, false);
		// 時間: ミリ?
		m_timeMSecNumObj = new NumObj(2, 28.0f);
		m_timeMSecNumObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_timeMSecNumObj.setNumTransTopXYZ(36.0f, -142, 0.0f);
		m_timeMSecNumObj.setNumSeq(30);
		m_timeMSecNumObj.setNum(0, false);
	}
}
