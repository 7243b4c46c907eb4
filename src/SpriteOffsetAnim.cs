/*
 * Offsets the object every frame from its starting local position. The x and y amounts are indexed
 * by the animation's current frame, and the object either snaps to the target or eases toward it.
 */
using UnityEngine;

public class SpriteOffsetAnim : MonoBehaviour
{
	public int[] frameOffsetX;

	public int[] frameOffsetY;

	public bool useLerp;

	private Transform _transform;

	private Vector3 _initialPosition;

	private exSpriteAnimation _anim;

	private void Awake()
	{
		_transform = base.transform;
		_initialPosition = _transform.localPosition;
		_anim = GetComponent<exSpriteAnimation>();
	}

	private void Update()
	{
		// Both arrays need an entry for every frame index, or the lookup throws.
		Vector3 vector = _initialPosition + new Vector3(frameOffsetX[_anim.GetCurFrameIndex()], frameOffsetY[_anim.GetCurFrameIndex()], 0f);
		if (useLerp)
		{
			// Covers 10 × deltaTime of the remaining gap per frame, about 17% at 60 fps.
			_transform.localPosition = Vector3.Lerp(_transform.localPosition, vector, 10f * Time.deltaTime);
		}
		else
		{
			_transform.localPosition = vector;
		}
	}
}
