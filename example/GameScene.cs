/*
 * Assembles the game scene's object tree in code. It builds a course of tee pads and baskets, the
 * camera rig that holds the disc, two cameras, the in-game GUI with its panels and sliders, and
 * the managers, each with the names, tags and references the game's scripts look up. Every object
 * is made through Child, which parents it and zeroes its local position, so each child starts at
 * its parent's origin. The hole range and every object looked up by name are created before
 * StartTournament, which reads them, is added last. BuildServices and Child are also used by
 * MenuScene.
 */
using UnityEngine;
using Apex.Steering;

/// <summary>
/// The game scene as the engine would load it: the objects with the names the scripts look up,
/// their components and the references an inspector would set. Tests take their scenes from here.
/// </summary>
public class GameScene
{
	/// <summary>
	/// These references are kept for callers such as Host and Program; the game's scripts find the
	/// same objects by name instead.
	/// </summary>
	public GameObject Ground, NinjaSpawn, CameraAimer, Disc, CrossTarget, DirectionMarker, FlyThrough;
	public GameObject[] Teepads, Baskets;
	public Camera MainCamera, FollowCamera;
	public inGameGUIMgr Gui;
	public GPGManager Gpg;
	public GCGameServices Services;
	public TouchController Stick;
	public StartTournament Tournament;

	/// <summary>
	/// Builds a course of the given number of holes; hole k's tee pad and basket lie 300 units
	/// east of hole k-1's, the basket 10 right and 120 ahead of its tee pad.
	/// </summary>
	public static GameScene Build(int holes, GPGPlayerInfo player, string tagServiceUrl)
	{
		GameScene s = new GameScene();
		// The hole range is set before StartTournament is added, since its Awake sets the first
		// hole from START_HOLE.
		GameBRIMENIX.Instance.START_HOLE = 1;
		GameBRIMENIX.Instance.END_HOLE = holes;
		s.Ground = new GameObject("ground");
		s.Ground.tag = "basketIsland";
		// Host passes this object's collider in the ground contacts it reports, so the box
		// collider is needed.
		s.Ground.AddComponent<BoxCollider>();
		// Both arrays have holes + 1 slots so hole k sits at index k, and slot 0 stays null. For
		// holes = 2, teepad2 lies at (300, 0, 0) and diskBasket2 at (310, 0, 120).
		s.Teepads = new GameObject[holes + 1];
		s.Baskets = new GameObject[holes + 1];
		for (int k = 1; k <= holes; k++)
		{
			s.Teepads[k] = new GameObject("teepad" + k);
			s.Teepads[k].transform.position = new Vector3(300 * (k - 1), 0, 0);
			s.Baskets[k] = BuildBasket(k, s.Teepads[k].transform.position + new Vector3(10, 0, 120));
		}
		new GameObject("stars").AddComponent<ParticleEmitter>();
		s.FollowCamera = new GameObject("Follow Camera").AddComponent<Camera>();
		s.FollowCamera.gameObject.AddComponent<SmoothFollow>();
		// The follow camera starts off. watcherDiscSpawn turns it on to follow a replayed throw,
		// and goToNextPositionActivePlayer turns it off again.
		s.FollowCamera.enabled = false;

		s.NinjaSpawn = new GameObject("ninjaSpawn");
		s.CameraAimer = Child("CameraAimer", s.NinjaSpawn);
		// Tagged MainCamera, so Unity's Camera.main resolves to this aimer's camera.
		s.CameraAimer.tag = "MainCamera";
		s.MainCamera = s.CameraAimer.AddComponent<Camera>();
		s.MainCamera.fov = 45f;
		// The disc hangs under the aimer, so it moves with the camera until it is thrown.
		s.Disc = BuildDisc(s.CameraAimer);
		Child("cameraMover", s.NinjaSpawn).AddComponent<MeshRenderer>();
		s.CrossTarget = new GameObject("crossTarget");
		s.DirectionMarker = new GameObject("DirectionMarker");

		switchCamera cameras = new GameObject("switchCamera").AddComponent<switchCamera>();
		cameras.mainCamera = s.MainCamera;
		cameras.followCamera = s.FollowCamera;
		s.Stick = new GameObject("JoyStickController").AddComponent<TouchController>();
		s.CameraAimer.AddComponent<StickLook>().ctrl = s.Stick;
		s.Gui = BuildGui();
		s.Gpg = new GameObject("GPGManager").AddComponent<GPGManager>();
		s.Gpg.signedInPlayer = player;
		s.Services = BuildServices(tagServiceUrl);
		new GameObject("Player").AddComponent<Player>()._crossTarget = s.CrossTarget;
		s.FlyThrough = new GameObject("flyThroughUnit");
		s.FlyThrough.AddComponent<MovableUnit>();
		s.FlyThrough.AddComponent<FlyThroughUnit>();
		// Added last: its Awake finds driver, CameraAimer, DirectionMarker, JoyStickController and
		// the first hole's tee pad and basket, so all of them must exist by then.
		s.Tournament = new GameObject("StartTournament").AddComponent<StartTournament>();
		return s;
	}

