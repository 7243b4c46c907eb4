/*
 * Turns application analytics events into calls on external analytics services. The static
 * constructor maps each event type to one handler, and OnEnable subscribes onNewEvent to the
 * dispatcher, which looks up the handler and calls it with the untyped parameter. Each handler
 * casts that parameter to the type its event carries and forwards it to m_analyticsEventsSender, a
 * composite of GamePlug and Flurry senders built in Awake. Unity runs Awake before OnEnable, so
 * the sender exists before the first event arrives. The challenge-creation method is remembered
 * from one event and attached to later challenge events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using brasatia;
using brasatia.model;
using brasatia.managers.inApp;
using brasatia.statistics.mission.missions.description;

namespace brasatia.analytics
{
	[AddComponentMenu("BrasaTia/Managers/ExternalAnalyticsEventHandler")]
	public class ExternalAnalyticsEventHandler : MonoBehaviour
	{
		// private members
		private static Dictionary<ApplicationAnalyticsEvent, Action<object>> _eventMap;

		private static LocalizedTextBundle localization;
		/// <summary>
		/// Holds the default enum value until the first CREATE_CHALLENGE_METHOD event, and keeps
		/// the most recent value after that.
		/// </summary>
		private static DonjonCreateChallengeSource m_lastDonjonCreateChallengeSource;

		/// <summary>
		/// Static, so each Awake of any instance replaces it and every handler uses the last one
		/// built.
		/// </summary>
		private static AnalyticsEventsSender m_analyticsEventsSender;//NOSONAR

		static ExternalAnalyticsEventHandler()
		{
	        // Dictionary.Add throws on a repeated key, so each event type can have only one
	        // handler.
	        _eventMap = new Dictionary<ApplicationAnalyticsEvent, Action<object>>();

            _eventMap.Add(ApplicationAnalyticsEvent.LOGGED_ON_FACEBOOK,			onLoggedOnFacebook);
			_eventMap.Add(ApplicationAnalyticsEvent.LOGGED_ON_GAME_SERVER,		onLoggedOnGameServer);
			
			_eventMap.Add(ApplicationAnalyticsEvent.RUN_OVER, 					onRunOver);
			_eventMap.Add(ApplicationAnalyticsEvent.LEVEL_UP, 					onLevelUp);
			_eventMap.Add(ApplicationAnalyticsEvent.COINS_SPENT, 				onCoinsSpent);
			_eventMap.Add(ApplicationAnalyticsEvent.COINS_GAINED,				onCoinsGained);
			
			_eventMap.Add(ApplicationAnalyticsEvent.PAGE_VISITED,				onPageVisited);
			_eventMap.Add(ApplicationAnalyticsEvent.HERO_BOUGHT, 				onHeroBought);
			_eventMap.Add(ApplicationAnalyticsEvent.VANITY_BOUGHT, 				onVanityBought);
			_eventMap.Add(ApplicationAnalyticsEvent.INVENTORY_BONUS_BOUGHT, 	onInventoryBonusBought);
			_eventMap.Add(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT,		onInventoryItemBought);
			_eventMap.Add(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT_IN_GAME,	onInventoryItemBoughtInGame);
			_eventMap.Add(ApplicationAnalyticsEvent.QUEST_COMPLETE, 			onQuestComplete);
			_eventMap.Add(ApplicationAnalyticsEvent.APPLICATION_RATING, 		onApplicationRatingAnswer);

			_eventMap.Add(ApplicationAnalyticsEvent.GIFT_SENT, 					onGiftSent);
			_eventMap.Add(ApplicationAnalyticsEvent.GIFT_RECEIVED, 				onGiftReceived);

			_eventMap.Add(ApplicationAnalyticsEvent.SEND_DONJON_CHALLENGE,		onSendDonjonChallenge);
			_eventMap.Add(ApplicationAnalyticsEvent.ANSWER_DONJON_CHALLENGE,	onAnswerDonjonChallenge);
			_eventMap.Add(ApplicationAnalyticsEvent.NUDGE_DONJON_CHALLENGE, 	onNudgeDonjonChallenge);

			_eventMap.Add(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, onCreateDonjonChallengeMethod);

			_eventMap.Add(ApplicationAnalyticsEvent.CREATE_CHALLENGE, 		onCreateDonjonChallenge);

			_eventMap.Add(ApplicationAnalyticsEvent.IAP_BUY_STARTED,			onBuyInAppProductClicked);
			_eventMap.Add(ApplicationAnalyticsEvent.IAP_BUY_CONFIRMED,			onBuyInAppProductConfirmed);
			_eventMap.Add(ApplicationAnalyticsEvent.QUEST_SKIPPED, 				onQuestSkipped);
			_eventMap.Add(ApplicationAnalyticsEvent.IAP_BUY_FAILED,				onBuyInAppProductFailed);
			_eventMap.Add(ApplicationAnalyticsEvent.IAP_BUY_CANCELED,			onBuyInAppProductCanceled);
			_eventMap.Add(ApplicationAnalyticsEvent.CASH_SHIELD,				onCashShield);
			_eventMap.Add(ApplicationAnalyticsEvent.MINI_GAME_END,				onMiniGameEnd);
			_eventMap.Add(ApplicationAnalyticsEvent.TOTAL_COINS, 				onSendTotalCoins);
		}
		
		public void OnEnable()
		{
			// Subscribes on every enable and OnDisable removes the subscription, so enable and
			// disable cycles do not stack handlers.
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.eventHandler += onNewEvent;
		}
		
		public void OnDisable()
		{
			// Any exception raised while reaching the dispatcher to unsubscribe is caught and
			// dropped, so disabling never fails on it.
			try
			{
				SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.eventHandler -= onNewEvent;
			}
			catch(Exception ex)
			{
				ex.GetType();
			}
		}
	
		public void Awake()
		{
			// Always the en_US bundle, so quest descriptions are sent in English whatever the
			// player's language.
			localization = LocalizedTextBundle.FromTextAsset((TextAsset)Resources.Load("Localisation/en_US"));

			m_analyticsEventsSender = new CompositeAnalyticsSender(new List<AnalyticsEventsSender>()
			{
				new GamePlugAnalyticsEventSender(localization),	
				new FlurryAnalyticsEventSender()
			});

			// A session is started on every Awake, together with the new sender.
			m_analyticsEventsSender.startSession();
		}
		
		private void onNewEvent(ApplicationAnalyticsEvent type, object parameter)
		{
			Action<object> handler;
			
			// Events with no entry are logged and dropped rather than thrown.
			if( ! _eventMap.TryGetValue(type, out handler) )
			{
				Debug.LogWarning("No handler for application event : " + type);
				return;
			}
			
			handler(parameter);
		}
		
		private static void onLevelUp(object parameter)
		{
			// Unboxing needs exactly a boxed int, and any other boxed type throws
			// InvalidCastException.
			int newLevel = (int)parameter;
			m_analyticsEventsSender.onLevelUp(newLevel);
		}
		
		private static void onCoinsSpent(object parameter)
		{
			int amount = (int)parameter;
			m_analyticsEventsSender.onCoinsSpent(amount);
		}
		
		private static void onCoinsGained(object parameter)
		{
			CoinsGainedData coinGained = (CoinsGainedData)parameter;

			m_analyticsEventsSender.onCoinsGained(coinGained);
		}
		
		private static void onLoggedOnFacebook(object parameter)
		{
			m_analyticsEventsSender.onLoggedOnFacebook();
		}

		private static void onLoggedOnGameServer(object obj)
		{
			m_analyticsEventsSender.onLoggedOnGameServer();
		}

		private static void onRunOver(object parameter)
		{
			RunResult result = (RunResult)parameter;

			// Traced: distance 1234 gives 1001-1500, coins 1000 give +1000, and kills 0 give 0-10.
			m_analyticsEventsSender.sendRunner();
			// Distance is bucketed by 500 up to 6000, coins by 100 up to 1000, and guards by 10
			// up to 100. Each call also passes the raw value.
			m_analyticsEventsSender.sendDistanceRange(createRangeText(500, 6000, result.distance), result
				.distance);

			m_analyticsEventsSender.sendCoinRange(createRangeText(100, 1000, result.coinEarned), result
				.coinEarned);

			m_analyticsEventsSender.sendGuardRange(createRangeText(10, 100, result.kills), result
				.kills);
		}

		private static void onHeroBought(object obj)
		{
			// Unboxed as int, then converted to the enum.
			HeroType heroType = (HeroType)(int)obj;
			
			// The level is read from the local player at the moment the event is handled.
			int level = GameManager.localPlayer.playerStat.Level;
			
			m_analyticsEventsSender.onHeroBought(heroType, 
				level);
		}

		private static void onInventoryBonusBought(object obj)
		{
			BoostItem boughtBonus = (BoostItem)obj;

			m_analyticsEventsSender.onInventoryBonusBought(boughtBonus);
		}

		private static void onInventoryItemBought(object obj)
		{
			ConsumableOffer boughtItem = (ConsumableOffer)obj;

			m_analyticsEventsSender.onInventoryItemBought(boughtItem);
		}

		private static void onInventoryItemBoughtInGame(object obj)
		{
			ConsumableInfo boughtItem = (ConsumableInfo)obj;

			m_analyticsEventsSender.onInventoryItemBoughtInGame(boughtItem);
		}

		private static void onVanityBought(object obj)
		{
			CostumeItem vanityBought = (CostumeItem)obj;
			
			m_analyticsEventsSender.onVanityBought(vanityBought);
		}

		private static void onQuestComplete(object obj)
		{
			MissionDescription mission = (MissionDescription)obj;

			// Described with the English bundle. The amount sent is MissionManager's reward for
			// the mission's reward level.
			string questDesc = MissionTextVisitor.DescribeMission(mission, localization);

			// remove gui tags from the description.
			questDesc = StringHelpers.RemoveNGUIFormattingBalises(questDesc);

			m_analyticsEventsSender.onQuestComplete(mission.Reward, 
				questDesc, SingletonMonoBehaviour<MissionManager>.Instance.getReward(mission.Reward));
		}

		private static void onQuestSkipped(object obj)
		{
			MissionDescription mission = (MissionDescription)obj;

			string missionDescription = MissionTextVisitor.DescribeMission(mission, localization);
			// remove gui tags from the description.
			missionDescription = StringHelpers.RemoveNGUIFormattingBalises(missionDescription);

			RewardLevel rewardLevel = mission.Reward;
			// A skipped quest reports the unlock price for its reward level instead of the reward.
			int tempoValue = SingletonMonoBehaviour<MissionManager>.Instance.getUnlockPrice(rewardLevel);

			m_analyticsEventsSender.onQuestSkipped(rewardLevel, 
			missionDescription, tempoValue);
		}

		private static void onApplicationRatingAnswer(object obj)
		{
			ApplicationRatingChoice answer = (ApplicationRatingChoice)(int)obj;

			m_analyticsEventsSender.onApplicationRatingAnswer(answer);
		}

		private static void onGiftSent(object obj)
		{
			string friendId = (string)obj;
			m_analyticsEventsSender.onGiftSent(friendId);
		}
			
		private static void onGiftReceived(object obj)
		{
			GiftInfo gift = (GiftInfo)obj;
			
			m_analyticsEventsSender.onGiftReceived(gift); }

		private static void onSendDonjonChallenge(object obj)
		{
			DonjonChallenge descriptor = (DonjonChallenge)obj;

			// Attaches the method remembered from the last CREATE_CHALLENGE_METHOD event.
			m_analyticsEventsSender.onSendDonjonChallenge(descriptor, m_lastDonjonCreateChallengeSource);
		}
		private static void onNudgeDonjonChallenge(object obj)
		{
			DonjonChallenge descriptor = (DonjonChallenge) obj;

			m_analyticsEventsSender.onNudgeDonjonChallenge(descriptor);
		}

		private static void onAnswerDonjonChallenge(object obj)
		{
			DonjonChallenge descriptor = (DonjonChallenge)obj;

			m_analyticsEventsSender.onAnswerDonjonChallenge(descriptor);
		}

		private static void onCreateDonjonChallengeMethod(object obj)
		{
			// Only stores the method. Nothing is sent until a create or send challenge event
			// arrives.
			m_lastDonjonCreateChallengeSource = (DonjonCreateChallengeSource)(int)obj;
		}
		
		private static void onCreateDonjonChallenge(object obj)
		{
			// Sends with the last stored method, or with the enum default if none was stored.
			m_analyticsEventsSender.onCreateDonjonChallenge(m_lastDonjonCreateChallengeSource);
		}

		private static void onBuyInAppProductClicked(object obj)
		{
			ShopProduct product = (ShopProduct)obj;
			
			m_analyticsEventsSender.onBuyInAppProductClicked(product);
		}

		private static void onBuyInAppProductConfirmed(object obj)
		{
			ShopProduct product = (ShopProduct)obj;
			
			m_analyticsEventsSender.onBuyInAppProductConfirmed(product);
		}

		private static void onBuyInAppProductFailed(object obj)
		{
			ShopProduct product = (ShopProduct)obj;
			
			m_analyticsEventsSender.onBuyInAppProductFailed(product);
		}
		
		private static void onBuyInAppProductCanceled(object obj)
		{
			ShopProduct product = (ShopProduct)obj;
			
			m_analyticsEventsSender.onBuyInAppProductCanceled(product);
		}
		private static void onCashShield(object obj)
		{
			int duration = (int)obj;
			
			m_analyticsEventsSender.onCashShield(duration);
		}

		private static void onMiniGameEnd(object obj)
		{
			WheelGainId gainId = (WheelGainId)(int)obj;
			
			m_analyticsEventsSender.onMiniGameEnd(gainId);
		}

		private static void onSendTotalCoins(object obj)
		{			
			m_analyticsEventsSender.onSendTotalCoins((int) obj);
		}

		private static void onPageVisited(object obj)
		{
			// The parameter must be one of the AnalyticsPages instances, and a string would fail
			// the cast.
			AnalyticsPages page = (AnalyticsPages)obj;
			
			m_analyticsEventsSender.onPageVisited(page);
		}
		
		/// <summary>
		/// Upper bounds are inclusive. With step 500 and max 6000, any value up to 500 gives 0-500.
		/// 501 gives mult 1 and 501-1000, as does 1000, since (1000-1)/500 is 1. 5999 gives mult 11
		/// and 5501-6000, and 6000 or more gives +6000. Negative values fall in the first bucket.
		/// </summary>
		private static string createRangeText(int step, int max, int value){
			string text;
			if(value <= step){
				text = "0-" + step;
			}else if(value < max){
				
				int mult = (value - 1) / step;
				text = (mult * step + 1)+"-"+(mult * step + step);
				
			}else{
				text = "+"+max;
			}
			return text;
		}
		
		/// <summary>
		/// Keeps the first character and lowercases the rest, then drops every bracketed part by
		/// keeping only the even-indexed split pieces, so HELLO [b]World becomes Hello world. An
		/// empty string throws at text[0].
		/// </summary>
		private static string cleanupText(string text){
			text = text[0]+text.Substring(1).ToLower();
			string[] pieces = text.Split(new char[]{'[',']'});
			System.Text.StringBuilder cleanerText = new System.Text.StringBuilder();
			
			for(int i=0; i<pieces.Length; i+=2){
				
				cleanerText.Append(pieces[i]);
			}
			return cleanerText.ToString();
		}
	}
}
