/*
 * Gathers the game's scene names, stored-setting keys, message key strings, state names and enums
 * in one place, plus one shared object that carries mutable lists, dictionaries and JSON messages.
 * That shared object is built by a static field initializer, and its private constructor fills the
 * static colour table, the static disc-name array and the instance disc lists from a text
 * resource. Static initializers run in text order, so DiscColors and DiscProfilesName already
 * exist when the constructor writes to them. Moving brimenixConstantObj above them would leave
 * them null during loading.
 */
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

/// <summary>
/// Three kinds of members live here: const values fixed at compile time, static fields read as
/// BRIMENIXConstants.X, and instance fields reached through Instance. The instance fields belong to
/// one object shared by every caller, so a change to its lists or dictionaries is seen everywhere.
/// </summary>
public class BRIMENIXConstants {
    public const string Scene1_NAME = "Scene_S1L1";
    public const string Scene2_NAME = "Scene_S2L1";
    public const string Scene3_NAME = "Scene_S3L1";
    public const string Scene4_NAME = "Scene_S4L1";
    /// <summary>
    /// Stays null until something assigns it, unlike OutgoingMessage and TurnBasedMatchState, which
    /// start as empty objects.
    /// </summary>
    public JSONNode IncomingMessage;
    public string currentDiscPrefab = "driver";
    public string currentPlankName = "plank1";
    public string currentCloud = "clouds_day";
    public const float minDToEnablePutter = 30.0f;
    public const int MAX_DISCINBAG = 25;
    public const float FOVDefault = 45.0f;

    public enum BRIMENIXCourseVal {
        Name,
        Distance
    }

    public enum BRIMENIXPlayerVal {
        Name,
        TotalParScore,
        ThrowCount,
        DistanceToBasket,
        TotalThrowCount,
        Tag,
        TotalXP,
        StartXP,
        TagSelected,
        PlayerID
    }

    public enum BRIMENIXCloudSave {
        USERDATA,
        GAMEDATA,
        PURCHASES
    }

    public static string Fairway = "F", Driver = "D", Putter = "P", MidRange = "M";

    public static int colorSelectedIndex = 0;

    public enum ColorIndex {
        RED,
        BLUE,
        WHITE,
        ORANGE,
        GREEN,
        PINK,
        PURPLE,
        YELLOW
    }

    public static readonly string COURSE1_NAME = "Eucalyptus Forest";
    public static readonly string COURSE2_NAME = "Canyan Cascades";
    public static readonly string COURSE3_NAME = "Pine Mountains";
    public static readonly string COURSE4_NAME = "Snow Mountains";

    public static readonly string TEEPAD = "teepad";
    public static readonly string BASKET = "diskBasket";
    public static readonly string SCORE = "score";
    public static string GAME = "game", PLAYER = "player", DISC = "disc";

    /// <summary>
    /// Filled by the instance constructor rather than a static one, yet it is ready on first use
    /// because the static initializers build the shared object before any static field is read.
    /// </summary>
    public static Dictionary<ColorIndex, string> DiscColors = new Dictionary<ColorIndex, string> ();

    /// <summary>
    /// Like most static strings in this class these are not readonly, so an assignment anywhere
    /// changes the key that every later reader uses.
    /// </summary>
    public static string PREF_CASH_TOTAL = "cashTotal";
    public static string PREF_XP_TOTAL = "xpTotal";
    public static string PREF_BAG1UNLOCKED = "bag1unlocked";
    public static string PREF_BAG2UNLOCKED = "bag2unlocked";
    public static string PREF_BAG3UNLOCKED = "bag3unlocked";
    public static string PREF_BAG4UNLOCKED = "bag4unlocked";
    public static string PREF_BAGSELECTED = "bagSelected";
    public static string PREF_TAGSELECTED = "tagSelected";
    public static string PREF_DISC_SELECTED = "discSelected";
    public static string PREF_DISCCOLOR = "discColor";
    /// <summary>
    /// 345 is -15 plus 360, the same angle as DIFF_ANGLE written in the 0 to 360 range that Unity
    /// reports for Euler angles.
    /// </summary>
    public static float MAX_CAMERA_UP = 345.0f;
    public static float DIFF_ANGLE = -15.0f;
    public static string PREF_SCREEN_AWAKE = "OptionScreenAwake";
    public static string PREF_SOUND = "OptionSfx";
    public static string PREF_MUSIC = "OptionMusic";
    public static string PREF_CROSSHAIR = "OptionCrosshair";
    public static string PREF_VIBRATE = "OptionVibrate";
    public static string PREF_ELEVATIONSLIDER = "OptionElevationSlider";

