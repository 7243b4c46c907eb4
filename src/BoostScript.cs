/*
 * Boost pickup that spawns at a random height, bobs up and down and shows the sprite of the effect
 * it carries. It raises a hit event when the runner touches it during play, and a missed event
 * when it is disabled without being taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using brasatia.game.manager;
using brasatia.runner.states;

public class BoostScript : HitOrMissEntity 
{
		[SerializeField]
		float _motionPeriod;
		
		[SerializeField]
		float _motionAmplitude;
		
		[SerializeField]
		float _minHeight;
		
		[SerializeField]
		float _maxHeight;
		
		float m_height;
		
		bool m_acquired;
		
		/// <summary>
		/// Atlas sprite name for each effect type; setBoostType throws KeyNotFoundException for a
		/// type not listed here.
		/// </summary>
		static Dictionary<Type, String> m_changeSpriteMap;
		
		static BoostScript()
		{
				m_changeSpriteMap = new Dictionary<Type, string>();
				
				m_changeSpriteMap[typeof(CoinMagnetEffect)] = "bonus_box_magnet";
				m_changeSpriteMap[typeof(FastForwardEffect)] = "bonus_box_boot";
				m_changeSpriteMap[typeof(FeverModeEffect)] = "bonus_box_crown";
				m_changeSpriteMap[typeof(ShieldEffect)] = "bonus_box_shield";
				
		}
		
		void OnEnable()
		{
				GetComponent<HitZone>().enabled = true;//Need this because runner is slow to update his animations (doesn't update when flying)
				m_acquired = false;
				
				// Base height is drawn between _minHeight and _maxHeight above BlocLayout.BlocY,
				// and Update oscillates around it.
				m_height = UnityEngine.Random.Range(_minHeight, _maxHeight) + BlocLayout.BlocY; 
				
				GetComponent<Shape>().updatePosition();
				
				DiagnosticsHelper.SetGameObjectPositionY(transform, m_height);
		}
		
		void OnDisable()
		{
				// An acquired pickup reports only its hit, never a miss, because m_acquired is set
				// before fireHitEvent.
				if (!m_acquired)
				{
						fireMissedEvent();
				}
		}
		
		public void Update()
		{
				// Cosine bob: y moves over m_height ± _motionAmplitude with one full cycle every
				// _motionPeriod seconds. For example, period 2 and amplitude 10 give ±10 units
				// every 2 s.
				DiagnosticsHelper.SetGameObjectPositionY(transform, m_height + _motionAmplitude * Mathf.Cos(Time.time * 2f * Mathf.PI / _motionPeriod));
				
				GetComponent<Shape>().updatePosition();
		}
		
		public void OnRunnerTriggerEnter()
		{
				// Ignores repeated triggers and any touch outside the play state.
				if (m_acquired || RunnerStateManager.CurrentState.type != RunnerStateType.STATE_PLAY)
				{
						return;
				}
				
				renderer.enabled = false;
				GetComponent<HitZone>().enabled = false;
				
				m_acquired = true;
		
				fireHitEvent();
				
				// the renderer is modified a second time because of a strange bug
				renderer.enabled = false;
		}
		
		public void setBoostType(BoostEffect boostEffect)
		{
				exSprite spr = GetComponent<exSprite>();
				
				int spriteIndex = spr.atlas.GetIndexByName(m_changeSpriteMap[boostEffect.GetType()]);
				
				// GetIndexByName returns -1 when the name is missing, and the current sprite is
				// then left unchanged.
				if (spriteIndex != -1)
						spr.SetSprite(spr.atlas, spriteIndex, false);
		}
		
		public void disable()
		{
				gameObject.SetActive(false);
		}
}
