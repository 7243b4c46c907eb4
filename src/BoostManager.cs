/*
 * Decides which boost each spawned pickup carries, tracks the boost effects the runner has
 * collected, and drops them once they end. Pickups arrive through entity groups whose name starts
 * with "Boost". Each pickup gets a random effect, and that effect only joins the active list and
 * reaches the runner when the pickup is hit. Update polls every active effect and removes the ones
 * that are no longer active, and runner death clears everything at once. Only one pickup is
 * tracked at a time through currentBoostScript, and its hit and missed handlers are detached once
 * either fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using brasatia.game.manager;
using brasatia.runner.states;

public class BoostManager : SingletonMonoBehaviour<BoostManager>
{
		/// <summary>
		/// Per-level tables that the create methods index with the player's boost levels; each
		/// table needs an entry for every level a player can reach.
		/// </summary>
		[SerializeField]
		float[] _coinMagnetRadius;
		
		[SerializeField]
		float[] _coinMagnetDuration;
	
		[SerializeField]
		float[] _shieldDuration;
		
		[SerializeField]
		float[] _fastForwardDistance;
		
		[SerializeField]
		float[] _feverModeDuration;
		
		BoostScript currentBoostScript;
		
		[SerializeField]
		bool _useCoinMagnet;
		
		[SerializeField]
		bool _useShield;
		
		[SerializeField]
		bool _useFastForward;
		
		[SerializeField]
		bool _useFeverMode;
		
		/// <summary>
		/// Effect chosen when the tracked pickup spawned; it waits here until that pickup is hit,
		/// then addBoost moves it into the active list.
		/// </summary>
		BoostEffect currentBoostEffect;
		
		/// <summary>
		/// types, objectsEnability and the factory array in getRandomBoost share one order, so an
		/// index x names the same boost kind in all three.
		/// </summary>
		Type[] types = new[] {typeof(CoinMagnetEffect), typeof(FastForwardEffect), typeof(FeverModeEffect), typeof(ShieldEffect) };
		
		List<BoostEffect> m_activeEffects = new List<BoostEffect>();
		
		bool[] objectsEnability { get { return new[] { _useCoinMagnet, _useFastForward, _useFeverMode, _useShield }; } }
		
		/// <summary>
		/// Factory picked last time; getRandomBoost leaves it out so the same kind is not offered
		/// twice in a row while another kind is available.
		/// </summary>
		Func<BoostEffect> lastBoostFactory;
		
		public void Start()
		{
				EntityIntervalSystem.onEntityGroupInstanciated += onEntityGroupInstanciated;
		
				RunnerStateManager.onStateEnter += onRunnerStateEnter;
		}
		
		void onRunnerStateEnter(RunnerState iRunnerState, object iParameter)
		{
				switch (iRunnerState.type)
				{
				case RunnerStateType.STATE_DEAD:
						reset();
						break;
				}
		}
		
		public void Update()
		{
				removeFinishedBoosts();
		}
		
		void removeFinishedBoosts()
		{
				IEnumerable<BoostEffect> boostEffectsToRemove = m_activeEffects.Where(x => !x.isActive());
		
				// ToArray snapshots the lazy query, because disableBoost removes from
				// m_activeEffects and changing a List while it is being enumerated throws.
				foreach (var boostEffect in boostEffectsToRemove.ToArray())
				{
						disableBoost(boostEffect, false);
				}
		}
		
		void onEntityGroupInstanciated(EntityGroupParameters entityGroup)
		{
				if (entityGroup.name.StartsWith("Boost"))
				{
						entityGroup.onObjectInstanciated += onBoostObjectInstanciated;
				}
		}
		
		void onBoostObjectInstanciated(Transform obj)
		{
				BoostScript boostScript = obj.GetComponent<BoostScript>();
		
				if (boostScript != null)
				{
						// A second pickup that appears while one is still tracked is hidden before
						// any handler is attached, so its missed event does not reach this class.
						if (hasBoostTriggerVisible())
						{
								boostScript.disable();
								return;
						}
				
						currentBoostEffect = getRandomBoost();
		
						// null means no kind is left to offer, for example when every enabled kind
						// is already active.
						if (currentBoostEffect == null)
						{
								boostScript.disable();
								return;
						}
				
						// Only one visible pickup is tracked; a newer one is hidden while the
						// older one is still visible.
						currentBoostScript = boostScript;
				
						boostScript.setBoostType(currentBoostEffect);
				
						boostScript.onHit += onBoostEffectHit;
						boostScript.onMissed += onBoostEffectMissed;
				}
		}
		
		void onBoostEffectHit()
		{
				addBoost();
				cleanVisibleBoostScript();		
		}
		
		void addBoost()
		{
				m_activeEffects.Add(currentBoostEffect);
				RunnerSingleton.Instance.ActiveRunner.activateBoostEffect(currentBoostEffect);
		}
		
		BoostEffect getRandomBoost()
		{
				var factories = new Func<BoostEffect>[] {createCoinMagnet, createFastForward, createFeverMode, createProtectionShield };
		
				// Keeps the indices whose kind is enabled in the inspector and not already among
				// the active effects.
				var currentBoostFactories = Enumerable.Range(0, factories.Length)
															.Where(x => objectsEnability[x]
															&& !hasActiveBoost(types[x]))
																	.Select(x => factories[x])
																		.ToList();
		
				// Example: magnet active, all kinds enabled, last pick fever mode. The candidates
				// are fast forward, fever mode and shield; fever mode is dropped, so the pick is
				// between fast forward and shield. A single candidate is kept even if it repeats.
				// Delegates compare equal when they wrap the same method on the same target, so a
				// fresh method-group delegate matches the stored one.
				var unduplicatedFactories = currentBoostFactories.Count() == 1 ? currentBoostFactories : currentBoostFactories.Where(x => x != lastBoostFactory);
		
				var boosts = unduplicatedFactories.ToArray();
				
				if(boosts.Length == 0)
				{
						return null;
				}
				
				// Random.Range with int arguments excludes the upper bound, so every index of
				// boosts can be drawn.
				var s = boosts[UnityEngine.Random.Range(0, boosts.Length)];
				
				lastBoostFactory = s;
				
				return s();
		}
		
		BoostEffect createFeverMode()
		{
				// The player's level is used directly as an array index.
				int indexLogicLevel = GameManager.localPlayer.boostLevels.FeverModeLevel;
		
				return new FeverModeEffect(_feverModeDuration[indexLogicLevel]);
		}
		
		BoostEffect createFastForward()
		{
				int indexLogicLevel = GameManager.localPlayer.boostLevels.FastForwardLevel;
				
				return new FastForwardEffect(_fastForwardDistance[indexLogicLevel]);
		}
		
		BoostEffect createProtectionShield()
		{
				int indexLogicLevel = GameManager.localPlayer.boostLevels.ProtectionLevel;
				
				return new ShieldEffect(_shieldDuration[indexLogicLevel]);
		}
		
		BoostEffect createCoinMagnet()
		{
				int indexLogicLevel = GameManager.localPlayer.boostLevels.CoinMagnetLevel;
				
				return new CoinMagnetEffect(_coinMagnetRadius[indexLogicLevel], _coinMagnetDuration[indexLogicLevel]);
		}

		
		void disableBoost(BoostEffect effect, bool immediate)
		{
				// immediate goes on to the runner's visual: false from the cleanup in Update, true
				// from reset.
				m_activeEffects.Remove(effect);
				RunnerSingleton.Instance.ActiveRunner.disableBoostVisual(effect, immediate);
		}
		
		void onBoostEffectMissed()
		{
				cleanVisibleBoostScript();
		}
		
		void cleanVisibleBoostScript()
		{
				if (currentBoostScript != null)
				{
						currentBoostScript.onHit -= onBoostEffectHit;
						currentBoostScript.onMissed -= onBoostEffectMissed;
						currentBoostScript = null;
				}
		}
		
		bool hasActiveBoost(Type boostType)
		{
				return m_activeEffects.Exists(x => x.GetType() == boostType);
		}
		
		bool hasBoostTriggerVisible()
		{
				return currentBoostScript != null;
		}
		
		bool hasActiveNonTransferableBoostEffect()
		{
				foreach (var boost in m_activeEffects)
						if (!boost.isTransferableToAnotherFloor())
								return true;
				
				return false;
		}
		
		/// <summary>
		/// True while a pickup is on screen or any active effect reports it cannot move to another
		/// floor (fast forward and fever mode in this document).
		/// </summary>
		public bool hasNonFloorTransferableBoost()
		{
				return hasBoostTriggerVisible() || hasActiveNonTransferableBoostEffect();
		} 
		
		public void reset()
		{
				// Walks backwards because disableBoost removes the entry at the current index.
				for (int boostIndex = m_activeEffects.Count - 1; boostIndex >= 0; boostIndex--)
				{
						disableBoost(m_activeEffects[boostIndex], true);
				}
				if (currentBoostScript != null)
				{
						cleanVisibleBoostScript();
				}
		}
}
