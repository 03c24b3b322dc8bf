// Base of the tests: one fresh player-data folder per run, tests run one at a time (the game
// keeps its state in statics, as it does on the device). Tests drive the example's host.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	static GameTest()
	{
		Application.dataPath = Path.Combine(Path.GetTempPath(), "idlegame-tests-" + Guid.NewGuid().ToString("N"));
	}

	protected readonly StringWriter output = new StringWriter();
	protected Host host;

	/// <summary>Clears the objects of the last test and builds the scene, as the start does. Auto
	/// attack is off, so that no kill pays while a test counts (the restart tests see it on).</summary>
	protected void Start(string scene)
	{
		SMUser.AutoAttack = false;
		Engine.Reset();
		host = new Host(output);
		host.Start(scene);
	}

	/// <summary>Pays the player as a reward does.</summary>
	protected static void Give(RewardType type, int id, int value)
	{
		SMUser.Instance.GainReward(new RewardResult(type, id, 0, value));
	}

	/// <summary>Plays the lobby and tower tutorials to their end through their own steps, as a
	/// returning player has.</summary>
	protected void FinishTutorial()
	{
		if (TutorialManager.Instance.isLobbyTutorial) Start("Lobby");
		while (TutorialManager.Instance.isLobbyTutorial) TutorialManager.Instance.Next();
		if (TutorialManager.Instance.isTowerTutorial) Start("Challenge");
		while (TutorialManager.Instance.isTowerTutorial) TutorialManager.Instance.Next();
		TutorialManager.Instance.CompleteTowerMoveTutorial();
	}

	/// <summary>Runs the example as its own process on the player data in dataDir, as a player
	/// starts the game, and returns what it printed.</summary>
	protected static string RunExample(string dataDir, string scene, params string[] commands)
	{
		var info = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + scene)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		info.Environment["UNITY_DATA"] = dataDir;
		using (var process = System.Diagnostics.Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			foreach (string command in commands) process.StandardInput.WriteLine(command);
			process.StandardInput.WriteLine("quit");
			string text = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, error.Result);
			return text;
		}
	}

	/// <summary>The host's name for the index-th weapon cell of a grid with rows of columns cells.</summary>
	protected static string WeaponCell(int index, int columns)
	{
		return "InventoryWeaponCell" + index % columns + "[" + index / columns + "]";
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands) host.Execute(command);
		return output.ToString();
	}
}
