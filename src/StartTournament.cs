using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the game scene: takes the scene's references into GameBRIMENIX, starts a single-player
/// course, a real-time match or a turn-based match, readies each throw and moves on after a hole.
/// </summary>
public class StartTournament : MonoBehaviour
{
	private GPGManager roomService;

	void Awake()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.currentDisc = GameObject.Find("driver");
		game.CameraAimer = GameObject.Find("CameraAimer");
		game.DirectionMarker = GameObject.Find("DirectionMarker");
		game.JoyStickController = GameObject.Find("JoyStickController");

		// The singleton outlives a scene, so the last scene's round state is cleared here.
		game.GameOver = false;
		game.CourseHoleOver = false;
		game.DiscInAir = false;
		game.discTouchedGround = game.discTouchedTree = game.discTouchedBasket = game.discTouchedDeath = false;
		game.discOutOfBounds = false;
		game.discReadyOnTeapad = false;
		game.throwCount = game.LOCALthrowCount = game.LOCALTotalPARScore = game.TotalThrowCount = 0;

		SetHole(game.START_HOLE);
	}

	void Start()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		GPGManager gpg = BRIMENIXMultiplayer.gpgManager;
		if(game.MODE_TURNBASED)
		{
			game.playerInfo = gpg.getPlayerDetails();
			GPGTurnBasedMatch match = gpg.GetTurnBasedMatch();
			byte[] data = match.getData();
			// No data yet means a new game; 0 means every hole of this player is played.
			int hole = BRIMENIXTurnBasedMultiplayer.LoadTurnBasedMatch((data == null || data.Length == 0) ? null : match);
			if(hole > 0)
			{
				SetHole(hole);
				goToNextPositionActivePlayer();
			}
			else
			{
				BRIMENIXUtil.showTBMPGameOverPanelInGame();
			}
		}
		else if(game.MODE_SINGLEPLAYER)
		{
			goToNextPositionActivePlayer();
		}
		else
		{
			game.playerInfo = gpg.getPlayerDetails();
			game.participantIDs = gpg.getRoomParticipantIds();
			game.sMyID = gpg.getLocalParticipantId();
			game.sHostID = gpg.getHostParticipantId();
			game.hostTeepadIndex = game.TeepadIndex;
			roomService = gpg;
			roomService.onRealTimeMessageReceived += BRIMENIXMultiplayer.OnRealTimeMessageReceived;
			BRIMENIXMultiplayer.InitMultiplayer();
		}
	}

	void OnDestroy()
	{
		if(!ReferenceEquals(roomService, null))
		{
			roomService.onRealTimeMessageReceived -= BRIMENIXMultiplayer.OnRealTimeMessageReceived;
		}
	}

	void Update()
	{
		if(GameBRIMENIX.Instance.CourseHoleOver && GameBRIMENIX.Instance.MODE_SINGLEPLAYER && !GameBRIMENIX.Instance.MODE_TURNBASED)
		{
			GameBRIMENIX.Instance.CourseHoleOver = false;
			StartCoroutine(NextHole());
		}
	}

	/// <summary>
	/// Single player: the hole-over panel, then the next hole from its tee pad, or after END_HOLE
	/// the game-over panel.
	/// </summary>
	IEnumerator NextHole()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		NGUITools.SetActive(game.inGameGUIMgr.PanelHoleOver, true);
		yield return new WaitForSeconds(2f);
		NGUITools.SetActive(game.inGameGUIMgr.PanelHoleOver, false);
		if(game.TeepadIndex < game.END_HOLE)
		{
			game.throwCount = 0;
			SetHole(game.TeepadIndex + 1);
			goToNextPositionActivePlayer();
		}
		else
		{
			NGUITools.SetActive(game.inGameGUIMgr.PanelSPGameOver, true);
			game.GameOver = true;
		}
	}

	/// <summary>
	/// Hole index, its tee pad and basket, and the first throw's place above the tee pad.
	/// </summary>
	void SetHole(int index)
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.TeepadIndex = index;
		game.sTeepadID = BRIMENIXConstants.TEEPAD + index;
		game.DiscBasket = GameObject.Find(BRIMENIXConstants.BASKET + index);
		Vector3 teepad = GameObject.Find(game.sTeepadID).transform.position;
		game.LOCALDiscLandPosition = new Vector3(teepad.x, teepad.y + BRIMENIXConstants.SafeLandingOffset.y, teepad.z);
	}

	/// <summary>
	/// Readies the local player's next throw at LOCALDiscLandPosition, facing the hole's basket.
	/// </summary>
	public void goToNextPositionActivePlayer()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.DiscBasket = GameObject.Find(BRIMENIXConstants.BASKET + game.TeepadIndex);
		BRIMENIXUtil.resetNinjaSpawn();
		Transform rig = GameObject.Find("ninjaSpawn").transform;
		rig.position = game.LOCALDiscLandPosition;
		Vector3 toBasket = game.DiscBasket.transform.position - rig.position;
		rig.rotation = Quaternion.LookRotation(new Vector3(toBasket.x, 0, toBasket.z));

		game.DiscInAir = false;
		game.discTouchedGround = game.discTouchedTree = game.discTouchedBasket = game.discTouchedDeath = false;
		game.discOutOfBounds = false;
		game.currentDisc.GetComponent<FrisbeeCollisionHandler>().isGroundColliderEnabled = true;
		game.discReadyOnTeapad = true;
		game.DistanceToBasket = BRIMENIXUtil.GetDistanceToBasket(rig.position);

		BRIMENIXUtil.SetPuttingChanges();
		BRIMENIXUtil.setCursorTargetPosition();
		BRIMENIXUtil.updateTargetArrow();
		BRIMENIXUtil.toggleAllDiscHUD(true);
		BRIMENIXUtil.ToggleUserInputControls(true);
		game.inGameGUIMgr.waitingLabel.text = string.Empty;
		game.inGameGUIMgr.getMainCamera().enabled = true;
		game.inGameGUIMgr.getFollowCamera().enabled = false;
	}

	/// <summary>
	/// While another player throws: no HUD or input, and whose turn it is.
	/// </summary>
	public void goToNextPositionWatchPlayer()
	{
		BRIMENIXUtil.toggleAllDiscHUD(false);
		BRIMENIXUtil.ToggleUserInputControls(false);
		GameBRIMENIX.Instance.inGameGUIMgr.waitingLabel.text = BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sActivePlayerID][0] + "'s turn";
	}

	public void StartNextTurnInSecs(float seconds)
	{
		StartCoroutine(StartNextTurn(seconds));
	}

	IEnumerator StartNextTurn(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GameBRIMENIX game = GameBRIMENIX.Instance;
		SetHole(game.TeepadIndex);
		game.currentPlayerState = BRIMENIXConstants.Instance.STATE_START_THROW;
		BRIMENIXMultiplayer.ManageMultiplayerSTATES();
	}
}
