/*
 * Checks the first run: the prologue text types out and hands over to the lobby, and the lobby
 * also starts under a culture that uses another calendar.
 */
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

		// A device whose locale keeps another calendar reads the server's time and starts too.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
		// finally restores the culture so later tests format dates and numbers as before.
		try { Start("Lobby"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.NotNull(Object.FindObjectOfType<LobbyUI>());
	}
}