    public static string STATE = "state", ID_INDEX = "idindex", ACTIVE_PLAYER_ID = "activeplayerid";
    public static string TEEPAD_INDEX = "TeepadIndex";
    public static string WIND_SPEED = "windspeed", WIND_DIRECTION = "winddirection";
    public static string VELOCITY = "velocity", TILT_COUNT = "tiltcount";
    public static string ELEVATION_ANGLE = "elevationangle";
    public static string THROW_DISC = "throwdisc", PUTT = "tomahawk";
    public static string POSITION = "position";
    public static string CAM_X = "camX", CAM_Y = "camY", CAM_Z = "camZ";
    public static string CRT_X = "crosstargetX", CRT_Y = "crosstargetY", CRT_Z = "crosstargetZ";
    public static string CAM_X_ROTATION = "camXrotation", CAM_Y_ROTATION = "camYrotation";
    public static string UPDATE = "Update";

    public static string ID = "id", NAME = "name", THROW_COUNT = "throwcount";
    public static string TOTAL_PAR_SCORE = "TotalParScore";
    public static string DISTANCE_TO_BASKET = "DistanceToBasket", TOTAL_THROW_COUNT = "TotalThrowCount";
    public static string TAG = "Tag";
    public static string TOTALXP = "totalXP", STARTXP = "startXP", READY_TO_PLAY = "readytoplay";
    public static string COURSE_NUMBER = "courseIndex", PLAYER_ID = "playerID", COURSE = "course", DISTANCE = "distance";
    /// <summary>
    /// Has the same text as STATE_GAMEOVER, so a value that matches one also matches the other.
    /// </summary>
    public static string GAMEOVER = "gameover";

    /// <summary>
    /// Has only 15 slots, and LoadDiscProfiles writes one slot for each non-blank table row, so the
    /// table needs 15 or fewer such rows or the write throws IndexOutOfRangeException.
    /// </summary>
    public static string[] DiscProfilesName = new string[15];

    public static BRIMENIXConstants Instance {
        get {
            // The static initializer sets brimenixConstantObj before this getter can run, so the
            // check only logs, and the value is returned either way.
            if (brimenixConstantObj == null) {
                Debug.LogError ("Returning Instance from BRIMENIXConstants. It is NULL.");
            }
            return brimenixConstantObj;
        }
    }

    private static BRIMENIXConstants brimenixConstantObj = new BRIMENIXConstants ();

    /// <summary>
    /// Runs once, when the shared object is created on first use, so the disc table and the colours
    /// are filled before anything reads them.
    /// </summary>
    private BRIMENIXConstants () {
        LoadDiscProfiles ();
    }

    /// <summary>
    /// One colour a ColorIndex, in its order; Resources/DiscProfiles.txt holds one disc a row with
    /// ',' between the columns DPVal indexes (0 name, 1 texture name, 5 turn, 7 mass, 8 flight path).
    /// </summary>
    private void LoadDiscProfiles () {
        string[] colors = { "FF0000", "0000FF", "FFFFFF", "FF8000", "00C000", "FF69B4", "800080", "FFFF00" };
        // Casting i to ColorIndex relies on the enum's default values 0 to 7, so colors must keep
        // the enum's length and order.
        for (int i = 0; i < colors.Length; i++) {
            DiscColors [(ColorIndex)i] = colors [i];
        }
        // Resources.Load searches Resources folders by name without the extension; if no text
        // asset is found, the as cast yields null and reading table.text throws.
        TextAsset table = Resources.Load ("DiscProfiles") as TextAsset;
        foreach (string line in table.text.Split ('\n')) {
            // Skips empty and whitespace-only lines, including the last one left by a final
            // newline; Trim also strips the '\r' that Windows line endings leave after splitting
            // on '\n'.
            if (line.Trim ().Length == 0) {
                continue;
            }
            string[] row = line.Trim ().Split (',');
            // The name's slot is the list count before Add, so DiscProfilesName[i] and
            // discTextureIndex[i] describe the same row; for example, the third non-blank row
            // lands at index 2 in both.
            DiscProfilesName [discTextureIndex.Count] = row [0];
            discTextureIndex.Add (row [1]);
            // Keyed by texture name and holding the whole row, column 0 included. A later row with
            // the same texture name replaces the earlier entry here but still adds its own entry
            // to the list and the array. A row with fewer than two columns throws at row[1].
            DiscProfileData [row [1]] = row;
        }
    }

    /// <summary>
    /// These start empty, and nothing in this class fills them.
    /// </summary>
    public Dictionary<string, string[]> BRIMENIXPlayerInfo = new Dictionary<string, string[]> ();
    public Dictionary<string, string> BRIMENIXCourseInfo = new Dictionary<string, string> ();
    public Dictionary<string, bool> BRIMENIXPlayerReady = new Dictionary<string, bool> ();

    public Dictionary<string, string[]> DiscProfileData = new Dictionary<string, string[]> ();

    public List<string> TagTextureList = new List<string> ();
    public List<string> BagTextureList = new List<string> ();
    public List<string> discTextureIndex = new List<string> ();
    public List<string> myDiscBag = new List<string> ();
    public List<string> discInStorage = new List<string> ();
    public List<string> discInShop = new List<string> ();

    public int ALLOWED_DISC_IN_SELECTED_BAG = 5;
    public int MAX_DISCINSTORAGE = 50;

