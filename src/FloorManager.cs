/*
 * Runs one game floor as a state machine keyed on the runner's x position. prepare picks a decor,
 * lays out its start and end gates and a random floor length. Update then walks the floor through
 * the start gate, obstacles, a trailing margin, an optional timed boss and the end gate, and
 * finally raises OnGateEndPassed. A cannon blast from RunnerStateManager suspends the current
 * state and restores it on the next runner state change. clear removes the prepare subscription
 * and resets the decor and boss. resetFloorRandom must run before the first prepare so the decor
 * pick list exists.
 */
using UnityEngine;
using System.Collections.Generic;
using brasatia.boss;
using brasatia.runner.states;
using brasatia.statistics.core;

public class FloorManager : DecorSection
{
	// FIELDS =================================================================
	public delegate void GateEndPassed();
	/// <summary>
	/// Raised from Update once the runner passes the end gate's right border; it is static, so it
	/// fires for whichever floor instance is running.
	/// </summary>
	public static event GateEndPassed OnGateEndPassed;
	
	/// <summary>
	/// Added to the larger of the runner's x and the entity group end when a margin starts; e.g.
	/// runner at 9000 and group end at 9500 give a margin end of 11500.
	/// </summary>
	private const float threshold = 2000;
	/// <summary>
	/// Seconds: a boss only starts if its drawn duration exceeds this, and it may only appear while
	/// more than this remains.
	/// </summary>
	private const float cBossStartDelay = 3f;

	public FloorLevel floorNumber;
	public DecorComponent[] decorArray;
	public int decorMinWidth;
	public int decorMaxWidth;
	public float bossDurationMin;
	public float bossDurationMax;
	[SerializeField] private BossEntity _boss;
	
	private float m_bossDuration;
	/// <summary>
	/// Decor index kept out of the pick list for the next floor; -1 after resetFloorRandom means
	/// none.
	/// </summary>
	private int m_lastRandomIndex;
	private List<int> m_randomList;

	private float _floorTotalWidth;
	private float _floorStartX;
	private float _floorEndX;
	private float _marginEndX;

	private DecorComponent m_currentDecor;

	private State m_state;
	private State m_stateBeforeCanon;
	
	/// <summary>
	/// Manual pause flag; canGenerateObstacles also requires the OBSTACLES or CANON state.
	/// </summary>
	private bool m_canGenerateObstacles = true;
	
	/// <summary>
	/// Right end of the latest entity group, set from outside; startMargin never ends the margin
	/// before this point plus threshold.
	/// </summary>
	private float m_entityGroupEnd;
	
	// PROPERTIES =============================================================
	public float FloorWidth
	{
		get { return _floorTotalWidth; }
	}

	public float FloorStartX
	{
		get { return _floorStartX; }
	}

	private float getFloorStartingPosition()
	{
		return m_currentDecor.getStartingPosition();
	}

	public DecorComponent CurrentDecor
	{
		get { return m_currentDecor; }
	}
	
	// PROPERTIES =============================================================
	public void stopObstacleGeneration()
	{
		m_canGenerateObstacles = false;
	}

	public void resumeObstacleGeneration()
	{
		m_canGenerateObstacles = true;
	}

    public bool canGenerateObstacles()
    {
        return m_canGenerateObstacles && (m_state == State.OBSTACLES || m_state == State.CANON);
    }
	
	public void setEntityGroupEnd(float end)
	{
		m_entityGroupEnd = end;
	}

	// METHODS ================================================================
	private void chooseDecor(bool iIsFirstFloor)
	{
		// Avoids repeating the previous floor's decor: the last index is kept out of m_randomList
		// and put back after the new pick. Example: the first floor took 0, leaving [1,2]; drawing
		// 2 re-adds 0 to give [1,2,0], then removing 2 leaves [1,0]. The first floor, and every
		// floor on low memory devices unless this is LEVEL_MIDDLE, uses index 0.
		int index = 0;
		if (!iIsFirstFloor)
		{
            // Forcing tutorial level = middle for low memory devices.
            if (!ZaltevikTextureManager.IsUsingLowMemoryDevice || floorNumber == FloorLevel.LEVEL_MIDDLE)
            {
                index = m_randomList[Random.Range(0, m_randomList.Count)];
                if (m_lastRandomIndex != -1)
                {
                    m_randomList.Add(m_lastRandomIndex);
                }
            }
		}
		m_lastRandomIndex = index;
		m_randomList.Remove(index);
		m_currentDecor = decorArray[index];
	}

