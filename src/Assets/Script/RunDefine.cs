/*
 * Race constants and unit conversions: metres to position x at 64 per metre, speed to the km/h
 * gauge by SPEED_MAG, and seconds to frames at 60 per second.
 */
using UnityEngine;

public class RaceDefine
{
	public const int SKILL_START_DIST_MIN = 0;	// 疾走カットインが落下を止める最短距離(m)

	public const int SECOND_FRAME = 60;	// 1秒あたりのフレーム数

	public const float SPEED_MAG = 4.6f;	// 速度とキロメートル速度の擬似変換比

	/*
	 * 足場の角度ごとの速度補正値(速度の1/23 m/s減速) 変化分を速度値に変更（フレームごと変化値）
	 */
	public const float SPD_SLOPE_ATTRIBUTE_U45 = -3.9130435f;	// 減速
	public const float SPD_SLOPE_ATTRIBUTE_U30 = -3.0434783f;	// 減速
	public const float SPD_SLOPE_ATTRIBUTE_U15 = -1.9565217f;	// 減速
	public const float SPD_SLOPE_ATTRIBUTE_D45 = 3.9130435f;	// 加速
	public const float SPD_SLOPE_ATTRIBUTE_D30 = 3.0434783f;	// 加速
	public const float SPD_SLOPE_ATTRIBUTE_D15 = 1.9565217f;	// 加速

	public const float SPD_MIN_MAX = 4.347826f;	// 速度加速限界速度

	/*
	 *  m  -->  trans.x	： チップ1/4換算で計算可能
	 */
	public static float convertMeterToTransX (int m)
	{
		return m * 64;
	}

	/*
	 * trans.x  -->  m 	： チップ1/4換算で計算可能
	 */
	public static int convertTransXToMeter (float x)
	{
		// The cast truncates toward zero, so x = 130 gives 130/64 ≈ 2.03 and thus 2, and x = -10
		// gives 0.
		return (int)(x / 64f);
	}

	/*
	 * m -->  熱気ゲージ表示 km/h
	 */
	public static float convertSpeedToKm (float speed)
	{
		return speed * SPEED_MAG;
	}

	public static float convertKmToSpeed (float km)
	{
		return km / SPEED_MAG;
	}

	/*
	 * frame --> 秒数
	 */
	public static int convertSecondToFrame (int sec)
	{
		return sec * SECOND_FRAME;
	}

	public static int convertFrameToSecond (int frame)
	{
		// Integer division drops partial seconds, so 119 frames gives 1.
		return frame / SECOND_FRAME;
	}
}
