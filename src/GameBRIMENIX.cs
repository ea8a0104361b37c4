/*
 * Holds game-wide state in a plain-class singleton, created eagerly through a static field and a
 * private constructor. Menus, disc flight, scoring, settings and multiplayer code all read and
 * write its public fields directly. Some properties clamp their input or write through to
 * PlayerPrefs. Field initializers such as the profile preference and the camera pad lookup run
 * during that construction, so they depend on BRIMENIXConstants and the loaded scene at that
 * moment. The constructor then registers tag and direction names with BRIMENIXUtil.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBRIMENIX
{
	/// <summary>
	/// Built in the static initializer, so the instance exists on first use of the class and is
	/// never replaced.
	/// </summary>
	static GameBRIMENIX brimenixGame=new GameBRIMENIX();
	public static Dictionary<string, Vector3> BasketPositions=new Dictionary<string, Vector3>();
	public static bool CloudDataLoad_COMPLETE=false;

	/// <summary>
	/// Each mask has a single bit set, so each selects one layer: 9, 10 or 11.
	/// </summary>
	public int TreeMask=1<<9;

	public int NavringMask=1<<10;

	public int DiscMask=1<<11;

	public int LevelIndex=1;
	public int START_LEVEL=1;
	public LineRenderer predictionLine;
	public int currentDiscMaxDistance=100;
	int defaultDiscMaxDistance=100;
	public int DefaultDiscMaxDistance
	{
		get {
			return defaultDiscMaxDistance;
		}
		set {
			defaultDiscMaxDistance = value;
		}
	}
	
	public bool MODE_SINGLEPLAYER=true;
	
	public const float DEFAULT_ELEVATION=0.55f;
	float windSpeed=1f;
	
	public GameObject crossTarget;
	public float sliderMul=6.6f;
	public string BasketSelected="diskBasket1";
	public float trailPathTime=2f;
	
	public int GA_18HoleCompletionCount=0;
	public int GA_TreeLoveCount=0;
	public int GA_TreeDefenseCount=0;
	public int GA_DiscSlayerCount=0;
	public int GA_EscapeArtistCount=0;
	public bool IsFarthestFromBasket=false;
	
	public readonly int courseIndexMAX=3;

	public Vector3 discLandPosition=new Vector3(0,0,0);	
	public inGameGUIMgr inGameGUIMgr;
	
	public mainMenuGUIManager mainMenuGUIMgr;
	public GameObject PanelMPGameOver; // this becomes game is over multiplayer
	
	public bool playTouchedBasketRimSFX=false;
	
	public readonly int HOLES_18=18;
	public readonly int HOLES_9=9;
	public readonly int HOLES_1=1;
	
	public GameObject JoyStickController;
	public bool POWER_PUTT=false;

	// if false the disc will call focus onThrow
	public bool localMachinePutt=false;
	public bool MODE_TURNBASED=false;

	public bool MODE_PUTTER=false;

	public GameObject Clouds;
	public string Scene_Practice="aroundRockTeePad";
	public string Scene1_Stage1="scene_S1L1";
	
	public string currentSceneName="scene_S1L1";
	
	public int topMenuIndex=0;
	public int settingsMenuIndex=0;
	public int courseMenuIndex=0;
	public int pauseMenuIndex=0;
	public int gameOverMenuIndex;
	public bool userNameInputEnabled=false;

	public bool inCourseSelectionMenu=false;
	public bool inTopMainMenu=false;
	public bool inInstructionsMenu=false;
	public bool inGameOverMenu=false;
	public bool insideGame=false;
	public bool inSubmitScoreMenu=false;
	
	public GameObject DirectionMarker;

	public int MAX_HOLES=18;
	public int START_HOLE=1;
	public int END_HOLE=18;
	public int TotalThrowCount=0;
	
	public float discTiltCount=0;
	public float TravelTimeToCrossTarget=0;
	public float DistanceToCursorTarget=0;
	
	public bool discOutOfBounds=false;
	public bool discTouchedGround=false;
	public bool discTouchedTree=false;
	public bool discTouchedBasket=false;
	public bool discTouchedDeath=false;

	public bool submitScoreClicked=false;
	
	public bool ShowInputText=false;
	public int TotalPARScore=0;
	public int LOCALTotalPARScore=0;
	public bool DiscInAir=false;
	public GameObject innerDisc;
	
	public Collider treeHidden;
	
	public int gameModeSelected=1;
	public int throwCount=0;
	public int LOCALthrowCount=0;
	public int totalAces=0;
	public int totalBirdies=0;
	public string PublishedTo;
	public int scoreIndex=0;
	public int TeepadIndex;
	public int PreviousTeepadIndex;
	public int hostTeepadIndex=0;

	public float EndTime;
	public float TimeLeft;
	bool pauseGame=false;
	public bool PauseGame
	{
		get { return pauseGame;}
		set { pauseGame=value;}
	}
	public float powerSliderVal=0.6f;
	public bool windEnabled=true;
	public bool timerEnabled=false;
	public int CourseIndex=1;
	public float GameTime=120;
	
	public float throwTimer=-1;
	public float multiplayerThrowTime=30;
	
	public bool musicEnabled=true;
	public bool soundEnabled=true;
	public bool crossHairEnabled=true;
	public bool vibrateEnabled=true;
	public bool ElevationSliderEnabled=true;
	public bool bag1Unlocked=true;
	public bool bag2Unlocked=false;
	public bool bag3Unlocked=false;
	public bool bag4Unlocked=false;
	public int bagSelected=1;
	public bool tutorialEnabled=false;
	
	public string currentDiscSelected="NAN";
	public string currentDiscSelectedInGame="NAN";
	public string currentTagSelected="NAN";

	/// <summary>
	/// Read from BRIMENIXConstants.Instance while this singleton is being constructed, so that
	/// instance must be available at that time.
	/// </summary>
	public string currentProfilePref = BRIMENIXConstants.Instance.PREF_DISCBAG;

	public bool BackHandThrow=true;

	public bool inLeaderboardMenu=false;
	public bool submitLocalScore=false;
	public bool inSettingsMenu=false;
	public bool inPauseMenu=false;
	public bool takeToLeaderboard=false;
	
	public GameObject OutOfBounds;
	public GameObject TrailPath;
	public bool GameOver=false;
	public bool CourseHoleOver=false;

	public bool enableCrossHair=true;
	public bool ForeHandThrow=false;
	public bool DiscInteractionMode=true;
	
	public GameObject WatcherDisc;
	public GameObject DiscPath;
	public GameObject DiscBasket;
	public GameObject CameraAimer;
	/// <summary>
	/// GameObject.Find runs once when the singleton is constructed and yields null if no active
	/// object has that name in the scene then.
	/// </summary>
	public GameObject CameraMoveAround=GameObject.Find("CameraLookAroundPad");
	public bool enableScreenAwake=false;
	public string windDirection="Right";
	
	public int hostPlayerIDIndex;

	public bool cameraHelpFlag=true;
	public bool discSpinHelpFlag=true;
	public bool discSwipeHelpFlag=true;
	public bool discReadyOnTeapad=false;
	public bool bActivePlayerContinueThrow;
	public bool bShowGPGAchievements=false;
	public bool bShowGPGLeaderBoard=false;
	public bool throwDiscFLAG=false;

	public GPGPlayerInfo playerInfo;

	/// <summary>
	/// Null until a match sets it; SwapTags iterates over it, so it must be filled before tags are
	/// swapped.
	/// </summary>
	public string[] participantIDs=null;
	public bool mIsPlayingFLAG;
	
	public GameObject discIsland;
	public GameObject previousDisc=null;
	public GameObject currentDisc=null;
	public int tagNumber;
	public int old_score;
	public string sTeepadID=string.Empty;
	float discElevationAngle=DEFAULT_ELEVATION;
	public float DiscElevationAngle
	{
		get { return discElevationAngle;}
		set
		{
			
			// Inputs at or below 0.1 are ignored and the previous angle is kept, e.g. 0.05 leaves
			// it unchanged.
			if(value <= 0.1f) return;
			
			discElevationAngle=value;
			// Accepted inputs are clamped to 0.35 through 0.7: 0.2 becomes 0.35, 0.5 stays 0.5 and
			// 0.9 becomes 0.7.
			if( discElevationAngle <0.35f)				
			{
				discElevationAngle=0.35f;
			}
			else if(discElevationAngle>=0.7f)
			{
				discElevationAngle=0.7f;
			}

		}
	}
	
	float defaultVelocity=9.5f;
	public float DefaultVelocity
	{
		get { return defaultVelocity;}
		set
		{
			defaultVelocity=value;
		}
	}

	public Vector3 LOCALDiscLandPosition=new Vector3(0,0,0);	
	public Vector3 discFirstTouchedGroundPosition=new Vector3(0,0,0);
	
	int xpCollected;
	int xpTotal;
	
	int cashTotal=50; // AwardCash amount 
	
	public int XPCollected
	{ 
		get{ return xpCollected;}
		set{ xpCollected=value;}
	}
	
	/// <summary>
	/// The getter returns only the in-memory field; each set also saves the total to PlayerPrefs.
	/// </summary>
	public int XpTotal
	{
		get { return xpTotal;}
		set
		{
			xpTotal=value;
			UnityEngine.PlayerPrefs.SetInt(BRIMENIXConstants.PREF_XP_TOTAL, xpTotal);
		}
	}
	
	public int CashTotal
	{
		get { return cashTotal;}
		set
		{
			cashTotal=value;
			// The field is floored at zero, e.g. setting -5 stores 0; every set also calls
			// PlayerPrefs.SetInt.
			if(cashTotal<0)
			{
				cashTotal=0;
			}
			UnityEngine.PlayerPrefs.SetInt(BRIMENIXConstants.PREF_CASH_TOTAL, value);
		}
	}
	
	public int startXP;
	public Vector3 cameraDirection =new Vector3(0,0,0);
	
	public float DistanceToBasket;
	float discVelocity=11;
	public float DiscVelocity
	{
		get { return discVelocity;}
		set
		{
			// Velocity has a floor of 0.2; a set of 0 or any negative value stores 0.2.
			if(value<0.2) value=0.2f;
			
			discVelocity=value;
		}
	}
		
	//----------	MULTIPLAYER -----------//
	
	public string sHostID="player_XXX";
	/// <summary>
	/// SwapTags compares participant IDs against sMyID to decide which tag becomes the local
	/// tagNumber.
	/// </summary>
	public string sMyID="player_XXX";
		public string sActivePlayerID="player_XXX";
	
	// <participantID, tagNumber>
	public Dictionary< string, int > participantsTags = new Dictionary< string, int >();

	
	/// <summary>
	/// Being private, this constructor can be called only by the static field initializer, so there
	/// is a single instance.
	/// </summary>
	private GameBRIMENIX()
	{
		Init();
	}
	/// <summary>
	/// Registers the names that BRIMENIXUtil maps to each tag and direction type, before any other
	/// code can reach the instance.
	/// </summary>
	void Init()
	{
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.BasketIslandTag, "basketIsland");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.DiscTag, "disc");		
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.WatcherTag, "watcher");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.TreeTag, "tree");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.PointsTag, "pointsPlane");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.DiscBasketTag, "basket");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.DeadDisc, "dead");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.THelper, "t_helper");
		BRIMENIXUtil.AddTag(BRIMENIXUtil.TagType.MainCamera, "MainCamera");
		
		BRIMENIXUtil.AddDirection(BRIMENIXUtil.DirectionType.DirectionUP, "Up");
		BRIMENIXUtil.AddDirection(BRIMENIXUtil.DirectionType.DirectionDOWN, "Down");
		BRIMENIXUtil.AddDirection(BRIMENIXUtil.DirectionType.DirectionRIGHT, "Right");
		BRIMENIXUtil.AddDirection(BRIMENIXUtil.DirectionType.DirectionLEFT, "Left");
	}
	
		public static GameBRIMENIX Instance
	{
		get {                

			// The static field is never reassigned here, so this log is only a guard; the value is
			// returned even when it is null.
			if(brimenixGame==null)
			{
				Debug.LogError("Returning Instance from Game. It is NULL.");
			}
			 
			return brimenixGame;
		}
	}
	
	public float WindSpeed
	{
		get { return windSpeed;}
		set
		{
			// Clamped to 1 through 25: 30 becomes 25, and 0 or negative values become 1.
			if(value>=25) value=25;
			if(value<=1) value=1;
			
			windSpeed=value;
		}
	}
	
	//------------------------------
	public string profileName=string.Empty;
	
	public string currentPlayerState=string.Empty;
	public Vector3 currentSpawnPosition=new Vector3(0, 0, 0);
	public Vector3 StartingVelocity=new Vector3(0,0,0); // this could change per disc
}
