/*
 * Applies a color picked on the color wheel to the selected disc. The button's GameObject name is
 * parsed as a ColorIndex, and its hex string is written into slot 10 of that disc's profile, shown
 * on the preview and disc textures, and saved for all discs as one string array in PlayerPrefs.
 */
using UnityEngine;

public class ColorSelection : MonoBehaviour {
	
	public void onColorClicked() 
	{
      // The name must match a ColorIndex member exactly; Enum.Parse throws otherwise, and because
      // this line is outside the try, the exception reaches the caller.
      BRIMENIXConstants.ColorIndex index = (BRIMENIXConstants.ColorIndex)System.Enum.Parse(typeof(BRIMENIXConstants.ColorIndex), gameObject.name);
    
      if((GameBRIMENIX.Instance).currentDiscSelected != null)
      {
        try
        {
         ((BRIMENIXConstants.Instance).DiscProfileData[(GameBRIMENIX.Instance).currentDiscSelected])[10] = (BRIMENIXConstants.DiscColors)[index];
         (GameBRIMENIX.Instance).mainMenuGUIMgr.previewDiscBGTexture.color = BRIMENIXUtil.HexToColor((BRIMENIXConstants.DiscColors)[index]);
         BRIMENIXConstants.colorSelectedIndex = (int)index;
         NGUITools.SetActive((GameBRIMENIX.Instance).mainMenuGUIMgr.PanelColorWheel, false);
         ((BRIMENIXConstants.Instance).DiscProfileData[(GameBRIMENIX.Instance).currentDiscSelected])[10] = (BRIMENIXConstants.DiscColors)[(BRIMENIXConstants.ColorIndex)BRIMENIXConstants.colorSelectedIndex];
         
         // Colors are saved in discTextureIndex order, one per profile entry, so discTextureIndex
         // needs at least DiscProfileData.Count names.
         string[] discColors = new string[(BRIMENIXConstants.Instance).DiscProfileData.Count];          
         int count, length;
         for(count=0, length = (BRIMENIXConstants.Instance).DiscProfileData.Count; count < length; count++) 
         {              
           discColors[count] = ((BRIMENIXConstants.Instance).DiscProfileData[(BRIMENIXConstants.Instance).discTextureIndex[count]])[10];
         }
         PlayerPrefsX.SetStringArray(BRIMENIXConstants.PREF_DISCCOLOR, discColors);
         GameObject discTexture = GameObject.Find((GameBRIMENIX.Instance).currentDiscSelected).transform.FindChild("discTexture").gameObject;
       	 discTexture.GetComponent<UITexture>().color = BRIMENIXUtil.HexToColor((BRIMENIXConstants.DiscColors)[index]);
        }
        catch (System.Exception e)
        {
          // Steps done before a failure stay applied; for example, the color wheel may already be
          // hidden.
          Debug.LogWarning("Exception Caught on color selection: " + e);
        }
      }
	}
}
