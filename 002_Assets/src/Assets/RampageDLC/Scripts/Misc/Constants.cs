using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class contains static flags & values  that affect the
/// visuals and audio of the game.  They can be set at runtime
/// to change how the game looks and sounds.
/// </summary>
public class Constants
{
	public static bool TITLE_VID					 = false;
	public static string VERSION					 ="0.8b";
	public static bool COLLECTORS_EDITION			 = true;	
	public static bool EXTERNAL_LOADING				 = true;	// for titlevid
	public static bool DEBUG_MODE				  	 = false;
	public static bool CHEATS_ENABLED				 = false;
	public static bool ALL_RHOG_ITEMS_MODE			 = false;

	public static bool IGNORE_SPLASH				 = false;
	public static bool FULL_SCREEN_MODE				 = true;
	public static bool WIDE_SCREEN_MODE			     = true;
	
	/// <summary>
	/// 1024x768 is a 4:3 mode, while the wide-screen pair below is 1280x800, which is 16:10.
	/// </summary>
	public static float SCREEN_WIDTH				 = 1024;
	public static float SCREEN_HEIGHT				 = 768;
	
	public static float WIDE_SCREEN_WIDTH			 = 1280;
	public static float WIDE_SCREEN_HEIGHT			 = 800;
	
	// System variables, set via key values
	public static bool SYSTEM_VOLUME_MUTE			  = false;
	/// <summary>
	/// All the default channel volumes below (0.35 to 0.6) sit at or under this value.
	/// </summary>
	public static float SYSTEM_VOLUME_MAX			  = 0.6f;
	public static float SYSTEM_VOLUME_MUSIC			  = 0.35f;
	public static float SYSTEM_VOLUME_AMBIENT		  = 0.35f;
	public static float SYSTEM_VOLUME_EFFECTS		  = 0.5f;
	public static float SYSTEM_VOLUME_VOICES		  = 0.6f;
	
	public static bool SYSTEM_CUSTOM_CURSOR			  = true;
	
	// Profile variables.
	public static int NAME_ENTRY_MAX			  = 24;		// this is the max chars that we'll store
	public static int MAX_NUM_PROFILES			  = 5;		
	
	// Audio IDs
	// defines what the main menu music is
	public static string MENU_TITLE_AUDIO	  	 = "mus_main_menu";
	/// <summary>
	/// Every field here is a mutable static, so this timer and any other value changed at runtime
	/// is shared by every reader.
	/// </summary>
	public static float MENU_TITLE_AUDIO_TIMER	 = 0.0f;		// How long has the track been playing for. in seconds
	
	// Video IDs
	public static string INTRO_VIDEO		 	 = string.Empty;
	
	//! This controls how the date string is formatted in the time gadget.
	public static string DATE_FORMAT		 	 = "%h:%m%a - %d";
	
	/// <summary>
	/// Defaults to day 3 at 8:00.
	/// </summary>
	public static int DEFAULT_DATE_HOUR			 = 8;
	public static int DEFAULT_DATE_MINUTE		 = 0;
	public static int DEFAULT_DATE_DAY			 = 3;
	
	/// <summary>
	/// Written as reciprocals: at 1/180 a fill from 0 to 1 takes 180 of the caller's time units,
	/// and at HINT_FILL_RATE (1/60) it takes 60.
	/// </summary>
	public static float  SKIP_PUZZLE_FILL_RATE	 = 1f / 180f; 
	public static float  HINT_FILL_RATE			 = 1f / 60f; 
	public static float  HINT_FLASHLIGHT_DURATION= 20f;
	public static float  HINT_COMPASS_DURATION	 = 20f;
	public static float  HINT_FLOODLIGHT_DURATION= 20f;
	public static float  HINT_COMBO_DURATION	 = 20f;
	
	public static float  TAGLINE_FADE_DURATION	 = 0.15f;
	
	public static int	 CLICKS_IN_A_ROW		 = 5;
	public static float  MULTI_CLICK_TIMER		 = 3f;
	public static float	 TOTAL_PENALTY_TIME		 = 5f; // how long the penalty timer should last
	public static float	 PENALTY_FILL_RATE		 = 10f;
	public static float	 TEXT_FILL_RATE			 = 10f;
	
	public static string HELP_BOX_HIDE_VAR		 = "_hide_help_box_tutorials";
	
	public static string ITEM_PILE_FONT			 = "myriadPro_bold12_full";
	public static string ITEM_PILE_COLOR		 = "255,255,255,255";
	
