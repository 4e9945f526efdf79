// Stand-in for the game's server: the console program (`dotnet run --project stubs/GameServer -- --port 5080 [--resources DIR] [--tutorial-stable]`).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5080;
			string resources = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length)
				{
					port = int.Parse(args[++i]);
				}
				else if (args[i] == "--resources" && i + 1 < args.Length)
				{
					resources = args[++i];
				}
			}
			Server server = new Server(resources);
			server.State.TutorialStable = Array.IndexOf(args, "--tutorial-stable") >= 0;
			server.Start(port);
			Console.WriteLine("Game server stand-in listening on " + server.BaseAddress + "/api (data: " + (server.Data.SourcePath ?? "built-in defaults") + ")");
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) =>
			{
				e.Cancel = true;
				quit.Set();
			};
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
