/*
 * Attack phase of the boss dragon. Each frame it holds x at a fixed offset from the right screen
 * edge and eases its height toward the runner. Meanwhile it cycles through three steps: following
 * the runner's height, waiting for the fire animation's release frame to launch a pooled fireball,
 * and waiting for that animation to end. Leaving the play state sends the dragon to
 * DragonFlyOutState.
 */
using UnityEngine;
using brasatia.game.manager;
using brasatia.boss.dragon;

class DragonAttackState : DragonState
{
		enum AttackState
		{
				ADJUST_HEIGHT,
				PREPARE_SHOT,
				FIRING
		}

		AttackState m_attackState;

		BossDragon m_bossDragon;

		float m_currentDragonPositionY;

		public DragonAttackState(BossDragon bossDragon)
		{
				m_bossDragon = bossDragon;
		}

		public void update()
		{
				bool executionIsPlaying = RunnerStateManager.CurrentState == RunnerStates.Play;

				if (!executionIsPlaying)
				{
						m_bossDragon.changeState(new DragonFlyOutState(m_bossDragon));
						return;
				}
				
				switch (m_attackState)
				{
						case AttackState.ADJUST_HEIGHT: adjustHeightUpdate(); break;
						case AttackState.PREPARE_SHOT: prepareShotUpdate(); break;
						case AttackState.FIRING: firingUpdate(); break;
				}
				
				updateDragonPosition();
				
				// The flying sound is not updated during a shot.
				if (m_attackState != AttackState.FIRING)
						m_bossDragon.updateFlyingSound();
		}
		
		void adjustHeightUpdate()
		{
				if (m_bossDragon.DisappearRequested || isRunnerDyingOrGoingToDie())
				{
						m_bossDragon.makeDragonDisappear();
						return;
				}
				
				// Records the runner's height as the target that updateDragonPosition eases
				// toward.
				m_currentDragonPositionY = GameManager.Runner.position.y;

				// Rolled on every frame the runner is in range; with firingProbability 5, each
				// such frame has a 5% chance to start a shot.
				if (isRunnerInRange() && shouldShoot())
				{
						m_attackState = AttackState.PREPARE_SHOT;
						m_bossDragon.FlyingAnimation.Stop();
						m_bossDragon.FlyingAnimation.Play("dragon_fire_animation");
				}
		}
		
		void prepareShotUpdate()
		{
				// The fireball is launched when the fire animation shows frame index 5.
				if (m_bossDragon.FlyingAnimation.GetCurFrameIndex() == 5)
				{
						Transform fireballInstance = SingletonMonoBehaviour<PoolManager>.Instance.getInstance("DragonFireball");
						
						// Spawned 200 units toward negative x from the dragon and sent at 400
						// units per second along -x, with its up axis along the velocity and a
						// spin about z.
						fireballInstance.position = m_bossDragon.transform.position + new Vector3(-200, 20, -30);
						
						Rigidbody rigidBody = fireballInstance.rigidbody;
						
						rigidBody.velocity = new Vector3(-400, 0, 0);
						
						fireballInstance.transform.up = rigidBody.velocity.normalized;
						
						rigidBody.angularVelocity = new Vector3(0, 0, -10);
						
						m_attackState = AttackState.FIRING;
						
						SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxDragonFire, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
				}
		}
		
		void firingUpdate()
		{
				bool dragonFinishFiring = !m_bossDragon.FlyingAnimation.IsPlaying ("dragon_fire_animation");
				
				if (dragonFinishFiring)
				{
						m_attackState = AttackState.ADJUST_HEIGHT;
						m_bossDragon.FlyingAnimation.Stop();
						m_bossDragon.FlyingAnimation.Play("dragon_fly_animation");
				}
		}

		bool isRunnerInRange()
		{
				// The +75 matches the -75 in updateDragonPosition, where the dragon settles with
				// its origin 75 units below the runner, so a dragon that has caught up reads as
				// distance 0.
				float distance = Mathf.Abs(GameManager.Runner.position.y - (m_bossDragon.transform.position.y + 75f));
				return distance < m_bossDragon.attackThresholdDistance;
		}

		bool shouldShoot()
		{
				// firingProbability is a percentage: Random.value lies in [0, 1] and is scaled to
				// [0, 100].
				return UnityEngine.Random.value * 100 < m_bossDragon.firingProbability;
		}

		static bool isRunnerDyingOrGoingToDie() 
		{
				return RunnerStateManager.CurrentState == RunnerStates.Dead || 
						RunnerStateManager.CurrentState == RunnerStates.Finish;
		}

		void updateDragonPosition()
		{
				Vector3 position = m_bossDragon.transform.position;
				// x is written straight to the transform, matching where the fly-in ends. Only y
				// goes through iTween.MoveUpdate, easing toward the runner's height minus 75 with
				// a 3 second time.
				position.x = GameManager.CameraFollow.CameraTransform.position.x + UIManager.VirtualScreenSize.x / 2 - m_bossDragon.EntryDistance;
				m_bossDragon.transform.position = position;
				position.y = m_currentDragonPositionY; 	
				iTween.MoveUpdate(m_bossDragon.gameObject, iTween.Hash("position", position + (new Vector3(0, -75)), "time", 3f));
		}
}
