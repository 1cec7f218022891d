/*
 * Game tuning values kept as compile-time constants and static read-only arrays: tag names, need
 * and timer durations, coin and experience rewards, wallet sizes, shop and syringe costs, and
 * movement physics. Each const is copied into the code that reads it at compile time, so a change
 * takes effect only after a rebuild. The three arrays are static readonly, which fixes the array
 * reference but still lets code write their elements.
 */
using UnityEngine;

public class Constants
{
	/// <summary>
	/// Tags are compared as exact strings with Collider.tag, so each must match a tag defined in
	/// the Unity project, case included; being const is what lets TAG_KILLER serve as a case label
	/// in the switch in MyPet.OnTriggerEnter.
	/// </summary>
	public const string TAG_PLAYER = "Player";
	public const string TAG_FOOD = "Food";
	public const string TAG_KILLER = "Killer";

	/// <summary>
	/// MIN_NEED_WAIT_TIME (5) sits below MAX_NEED_WAIT_TIME (8); keep that order when tuning either
	/// one.
	/// </summary>
	public const float MAX_NEED_WAIT_TIME = 8f;
	public const float MIN_NEED_WAIT_TIME = 5f;
	public const float EXTRA_NEED_WAIT_TIME = 30f;
	public const float NEED_WAIT_TIME_CYCLE_INCREMENT = 5f;
	public const float NEXT_CYCLE_COUNT = 3f;
	public const float SICKNESS_CYCLE_COUNT = 3f;
	/// <summary>
	/// 3600 seconds is one hour; it is declared as a double, like the other durations given as
	/// double below.
	/// </summary>
	public const double CYCLE_RESET_SECONDS = 3600d;
	
	public const float BORED_REACTION_TIME = 2f;

	public const float	PAT_MIN		= 3f;
	public const float	PAT_MAX		= 6f;

	public const float	DEAD_TIME 	= 3.5f;

	public const float	HUNGRY_MIN = 1f;
	public const float	HUNGRY_MAX = 2f;

	public const float	TUBE_MIN	= 12.5f;
	public const float	TUBE_MAX	= 9f;

	public const float	FOOD_TIMER	= 0.2f;

	/// <summary>
	/// Each need gives a small reward per action and a larger one on completion; for hunger that is
	/// 5 coins and 5 experience per action and 50 of each on completion.
	/// </summary>
	public const int COINS_GAINED_HUNGER = 5;
	public const int COINS_GAINED_HUNGER_COMPLETION = 50;
	public const int EXP_GAINED_HUNGER = 5;
	public const int EXP_GAINED_HUNGER_COMPLETION = 50;

	public const int COINS_GAINED_HYGENE = 10;
	public const int COINS_GAINED_HYGENE_COMPLETION = 50;
	public const int EXP_GAINED_HYGENE = 10;
	public const int EXP_GAINED_HYGENE_COMPLETION = 50;

	public const int COINS_GAINED_SLEEP = 3;
	public const int COINS_GAINED_SLEEP_COMPLETION = 50;
	public const int EXP_GAINED_SLEEP = 3;
	public const int EXP_GAINED_SLEEP_COMPLETION = 50;

	public const int COINS_GAINED_BOREDOM = 10;
	public const int COINS_GAINED_BOREDOM_COMPLETION = 50;
	public const int EXP_GAINED_BOREDOM = 10;
	public const int EXP_GAINED_BOREDOM_COMPLETION = 50;

	public const int FIRST_TRAP_REQUIRMENT = 250;
	public const int SECOND_TRAP_REQUIRMENT = 500;

	// Lifted from the game. may need adjusting
	public const float	MAX_DRAG_DISTANCE		= 1f;
	public const float	MAX_FLY_TIME			= 1.25f;
	public const float	FLY_PAUSE_TIME			= 0.25f;
	public const float	RETURN_TO_SPEED			= 100f;
	public const float	INITIAL_MOVE_SPEED		= 15f;
	/// <summary>
	/// Defined from INITIAL_MOVE_SPEED, so it is 15 and follows any change to the initial speed.
	/// </summary>
	public const float	INCREMENT_MOVE_SPEED		= INITIAL_MOVE_SPEED;
	public const float	INITIAL_FLYING_SPEED	= 50;
	public const float	INCREMENT_FLYING_SPEED	= 10;
	public const float	BORDER_X_OFFSET			= 0f;
	/// <summary>
	/// Evaluated at compile time: 200f / 50f gives 4.
	/// </summary>
	public const float	BORDER_Y_OFFSET			= 200f / 50f;
	public const float	GRAVITY					= 10f;
	public const float	MINIMUM_ALTITUDE		= -30f;

