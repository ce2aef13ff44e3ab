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
//   days N                   the server stand-in's clock moves N days on
//   reinstall                delete the saved data and start the game again (a new install)
//   publish                  the server stand-in publishes a new resource pack (src/Resources again): res_ver goes up
//   start [SCENE]            the app starts again (GameMain's first scene SCENE, as chosen in Unity; default TitleScene)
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

		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.start().url);

		UnityPlayer.start();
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
					case "days": GameServer.timeShift += (long)n[0] * 86400; break;
					case "publish": GameServer.publishResource(); break;
					case "start": UnityPlayer.start(a.rest.Length > 0 ? a.rest : null); break;
					case "web": if (!WebViewObject.feedMessage(a.rest)) Console.WriteLine($"# frame {frame}: no web view is open"); break;
					case "reinstall": Directory.Delete(Application.persistentDataPath, true); PlayerPrefs.reload(); UnityPlayer.start(); break;
				}
			}
			UnityPlayer.frame(pointer.TryGetValue(frame, out var p) ? p : null);

			foreach (var a in actions.Where(a => a.frame == frame))
			{
				if (a.verb == "dump") Console.WriteLine($"--- frame {frame}: " + string.Join("\n", UnityPlayer.dump()));
				if (a.verb == "end") return 0;
			}
		}
		return 0;
	}
}
