/*
 * Each frame forces the sprite's alpha to the serialized value, writing and committing only when
 * the two differ.
 */
using UnityEngine;

public class UpdateEx2dAlpha : MonoBehaviour
{
	[SerializeField]
	private float mAnimAbleAlpha = 1f;

	private exSprite _sprite;

	private void Start()
	{
		_sprite = GetComponent<exSprite>();
	}

	private void Update()
	{
		if (_sprite != null && mAnimAbleAlpha != _sprite.color.a)
		{
			Color color = _sprite.color;
			color.a = mAnimAbleAlpha;
			_sprite.color = color;
			_sprite.Commit();
		}
	}
}
