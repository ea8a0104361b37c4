/*
 * Keeps a turn-based match as one JSON object, TurnBasedMatchState, which holds each participant's
 * throw count per hole (keyed by hole number), XP total, selected tag and game-over flag, plus the
 * course index. The object is sent as ASCII bytes of its Base64 text. LoadTurnBasedMatch rebuilds
 * the object from a received match, or builds a fresh one, and returns the local participant's
 * next unplayed hole. SendDataForTurn, or ForfeitTurn with a fixed score, records the hole and
 * then SendTurn passes the data to the first participant with an unplayed hole, or finishes the
 * game when none remain.
 */
using UnityEngine;
using SimpleJSON;
using System.Text;
using System.Linq;

public class BRIMENIXTurnBasedMultiplayer
{
	
	//************************************
	#region GPGManager
	private static GPGManager _gpgManager;
	/// <summary>
	/// Cached scene lookup, as in BRIMENIXMultiplayer. SetTurnBasedMatchState also reads that
	/// class's copy.
	/// </summary>
	private static GPGManager gpgManager
	{
		get
		{
			if(_gpgManager == null)
			{
				_gpgManager = UnityEngine.Object.FindObjectOfType(typeof(GPGManager)) as GPGManager;
			}
			return _gpgManager;
		}
	}
	#endregion
	//************************************
	
