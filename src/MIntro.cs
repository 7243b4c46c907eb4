/*
 * Intro overlay. Cinematic bars either tween in or are snapped to their tween start. While the
 * ready-go flag is set, Update waits for the runner to pass the intro gate, then shows GO once.
 * Hiding reverses the bars only if they were used.
 */
using UnityEngine;

public class MIntro : MInterface
{
	//Members
	[SerializeField]
	private TweenPosition m_tweenPositionBarTop;
	
	[SerializeField]
	private TweenPosition m_tweenPositionBarBottom;

	private const float SHOW_UI_DISTANCE_THRESHOLD = 70;
	private const float TWEEN_TIME = 0.4f;

	private bool showReadyGOUI;
	private bool _isUsingCinemaBorders;
	
	//Public methods

	public void showInterface( bool showReadyGo, bool useCinematicBorders )
	{
		base.showInterface();
		
		if( useCinematicBorders )
		{
			m_tweenPositionBarTop.Play( true );
			m_tweenPositionBarBottom.Play( true );
		}
		else
		{
			// Sampling at 0 places the bars at their tween start without animating them.
			m_tweenPositionBarTop.Sample( 0f, true );
			m_tweenPositionBarBottom.Sample( 0f, true );
		}
		
		_isUsingCinemaBorders = useCinematicBorders;
		showReadyGOUI = showReadyGo;
	}
	
	//
	// Update
	//
	public void Update()
	{
		if( !showReadyGOUI )
		{
			return;
		}

		float pos = SingletonMonoBehaviour<LevelManager>.Instance.IntroSection.getRightOfGatePositionX();

		// Once the runner's x exceeds the gate's right x, GO is shown and the flag is cleared, so
		// it fires once per showInterface.
		if( SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.x > pos)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuCountDown.showGO();
			showReadyGOUI = false;
		}
	}

	public override void hideInterface()
	{
		if( _isUsingCinemaBorders )
		{
			// Bars are reversed only when they were played in, matching the choice made in
			// showInterface.
			m_tweenPositionBarTop.Play( false );
			m_tweenPositionBarBottom.Play( false );
		}
	}
}
