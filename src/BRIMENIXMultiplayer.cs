/*
 * Runs a live multiplayer round over GPGManager's real-time messages, with all shared state kept
 * on the GameBRIMENIX and BRIMENIXConstants singletons. InitMultiplayer seeds a string row per
 * participant and the outgoing JSON. Each received message is decoded by
 * OnRealTimeMessageReceived, copied into the sender's row and dispatched by state in
 * ManageMultiplayerSTATES. After a throw, ManageNextThrow picks the next player from the rows'
 * distance column: a client reports to the host, while the host either hands the turn on or,
 * through HOST_ManageBasketOver, resets the hole or ends the game. RearrangeParticipants then
 * reorders the turns by total throw count, and the machine whose player comes first starts the
 * next hole.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;
using System.Globalization;
using System;

/// <summary>
/// Static helpers for live multiplayer. The host picks the next thrower and sends state to others
/// as Base64 JSON in BRIMENIXConstants.Instance.OutgoingMessage, a single shared message object that
/// each send edits in place before serializing.
/// </summary>
public class BRIMENIXMultiplayer{
	
	//************************************
	#region public GPGManager
	private static GPGManager _gpgManager;
	/// <summary>
	/// Found once with FindObjectOfType and then cached. A failed search stores null, so the scene
	/// search repeats on later reads until a GPGManager exists. A destroyed Unity object also
	/// compares equal to null, so it is looked up again.
	/// </summary>
	public static GPGManager gpgManager
	{
		get
		{
            if ( _gpgManager == null ) {
                _gpgManager = UnityEngine.Object.FindObjectOfType( typeof(GPGManager) ) as GPGManager;
			}
			return _gpgManager;
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region StartTournament
	private static StartTournament _startTournament;
	/// <summary>
	/// Cached scene lookup, as with gpgManager; every turn start and continue in this class goes
	/// through it.
	/// </summary>
	private static StartTournament startTournament
	{
		get
		{
            if ( _startTournament == null ) {
                _startTournament = UnityEngine.Object.FindObjectOfType( typeof(StartTournament) ) as StartTournament;
			}
			return _startTournament;
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region public ninjaSpawn
	private static Transform _ninjaSpawn;
	/// <summary>
	/// Found by object name among active scene objects, then cached as its Transform; it is the
	/// spawn point moved to the last landing position before a continued throw.
	/// </summary>
	private static Transform ninjaSpawn
	{
		get
		{
			if(_ninjaSpawn == null)
			{
				_ninjaSpawn = GameObject.Find("ninjaSpawn").transform;
			}
			return _ninjaSpawn;
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region switchCamera
	private static switchCamera _switchCamera;
	/// <summary>
	/// Cached lookup used only by the watch branch, which switches between its main and follow
	/// cameras.
	/// </summary>
	private static switchCamera switchCameraRef
	{
		get
		{
			if(_switchCamera == null)
			{
                _switchCamera = UnityEngine.Object.FindObjectOfType( typeof(switchCamera) ) as switchCamera;
			}
			return _switchCamera;
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region inGameGUIMgr
    private static inGameGUIMgr _inGameGUIMgr;
	/// <summary>
	/// This getter reads the manager from GameBRIMENIX.Instance instead of searching the scene.
	/// </summary>
	private static inGameGUIMgr inGameGUIMgrRef
	{
		get
		{
			if(_inGameGUIMgr == null)
			{
				// Swaps the stored component for the inGameGUIMgr found on it, so later reads of
				// GameBRIMENIX.Instance.inGameGUIMgr get the same cached instance.
				_inGameGUIMgr = GameBRIMENIX.Instance.inGameGUIMgr.GetComponent<inGameGUIMgr>();
				GameBRIMENIX.Instance.inGameGUIMgr = _inGameGUIMgr;
			}
			return _inGameGUIMgr;
		}
	}
	#endregion
	//************************************
	
	
	//************************************
	#region ROUND LIST REFRESHED STATES
	public static void SendOutGoingMessageToAll(string message)
	{
        Debug.Log("SendOutGoingMessageToAll : " + message);
        if (string.IsNullOrEmpty(message))
        {
            Debug.LogWarning("WOHA, message cant be NULL");
        }
        // Goes out over the service's reliable channel to all participants; the host uses it for
        // hole reset and game over.
        gpgManager.SendReliableRealTimeMessageToAll(message);
	}
	
	public static void SendOutGoingMessage(string message, string recipient)
	{
        // Point-to-point send: a client uses it to report its turn to the host, and the host uses
        // it to hand a turn to the chosen player.
        gpgManager.SendReliableRealTimeMessage(message, recipient);
	}
	#endregion
	//************************************
	
	
	//************************************
	#region OnRealTimeMessageReceived - another player's message (the service's message-received event)
	public static void OnRealTimeMessageReceived(string message)
	{
		// The sender's row comes in at the InitPlayerInfo slots, then the turn and the state, which
		// ManageMultiplayerSTATES acts on.
		JSONNode incoming = JSONNode.LoadFromBase64(message);
		// Stored on the shared constants instance, and each received message replaces it.
		BRIMENIXConstants.Instance.IncomingMessage = incoming;
		string senderID = incoming[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID];
		// The NAN marker in UPDATE.ID means the message carries no player row to apply;
		// InitPlayerInfo seeds it that way, and a client's turn report sets it to its own id.
		if(!string.IsNullOrEmpty(senderID) && !senderID.Equals(BRIMENIXConstants.Instance.NAN))
		{
			JSONNode sender = incoming[senderID];
			// The sender must already have a row from InitPlayerInfo; the dictionary indexer
			// throws for an id it does not hold. Fields go into the row slots in the same order
			// that InitPlayerInfo lays out.
			string[] row = BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[senderID];
			row[0] = sender[BRIMENIXConstants.NAME];
			row[1] = sender[BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt.ToString();
			row[2] = sender[BRIMENIXConstants.THROW_COUNT].AsInt.ToString();
			// Written with the invariant culture so that SelectNextPlayer and
			// HOST_ManageBasketOver can parse it back with InvariantInfo. For example, 12.5 is
			// stored as "12.5" even on a device whose culture uses a decimal comma.
			row[3] = sender[BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat.ToString(CultureInfo.InvariantCulture);
			row[4] = sender[BRIMENIXConstants.TOTAL_THROW_COUNT].AsInt.ToString();
			row[5] = sender[BRIMENIXConstants.TAG].AsInt.ToString();
			row[6] = sender[BRIMENIXConstants.TOTALXP].AsInt.ToString();
			row[7] = sender[BRIMENIXConstants.STARTXP].AsInt.ToString();
			row[8] = sender[BRIMENIXConstants.TAG_SELECTED];
			row[9] = sender[BRIMENIXConstants.PLAYER_ID];
		}
		// Every message overwrites the active player and teepad index, whether or not it carried a
		// row update.
		GameBRIMENIX.Instance.sActivePlayerID = incoming[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID];
		GameBRIMENIX.Instance.TeepadIndex = incoming[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt;
		string state = incoming[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE];
		// Read before dispatch so the watch branch knows whether a throw is in flight and should
		// be shown.
		GameBRIMENIX.Instance.throwDiscFLAG = incoming[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool;
		// An update (the thrower's landing or holed disc) is watched like the throw itself.
		GameBRIMENIX.Instance.currentPlayerState = state.Equals(BRIMENIXConstants.Instance.STATE_UPDATE) ? BRIMENIXConstants.Instance.STATE_WATCH : state;
		ManageMultiplayerSTATES();
	}
	#endregion
	//************************************
	
	//************************************
	#region InitPlayerInfo manages BRIMENIXPlayerInfo.
	private static void InitPlayerInfo()
	{
		// Resets the shared outgoing message to start-of-match values, then rebuilds the row table
		// with one default row per participant and overwrites the local player's row with its own
		// tag, XP, name and service id. Row slots are: 0 name, 1 total par score, 2 throw count, 3
		// distance to basket, 4 total throw count, 5 tag, 6 total XP, 7 start XP, 8 selected tag,
		// 9 player id.
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_START;
        Debug.Log("InitPlayerInfo() () -- GameBRIMENIX.Instance.sActivePlayerID: " + GameBRIMENIX.Instance.sActivePlayerID);
        // sActivePlayerID must already be set; InitMultiplayer assigns it before calling here, so
        // the first participant goes into the message.
        BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = GameBRIMENIX.Instance.sActivePlayerID;

        BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_X].AsFloat = 100;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Y].AsFloat = 100;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Z].AsFloat = 100;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_X_ROTATION].AsFloat = 0;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Y_ROTATION].AsFloat = 0;
		
		// The teepad index starts at 1.
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = 1;
		
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool = false;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.VELOCITY].AsFloat = GameBRIMENIX.Instance.DiscVelocity ;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.TILT_COUNT].AsFloat = GameBRIMENIX.Instance.discTiltCount;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.ELEVATION_ANGLE].AsFloat = GameBRIMENIX.DEFAULT_ELEVATION;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.PUTT].AsBool = GameBRIMENIX.Instance.POWER_PUTT;
		
		// NAN tells receivers to skip the row copy until a client fills in its own id.
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID] = BRIMENIXConstants.Instance.NAN;
		BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.DISC][BRIMENIXConstants.DISC_SELECTED] = BRIMENIXConstants.Instance.NAN;
		
        // An existing table is emptied rather than kept. Without this, the Add calls below would
        // throw on ids left from an earlier match, and they also throw if participantIDs repeats
        // an id.
        if (BRIMENIXConstants.Instance.BRIMENIXPlayerInfo != null)
        {
            BRIMENIXConstants.Instance.BRIMENIXPlayerInfo.Clear();
        }
        else {
        
            BRIMENIXConstants.Instance.BRIMENIXPlayerInfo = new Dictionary<string, string[]>();
        }

        int allparticipants = GameBRIMENIX.Instance.participantIDs.Length;
        Debug.Log("InitPlayerInfo() --- total_players : " + GameBRIMENIX.Instance.participantIDs.Length);
        for (int x = 0; x < allparticipants; x++)
        {
            // Every outgoing row gets the same teepad-to-basket distance, while the table row
            // starts at "100.0". Both are above zero, so SelectNextPlayer counts every player as
            // still on the hole.
            float distanceToBasket = BRIMENIXUtil.GetDistanceTeepadToBasket();
            string participantid = GameBRIMENIX.Instance.participantIDs[x];
            Debug.Log("InitPlayerInfo() --- BRIMENIXPlayerInfo for pID: " + participantid);

            // Defaults are a name from the index (x = 0 gives "Player0"), 9999 for par score and
            // throw count, and "bagtag1" as the tag.
            BRIMENIXConstants.Instance.BRIMENIXPlayerInfo.Add(participantid, new string[] {"Player" + x, "9999", "1", "100.0", "0", "0", "0", "0", "bagtag1", "none" });
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.NAME] = "Player" + (x);
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.THROW_COUNT].AsInt = 9999;
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt = 9999;
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = distanceToBasket;
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.TOTAL_THROW_COUNT].AsInt = 0;
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.TAG].AsInt = 0;
			BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.TOTALXP].AsInt = 0;
			BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.STARTXP].AsInt = 0;
			BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.TAG_SELECTED] = "bagtag1";
            BRIMENIXConstants.Instance.OutgoingMessage[participantid][BRIMENIXConstants.PLAYER_ID] = "none";
        }

        // The indexer throws unless sMyID is one of participantIDs. Start XP and total XP both
        // begin at the local XP total.
        BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][5] = GameBRIMENIX.Instance.tagNumber.ToString();
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][6] = GameBRIMENIX.Instance.XpTotal.ToString();
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][7] = GameBRIMENIX.Instance.XpTotal.ToString();
        // A null or empty selected tag falls back to "bagtag1", the same default the other rows
        // use.
        BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][8] = string.IsNullOrEmpty(GameBRIMENIX.Instance.currentTagSelected) ? "bagtag1" : GameBRIMENIX.Instance.currentTagSelected;

        // Getting the name off local player settings and fillig up player info. 
        BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][0] = GameBRIMENIX.Instance.playerInfo.playerName;
        // Slot 9 holds the service's player id, which is separate from the participant id used as
        // the key.
        BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][9] = gpgManager.getPlayerDetails().playerID;

        // reinitialize incoming and out going message dictionaries
        BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TAG].AsInt = GameBRIMENIX.Instance.tagNumber;
        BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TAG_SELECTED] = string.IsNullOrEmpty(GameBRIMENIX.Instance.currentTagSelected) ? "bagtag1" : GameBRIMENIX.Instance.currentTagSelected;
        BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.NAME] = GameBRIMENIX.Instance.playerInfo.playerName;
        BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.PLAYER_ID] = gpgManager.getPlayerDetails().playerID;
    }
	#endregion 
	//************************************
	
	//ManageMessages recieved from host
	//************************************
	#region INIT MULTIPLAYER SERVICES
	public static void InitMultiplayer()
	{
        Debug.Log("InitMultiplayer called ");
        // The first participant is the opening thrower. This is set before InitPlayerInfo because
        // that method copies sActivePlayerID into the outgoing message.
        GameBRIMENIX.Instance.sActivePlayerID = GameBRIMENIX.Instance.participantIDs[0];
		InitPlayerInfo();
		
		// Only the host acts here, and only when it is also the first participant does a throw
		// start. If the first participant is a client, nothing starts in this method.
		if(GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sHostID))
		{
            GameBRIMENIX.Instance.hostPlayerIDIndex = 0;
            Debug.Log("I am the HOST , taking command... ");
            Debug.Log( "\nActive Player ID: " + GameBRIMENIX.Instance.sActivePlayerID);
			
			if(GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sActivePlayerID))
			{
				GameBRIMENIX.Instance.currentPlayerState = BRIMENIXConstants.Instance.STATE_START_THROW;
				
				startTournament.goToNextPositionActivePlayer();
                GameBRIMENIX.Instance.inGameGUIMgr.waitingLabel.text = string.Empty;
			}
		}
		else
		{
            Debug.Log("I am the CLIENT !!");
        }

        // Every machine, host or client, reloads the player GUI with false after setup.
        GameBRIMENIX.Instance.inGameGUIMgr.ReloadPlayersGUI( false );
    }
	#endregion
	//************************************
	
	//************************************
	#region ACTIVE PLAYER ID - Prepares the Outgoing message based on what kind of player you are (HOST or CLIENT) 
	//Select the next player to play based upon the postion.
	public static void ManageNextThrow()
	{
		// Chooses the next thrower before deciding who acts. If the local player is chosen it
		// keeps throwing; the host hands the turn on itself. A client instead sends its updated
		// row and the chosen id to the host, which handles STATE_TURNOVER by calling
		// HOST_ManageTurnOver.
		GameBRIMENIX.Instance.sActivePlayerID = SelectNextPlayer();
			
		if(GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sActivePlayerID))
		{
			// Keep going, still have your position
			GameBRIMENIX.Instance.bActivePlayerContinueThrow = true;
		}
		else if(GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sHostID))
		{
			HOST_ManageTurnOver();
		}
		else
		{
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_TURNOVER;
			
			// The client's current teepad index is sent with the report, and the host stores it
			// into its own TeepadIndex on receipt.
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = GameBRIMENIX.Instance.TeepadIndex;
			              
			BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = GameBRIMENIX.Instance.DistanceToBasket;
			BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.NAME] = GameBRIMENIX.Instance.playerInfo.playerName;
			BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TAG].AsInt = GameBRIMENIX.Instance.tagNumber;
			BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.THROW_COUNT].AsInt = GameBRIMENIX.Instance.throwCount;
			BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.sMyID][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt = GameBRIMENIX.Instance.TotalPARScore;
				
			// With UPDATE.ID set to this client's id, the host copies the row fields filled in
			// just above into its own table.
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID] = GameBRIMENIX.Instance.sMyID;
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = GameBRIMENIX.Instance.sActivePlayerID;

            SendOutGoingMessage(BRIMENIXConstants.Instance.OutgoingMessage.SaveToBase64(), GameBRIMENIX.Instance.sHostID);
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region selectNextPlayer
	private static string SelectNextPlayer()
	{
		// Reads the distance slot of every row. If only one player still has distance above zero,
		// that player is returned, even if it is the local one. Otherwise it scans forward from
		// the active player, wrapping around, and skips players at zero distance and the local
		// player. Example: rows A 0, B 30, C 12 with B active and local: two players are valid,
		// and the scan from index 1 reaches C.
		string nextPlayerID = string.Empty;
		int currentIndex = 0;
		int validPlayers = 0;
		for(int x=0;x<GameBRIMENIX.Instance.participantIDs.Length;x++)
		{
			if(GameBRIMENIX.Instance.participantIDs[x].Equals(GameBRIMENIX.Instance.sActivePlayerID))
			{
				// If the active id is not in the list, currentIndex stays 0 and the scan starts
				// after the first participant.
				currentIndex = x;
			}
			
			float ballToHoleDistance = float.Parse(BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][3], NumberFormatInfo.InvariantInfo);
			
			// Only a distance above zero counts, so 0 or any negative value puts a player out of
			// the rotation.
			if(ballToHoleDistance > 0)
			{
				nextPlayerID = GameBRIMENIX.Instance.participantIDs[x];
				validPlayers++;
			}
		}
		
		if(validPlayers == 1)
		{
			// only one player left with the Hole to score , return him as next player.
			return nextPlayerID;
		}
		
		nextPlayerID = string.Empty;
		do
		{
			currentIndex++;
			
			// Wraps to 0 after the last participant, so the search is circular.
			if(currentIndex >= GameBRIMENIX.Instance.participantIDs.Length)
			{
				currentIndex = 0;//start at the begining of the participant array.
			}
			
			float distanceToBasket = float.Parse(BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[currentIndex]][3], NumberFormatInfo.InvariantInfo);
			
			if(distanceToBasket <= 0 )
			{
				continue;
			}
			
			// The local player is never chosen by the scan, so with several players left it cannot
			// take back-to-back turns from here.
			if(GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.participantIDs[currentIndex]))
				continue;

			nextPlayerID = GameBRIMENIX.Instance.participantIDs[currentIndex];
		}while(string.IsNullOrEmpty(nextPlayerID));

		return nextPlayerID;
	}
	#endregion
	//************************************
	
	//************************************
	#region HOST_ManageTurnOver
	public static void HOST_ManageTurnOver()
	{
		// When another player is active, only that player is sent CONTINUE_THROW with the current
		// teepad. When the host itself is active, it moves its spawn to its last landing position
		// and continues locally, as the CONTINUE_THROW branch of ManageMultiplayerSTATES does on a
		// client.
		if(!GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sActivePlayerID))
		{
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_CONTINUE_THROW;
			
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = GameBRIMENIX.Instance.TeepadIndex;
			BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = GameBRIMENIX.Instance.sActivePlayerID;
            
            SendOutGoingMessage(BRIMENIXConstants.Instance.OutgoingMessage.SaveToBase64(), GameBRIMENIX.Instance.sActivePlayerID);
		}
		else
		{
			BRIMENIXUtil.resetNinjaSpawn();
			ninjaSpawn.position = new Vector3(GameBRIMENIX.Instance.LOCALDiscLandPosition.x, GameBRIMENIX.Instance.LOCALDiscLandPosition.y, GameBRIMENIX.Instance.LOCALDiscLandPosition.z);
			startTournament.goToNextPositionActivePlayer();
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region HOST_ManageBasketOver
	public static void HOST_ManageBasketOver()
	{
		// Gives the turn to the player farthest from the basket. For example, distances 0, 14.2
		// and 6.0 pick index 1. Distance must be above 0, and on a tie the earlier index wins
		// because the comparison is strict. If no distance is above 0, the hole is over.
		int allplayers = GameBRIMENIX.Instance.participantIDs.Length;
		int index = -1;
		float maxballToHoleDistance = 0;
		for(int x=0;x<allplayers;x++)
		{
			float ballToHoleDistance = float.Parse(BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][3], NumberFormatInfo.InvariantInfo);
			if(ballToHoleDistance > maxballToHoleDistance)
			{
				maxballToHoleDistance = ballToHoleDistance;
				index = x;
			}
		}
		
		if(index != -1)
		{
			GameBRIMENIX.Instance.sActivePlayerID = GameBRIMENIX.Instance.participantIDs[index];
			HOST_ManageTurnOver();
		}
		else
		{
            // The hole is over, so the host player index returns to 0.
            GameBRIMENIX.Instance.hostPlayerIDIndex = 0;
            // The hole resets while the host's hole index + 1 <= END_HOLE. Otherwise the game is
            // over.
            int holeIndex = GameBRIMENIX.Instance.hostTeepadIndex;
			
			// For example, with END_HOLE 9, a host index of 8 resets the hole and moves to 9,
			// while 9 or more leads to game over.
			if(( holeIndex + 1) <= GameBRIMENIX.Instance.END_HOLE)
			{
				// Sent before the increment, so receivers get the finished index.
				// OnRealTimeMessageReceived stores it in TeepadIndex, and RearrangeParticipants
				// adds one only on the machine whose player comes first in the new order.
				BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = GameBRIMENIX.Instance.hostTeepadIndex;
				BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_RESETHOLE;
                SendOutGoingMessageToAll(BRIMENIXConstants.Instance.OutgoingMessage.SaveToBase64());
                // RESET TEEPAD INDEX
                // RESET THROW COUNT 

                holeIndex++;
				GameBRIMENIX.Instance.hostTeepadIndex = holeIndex;
				GameBRIMENIX.Instance.throwCount = 0;

                // reset all players state
                float distanceToBasket = BRIMENIXUtil.GetDistanceTeepadToBasket();
                int totalparticipants = GameBRIMENIX.Instance.participantIDs.Length;
				for(int x=0;x<totalparticipants;x++)
				{

                    BRIMENIXConstants.Instance.OutgoingMessage[GameBRIMENIX.Instance.participantIDs[x]][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = distanceToBasket;
					// Written with the invariant culture, as SelectNextPlayer parses it. The clients'
					// reset uses the literal "100.0".
					BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][3] = distanceToBasket.ToString(CultureInfo.InvariantCulture);
					BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][2] = 0.ToString();//reset new throw count
				}
				
				// Sorts on the total throw count slot, which this reset leaves unchanged.
				RearrangeParticipants();
			}
			else
			{
                // All holes finished , GAME OVER.
				
				BRIMENIXConstants.Instance.OutgoingMessage[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_GAMEOVER;
               
				// The host swaps tags with true; clients call SwapTags with false when GAMEOVER
				// arrives.
				GCGameServices ATRGSERVICES = UnityEngine.Object.FindObjectOfType(typeof(GCGameServices)) as GCGameServices;
				ATRGSERVICES.SwapTags(true);
                SendOutGoingMessageToAll(BRIMENIXConstants.Instance.OutgoingMessage.SaveToBase64());
				
				BRIMENIXUtil.showMPGameOverPanel(false);
				// Play stops on the host after the game-over panel is shown.
				GameBRIMENIX.Instance.mIsPlayingFLAG = false;
            }
        }
	}
	#endregion
	//************************************
	
	//************************************
	#region ManageMultiplayerSTATES - Position Swapping and course reset managed here.
	public static void ManageMultiplayerSTATES()
	{
		// Acts on currentPlayerState, which is set by OnRealTimeMessageReceived (with UPDATE
		// already turned into WATCH) or by InitMultiplayer on the host. The branches are
		// exclusive, and a state matching none of them does nothing.
		if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_START_THROW))
		{
			BRIMENIXUtil.resetNinjaSpawn();

			// The start point is the teepad object found by sTeepadID, raised by
			// SafeLandingOffset.y. It is kept as the local landing position, so later
			// CONTINUE_THROW turns spawn there until a new landing replaces it.
			Vector3 vec = GameObject.Find(GameBRIMENIX.Instance.sTeepadID).transform.position;
			GameBRIMENIX.Instance.LOCALDiscLandPosition = new Vector3(vec.x, vec.y + BRIMENIXConstants.SafeLandingOffset.y, vec.z);
			
			startTournament.goToNextPositionActivePlayer();
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_CONTINUE_THROW))
		{
			BRIMENIXUtil.resetNinjaSpawn();
			ninjaSpawn.position = new Vector3(GameBRIMENIX.Instance.LOCALDiscLandPosition.x, GameBRIMENIX.Instance.LOCALDiscLandPosition.y, GameBRIMENIX.Instance.LOCALDiscLandPosition.z);
			startTournament.goToNextPositionActivePlayer();
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_WATCH))
		{
			GameBRIMENIX.Instance.bActivePlayerContinueThrow = false;
			// The basket is found by name from the teepad index, so TeepadIndex 3 finds
			// "diskBasket3".
			GameBRIMENIX.Instance.DiscBasket = GameObject.Find("diskBasket" + GameBRIMENIX.Instance.TeepadIndex);
			
			if(GameBRIMENIX.Instance.throwDiscFLAG)
			{
				// Cleared before spawning, so one message triggers at most one watcher disc.
				GameBRIMENIX.Instance.throwDiscFLAG = false;
				// Set that the throw has happended. In MP all the players
				// should see the disc flying.
				BRIMENIXUtil.watcherDiscSpawn();
			}
			else
			{
				// With no throw in flight, the watcher is moved to its watch spot with the main
				// camera on and the follow camera off.
				BRIMENIXUtil.resetWatchSpawn();
				switchCameraRef.mainCamera.enabled = true;
				switchCameraRef.followCamera.enabled = false;
				startTournament.goToNextPositionWatchPlayer();
			}
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_BASKETOVER))
		{
			HOST_ManageBasketOver();
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_TURNOVER))
		{
			HOST_ManageTurnOver();
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_RESETHOLE))
		{
			GameBRIMENIX.Instance.throwCount = 0;
			// Putting mode is restored from the local machine's setting before SetPuttingChanges
			// applies it for the new hole.
			GameBRIMENIX.Instance.POWER_PUTT = GameBRIMENIX.Instance.localMachinePutt;
			BRIMENIXUtil.SetPuttingChanges();
			
			for(int x=0;x<GameBRIMENIX.Instance.participantIDs.Length;x++)
			{
				// Mirrors the host's reset so that SelectNextPlayer and HOST_ManageBasketOver see
				// every player as back on the hole.
				BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][2] = 0.ToString();//reset new throw count
				BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.participantIDs[x]][3] = "100.0";
			}
			RearrangeParticipants();
		}
		else if(GameBRIMENIX.Instance.currentPlayerState.Equals(BRIMENIXConstants.Instance.STATE_GAMEOVER) )
		{
			// A client's game over mirrors the host's, but passes false to SwapTags.
			GCGameServices ATRGSERVICES = UnityEngine.Object.FindObjectOfType(typeof(GCGameServices)) as GCGameServices;
			ATRGSERVICES.SwapTags(false);
			BRIMENIXUtil.showMPGameOverPanel(false);
			GameBRIMENIX.Instance.mIsPlayingFLAG = false;
		}
    }

    #endregion 
    //************************************

    //************************************
    #region RearrangeParticipants 
    private static void RearrangeParticipants()
	{
		Debug.Log("Inside RearrangeParticipants()");
		// Builds the new turn order by sorting ids on the total throw count slot, ascending. For
		// example, totals 7, 5 and 9 give the order 5, 7, 9. LINQ orderby is stable, so equal
		// totals keep the dictionary's enumeration order. int.Parse throws if a slot holds
		// non-integer text.
		IDictionary<string, int> TempSingleDictionary = new Dictionary<string, int>();
		foreach (string pID in BRIMENIXConstants.Instance.BRIMENIXPlayerInfo.Keys)
		{
			int iPlayerPos = int.Parse(BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[pID][4]);
			TempSingleDictionary.Add(pID, iPlayerPos);	
		}
		IOrderedEnumerable<KeyValuePair<string, int>> sortedList = from pair in TempSingleDictionary
		orderby pair.Value
		select pair; 
		
		List<string> updatedParticipantsList = new List<string>();
		foreach (KeyValuePair<string, int> row in sortedList)
		{
			updatedParticipantsList.Add(row.Key);
			Debug.Log(row.Key + " - " + row.Value);
		}
		
		// Later SelectNextPlayer and ManageNextThrow calls use this new order.
		GameBRIMENIX.Instance.participantIDs = updatedParticipantsList.ToArray();
		GameBRIMENIX.Instance.inGameGUIMgr.ReloadPlayersGUI(true);
		
		// Only the machine whose own player comes first acts here: it makes itself active,
		// advances TeepadIndex and starts the next turn after 5 seconds. Other machines do nothing
		// further in this method.
		if(GameBRIMENIX.Instance.participantIDs[0].Equals(GameBRIMENIX.Instance.sMyID))
		{
			GameBRIMENIX.Instance.sActivePlayerID = GameBRIMENIX.Instance.sMyID;
			// For example, after the host's reset message sets TeepadIndex to 2, this makes it 3.
			GameBRIMENIX.Instance.TeepadIndex++;
			BRIMENIXUtil.resetNinjaSpawn();
			
			// This dealy is to start the competition from begining.
			startTournament.StartNextTurnInSecs(5);
		}
	}
	#endregion
	//************************************
	
	//===========================
	#region SET MULTIPLAYER ACHIEVEMENTS ----- Testing New Structure
	public static void SetMultiplayerAchievements()
	{
		// Each call unlocks the beginner achievement and adds one step to each of the four
		// incremental ones.
		gpgManager.UnlockAchievement(BRIMENIXConstants.MULTIPLAYER_BEGINNER_ACHIEVEMENT);
		gpgManager.IncrementAchievement(BRIMENIXConstants.MULTIPLAYER_AMATEUR_ACHIEVEMENT, 1);
		gpgManager.IncrementAchievement(BRIMENIXConstants.MULTIPLAYER_PROFESSIONAL_ACHIEVEMENT, 1);
		gpgManager.IncrementAchievement(BRIMENIXConstants.MULTIPLAYER_HEADHUNTER_ACHIEVEMENT, 1);
		gpgManager.IncrementAchievement(BRIMENIXConstants.MULTIPLAYER_TAGMASTER_ACHIEVEMENT, 1);
	}
	#endregion
	//===========================
}