	//************************************
	#region PROCESS_PLAYER_DATA
	public static void SendDataForTurn()
	{
		// While disconnected, nothing is recorded and no turn is sent.
		if(!gpgManager.IsConnected())
		{
			return;
		}
		
		//Player ID , Round Num, Throw Count, Total Throw Count, TeepadIndex, Player State
		string participantId = gpgManager.GetTurnBasedMatch().getParticipantId(gpgManager.getPlayerDetails().playerID);
		
		// The hole number, as a string key under the participant, holds that hole's throw count; 4
		// throws on teepad 3 sets participant["3"] to 4. XP is added to the running total rather
		// than replacing it.
		BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][GameBRIMENIX.Instance.TeepadIndex.ToString()].AsInt = GameBRIMENIX.Instance.throwCount;
        BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TOTALXP].AsInt += GameBRIMENIX.Instance.XPCollected;
        BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TAG_SELECTED] = GameBRIMENIX.Instance.currentTagSelected;

        BRIMENIXConstants.Instance.TurnBasedMatchState[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt = 0;
		// The course index travels with the data so that loading the match restores CourseIndex.
		BRIMENIXConstants.Instance.TurnBasedMatchState[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt = GameBRIMENIX.Instance.CourseIndex;

        SendTurn();
	}
	#endregion
	//************************************

    //************************************
    #region PROCESS_PLAYER_FORFEIT
    public static void ForfeitTurn()
    {
        if (!gpgManager.IsConnected())
        {
            return;
        }

        //Player ID , Round Num, Throw Count, Total Throw Count, TeepadIndex, Player StateScore, ActivePlayer
        string participantId = gpgManager.GetTurnBasedMatch().getParticipantId(gpgManager.getPlayerDetails().playerID);
        // A forfeited hole is recorded as 5 throws and adds no XP; everything else matches
        // SendDataForTurn.
        BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][GameBRIMENIX.Instance.TeepadIndex.ToString()].AsInt = 5;
        BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TOTALXP].AsInt += 0;
        BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TAG_SELECTED] = GameBRIMENIX.Instance.currentTagSelected;

        BRIMENIXConstants.Instance.TurnBasedMatchState[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt = 0;
        BRIMENIXConstants.Instance.TurnBasedMatchState[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt = GameBRIMENIX.Instance.CourseIndex;

        SendTurn();
    }
    #endregion
    //************************************

	//************************************
	#region SEND_TURN
	private static void SendTurn()
	{
		// Base64 text contains only ASCII characters, so the ASCII round trip through decodeData
		// returns the same string.
		byte[] encodedDataToSend = encodeData(BRIMENIXConstants.Instance.TurnBasedMatchState.SaveToBase64());
        // Null finishes the game. An empty string, returned when there is at most one participant,
        // is passed to SendDataTurnBasedGame as the recipient.
        string nextPlayer = SelectNextPlayer();

        // SELF GENERATED MAGIC LEADS TO NULL TO REPRSENT ALL HOLES ARE PLAYED
        // AND THE TURN IS OVER.
        if (nextPlayer == null)
        {
            gpgManager.FinishTurnBasedGame();
        }
        else {
            gpgManager.SendDataTurnBasedGame(encodedDataToSend, nextPlayer);
        }
	}
	#endregion
	//************************************

	//************************************
	#region SELECT_NEXT_PLAYER
	private static string SelectNextPlayer()
	{
		// Goes hole by hole and returns the first participant, in the match's id order, whose
		// count is 0. For example, if A has played holes 1 and 2 and B only hole 1, B is picked
		// for hole 2. The local participant can be returned.
		string[] participantIds = gpgManager.GetTurnBasedMatch().getParticipantIds();
		
		if(participantIds.Length <= 1)
		{
			return string.Empty;
		}
		
        for (int x = 1; x <= GameBRIMENIX.Instance.END_HOLE; x++)
        {
            foreach (string pID in participantIds)
            {
                if (BRIMENIXConstants.Instance.TurnBasedMatchState[pID][x.ToString()].AsInt == 0)
                {
                    return pID;
                }
            }
        }
	    return null; // all holes are played and turn is over.
	}
	#endregion
	//************************************

    //************************************
    #region LoadTurnBasedMatch
    public static int LoadTurnBasedMatch(GPGTurnBasedMatch match = null)
	{
		// Without a match, it builds fresh state and returns 1, the first hole. With a match, it
		// decodes the data back into state and returns the local participant's next hole.
		if(match == null)
		{
			SetTurnBasedMatchState();
            return 1;
		}

        // set growing game state from BRIMENIXConstants.
		string base64State = decodeData(match.getData());
        JSONNode jsonNode = JSONNode.LoadFromBase64(base64State);
        SetTurnBasedMatchState(jsonNode);

        // Returns 0 when the local participant has a count on every hole up to END_HOLE.
        return FindTeepadIndexTurnBasedMatch(match.getParticipantId(gpgManager.getPlayerDetails().playerID));
	}

    private static int FindTeepadIndexTurnBasedMatch(string participantId)
    {
        // A count of 0 marks a hole as unplayed, so the first such hole number is the
        // participant's next hole.
        for (int x = 1; x <= GameBRIMENIX.Instance.END_HOLE; x++)
        {
            if (BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][x.ToString()].AsInt == 0)
            {
                return x;
            }
        }
        return 0;
    }
	#endregion
	//************************************
	
	
	//************************************
	#region SET_GAME_STATE
	private static void SetTurnBasedMatchState(JSONNode node = null)
	{
        // Always replaces the state with a new JSONClass and copies in only the known fields for
        // each participant currently in the match, so ids missing from getParticipantIds are
        // dropped. It needs an active turn-based match to read those ids.
        BRIMENIXConstants.Instance.TurnBasedMatchState = new JSONClass();
		string[] participantIds = gpgManager.GetTurnBasedMatch().getParticipantIds();
		
		if(node != null)
		{
			GameBRIMENIX.Instance.CourseIndex 	= node[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt;
		}

		foreach(string participantId in participantIds)
		{
            if (node == null)
            {
                // This might be a New game
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.GAMEOVER].AsBool = false;
            } else if (node != null )
            {
                // new content refresh as with the updated constants
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.GAMEOVER].AsBool = node[participantId][BRIMENIXConstants.GAMEOVER].AsBool;
            }

            int totalThrowCount = 0;
            string playerID = BRIMENIXMultiplayer.gpgManager.getPlayerDetails().playerID;
            bool issMyID;
            
            GPGParticipant currParticipant = BRIMENIXMultiplayer.gpgManager.GetTurnBasedMatch().getParticipant( participantId );        
            // Compares service player ids, so only the local participant's counts go into the
            // running sum.
            issMyID = playerID.Equals(currParticipant.playerInfo.playerID);

            for ( int x = 1; x <= GameBRIMENIX.Instance.END_HOLE; x++)
            {
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][x.ToString()].AsInt = 0;

                if ( node != null )
                {
                    BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][x.ToString()].AsInt = node[participantId][x.ToString()].AsInt;
                }

                if ( issMyID )
                {
                    // For example, hole counts 4, 3 and 0 give TotalThrowCount 7.
                    totalThrowCount +=  BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][x.ToString()].AsInt;
                }
            }

            if (issMyID)
            {
                GameBRIMENIX.Instance.TotalThrowCount = totalThrowCount;
            }

            BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TOTALXP].AsInt = 0;
            if(node != null)
            {
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TOTALXP].AsInt = node[participantId][BRIMENIXConstants.TOTALXP].AsInt;
            }

            // The local participant's tag comes from the current selection. Others take the tag
            // from the received node, converted to a string by the concatenation, or "bagtag1"
            // when there is no node.
            if (participantId.Equals(gpgManager.GetTurnBasedMatch().getParticipantId(GameBRIMENIX.Instance.playerInfo.playerID)))
            {
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TAG_SELECTED] = GameBRIMENIX.Instance.currentTagSelected;
            }
            else {
                BRIMENIXConstants.Instance.TurnBasedMatchState[participantId][BRIMENIXConstants.TAG_SELECTED] = (node != null) ? node[participantId][BRIMENIXConstants.TAG_SELECTED] + string.Empty : "bagtag1";
            }
        }
    }
    #endregion
    //************************************
    
    //************************************
    #region encodeData and decodeData
    private static byte[] encodeData(string st)
    {
        // Pairs with decodeData.
        return Encoding.ASCII.GetBytes(st);
    }

    private static string decodeData(byte[] bt)
    {
        return Encoding.ASCII.GetString(bt);
    }
    #endregion
    //************************************

}
