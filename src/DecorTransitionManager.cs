using UnityEngine;

/// <summary>
/// The section between two floors: it lays the transition decor from the current bloc, moves the
/// layout one screen up or down (BlocLayout.blocIndex holds the direction, +1 up or -1 down) and
/// arms the jump triggers. It announces its end once the runner reaches it, so the next floor is
/// laid behind it, and leaves the screen with its last bloc.
/// </summary>
[AddComponentMenu("BrasaTia/Decors/Decor Transition Manager")]
public class DecorTransitionManager : DecorSection
{
	public TransitionDecor transitionDecor;

	private FloorLevel m_from;
	private FloorLevel m_to;
	private float m_startX;
	private float m_endX;
	private TransitionJumpElement[] m_startElements = new TransitionJumpElement[0];
	private TransitionJumpElement[] m_endElements = new TransitionJumpElement[0];
	private bool m_isEndComingSent = true;

	public void setup(FloorLevel from, FloorLevel to)
	{
		m_from = from;
		m_to = to;
	}

	public override void prepare(DecorSection previousSection)
	{
		// The levels are declared bottom to top, so the difference is +1 going up and -1 going down.
		int direction = (int)m_to - (int)m_from;
		transitionDecor.init();
		m_startX = BlocLayout.CurrentBloc.LeftBorder;
		m_startElements = transitionDecor.setupStart(direction);
		BlocLayout.blocIndex = direction;
		BlocLayout.BlocY += direction * UIManager.VirtualScreenSize.y;
		m_endElements = transitionDecor.setupEnd(direction);
		m_endX = BlocLayout.BlocX;
		setElementsActive(true);
		m_isEndComingSent = false;
		SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.registerPassedVisiblePoint(m_endX, dispatchOnBecomeInvisible);
	}

	private void Update()
	{
		if (!m_isEndComingSent && GameManager.Runner.position.x > m_startX)
		{
			m_isEndComingSent = true;
			dispatchEndComing();
		}
	}

	/// <summary>
	/// Triggers are switched off and on again, so each one arms its collider in OnEnable.
	/// </summary>
	private void setElementsActive(bool active)
	{
		foreach (TransitionJumpElement element in m_startElements)
		{
			ObjectHelper.SetActive(element.gameObject, active);
		}
		foreach (TransitionJumpElement element in m_endElements)
		{
			ObjectHelper.SetActive(element.gameObject, active);
		}
	}

	public override void clear()
	{
		SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.unregisterPassedVisiblePoint(m_endX, dispatchOnBecomeInvisible);
		setElementsActive(false);
		m_isEndComingSent = true;
	}

	/// <summary>
	/// Where the new floor level starts: the left border of the transition's last bloc.
	/// </summary>
	public override float getStartX()
	{
		return transitionDecor.getLeft();
	}
}
