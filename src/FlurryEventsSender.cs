/*
 * Translates application analytics events into Flurry log calls on Android. A static table, built
 * once, maps each event type to a handler. While the component is enabled, onNewEvent is
 * subscribed to the dispatcher, looks up the handler for each event and passes it the untyped
 * parameter; event types with no handler only log a warning. Start opens the Flurry session and
 * loads the English text bundle that the vanity and quest handlers need for readable names.
 * Handlers cast the parameter to the type each event carries, and several pass labels through
 * cleanupText before sending.
 */
using System.Collections.Generic;
using System.Text;
using brasatia.analytics;
using UnityEngine;
using brasatia.model;

[AddComponentMenu("BrasaTia/Managers/FlurryEventSender")]
public class FlurryEventsSender : MonoBehaviour
{
    /// <summary>
    /// Keyed by event type; Dictionary.Add throws on a duplicate key, so each event can have only
    /// one handler.
    /// </summary>
    static Dictionary<ApplicationAnalyticsEvent, System.Action<object>> eventMapping =
        new Dictionary<ApplicationAnalyticsEvent, System.Action<object>>();

    /// <summary>
    /// Static and assigned in Start, so it is shared by every instance and is null until Start has
    /// run.
    /// </summary>
    static LocalizedTextBundle localizer;
    /// <summary>
    /// Carries state between events: the method event sets it and the next CREATE_CHALLENGE reports
    /// it. Before any method event arrives it holds the enum default, RANDOM.
    /// </summary>
    static DonjonCreateChallengeSource chalSource;

