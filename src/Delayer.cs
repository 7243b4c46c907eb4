/*
 * Runs an action once after a delay counted down by frame time, and skips frames while paused.
 * create attaches it as a component to a GameObject, and it removes itself after firing.
 */
using System;
using UnityEngine;

public class Delayer : PausableMonoBehaviour
{
	private Action _action;
	private float _remainingTime;
	private bool _isPaused;
	private bool _isDone;
	
	public void Update()
	{
		if (_isPaused)
		{
			return;
		}
		
		_remainingTime -= Time.deltaTime;
		// It fires on the first frame the remaining time goes below zero, so a duration of 0 fires
		// on the first Update.
		if (_remainingTime < 0f)
		{
			_action();
			Destroy(this);
			// Destroy is deferred to the end of the frame, so this flag is still set.
			_isDone = true;
		}
	}
	
	public static Delayer create(GameObject owner, Action action, float duration)
	{
		Delayer delayer = owner.AddComponent<Delayer>();
		delayer._action = action;
		delayer._remainingTime = duration;
		return delayer;
	}
	
	public override void onPause()
	{
		_isPaused = true;
	}
	
	public override void onResume()
	{
		_isPaused = false;
	}
	
	public void cancel()
	{
		// Removes the component without running the action, and isDone stays false.
		Destroy(this);
	}
	
	public bool isDone()
	{
		return _isDone;
	}
}
