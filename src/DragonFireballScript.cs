/*
 * Dragon fireball that returns itself to the "DragonFireball" pool two seconds after being
 * enabled. It calls the runner's kill on contact during play and plays a burning sound when kill
 * returns true.
 */
using UnityEngine;
using System.Collections;

using brasatia.game.manager;
using brasatia.statistics.mission.missions.description;

public class DragonFireballScript : MonoBehaviour 
{
		[SerializeField]
		ParticleEmitter _particleEmitter;
		
		void OnEnable()
		{
				// Emission is switched off here and turned back on in the first Update.
				_particleEmitter.emit = false;
				StartCoroutine(waitBeforeDestroyCoroutine());	
		}
		
		IEnumerator waitBeforeDestroyCoroutine()
		{
				yield return new WaitForSeconds(2f);
				SingletonMonoBehaviour<PoolManager>.Instance.desactivate("DragonFireball", GetComponent<PoolObjectScript>());
		}
		
		void OnRunnerTriggerEnter()
		{
				if (RunnerStateManager.CurrentState != RunnerStates.Play)
						return;
		
				if (SingletonMonoBehaviour<RunnerSingleton>.Instance.kill(EnemyObject.FIREBALL))
				{
						SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerBurning, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
				}
		}
		
		public void Update()
		{
				if (!_particleEmitter.emit)
				{
						_particleEmitter.emit = true;
						// Pre-simulating 0.5 s makes the particles show up already spread out
						// instead of starting empty.
						_particleEmitter.Simulate(0.5f);
				}
		}
}
