/*
 * Drives the game-over screen as a step machine. showInterface resets the flags and the state,
 * then makes the first call to onNextButtonPressed. Each later call leaves the current sub-panel,
 * advances gameOverState, and either shows the next panel or calls itself again to skip a step
 * whose flag is false. playerHasLevelUp and setRunResult feed that flow and must run after
 * showInterface and before the steps that read them. The final branch records total coins to
 * analytics and leaves for the leaderboard menu. One second after showing, a coroutine switches
 * off the gameplay camera and, on low-memory devices, frees atlases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using brasatia;

public class MGameOver : MInterface
{
	[SerializeField]
	private Transform m_backgroundGameOver;

	[SerializeField]
	private MGameOverDeathTutorial menuInterfaceGameOverDeathTutorial;

	[SerializeField]
	private MGameOverQuestOver menuInterfaceGameOverQuestOver;

	[SerializeField]
	private MGameOverScore menuInterfaceGameOverScore;

	[SerializeField]
	private MGameOverNewLevel menuInterfaceGameOverLevelUp;

	[SerializeField]
	private MGameOverItemUnlocked menuInterfaceGameOverItemUnlocked;

	[SerializeField]
	private MGameOverOutstripFriend menuInterfaceGameOverOutstripFriend;

	public MGameOverTournamentEnd menuInterfaceGameOverTournamentEnd;

	[SerializeField]
	private TweenScale m_tweenScaleSpriteHalo;

	[SerializeField]
	private TweenAlpha m_tweenAlphaHaloGameOver;

	[SerializeField]
	private TweenPosition m_tweenPositionGameOver;

	/// <summary>
	/// Current step. onNextButtonPressed reads it to decide which panel to leave and sets the next
	/// value before it shows anything.
	/// </summary>
	private GameOverState gameOverState;

	/// <summary>
	/// Steps run in declaration order. A step whose panel is not needed is passed through in the
	/// same call.
	/// </summary>
	public enum GameOverState
	{
		INIT,
		DEATH_TUTO,
		QUEST_OVER,
		SCORE,
		LEVEL_UP,
		ITEM_UNLOCKED,
		FRIEND_OUTSTRIP
	};

	//
	// Accessors
	//
	public Transform BackgroundTransform
	{
		get
		{
			return this.m_backgroundGameOver;
		}
	}

	public TweenAlpha HaloAlphaTween
	{
		get
		{
			return this.m_tweenAlphaHaloGameOver;
		}
	}

	public TweenPosition PositionTween
	{
		get
		{
			return this.m_tweenPositionGameOver;
		}
	}

	/// <summary>
	/// These flags decide which steps are shown or skipped. showInterface resets them, so values
	/// set before it is called are lost.
	/// </summary>
	bool shouldDisplayDeathTuto;
	bool shouldDisplayLevelUp;
	bool shouldDisplayItemUnlocked;

	/// <summary>
	/// Set by checkPlayersOutstrip when the player passes a leaderboard participant. It gates the
	/// friend-outstrip panel.
	/// </summary>
	private bool m_isGoingToContestScreen;
	private RunResult m_result;

	public override void showInterface()
	{
		// Loaded here and unloaded again in hideInterface.
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.haloBlueBackground.loadTexture();

		ObjectHelper.SetActiveSelf(gameObject, true);
		
		m_tweenPositionGameOver.Reset();
		m_tweenPositionGameOver.Play(true);

		m_tweenAlphaHaloGameOver.Reset();
		m_tweenAlphaHaloGameOver.Play(true);

		StartCoroutine(waitAndDesactivateGameRenderingCoroutine());

		// The state must be INIT before the call below, which uses it as the entry point of the
		// step machine.
		this.gameOverState = GameOverState.INIT;

		if( SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.skipTutos )
		{
			shouldDisplayDeathTuto = false;
		}
		else
		{
			shouldDisplayDeathTuto = menuInterfaceGameOverDeathTutorial.isFirstDeathWithCurrentHero();
		}

		shouldDisplayLevelUp = false;
		shouldDisplayItemUnlocked = false;
		m_isGoingToContestScreen = false;


		// The INIT case shows the death tutorial, or falls straight through to the next step.
		onNextButtonPressed();
	}

	private IEnumerator waitAndDesactivateGameRenderingCoroutine()
	{
		// Gameplay rendering stays on for one second while the screen's tweens start. After that
		// the follow camera is switched off.
		yield return new WaitForSeconds(1f);
		
		ObjectHelper.SetActive(GameManager.CameraFollow.gameObject, false);
		
		// On low-memory devices, the animation and transition atlases are freed once the game is
		// no longer drawn.
		if( ZaltevikTextureManager.IsUsingLowMemoryDevice )
		{
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.animAtlas.unloadTexture();
			
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray( SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.transitionAtlasArray );
		}
	}

	public override void hideInterface()
	{
		base.hideInterface ();

		ObjectHelper.SetActiveChildren(gameObject, false);

		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameBackground.unloadTexture();
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameWheel.unloadTexture();
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.haloBlueBackground.unloadTexture();
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.unloadTexture();
	}

	/// <summary>
	/// Must be called after showInterface, which clears these flags, and before the SCORE step is
	/// passed, since the LEVEL_UP and ITEM_UNLOCKED cases read them. A null item leaves the item
	/// panel off.
	/// </summary>
	public void playerHasLevelUp(object iItemUnlocked)
	{
		shouldDisplayLevelUp = true;

		if( iItemUnlocked != null )
		{
			shouldDisplayItemUnlocked = true;
			menuInterfaceGameOverItemUnlocked.Item = iItemUnlocked;
		}
	}

	//
	// Private methods
	//
	private void checkPlayersOutstrip()
	{
		if( !GameManager.localPlayer.hasServerAccount() )
		{
			return;
		}

		// Reads the rank before and after the update. A smaller number after the update means the
		// player moved up.
		int lastRank = SingletonMonoBehaviour<LeaderboardManager>.Instance.playerLastRank;
		SingletonMonoBehaviour<LeaderboardManager>.Instance.updatePlayerRank();
		int newRank = SingletonMonoBehaviour<LeaderboardManager>.Instance.playerLastRank;

		if( newRank < lastRank )
		{
			int i = 0;
			// Picks the first participant, in list order, whose positive score is below the
			// player's score. Example: player 500 and scores 0, 700, 300 select the 300 entry,
			// because the zero score is skipped.
			while( i < SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants.Count )
			{
				if( GameManager.localPlayer.playerStat.Score > SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[i].Stats.Score &&
				    SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[i].Stats.Score > 0)
				{
					m_isGoingToContestScreen = true;
					menuInterfaceGameOverOutstripFriend.Friend = SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[i];
					break;
				}
				i++;
			}
		}
	}

	//
	// Event handler
	//
	public void onNextButtonPressed()
	{
		// Interactions stay off after each step until something re-enables them, such as
		// onAnimationOver in MGameOverInterface.
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(false);

		switch( gameOverState )
		{
		case GameOverState.INIT:
			gameOverState = GameOverState.DEATH_TUTO;
			ObjectHelper.SetActive(BackgroundTransform.gameObject, true);
			ObjectHelper.SetActive(m_tweenScaleSpriteHalo.gameObject, false);
			if( shouldDisplayDeathTuto )
			{
				menuInterfaceGameOverDeathTutorial.showInterface();
			}
			else
			{
				// The recursive call runs the DEATH_TUTO case in the same frame, so no tutorial
				// panel is shown.
				onNextButtonPressed();
			}
			break;
		
		case GameOverState.DEATH_TUTO:
			if( shouldDisplayDeathTuto ) menuInterfaceGameOverDeathTutorial.hideInterface();

			if( ZaltevikTextureManager.IsUsingLowMemoryDevice )
			{
				// The runner atlases are freed on low-memory devices once the tutorial step is
				// over.
				SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray( SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.runnerAtlasArray );
			}

			ObjectHelper.SetActive(m_tweenScaleSpriteHalo.gameObject, true);
			// Finished missions insert the quest-over panel before the score panel. Either way,
			// the tutorial flag is passed on.
			if( SingletonMonoBehaviour<MissionManager>.Instance.hasFinishedMissions() )
			{
				gameOverState = GameOverState.QUEST_OVER;
				menuInterfaceGameOverQuestOver.showInterfaceQuestOver(shouldDisplayDeathTuto);
			}
			else
			{
				gameOverState = GameOverState.SCORE;
				menuInterfaceGameOverScore.showInterfaceScore(shouldDisplayDeathTuto, m_result);
			}
			break;

		case GameOverState.QUEST_OVER:
			gameOverState = GameOverState.SCORE;
			menuInterfaceGameOverQuestOver.hideInterface();
			// After the quest panel, the score panel is always shown with true, where the earlier
			// path passed the tutorial flag.
			menuInterfaceGameOverScore.showInterfaceScore(true, m_result);
			break;

		case GameOverState.SCORE:
			gameOverState = GameOverState.LEVEL_UP;
			// The rank check runs once, here, so m_isGoingToContestScreen is known before the
			// ITEM_UNLOCKED case reads it.
			checkPlayersOutstrip();
			if( shouldDisplayLevelUp )
			{
				menuInterfaceGameOverScore.hideInterface();
				menuInterfaceGameOverLevelUp.showInterface();
			}
			else
			{
				onNextButtonPressed();
			}
			break;

		case GameOverState.LEVEL_UP:
			gameOverState = GameOverState.ITEM_UNLOCKED;
			if( shouldDisplayItemUnlocked )
			{
				// Hides whichever panel is on screen: the level-up panel if it was shown,
				// otherwise the score panel.
				if( shouldDisplayLevelUp ) { menuInterfaceGameOverLevelUp.hideInterface(); }
				else { menuInterfaceGameOverScore.hideInterface(); }
				menuInterfaceGameOverItemUnlocked.showInterface();
			}
			else
			{
				onNextButtonPressed();
			}
			break;

		case GameOverState.ITEM_UNLOCKED:
			gameOverState = GameOverState.FRIEND_OUTSTRIP;
			if( m_isGoingToContestScreen )
			{
				// Hides every panel that may still be visible before the outstrip panel appears.
				if( shouldDisplayItemUnlocked ) menuInterfaceGameOverItemUnlocked.hideInterface();
				if( shouldDisplayLevelUp ) menuInterfaceGameOverLevelUp.hideInterface();
				menuInterfaceGameOverScore.hideInterface();
				menuInterfaceGameOverOutstripFriend.showInterface();
			}
			else
			{
				onNextButtonPressed();
			}
			break;

		default:
			// Reached from FRIEND_OUTSTRIP, including when the outstrip step was skipped, so this
			// ends the game-over flow.
			SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.TOTAL_COINS, GameManager.localPlayer.wallet.TotalCoins);
			SingletonMonoBehaviour<ApplicationManager>.Instance.goToMenu(MenuConstants.MenuEntryPoint.LEADERBOARD, true);
			break;
		}
	}

	/// <summary>
	/// The stored result is passed to the score panel when a SCORE step shows it, so it must be set
	/// before then.
	/// </summary>
	public void setRunResult( RunResult result )
	{
		m_result = result;
	}
}
