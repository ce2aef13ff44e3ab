/*
 * Turns Unity's per-frame touch input, or the left mouse button when there are no touches, into
 * static per-finger state that the rest of the game polls. Once per frame a caller runs updata (or
 * updataSecond), which clears the one-frame flags, sets them again from the current touch phases,
 * and records trigger, hold, release and repeat positions as offsets from the screen center scaled
 * by x_par and y_par. The getters and the rectangle and circle hit tests only read these arrays,
 * so they reflect the latest update call. The sleep flags mute getHold, getTrigger and getRelease
 * without changing the stored data.
 */
using System;
using UnityEngine;

public class StTouch : MonoBehaviour
{
	/// <summary>
	/// Matches the length of every per-finger array below, so it is the hard upper bound for finger
	/// indices.
	/// </summary>
	public const int FINGER_COMMON_MAX = 2;
	public const int REPEAT_FRAME = 3;
	public const int REPEAT_START_FRAME = 20;
	public const float DRAG_MIN = 8f;
	public const int ANY_FINGER = -100;
	/// <summary>
	/// The same bounds appear as literals in touchTriggerCommon and touchHoldCommon, so changing
	/// these constants alone does not move that area.
	/// </summary>
	public const float AREA_LEFT = 0f;
	public const float AREA_RIGHT = 640f;
	public const float AREA_TOP = 0f;
	public const float AREA_BOTTOM = 1136f;
	/// <summary>
	/// Number of finger slots the update and query loops walk; it must stay at or below 2 (the
	/// array length), or the loops index past the end. With 1, only fingerId 0 is tracked.
	/// </summary>
	public static int FINGER_MAX = 1;
	/// <summary>
	/// When set, the matching getHold/getTrigger/getRelease returns false; position getters and
	/// touchRect* tests ignore these flags.
	/// </summary>
	public static bool m_sleepHold = false;
	public static bool m_sleepTrig = false;
	public static bool m_sleepRele = false;
	public static bool m_sleepRept = false;
	/// <summary>
	/// One-frame flags per finger: hold stays true while pressed, trigger only on the press frame,
	/// release only on the lift frame, repeat on the press frame and then periodically while held.
	/// </summary>
	public static bool[] m_holdFlag = new bool[2];
	public static bool[] m_trigFlag = new bool[2];
	public static bool[] m_releFlag = new bool[2];
	public static bool[] m_reptFlag = new bool[2];
	/// <summary>
	/// Positions are in the centered, scaled space built in updata; init sets them to (-1,-1).
	/// Release position is copied from the last hold position, not read from the lift event.
	/// </summary>
	public static Vector2[] m_holdPos = new Vector2[2];
	public static Vector2[] m_trigPos = new Vector2[2];
	public static Vector2[] m_relePos = new Vector2[2];
	public static Vector2[] m_reptPos = new Vector2[2];
	/// <summary>
	/// Unit directions from trigger to release and from trigger to hold, left as (0,0) when the two
	/// points coincide.
	/// </summary>
	public static Vector2[] m_vecTrigRele = new Vector2[2];
	public static Vector2[] m_vecTrigHold = new Vector2[2];
	public static float[] m_trigReleLength = new float[2];
	public static float[] m_trigHoldLength = new float[2];
	/// <summary>
	/// Frames held since the last trigger, counting the trigger frame as 1; it keeps its value
	/// after release until the next press.
	/// </summary>
	public static int[] m_trigReleTime = new int[2];
	/// <summary>
	/// Countdown to the next repeat pulse, started at REPEAT_START_FRAME and reloaded with
	/// REPEAT_FRAME.
	/// </summary>
	public static int[] m_reptFrame = new int[2];
	public static int m_allReleaseOrder = 0;
	/// <summary>
	/// Resets both array slots regardless of FINGER_MAX, so a later rise of FINGER_MAX up to 2
	/// starts from clean values.
	/// </summary>
	public static void init()
	{
		for (int i = 0; i < 2; i++)
		{
			m_holdFlag[i] = false;
			m_trigFlag[i] = false;
			m_releFlag[i] = false;
			m_reptFlag[i] = false;
			m_holdPos[i] = new Vector2(-1f, -1f);
			m_trigPos[i] = new Vector2(-1f, -1f);
			m_relePos[i] = new Vector2(-1f, -1f);
			m_reptPos[i] = new Vector2(-1f, -1f);
			m_vecTrigRele[i] = new Vector2(0f, 0f);
			m_trigReleLength[i] = 0f;
			m_trigHoldLength[i] = 0f;
			m_trigReleTime[i] = 0;
			m_reptFrame[i] = 0;
		}
	}
	/// <summary>
	/// Reads this frame's input into the static arrays. Positions become (screen point minus screen
	/// center) times x_par/y_par, so y grows upward and (0,0) is the screen middle; e.g. on a
	/// 640x1136 screen with both factors 1, a touch at (320, 1000) is stored as (0, 432).
	/// </summary>
	public static void updata(float offset_touchx, float offset_touchy, float x_par, float y_par, int window_height)
	{
		// Clears the one-frame flags first so a flag survives only for the frame it was raised in;
		// hold is also cleared and re-raised each frame while the pointer stays down.
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			StTouch.m_holdFlag[i] = false;
			StTouch.m_trigFlag[i] = false;
			StTouch.m_releFlag[i] = false;
			StTouch.m_reptFlag[i] = false;
		}
		int num;
		// With no touches the mouse stands in as finger 0; the else-if chain means the down frame
		// sets both trigger and hold, later frames only hold, and the up frame only release.
		if (Input.touchCount <= 0)
		{
			num = 0;
			if (Input.GetMouseButtonDown(0))
			{
				StTouch.m_trigFlag[num] = true;
				StTouch.m_holdFlag[num] = true;
			}
			else if (Input.GetMouseButton(0))
			{
				StTouch.m_holdFlag[num] = true;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				StTouch.m_releFlag[num] = true;
			}
			// Stays (0,0) on frames with no press, but on those frames only the release branch
			// runs and it reads m_holdPos instead, so the zero is never stored.
			Vector2 vector = new Vector2(0f, 0f);
			if (StTouch.m_trigFlag[num] || StTouch.m_holdFlag[num])
			{
				Vector2 mousePosition = Input.mousePosition;
				Vector2 vector2 = new Vector2(mousePosition.x - (float)Screen.width / 2f, mousePosition.y - (float)Screen.height / 2f);
				vector2.x *= x_par;
				vector2.y *= y_par;
				vector.x = vector2.x;
				vector.y = vector2.y;
			}
			// Release is handled before trigger so the trigger-to-release distance and direction
			// use the press that just ended, not a new one from this frame.
			if (StTouch.m_releFlag[num])
			{
				StTouch.m_relePos[num] = StTouch.m_holdPos[num];
				StTouch.m_trigReleLength[num] = Vector2.Distance(StTouch.m_relePos[num], StTouch.m_trigPos[num]);
				StTouch.m_vecTrigRele[num] = StTouch.m_relePos[num] - StTouch.m_trigPos[num];
				if (StTouch.m_vecTrigRele[num].x != 0f || StTouch.m_vecTrigRele[num].y != 0f)
				{
					StTouch.m_vecTrigRele[num].Normalize();
				}
			}
			// Handled before the hold step so that on the press frame hold distance is measured
			// from the new trigger position and comes out 0.
			if (StTouch.m_trigFlag[num])
			{
				// Trace: the press frame sets 20 and the hold step right after drops it to 19; it
				// reaches 0 nineteen held frames later, firing a repeat, then reloads to 3 and
				// fires every third frame while held.
				StTouch.m_reptFrame[num] = 20;
				StTouch.m_reptFlag[num] = true;
				StTouch.m_trigPos[num] = vector;
				StTouch.m_trigReleTime[num] = 0;
			}
			if (StTouch.m_holdFlag[num])
			{
				StTouch.m_holdPos[num] = vector;
				StTouch.m_trigHoldLength[num] = Vector2.Distance(StTouch.m_holdPos[num], StTouch.m_trigPos[num]);
				StTouch.m_vecTrigHold[num] = StTouch.m_holdPos[num] - StTouch.m_trigPos[num];
				if (StTouch.m_vecTrigHold[num].x != 0f || StTouch.m_vecTrigHold[num].y != 0f)
				{
					StTouch.m_vecTrigHold[num].Normalize();
				}
				// Only counts down while held, so releasing freezes the countdown until the next
				// trigger restarts it at 20.
				StTouch.m_reptFrame[num]--;
				if (StTouch.m_reptFrame[num] <= 0)
				{
					StTouch.m_reptFrame[num] = 3;
					StTouch.m_reptFlag[num] = true;
				}
				StTouch.m_trigReleTime[num]++;
			}
			// The repeat position is only refreshed on pulse frames, so between pulses it holds
			// the point where the last pulse fired.
			if (StTouch.m_reptFlag[num])
			{
				StTouch.m_reptPos[num] = vector;
			}
		}
		else
		{
			// Each touch writes into the slot named by its fingerId; ids outside 0..FINGER_MAX-1
			// are skipped, so with FINGER_MAX 1 extra fingers have no effect.
			for (int j = 0; j < Input.touchCount; j++)
			{
				Touch touch = Input.GetTouch(j);
				num = touch.fingerId;
				if (num < StTouch.FINGER_MAX)
				{
					if (num > -1)
					{
						TouchPhase phase = touch.phase;
						switch (phase)
						{
						case TouchPhase.Began:
							StTouch.m_holdFlag[num] = true;
							StTouch.m_trigFlag[num] = true;
							break;
						case TouchPhase.Moved:
							StTouch.m_holdFlag[num] = true;
							break;
						case TouchPhase.Stationary:
							StTouch.m_holdFlag[num] = true;
							break;
						// Ended and Canceled are both treated as a release; any other phase leaves
						// all flags cleared for that finger this frame.
						default:
							if (phase == TouchPhase.Ended)
							{
								StTouch.m_releFlag[num] = true;
							}
							else if (phase == TouchPhase.Canceled)
							{
								StTouch.m_releFlag[num] = true;
							}
							break;
						}
						// Unlike the mouse path, the position is converted on every phase, but a
						// release still reports the last hold position rather than this one.
						Vector2 vector = new Vector2(0f, 0f);
						Vector2 position = touch.position;
						Vector2 vector2 = new Vector2(position.x - (float)Screen.width / 2f, position.y - (float)Screen.height / 2f);
						vector2.x *= x_par;
						vector2.y *= y_par;
						vector.x = vector2.x;
						vector.y = vector2.y;
						// Same step order as the mouse path: release, then trigger, then hold,
						// then repeat, for the same reasons.
						if (StTouch.m_releFlag[num])
						{
							StTouch.m_relePos[num] = StTouch.m_holdPos[num];
							StTouch.m_trigReleLength[num] = Vector2.Distance(StTouch.m_relePos[num], StTouch.m_trigPos[num]);
							StTouch.m_vecTrigRele[num] = StTouch.m_relePos[num] - StTouch.m_trigPos[num];
							if (StTouch.m_vecTrigRele[num].x != 0f || StTouch.m_vecTrigRele[num].y != 0f)
							{
								StTouch.m_vecTrigRele[num].Normalize();
							}
						}
						if (StTouch.m_trigFlag[num])
						{
							StTouch.m_reptFrame[num] = 20;
							StTouch.m_reptFlag[num] = true;
							StTouch.m_trigPos[num] = vector;
							StTouch.m_trigReleTime[num] = 0;
						}
						if (StTouch.m_holdFlag[num])
						{
							StTouch.m_holdPos[num] = vector;
							StTouch.m_trigHoldLength[num] = Vector2.Distance(StTouch.m_holdPos[num], StTouch.m_trigPos[num]);
							StTouch.m_vecTrigHold[num] = StTouch.m_holdPos[num] - StTouch.m_trigPos[num];
							if (StTouch.m_vecTrigHold[num].x != 0f || StTouch.m_vecTrigHold[num].y != 0f)
							{
								StTouch.m_vecTrigHold[num].Normalize();
							}
							StTouch.m_reptFrame[num]--;
							if (StTouch.m_reptFrame[num] <= 0)
							{
								StTouch.m_reptFrame[num] = 3;
								StTouch.m_reptFlag[num] = true;
							}
							StTouch.m_trigReleTime[num]++;
						}
						if (StTouch.m_reptFlag[num])
						{
							StTouch.m_reptPos[num] = vector;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Same pipeline as updata, except that on the mouse path the down frame raises only hold, so
	/// with a mouse and no touches the trigger flag, trigger position and repeat start are not set
	/// by this method; the touch path matches updata.
	/// </summary>
	public static void updataSecond(float offset_touchx, float offset_touchy, float x_par, float y_par, int window_height)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			StTouch.m_holdFlag[i] = false;
			StTouch.m_trigFlag[i] = false;
			StTouch.m_releFlag[i] = false;
			StTouch.m_reptFlag[i] = false;
		}
		int num;
		// On the mouse path the trigger flag stays false, so the trigger block below does not run
		// and m_trigPos keeps its earlier value; hold distances are measured from it.
		if (Input.touchCount <= 0)
		{
			num = 0;
			if (Input.GetMouseButtonDown(0))
			{
				StTouch.m_holdFlag[num] = true;
			}
			else if (Input.GetMouseButton(0))
			{
				StTouch.m_holdFlag[num] = true;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				StTouch.m_releFlag[num] = true;
			}
			Vector2 vector = new Vector2(0f, 0f);
			if (StTouch.m_trigFlag[num] || StTouch.m_holdFlag[num])
			{
				Vector2 mousePosition = Input.mousePosition;
				Vector2 vector2 = new Vector2(mousePosition.x - (float)Screen.width / 2f, mousePosition.y - (float)Screen.height / 2f);
				vector2.x *= x_par;
				vector2.y *= y_par;
				vector.x = vector2.x;
				vector.y = vector2.y;
			}
			if (StTouch.m_releFlag[num])
			{
				StTouch.m_relePos[num] = StTouch.m_holdPos[num];
				StTouch.m_trigReleLength[num] = Vector2.Distance(StTouch.m_relePos[num], StTouch.m_trigPos[num]);
				StTouch.m_vecTrigRele[num] = StTouch.m_relePos[num] - StTouch.m_trigPos[num];
				if (StTouch.m_vecTrigRele[num].x != 0f || StTouch.m_vecTrigRele[num].y != 0f)
				{
					StTouch.m_vecTrigRele[num].Normalize();
				}
			}
			if (StTouch.m_trigFlag[num])
			{
				StTouch.m_reptFrame[num] = 20;
				StTouch.m_reptFlag[num] = true;
				StTouch.m_trigPos[num] = vector;
				StTouch.m_trigReleTime[num] = 0;
			}
			if (StTouch.m_holdFlag[num])
			{
				StTouch.m_holdPos[num] = vector;
				StTouch.m_trigHoldLength[num] = Vector2.Distance(StTouch.m_holdPos[num], StTouch.m_trigPos[num]);
				StTouch.m_vecTrigHold[num] = StTouch.m_holdPos[num] - StTouch.m_trigPos[num];
				if (StTouch.m_vecTrigHold[num].x != 0f || StTouch.m_vecTrigHold[num].y != 0f)
				{
					StTouch.m_vecTrigHold[num].Normalize();
				}
				StTouch.m_reptFrame[num]--;
				if (StTouch.m_reptFrame[num] <= 0)
				{
					StTouch.m_reptFrame[num] = 3;
					StTouch.m_reptFlag[num] = true;
				}
				StTouch.m_trigReleTime[num]++;
			}
			if (StTouch.m_reptFlag[num])
			{
				StTouch.m_reptPos[num] = vector;
			}
		}
		else
		{
			// Touch handling here is the same as in updata, Began included, so trigger data is set
			// for real touches.
			for (int j = 0; j < Input.touchCount; j++)
			{
				Touch touch = Input.GetTouch(j);
				num = touch.fingerId;
				if (num < StTouch.FINGER_MAX)
				{
					if (num > -1)
					{
						TouchPhase phase = touch.phase;
						switch (phase)
						{
						case TouchPhase.Began:
							StTouch.m_holdFlag[num] = true;
							StTouch.m_trigFlag[num] = true;
							break;
						case TouchPhase.Moved:
							StTouch.m_holdFlag[num] = true;
							break;
						case TouchPhase.Stationary:
							StTouch.m_holdFlag[num] = true;
							break;
						default:
							if (phase == TouchPhase.Ended)
							{
								StTouch.m_releFlag[num] = true;
							}
							else if (phase == TouchPhase.Canceled)
							{
								StTouch.m_releFlag[num] = true;
							}
							break;
						}
						Vector2 vector = new Vector2(0f, 0f);
						Vector2 position = touch.position;
						Vector2 vector2 = new Vector2(position.x - (float)Screen.width / 2f, position.y - (float)Screen.height / 2f);
						vector2.x *= x_par;
						vector2.y *= y_par;
						vector.x = vector2.x;
						vector.y = vector2.y;
						if (StTouch.m_releFlag[num])
						{
							StTouch.m_relePos[num] = StTouch.m_holdPos[num];
							StTouch.m_trigReleLength[num] = Vector2.Distance(StTouch.m_relePos[num], StTouch.m_trigPos[num]);
							StTouch.m_vecTrigRele[num] = StTouch.m_relePos[num] - StTouch.m_trigPos[num];
							if (StTouch.m_vecTrigRele[num].x != 0f || StTouch.m_vecTrigRele[num].y != 0f)
							{
								StTouch.m_vecTrigRele[num].Normalize();
							}
						}
						if (StTouch.m_trigFlag[num])
						{
							StTouch.m_reptFrame[num] = 20;
							StTouch.m_reptFlag[num] = true;
							StTouch.m_trigPos[num] = vector;
							StTouch.m_trigReleTime[num] = 0;
						}
						if (StTouch.m_holdFlag[num])
						{
							StTouch.m_holdPos[num] = vector;
							StTouch.m_trigHoldLength[num] = Vector2.Distance(StTouch.m_holdPos[num], StTouch.m_trigPos[num]);
							StTouch.m_vecTrigHold[num] = StTouch.m_holdPos[num] - StTouch.m_trigPos[num];
							if (StTouch.m_vecTrigHold[num].x != 0f || StTouch.m_vecTrigHold[num].y != 0f)
							{
								StTouch.m_vecTrigHold[num].Normalize();
							}
							StTouch.m_reptFrame[num]--;
							if (StTouch.m_reptFrame[num] <= 0)
							{
								StTouch.m_reptFrame[num] = 3;
								StTouch.m_reptFlag[num] = true;
							}
							StTouch.m_trigReleTime[num]++;
						}
						if (StTouch.m_reptFlag[num])
						{
							StTouch.m_reptPos[num] = vector;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Indices outside 0..FINGER_MAX-1, including -1, return a zero vector; there is no any-finger
	/// form for these trigger/release/hold getters.
	/// </summary>
	public static Vector2 getTriggerReleaseVec(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return new Vector2(0f, 0f);
		}
		return StTouch.m_vecTrigRele[idx];
	}
	public static Vector2 getTriggerHoldVec(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return new Vector2(0f, 0f);
		}
		return StTouch.m_vecTrigHold[idx];
	}
	public static float getTriggerReleaseLength(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_trigReleLength[idx];
	}
	/// <summary>
	/// Uses hold minus trigger; after a release m_holdPos is no longer updated and equals
	/// m_relePos, so this gives the trigger-to-release X offset.
	/// </summary>
	public static float getTriggerReleaseX(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_holdPos[idx].x - StTouch.m_trigPos[idx].x;
	}
	public static float getTriggerReleaseY(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_holdPos[idx].y - StTouch.m_trigPos[idx].y;
	}
	/// <summary>
	/// Returns the held frame count, which is not reset on release, so after a lift it reports how
	/// long the press lasted.
	/// </summary>
	public static int getTriggerReleaseTime(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0;
		}
		return StTouch.m_trigReleTime[idx];
	}
	/// <summary>
	/// While the pointer is held this is the current drag offset on X; after release it keeps the
	/// last held offset.
	/// </summary>
	public static float getTriggerHoldX(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_holdPos[idx].x - StTouch.m_trigPos[idx].x;
	}
	public static float getTriggerHoldY(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_holdPos[idx].y - StTouch.m_trigPos[idx].y;
	}
	/// <summary>
	/// Not cleared on release, so it keeps the last drag distance until the next press resets it to
	/// 0.
	/// </summary>
	public static float getTriggerHoldLength(int idx)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return 0f;
		}
		return StTouch.m_trigHoldLength[idx];
	}
	/// <summary>
	/// idx -1 (the default) means any finger: it returns true if any slot 0..FINGER_MAX-1 is held;
	/// other negative values return false.
	/// </summary>
	public static bool getHold(int idx = -1)
	{
		if (StTouch.m_sleepHold)
		{
			return false;
		}
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_holdFlag[i])
				{
					return true;
				}
			}
			return false;
		}
		return StTouch.m_holdFlag[idx];
	}
	/// <summary>
	/// Same any-finger rule as getHold, with m_sleepTrig muting the result.
	/// </summary>
	public static bool getTrigger(int idx = -1)
	{
		if (StTouch.m_sleepTrig)
		{
			return false;
		}
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_trigFlag[i])
				{
					return true;
				}
			}
			return false;
		}
		return StTouch.m_trigFlag[idx];
	}
	/// <summary>
	/// Same any-finger rule as getHold, with m_sleepRele muting the result.
	/// </summary>
	public static bool getRelease(int idx = -1)
	{
		if (StTouch.m_sleepRele)
		{
			return false;
		}
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_releFlag[i])
				{
					return true;
				}
			}
			return false;
		}
		return StTouch.m_releFlag[idx];
	}
	/// <summary>
	/// With idx -1 it returns the position of the lowest-numbered held finger, or (0,0) when none
	/// is held; it ignores the sleep flags.
	/// </summary>
	public static Vector2 getHoldPos(int idx = -1)
	{
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return new Vector2(0f, 0f);
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_holdFlag[i])
				{
					return StTouch.m_holdPos[i];
				}
			}
			return new Vector2(0f, 0f);
		}
		return StTouch.m_holdPos[idx];
	}
	/// <summary>
	/// With idx -1 it returns the first finger triggered this frame, else (0,0); with a specific
	/// idx it returns the stored point even on frames without a trigger.
	/// </summary>
	public static Vector2 getTriggerPos(int idx = -1)
	{
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return new Vector2(0f, 0f);
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_trigFlag[i])
				{
					return StTouch.m_trigPos[i];
				}
			}
			return new Vector2(0f, 0f);
		}
		return StTouch.m_trigPos[idx];
	}
	/// <summary>
	/// With idx -1 it returns the first finger released this frame, else (0,0).
	/// </summary>
	public static Vector2 getReleasePos(int idx = -1)
	{
		if (idx < -1 || idx >= StTouch.FINGER_MAX)
		{
			return new Vector2(0f, 0f);
		}
		if (idx == -1)
		{
			for (int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if (StTouch.m_releFlag[i])
				{
					return StTouch.m_relePos[i];
				}
			}
			return new Vector2(0f, 0f);
		}
		return StTouch.m_relePos[idx];
	}
	/// <summary>
	/// True if any finger slot triggers inside the rectangle this frame.
	/// </summary>
	public static bool touchRectTrigger(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectTrigger(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The rectangle is centered on (x, y) with full width w and height h, and edges are excluded;
	/// e.g. x=100, w=40 accepts 80 &lt; px &lt; 120.
	/// </summary>
	public static bool touchRectTrigger(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_trigFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_trigPos[idx].x > x - num && StTouch.m_trigPos[idx].y > y - num2 && x + num > StTouch.m_trigPos[idx].x && y + num2 > StTouch.m_trigPos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Needs top numerically above bottom because y grows upward: the point must satisfy left &lt;
	/// px &lt; right and bottom &lt; py &lt; top, with strict edges.
	/// </summary>
	public static bool touchRectTriggerLTRB(int idx, float left, float top, float right, float bottom)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_trigFlag[idx] && StTouch.m_trigPos[idx].x > left && StTouch.m_trigPos[idx].y < top && right > StTouch.m_trigPos[idx].x && bottom < StTouch.m_trigPos[idx].y;
	}
	public static bool touchRectHold(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectHold(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Same centered-rectangle test as touchRectTrigger, but on the current hold position, so it is
	/// true on every held frame inside the area.
	/// </summary>
	public static bool touchRectHold(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_holdFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_holdPos[idx].x > x - num && StTouch.m_holdPos[idx].y > y - num2 && x + num > StTouch.m_holdPos[idx].x && y + num2 > StTouch.m_holdPos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	public static bool touchRectHoldLTRB(int idx, float left, float top, float right, float bottom)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_holdFlag[idx] && StTouch.m_holdPos[idx].x > left && StTouch.m_holdPos[idx].y < top && right > StTouch.m_holdPos[idx].x && bottom < StTouch.m_holdPos[idx].y;
	}
	public static bool touchRectRelease(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectRelease(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Tests the release point, which is the last hold position before the lift.
	/// </summary>
	public static bool touchRectRelease(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_releFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_relePos[idx].x > x - num && StTouch.m_relePos[idx].y > y - num2 && x + num > StTouch.m_relePos[idx].x && y + num2 > StTouch.m_relePos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	public static bool touchRectReleaseLTRB(int idx, float left, float top, float right, float bottom)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_releFlag[idx] && StTouch.m_relePos[idx].x > left && StTouch.m_relePos[idx].y < top && right > StTouch.m_relePos[idx].x && bottom < StTouch.m_relePos[idx].y;
	}
	public static bool touchRectRepeat(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectRepeat(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Fires on the repeat pulses described in updata, so a held button inside the rectangle
	/// reports true on the press frame, 19 frames later, then every third frame.
	/// </summary>
	public static bool touchRectRepeat(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_reptFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_reptPos[idx].x > x - num && StTouch.m_reptPos[idx].y > y - num2 && x + num > StTouch.m_reptPos[idx].x && y + num2 > StTouch.m_reptPos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	public static bool touchRectRepeatLTRB(int idx, float left, float top, float right, float bottom)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_reptFlag[idx] && StTouch.m_reptPos[idx].x > left && StTouch.m_reptPos[idx].y < top && right > StTouch.m_reptPos[idx].x && bottom < StTouch.m_reptPos[idx].y;
	}
	public static bool touchRectTriggerHold(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectTriggerHold(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Requires both the press start and the current hold point to be inside, so a press that began
	/// outside and slid in does not count.
	/// </summary>
	public static bool touchRectTriggerHold(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_holdFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_trigPos[idx].x > x - num && StTouch.m_trigPos[idx].y > y - num2 && x + num > StTouch.m_trigPos[idx].x && y + num2 > StTouch.m_trigPos[idx].y && StTouch.m_holdPos[idx].x > x - num && StTouch.m_holdPos[idx].y > y - num2 && x + num > StTouch.m_holdPos[idx].x && y + num2 > StTouch.m_holdPos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	public static bool touchRectTriggerRelease(float x, float y, float w, float h)
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.touchRectTriggerRelease(i, x, y, w, h))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// True only on the release frame when both the press start and the release point lie inside,
	/// so a press that left the rectangle before lifting is rejected.
	/// </summary>
	public static bool touchRectTriggerRelease(int idx, float x, float y, float w, float h)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_releFlag[idx])
		{
			float num = w / 2f;
			float num2 = h / 2f;
			if (StTouch.m_trigPos[idx].x > x - num && StTouch.m_trigPos[idx].y > y - num2 && x + num > StTouch.m_trigPos[idx].x && y + num2 > StTouch.m_trigPos[idx].y && StTouch.m_relePos[idx].x > x - num && StTouch.m_relePos[idx].y > y - num2 && x + num > StTouch.m_relePos[idx].x && y + num2 > StTouch.m_relePos[idx].y)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Inclusive circle test: a hold point exactly r away from (x, y) still counts.
	/// </summary>
	public static bool touchCircleHold(int idx, float x, float y, float r)
	{
		if (idx <= -1 || idx >= StTouch.FINGER_MAX)
		{
			return false;
		}
		if (StTouch.m_holdFlag[idx])
		{
			Vector2 a = new Vector2(StTouch.m_holdPos[idx].x, StTouch.m_holdPos[idx].y);
			Vector2 b = new Vector2(x, y);
			if (Vector2.Distance(a, b) <= r)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses DRAG_MIN (8) as the threshold; it does not check the hold flag, so after release it
	/// still reports the last drag distance.
	/// </summary>
	public static bool checkMinDrag(int idx)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_trigHoldLength[idx] >= 8f;
	}
	public static bool checkMinDrag(int idx, float length)
	{
		return idx > -1 && idx < StTouch.FINGER_MAX && StTouch.m_trigHoldLength[idx] >= length;
	}
	/// <summary>
	/// Accepts a trigger strictly inside 0 &lt; x &lt; 640 and 0 &lt; y &lt; 1136 in the centered,
	/// scaled space used for the stored positions.
	/// </summary>
	public static bool touchTriggerCommon()
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.m_trigFlag[i] && StTouch.m_trigPos[i].x > 0f && StTouch.m_trigPos[i].y > 0f && 640f > StTouch.m_trigPos[i].x && 1136f > StTouch.m_trigPos[i].y)
			{
				return true;
			}
		}
		return false;
	}
	public static bool touchHoldCommon()
	{
		for (int i = 0; i < StTouch.FINGER_MAX; i++)
		{
			if (StTouch.m_holdFlag[i] && StTouch.m_holdPos[i].x > 0f && StTouch.m_holdPos[i].y > 0f && 640f > StTouch.m_holdPos[i].x && 1136f > StTouch.m_holdPos[i].y)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Only getHold reads this flag; hold state is still tracked while it is set.
	/// </summary>
	public static void sleepHold(bool flag)
	{
		StTouch.m_sleepHold = flag;
	}
	public static void sleepTrig(bool flag)
	{
		StTouch.m_sleepTrig = flag;
	}
	public static void sleepRele(bool flag)
	{
		StTouch.m_sleepRele = flag;
	}
}
