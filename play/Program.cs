// Stand-in for Unity's player: starts the boot scene and reads the text touchscreen from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:5080";
		string data = Path.Combine(Environment.CurrentDirectory, "playdata");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server") server = args[++i];
			else if (args[i] == "--data") data = args[++i];
		}
		BootScene.Start(server, data);
		Console.WriteLine(Host.ScreenText());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Console.WriteLine(Host.Execute(line));
		}
		return 0;
	}
}
