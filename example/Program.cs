/*
 * Drives both scenes end to end without a device. It builds the menu, clicks a disc, a colour and
 * a bag, and prints the menu's labels. It then resets, builds a one-hole single-player course and
 * throws until the disc reaches the basket or ten throws are spent, printing each miss and finally
 * the score, XP, cash and tag.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the menu and for hole 1 in single player, and prints
/// what the game's own code produced.
/// </summary>
public static class Program
{
	public static void Main()
	{
		TagServer tags = new TagServer();
		tags.Start();
		GPGPlayerInfo player = new GPGPlayerInfo("player_1", "Alex");

		// A returning player: an earlier session saved bag 2 as unlocked.
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG2UNLOCKED, 1);
		MenuScene menu = MenuScene.Build(player, tags.Url);
		// Waits up to 5 seconds for a nonzero tag number; if none comes, the run goes on anyway.
		Engine.RunUntil(() => GameBRIMENIX.Instance.tagNumber != 0, 5f);
		MenuScene.Click("disc_driver1");
		MenuScene.Click("BLUE");
		MenuScene.Click("notSelectedButton2");
		Engine.Step();
		Console.WriteLine("Menu: " + menu.Menu.previewDiscName.text + " (" + menu.Menu.propDiscType.text + ", "
			+ menu.Menu.propDiscMass.text + "), " + menu.Menu.discBuyButtonTXT.text + ", " + menu.Menu.discSellButtonTXT.text);
		Console.WriteLine("Bag: " + menu.Menu.infoLabel.text + " Tag: " + menu.Menu.tagLabel.text);

		Engine.Reset();
		// The modes are set before Build, since StartTournament.Start picks its branch from them.
		GameBRIMENIX.Instance.MODE_SINGLEPLAYER = true;
		GameBRIMENIX.Instance.MODE_TURNBASED = false;
		GameScene game = GameScene.Build(1, player, tags.Url);
		Engine.Step();
		// Ten throws cap the loop in case the disc never reaches the basket.
		while (!GameBRIMENIX.Instance.discTouchedBasket && GameBRIMENIX.Instance.throwCount < 10)
		{
			Host.AimPower();
			Host.SwipeForward();
			// A throw ends when the disc is ready on the pad again or has reached the basket, with
			// each wait capped at 30 seconds.
			Host.RunUntil(game, () => GameBRIMENIX.Instance.discReadyOnTeapad || GameBRIMENIX.Instance.discTouchedBasket, 30f);
			if (!GameBRIMENIX.Instance.discTouchedBasket)
			{
				Console.WriteLine("Throw " + GameBRIMENIX.Instance.throwCount + " landed " + GameBRIMENIX.Instance.DistanceToBasket.ToString("0.0") + " from the basket");
			}
		}
		// NextHole holds the hole-over panel for 2 seconds before it shows PanelSPGameOver, so
		// this waits up to 10. The printout adds game over only if the panel came.
		Host.RunUntil(game, () => game.Gui.PanelSPGameOver.active, 10f);
		Console.WriteLine("Basket: " + game.Gui.basketTXT.GetComponent<UILabel>().text + " after " + GameBRIMENIX.Instance.throwCount + " throws");
		Console.WriteLine("Par score " + GameBRIMENIX.Instance.LOCALTotalPARScore + ", XP " + GameBRIMENIX.Instance.XpTotal
			+ ", cash " + GameBRIMENIX.Instance.CashTotal + ", tag " + GameBRIMENIX.Instance.tagNumber
			+ (game.Gui.PanelSPGameOver.active ? ", game over" : ""));
		Engine.Reset();
		tags.Stop();
	}
}
