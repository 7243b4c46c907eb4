/*
 * Holds the current game state in static fields and broadcasts each change to subscribers.
 * SetState notifies exit handlers, then enter handlers, and stores the new state only afterwards.
 */
using UnityEngine;

/// <summary>
/// Manager in charge of state<->event broadcast to all objects. 
/// </summary>
public class EventManager : MonoBehaviour 
{
	public enum GameState
	{
		STATE_INIT,
		STATE_PLAY,
		STATE_INTRO,
		STATE_BEFORE_TRANSITION,
		STATE_TRANSITION,
		STATE_AFTER_TRANSITION,
		STATE_DEAD,
		STATE_INVINCIBLE,
		STATE_FINISH,
		STATE_RESURRECTION,
		STATE_CANONBLAST,
		STATE_HEADSTART,
		STATE_RUN_FINISHED,
	}

	/// <summary>
	/// Enables the transition log messages.
	/// </summary>
	static private bool _debug = false;

	static private GameState _currentGameState;
	public delegate void OnStateAction(GameState iGameState, object iParameter);

	static private event OnStateAction _onStateEnter;
	static public event OnStateAction onStateEnter
	{
		add { _onStateEnter += value; }
		remove { _onStateEnter -= value; }
	}
	
	static private event OnStateAction _onStateExit;
	static public event OnStateAction onStateExit
	{
		add { _onStateExit += value; }
		remove { _onStateExit -= value; }
	}
	
	// Getter / Setter
	static public GameState CurrentState
	{
		get
		{
			return _currentGameState;
		}
	}
	
	static public void SetState(GameState iGameState)
	{
		SetState(iGameState, null);
	}
	
	static public void SetState(GameState iGameState, object iParameter)
	{
		// Setting the current state again is ignored, except STATE_INIT, which can be re-entered
		// to run its enter handlers again.
		if ((CurrentState == iGameState)
		    && (CurrentState != GameState.STATE_INIT))
		{
			if (_debug)
			{
				Debug.Log("We did not set the game event to : " + iGameState + " because it is already this event !");
			}
			return;
		}

		if (_onStateExit != null)
		{		
			if (_debug)
			{
				Debug.Log("-- Exit :\t\t" + CurrentState + " - " + iParameter + " --");
			}
			
			// Exit handlers receive the old state together with the parameter passed for the new
			// one.
			_onStateExit(_currentGameState, iParameter);
		}
		
		if (_onStateEnter != null)
		{
			if (_debug)
			{
				Debug.Log("-- Enter :\t" + iGameState + " - " + iParameter + " --");
			}
			
			// CurrentState still returns the previous state while these handlers run.
			_onStateEnter(iGameState, iParameter);
		}

		_currentGameState = iGameState;
	}
}