	public const float	MAX_TIME_TO_DO_ACTION	= 4f;
	public const float	MIN_TIME_TO_DO_ACTION	= 6f;

	/// <summary>
	/// EVO_SCORE_REQUIREMENTS and EVO_TIME each hold seven entries, the same number as MAX_LEVEL;
	/// both rise from first to last, with scores going from 50 to 12000.
	/// </summary>
	public static readonly int[] EVO_SCORE_REQUIREMENTS = { 50, 300, 600, 1200, 3000, 6000, 12000 };
	public static readonly int[] EVO_TIME = { 15, 900, 3600, 21600, 43200, 86400, 172800 };
	/// <summary>
	/// Four entries, and the first one is 0.
	/// </summary>
	public static readonly int[] VIDEO_REWARD_POOP_TIME = { 0, 180, 900, 1800 };

	public const string PREF_PET_DATA = "PetData";

	/// <summary>
	/// Wallet sizes rise by level, from 1000 by default to 5000 at LV1 and 1000000 at LV4; all of
	/// them fit easily in an int.
	/// </summary>
	public const int DEFAULT_WALLET = 1000;

	public const int LV1_WALLET = 5000;
	public const int LV2_WALLET = 20000;
	public const int LV3_WALLET = 100000;
	public const int LV4_WALLET = 1000000;
	
	public const float	STARVATION_TIME = 10f;

	public const float STARVATION_TIMER_INCREASE = 0.1f;
	public const float STARVATION_TIMER_SUPER_INCREASE = 0.25f;

	public const int BALANCE_DIET_INDEX = 1;
	public const int BALANCE_DIET_INDEX_INCREMENT = 1;

	public const float DEFAULT_FOOD_SPAWN_RATE = 1f;
	public const float FOOD_SPAWN_DECREASE_UPGRADE = 0.15f;

	public const float DEFAULT_BOREDOM_TIMER = 7f;

	public const float BOREDOM_TIMER_INCREASE = 0.1f;
	public const float BOREDOM_TIMER_SUPER_INCREASE = 0.25f;

	public const float INTERVAL_BETWEEN_PAT = 0.2f;

	public const float INTERVAL_BETWEEN_PAT_DECREASE = 0.01f;

	public const float PAT_PET_EXTRA_COIN_CHANCE = 0.5f;

	public const float SECONDS_DEFAULT_NO_SLEEP = 7f;

	public const float SECONDS_NO_SLEEP_TIMER_INCREASE = 0.1f;
	public const float NO_SLEEP_TIMER_SUPER_INCREASE = 0.25f;


	
	public const float DEFAULT_HYGENE_TIMER = 7f;

	public const float HYGENE_TIMER_INCREASE = 0.35f;
	public const float HYGENE_TIMER_SUPER_INCREASE = 0.50f;
	
	public const float SECONDS_DEFAULT_SHOWER_INVULNERABLE = 4f;
	public const float SECONDS_SHOWER_INVULNERABLE_INCREASE = 1f;

	public const int DEFAULT_STARTING_EXP = 10;

	/// <summary>
	/// The upgrades rise by 0.1 per level, from 0.1 at LV1 to 0.4 at LV4.
	/// </summary>
	public const float LV1_EXP_UPGRADE = 0.1f;
	public const float LV2_EXP_UPGRADE = 0.2f;
	public const float LV3_EXP_UPGRADE = 0.3f;
	public const float LV4_EXP_UPGRADE = 0.4f;

	/// <summary>
	/// The default duration of an any trap event.
	/// </summary>
	public const float DEFAULT_EVENT_TIME = 3600f;

	public const int POOP_DANGER_COUNT = 3;

	public const float RADIOACTIVE_POOP_CHANCE = 0.1f;

	public const double EFFICIENCY_DURATION = 600d;

	public const double EFFICIENCY_RESET_DURATION = 3600d;

	public const int LOW_ENERGY = 300;

	public const double OFFLINE_POOP_INTERVAL = 36d;

	public const float DIARRHEA_INVULNERABLE_TIME = 10f;

	// Minigame. 
	public const int CLAW_GAME_COST = 25;

