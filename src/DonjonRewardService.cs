/*
 * Credits dungeon challenge rewards. Both entry points add the result's reward amount to the local
 * player's wallet and report the coin gain to analytics. A challenge-complete statistic is
 * recorded only for successful results. GrantAndValidateReward wraps the challenge in a
 * DonjonProgression and then asks the game server to validate it.
 */
using brasatia.analytics;
using brasatia.statistics.core;


public static class DonjonRewardService {


	public static void GrantAndValidateReward( DonjonChallenge donjonChallenge ) {
		// Coins are added locally before the server validation call is made.
		addReward(new DonjonProgression(donjonChallenge));
		DonjonGameServerProxy.Instance.validateRewardApplied( donjonChallenge );
	}


	public static void GrantReward( DonjonChallenge donjonChallenge ) {
		addReward(donjonChallenge);
	}


	private static void addReward( DonjonChallengeResult donjonChallenge ) {
		GameManager.localPlayer.wallet.AddCoins(donjonChallenge.getRewardAmount());
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent( brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED , new CoinsGainedData( CoinsGainedSource.MISSION_COOP , donjonChallenge.getRewardAmount()));
		if( donjonChallenge.isSuccessful() ){
			StatisticsEventHookBehaviour.Instance.dispatchEvent( StatisticsEventType.DONJON_CHALLENGE_COMPLETE, 1 );
		}
	}




}
