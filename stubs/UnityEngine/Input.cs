// Stand-in for the Unity engine (UnityEngine): touch, mouse, keys and the on-screen keyboard.
// No device is read: the program that plays Unity's part feeds them frame by frame (feedMouse, feedKey,
// endFrame, TouchScreenKeyboard.feedText).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool s_hold, s_prevHold;
		static Vector3 s_mousePos;
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException(nameof(index)); }
		public static Vector3 mousePosition { get { return s_mousePos; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_hold; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_hold && !s_prevHold; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_hold && s_prevHold; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		// 代役: このフレームのマウス (画面のピクセル座標、左下が原点)
		public static void feedMouse(bool hold, float x, float y)
		{
			s_hold = hold;
			s_mousePos = new Vector3(x, y, 0f);
		}
		// 代役: このフレームに押されたキー
		public static void feedKey(KeyCode key) { s_keysDown.Add(key); }
		// 代役: フレームの終わり (押下・離しはそのフレームだけ)
		public static void endFrame()
		{
			s_prevHold = s_hold;
			s_keysDown.Clear();
		}
	}

	public enum TouchScreenKeyboardType { Default, NumberPad }

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_open;
		public string text;
		public bool active;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline)
		{
			s_open = new TouchScreenKeyboard { text = text, active = true };
			return s_open;
		}
		// 代役: 開いているキーボードに文字を打ち込んで閉じる
		public static bool feedText(string text)
		{
			if (s_open == null || !s_open.active) return false;
			s_open.text = text;
			s_open.active = false;
			return true;
		}
	}
}
