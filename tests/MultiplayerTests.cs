/*
 * Drives multiplayer through s.Gpg. Real-time tests feed base64 JSON to ReceiveRealTimeMessage and
 * read sentMessages, whose entries pair each encoded message with its recipient. Turn-based tests
 * write and read the match's data bytes and pending participant. Room and Match call Scenes.Clear
 * and set everything before the first engine step. Tests then step the engine, swipe or fire the
 * basket trigger, and check GameBRIMENIX, the BRIMENIXPlayerInfo table and the GUI.
 */
using System.Linq;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The real-time and the turn-based match, and the next-player rules they rest on.
/// </summary>
public class MultiplayerTests
{
	/// <summary>
	/// Shorthands for the shared singletons, re-read on each use.
	/// </summary>
	static GameBRIMENIX G => GameBRIMENIX.Instance;
	static BRIMENIXConstants C => BRIMENIXConstants.Instance;

	/// <summary>
	/// A real-time room before its first frame; the local player (Scenes.Player) is 'me'. The tag
	/// service is left out: the test sets the tag.
	/// </summary>
	static GameScene Room(int holes, string me, string host, params string[] room)
	{
		Scenes.Clear();
		// Both mode flags false select the real-time path, while Match sets both true for
		// turn-based play.
		G.MODE_SINGLEPLAYER = false;
		G.MODE_TURNBASED = false;
		GameScene s = GameScene.Build(holes, Scenes.Player, Scenes.TagUrl);
		s.Services.enabled = false;
		// Set before the first Engine.Step, which reads them. In the host-waits test the room
		// order, not the host id, decides who throws first.
		s.Gpg.roomParticipantIds = room;
		s.Gpg.localParticipantId = me;
		s.Gpg.hostParticipantId = host;
		return s;
	}

