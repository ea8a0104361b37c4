using UnityEngine;
using System.Collections;

public class GCGameServices:MonoBehaviour
{
	public string phpFilesLocation="http://tags-service.example";
	void Start()
	{
		Debug.Log ("OnEnable Start called");
	}

	void OnEnable()		 
	{
		Debug.Log ("Awake GCGameServices called");
	}
	
	void OnDisable()		 
	{
		Debug.Log ("Destroy GCGameServices called");
	}

	private IEnumerator RetrieveTagNumber(string playerID) 
	{
		WWWForm form = new WWWForm();
		form.AddField("playerID", playerID);
		form.AddField("version", BRIMENIXConstants.CURRENT_VERSION);
		// Posts the player ID and game version; the response body is expected to be the tag number
		// as plain text.
		WWW w = new WWW(phpFilesLocation+"/GetOrSetTagNumber_ios.php", form);
		yield return w;
		
		int errorCode;
		
		if (w.error != null) 
		{
			errorCode = -1;
		} 
		else 
		{
			string result = w.text;
			errorCode = 0;
			
			// A body of "0" means the service gave no tag (error code 1); non-numeric text is
			// error code 2, and a transport error is -1.
			if("0".Equals(result)) 
			{
				errorCode = 1;
			} 
			else if (!System.Int32.TryParse(result, out GameBRIMENIX.Instance.tagNumber))
			{
				errorCode = 2;
			}
		}
		
		if (errorCode != 0) 
		{
			if(GameBRIMENIX.Instance.mainMenuGUIMgr!=null)
			{
				GameBRIMENIX.Instance.mainMenuGUIMgr.showInfoPanelWithMessage("Could not retrieve / generate tag number, error code: "
				                                                         +errorCode+"."+w.text);
            }
			
			// Holds the coroutine for two seconds after showing the error so the message stays up
			// before the request is disposed.
			yield return new WaitForSeconds(2);
		}
		else
		{
			if(GameBRIMENIX.Instance.mainMenuGUIMgr!=null)
			{
				GameBRIMENIX.Instance.mainMenuGUIMgr.updateTagGUI();
			}
			
			// Tag 1 also falls under the top-100 check below, so it unlocks both achievements.
			if( GameBRIMENIX.Instance.tagNumber == 1 )
			{
				BRIMENIXMultiplayer.gpgManager.RevealAchievement(BRIMENIXConstants.GET_TAG_1_ACHIEVEMENT );
				BRIMENIXMultiplayer.gpgManager.UnlockAchievement( BRIMENIXConstants.GET_TAG_1_ACHIEVEMENT );
			}
			// Any tag of 100 or less counts, including zero or negative values that parse.
			if( GameBRIMENIX.Instance.tagNumber <= 100 )
			{
				BRIMENIXMultiplayer.gpgManager.RevealAchievement(BRIMENIXConstants.GET_TOP_100_ACHIEVEMENT );
				BRIMENIXMultiplayer.gpgManager.UnlockAchievement( BRIMENIXConstants.GET_TOP_100_ACHIEVEMENT );
			}
		}
		
		w.Dispose();
	}


}
