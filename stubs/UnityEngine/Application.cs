// Stand-in for the Unity engine (UnityEngine): application, system info, screen, player prefs, log, random and JSON.
// The data folder (Application.persistentDataPath, where PlayerPrefs keeps its file too) is the setting
// GAME_DATA_DIR, else ./savedata beside the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 30;
		public static string version = "1.0.0";
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		// 代役: 終了の要求を記録する (開く URL はどこへも行かない)
		public static bool quitRequested;
		public static void OpenURL(string url) { }
		public static void Quit() { quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem = Environment.OSVersion.VersionString;
		public static string deviceModel = "PC";
	}

	public enum ScreenOrientation { LandscapeLeft, LandscapeRight, AutoRotation }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub reports a fixed 1136x640 unless the fields are assigned, unlike Unity, which
		/// reports the real screen size.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_data;
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> data
		{
			get
			{
				if (s_data == null)
					s_data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return s_data;
			}
		}
		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return data.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { data[key] = value; }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(data)); }
		// 代役: 別のフォルダに切り替えたとき読み直す
		public static void reload() { s_data = null; }
	}

	// Unity のプレイヤーと同じく、ログは画面でなくデータフォルダの Player.log へ
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }	// 代役: エディタと同じく開発版
		public static void Log(object message) { lock (typeof(Debug)) File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine); }
	}

	public static class Random
	{
		static readonly System.Random s_rand = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : s_rand.Next(min, max); }
		/// <summary>
		/// Here the result never reaches max, unlike Unity's float Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_rand.NextDouble() * (max - min); }
	}

	// Unity と同じく public なフィールドを読み書きする
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json also writes public properties, unlike Unity's JsonUtility, which
		/// serializes fields only.
		/// </summary>
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
	}
}
