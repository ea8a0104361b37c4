using UnityEngine;

/// <summary>
/// Fresh scenes for the tests, from the example's scene building. The game keeps its state in
/// singletons, so each scene starts from a cleared engine and the settings the tests rely on.
/// </summary>
static class Scenes
{
	public static readonly GPGPlayerInfo Player = new GPGPlayerInfo("player_1", "Alex");
	static TagServer tags;

	public static string TagUrl
	{
		get
		{
			if (tags == null)
			{
				tags = new TagServer();
				tags.Start();
			}
			return tags.Url;
		}
	}

	public static void Clear()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameBRIMENIX g = GameBRIMENIX.Instance;
		g.MODE_SINGLEPLAYER = true;
		g.MODE_TURNBASED = false;
		g.windDirection = "Right";
		g.WindSpeed = 1;
		g.powerSliderVal = 0.6f;
		g.discTiltCount = 0;
		g.DiscElevationAngle = GameBRIMENIX.DEFAULT_ELEVATION;
		g.currentDiscMaxDistance = 100;
		g.DefaultDiscMaxDistance = 100;
		g.MODE_PUTTER = false;
		g.POWER_PUTT = false;
		g.XpTotal = 0;
		g.CashTotal = 50;
		g.tagNumber = 0;
	}

	/// <summary>
	/// A game scene after its first frame (every Start has run).
	/// </summary>
	public static GameScene Game(int holes = 1)
	{
		Clear();
		GameScene s = GameScene.Build(holes, Player, TagUrl);
		Engine.Step();
		return s;
	}

	public static MenuScene Menu()
	{
		Clear();
		MenuScene m = MenuScene.Build(Player, TagUrl);
		Engine.Step();
		return m;
	}
}
