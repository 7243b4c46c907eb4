/// <summary>
/// Holds the fixed string names sent to analytics. AnalyticsScreenName keeps event names as static
/// readonly strings, and AnalyticsPages is a closed set of page objects that each carry one display
/// name. ExternalAnalyticsEventHandler receives an AnalyticsPages instance as the PAGE_VISITED
/// parameter and forwards it to the sender. Static readonly fields are read at run time, so other
/// assemblies see a changed value without being recompiled.
/// </summary>
public class AnalyticsScreenName
{
	public static readonly string LEVEL_UP = "Level_up";
	
	public static readonly string COINS_SPENT = "Buy_Coins_Spent";
	
	public static readonly string FB_BONUS = "FB_connect";
	
	public static readonly string BUY_KNIGHT = "Buy_Knight";
	
	public static readonly string BUY_ARCHER = "Buy_Archer";
	
	public static readonly string BUY_INVENTORY = "Buy_Inventory";
	
	public static readonly string BUY_VANITY = "Buy_Vanity";
	
	public static readonly string BUY_BONUS = "Buy_Bonus";
	
	public static readonly string QUEST_COMPLETE = "Missions_completed";
	
	public static readonly string APP_RATING = "Rating_popup";
	
	public static readonly string GIFT_SENT = "Gift_sent";
	
	public static readonly string GIFT_RECEIVED = "Gift_received";
	
	public static readonly string DONJON_CHALLENGE_SENT = "Multi_Dungeon_Challenge_Sent";
	
	public static readonly string DONJON_INVITE_SENT = "Multi_Dungeon_Invite_Sent";
	
	public static readonly string IAP_BUY_CLICKED = "IAP_buy_click";
	
	public static readonly string IAP_BUY_CONFIRMED = "IAP_buy_confirmed";
	
	public static readonly string IAP_BUY_FAILED = "IAP_buy_failed";
	
	public static readonly string IAP_BUY_CANCELED = "IAP_buy_canceled";
	
	public static readonly string COINS_RUN_DETAILED = "Coins_run_detailed";
	
	public static readonly string DISTANCE_RUN_DETAILED = "Distance_run_detailed";
	
	public static readonly string GAME_OVER_CHARACTER = "Game_Over_character";
	
	public static readonly string COINS_RUN_RANGE = "Coins_run_range";
	
	public static readonly string DISTANCE_RUN_RANGE = "Distance_run_range";
	
	public static readonly string DISTANCE_GUARD_RANGE = "Distance_guard_range";

	public static readonly string SCREEN_VISITED = "Page_";
}

/// <summary>
/// Typed wrapper around a page name, so a page-visited event can only carry one of the instances
/// declared below rather than any string.
/// </summary>
public class AnalyticsPages
{
	public readonly string name;
	
	/// <summary>
	/// The private constructor means the static fields are the only instances that can exist, which
	/// also lets two pages be compared by reference.
	/// </summary>
	private AnalyticsPages(string name)
	{
		this.name = name;
	}
	
	public static readonly AnalyticsPages HOME = new AnalyticsPages("Home");

	public static readonly AnalyticsPages QUEST = new AnalyticsPages("Quest");

	public static readonly AnalyticsPages RANKING = new AnalyticsPages("LDB_Ranking");

	public static readonly AnalyticsPages INVITE = new AnalyticsPages("LDB_Invite");

	public static readonly AnalyticsPages GIFTS = new AnalyticsPages("LDB_Gifts");

	public static readonly AnalyticsPages SHOP_HEROES = new AnalyticsPages("Shop_Heroes");

	public static readonly AnalyticsPages SHOP_INVENTORY = new AnalyticsPages("Shop_Inventory");

	/// <summary>
	/// The field name and its string differ, so this page appears in the sent data as Shop_Coins.
	/// </summary>
	public static readonly AnalyticsPages SHOP_TEMPO = new AnalyticsPages("Shop_Coins");

	public static readonly AnalyticsPages DONJON = new AnalyticsPages("Multi_Dungeon");

	public static readonly AnalyticsPages SETTINGS = new AnalyticsPages("Settings");

	public static readonly AnalyticsPages GAMECENTER = new AnalyticsPages("GameCenter");
}
