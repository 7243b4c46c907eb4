using UnityEngine;
using brasatia.runner.states;
using brasatia.statistics.core;

/// <summary>
/// Sits on the runner. Measures the run's distance in meters from where the runner first enters
/// Play after being enabled (the end of the walk-in) and sends each gained meter as DISTANCE.
/// The value stays readable after the run, until the runner is enabled for the next one.
/// </summary>
public class CoveredDistanceComputer : MonoBehaviour
{
	public static int Distance { get; private set; }

	private bool isMeasuring;
	private float startX;

	private void OnEnable()
	{
		Distance = 0;
		isMeasuring = false;
		RunnerStateManager.onStateEnter += onStateEnter;
	}

	private void OnDisable()
	{
		RunnerStateManager.onStateEnter -= onStateEnter;
	}

	private void onStateEnter(RunnerState iRunnerState, object iParameter)
	{
		if (iRunnerState == RunnerStates.Init)
		{
			Distance = 0;
			isMeasuring = false;
		}
		else if (iRunnerState == RunnerStates.Play && !isMeasuring)
		{
			isMeasuring = true;
			startX = transform.position.x;
		}
	}

	private void LateUpdate()
	{
		if (!isMeasuring)
		{
			return;
		}
		int distance = (int)DistanceConverter.DistancePixelsToMeters(transform.position.x - startX);
		if (distance > Distance)
		{
			SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.DISTANCE, distance - Distance);
			Distance = distance;
		}
	}
}
