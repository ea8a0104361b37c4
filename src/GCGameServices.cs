/*
 * Fetches the local player's tag number from a web service when the component starts and the
 * multiplayer manager reports a connection. It stores the tag on the GameBRIMENIX singleton,
 * refreshes the main menu and unlocks rank achievements. SwapTags reassigns tags after a match
 * through the shared player-info rows, the singleton's participantsTags and the local tagNumber.
 * The host writes the new tags into its outgoing message, so a client's call depends on those
 * values already being in its incoming message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GCGameServices:MonoBehaviour
{
	/// <summary>
	/// Base address for the tag request; being public, an Inspector value can replace this default.
	/// </summary>
	public string phpFilesLocation="http://tags-service.example";
	void Start()
	{
		Debug.Log ("OnEnable Start called");
		if(BRIMENIXMultiplayer.gpgManager.IsConnected())
		{
			StartCoroutine(RetrieveTagNumber(BRIMENIXMultiplayer.gpgManager.getPlayerDetails().playerID));
		}
	}

	void OnEnable()		 
	{
		Debug.Log ("Awake GCGameServices called");
	}
	
	void OnDisable()		 
	{
		Debug.Log ("Destroy GCGameServices called");
	}

	/// <summary>
	/// At the end of a match the group's tags change hands: players ordered by total par score
	/// (slot 1, fewer first) take the group's tag numbers (slot 5) in rising order. The host works
	/// it out and puts it in its game-over message; a client takes it from that message.
	/// </summary>
	public void SwapTags(bool isHost)
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Dictionary<string, string[]> rows = BRIMENIXConstants.Instance.BRIMENIXPlayerInfo;
		// Example: A has par total 3 and tag 7, B has par total 1 and tag 12, so ranked is B, A
		// and tags is 7, 12: B takes 7 and A takes 12.
		string[] ranked = game.participantIDs.OrderBy(id => int.Parse(rows[id][1])).ToArray();
		int[] tags = ranked.Select(id => int.Parse(rows[id][5])).OrderBy(tag => tag).ToArray();
		for(int x=0;x<ranked.Length;x++)
		{
			string id = ranked[x];
			int tag = isHost ? tags[x] : BRIMENIXConstants.Instance.IncomingMessage[id][BRIMENIXConstants.TAG].AsInt;
			// The row and participantsTags are both updated so the two copies stay equal.
			rows[id][5] = tag.ToString();
			game.participantsTags[id] = tag;
			if(isHost)
			{
				BRIMENIXConstants.Instance.OutgoingMessage[id][BRIMENIXConstants.TAG].AsInt = tag;
			}
			if(id.Equals(game.sMyID))
			{
				game.tagNumber = tag;
			}
		}
	}

	private IEnumerator RetrieveTagNumber(string playerID) 
	{
		WWWForm form = new WWWForm();
		form.AddField("playerID", playerID);
		form.AddField("version", BRIMENIXConstants.CURRENT_VERSION);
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
			
			// Error codes: -1 for a transport error, 1 when the reply is "0", 2 when the reply is
			// not an integer, and 0 when the tag is stored.
			if("0".Equals(result)) 
			{
				errorCode = 1;
			} 
			else if (!System.Int32.TryParse(result, out int tag))
			{
				errorCode = 2;
			}
			else
			{
				GameBRIMENIX.Instance.tagNumber = tag;
			}
		}
		
		if (errorCode != 0) 
		{
			if(GameBRIMENIX.Instance.mainMenuGUIMgr!=null)
			{
				GameBRIMENIX.Instance.mainMenuGUIMgr.showInfoPanelWithMessage("Could not retrieve / generate tag number, error code: "
				                                                         +errorCode+"."+w.text);
            }
			
			yield return new WaitForSeconds(2);
		}
		else
		{
			if(GameBRIMENIX.Instance.mainMenuGUIMgr!=null)
			{
				GameBRIMENIX.Instance.mainMenuGUIMgr.updateTagGUI();
			}
			
			if( GameBRIMENIX.Instance.tagNumber == 1 )
			{
				BRIMENIXMultiplayer.gpgManager.RevealAchievement(BRIMENIXConstants.GET_TAG_1_ACHIEVEMENT );
				BRIMENIXMultiplayer.gpgManager.UnlockAchievement( BRIMENIXConstants.GET_TAG_1_ACHIEVEMENT );
			}
			// This is a separate if, so tag 1 unlocks both achievements.
			if( GameBRIMENIX.Instance.tagNumber <= 100 )
			{
				BRIMENIXMultiplayer.gpgManager.RevealAchievement(BRIMENIXConstants.GET_TOP_100_ACHIEVEMENT );
				BRIMENIXMultiplayer.gpgManager.UnlockAchievement( BRIMENIXConstants.GET_TOP_100_ACHIEVEMENT );
			}
		}
		
		// Runs after both branches, so the request is disposed of whether or not it succeeded.
		w.Dispose();
	}


}
