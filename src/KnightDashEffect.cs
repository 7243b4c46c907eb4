/*
 * Animates the knight's dash aura: each frame it jitters the rotation randomly and pulses the
 * sprite scale between mMinimumScale and its starting scale. The pulse restarts from full size
 * each time the object is enabled. updateVanity swaps the sprite to match the knight's selected
 * costume.
 */
using System;
using brasatia.model;
using UnityEngine;

public class KnightDashEffect : MonoBehaviour {
	private enum ExpandingMode {
		RETRACTING,
		EXPANDING
	}
	
	public float mSpeed = 1;
	public Vector2 mMinimumScale;
	
	private ExpandingMode _mode;

	private Vector2 _maximumScale;
	private float _amplitude;
	private Vector3 _initialEulerAngles;
	private exSprite _exSprite;
	private Transform _transform;
	
	private void Awake() {
		_exSprite = GetComponent<exSprite>();
		_transform = transform;
		_mode = ExpandingMode.RETRACTING;
		// The sprite's scale at load time becomes the top of the pulse.
		_maximumScale = _exSprite.scale;
		_amplitude = 1;
		_initialEulerAngles = _transform.localRotation.eulerAngles;
	}
	
	private void OnEnable() {
		_mode = ExpandingMode.RETRACTING;
		_amplitude = 1;
		_exSprite.scale = _maximumScale;
	}

	public void updateVanity() {
		// set avatar texture
		String[] vanityNames = new string[]{ "blue", "red", "gold" };
		int knightVanity = HeroRegistry.Instance.KnightData.SelectedVanity.CostumeId;
		// CostumeId indexes the name array directly: 0 selects blue, 1 red and 2 gold, matching
		// the knight's three costumes.
		int atlasId = _exSprite.atlas.GetIndexByName("sprite_knight_dash_" + vanityNames[knightVanity]);
		_exSprite.SetSprite(_exSprite.atlas, atlasId, false);
	}
	
	private void Update() {
		// randomly rotating the aura to give some movement
		Vector3 randomRotationVector = _initialEulerAngles;
		randomRotationVector.z += UnityEngine.Random.Range(-10f, 10f);
		_transform.localRotation = Quaternion.Euler(randomRotationVector);

		// The amplitude moves back and forth between 0 and 1 at mSpeed per second; at mSpeed 1 one
		// shrink takes one second.
		switch (_mode) {
		case ExpandingMode.RETRACTING:
			_amplitude -= mSpeed * Time.deltaTime;
			if (_amplitude < 0) {
				_amplitude = 0;
				_mode = ExpandingMode.EXPANDING;
			}
			break;
		case ExpandingMode.EXPANDING:
			_amplitude += mSpeed * Time.deltaTime;
			if (_amplitude > 1) {
				_amplitude = 1;
				_mode = ExpandingMode.RETRACTING;
			}
			break;
		}
		
		_exSprite.scale = Vector3.Lerp(mMinimumScale, _maximumScale, _amplitude);
	}
}