    static FlurryEventsSender()
    {
        eventMapping.Add(ApplicationAnalyticsEvent.LOGGED_ON_FACEBOOK, onLoggedOnFacebook);
        eventMapping.Add(ApplicationAnalyticsEvent.RUN_OVER, onRunOver);
        eventMapping.Add(ApplicationAnalyticsEvent.LEVEL_UP, onLevelUp);
        eventMapping.Add(ApplicationAnalyticsEvent.COINS_SPENT, onCoinsSpent);
        eventMapping.Add(ApplicationAnalyticsEvent.PAGE_VISITED, onPageVisited);
        eventMapping.Add(ApplicationAnalyticsEvent.HERO_BOUGHT, onHeroBought);
        eventMapping.Add(ApplicationAnalyticsEvent.VANITY_BOUGHT, onVanityBought);
        eventMapping.Add(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT, onInventoryItemBought);

        eventMapping.Add(ApplicationAnalyticsEvent.QUEST_COMPLETE, onQuestComplete);
        eventMapping.Add(ApplicationAnalyticsEvent.APPLICATION_RATING, onApplicationRatingAnswer);

        eventMapping.Add(ApplicationAnalyticsEvent.GIFT_SENT, onGiftSent);
        eventMapping.Add(ApplicationAnalyticsEvent.GIFT_RECEIVED, onGiftReceived);
        eventMapping.Add(ApplicationAnalyticsEvent.SEND_DONJON_CHALLENGE, onSendDonjonChallenge);

        eventMapping.Add(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, onCreateDonjonChallengeMethod);
        eventMapping.Add(ApplicationAnalyticsEvent.CREATE_CHALLENGE, onCreateDonjonChallenge);
    }

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed sender
        // from receiving events, while the dispatcher's no-op default stays attached either way.
        ApplicationStatisticsEventDispatcher.Instance.eventHandler += onNewEvent;
    }

    public void OnDisable()
    {
        ApplicationStatisticsEventDispatcher.Instance.eventHandler -= onNewEvent;
    }

    public void Start()
    {
        FlurryPluginAndroid.startSession();
        localizer = LocalizedTextBundle.FromTextAsset((TextAsset)Resources.Load("Localisation/en_US"));
    }

    void onNewEvent( ApplicationAnalyticsEvent type, object parameter )
    {
        System.Action<object> action;

        if (!eventMapping.TryGetValue(type, out action))
        {
            Debug.LogWarning("No handler for application event : " + type);
            return;
        }
        action(parameter);
    }

    static void onLevelUp(object parameter)
    {
        // The parameter must be a boxed int holding the new level.
        Dictionary<string, string> dict = new Dictionary<string, string>() { { "level", ((int)parameter).ToString() } };

        FlurryPluginAndroid.logEvent("Level_up", dict, false);
    }

    static void onCoinsSpent(object parameter)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() { { "amount", ((int)parameter).ToString() } };

        FlurryPluginAndroid.logEvent("Buy_Coins_Spent", dict, false);
    }

    static void onLoggedOnFacebook( object parameter )
    {
        FlurryPluginAndroid.logEvent("FB_connect", false);
    }

    static void onRunOver( object parameter )
    {
        // Sends five events for each finished run: the hero, then bucketed and exact values for
        // distance and for coins.
        RunContext runContext = (RunContext)parameter;

        sendRunner();
        sendDistanceRange(runContext);
        sendCoinRange(runContext);
        sendExactDistance(runContext);
        sendExactCoin(runContext);
    }
    static void onHeroBought( object obj )
    {
        // The parameter arrives as a boxed int holding the hero value, while the player's current
        // level is read from GameManager instead of being passed in.
        HeroType hero = (HeroType)(int)obj;
        int level = GameManager.localPlayer.experience.level;

        string eventId;

        if (hero == HeroType.WIZARD)
        {
            eventId = "Buy_Wizard";
        }
        else if (hero == HeroType.ARCHER)
        {
            eventId = "Buy_Archer";
        }
        else
        {
            // Only wizard and archer purchases have Flurry ids, so buying any other hero throws.
            throw new System.Exception();
        }

        Dictionary<string, string> dict = new Dictionary<string, string>() { { "level", level.ToString() } };

        FlurryPluginAndroid.logEvent(eventId, dict, false);
    }

    static void onInventoryItemBought( object obj )
    {
        BuyItemBag buyContext = (BuyItemBag)obj;

        string eventId = buyContext.item.ToString();

        // Multi-unit purchases are told apart by a suffix; e.g. an item named KEY bought with
        // quantity 3 becomes KEY_pack, then Key_pack after cleanupText.
        if (buyContext.quantity > 1)
        {
            eventId = eventId + "_pack";
        }

        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "item", cleanupText(eventId) }
        };

        FlurryPluginAndroid.logEvent("Buy_Inventory", dict, false);
    }

    static void onVanityBought( object obj )
    {
        string vanityName = (string)obj;
        // Builds a localisation key from the vanity name and sends the translated English name, so
        // the bundle from Start must already be loaded.
        string text = localizer.Translate("hero." + vanityName + ".name");

        Dictionary<string, string> dict = new Dictionary<string, string>() { { "vanity", cleanupText(text) } };

        FlurryPluginAndroid.logEvent("Buy_Vanity", dict, false);
    }

    static void onQuestComplete( object obj )
    {
        OKQuestEntry quest = (OKQuestEntry)obj;
        // The mission label is rendered by QuestTextHelper with the English bundle that Start
        // loads.
        string questText = QuestTextHelper.getText(quest, localizer);

        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "mission", cleanupText(questText) }
        };

        FlurryPluginAndroid.logEvent("Missions_completed", dict, false);
    }

    static void onApplicationRatingAnswer( object obj )
    {
        ApplicationRatingChoice choice = (ApplicationRatingChoice)(int)obj;

        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "answer", cleanupText(choice.ToString()) }
        };

        FlurryPluginAndroid.logEvent("Rating_popup", dict, false);
    }

    static void onGiftSent( object obj )
    {
        FlurryPluginAndroid.logEvent("Gift_sent", false);
    }

    static void onGiftReceived( object obj )
    {
        GiftType type = (GiftType)(int)obj;

        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "type", cleanupText(type.ToString()) }
        };

        FlurryPluginAndroid.logEvent("Gift_received", dict, false);
    }

    static void onSendDonjonChallenge( object obj )
    {
        FlurryPluginAndroid.logEvent("Multi_Dungeon_Challenge_Sent", false);
    }

    static void onCreateDonjonChallengeMethod( object obj )
    {
         // Only records the source; nothing is sent until a CREATE_CHALLENGE event arrives.
         chalSource = (DonjonCreateChallengeSource)(int)obj;
    }

    static void onCreateDonjonChallenge( object obj )
    {
        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "source", cleanupText(chalSource.ToString()) }
        };

        FlurryPluginAndroid.logEvent("Multi_Dungeon_Invite_Sent", dict, false);
    }

    private static void sendExactCoin( RunContext runContext )
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() { { "coins", runContext.coins.ToString() } };

        FlurryPluginAndroid.logEvent("Coins_run_detailed", dict, false);
    }

    private static void sendExactDistance( RunContext runContext )
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() { { "distance", runContext.distance.ToString() } };

        FlurryPluginAndroid.logEvent("Distance_run_detailed", dict, false);
    }

    private static void sendRunner()
    {
        // The hero comes from the current runner, not from the event parameter.
        HeroType hero = RunnerSingleton.Instance.runner.getHeroType();

        Dictionary<string, string> dict = new Dictionary<string, string>() { { "runner", hero.ToString() } };

        FlurryPluginAndroid.logEvent("Game_Over_character", dict, false);
    }

    private static void sendCoinRange( RunContext runContext )
    {
        // Coins are bucketed in steps of 100 up to 1000: 350 gives "301-400", and 1000 or more
        // gives "+1000".
        string coinRange = createRangeText(100, 1000, runContext.coins);

        Dictionary<string, string> dict = new Dictionary<string, string>() { { "coinRange", coinRange } };

        FlurryPluginAndroid.logEvent("Coins_run_range", dict, false);
    }

    private static void sendDistanceRange( RunContext runContext )
    {
        int distance = runContext.distance;
        // Distance buckets are 500 wide below 6000: 1200 gives "1001-1500", 5999 gives
        // "5501-6000", and 6000 gives "+6000".
        string distRange = createRangeText(500, 6000, distance);

        Dictionary<string, string> dict = new Dictionary<string, string>() { { "distanceRange", distRange } };

        FlurryPluginAndroid.logEvent("Distance_run_range", dict, false);
    }

    static void onPageVisited( object obj )
    {
        Page page = (Page)obj;

        // Each page is reported as its own event id, not as a parameter.
        FlurryPluginAndroid.logEvent("Page_" + page.pageId, false);
    }

    /// <summary>
    /// Turns a value into a label: a value of at most step, including zero and negatives, gives
    /// "0-step"; a value below max gives a step-wide range; anything else gives "+max".
    /// </summary>
    static string createRangeText( int step, int max, int value )
    {
        string range;

        if (value <= step)
        {
            range = "0-" + step;
        }
        else if (value < max)
        {
            // Integer division floors to the bucket; e.g. 200 gives bucket = 2 and "201-300", since
            // exact multiples above step start the next range.
            int bucket = value / step;
            range = ((bucket * step) + 1) + "-" + ((bucket * step) + step);
        }
        else
        {
            range = "+" + max;
        }
        return range;
    }

    private static string cleanupText( string text )
    {
        // Keeps the first character as it is and lowercases the rest, so the text must not be
        // empty; e.g. NOT_NOW becomes Not_now.
        text = text[0] + text.Substring(1).ToLower();

        // Splitting on both bracket characters puts bracketed parts at odd indexes, which the loop
        // skips: "Run [x] now" yields "Run " and " now", joined as "Run  now".
        string[] pieces = text.Split(new char[]
        {
            '[', ']'
        });

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < pieces.Length; i += 2)
        {
            sb.Append(pieces[i]);
        }

        return sb.ToString();
    }
}
