/*
 * Checks what happens at the end of a throw: landing on the ground, hitting a dead zone, contacts
 * by tag and slope, scoring in the basket, the chains and rim, and the camera fly-through. Some
 * tests play through real input with Host (aim, swipe, run until a condition holds). Others call a
 * handler directly with SendMessage and a hand-built Collision or collider. They then read the
 * shared GameBRIMENIX singleton, the disc's Rigidbody and discStat, the two cameras and the clips
 * a GameObject's audio has played. Time moves only through Engine and Host, so every wait below is
 * measured in game seconds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The landing, the basket and the fly-through, and the rules they rest on.
/// </summary>
public class HoleTests
{
	/// <summary>
	/// This is a property, so each use reads GameBRIMENIX.Instance again instead of keeping one
	/// instance fetched before a scene was built.
	/// </summary>
	static GameBRIMENIX G => GameBRIMENIX.Instance;

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		// The message prints the vectors with one decimal, so two vectors can print alike and
		// still fail the 0.001 distance tolerance.
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + " got " + actual);
	}

	/// <summary>
	/// Throws like the player (power keys, swipe) until the disc is in the basket.
	/// </summary>
	static void PlayHole(GameScene s)
	{
		// Makes at most six throws and stops as soon as discTouchedBasket is set. In each round
		// the assert fails the test if, within 30 game seconds, the disc is neither ready again
		// nor in the basket.
		for (int i = 0; i < 6 && !G.discTouchedBasket; i++)
		{
			// With power aimed this way, the first basket of Scenes.Game(2) is reached on the
			// second throw, which the basket test asserts.
			Host.AimPower();
			Host.SwipeForward();
			Assert.True(Host.RunUntil(s, () => G.discReadyOnTeapad || G.discTouchedBasket, 30f));
		}
	}

	static void Throw(GameScene s)
	{
		Host.SwipeForward();
		// Five frames (0.1 s at 0.02 s a frame) let the disc leave the rig, and the assert makes
		// sure it is still flying before a test sends its own contact.
		Engine.RunFrames(5);
		Assert.True(G.DiscInAir);
	}

	[Fact]
	public void Landing_BrakesTheDiscAndReadiesTheNextThrowWhereItLies()
	{
		GameScene s = Scenes.Game(1);
		Host.AimPower();
		Host.SwipeForward();
		// Waits for the first ground contact, not for readiness, so the checks below see the state
		// just after landing.
		Assert.True(Host.RunUntil(s, () => G.discTouchedGround, 30f));
		Vector3 landing = s.Disc.transform.position;
		Assert.Equal(0f, landing.y);
		AssertNear(landing, G.discFirstTouchedGroundPosition);
		Assert.Equal(Vector3.zero, s.Disc.rigidbody.velocity);
		Assert.True(s.Disc.rigidbody.IsSleeping());
		Assert.False(s.Disc.GetComponent<discStat>().PhysicsEnabled);
		Assert.False(G.DiscInAir);
		// Exactly one sound plays, from the contact that braked the disc, and the last assert
		// shows no second sound once the rig moves.
		Assert.Single(s.Disc.audio.played);
		// The camera comes back only after a second.
		Assert.True(s.FollowCamera.enabled);
		Assert.False(s.MainCamera.enabled);
		// Not ready within 0.9 s, but ready within 0.3 s more, so the return comes between 0.9 and
		// 1.2 s after the landing.
		Assert.False(Host.RunUntil(s, () => G.discReadyOnTeapad, 0.9f));

		Assert.True(Host.RunUntil(s, () => G.discReadyOnTeapad, 0.3f));
		// The next rig stands 2.5 above the landing point. DistanceToBasket is the rig-to-basket
		// distance times 3.2; for example, 20 units gives 64.
		Vector3 rig = landing + new Vector3(0, 2.5f, 0);
		AssertNear(rig, G.LOCALDiscLandPosition);
		AssertNear(rig, s.NinjaSpawn.transform.position);
		Assert.Equal(Vector3.Distance(rig, s.Baskets[1].transform.position) * 3.2f, G.DistanceToBasket, 3);
		Assert.True(s.MainCamera.enabled);
		Assert.False(s.FollowCamera.enabled);
		Assert.Same(s.CameraAimer.transform, s.Disc.transform.parent);
		AssertNear(new Vector3(0f, -0.095f, 0.325f), s.Disc.transform.localPosition);
		Assert.True(s.Disc.rigidbody.isKinematic);
		Assert.True(s.Disc.GetComponent<FrisbeeCollisionHandler>().isGroundColliderEnabled);
		Assert.Equal(1, G.throwCount);
		// TeepadIndex stays 1, because a landing moves the rig but not to another hole.
		Assert.Equal(1, G.TeepadIndex);
		Assert.Single(s.Disc.audio.played);
	}

	[Fact]
	public void Landing_InADeadZonePutsTheDiscToSleepWithoutANextThrow()
	{
		GameScene s = Scenes.Game(1);
		Throw(s);
		// Only the "dead" tag and a collider are needed. The contact is sent straight to the disc
		// at its own position with an upward normal.
		GameObject water = new GameObject("water");
		water.tag = "dead";
		water.AddComponent<BoxCollider>();
		s.Disc.SendMessage("OnCollisionEnter", new Collision(water.collider, s.Disc.transform.position, Vector3.up));
		Assert.True(G.discTouchedDeath);
		Assert.True(s.Disc.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, s.Disc.rigidbody.velocity);
		Assert.False(s.Disc.GetComponent<discStat>().PhysicsEnabled);
		Assert.False(G.DiscInAir);
		Assert.False(G.discTouchedGround);
		// Two seconds is past the 1.2 s a normal landing needs, so staying not ready shows that no
		// next throw is set up.
		Engine.RunSeconds(2f);
		Assert.False(G.discReadyOnTeapad);
		Assert.False(s.MainCamera.enabled);
		Assert.Empty(s.Disc.audio.played);
	}

	/// <summary>
	/// Ground with a normal within about 53 degrees of up is a landing; any ground contact brakes
	/// the disc once; t_helper contacts are ignored.
	/// </summary>
	[Theory]
	[InlineData("basketIsland", 0.6f, true, true)]
	[InlineData("basketIsland", 0.59f, false, true)]
	[InlineData("t_helper", 1f, false, false)]
	public void Contact_LandsOnlyOnGroundFacingUp(string tag, float normalY, bool landed, bool braked)
	{
		GameScene s = Scenes.Game(1);
		Throw(s);
		s.Ground.tag = tag;
		// A unit normal tilted in the x-y plane: normalY 0.6 lies acos 0.6, about 53.1 degrees,
		// from up and still counts as a landing; 0.59, about 53.8 degrees, does not.
		Vector3 normal = new Vector3(Mathf.Sqrt(1 - normalY * normalY), normalY, 0);
		// Sent twice to show that braking and its sound happen once: the played count stays at 1,
		// not 2.
		for (int i = 0; i < 2; i++)
		{
			s.Disc.SendMessage("OnCollisionEnter", new Collision(s.Ground.collider, s.Disc.transform.position, normal));
		}
		Assert.Equal(landed, G.discTouchedGround);
		Assert.Equal(!braked, s.Disc.GetComponent<discStat>().PhysicsEnabled);
		Assert.Equal(braked, s.Disc.rigidbody.velocity == Vector3.zero);
		Assert.Equal(braked ? 1 : 0, s.Disc.audio.played.Count);
	}

	[Fact]
	public void Basket_ScoresEachHoleAndEndsTheGameAfterTheLast()
	{
		GameScene s = Scenes.Game(2);
		// Clips are set on the handler so the played list can be compared clip by clip. "stars" is
		// found by name, and its emitted count shows the celebration.
		BasketCollisionHandler basket = s.Baskets[1].GetComponent<BasketCollisionHandler>();
		AudioClip chains = new AudioClip(), applause = new AudioClip();
		basket.chainClankSound = chains;
		basket.applauseSound = applause;
		ParticleEmitter stars = GameObject.Find("stars").particleEmitter;
		// Two throws on this par 3 give BIRDIE: par score -1, XP 200 and cash 50 + 3 = 53, the
		// same numbers Basket_ScoresByThrowCount expects for two throws.
		PlayHole(s);
		Assert.True(G.discTouchedBasket);
		Assert.Equal(2, G.throwCount);
		Assert.Equal("BIRDIE", s.Gui.basketTXT.GetComponent<UILabel>().text);
		Assert.True(s.Gui.basketTXT.active);
		Assert.Equal(-1, G.LOCALTotalPARScore);
		Assert.Equal(200, G.XpTotal);
		Assert.Equal(53, G.CashTotal);
		Assert.Equal(50, stars.emitted);
		// The stars are placed one unit above the basket.
		AssertNear(s.Baskets[1].transform.position + Vector3.up, stars.transform.position);
		// Chains first, then applause, in that order.
		Assert.Equal(new[] { chains, applause }, s.Baskets[1].audio.played);
		Assert.True(s.FollowCamera.enabled);
		Assert.False(s.MainCamera.enabled);
		Assert.False(G.discReadyOnTeapad);

		// The hole ends 3 s after the catch; the next starts from teepad2.
		Assert.False(Host.RunUntil(s, () => s.Gui.PanelHoleOver.active, 2.9f));
		// Not open within 2.9 s but open by 3.2 s. Within 3 s more the next rig is ready and the
		// panel has closed again.
		Assert.True(Host.RunUntil(s, () => s.Gui.PanelHoleOver.active, 0.3f));
		Assert.True(Host.RunUntil(s, () => G.discReadyOnTeapad, 3f));
		Assert.False(s.Gui.PanelHoleOver.active);
		Assert.Equal(2, G.TeepadIndex);
		// For hole 2 the throw count starts again at 0, and the basket, teepad index and rig all
		// move.
		Assert.Equal(0, G.throwCount);
		Assert.Same(s.Baskets[2], G.DiscBasket);
		AssertNear(s.Teepads[2].transform.position + new Vector3(0, 2.5f, 0), s.NinjaSpawn.transform.position);
		Assert.True(s.MainCamera.enabled);

		// The second hole also takes two throws, so the totals reach -2, 400 XP and 53 + 3 = 56
		// cash. The game-over panel opens within 6 s, and the same totals are read back from
		// PlayerPrefs.
		PlayHole(s);
		Assert.True(Host.RunUntil(s, () => s.Gui.PanelSPGameOver.active, 6f));
		Assert.True(G.GameOver);
		Assert.Equal(2, G.TeepadIndex);
		Assert.Equal(-2, G.LOCALTotalPARScore);
		Assert.Equal(400, G.XpTotal);
		Assert.Equal(56, G.CashTotal);
		Assert.Equal(400, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_XP_TOTAL));
		Assert.Equal(56, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_CASH_TOTAL));
	}

	/// <summary>
	/// Par 3: label, par delta, XP, cash, applause (ACE and BIRDIE), ace achievement, and stars
	/// only up to 20 throws.
	/// </summary>
	[Theory]
	[InlineData(1, "ACE", -2, 300, 5, 2, 50)]
	[InlineData(2, "BIRDIE", -1, 200, 3, 2, 50)]
	[InlineData(3, "PAR", 0, 100, 2, 1, 50)]
	[InlineData(4, "BOGEY", 1, 0, 1, 1, 50)]
	[InlineData(6, "3xBOGEY", 3, 0, 0, 1, 50)]
	[InlineData(21, "18xBOGEY", 18, 0, 0, 1, 0)]
	public void Basket_ScoresByThrowCount(int throws, string label, int par, int xp, int cash, int sounds, int stars)
	{
		GameScene s = Scenes.Game(1);
		// Setting throwCount and sending the disc's collider to the basket scores as if the disc
		// fell in after that many throws; cash starts at 50. For example, 6 throws is 3 over par,
		// labelled 3xBOGEY with no XP or cash, and 21 throws is 18 over and emits no stars.
		G.throwCount = throws;
		s.Baskets[1].SendMessage("OnTriggerEnter", s.Disc.collider);
		Assert.Equal(label, s.Gui.basketTXT.GetComponent<UILabel>().text);
		Assert.Equal(par, G.LOCALTotalPARScore);
		Assert.Equal(xp, G.XPCollected);
		Assert.Equal(xp, G.XpTotal);
		Assert.Equal(50 + cash, G.CashTotal);
		Assert.Equal(sounds, s.Baskets[1].audio.played.Count);
		Assert.Equal(stars, GameObject.Find("stars").particleEmitter.emitted);
		// The ace achievement is unlocked only for a single throw.
		Assert.Equal(throws == 1, s.Gpg.unlocked.Contains(BRIMENIXConstants.ACE_CLUB_ACHIEVEMENT));
	}

	[Fact]
	public void Basket_WatchedDiscShowsTheThrowersLabelAndScoresNothing()
	{
		GameScene s = Scenes.Game(1);
		// With throwCount 1 the local disc would score ACE. The BIRDIE asserted below is therefore
		// not taken from G.throwCount; the p2 entry set here is the only other input the test
		// changes.
		G.sActivePlayerID = "p2";
		BRIMENIXConstants.Instance.BRIMENIXPlayerInfo["p2"] = new[] { "Bo", "0", "2", "0", "0", "0" };
		G.throwCount = 1;
		GameObject watcher = new GameObject("watcherDisc");
		watcher.tag = "watcher";
		// A falling disc with its physics on, so the test can show that the basket stops a watched
		// disc as well.
		watcher.AddComponent<Rigidbody>().velocity = new Vector3(0, -3, 5);
		watcher.AddComponent<BoxCollider>();
		watcher.AddComponent<discStat>().PhysicsEnabled = true;
		s.Baskets[1].SendMessage("OnTriggerEnter", watcher.collider);
		Assert.Equal("BIRDIE", s.Gui.basketTXT.GetComponent<UILabel>().text);
		Assert.Equal(2, s.Baskets[1].audio.played.Count);
		Assert.True(watcher.rigidbody.isKinematic);
		Assert.False(watcher.GetComponent<discStat>().PhysicsEnabled);
		Assert.True(s.FollowCamera.enabled);
		// Nothing is added to par, XP or cash, discTouchedBasket stays false and the basket
		// collider stays enabled.
		Assert.Equal(0, G.LOCALTotalPARScore);
		Assert.Equal(0, G.XpTotal);
		Assert.Equal(50, G.CashTotal);
		Assert.False(G.discTouchedBasket);
		Assert.True(s.Baskets[1].GetComponent<BasketCollisionHandler>().isBasketColliderEnabled);
		// Four seconds is past the 3 s after which a local catch ends the hole, yet the panel
		// stays shut and the teepad stays at 1.
		Engine.RunSeconds(4f);
		Assert.False(s.Gui.PanelHoleOver.active);
		Assert.Equal(1, G.TeepadIndex);
	}

	/// <summary>
	/// The chains stop a flying disc and mute the rim from then on.
	/// </summary>
	[Fact]
	public void Chains_StopTheFlyingDiscAndMuteTheRim()
	{
		GameScene s = Scenes.Game(1);
		Throw(s);
		// Set first so the check below shows that the chains clear it.
		G.playTouchedBasketRimSFX = true;
		Transform basket = s.Baskets[1].transform;
		basket.FindChild("chains").gameObject.SendMessage("OnTriggerEnter", s.Disc.collider);
		Assert.Equal(Vector3.zero, s.Disc.rigidbody.velocity);
		Assert.False(s.Disc.GetComponent<discStat>().PhysicsEnabled);
		// The chains zero the velocity and turn off the disc's own flight physics, but leave the
		// Rigidbody's gravity on.
		Assert.True(s.Disc.rigidbody.useGravity);
		Assert.False(G.playTouchedBasketRimSFX);
		GameObject rim = basket.FindChild("rim").gameObject;
		// A rim contact after the chains plays nothing.
		rim.SendMessage("OnCollisionEnter", new Collision(s.Disc.collider, rim.transform.position, Vector3.up));
		Assert.Empty(rim.audio.played);
	}

	/// <summary>
	/// The rim clanks while playTouchedBasketRimSFX holds, unless the sound pref is off (a missing
	/// pref counts as on).
	/// </summary>
	[Theory]
	[InlineData(-1, 1)]
	[InlineData(0, 0)]
	public void Rim_ClanksOnlyWithSoundOn(int soundPref, int clanks)
	{
		GameScene s = Scenes.Game(1);
		// A negative value leaves the pref unset, which counts as sound on.
		if (soundPref >= 0)
		{
			PlayerPrefs.SetInt(BRIMENIXConstants.PREF_SOUND, soundPref);
		}
		G.playTouchedBasketRimSFX = true;
		GameObject rim = s.Baskets[1].transform.FindChild("rim").gameObject;
		AudioClip clank = new AudioClip();
		rim.GetComponent<BasketRimCollisionHandler>().basketClankSound = clank;
		rim.SendMessage("OnCollisionEnter", new Collision(s.Disc.collider, rim.transform.position, Vector3.up));
		Assert.Equal(clanks, rim.audio.played.Count);
		// Every clip played is the clank set on the handler; with no clips played this holds at
		// once.
		Assert.All(rim.audio.played, c => Assert.Same(clank, c));
	}

	[Fact]
	public void FlyThrough_GoesToTheBasketAndComesBackOnce()
	{
		GameScene s = Scenes.Game(1);
		FlyThroughUnit unit = s.FlyThrough.GetComponent<FlyThroughUnit>();
		Vector3 start = new Vector3(5, 3, 0), basket = s.Baskets[1].transform.position;
		s.FlyThrough.transform.position = start;
		unit.StartFlyThrough();
		Assert.False(s.MainCamera.enabled);
		Assert.True(s.FollowCamera.enabled);
		Assert.False(s.FollowCamera.GetComponent<SmoothFollow>().enabled);
		AssertNear(s.Disc.transform.position, s.FollowCamera.transform.position);
		Assert.False(s.CrossTarget.active);

		// A second start in flight is ignored: the way back still leads to the first start.
		Engine.RunSeconds(1f);
		unit.StartFlyThrough();
		// Waits up to 10 game seconds for the unit to reach the basket within the Vector3 ==
		// tolerance, a distance of about 1e-5.
		Assert.True(Engine.RunUntil(() => s.FlyThrough.transform.position == basket, 10f));
		// The unit stays at the basket in follow view for at least 1.9 s, and 0.2 s later it is
		// back at its first start with the main camera on.
		Engine.RunSeconds(1.9f);
		AssertNear(basket, s.FlyThrough.transform.position);
		Assert.False(s.MainCamera.enabled);
		Engine.RunSeconds(0.2f);
		AssertNear(start, s.FlyThrough.transform.position);
		Assert.True(s.MainCamera.enabled);
		Assert.False(s.FollowCamera.enabled);
		Assert.True(s.FollowCamera.GetComponent<SmoothFollow>().enabled);
		Assert.True(s.CrossTarget.active);
	}
}
