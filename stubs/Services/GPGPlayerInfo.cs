// Stand-in for the play-games service: a player's id and name. Not the service itself.
public class GPGPlayerInfo
{
	public string playerID;
	public string playerName;

	public GPGPlayerInfo(string playerID, string playerName)
	{
		this.playerID = playerID;
		this.playerName = playerName;
	}
}
