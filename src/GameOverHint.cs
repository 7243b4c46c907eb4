/*
 * Wraps a hint identifier and derives two strings from it: a localization key for the hint's
 * description and a screen name. The static strings hold identifier values that callers can pass
 * to the constructor.
 */
using brasatia;

public class GameOverHint
{
	private string key;

	//
	// Static constants
	//
	static public string ShopHintId = "shop";
	static public string UnlockArcherHintId = "unlock_archer";
	static public string QuestsHintId = "quests";
	static public string GiftsHintId = "gifts";
	static public string DonjonHintId = "donjon";
	static public string UnlockKnightHintId = "unlock_knight";
	static public string CompetitionHintId = "competition";
	static public string DashHintId = "dash";
	static public string LeaderboardHintId = "leaderboard";
	static public string BonusHintId = "bonus";
	
	// Constructor

	public GameOverHint( string iID )
	{
		key = iID;
	}

	// Accessors

	public string Id { get { return key; } }

	// Public methods
	public string GetDescription()
	{
		// Example: the id "shop" looks up "gameover.hint.description.shop".
		return Localizer.Get("gameover.hint.description." + key);
	}

	public string GetScreenName()
	{
		// Example: the id "shop" gives "hint_screen_shop".
		return "hint_screen_" + key;
	}
}
