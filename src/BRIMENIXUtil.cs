using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SimpleJSON;

/// <summary>
/// The game's shared helpers: tag and direction names, disc physics switches, aiming, throwing,
/// the trail preview, the player's rig and the multiplayer panels and messages.
/// </summary>
public static class BRIMENIXUtil
{
	public enum TagType
	{
		BasketIslandTag, DiscTag, WatcherTag, TreeTag, PointsTag, DiscBasketTag, DeadDisc, THelper, MainCamera
	}

	public enum DirectionType
	{
		DirectionUP, DirectionDOWN, DirectionRIGHT, DirectionLEFT
	}

	public static Dictionary<TagType, string> Tags = new Dictionary<TagType, string>();
	public static Dictionary<DirectionType, string> Direction = new Dictionary<DirectionType, string>();

	// Where the disc rests in the camera aimer; DiscSwipeRecognizer puts it back there too.
	public static readonly Vector3 DiscRestPosition = new Vector3(0f, -0.095f, 0.325f);

	public static void AddTag(TagType type, string tag)
	{
		if(!Tags.ContainsKey(type))
		{
			Tags.Add(type, tag);
		}
	}

	public static void AddDirection(DirectionType type, string direction)
	{
		if(!Direction.ContainsKey(type))
		{
			Direction.Add(type, direction);
		}
	}

	/// <summary>
	/// "RRGGBB" hex, e.g. "FF8000" gives (1, 0.5, 0, 1).
	/// </summary>
	public static Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	public static void putDiscToSleep(Transform disc)
	{
		Rigidbody body = disc.rigidbody;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
		body.isKinematic = true;
		body.Sleep();
	}

	public static void EnableDiscPhysics(GameObject disc)
	{
		disc.GetComponent<discStat>().PhysicsEnabled = true;
		disc.rigidbody.isKinematic = false;
		disc.rigidbody.useGravity = true;
		disc.rigidbody.WakeUp();
	}

	/// <summary>
	/// Stops the landed disc where it lies; it stays dynamic, so a push wakes it again.
	/// </summary>
	public static void VelocityBrakes(Rigidbody body)
	{
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
		body.Sleep();
	}

	// The velocity that carries a disc from 'from' to crossTarget (Player.GetTrajectoryVelocity).
	static Vector3 throwVelocity(Vector3 from)
	{
		Player player = UnityEngine.Object.FindObjectOfType(typeof(Player)) as Player;
		return player.GetTrajectoryVelocity(from, GameBRIMENIX.Instance.crossTarget.transform.position, 0.1f, Physics.gravity);
	}

	public static void ThrowDisc()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.throwCount++;
		game.LOCALthrowCount++;
		game.TotalThrowCount++;

		game.StartingVelocity = throwVelocity(game.currentDisc.transform.position);
		game.DiscVelocity = game.StartingVelocity.magnitude;

		game.currentDisc.GetComponent<DiscSwipeRecognizer>().throwTheDisc();
		game.currentDisc.rigidbody.velocity = game.StartingVelocity;