    /// <summary>
    /// Each value is a column index into the row arrays stored in DiscProfileData, so
    /// DiscProfileData[texture][(int)DPVal.speed] reads column 3. The values follow the file's
    /// columns, not the order written here.
    /// </summary>
    public enum DPVal {
        type = 2,
        speed = 3,
        glide = 4,
        cash = 9,
        color = 10,
        fade = 6,
        distance = 11
    }

    /// <summary>
    /// Created once with the shared object, so every caller reads and writes the same message and
    /// state objects.
    /// </summary>
    public JSONClass OutgoingMessage = new JSONClass ();
    public JSONClass TurnBasedMatchState = new JSONClass ();
    public string NAN = "NAN", STATE_RESETHOLE = "reset_hole";

    public string PREF_DISCBAG = "btcDiscBag", PREF_DISCSTORAGE = "btcDiscStorage", PREF_DISCSHOP = "btcDiscShop", PREF_BAGTAG = "btcBagTag";

    /// <summary>
    /// These state names are instance fields read through Instance, unlike the static message keys
    /// above.
    /// </summary>
    public string STATE_START_THROW = "startthrow", STATE_CONTINUE_THROW = "continuethrow", STATE_LEFT = "left", STATE_START = "start";
    public string STATE_BASKETOVER = "basketover", STATE_TURNOVER = "turnover", STATE_GAMEOVER = "gameover";
    public string STATE_WATCH = "watch", STATE_UPDATE = "update";

    public static string MULTIPLAYER_BEGINNER_ACHIEVEMENT = "YOUR_MULTIPLAYER_BEGINNER_ACHIEVEMENT_ID";
    public static string MULTIPLAYER_AMATEUR_ACHIEVEMENT = "YOUR_MULTIPLAYER_AMATEUR_ACHIEVEMENT_ID";
    public static string MULTIPLAYER_PROFESSIONAL_ACHIEVEMENT = "YOUR_MULTIPLAYER_PROFESSIONAL_ACHIEVEMENT_ID";
    public static string MULTIPLAYER_HEADHUNTER_ACHIEVEMENT = "YOUR_MULTIPLAYER_HEADHUNTER_ACHIEVEMENT_ID";
    public static string MULTIPLAYER_TAGMASTER_ACHIEVEMENT = "YOUR_MULTIPLAYER_TAGMASTER_ACHIEVEMENT_ID";
    public static string FOUNDER_ACHIEVEMENT = "YOUR_FOUNDER_ACHIEVEMENT_ID";
    public static string FIRST_9_ACHIEVEMENT = "YOUR_FIRST_9_ACHIEVEMENT_ID";
    public static string GET_TAG_1_ACHIEVEMENT = "YOUR_GET_TAG_1_ACHIEVEMENT_ID";
    public static string GET_TOP_100_ACHIEVEMENT = "YOUR_GET_TOP_100_ACHIEVEMENT_ID";
    public static string ACE_CLUB_ACHIEVEMENT = "YOUR_ACE_CLUB_ACHIEVEMENT_ID";
    public static string SP_TOURNAMENT_LEADERBOARD = "YOUR_SP_TOURNAMENT_LEADERBOARD_ID";
    public static string RT_MULTI_TOURNAMENT_LEADERBOARD = "YOUR_RT_MULTI_TOURNAMENT_LEADERBOARD_ID";
    public static string TB_MULTI_TOURNAMENT_LEADERBOARD = "YOUR_TB_MULTI_TOURNAMENT_LEADERBOARD_ID";
    public static string BIRDIES_LEADERBOARD = "YOUR_BIRDIES_LEADERBOARD_ID";
    public static string ACES_LEADERBOARD = "YOUR_ACES_LEADERBOARD_ID";

    public int MIN_MPlayers = 1;
    public int MAX_MPlayers = 1;
    public int MIN_AutoMPlayers = 1;
    /// <summary>
    /// With MIN_AutoMPlayers 1 and MAX_AutoMPlayers 3, the auto range allows up to three players,
    /// while MIN_MPlayers and MAX_MPlayers both allow exactly one.
    /// </summary>
    public int MAX_AutoMPlayers = 3;

    public int MIN_HOLES_FOR_TAG_PENALTY = 3;

    public static string CURRENT_VERSION = "release66";

    public static string GAME_SETTINGS = "game_settings", PLAYER_SETTINGS = "player_settings";
    public static string GAME_VERSION = "version";
    public static string TIMER = "timer";
    public static string WIND = "wind";
    public static string MUSIC = "music";

    public static string BAG1 = "bag1";
    public static string BAG2 = "bag2";
    public static string BAG3 = "bag3";
    public static string BAG4 = "bag4";
    public static string BAG_SELECTED = "bag_selected";
    public static string TAG_SELECTED = "tag_selected";
    public static string CASH = "cash";
    public static string DISC_STORAGE = "disc_storage";
    public static string BTC_BAG = "btc_bag";
    public static string DISC_SELECTED = "disc_selected";

    /// <summary>
    /// A single static Vector3 that all callers share; assigning it changes the offset for every
    /// later reader.
    /// </summary>
    public static Vector3 SafeLandingOffset = new Vector3 (0f, 2.5f, 0f);
}