	public static GCGameServices BuildServices(string tagServiceUrl)
	{
		GCGameServices services = new GameObject("GameServices").AddComponent<GCGameServices>();
		services.phpFilesLocation = tagServiceUrl;
		return services;
	}

	public static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static GameObject BuildBasket(int k, Vector3 position)
	{
		GameObject basket = new GameObject("diskBasket" + k);
		basket.tag = "basket";
		basket.transform.position = position;
		// A trigger rather than a solid box. When a falling disc comes within the basket radius,
		// Host sends OnTriggerEnter to the chains child and then to the basket itself.
		basket.AddComponent<BoxCollider>().isTrigger = true;
		basket.AddComponent<AudioSource>();
		basket.AddComponent<BasketCollisionHandler>();
		Child("Spokes", basket).transform.localPosition = new Vector3(0, 1, 0);
		GameObject rim = Child("rim", basket);
		rim.AddComponent<AudioSource>();
		rim.AddComponent<BasketRimCollisionHandler>();
		Child("chains", basket).AddComponent<BasketDiscTrigger>();
		return basket;
	}

	static GameObject BuildDisc(GameObject cameraAimer)
	{
		GameObject disc = Child("driver", cameraAimer);
		disc.tag = "disc";
		// This is the same offset as BRIMENIXUtil.DiscRestPosition, where resetNinjaSpawn puts the
		// disc back between throws.
		disc.transform.localPosition = new Vector3(0f, -0.095f, 0.325f);
		Rigidbody body = disc.AddComponent<Rigidbody>();
		body.mass = 0.175f;
		// The disc stays kinematic until EnableDiscPhysics, and Host reports no contacts for a
		// kinematic disc.
		body.isKinematic = true;
		disc.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		disc.AddComponent<AudioSource>();
		disc.AddComponent<discStat>();
		disc.AddComponent<FrisbeePhysics>();
		disc.AddComponent<FrisbeeCollisionHandler>();
		disc.AddComponent<DiscSwipeRecognizer>();
		// The model child must be named disc, because the tilt and pitch code finds it by that
		// name under the driver.
		GameObject model = Child("disc", disc);
		model.AddComponent<MeshRenderer>();
		model.AddComponent<MeshFilter>();
		return disc;
	}

	static inGameGUIMgr BuildGui()
	{
		GameObject go = new GameObject("inGameGUIMgr");
		inGameGUIMgr gui = go.AddComponent<inGameGUIMgr>();
		gui.basketTXT = Child("basketTXT", go);
		gui.basketTXT.AddComponent<UILabel>();
		gui.basketTXT.AddComponent<TweenScale>();
		// The label and every panel start hidden. NGUITools.SetActive shows them, and Program
		// waits for PanelSPGameOver to become active.
		gui.basketTXT.active = false;
		gui.KGFMap = Child("KGFMap", go);
		gui.PanelDiscProfile = Panel("PanelDiscProfile", go);
		gui.PanelHoleOver = Panel("PanelHoleOver", go);
		gui.PanelSPGameOver = Panel("PanelSPGameOver", go);
		gui.PanelMPGameOver = Panel("PanelMPGameOver", go);
		gui.PanelMPGameOver.AddComponent<UILabel>();
		gui.inGamePanel = Panel("inGamePanel", go);
		gui.powerSlider = Slider("powerSlider", go, GameBRIMENIX.Instance.powerSliderVal);
		// 0.55 is the level point of setHyzer_anHyzer: (0.55 - 0.55) / 0.45 * 5 gives tilt 0, and
		// resetNinjaSpawn sets the slider back to it.
		gui.hyzerSlider = Slider("hyzerSlider", go, 0.55f);
		gui.elevationSlider = Slider("elevationSlider", go, GameBRIMENIX.DEFAULT_ELEVATION);
		gui.waitingLabel = Child("waitingLabel", go).AddComponent<UILabel>();
		gui.playersLabel = Child("playersLabel", go).AddComponent<UILabel>();
		return gui;
	}

	static GameObject Panel(string name, GameObject parent)
	{
		GameObject panel = Child(name, parent);
		panel.active = false;
		return panel;
	}

	static UISlider Slider(string name, GameObject parent, float value)
	{
		UISlider slider = Child(name, parent).AddComponent<UISlider>();
		slider.sliderValue = value;
		return slider;
	}
}
