/*
 * Spends XP to unlock bags 2 to 4, branching on the clicked button's GameObject name. When the
 * total is at least the cost (5,000, 75,000 or 125,000 XP), the cost is deducted and the unlock is
 * saved to PlayerPrefs and mirrored in GameBRIMENIX; otherwise only a message appears. After the
 * switch the XP total is saved and shown, and the upgrade panel and cloud copy are refreshed on
 * every click, refused ones included.
 */
using UnityEngine;

public class BagUnlock : MonoBehaviour {

	public void onUnlockBagButtonClicked ()
	{
		switch(gameObject.name)
		{
			case "lockButton2":
				// The check is strict less-than, so exactly 5,000 XP is enough and leaves a total
				// of 0.
				if ((GameBRIMENIX.Instance).XpTotal < 5000)
				{
					(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("You need 5,000 XP to unlock this item ");
				}
				else	
				{
					(GameBRIMENIX.Instance).XpTotal -= 5000;
					PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG2UNLOCKED, 1);	
					(GameBRIMENIX.Instance).bag2Unlocked = true;	
				}
			break;			
			case "lockButton3":
				if ((GameBRIMENIX.Instance).XpTotal < 75000)
				{
					(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("You need 75,000 XP to unlock this item ");
				}
				else	
				{
					(GameBRIMENIX.Instance).XpTotal -= 75000;
					PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG3UNLOCKED, 1);	
					(GameBRIMENIX.Instance).bag3Unlocked = true;		
				}
			break;			
			case "lockButton4":
				if ((GameBRIMENIX.Instance).XpTotal < 125000)
				{
					(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("You need 125,000 XP to unlock this item ");
				}
				else
				{
					(GameBRIMENIX.Instance).XpTotal -= 125000;
					PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAG4UNLOCKED, 1);	
					(GameBRIMENIX.Instance).bag4Unlocked = true;	
				}
			break;
		}
		PlayerPrefs.SetInt(BRIMENIXConstants.PREF_XP_TOTAL, (GameBRIMENIX.Instance).XpTotal);
		(GameBRIMENIX.Instance).mainMenuGUIMgr.playerXpTXT.text = (GameBRIMENIX.Instance).XpTotal.ToString();
		// Populate the Upgrade Panel in order to recalculate Total Discs
		(GameBRIMENIX.Instance).mainMenuGUIMgr.populateUpgradePanel();
		BRIMENIXUtil.StoreDataInGPGCloud(false);
	}
}