	private void startFloor(bool iIsFirstSection)
	{
		// Select current floor
		chooseDecor(iIsFirstSection);

		// Adjust start gate position
		if (!iIsFirstSection)
		{
			m_currentDecor.startGate.updateBloc();
		}
		else
		{
			// First floor: x is set half the gate width left of the cursor the intro left in
			// BlocLayout.BlocX. Borders are then refreshed because RightBorder triggers OBSTACLES
			// and is returned by getStartX.
			DiagnosticsHelper.SetGameObjectPositionX(m_currentDecor.startGate.bloc.gameObject, BlocLayout.BlocX - m_currentDecor.startGate.bloc.Width*0.5f) ;
			m_currentDecor.startGate.bloc.updateBlocBorders();
		}

		// Calculate random floor width
		_floorStartX = getFloorStartingPosition();

		// Integer Random.Range excludes the max, so the width is decorMinWidth to decorMaxWidth -
		// 1 meters before conversion.
		int rndwidth = Random.Range(decorMinWidth, decorMaxWidth);
		_floorTotalWidth = DistanceConverter.DistanceMetersToPixels(rndwidth);

		// Debug feature: make really small floors to speed up boss testing
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isDecorWidthSmall)
		{
			_floorTotalWidth *= 0.02f;
		}

		// The end gate must be further than the game floor
		BlocLayout.PlaceBloc(m_currentDecor.endGate.bloc, getFloorStartingPosition() + _floorTotalWidth + UIManager.VirtualScreenSize.x * 1.5f);

		// PlaceBloc above sets the end gate's left edge one and a half virtual screens past
		// _floorEndX; e.g. start 0, width 5000 and screen 1000 give 6500. PlaceBloc also activates
		// it, so it is hidden afterwards.
		m_currentDecor.endGate.bloc.hide();
		m_currentDecor.loadDecor();

		// Calculate floor end position
		_floorEndX = getFloorStartingPosition() + _floorTotalWidth;

		// Calculate boss lifetime
		m_bossDuration = Random.Range(bossDurationMin, bossDurationMax);

		// Instantiate all prefabs
		m_currentDecor.startIntantiation(getFloorStartingPosition());

