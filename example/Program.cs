// The program that plays Unity's part, and no more: it puts GameMain on a GameObject, sends it Unity's
// messages frame by frame, feeds the input script and prints the frame dumps that the script asks for.
// usage: dotnet run --project example -- [SCRIPT]      (default: title.txt beside the program)
// Unless the setting GAME_SERVER_URL names a server, it starts the game server stand-in on 127.0.0.1.
//
// Script: one action a line, "FRAME ACTION ARGS"; coordinates are the game's (origin at the screen
// centre, y up, 1136 x 640), the same as the dumps print.
//   tap X Y                  press on FRAME, release on the next frame
//   drag X1 Y1 X2 Y2 N       press at X1 Y1, move to X2 Y2 over N frames, release
//   key escape               the back button
//   text STRING              type STRING into the open on-screen keyboard and close it
//   web MESSAGE              the open web page sends MESSAGE
//   fail API STS             the server stand-in answers the next call of API with status STS
//   dump                     print the scene and everything the frame drew
//   end                      stop
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string script = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "title.txt");
		var actions = File.ReadAllLines(script).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Select(l => l.Split(' ', 3)).Select(p => (frame: int.Parse(p[0]), verb: p[1], rest: p.Length > 2 ? p[2] : "")).ToList();

		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			server = GameServer.start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
		}

		Type gameMainType = Type.GetType("GameMain, Assembly-CSharp");
		if (gameMainType == null) { Console.Error.WriteLine("GameMain is not in the build yet"); return 1; }
		new GameObject("GameMain").AddComponent(gameMainType);
		var started = new HashSet<MonoBehaviour>();

		var pointer = new Dictionary<int, (float x, float y)>();		// frame -> held position
		int last = actions.Count > 0 ? actions.Max(a => a.frame) : 0;
		for (int frame = 0; frame <= last && !Application.quitRequested; frame++)
		{
			foreach (var a in actions.Where(a => a.frame == frame))
			{
				float[] n = a.rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.TryParse(v, out float f) ? f : 0f).ToArray();
				switch (a.verb)
				{
					case "tap": pointer[frame] = (n[0], n[1]); break;
					case "drag":
						for (int i = 0; i <= (int)n[4]; i++) pointer[frame + i] = (n[0] + (n[2] - n[0]) * i / n[4], n[1] + (n[3] - n[1]) * i / n[4]);
						break;
					case "key": Input.feedKey(KeyCode.Escape); break;
					case "text": if (!TouchScreenKeyboard.feedText(a.rest)) Console.WriteLine($"# frame {frame}: no keyboard is open"); break;
					case "fail": GameServer.failNext(a.rest.Split(' ')[0], int.Parse(a.rest.Split(' ')[1])); break;
					case "web": if (!WebViewObject.feedMessage(a.rest)) Console.WriteLine($"# frame {frame}: no web view is open"); break;
				}
			}
			bool hold = pointer.TryGetValue(frame, out var p);
			float h = (float)gameMainType.GetField("DISPLAY_H").GetValue(null);
			Input.feedMouse(hold, p.x * Screen.width / 1136f + Screen.width / 2f, p.y * Screen.height / h + Screen.height / 2f);

			Graphics.frame.Clear();
			// Unity と同じく、新しい MonoBehaviour には Start、すべてに Update
			MonoBehaviour[] fresh;
			while ((fresh = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(started.Add).ToArray()).Length > 0)
				foreach (MonoBehaviour b in fresh) b.SendMessage("Start");
			foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) b.SendMessage("Update");
			Input.endFrame();

			foreach (var a in actions.Where(a => a.frame == frame))
			{
				if (a.verb == "dump") dump(frame);
				if (a.verb == "end") return 0;
			}
		}
		return 0;
	}

	static void dump(int frame)
	{
		object scene = Type.GetType("SceneManager, Assembly-CSharp").GetField("m_nowScene").GetValue(null);
		string key = (string)scene?.GetType().GetMethod("getSceneKey").Invoke(scene, null);
		Console.WriteLine($"--- frame {frame}: {scene?.GetType().Name} {key}");
		foreach (string line in Graphics.describeFrame()) Console.WriteLine(line);
	}
}
