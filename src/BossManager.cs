/*
 * Starts and ends the boss encounter from the runner's horizontal position. Game-state events
 * reset the local state. Update then shows the dragon when the runner passes the start position
 * and sends it away once the runner passes the end position.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {
	private enum State
	{
		NONE,
		WAIT_FOR_TRIGGER,
		ONGOING
	}
	
	// Sub-Managers / Controllers
	[SerializeField] private BossDragon m_bossDragon = null;

	private State currentState;


	#region Unity Methods 

	void Start() 
	{
		EventManager.onStateEnter += onStateEnter;
		// The dragon's cumulative attack table is built here, a single time.
		m_bossDragon.init();
	}

	public void onStateEnter(EventManager.GameState iGameState, object iParameter)
	{
		if (iGameState == EventManager.GameState.STATE_INIT || iGameState == EventManager.GameState.STATE_DEAD || iGameState == EventManager.GameState.STATE_FINISH)
		{
			currentState = State.NONE;
		}
		if (iGameState == EventManager.GameState.STATE_PLAY)
		{
			currentState = State.WAIT_FOR_TRIGGER;
		}
	}

	void Update() 
	{
		if (EventManager.GameState.STATE_PLAY != EventManager.CurrentState)
		{
			return;
		}
		// A negative start or end position leaves the boss inactive.
		if (VarManager.Instance.getBossStartingPosition() < 0)
		{
			return;
		}
		if (VarManager.Instance.getBossEndingPosition() < 0)
		{
			return;
		}
		
		switch(currentState)
		{
			case State.WAIT_FOR_TRIGGER:
				if(GameManager.Runner.position.x > VarManager.Instance.getBossStartingPosition())
				{
					m_bossDragon.makeDragonAppear();
					currentState = State.ONGOING;
				}
			break;
			case State.ONGOING:
				if(GameManager.Runner.position.x > VarManager.Instance.getBossEndingPosition())
				{
					m_bossDragon.makeDragonDisappear();
					currentState = State.NONE;
				}
			break;
		}
	}

	#endregion
}
