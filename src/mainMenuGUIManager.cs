using UnityEngine;

/// <summary>
/// The menu's labels and panels: the disc preview, XP, the info panel, the bag upgrade panel and
/// the tag number. When the menu starts it reads back what the game saved.
/// </summary>
public class mainMenuGUIManager : MonoBehaviour
{
	// Children "D", "F", "M" and "P": one type graphic each, shown by DiscProfile.
	public GameObject typeMassGFX;
	public UILabel propDiscType, propDiscMass;
	public UILabel previewDiscName, previewDiscFade, previewDiscGlide, previewDiscSpeed, previewDiscTurn;
	public UILabel playerXpTXT, discBuyButtonTXT, discSellButtonTXT;
	public UILabel infoLabel, tagLabel, discsInBagLabel;
	public GameObject previewDiscTexture, flightPath_TXR, PanelColorWheel, PanelInfo, PanelUpgrade;
	public UITexture previewDiscBGTexture;

	// Index N is bag N. Kept from Start because GameObject.Find misses them once deactivated; there
	// is no lockButton1, bag 1 is never locked.
	GameObject[] lockButtons = new GameObject[5];
	GameObject[] notSelectedButtons = new GameObject[5];

	// Discs each bag holds, as BagSelection sets them.
	static readonly int[] bagCapacity = { 0, 5, 10, 15, 25 };

	void Awake()
	{
		GameBRIMENIX.Instance.mainMenuGUIMgr = this;
	}

	void Start()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		BRIMENIXConstants constants = BRIMENIXConstants.Instance;

		// Keys never saved keep their defaults.
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_XP_TOTAL))
		{
			game.XpTotal = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_XP_TOTAL);
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_CASH_TOTAL))
		{
			game.CashTotal = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_CASH_TOTAL);
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_BAG2UNLOCKED))
		{
			game.bag2Unlocked = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAG2UNLOCKED) == 1;
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_BAG3UNLOCKED))
		{
			game.bag3Unlocked = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAG3UNLOCKED) == 1;
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_BAG4UNLOCKED))
		{
			game.bag4Unlocked = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAG4UNLOCKED) == 1;
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_BAGSELECTED))
		{
			game.bagSelected = PlayerPrefs.GetInt(BRIMENIXConstants.PREF_BAGSELECTED);
			constants.ALLOWED_DISC_IN_SELECTED_BAG = bagCapacity[game.bagSelected];
		}
		if (PlayerPrefs.HasKey(BRIMENIXConstants.PREF_DISC_SELECTED))
		{
			game.currentDiscSelected = PlayerPrefs.GetString(BRIMENIXConstants.PREF_DISC_SELECTED);
		}

		// Saved by ColorSelection in discTextureIndex order.
		string[] discColors = PlayerPrefsX.GetStringArray(BRIMENIXConstants.PREF_DISCCOLOR);
		for (int i = 0; i < discColors.Length; i++)
		{
			constants.DiscProfileData[constants.discTextureIndex[i]][10] = discColors[i];
		}

		for (int n = 1; n <= 4; n++)
		{
			lockButtons[n] = GameObject.Find("lockButton" + n);
			notSelectedButtons[n] = GameObject.Find("notSelectedButton" + n);
		}

		playerXpTXT.text = game.XpTotal.ToString();
		populateUpgradePanel();
	}

	public void showInfoPanelWithMessage(string message)
	{
		NGUITools.SetActive(PanelInfo, true);
		infoLabel.text = message;
	}

	/// <summary>
	/// A locked bag shows its lock button, an unlocked bag not in use its select button; the label
	/// counts the discs in the bag against what the selected bag holds.
	/// </summary>
	public void populateUpgradePanel()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		bool[] unlocked = { false, game.bag1Unlocked, game.bag2Unlocked, game.bag3Unlocked, game.bag4Unlocked };

		for (int n = 1; n <= 4; n++)
		{
			if (lockButtons[n] != null)
			{
				lockButtons[n].active = !unlocked[n];
			}
			notSelectedButtons[n].active = unlocked[n] && n != game.bagSelected;
		}

		discsInBagLabel.text = BRIMENIXConstants.Instance.myDiscBag.Count + "/" + BRIMENIXConstants.Instance.ALLOWED_DISC_IN_SELECTED_BAG;
	}

	public void updateTagGUI()
	{
		tagLabel.text = "#" + GameBRIMENIX.Instance.tagNumber;
	}
}
