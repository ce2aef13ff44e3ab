// Stand-in for the Unity engine (UnityEngine): the Android bridge. There is no Android here: every call
// does nothing and answers an empty object, zero or null.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Unity gives the Java call's result; here an empty object or default.
		/// </summary>
		protected static T nothing<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return nothing<T>(); }
		public T Get<T>(string field) { return nothing<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public void CallStatic(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) { return nothing<T>(); }
		public T GetStatic<T>(string field) { return nothing<T>(); }
	}
}