	/// <summary>
	/// A message as the other player's game builds it; with a sender, its row as well.
	/// </summary>
	static JSONClass Msg(string state, string active, string sender = null, float dist = 0, int par = 0, int throws = 0, int total = 0, int tag = 0)
	{
		JSONClass m = new JSONClass();
		m[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = state;
		m[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = active;
		m[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = 1;
		// With no sender, the update id is C.NAN and no player row is added, as for a bare watch
		// or continuethrow.
		m[BRIMENIXConstants.UPDATE][BRIMENIXConstants.ID] = sender ?? C.NAN;
		if (sender != null)
		{
			m[sender][BRIMENIXConstants.NAME] = "Bea";
			m[sender][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat = dist;
			m[sender][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt = par;
			m[sender][BRIMENIXConstants.THROW_COUNT].AsInt = throws;
			m[sender][BRIMENIXConstants.TOTAL_THROW_COUNT].AsInt = total;
			m[sender][BRIMENIXConstants.TAG].AsInt = tag;
		}
		return m;
	}

	static void Receive(GameScene s, JSONClass m)
	{
		s.Gpg.ReceiveRealTimeMessage(m.SaveToBase64());
	}

	static JSONNode Sent(GameScene s, out string recipient)
	{
		// Takes only the most recent message. The recipient is null for messages sent to no one in
		// particular, such as watch and gameover.
		var last = s.Gpg.sentMessages.Last();
		recipient = last.Value;
		return JSONNode.LoadFromBase64(last.Key);
	}

	static string State(JSONNode m)
	{
		// Gives, for example, "continuethrow p2" for a continue-throw message that names p2
		// active.
		return m[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] + " " + m[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID];
	}

	/// <summary>
	/// One throw with the swipe, caught by the basket at once (an ace).
	/// </summary>
	static void Ace(GameScene s)
	{
		Host.SwipeForward();
		// One frame after the swipe, the current hole's basket is sent the trigger directly, so
		// the disc counts as caught on its first throw.
		Engine.Step();
		s.Baskets[G.TeepadIndex].SendMessage("OnTriggerEnter", s.Disc.collider);
	}

	[Fact]
	public void RealTime_HostThrowsFirstThenHandsTheTurnToTheOtherAndBack()
	{
		GameScene s = Room(1, "p1", "p1", "p1", "p2");
		Engine.Step();
		// The marker goes on the active player's row.
		Assert.Equal("> Alex  9999  1\n  Player1  9999  1", s.Gui.playersLabel.text);
		Assert.True(G.discReadyOnTeapad);

		// Short of the basket at the default power.
		Host.SwipeForward();
		JSONNode watch = Sent(s, out string to);
		// The watch message goes out at the swipe with no recipient, flagged as a thrown disc.
		Assert.Null(to);
		Assert.Equal("watch p1", State(watch));
		Assert.True(watch[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool);
		// Runs up to 10 simulated seconds, until a message addressed to p2 appears.
		Assert.True(Host.RunUntil(s, () => s.Gpg.sentMessages.Any(m => m.Value == "p2"), 10f));
		JSONNode turn = Sent(s, out to);
		Assert.Equal("p2", to);
		Assert.Equal("continuethrow p2", State(turn));
		// The host's row keeps its distance as invariant-culture text in column 3.
		Assert.Equal(G.DistanceToBasket.ToString(System.Globalization.CultureInfo.InvariantCulture), C.BRIMENIXPlayerInfo["p1"][3]);
		Assert.False(G.discReadyOnTeapad);

		// The other player lands short and reports its turn over: the host's next throw is readied
		// where its disc lay.
		Receive(s, Msg("turnover", "p1", "p2", 150, 9999, 1, 1));
		Assert.True(G.discReadyOnTeapad);
		Assert.Equal(G.LOCALDiscLandPosition, s.NinjaSpawn.transform.position);
		Assert.Equal("150", C.BRIMENIXPlayerInfo["p2"][3]);
	}

	[Fact]
	public void RealTime_HostHolesOutLastAndEndsTheGameWithTagSwapAndAchievements()
	{
		GameScene s = Room(1, "p1", "p1", "p1", "p2");
		// Set before the first step. At game over the tags swap: the host, with 1 throw against 3,
		// takes tag 3, and p2 gets the host's 5.
		G.tagNumber = 5;
		Engine.Step();
		// The other player holed out in 3 (par 0) holding tag 3; then the host aces it.
		Receive(s, Msg("basketover", "p2", "p2", 0, 0, 3, 3, 3));
		Assert.Equal("p1", G.sActivePlayerID);
		Ace(s);
		// 3.1 simulated seconds are enough for the basket's follow-up, here the gameover message,
		// to be sent.
		Engine.RunSeconds(3.1f);

		JSONNode over = Sent(s, out string to);
		Assert.Null(to);
		Assert.Equal("gameover", over[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE].ToString());
		Assert.Equal(3, over["p1"][BRIMENIXConstants.TAG].AsInt);
		Assert.Equal(5, over["p2"][BRIMENIXConstants.TAG].AsInt);
		Assert.Equal(3, G.tagNumber);
		Assert.Equal(5, G.participantsTags["p2"]);
		Assert.True(s.Gui.PanelMPGameOver.active);
		// The ace shows as par -2, while Bea's par 0 comes from the received row.
		Assert.Equal("GAME OVER\n1. Alex  par -2  tag #3\n2. Bea  par 0  tag #5\n", s.Gui.PanelMPGameOver.GetComponent<UILabel>().text);
		// s.Gpg records achievements unlocked and the steps added to incremental ones.
		Assert.Contains(BRIMENIXConstants.MULTIPLAYER_BEGINNER_ACHIEVEMENT, s.Gpg.unlocked);
		Assert.Equal(1, s.Gpg.increments[BRIMENIXConstants.MULTIPLAYER_TAGMASTER_ACHIEVEMENT]);
		Assert.False(G.mIsPlayingFLAG);
	}

	[Fact]
	public void RealTime_BothHoledOutResetsTheHoleAndTheFewestThrowsStartTheNext()
	{
		// The other player is first in the room, so the host waits. The host's locale writes
		// decimals with a comma.
		GameScene s = Room(2, "p1", "p1", "p2", "p1");
		Engine.Step();
		Assert.False(G.discReadyOnTeapad);
		Receive(s, Msg("basketover", "p2", "p2", 0, 0, 3, 3));
		Assert.True(G.discReadyOnTeapad);
		Ace(s);
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// The culture is swapped only while the basket's frames run and is restored in finally, so
		// a failure cannot carry the comma format into later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Engine.RunSeconds(3.1f); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		// p2's new tee distance is fractional, so comma formatting would change its text; the row
		// must still hold it in invariant form for the parse to match.
		float tee = C.OutgoingMessage["p2"][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat;
		Assert.NotEqual(0, tee % 1);
		Assert.Equal(tee, float.Parse(C.BRIMENIXPlayerInfo["p2"][3], System.Globalization.NumberFormatInfo.InvariantInfo));

		JSONNode reset = Sent(s, out string to);
		Assert.Null(to);
		Assert.Equal("reset_hole", reset[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE].ToString());
		Assert.Equal(1, reset[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt);
		// With 1 throw against 3, p1 is reordered first for hole 2. hostTeepadIndex moves to 2
		// while the reset message still carries index 1, and throwCount restarts.
		Assert.Equal(new[] { "p1", "p2" }, G.participantIDs);
		Assert.Equal(2, G.hostTeepadIndex);
		Assert.Equal(0, G.throwCount);
		// After 5.1 more seconds the hole changes, and the host, now first, has its disc ready at
		// the hole-2 spawn.
		Engine.RunSeconds(5.1f);
		Assert.Equal(2, G.TeepadIndex);
		Assert.True(G.discReadyOnTeapad);
		Assert.Equal(new Vector3(300, 2.5f, 0), s.NinjaSpawn.transform.position);
	}

	[Fact]
	public void RealTime_ClientWatchesTheHostsThrowThenContinuesItsOwnAndReportsToTheHost()
	{
		GameScene s = Room(1, "p2", "p1", "p1", "p2");
		Engine.Step();
		Assert.False(G.discReadyOnTeapad);

		JSONClass throwMsg = Msg("watch", "p1");
		throwMsg[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool = true;
		throwMsg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Y].AsFloat = 2.5f;
		throwMsg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CRT_X].AsFloat = 4;
		throwMsg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CRT_Z].AsFloat = 50;
		Receive(s, throwMsg);
		Assert.NotNull(G.WatcherDisc);
		// Only CRT_X and CRT_Z are applied to the cross target, and its y stays 0.
		Assert.Equal(new Vector3(4, 0, 50), s.CrossTarget.transform.position);
		Assert.True(s.FollowCamera.enabled);
		Assert.False(s.MainCamera.enabled);

		// The host's landing, then its turn goes to this player.
		Receive(s, Msg("update", "p1", "p1", 200, 9999, 1, 1));
		// Uses == rather than Assert.Null because Unity's == counts a destroyed object as null
		// while the reference itself is not.
		Assert.True(G.WatcherDisc == null);
		Assert.True(s.MainCamera.enabled);
		// The sender row names p1 "Bea", so the label shows the active player's name.
		Assert.Equal("Bea's turn", s.Gui.waitingLabel.text);
		Receive(s, Msg("continuethrow", "p2"));
		Assert.True(G.discReadyOnTeapad);

		Host.SwipeForward();
		Assert.True(Host.RunUntil(s, () => s.Gpg.sentMessages.Any(m => m.Value == "p1"), 10f));
		JSONNode turn = Sent(s, out string to);
		Assert.Equal("p1", to);
		Assert.Equal("turnover p1", State(turn));
		// The report carries this client's own distance, to three decimals, and its one throw.
		Assert.Equal(G.DistanceToBasket, turn["p2"][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat, 3);
		Assert.Equal(1, turn["p2"][BRIMENIXConstants.THROW_COUNT].AsInt);
	}

	[Fact]
	public void RealTime_ClientHolesOutReportsToTheHostAndTakesItsGameOverTags()
	{
		GameScene s = Room(1, "p2", "p1", "p1", "p2");
		G.tagNumber = 4;
		Engine.Step();
		// The host holed out in 4 (par +1) holding tag 2; the client aces it.
		Receive(s, Msg("continuethrow", "p2", "p1", 0, 1, 4, 4, 2));
		Ace(s);
		Engine.RunSeconds(3.1f);
		JSONNode basket = Sent(s, out string to);
		Assert.Equal("p1", to);
		Assert.Equal("basketover", basket[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE].ToString());
		// The ace goes to the host as par -2 at distance 0.
		Assert.Equal(-2, basket["p2"][BRIMENIXConstants.TOTAL_PAR_SCORE].AsInt);
		Assert.Equal(0f, basket["p2"][BRIMENIXConstants.DISTANCE_TO_BASKET].AsFloat);

		// The host's gameover carries both new tags: 4 for itself, and for this client the 2 the
		// host held.
		JSONClass over = Msg("gameover", "p1", "p1", 0, 1, 4, 4, 4);
		over["p2"][BRIMENIXConstants.TAG].AsInt = 2;
		Receive(s, over);
		Assert.Equal(2, G.tagNumber);
		Assert.Equal(4, G.participantsTags["p1"]);
		Assert.Equal("GAME OVER\n1. Alex  par -2  tag #2\n2. Bea  par 1  tag #4\n", s.Gui.PanelMPGameOver.GetComponent<UILabel>().text);
	}

	/// <summary>
	/// The host 'a' among a, b, c: after a throw the next one still playing in order (never the
	/// thrower unless alone); after a basket the farthest. A remote player is told to continue.
	/// </summary>
	[Theory]
	[InlineData("a", "50,60,70", false, "b")]
	[InlineData("a", "50,0,70", false, "c")]
	[InlineData("b", "50,60,70", false, "c")]
	[InlineData("c", "50,60,70", false, "b")]
	[InlineData("a", "50,0,0", false, "a")]
	[InlineData("a", "0,60,70", true, "c")]
	[InlineData("b", "90,0,70", true, "a")]
	public void RealTime_NextPlayer(string active, string distances, bool basketOver, string expected)
	{
		// Each player row has 10 columns with the distance to the basket in column 3, where 0
		// means holed out.
		GameScene s = Scenes.Game(1);
		string[] ids = { "a", "b", "c" }, d = distances.Split(',');
		G.participantIDs = ids;
		// a is both local and host, so choosing a sends nothing, while choosing b or c sends that
		// player a continuethrow addressed to it.
		G.sMyID = G.sHostID = "a";
		G.sActivePlayerID = active;
		// Cleared so the check below can see it set when a is told to keep throwing.
		G.bActivePlayerContinueThrow = false;
		C.BRIMENIXPlayerInfo.Clear();
		for (int x = 0; x < 3; x++)
		{
			C.BRIMENIXPlayerInfo[ids[x]] = new[] { ids[x], "0", "1", d[x], "0", "0", "0", "0", "bagtag1", "none" };
		}
		// After a basket the farthest player goes next: "0,60,70" gives c and "90,0,70" gives a.
		// After a throw, "50,0,0" leaves a as the only one still playing, so a goes again.
		if (basketOver)
		{
			BRIMENIXMultiplayer.HOST_ManageBasketOver();
		}
		else
		{
			BRIMENIXMultiplayer.ManageNextThrow();
		}
		Assert.Equal(expected, G.sActivePlayerID);
		if (expected == "a")
		{
			Assert.Empty(s.Gpg.sentMessages);
			Assert.True(G.bActivePlayerContinueThrow || basketOver);
		}
		else
		{
			Assert.Equal("continuethrow " + expected, State(Sent(s, out string to)));
			Assert.Equal(expected, to);
		}
	}

	/// <summary>
	/// A turn-based match of 'pa' (Scenes.Player) and 'pb', its data holding each one's throws a
	/// hole ("3,0"), or no data.
	/// </summary>
	static GameScene Match(int holes, string mine = null, string other = null, bool otherOver = false)
	{
		Scenes.Clear();
		// Both flags true select the turn-based path. CourseIndex 2 is what a new match records,
		// and saved data replaces it with 3.
		G.MODE_SINGLEPLAYER = true;
		G.MODE_TURNBASED = true;
		G.CourseIndex = 2;
		GameScene s = GameScene.Build(holes, Scenes.Player, Scenes.TagUrl);
		GPGTurnBasedMatch match = new GPGTurnBasedMatch(new GPGParticipant("pa", Scenes.Player), new GPGParticipant("pb", new GPGPlayerInfo("player_2", "Bea")));
		if (mine != null)
		{
			JSONClass data = new JSONClass();
			string[] a = mine.Split(','), b = other.Split(',');
			for (int x = 0; x < holes; x++)
			{
				// Holes are keyed from "1" under each participant, where 0 means not yet played.
				data["pa"][(x + 1).ToString()].AsInt = int.Parse(a[x]);
				data["pb"][(x + 1).ToString()].AsInt = int.Parse(b[x]);
			}
			data["pb"][BRIMENIXConstants.GAMEOVER].AsBool = otherOver;
			data[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt = 3;
			// The data is the base64 text of the JSON stored as ASCII bytes, and MatchData decodes
			// it the same way.
			match.data = Encoding.ASCII.GetBytes(data.SaveToBase64());
		}
		// Assigned before the first step, where the game reads the match and picks the hole to
		// play.
		s.Gpg.turnBasedMatch = match;
		Engine.Step();
		return s;
	}

	static JSONNode MatchData(GameScene s)
	{
		return JSONNode.LoadFromBase64(Encoding.ASCII.GetString(s.Gpg.turnBasedMatch.data));
	}

	[Fact]
	public void TurnBased_NewMatchPlaysHole1AndSendsTheTurnToTheOther()
	{
		GameScene s = Match(2);
		Assert.Equal(1, G.TeepadIndex);
		Assert.True(G.discReadyOnTeapad);
		Ace(s);
		Engine.RunSeconds(3.1f);

		Assert.Equal("pb", s.Gpg.turnBasedMatch.pendingParticipantId);
		JSONNode data = MatchData(s);
		// The ace writes 1 for hole 1 while hole 2 stays 0. TOTALXP 300 and the course number 2,
		// taken from G.CourseIndex, are saved alongside.
		Assert.Equal(1, data["pa"]["1"].AsInt);
		Assert.Equal(0, data["pa"]["2"].AsInt);
		Assert.Equal(300, data["pa"][BRIMENIXConstants.TOTALXP].AsInt);
		Assert.Equal(0, data["pb"]["1"].AsInt);
		Assert.Equal(2, data[BRIMENIXConstants.COURSE_NUMBER][BRIMENIXConstants.COURSE_NUMBER].AsInt);
		Assert.False(s.Gpg.turnBasedMatch.finished);
		Assert.Equal("Turn sent: the next player plays now.", s.Gui.PanelMPGameOver.GetComponent<UILabel>().text);
	}

	[Fact]
	public void TurnBased_MatchThisPlayerFinishedShowsTheMatchInsteadOfAHole()
	{
		// "3,4" leaves this player no hole to play: the throws sum to 7 and the course comes from
		// the data's 3.
		GameScene s = Match(2, "3,4", "3,0");
		Assert.False(G.discReadyOnTeapad);
		Assert.Equal(7, G.TotalThrowCount);
		Assert.Equal(3, G.CourseIndex);
		Assert.True(s.Gui.PanelMPGameOver.active);
		Assert.Equal("Turn sent: the next player plays now.", s.Gui.PanelMPGameOver.GetComponent<UILabel>().text);
	}

	[Fact]
	public void TurnBased_LastPlayerHolingOutFinishesTheMatch()
	{
		// pb has played its only hole and is flagged over, so pa's ace ends the match.
		GameScene s = Match(1, "0", "4", true);
		Assert.True(G.discReadyOnTeapad);
		Ace(s);
		Engine.RunSeconds(3.1f);
		Assert.True(s.Gpg.turnBasedMatch.finished);
		Assert.Null(s.Gpg.turnBasedMatch.pendingParticipantId);
		Assert.Equal("The match is finished.", s.Gui.PanelMPGameOver.GetComponent<UILabel>().text);
	}

	/// <summary>
	/// A forfeit records 5 for the hole being played; the turn goes to the first participant with
	/// an unplayed hole, holes before players; with none left the match is finished.
	/// </summary>
	[Theory]
	[InlineData("0,0", "0,0", 1, "pb")]
	[InlineData("3,0", "4,0", 2, "pb")]
	[InlineData("0,0", "4,4", 1, "pa")]
	[InlineData("3,0", "3,3", 2, null)]
	public void TurnBased_ForfeitAndNextPlayer(string mine, string other, int hole, string expected)
	{
		// Traces: with "0,0" against "0,0", pb still owes hole 1 after pa's forfeit. With "0,0"
		// against "4,4", only pa's hole 2 is left. With "3,0" against "3,3", the forfeit fills the
		// last hole, so no one is pending and the match is finished.
		GameScene s = Match(2, mine, other);
		Assert.Equal(hole, G.TeepadIndex);
		BRIMENIXTurnBasedMultiplayer.ForfeitTurn();
		Assert.Equal(expected, s.Gpg.turnBasedMatch.pendingParticipantId);
		Assert.Equal(expected == null, s.Gpg.turnBasedMatch.finished);
		if (expected != null)
		{
			// The forfeited hole holds 5 in pa's data.
			Assert.Equal(5, MatchData(s)["pa"][hole.ToString()].AsInt);
		}
	}
}
