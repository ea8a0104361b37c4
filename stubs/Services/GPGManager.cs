// Stand-in for the play-games service's manager component: it keeps what the game sends (messages,
// achievements, turns, cloud saves) and returns what the host set (player, room, match). Not the
// service itself.
using System.Collections.Generic;
using UnityEngine;

public class GPGManager : MonoBehaviour
{
	/// <summary>Host: the signed-in player, or null when signed out.</summary>
	public GPGPlayerInfo signedInPlayer;

	public HashSet<string> revealed = new HashSet<string>();
	public HashSet<string> unlocked = new HashSet<string>();
	public Dictionary<string, int> increments = new Dictionary<string, int>();

	/// <summary>Real-time messages in the order sent: Key the message, Value the recipient (null for all).</summary>
	public List<KeyValuePair<string, string>> sentMessages = new List<KeyValuePair<string, string>>();

	/// <summary>Host: the real-time room.</summary>
	public string[] roomParticipantIds;
	public string localParticipantId;
	public string hostParticipantId;

	public event System.Action<string> onRealTimeMessageReceived;

	/// <summary>Host: the current turn-based match.</summary>
	public GPGTurnBasedMatch turnBasedMatch;

	private readonly Dictionary<int, string> cloud = new Dictionary<int, string>();

	public GPGPlayerInfo getPlayerDetails() { return signedInPlayer; }

	public bool IsConnected() { return signedInPlayer != null; }

	public void RevealAchievement(string id) { revealed.Add(id); }

	public void UnlockAchievement(string id) { unlocked.Add(id); }

	public void IncrementAchievement(string id, int steps)
	{
		increments[id] = (increments.TryGetValue(id, out int n) ? n : 0) + steps;
	}

	public void SendReliableRealTimeMessage(string message, string recipient)
	{
		sentMessages.Add(new KeyValuePair<string, string>(message, recipient));
	}

	public void SendReliableRealTimeMessageToAll(string message)
	{
		sentMessages.Add(new KeyValuePair<string, string>(message, null));
	}

	public string[] getRoomParticipantIds() { return roomParticipantIds; }

	public string getLocalParticipantId() { return localParticipantId; }

	public string getHostParticipantId() { return hostParticipantId; }

	/// <summary>Host: a message from another player arrives.</summary>
	public void ReceiveRealTimeMessage(string message)
	{
		onRealTimeMessageReceived?.Invoke(message);
	}

	public GPGTurnBasedMatch GetTurnBasedMatch() { return turnBasedMatch; }

	public void SendDataTurnBasedGame(byte[] data, string nextParticipantId)
	{
		turnBasedMatch.data = data;
		turnBasedMatch.pendingParticipantId = nextParticipantId;
	}

	public void FinishTurnBasedGame() { turnBasedMatch.finished = true; }

	public void SaveCloudData(int slot, string data) { cloud[slot] = data; }

	/// <summary>The data saved in slot, or null when nothing is.</summary>
	public string LoadCloudData(int slot)
	{
		return cloud.TryGetValue(slot, out string data) ? data : null;
	}
}
