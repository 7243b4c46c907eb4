/*
 * Coin magnet visual: two ring sprites around the runner that fade in on setup, pulse every frame,
 * and fade out or vanish on stop, together with a looping magnet sound. setup subscribes to runner
 * state changes and stop unsubscribes, so each setup needs a matching stop. During a floor
 * transition the rings grow toward a fixed reference diameter and shrink back afterwards.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using Holoville.HOTween.Core;

public class CoinMagnetAnim : MonoBehaviour
{
		const float REFERENCE_DIAMETER = 300f;
		const float FADE_TIME = 0.5f;
		const float FLICKER_OSCILLATION = 5.0f;

		[SerializeField]
		exSprite _outerRing;
		
		[SerializeField]
		exSprite _innerRing;
		
		[SerializeField]
		Transform _animRoot;
		
		float m_bonusScaleTarget = 1.0f;
		float m_currentBonusScale = 1f;
		
		public void setup(float radius)
		{
				// Root scale makes the outer ring's diameter equal 2 * radius; for example, radius
				// 150 with a 100-unit-high sprite gives scale 3.
				float outerRadiusScale = 2f * radius / _outerRing.height;
				_animRoot.transform.localScale = new Vector3(outerRadiusScale, outerRadiusScale, 1);
		
				gameObject.SetActive(true);
				
				startAlphaAnimation(_outerRing, 0f, 1f);
				
				startAlphaAnimation(_innerRing, 0f, 1f);
				
				SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxMagnetLoop, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1.0f);
				
				RunnerStateManager.onStateEnter += onEnterRunnerState;
				RunnerStateManager.onStateExit += onExitRunnerState;
		
				// Only the target is reset; m_currentBonusScale keeps its value and eases from
				// there.
				m_bonusScaleTarget = 1.0f;
		}
		
		void onExitRunnerState(global::brasatia.runner.states.RunnerState irunnerstate, object iparameter)
		{
				switch (irunnerstate.type)
				{
				case global::brasatia.runner.states.RunnerStateType.STATE_AFTER_TRANSITION:
						m_bonusScaleTarget = 1.0f;
						break;
				}
		}

		void onEnterRunnerState(global::brasatia.runner.states.RunnerState irunnerstate, object iparameter)
		{
				switch (irunnerstate.type)
				{
				case global::brasatia.runner.states.RunnerStateType.STATE_BEFORE_TRANSITION:
						// Scales the rings so the outer one spans REFERENCE_DIAMETER; for example,
						// 300 / 100 gives 3.
						m_bonusScaleTarget = REFERENCE_DIAMETER / _outerRing.height;
				break;
				}
		}
		
		void startAlphaAnimation(exSprite sprite, float start, float end, Action onCompleteAction = null)
		{
				// Sets the start alpha at once, then HOTween tweens the color to the end alpha
				// over FADE_TIME.
				Color color = sprite.color;
				color.a = start;
				sprite.color = color;
				color.a = end;
				TweenParms parms = new TweenParms()
									.Prop("color", color);
				if (onCompleteAction != null)
				{
						parms.OnComplete(() => onCompleteAction());
				}
				HOTween.To(sprite, FADE_TIME, parms);
		}

		public void Update()
		{
				// Moves the current scale toward the target at 1 per second, clamping so it never
				// passes the target; going from 1 to 3 takes 2 seconds.
				if (m_currentBonusScale != m_bonusScaleTarget)
				{
						if (m_currentBonusScale < m_bonusScaleTarget)
						{
								m_currentBonusScale += Time.deltaTime;
								if (m_currentBonusScale > m_bonusScaleTarget)
								{
										m_currentBonusScale = m_bonusScaleTarget;
								}
						}
						else
						{
								m_currentBonusScale -= Time.deltaTime;
								if (m_currentBonusScale < m_bonusScaleTarget)
								{
										m_currentBonusScale = m_bonusScaleTarget;
								}
						}
				}

				// Inner ring shrinks from the outer ring's size to zero once per second,
				// restarting at each whole second of Time.time.
				float innerRadius = _outerRing.height / _innerRing.height * (1f - Time.time % 1f);

				innerRadius = innerRadius * m_currentBonusScale;
				_innerRing.transform.localScale = new Vector3(innerRadius, innerRadius, 1f);
				
				// Outer ring flickers by ±FLICKER_OSCILLATION units twice per second, since
				// cos(4πt) has a 0.5 s period.
				float outterRadius = _outerRing.height + FLICKER_OSCILLATION * Mathf.Cos(Time.time * 4f * Mathf.PI);
				float outterScale = outterRadius / _outerRing.height;
				outterScale = outterScale * m_currentBonusScale;
				_outerRing.transform.localScale = new Vector3(outterScale, outterScale, 1f);
		}
		
		public void stop(bool immediate)
		{
				// An immediate stop hides the object at once and cuts the sound. Otherwise both
				// rings fade over FADE_TIME, the object hides when the inner fade completes, and
				// the sound fades over the same time.
				if (immediate)
				{
						gameObject.SetActive(false);
						SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.FxMagnetLoop);
				}
				else
				{
						startAlphaAnimation(_outerRing, 1f, 0f);
						startAlphaAnimation(_innerRing, 1f, 0f, () => gameObject.SetActive(false));
						SingletonMonoBehaviour<AudioManager>.Instance.FadeOut(SoundEventNames.FxMagnetLoop, FADE_TIME, true);
				}
				RunnerStateManager.onStateEnter -= onEnterRunnerState;
				RunnerStateManager.onStateExit -= onExitRunnerState;
		}
}