		// The floor is laid out; Update now waits for the runner to clear the start gate.
		setState(State.BEFORE_START_GATE);
	}

	private void endFloor()
	{
		// Return all instantiated objects to their poolings
		m_currentDecor.endFloor();

		// Tell obstacles we're coming to the end
		dispatchEndComing();

        // The end gate's left edge plus its marching offset is registered so
        // dispatchOnBecomeInvisible runs once the camera passes it.
        float endEdge = m_currentDecor.endGate.bloc.LeftBorder + m_currentDecor.endGate.marchingOffsetEnd;
		SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.registerPassedVisiblePoint(endEdge, dispatchOnBecomeInvisible);

		// BeforeTransition is one of the runner states that still lets Update run, so the end gate
		// check keeps working.
		RunnerStateManager.SetState(RunnerStates.BeforeTransition);

		// Swith status
		setState(State.BEFORE_END_GATE);
	}

	private void reset()
	{
		// Disabling the component stops Update; the decor's parallax and content are reset before
		// the reference is dropped.
		enabled = false;
		m_canGenerateObstacles = true;

		if (m_currentDecor != null)
		{
			m_currentDecor.resetParallax();
			m_currentDecor.reset();
			m_currentDecor = null;
		}
	}

	public void resetFloorRandom()
	{
		// Rebuilds the pick list with every decor index; with no last index, the next pick puts
		// nothing back.
		m_lastRandomIndex = -1;

		// randomlist creation	
		m_randomList = new List<int>();
		for (int i = 0; i < decorArray.Length; i++)
		{
			m_randomList.Add(i);
		}
	}

	private void Update()
	{
		// Floor logic only advances in these four runner states; in any other runner state it is
		// frozen.
		if(RunnerStateManager.CurrentState != RunnerStates.Play
			&& RunnerStateManager.CurrentState != RunnerStates.Intro
			&& RunnerStateManager.CurrentState != RunnerStates.BeforeTransition
			&& RunnerStateManager.CurrentState != RunnerStates.AfterTransition)
		{
			return;
		}

		switch (m_state)
		{
			case State.BEFORE_START_GATE:
				{
					if (GameManager.Runner.position.x > m_currentDecor.startGate.bloc.RightBorder)
					{
						RunnerStateManager.SetState(RunnerStates.Play);
						SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.STAGE_ENTERED, CurrentDecor.stage, 1);
						setState(State.OBSTACLES);
					}
				} break;
			case State.OBSTACLES:
				{
					// The floor end is deferred while a boost that cannot carry across floors is
					// active.
					if (GameManager.Runner.position.x > _floorEndX && !SingletonMonoBehaviour<BoostManager>.Instance.hasNonFloorTransferableBoost())
					{
						startMargin();
					}
				} break;

			case State.MARGIN:
				{
					if (GameManager.Runner.position.x > _marginEndX)
					{
						// m_bossDuration is only drawn in startFloor, so after a boss it is
						// negative and the next margin ends the floor; a boss thus runs at most
						// once per floor.
						if (m_bossDuration > 0 && SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areBossEnabled)
						{
							startBoss();
						}
						else
						{
							endFloor();
						}
					}
				} break;

			case State.BOSS:
				{
					// Counts down in seconds. The boss may appear only while more than
					// cBossStartDelay remains and the runner is in Play; e.g. a 10 s draw allows
					// about 7 s, then below zero a fresh margin starts.
					m_bossDuration -= Time.deltaTime;

					bool isRunning = RunnerStateManager.CurrentState == RunnerStates.Play;
					_boss.canAppear(m_bossDuration > FloorManager.cBossStartDelay && isRunning);

					if (m_bossDuration < 0)
					{
						startMargin();
					}
				} break;

			case State.BEFORE_END_GATE:
				{
					if (GameManager.Runner.position.x > m_currentDecor.endGate.bloc.RightBorder)
					{
						OnGateEndPassed();

						setState(State.AFTER_END_GATE);
					}
				} break;
		}
	}

	private void setState(State state)
	{
		// Any transition out of BOSS, including to CANON, withdraws the boss first.
		if( m_state == State.BOSS )
		{
			_boss.canAppear(false);
			_boss.requestDisappear();
		}
		m_state = state;
	}

	private void startBoss()
	{
		// A draw of 3 s or less skips the boss and ends the floor right away.
		if (m_bossDuration > cBossStartDelay)
		{
			setState(State.BOSS);
			_boss.canAppear(true);
		}
		else
		{
			endFloor();
		}
	}
	private void startMargin()
	{
		_marginEndX = Mathf.Max(GameManager.Runner.position.x, m_entityGroupEnd) + threshold;
		setState(State.MARGIN);
	}


	public override void prepare( DecorSection previousSection )
	{
		_floorTotalWidth = 0;
		// Going through setState to NONE first withdraws a boss left in a BOSS state.
		setState(State.NONE);
		// An IntroDecor predecessor marks the first floor, which uses decor 0 and aligns its start
		// gate to the layout cursor.
		startFloor(previousSection is IntroDecor); //Determines if this is the first floor
		BlocLayout.activeFloor = this;
		if( _boss != null )
		{
			_boss.init();
		}

		// Hooking timeline specific states to floor section
		RunnerStateManager.onStateEnter += onRunnerStateEnter;
	}

	private void onRunnerStateEnter( RunnerState iRunnerState, object iParameter )
	{
		// A cannon blast saves the current state and switches to CANON, during which obstacle
		// generation stays allowed. The next other runner state restores the saved state, except
		// that a saved MARGIN is restarted from the runner's current x.
		if( iRunnerState == RunnerStates.CanonBlast )
		{
			// Save the current state before CANON
			m_stateBeforeCanon = m_state;
			setState(State.CANON);
		}
		else if( m_state == State.CANON )
		{	
			/* This should only happen when the player was respawned after
			 *  being killed by the CANON. When he gets hit by the CANON,
			 *  the state stays CANON.
			 */
			if(m_stateBeforeCanon == State.MARGIN)
				startMargin(); // Skip MARGIN and BOSS states
			else
				setState(m_stateBeforeCanon);
		}
	}

	public override void clear()
	{
		// Undoes the subscription made in prepare; each prepare needs a matching clear or the
		// handler is attached more than once.
		RunnerStateManager.onStateEnter -= onRunnerStateEnter;
		reset();

		if( _boss != null )
		{
			_boss.reset();
		}
	}

	public override float getStartX()
	{
		// The same border that moves the floor from BEFORE_START_GATE to OBSTACLES.
		return m_currentDecor.startGate.bloc.RightBorder;
	}

	public void loadBossAtlasIfNecessary()
	{
		if( _boss != null )
		{
			_boss.loadResources();
		}
	}

	private enum State
	{
		NONE = 0,
		BEFORE_START_GATE = 1,
		OBSTACLES = 2,
		BOSS = 3,
		BEFORE_END_GATE = 4,
		AFTER_END_GATE = 5,
		CANON = 6,
		MARGIN = 7,
	}
}
