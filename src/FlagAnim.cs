/*
 * Plays the attached sprite animation's default clip when the object is enabled, after waiting
 * delay seconds if delay is nonzero, and stops it on disable.
 */
using System.Collections;
using UnityEngine;

public class FlagAnim : MonoBehaviour
{
	public float delay;

	private exSpriteAnimation _exSpriteAnimation;

	private void Awake()
	{
		_exSpriteAnimation = GetComponent<exSpriteAnimation>();
	}

	private void OnEnable()
	{
		// Only an exact zero skips the coroutine and plays in the same frame.
		if (delay == 0f)
		{
			_exSpriteAnimation.PlayDefault();
		}
		else
		{
			StartCoroutine(waitAndPlayCoroutine());
		}
	}

	private IEnumerator waitAndPlayCoroutine()
	{
		yield return new WaitForSeconds(delay);
		_exSpriteAnimation.PlayDefault();
	}

	private void OnDisable()
	{
		_exSpriteAnimation.Stop();
	}
}
