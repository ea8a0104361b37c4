/*
 * Checks that building the menu fetches a tag number from a local TagServer, shows it in the tag
 * label, stores it in GameBRIMENIX.Instance.tagNumber and unlocks achievements. It also checks
 * that a failed request shows an error and leaves the tag and achievements unset.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tag number GCGameServices asks the tag service for when the menu starts.
/// </summary>
public class TagTests
{
	static readonly string Tag1 = BRIMENIXConstants.GET_TAG_1_ACHIEVEMENT, Top100 = BRIMENIXConstants.GET_TOP_100_ACHIEVEMENT;

	/// <summary>
	/// Unlike Scenes.Menu, this skips Engine.Step, so RunUntil runs the first frame, and it uses
	/// the test's own server URL.
	/// </summary>
	static MenuScene Menu(GPGPlayerInfo player, string url)
	{
		Scenes.Clear();
		return MenuScene.Build(player, url);
	}

	[Fact]
	public void MenuStartShowsTheTagAndUnlocksItsAchievements()
	{
		TagServer server = new TagServer();
		server.Start();
		MenuScene m = Menu(Scenes.Player, server.Url);
		Assert.True(Engine.RunUntil(() => m.Menu.tagLabel.text == "#1", 5f));
		Assert.Equal(1, GameBRIMENIX.Instance.tagNumber);
		Assert.Contains(Tag1, m.Gpg.unlocked);
		Assert.Contains(Top100, m.Gpg.unlocked);

		m = Menu(new GPGPlayerInfo("player_2", "Sam"), server.Url);
		Assert.True(Engine.RunUntil(() => m.Menu.tagLabel.text == "#2", 5f));
		Assert.DoesNotContain(Tag1, m.Gpg.unlocked);
		Assert.Contains(Top100, m.Gpg.unlocked);

		// The first player gets #1 again, so the server keeps each player's number rather than
		// issuing a new one.
		m = Menu(Scenes.Player, server.Url);
		Assert.True(Engine.RunUntil(() => m.Menu.tagLabel.text == "#1", 5f));
		server.Stop();
	}

	[Theory]
	[InlineData(false, "1.0")]
	[InlineData(true, "-1.")]
	public void ServiceWithoutATagShowsTheError(bool stopped, string code)
	{
		TagServer server = new TagServer(0);
		server.Start();
		// Stopping before the menu builds makes the request itself fail, which gives a different
		// error code.
		if (stopped)
		{
			server.Stop();
		}
		MenuScene m = Menu(Scenes.Player, server.Url);
		Assert.True(Engine.RunUntil(() => m.Menu.PanelInfo.active, 5f));
		Assert.Equal("Could not retrieve / generate tag number, error code: " + code, m.Menu.infoLabel.text);
		Assert.Equal(0, GameBRIMENIX.Instance.tagNumber);
		Assert.Equal("", m.Menu.tagLabel.text);
		Assert.Empty(m.Gpg.unlocked);
		if (!stopped)
		{
			server.Stop();
		}
	}
}