	// store purchases
	public const int STARTING_ALLOWABLE_BUY_PET_COUNT = 10;

	public const int REVIVE_LIMB_COST = 25;
	public const int REVIVE_BODYPART_COST = 10;
	public const int REVIVE_BASE_COST = 10;

	public const int MAX_ALLOWABLE_BUY_PET_COUNT = 5;

	public const int SYRINGE_UNLOCK_COST = 25;

	public const int DEFAULT_UNLOCK_SLOTS = 8;

	/// <summary>
	/// These are float constants set from the int literal 1, which converts to float implicitly.
	/// </summary>
	public const float MUTATION_COST_PER_MINUTE = 1;
	public const int MAX_LEVEL = 7;

	public const float EVOLUTION_COST_PER_MINUTE = 1;

	public const int REWARD_SCORE = 25;

	public const int DEFAULT_BOOSTER_COUNTER = 600;
	
	public const int DEFAULT_SKINNER_COUNTER = 45;
	public const int FASTER_SKINNER_COUNTER = 15; // requires 1 to 5 skins
	public const int BOOSTED_SKINNER_COUNTER = 2; // boosted mode
	
	public const int SKINNER_COIN_PRIZE_1 = 3;
	public const int SKINNER_COIN_PRIZE_2 = 6;
	public const int SKINNER_COIN_PRIZE_3 = 15;

	public const int MAX_MUTATION_SCREENSHOTS = 85;

	public const int MAX_VIDEO_REVIVE = 3; //per game

	// all syringe stuff
	public const bool SYRINGE_TEST_MODE = false;

	public const float DISTANCE_ASK_REVIEW = 2000;

	/// <summary>
	/// DEFAULT_STAMINA_TIME_SECONDS and MAX_STAMINA_TIME_SECONDS are both 300, so the default
	/// already equals the maximum.
	/// </summary>
	public const int OFFLINE_STAMINA_EVERY_SECOND = 12;
	public const int DEFAULT_STAMINA_TIME_SECONDS = 300;
	public const int MAX_STAMINA_TIME_SECONDS = 300;
	public const int COST_PER_STAMINA = 1;

	public const float REWARD_BOX_X_OFFSET = 100f;
	public const float REWARD_BOX_X_DROP_OFFSET = 20f;

	/// <summary>
	/// Required points fall as the tier number rises (400, 100, 50), while the maximum reward
	/// counts grow (20, 100, 200).
	/// </summary>
	public const float TIER1_REQUIRED_POINTS = 400f;
	public const float TIER2_REQUIRED_POINTS = 100f;
	public const float TIER3_REQUIRED_POINTS = 50f;

	public const int TIER1_MAX_REWARD_COUNT = 20;
	public const int TIER2_MAX_REWARD_COUNT = 100;
	public const int TIER3_MAX_REWARD_COUNT = 200;

	public const float BONUS_PRIZE_REQUIRED_DISTANCE = 500;

	public const int TUTORIAL_REWARD_COMPLETION_AMOUNT = 20; // coins

	/// <summary>
	/// Each syringe kind has a base buy cost, an equal increment per purchase, and a smaller sell
	/// value; the head syringe is 25, 25 and 1, and the limb syringe sells for 0.
	/// </summary>
	public const int HEAD_SYRINGE_BUY_COST = 25;
	public const int HEAD_SYRINGE_BUY_INCREMENT_COST = 25;
	public const int HEAD_SYRINGE_SELL_COST = 1;

	public const int LEG_SYRINGE_BUY_COST = 30;
	public const int LEG_SYRINGE_BUY_INCREMENT_COST = 30;
	public const int LEG_SYRINGE_SELL_COST = 2;

	public const int WING_SYRINGE_BUY_COST = 40;
	public const int WING_SYRINGE_BUY_INCREMENT_COST = 40;
	public const int WING_SYRINGE_SELL_COST = 5;

	public const int LIMB_SYRINGE_BUY_COST = 50;
	public const int LIMB_SYRINGE_BUY_INCREMENT_COST = 50;
	public const int LIMB_SYRINGE_SELL_COST = 0;

	/// <summary>
	/// Sell values by rarity: rare 5, uncommon 2, common 1.
	/// </summary>
	public const int RARE_SELL_VALUE = 5;
	public const int UNCOMMON_SELL_VALUE = 2;
	public const int COMMON_SELL_VALUE = 1;
}
