// Base of the tests: one fresh player-data folder per run, tests run one at a time (the game
// keeps its state in statics, as it does on the device).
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
}
