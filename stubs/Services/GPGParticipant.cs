// Stand-in for the play-games service: a player's seat in a match. Not the service itself.
public class GPGParticipant
{
	public string participantId;
	public GPGPlayerInfo playerInfo;

	public GPGParticipant(string participantId, GPGPlayerInfo playerInfo)
	{
		this.participantId = participantId;
		this.playerInfo = playerInfo;
	}
}