		if(!game.MODE_SINGLEPLAYER && !game.MODE_TURNBASED)
		{
			// The others replay the throw from the camera's place and the aim target.
			JSONClass msg = BRIMENIXConstants.Instance.OutgoingMessage;
			Transform cam = game.CameraAimer.transform;
			Vector3 target = game.crossTarget.transform.position;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_X].AsFloat = cam.position.x;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Y].AsFloat = cam.position.y;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Z].AsFloat = cam.position.z;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_X_ROTATION].AsFloat = cam.eulerAngles.x;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CAM_Y_ROTATION].AsFloat = cam.eulerAngles.y;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CRT_X].AsFloat = target.x;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CRT_Y].AsFloat = target.y;
			msg[BRIMENIXConstants.POSITION][BRIMENIXConstants.CRT_Z].AsFloat = target.z;
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool = true;
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.VELOCITY].AsFloat = game.DiscVelocity;
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.TILT_COUNT].AsFloat = game.discTiltCount;
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.ELEVATION_ANGLE].AsFloat = game.DiscElevationAngle;
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.PUTT].AsBool = game.POWER_PUTT;
			msg[BRIMENIXConstants.PLAYER][BRIMENIXConstants.STATE] = BRIMENIXConstants.Instance.STATE_WATCH;
			msg[BRIMENIXConstants.GAME][BRIMENIXConstants.ACTIVE_PLAYER_ID] = game.sMyID;
			msg[BRIMENIXConstants.GAME][BRIMENIXConstants.TEEPAD_INDEX].AsInt = game.TeepadIndex;
			BRIMENIXMultiplayer.SendOutGoingMessageToAll(msg.SaveToBase64());
			// Later messages must not replay the throw.
			msg[BRIMENIXConstants.DISC][BRIMENIXConstants.THROW_DISC].AsBool = false;
		}
	}

	public static void setCursorTargetPosition()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		if(game.crossTarget == null || game.currentDisc == null)
		{
			return;
		}
		Vector3 forward = game.inGameGUIMgr.getMainCamera().transform.forward;
		forward.y = 0;
		forward.Normalize();
		Vector3 target = game.currentDisc.transform.position + forward * (game.currentDiscMaxDistance * game.powerSliderVal);
		// The rig stands SafeLandingOffset.y above the ground the disc lies on.
		target.y = game.LOCALDiscLandPosition.y - BRIMENIXConstants.SafeLandingOffset.y;
		game.crossTarget.transform.position = target;
	}

	public static void updateTargetArrow()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		if(game.DirectionMarker == null || game.crossTarget == null)
		{
			return;
		}
		game.DirectionMarker.transform.LookAt(game.crossTarget.transform.position);
	}

	/// <summary>
	/// The preview flies the throw's starting velocity without counting a throw; objects named
	/// "trailPath" feel tilt but no wind in FrisbeePhysics.
	/// </summary>
	public static void TrailpathRespawn()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		if(game.TrailPath != null)
		{
			UnityEngine.Object.Destroy(game.TrailPath);
		}
		game.TrailPath = null;
		if(!game.discReadyOnTeapad || game.currentDisc == null || game.crossTarget == null)
		{
			return;
		}
		GameObject trail = new GameObject("trailPath");
		trail.transform.position = game.currentDisc.transform.position;
		trail.transform.rotation = game.currentDisc.transform.rotation;
		Rigidbody body = trail.AddComponent<Rigidbody>();
		body.mass = 0.175f;
		body.isKinematic = false;
		body.velocity = throwVelocity(trail.transform.position);
		trail.AddComponent<discStat>().PhysicsEnabled = true;
		trail.AddComponent<FrisbeePhysics>();
		game.TrailPath = trail;
	}

	public static void toggleAllDiscHUD(bool show)
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.crossTarget.active = show;
		game.DirectionMarker.active = show;
		game.inGameGUIMgr.powerSlider.gameObject.active = show;
		game.inGameGUIMgr.hyzerSlider.gameObject.active = show;
		game.inGameGUIMgr.elevationSlider.gameObject.active = show;
	}

	public static void ToggleUserInputControls(bool enable)
	{
		GameBRIMENIX.Instance.JoyStickController.active = enable;
	}

	// The current disc's model.
	static Transform discModel()
	{
		return GameBRIMENIX.Instance.currentDisc.transform.FindChild("disc");
	}

	/// <summary>
	/// Slider 0.1 gives tilt -5, 0.55 level, 1 gives 5. The model rolls as a sideways swipe rolls it
	/// (0.09 radians per 0.5 of tilt), negative tilt rolling to positive z.
	/// </summary>
	public static void setHyzer_anHyzer()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.discTiltCount = (game.inGameGUIMgr.hyzerSlider.sliderValue - 0.55f) / 0.45f * 5f;
		Transform model = discModel();
		Vector3 angles = model.localEulerAngles;
		model.localEulerAngles = new Vector3(angles.x, angles.y, -game.discTiltCount * 0.18f * Mathf.Rad2Deg);
	}

	public static void adjustDiscRotation(float pitch)
	{
		if(GameBRIMENIX.Instance.currentDisc == null)
		{
			return;
		}
		Transform model = discModel();
		Vector3 angles = model.localEulerAngles;
		model.localEulerAngles = new Vector3(pitch, angles.y, angles.z);
	}

	/// <summary>
	/// Putting mode within minDToEnablePutter of the basket (DistanceToBasket's x3.2 scale) or with
	/// POWER_PUTT; its reach is minDToEnablePutter / 3.2 world units. The disc's own reach is kept in
	/// DefaultDiscMaxDistance while putting and comes back when putting ends.
	/// </summary>
	public static void SetPuttingChanges()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		bool putt = game.POWER_PUTT || game.DistanceToBasket <= BRIMENIXConstants.minDToEnablePutter;
		if(putt && !game.MODE_PUTTER)
		{
			game.DefaultDiscMaxDistance = game.currentDiscMaxDistance;
			game.currentDiscMaxDistance = (int)(BRIMENIXConstants.minDToEnablePutter / 3.2f);
		}
		else if(!putt && game.MODE_PUTTER)
		{
			game.currentDiscMaxDistance = game.DefaultDiscMaxDistance;
		}
		game.MODE_PUTTER = putt;
	}

	public static float GetDistanceTeepadToBasket()
	{
		int index = GameBRIMENIX.Instance.TeepadIndex;
		Vector3 teepad = GameObject.Find(BRIMENIXConstants.TEEPAD + index).transform.position;
		Vector3 basket = GameObject.Find(BRIMENIXConstants.BASKET + index).transform.position;
		return Vector3.Distance(teepad, basket) * 3.2f;
	}

	// From a place to the hole's basket, on the same x3.2 scale as DistanceToBasket.
	public static float GetDistanceToBasket(Vector3 from)
	{
		return Vector3.Distance(from, GameBRIMENIX.Instance.DiscBasket.transform.position) * 3.2f;
	}

	/// <summary>
	/// The camera aimer back under "ninjaSpawn" and the current disc back in it, at rest and level.
	/// </summary>
	public static void resetNinjaSpawn()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Transform aimer = game.CameraAimer.transform;
		aimer.parent = GameObject.Find("ninjaSpawn").transform;
		aimer.localPosition = Vector3.zero;
		aimer.localRotation = Quaternion.identity;

		Transform disc = game.currentDisc.transform;
		disc.parent = aimer;
		disc.localPosition = DiscRestPosition;
		disc.localRotation = Quaternion.identity;
		discModel().localRotation = Quaternion.identity;
		game.currentDisc.GetComponent<discStat>().PhysicsEnabled = false;
		putDiscToSleep(disc);

		game.discTiltCount = 0;
		if(game.inGameGUIMgr != null)
		{
			game.inGameGUIMgr.hyzerSlider.sliderValue = 0.55f;
		}
	}

	// Puts the rig where the sender of IncomingMessage threw from (POSITION CAM_*), or at the local
	// landing place when the message has no camera place.
	static void placeRigAtThrower()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		JSONNode pos = BRIMENIXConstants.Instance.IncomingMessage[BRIMENIXConstants.POSITION];
		bool present = !string.IsNullOrEmpty(pos[BRIMENIXConstants.CAM_X]);
		Transform spawn = GameObject.Find("ninjaSpawn").transform;
		Transform aimer = game.CameraAimer.transform;
		aimer.parent = spawn;
		spawn.position = present ? new Vector3(pos[BRIMENIXConstants.CAM_X].AsFloat, pos[BRIMENIXConstants.CAM_Y].AsFloat, pos[BRIMENIXConstants.CAM_Z].AsFloat) : game.LOCALDiscLandPosition;
		aimer.localPosition = Vector3.zero;
		if(present)
		{
			aimer.eulerAngles = new Vector3(pos[BRIMENIXConstants.CAM_X_ROTATION].AsFloat, pos[BRIMENIXConstants.CAM_Y_ROTATION].AsFloat, 0f);
		}
	}

	/// <summary>
	/// Replays the active player's throw from IncomingMessage with a "watcher" disc flown at the same
	/// aim target, seen through the follow camera.
	/// </summary>
	public static void watcherDiscSpawn()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		JSONNode msg = BRIMENIXConstants.Instance.IncomingMessage;
		JSONNode pos = msg[BRIMENIXConstants.POSITION];
		JSONNode disc = msg[BRIMENIXConstants.DISC];
		if(game.WatcherDisc != null)
		{
			UnityEngine.Object.Destroy(game.WatcherDisc);
		}

		placeRigAtThrower();
		game.crossTarget.transform.position = new Vector3(pos[BRIMENIXConstants.CRT_X].AsFloat, pos[BRIMENIXConstants.CRT_Y].AsFloat, pos[BRIMENIXConstants.CRT_Z].AsFloat);
		game.discTiltCount = disc[BRIMENIXConstants.TILT_COUNT].AsFloat;
		game.DiscElevationAngle = disc[BRIMENIXConstants.ELEVATION_ANGLE].AsFloat;
		game.POWER_PUTT = disc[BRIMENIXConstants.PUTT].AsBool;

		Transform aimer = game.CameraAimer.transform;
		GameObject watcher = new GameObject("watcherDisc");
		watcher.tag = Tags[TagType.WatcherTag];
		watcher.transform.position = aimer.TransformPoint(DiscRestPosition);
		watcher.transform.rotation = aimer.rotation;
		Rigidbody body = watcher.AddComponent<Rigidbody>();
		body.mass = 0.175f;
		watcher.AddComponent<BoxCollider>();
		watcher.AddComponent<discStat>();
		watcher.AddComponent<FrisbeePhysics>();
		EnableDiscPhysics(watcher);
		body.velocity = throwVelocity(watcher.transform.position);
		game.WatcherDisc = watcher;

		Camera followCamera = game.inGameGUIMgr.getFollowCamera();
		followCamera.enabled = true;
		followCamera.GetComponent<SmoothFollow>().target = watcher.transform;
		game.inGameGUIMgr.getMainCamera().enabled = false;
	}

	public static void resetWatchSpawn()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		if(game.WatcherDisc != null)
		{
			UnityEngine.Object.Destroy(game.WatcherDisc);
		}
		game.WatcherDisc = null;
		placeRigAtThrower();
	}

	public static void SendMessageToAllOnBasketCollision()
	{
		FrisbeeCollisionHandler.SendUpdatedMessageToAll();
	}

	/// <summary>
	/// Final standings by total par score (fewest first): place, name, par score and tag. Both
	/// callers pass false and nothing shows what the flag selects, so it is not read.
	/// </summary>
	public static void showMPGameOverPanel(bool flag)
	{
		GameObject panel = GameBRIMENIX.Instance.inGameGUIMgr.PanelMPGameOver;
		NGUITools.SetActive(panel, true);
		string text = "GAME OVER\n";
		int place = 1;
		foreach(string[] row in BRIMENIXConstants.Instance.BRIMENIXPlayerInfo.Values.OrderBy(r => int.Parse(r[1])))
		{
			text += place++ + ". " + row[0] + "  par " + row[1] + "  tag #" + row[5] + "\n";
		}
		panel.GetComponent<UILabel>().text = text;
		BRIMENIXMultiplayer.SetMultiplayerAchievements();
	}

	public static void showTBMPGameOverPanelInGame()
	{
		GameObject panel = GameBRIMENIX.Instance.inGameGUIMgr.PanelMPGameOver;
		NGUITools.SetActive(panel, true);
		bool finished = BRIMENIXMultiplayer.gpgManager.GetTurnBasedMatch().finished;
		panel.GetComponent<UILabel>().text = finished ? "The match is finished." : "Turn sent: the next player plays now.";
	}

	/// <summary>
	/// Saves the player's data as JSON to the cloud slot USERDATA; discs in the bag and in storage
	/// are comma separated. Both callers pass false and nothing shows what the flag selects, so it
	/// is not read.
	/// </summary>
	public static void StoreDataInGPGCloud(bool flag)
	{
		GPGManager gpgManager = BRIMENIXMultiplayer.gpgManager;
		if(gpgManager == null)
		{
			return;
		}
		GameBRIMENIX game = GameBRIMENIX.Instance;
		JSONClass data = new JSONClass();
		data[BRIMENIXConstants.CASH].AsInt = game.CashTotal;
		data[BRIMENIXConstants.TOTALXP].AsInt = game.XpTotal;
		data[BRIMENIXConstants.BAG1].AsBool = game.bag1Unlocked;
		data[BRIMENIXConstants.BAG2].AsBool = game.bag2Unlocked;
		data[BRIMENIXConstants.BAG3].AsBool = game.bag3Unlocked;
		data[BRIMENIXConstants.BAG4].AsBool = game.bag4Unlocked;
		data[BRIMENIXConstants.BAG_SELECTED].AsInt = game.bagSelected;
		data[BRIMENIXConstants.TAG_SELECTED] = game.currentTagSelected;
		data[BRIMENIXConstants.BTC_BAG] = string.Join(",", BRIMENIXConstants.Instance.myDiscBag);
		data[BRIMENIXConstants.DISC_STORAGE] = string.Join(",", BRIMENIXConstants.Instance.discInStorage);
		data[BRIMENIXConstants.DISC_SELECTED] = game.currentDiscSelectedInGame;
		data[BRIMENIXConstants.GAME_VERSION] = BRIMENIXConstants.CURRENT_VERSION;
		gpgManager.SaveCloudData((int)BRIMENIXConstants.BRIMENIXCloudSave.USERDATA, data.SaveToBase64());
	}
}
