/*
 * Touch thresholds for menus: the frame count before a press counts as a hold, and the distance
 * before it counts as a drag.
 */
using UnityEngine;

public class MenuDefine
{
	public const int TOUCH_HOLD_FRAME = 10;	// ホールド扱いフレーム数
	public const float TOUCH_DRAG_MIN = 16f;// ドラッグ扱い誤差距離
}
