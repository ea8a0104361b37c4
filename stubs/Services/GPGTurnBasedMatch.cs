// Stand-in for the play-games service: a turn-based match, its participants, its data and whose
// turn it is. Not the service itself.
using System;

public class GPGTurnBasedMatch
{
	public GPGParticipant[] participants;
	/// <summary>The match data; null while the match holds none.</summary>
	public byte[] data;
	public string pendingParticipantId;
	public bool finished;

	public GPGTurnBasedMatch(params GPGParticipant[] participants)
	{
		this.participants = participants;
	}

	public string[] getParticipantIds()
	{
		return Array.ConvertAll(participants, p => p.participantId);
	}

	/// <summary>The participant id of the player with playerID, or null.</summary>
	public string getParticipantId(string playerID)
	{
		GPGParticipant p = Array.Find(participants, x => x.playerInfo != null && x.playerInfo.playerID == playerID);
		return p == null ? null : p.participantId;
	}

	public GPGParticipant getParticipant(string participantId)
	{
		return Array.Find(participants, p => p.participantId == participantId);
	}

	public byte[] getData()
	{
		return data;
	}
}
