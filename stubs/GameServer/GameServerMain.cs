// Game server stand-in: run on its own, so that its state outlives one run of the game.
// usage: dotnet run --project stubs/GameServer -- [PORT]     (default 8765; answers on 127.0.0.1)
using System;
using System.Threading;

static class GameServerMain
{
	static void Main(string[] args)
	{
		GameServer server = GameServer.start(args.Length > 0 ? int.Parse(args[0]) : 8765);
		Console.WriteLine(server.url);
		Thread.Sleep(Timeout.Infinite);
	}
}
