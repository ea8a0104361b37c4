/*
 * Assembles the menu scene in code. It puts a mainMenuGUIManager on one object and adds its
 * labels, textures and panels as children. It then adds buttons whose UIButtonMessage names the
 * manager method a click reaches. Buttons are named after a colour, a bag slot or a disc texture
 * key, which lets Click find them by name. DiscButton fills each disc's DiscProfile from its row
 * of the disc table, and the GPG manager and game services are built as in the game scene.
 */
using UnityEngine;

/// <summary>
/// The menu scene as the engine would load it: the menu manager with its labels and panels, a
/// button for each disc of the table, the colour wheel, the bag buttons and the services.
/// </summary>
public class MenuScene
{
	public mainMenuGUIManager Menu;
	public GPGManager Gpg;
	public GCGameServices Services;

	public static MenuScene Build(GPGPlayerInfo player, string tagServiceUrl)
	{
		MenuScene s = new MenuScene();
		GameObject go = new GameObject("mainMenuGUIMgr");
		mainMenuGUIManager menu = s.Menu = go.AddComponent<mainMenuGUIManager>();
		menu.typeMassGFX = GameScene.Child("typeMassGFX", go);
		foreach (string type in new string[] { "D", "F", "M", "P" })
		{
			GameScene.Child(type, menu.typeMassGFX);
		}
		menu.propDiscType = Label("propDiscType", go);
		menu.propDiscMass = Label("propDiscMass", go);
		menu.previewDiscName = Label("previewDiscName", go);
		menu.previewDiscFade = Label("previewDiscFade", go);
		menu.previewDiscGlide = Label("previewDiscGlide", go);
		menu.previewDiscSpeed = Label("previewDiscSpeed", go);
		menu.previewDiscTurn = Label("previewDiscTurn", go);
		menu.playerXpTXT = Label("playerXpTXT", go);
		menu.discBuyButtonTXT = Label("discBuyButtonTXT", go);
		menu.discSellButtonTXT = Label("discSellButtonTXT", go);
		menu.infoLabel = Label("infoLabel", go);
		menu.tagLabel = Label("tagLabel", go);
		menu.discsInBagLabel = Label("discsInBagLabel", go);
		menu.previewDiscTexture = GameScene.Child("previewDiscTexture", go);
		menu.previewDiscTexture.AddComponent<UITexture>();
		menu.flightPath_TXR = GameScene.Child("flightPath_TXR", go);
		menu.flightPath_TXR.AddComponent<UITexture>();
		menu.previewDiscBGTexture = GameScene.Child("previewDiscBGTexture", go).AddComponent<UITexture>();
		menu.PanelInfo = GameScene.Child("PanelInfo", go);
		menu.PanelInfo.active = false;
		menu.PanelColorWheel = GameScene.Child("PanelColorWheel", go);
		// One button is made per ColorIndex name, so Program's Click("BLUE") works only if BLUE is
		// one of those names.
		foreach (string color in System.Enum.GetNames(typeof(BRIMENIXConstants.ColorIndex)))
		{
			Button(color, menu.PanelColorWheel, "onColorClicked").AddComponent<ColorSelection>();
		}
		menu.PanelUpgrade = GameScene.Child("PanelUpgrade", go);
		// Slots 1 to 4 each get a select button, but only slots 2 to 4 get a lock button, so there
		// is no lockButton1.
		for (int n = 1; n <= 4; n++)
		{
			Button("notSelectedButton" + n, menu.PanelUpgrade, "onSelectBagButtonClicked").AddComponent<BagSelection>();
			if (n > 1)
			{
				Button("lockButton" + n, menu.PanelUpgrade, "onUnlockBagButtonClicked").AddComponent<BagUnlock>();
			}
		}
		GameObject discList = GameScene.Child("discList", go);
		// One button is made per texture key. A key missing from DiscProfileData makes DiscButton
		// throw KeyNotFoundException.
		foreach (string texture in BRIMENIXConstants.Instance.discTextureIndex)
		{
			DiscButton(texture, discList);
		}
		s.Gpg = new GameObject("GPGManager").AddComponent<GPGManager>();
		s.Gpg.signedInPlayer = player;
		s.Services = GameScene.BuildServices(tagServiceUrl);
		return s;
	}

	/// <summary>
	/// A disc's button, its fields set from its row of the disc table as the inspector would.
	/// </summary>
	public static DiscProfile DiscButton(string texture, GameObject parent)
	{
		// Columns by index: 0 is the name, 1 the texture name, 2 the type, and 3 to 7 hold speed,
		// glide, turn, fade and mass as integers. A row shorter than eight entries, or a
		// non-integer in those columns, throws.
		string[] row = BRIMENIXConstants.Instance.DiscProfileData[texture];
		GameObject button = Button(texture, parent, "onDiscClicked");
		GameScene.Child("BGBlack", button).AddComponent<UISlicedSprite>();
		GameScene.Child("discStickerTexture", button).AddComponent<UITexture>();
		GameObject discTexture = GameScene.Child("discTexture", button);
		discTexture.AddComponent<UITexture>();
		DiscProfile profile = button.AddComponent<DiscProfile>();
		profile.discName = row[0];
		profile.discTextureName = row[1];
		profile.discType = row[2];
		profile.speed = int.Parse(row[3]);
		profile.glide = int.Parse(row[4]);
		profile.turn = int.Parse(row[5]);
		profile.fade = int.Parse(row[6]);
		profile.mass = int.Parse(row[7]);
		profile.currentDiscTexture = discTexture;
		profile.discTypeLabel = GameScene.Child("typeLabel", button);
		profile.discTypeLabel.AddComponent<UILabel>();
		return profile;
	}

	public static GameObject Button(string name, GameObject parent, string functionName)
	{
		GameObject button = GameScene.Child(name, parent);
		button.AddComponent<UIButtonMessage>().functionName = functionName;
		return button;
	}

	public static void Click(string name)
	{
		// GameObject.Find sees only active objects. A button under a hidden panel, or an absent
		// name, yields null and throws NullReferenceException here. OnClick is called directly, as
		// a tap would call it.
		GameObject.Find(name).GetComponent<UIButtonMessage>().OnClick();
	}

	static UILabel Label(string name, GameObject parent)
	{
		return GameScene.Child(name, parent).AddComponent<UILabel>();
	}
}
