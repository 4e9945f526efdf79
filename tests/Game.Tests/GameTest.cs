using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game test: the server stand-in on a free loopback port (one for the whole run), the boot scene built by play's
/// builder, and the same touchscreen commands a player types.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly GameServer.Server Server = StartServer();
	protected string DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	static int users;

	static GameServer.Server StartServer()
	{
		GameServer.Server server = new GameServer.Server();
		server.Start(0);
		return server;
	}

	protected GameTest()
	{
		Debug.Quiet = true;
		Start();
	}

	/// <summary>Starts the game as play/ does (after a Reset, as a fresh program run with the same data folder).</summary>
	protected void Start()
	{
		Host.Reset();
		Game.RuntimeData.ClearAll();
		FreshStatics.Restore();
		BootScene.Start(Server.BaseAddress, DataDir);
	}

	/// <summary>Runs touchscreen commands and returns what they print.</summary>
	protected string Do(params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Execute));
	}

	protected string Screen { get { return Host.ScreenText(); } }

	/// <summary>A new unique account: owner name, account and password.</summary>
	protected static (string owner, string account, string password) NewAccount()
	{
		int n = ++users;
		return ("Own" + n, "acc" + n + "x" + Environment.ProcessId % 1000, "pw" + n + "pw");
	}

	/// <summary>Registering as a player does it: start, the tutorial talk, the register popup, confirm; ends on the main menu.</summary>
	protected (string owner, string account, string password) Register()
	{
		var acc = NewAccount();
		Do("tap startButton");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
		Do("tap userNameInputButton", "type " + acc.owner, "tap nameInputButton", "type " + acc.account,
			"tap pwdInputButton", "type " + acc.password, "tap okButton", "wait 3");
		for (int i = 0; i < 10 && (Screen.Contains("TalkDialog") || Screen.Contains("Daily_View")); i++)
		{
			Do(Screen.Contains("TalkDialog") ? "tap TalkDialog/button" : "wait 1");
		}
		return acc;
	}

	protected void AssertNoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	public void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
