using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void PrologueLeadsToTheLobby()
	{
		Start("Prologue");
		Assert.Contains("PrologueLayer0/typewriter/label: " + LangPack.Get("Prologue_1"), Run("wait 3", "show"));

		Run("wait 30");
		Assert.Equal("Lobby", Engine.ActiveScene);
		Assert.NotNull(Object.FindObjectOfType<LobbyUI>());
	}
}
