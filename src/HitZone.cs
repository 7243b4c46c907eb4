/*
 * Registers every Shape on its GameObject with the runner collision detector when enabled and
 * removes them when disabled. The _isEnabled flag stops a repeated OnEnable from adding them
 * twice, and any exception during removal is swallowed.
 */
using System;
using UnityEngine;

[AddComponentMenu("BrasaTia/Hitzone")]
public class HitZone : MonoBehaviour
{
	private bool _isEnabled;

	public void OnEnable ()
	{
		if(_isEnabled){
			return;
		}
		
		_isEnabled = true;
		Shape[] shapes = this.GetComponents<Shape>();
		foreach (Shape shape in shapes)
		{
			RunnerCollisionDetector.Instance.addHitZone(shape);	
		}
	}

	public void OnDisable ()
	{
		try
		{
			_isEnabled = false;
			Shape[] shapes = this.GetComponents<Shape>();
			foreach (Shape shape in shapes)
			{
				RunnerCollisionDetector.Instance.removeHitZone(shape);	
			}
		}
		catch(Exception)
		{
			// Ignore
		}
	}
}