	public static string DEFAULT_FONT			 = "myriadPro_bold12_full";
	
	public static string FIRST_SCENE_ID			 = "hub/scene_hub";
	
	public static string APP_SUBFOLDER			 = "/ZalteRia/Pendulum";
	
	public static string FRIEND_NUMBER_FONT		 = "myriadPro_bold12_full";
	public static string FRIEND_NAME_FONT		 = "handOfSean_regular9_full";
	
	// Lighting effects
	public static float  LIGHT_LEVEL_BASE		 = 0.35f;
	public static float  LIGHTFLASH_SPEED_FACTOR = 1.5f;
	public static float  SCENE_LIGHTFLASH_INTENSITY  = 0.5f;
	/// <summary>
	/// Evaluated once at type initialization from SCREEN_WIDTH above: 0.7 * 1024 * 2 = 1433.6.
	/// Changing SCREEN_WIDTH later does not update it. Static initializers run in textual order, so
	/// SCREEN_WIDTH must stay declared above this line.
	/// </summary>
	public static float  FLASHLIGHT_SIZE			= 0.7f * SCREEN_WIDTH * 2;
	public static float	 FADE_DURATION			= 0.1f;
	
	public static Point2D CAMERA_ASPECT_OVERRIDE  = new Point2D(1105, 1024);
	
	public static Point2D CAMERA_POSITION		= new Point2D(0.5f, -112.5f);			// camera centered vertically
			
	// Circle Puzzle Entities
	public static double DEG_TO_RAD				= 17.453292519943295e-003;
	public static float	 CIRCLE_PUZZLE_SPEED	= 1.8f;
	
	// Tool Slide Speed
	public static float TOOL_SLIDE_SPEED		= 300.0f;
	
	
	// Ambient Audio Fader
	public static float DEFAULT_ROOM_NOISE         = 0.2f;
	
	// needed for scenes that don't use portrait, like stone cutter
	public static string DEFAULT_PORTRAIT		= "Interface/portraits/lily_normal";
	
	// Facebook + DLC
	public static int	DIAMONDS_UPON_INITIAL_FACEBOOK_LOGIN = 5;
	/// <summary>
	/// These tables are created empty. Reading a key nobody has added through the Dictionary
	/// indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, int>   RANK_LEVELS = new Dictionary<int, int>();
	/// <summary>
	/// Hob ranks span 0 to 5 inclusive, and exhibit levels also top out at 5.
	/// </summary>
	public static short MIN_HOB_RANK = 0;
	public static short MAX_HOB_RANK = 5;
	public static short MAX_EXHIBIT_LEVEL = 5;
	public static Dictionary<int, int>   EXP_LEVELS = new Dictionary<int, int>();
	public static Dictionary<int, int>	 EXHIBIT_LEVELS = new Dictionary<int, int>();
	public static Dictionary<int, ComboLevel> COMBO_LEVELS = new Dictionary<int, ComboLevel>();
	public static Dictionary<int, string> PORTRAITS = new Dictionary<int, string>();

	public static Dictionary<int, float> REPLAY_LEVELS = new Dictionary<int, float>();
	/// <summary>
	/// If one energy is gained every minute, a bar emptied from the initial 30 refills in 30
	/// minutes. A full bar of 30 covers 6 episodes at 5 energy each.
	/// </summary>
	public static int MINUTES_TO_GAIN_ENERGY = 1;
	public static int ENERGY_TO_PLAY_EPISODE = 5;
	public static int INITIAL_MAX_ENERGY = 30;
	public static int ENERGY_PER_EXHIBIT_RANK = 20;

	// Martini and Invite Friend timers
	public static int TIMERINMINUTES_DAILYASKGIFT = 1;
	public static int TIMERINMINUTES_ASKTOFRIEND = 1;
	public static int TIMERINMINUTES_ASKTOWALL = 1;
	public static int TIMERINMINUTES_FRIENDTOFRIEND = 1;
	public static int TIMERINMINUTES_INVITETOFRIEND = 1;
	
	// Automatic Save Timer
	public static int SAVE_TIMER_SECONDS = 120;
}

/// <summary>
/// Immutable pair: score and timer are set only in the constructor.
/// </summary>
public class ComboLevel 
{
	private int m_baseScore;
	public int BaseScore { get { return m_baseScore; } }
	
	private float m_timer;
	public float Timer { get { return m_timer; } }
	
	public ComboLevel(int baseScore, float timer)
	{
		m_baseScore = baseScore;
		m_timer = timer;
	}

}
