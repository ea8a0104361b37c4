/*
 * Each of four bag buttons runs this handler, which branches on its own GameObject name to set the
 * bag index in GameBRIMENIX, the disc capacity in BRIMENIXConstants and a PlayerPrefs entry, then
 * shows the capacity message. For any name it then rebuilds the upgrade panel so the disc total
 * reflects the new capacity, and stores game data through BRIMENIXUtil.StoreDataInGPGCloud.
 */
using UnityEngine;

public class BagSelection : MonoBehaviour {

	public void onSelectBagButtonClicked ()
	{	
		switch(gameObject.name)
		{
			case "notSelectedButton1":
				(GameBRIMENIX.Instance).bagSelected = 1;
				(BRIMENIXConstants.Instance).ALLOWED_DISC_IN_SELECTED_BAG = 5;	
				// Only the bag index is persisted here; the capacity (5, 10, 15 or 25) is set in
				// memory alone.
				PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAGSELECTED, 1);
				(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("Bag selected can hold 5 discs.");
			break;			
			case "notSelectedButton2":
				(GameBRIMENIX.Instance).bagSelected = 2;
				(BRIMENIXConstants.Instance).ALLOWED_DISC_IN_SELECTED_BAG = 10;		
				PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAGSELECTED, 2);
				(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("Bag selected can hold 10 discs.");
			break;			
			case "notSelectedButton3":
				(GameBRIMENIX.Instance).bagSelected = 3;
				(BRIMENIXConstants.Instance).ALLOWED_DISC_IN_SELECTED_BAG = 15;	
				PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAGSELECTED, 3);
				(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("Bag selected can hold 15 discs.");
			break;			
			case "notSelectedButton4":
				(GameBRIMENIX.Instance).bagSelected = 4;
				(BRIMENIXConstants.Instance).ALLOWED_DISC_IN_SELECTED_BAG = 25;			
				PlayerPrefs.SetInt(BRIMENIXConstants.PREF_BAGSELECTED, 4);
				(GameBRIMENIX.Instance).mainMenuGUIMgr.showInfoPanelWithMessage("Bag selected can hold 25 discs.");
			break;
		}
		// Populate the Upgrade Panel in order to recalculate Total Discs
		(GameBRIMENIX.Instance).mainMenuGUIMgr.populateUpgradePanel();
		BRIMENIXUtil.StoreDataInGPGCloud(false);
	}
}
