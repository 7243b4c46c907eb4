/*
 * Three states of the boss dragon's cycle: hidden with its atlas unloaded, flying in from the
 * right, and flying back out after its last shot. Hidden waits until appearance is allowed and the
 * runner is playing, then loads the atlas and switches to fly-in. Fly-in hands over to
 * DragonAttackState after one second. Fly-out waits for the fire animation to end, slides off over
 * one second and returns to hidden. Each switch is a changeState call on the shared BossDragon
 * with a new state object.
 */
using UnityEngine;
using brasatia.game.manager;
using brasatia.boss.dragon;

class DragonFlyInState : DragonState
{
		const float FADE_OFF_TIME = 1f;

		readonly BossDragon m_bossDragon;

		float m_remainingTime = FADE_OFF_TIME;

		/// <summary>
		/// Constructing this state is what starts the appearance.
		/// </summary>
		public DragonFlyInState(BossDragon bossDragon)
		{
				m_bossDragon = bossDragon;
				m_bossDragon.dispatchDragonAppearence();
				m_bossDragon.GetComponent<exSprite>().enabled = true;
				m_bossDragon.FlyingAnimation.Play("dragon_fly_animation");
				SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxDragonHowl, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}

		public void update()
		{
				m_remainingTime -= Time.deltaTime;

				// Clamped to exactly 0 so the equality test below ends the state.
				if (m_remainingTime < 0) 
				{
						m_remainingTime = 0;
				}

				// Slides from +EntryDistance to -EntryDistance around the right screen edge
				// (camera x plus half the virtual width). With EntryDistance 300: remaining 1
				// gives +300, 0.5 gives 0, and 0 gives -300, the x that DragonAttackState then
				// holds.
				float xDelta = m_bossDragon.EntryDistance * (m_remainingTime/FADE_OFF_TIME * 2 - 1);

				Vector3 dragonPos = m_bossDragon.transform.position;

				dragonPos = new Vector3(GameManager.CameraFollow.CameraTransform.position.x + UIManager.VirtualScreenSize.x / 2 + xDelta
											, BlocLayout.BlocY - 100
											, dragonPos.z);

				m_bossDragon.transform.position = dragonPos;

				if (m_remainingTime == 0) 
				{
						m_bossDragon.changeState(new DragonAttackState(m_bossDragon));
				}
		}
}

class DragonHiddenState : DragonState
{
		BossDragon m_bossDragon;

		public DragonHiddenState(BossDragon bossDragon)
		{
				m_bossDragon = bossDragon;

				// Hiding also disables the sprite and unloads the dragon atlas; the atlas is
				// loaded again just before the next fly-in.
				m_bossDragon.gameObject.SetActive(false);
				m_bossDragon.GetComponent<exSprite>().enabled = false;
				
				SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray(SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.dragonAtlasArray);
		}

		public void update()
		{
				bool executionIsPlaying = RunnerStateManager.CurrentState == RunnerStates.Play;

				if (m_bossDragon.AppearanceAllowed && executionIsPlaying)
				{
						SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.loadTextureRessourceArray(SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.dragonAtlasArray);
						
						m_bossDragon.changeState(new DragonFlyInState(m_bossDragon));
				}
		}
}

class DragonFlyOutState : DragonState
{
		const float FADE_OFF_TIME = 1f;

		readonly BossDragon m_bossDragon;

		bool m_hasStoppedFire;
		float m_remainingTime = FADE_OFF_TIME;
		
		public DragonFlyOutState(BossDragon bossDragon)
		{
				m_bossDragon = bossDragon;
		}

		public void update()
		{
				if (!m_hasStoppedFire)
				{
						// Waits for a running fire animation to finish before leaving.
						if (!m_bossDragon.FlyingAnimation.IsPlaying("dragon_fire_animation"))
						{
								m_bossDragon.dispatchDragonDisappearence();
								m_bossDragon.FlyingAnimation.Play("dragon_fly_animation");
								m_hasStoppedFire = true;
						}
				}
				else 
				{
						m_remainingTime -= Time.deltaTime;
						
						if (m_remainingTime < 0) 
						{
								m_remainingTime = 0;
						}
						
						// Mirror of the fly-in: x goes from -EntryDistance to +EntryDistance over
						// one second. Only x is set, so the height reached during the attack is
						// kept.
						float xDelta = m_bossDragon.EntryDistance * ((1 - m_remainingTime/FADE_OFF_TIME)*2 - 1);

						Vector3 pos = m_bossDragon.transform.position;
						pos.x = GameManager.CameraFollow.CameraTransform.position.x + UIManager.VirtualScreenSize.x / 2 + xDelta;

						m_bossDragon.transform.position = pos;

						if (m_remainingTime == 0) 
						{
								m_bossDragon.changeState(new DragonHiddenState(m_bossDragon));
						}
				}
		}
}
