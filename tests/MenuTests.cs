/*
 * Exercises the main menu through MenuScene and the shared singletons BRIMENIXConstants and
 * GameBRIMENIX. Most tests call Scenes.Clear, write PlayerPrefs or the disc profile table, start
 * the menu with one engine step, then click buttons by name. They then check labels, colours and
 * saved prefs. Every setup write has to come before Start, because the menu reads it on that first
 * step. The profile table's column 10 is the hex colour that tints the preview and the disc
 * buttons.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu: a disc's preview and the in-game switch, colours, bags and the saved prefs.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Re-read from the singleton on each use. Tests write entries of this shared table in place,
	/// and column 10 holds the disc's hex colour.
	/// </summary>
	static Dictionary<string, string[]> Rows => BRIMENIXConstants.Instance.DiscProfileData;

	// The menu started on the prefs the test saved after Scenes.Clear().
	static MenuScene Start()
	{
		// Build wires the menu to the test player and tag URL, and the one Engine.Step runs its
		// first frame, where MenuStartReadsBackSavedPrefs shows the saved prefs being read.
		MenuScene m = MenuScene.Build(Scenes.Player, Scenes.TagUrl);
		Engine.Step();
		return m;
	}

	/// <summary>
	/// Flags use 1 for unlocked and 0 for locked. The disc bag is refilled with exactly two discs,
	/// which is why every bag label reads "2/" before the capacity.
	/// </summary>
	static void SaveBags(int selected, int bag2, int bag3, int bag4)
	{
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAGSELECTED, selected);
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG2UNLOCKED, bag2);
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG3UNLOCKED, bag3);
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG4UNLOCKED, bag4);
		BRIMENIXConstants.Instance.myDiscBag.Clear();
		BRIMENIXConstants.Instance.myDiscBag.AddRange(new[] { "disc_driver1", "disc_putter1" });
	}

	static void AssertColor(float r, float g, float b, Color c)
	{
		// Compares all four channels as one array so a failure shows the whole colour, with alpha
		// always expected to be 1. Each hex pair maps to its value over 255, e.g. "80" gives
		// 128/255.
		Assert.Equal(new[] { r, g, b, 1f }, new[] { c.r, c.g, c.b, c.a });
	}

	static bool Active(string name)
	{
		// GameObject.Find returns only active objects, so this reports whether a button is shown,
		// not merely whether it exists.
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void DiscClickShowsItsProfileInThePreview()
	{
		Scenes.Clear();
		// Set before Start so the driver's button and preview are built with "FF8000", which is
		// checked below as (1, 128/255, 0).
		Rows["disc_driver1"][10] = "FF8000";
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("disc_driver1");
		Assert.Equal("Driver", menu.propDiscType.text);
		Assert.True(menu.typeMassGFX.transform.FindChild("D").gameObject.active);
		Assert.Equal(new[] { "175 g", "Driver One", "3", "5", "12", "-1", "Buy $15", "Sell $7" }, new[] { menu.propDiscMass.text,
			menu.previewDiscName.text, menu.previewDiscFade.text, menu.previewDiscGlide.text, menu.previewDiscSpeed.text,
			menu.previewDiscTurn.text, menu.discBuyButtonTXT.text, menu.discSellButtonTXT.text });
		Assert.Equal("flightPath_driver1", menu.flightPath_TXR.GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("disc_driver1", GameBRIMENIX.Instance.currentDiscSelected);
		// The preview background takes the row's colour, while the clicked disc's BGBlack frame
		// turns pure green (0, 1, 0).
		AssertColor(1f, 128 / 255f, 0f, menu.previewDiscBGTexture.color);
		AssertColor(0f, 1f, 0f, GameObject.Find("disc_driver1").transform.FindChild("BGBlack").GetComponent<UISlicedSprite>().color);
	}

	/// <summary>
	/// The sell price is the buy price halved with the remainder dropped: 15 gives 7 (driver,
	/// above), 13 gives 6, 11 gives 5 and 8 gives 4.
	/// </summary>
	[Theory]
	[InlineData("disc_fairway2", "Fairway", "F", "Buy $13", "Sell $6")]
	[InlineData("disc_midrange2", "MidRange", "M", "Buy $11", "Sell $5")]
	[InlineData("disc_putter1", "Putter", "P", "Buy $8", "Sell $4")]
	public void DiscTypeShowsOnlyItsGraphicAndHalfPriceSells(string disc, string type, string graphic, string buy, string sell)
	{
		mainMenuGUIManager menu = Scenes.Menu().Menu;
		// Clicking the driver first lights the D graphic, so the loop below shows that the second
		// click also switches D off as well as lighting its own graphic.
		MenuScene.Click("disc_driver1");
		MenuScene.Click(disc);
		Assert.Equal(type, menu.propDiscType.text);
		foreach (string t in new[] { "D", "F", "M", "P" })
		{
			Assert.Equal(t == graphic, menu.typeMassGFX.transform.FindChild(t).gameObject.active);
		}
		Assert.Equal(buy, menu.discBuyButtonTXT.text);
		Assert.Equal(sell, menu.discSellButtonTXT.text);
	}

	[Fact]
	public void DiscClickInGameSwitchesTheDiscInPlay()
	{
		GameScene g = Scenes.Game();
		Rows["disc_midrange1"][10] = "800080";
		// The panel is opened and the stick hidden here so the last two asserts can show that the
		// click closes one and re-shows the other.
		NGUITools.SetActive(g.Gui.PanelDiscProfile, true);
		g.Stick.gameObject.active = false;
		// The button is built inside the in-game panel and pointed at onDiscClickedInGame, and one
		// frame runs before OnClick is called directly.
		UIButtonMessage button = MenuScene.DiscButton("disc_midrange1", g.Gui.PanelDiscProfile).GetComponent<UIButtonMessage>();
		button.functionName = "onDiscClickedInGame";
		Engine.Step();
		button.OnClick();
		Material material = g.Disc.transform.FindChild("disc").renderer.material;
		Assert.Equal("disc_midrange1_TX", material.mainTexture.name);
		AssertColor(128 / 255f, 0f, 128 / 255f, material.color);
		Assert.Equal("disc_midrange1", PlayerPrefs.GetString(BRIMENIXConstants.PREF_DISC_SELECTED));
		// Column 11 holds 220: integer division gives 73.
		Assert.Equal(73, GameBRIMENIX.Instance.currentDiscMaxDistance);
		// With y zeroed, the horizontal gap from disc to cross target is 0.6 of the max distance,
		// 73 * 0.6 = 43.8, checked to three decimals.
		Vector3 d = g.CrossTarget.transform.position - g.Disc.transform.position;
		d.y = 0;
		Assert.Equal(73 * 0.6f, d.magnitude, 3);
		Assert.False(g.Gui.PanelDiscProfile.activeSelf);
		Assert.True(g.Stick.gameObject.active);
	}

	[Fact]
	public void ColorClickColoursTheSelectedDiscAndSavesAllColours()
	{
		Scenes.Clear();
		List<string> index = BRIMENIXConstants.Instance.discTextureIndex;
		for (int i = 0; i < index.Count; i++)
		{
			// Each disc gets a colour from DiscColors in turn by i % 8, so positions 8 to 11
			// repeat the starting colours of positions 0 to 3.
			Rows[index[i]][10] = BRIMENIXConstants.DiscColors[(BRIMENIXConstants.ColorIndex)(i % 8)];
		}
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("disc_fairway1");
		MenuScene.Click("GREEN");
		Assert.Equal("00C000", Rows["disc_fairway1"][10]);
		AssertColor(0f, 192 / 255f, 0f, menu.previewDiscBGTexture.color);
		// Position 11 shows that position 3 started as FF8000 (11 % 8 = 3). Only position 3,
		// disc_fairway1's slot, now differs, so the click rewrote that one entry and the pref
		// holds the whole array.
		Assert.Equal(new[] { "FF0000", "0000FF", "FFFFFF", "00C000", "00C000", "FF69B4", "800080", "FFFF00", "FF0000", "0000FF",
			"FFFFFF", "FF8000" }, PlayerPrefsX.GetStringArray(BRIMENIXConstants.PREF_DISCCOLOR));
		AssertColor(0f, 192 / 255f, 0f, GameObject.Find("disc_fairway1").transform.FindChild("discTexture").GetComponent<UITexture>().color);
		// A successful pick closes the colour wheel, unlike the no-colour case below, where it
		// stays open.
		Assert.False(menu.PanelColorWheel.activeSelf);
	}

	[Theory]
	[InlineData("TEAL")]
	[InlineData("9")]
	public void SwatchThatIsNoColourChangesNothing(string swatch)
	{
		Scenes.Clear();
		Rows["disc_putter2"][10] = "FF69B4";
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("disc_putter2");
		// Adds a swatch that carries ColorSelection but whose name, "TEAL" or "9", is no known
		// colour. The click must leave the row, the preview (1, 105/255, 180/255), the prefs and
		// the open wheel as they were.
		MenuScene.Button(swatch, menu.PanelColorWheel, "onColorClicked").AddComponent<ColorSelection>();
		MenuScene.Click(swatch);
		Assert.Equal("FF69B4", Rows["disc_putter2"][10]);
		AssertColor(1f, 105 / 255f, 180 / 255f, menu.previewDiscBGTexture.color);
		Assert.False(PlayerPrefs.HasKey(BRIMENIXConstants.PREF_DISCCOLOR));
		Assert.True(menu.PanelColorWheel.activeSelf);
	}

	[Fact]
	public void BagSelectionSetsCapacityAndSavesToTheCloud()
	{
		Scenes.Clear();
		// Bag 1 selected, bag 2 unlocked, bags 3 and 4 locked.
		SaveBags(1, 1, 0, 0);
		MenuScene m = Start();
		MenuScene.Click("notSelectedButton2");
		Assert.Equal(2, GameBRIMENIX.Instance.bagSelected);
		Assert.Equal(10, BRIMENIXConstants.Instance.ALLOWED_DISC_IN_SELECTED_BAG);
		Assert.Equal(2, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAGSELECTED));
		Assert.True(m.Menu.PanelInfo.active);
		Assert.Equal("Bag selected can hold 10 discs.", m.Menu.infoLabel.text);
		Assert.Equal("2/10", m.Menu.discsInBagLabel.text);
		// Bag 1 is no longer selected, so its button shows. Bag 2 is selected and unlocked, so
		// both of its buttons are gone, and bag 3 stays locked.
		Assert.Equal(new[] { true, false, false, true }, new[] { Active("notSelectedButton1"), Active("notSelectedButton2"),
			Active("lockButton2"), Active("lockButton3") });
		// The user-data cloud slot holds base64 JSON carrying the new selection and bag 2's unlock
		// flag.
		JSONNode cloud = JSONNode.LoadFromBase64(m.Gpg.LoadCloudData((int)BRIMENIXConstants.BRIMENIXCloudSave.USERDATA));
		Assert.Equal(2, cloud[BRIMENIXConstants.BAG_SELECTED].AsInt);
		Assert.True(cloud[BRIMENIXConstants.BAG2].AsBool);
	}

	[Theory]
	[InlineData(1, 5)]
	[InlineData(3, 15)]
	[InlineData(4, 25)]
	public void EachBagHoldsItsNumberOfDiscs(int bag, int capacity)
	{
		Scenes.Clear();
		// All bags are unlocked. The starting selection is 2 when bag 1 is tested and 1 otherwise,
		// so the click always changes the selection.
		SaveBags(bag == 1 ? 2 : 1, 1, 1, 1);
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("notSelectedButton" + bag);
		Assert.Equal(capacity, BRIMENIXConstants.Instance.ALLOWED_DISC_IN_SELECTED_BAG);
		Assert.Equal(bag, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAGSELECTED));
		Assert.Equal("Bag selected can hold " + capacity + " discs.", menu.infoLabel.text);
		Assert.Equal("2/" + capacity, menu.discsInBagLabel.text);
	}

	[Fact]
	public void BagUnlockWithEnoughXp()
	{
		Scenes.Clear();
		SaveBags(1, 0, 0, 0);
		// 75000 XP exactly pays for bag 3, so the unlock spends it all, leaving 0 in the game, the
		// pref and the label.
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_XP_TOTAL, 75000);
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("lockButton3");
		Assert.Equal(0, GameBRIMENIX.Instance.XpTotal);
		Assert.Equal(0, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_XP_TOTAL));
		Assert.Equal("0", menu.playerXpTXT.text);
		Assert.Equal(1, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAG3UNLOCKED));
		Assert.True(GameBRIMENIX.Instance.bag3Unlocked);
		Assert.False(Active("lockButton3"));
		Assert.True(Active("notSelectedButton3"));
	}

	[Theory]
	[InlineData(2, 4999, "5,000")]
	[InlineData(3, 74999, "75,000")]
	[InlineData(4, 124999, "125,000")]
	public void BagUnlockShortOfXpTellsWhatItNeeds(int bag, int xp, string needed)
	{
		// Each row is one XP short of the price (5000, 75000, 125000 for bags 2 to 4). Nothing is
		// spent or unlocked, and the message ends with a space.
		Scenes.Clear();
		SaveBags(1, 0, 0, 0);
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_XP_TOTAL, xp);
		mainMenuGUIManager menu = Start().Menu;
		MenuScene.Click("lockButton" + bag);
		Assert.Equal("You need " + needed + " XP to unlock this item ", menu.infoLabel.text);
		Assert.Equal(xp, GameBRIMENIX.Instance.XpTotal);
		Assert.Equal(xp, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_XP_TOTAL));
		// Reads the unlock pref by a key built from the bag number, where 0 means still locked.
		Assert.Equal(0, PlayerPrefs.GetInt("bag" + bag + "unlocked"));
		Assert.True(Active("lockButton" + bag));
	}

	[Fact]
	public void MenuStartReadsBackSavedPrefs()
	{
		Scenes.Clear();
		// Bag 3 selected, bags 2 and 3 unlocked, bag 4 locked. So bag 2 is offered, bag 3 shows
		// neither button, and bag 4 shows its lock.
		SaveBags(3, 1, 1, 0);
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_XP_TOTAL, 7000);
		string[] colors = new string[BRIMENIXConstants.Instance.discTextureIndex.Count];
		for (int i = 0; i < colors.Length; i++)
		{
			// Only the first slot differs, so the checks show the saved array is applied by
			// position: disc_driver1 takes slot 0's 00C000 and disc_putter3 another slot's 800080.
			colors[i] = i == 0 ? "00C000" : "800080";
		}
		PlayerPrefsX.SetStringArray(BRIMENIXConstants.PREF_DISCCOLOR, colors);
		mainMenuGUIManager menu = Start().Menu;
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Assert.Equal(7000, game.XpTotal);
		Assert.Equal("7000", menu.playerXpTXT.text);
		Assert.Equal(new[] { true, true, false }, new[] { game.bag2Unlocked, game.bag3Unlocked, game.bag4Unlocked });
		Assert.Equal(3, game.bagSelected);
		Assert.Equal(15, BRIMENIXConstants.Instance.ALLOWED_DISC_IN_SELECTED_BAG);
		Assert.Equal("2/15", menu.discsInBagLabel.text);
		Assert.Equal(new[] { true, false, false, true }, new[] { Active("notSelectedButton2"), Active("notSelectedButton3"),
			Active("lockButton3"), Active("lockButton4") });
		Assert.Equal("00C000", Rows["disc_driver1"][10]);
		Assert.Equal("800080", Rows["disc_putter3"][10]);
		AssertColor(0f, 192 / 255f, 0f, GameObject.Find("disc_driver1").transform.FindChild("discTexture").GetComponent<UITexture>().color);
	}
}
