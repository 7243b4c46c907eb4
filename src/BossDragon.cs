/*
 * Drives a single boss that lives in the level, flies along with the camera, spits fireballs and
 * leaves again. init caches references and turns the attack weights into a cumulative table.
 * makeDragonAppear activates the object and starts an iTween value tween, whose callbacks move the
 * state from appearing to attacking. LateUpdate pins the dragon's x to the camera's right edge
 * plus m_padding and bobs it toward the runner's height. When it gets close enough, it rolls an
 * attack that holds the fire state until the spit animation ends. makeDragonDisappear tweens
 * m_padding back out, then deactivates the object and unloads the dragon atlas.
 */
using UnityEngine;
using System.Collections;
using brasatia.statistics.core;

/// <summary>
/// Class Boss Dragon. This is not a prefab. 
/// The dragon is part of the in-game level. 
/// It is displaced as one single object. In order to keep performance stable, an instance is kept sleeping, 
/// and awakened when it is time for the boss to attack. 
/// </summary>

public class BossDragon : MonoBehaviour {
	
	// Constants
	#region constants
	private const string m_flyAnimationName = "dragon_fly_animation";
	private const string m_spitFireAnimationName = "dragon_fire_animation";
	
	#endregion
	
	// Enumeration
	#region enumerations
	
	public enum DragonState
	{
		STATE_NONE,
		STATE_APPEARRING,
		STATE_ATTACKING,
		STATE_FIRE,
		STATE_DISAPPEARING,
	}
	
	private enum DragonAttackMode
	{
		NONE,
		FIREBALL,
		MULTIPLE_FIREBALLS,
	}
	
	#endregion
	
	// Attributes
	#region attributes
	
	public 	float 			m_attackThresholdDistance = 1;
	public 	DragonState 	currentDragonState;
	/// <summary>
	/// Attack weights indexed by DragonAttackMode value (0 NONE, 1 FIREBALL, 2 MULTIPLE_FIREBALLS);
	/// init rewrites them in place as cumulative fractions that end at 1.
	/// </summary>
	public 	float[] 		m_dragonAttacksProba;
	public 	GameObject 		m_fireBallPrefab;
	
	protected 	int 			m_currentSoundInSoundArray = 0;
	
	// refs
	
	private Transform 			m_trans;
	
	// intern attributes
	
	private 	float 			m_padding;
	private 	float 			m_halfScreenWidthInWorldSpace;
	/// <summary>
	/// Half the sprite width plus a 20-unit margin, e.g. a 300-wide sprite gives 170; used as the
	/// tween range, so at +170 the sprite sits fully beyond the screen edge.
	/// </summary>
	private 	float 			m_dragonHalfWidth;
	private 	bool 			m_hasLaunchedFireball;
	private	 	float 			m_currentTimeFire;
	private 	bool			m_hasGoneToPosition;
	
	private 	exSpriteAnimation 	m_animationComponent;
	
	private 	DragonAttackMode 	m_currentAttackMode;

	#endregion
	
	// Bosses functions 
	#region dragon
	
	/// <summary>
	/// Init specific for the dragon and its properties.
	/// </summary>
	public void init()
	{
		// Called once, from BossManager.Start; a second call would accumulate the already
		// cumulative weights again.
		m_trans = transform;
		m_animationComponent = GetComponent<exSpriteAnimation>();
		m_halfScreenWidthInWorldSpace = UIManager.VirtualScreenSize.x * 0.5f;
		
		exSprite sp = GetComponent<exSprite>();
		m_dragonHalfWidth= sp.width * 0.5f + 20;
		
		// Prefix sums then normalization, e.g. weights {1,1,2} become {1,2,4} and then
		// {0.25,0.5,1}. An empty array leaves nothing to normalize and makes every roll return
		// NONE.
		float total = 0;
		for(int i = 0; i < m_dragonAttacksProba.Length; i++) 
		{
			total += m_dragonAttacksProba[i];
			m_dragonAttacksProba[i] = total;
		}
		for(int i = 0; i < m_dragonAttacksProba.Length; i++) 
		{
			m_dragonAttacksProba[i] /= total;
		}
	}
	
	public void makeDragonAppear()
	{	
		// Loads the dragon textures before the object is shown; endDragonDisapparition unloads the
		// same array.
		ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.dragonAtlasArray);
		m_trans.SetGameObjectLocalPositionX(GameManager.CameraFollow.CachedTransform.position.x + m_halfScreenWidthInWorldSpace - m_dragonHalfWidth);
		m_trans.SetGameObjectLocalPositionY(GameManager.Runner.position.y);
		m_padding = m_dragonHalfWidth;
		// Tweens m_padding from +halfWidth to -halfWidth over 2 s, sliding the dragon in from
		// beyond the right edge. iTween invokes the callbacks by method name, so renaming those
		// methods disconnects them without any compile error.
		iTween.ValueTo(gameObject, iTween.Hash("from", m_dragonHalfWidth, "to", -m_dragonHalfWidth, "time", 2f, "easetype", 
			iTween.EaseType.easeOutExpo, 
			"onStart", "startDragonApparition",
			"onUpdate", "updateDragonApparition", 
			"onComplete", "endDragonApparition"));
		gameObject.SetActive(true);
		m_hasLaunchedFireball = false;
		// Starting at 0 makes the first fly sound WIND, since getNextFlySoundName increments
		// before choosing.
		m_currentSoundInSoundArray = 0;
	}
	
	private void startDragonApparition()
	{
		currentDragonState = DragonState.STATE_APPEARRING;
		m_animationComponent.Play(m_flyAnimationName);
		AudioManager.Instance.Play(SoundName.SOUND_ELDRAGON_APPEARING, AudioManager.AudioClipMode.NORMAL, 
		                           AudioManager.AudioClipType.SOUND, 1);
	}
	
	private void updateDragonApparition(float iPadding)
	{
		m_padding = iPadding;
	}

	private void endDragonApparition()
	{
		currentDragonState = DragonState.STATE_ATTACKING;
	}
	
	/// <summary>
	/// Returns the first mode whose cumulative bound exceeds a uniform roll; with {0.25,0.5,1} a
	/// roll of 0.6 gives index 2, MULTIPLE_FIREBALLS. A roll not below any bound yields NONE.
	/// </summary>
	private DragonAttackMode randomSelectAttack()
	{
		float attack = Random.value;
		for(int index = 0; index < m_dragonAttacksProba.Length; index++)
		{
			if(attack < m_dragonAttacksProba[index])
				return (DragonAttackMode)index;
		}
		return DragonAttackMode.NONE;
	}
	
	/// <summary>
	/// NONE changes nothing, so the state stays ATTACKING and a new roll happens on the next frame
	/// the runner is still in range.
	/// </summary>
	private void launchAttack(DragonAttackMode iMode)
	{
		m_currentAttackMode = iMode;
		switch(iMode)
		{
		case DragonAttackMode.NONE:
			break;
		case DragonAttackMode.FIREBALL:
			currentDragonState = DragonState.STATE_FIRE;
			m_animationComponent.Stop();
			StopAllCoroutines();
			m_animationComponent.Play(m_spitFireAnimationName);
			m_hasLaunchedFireball = false;
			break;
		case DragonAttackMode.MULTIPLE_FIREBALLS:
			currentDragonState = DragonState.STATE_FIRE;
			m_hasLaunchedFireball = false;
			m_hasGoneToPosition = false;
			break;
		default:
			break;
		}
	}
	
	void LateUpdate() 
	{
		// Does nothing while the time scale is zero, so neither position nor state advances during
		// a pause.
		if (Time.timeScale == 0)
		{
			return;
		}
		
		m_trans.SetGameObjectLocalPositionX(GameManager.CameraFollow.CachedTransform.position.x + m_halfScreenWidthInWorldSpace + m_padding);
		
		// On death or finish the dragon starts leaving; the DISAPPEARING check keeps later frames
		// from calling it again.
		if((EventManager.GameState.STATE_DEAD == EventManager.CurrentState || EventManager.GameState.STATE_FINISH == EventManager.CurrentState) 
		   && currentDragonState != DragonState.STATE_DISAPPEARING)
		{
			makeDragonDisappear();
			return;
		}


		Vector3 pos = m_trans.position;
		pos.y = GameManager.Runner.position.y;
		
		// Fly motion
		if(currentDragonState == DragonState.STATE_NONE
			|| currentDragonState == DragonState.STATE_APPEARRING
			|| currentDragonState == DragonState.STATE_ATTACKING)
		{
			// Eases the dragon toward 75 units below the runner's height; this bobbing is not
			// applied in STATE_FIRE.
			iTween.MoveUpdate(gameObject, iTween.Hash("position", (pos + ((75) * Vector3.down)), "time", 3f, "easeType", iTween.EaseType.easeInOutElastic));
		}
		
		// While flying, we test to see if we can make it attack
		if(currentDragonState == DragonState.STATE_ATTACKING)
		{
			// Distance from that target height, so an attack is rolled only once the dragon has
			// nearly caught up with it.
			float dif = Mathf.Abs(GameManager.Runner.position.y - (transform.position.y + (75)));
			if(dif < m_attackThresholdDistance)
			{
				launchAttack(randomSelectAttack());
			}
			// Fly sounds start only on frame 0 of the fly animation and only while neither fly
			// sound is playing, so they alternate without overlapping.
			if(m_animationComponent.IsPlaying(m_flyAnimationName) 
				&& m_animationComponent.GetCurFrameIndex() == 0 
			   &&!AudioManager.Instance.IsPlaying(SoundName.SOUND_ELDRAGON_FIRE) 
			   && !AudioManager.Instance.IsPlaying(SoundName.SOUND_ELDRAGON_WIND))
			{
				AudioManager.Instance.Play(getNextFlySoundName(), AudioManager.AudioClipMode.NORMAL, 
				                           AudioManager.AudioClipType.SOUND, 1);
			}
		}

		// While spitting fire
		if(currentDragonState == DragonState.STATE_FIRE)
		{
			switch(m_currentAttackMode)
			{
			case DragonAttackMode.FIREBALL:
				// Once the spit animation has finished, return to flying, which re-enables bobbing
				// and attack rolls.
				if(!m_animationComponent.IsPlaying(m_spitFireAnimationName))
				{
					currentDragonState = DragonState.STATE_ATTACKING;
					m_animationComponent.Stop();
					m_animationComponent.Play(m_flyAnimationName);
				}
				else if(!m_hasLaunchedFireball 
					&&  m_animationComponent.GetCurFrameIndex() == 5)
				{
					// Fires once, on frame 5 of the spit animation: a pooled fireball placed 200
					// units left of the dragon, travelling left at 400 units/s and spinning, with
					// its up axis along its motion.
					Transform fireball = PoolManager.Instance.instantiate("DragonFireball");
					fireball.position = transform.position + new Vector3(-200, 20, -30);
					Rigidbody fireballBody = fireball.rigidbody;
					fireballBody.velocity = new Vector3(-400, 0, 0);
					fireball.transform.up = fireballBody.velocity.normalized;
					fireballBody.angularVelocity = new Vector3 (0, 0, -10);
					m_hasLaunchedFireball = true;
					AudioManager.Instance.Play(SoundName.SOUND_FIREBALL, AudioManager.AudioClipMode.NORMAL, 
					                           AudioManager.AudioClipType.SOUND, 1);
				}
				break;
			case DragonAttackMode.MULTIPLE_FIREBALLS:
				// First phase: steer toward the hoop height, and once within 10 units of it, start
				// spitting.
				if(!m_hasGoneToPosition)
				{	
					if(Mathf.Abs(transform.position.y - VarManager.HoopHeight) < 10)
					{
						m_animationComponent.Stop();
						StopAllCoroutines();
						m_animationComponent.Play(m_spitFireAnimationName);
						m_hasLaunchedFireball = false;
						m_hasGoneToPosition = true;
					}
					Vector3 curpos = transform.position;
					curpos.y = VarManager.HoopHeight;
					iTween.MoveUpdate(gameObject, iTween.Hash("position", curpos, "time", 3f, "easetype", 
					                                          iTween.EaseType.easeInOutElastic,
					                                          "onComplete", "endDragonMoveToCenter"));
				}
				else if(!m_animationComponent.IsPlaying(m_spitFireAnimationName))
				{
					currentDragonState = DragonState.STATE_ATTACKING;
					m_animationComponent.Stop();
					m_animationComponent.Play(m_flyAnimationName);
				}
				else if(!m_hasLaunchedFireball 
				        &&  m_animationComponent.GetCurFrameIndex() == 5)
				{
					Transform risingFireball = PoolManager.Instance.instantiate("DragonFireball");
					risingFireball.position = transform.position + new Vector3(-700, 20, 0);
					Rigidbody risingBody = risingFireball.rigidbody;
					// Two shots from the same point: one rising steeply (direction (-1,15) at
					// speed 600) and one falling (direction (-2,-3) at speed 400).
					risingBody.velocity = (600) * new Vector3(-1,15,0).normalized;
					risingFireball.transform.up = risingBody.velocity.normalized;
					risingBody.angularVelocity = new Vector3 (0, 0, -10);
					
					Transform fallingFireball = PoolManager.Instance.instantiate("DragonFireball");
					fallingFireball.position = transform.position + new Vector3(-700, 20, 0);
					Rigidbody fallingBody = fallingFireball.rigidbody;
					fallingBody.velocity = (400) * new Vector3(-2,-3,0).normalized;
					fallingFireball.transform.up = fallingBody.velocity.normalized;
					fallingBody.angularVelocity = new Vector3 (0, 0, -10);
					
					m_hasLaunchedFireball = true;
					AudioManager.Instance.Play(SoundName.SOUND_FIREBALL, AudioManager.AudioClipMode.NORMAL, 
					                           AudioManager.AudioClipType.SOUND, 1);
				}
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Called by BossManager when the runner passes the end position, and by LateUpdate on death or
	/// finish.
	/// </summary>
	public void makeDragonDisappear()
	{	
		currentDragonState = DragonState.STATE_DISAPPEARING;
		StartCoroutine(makeDragonDisappearCoroutine());	
	}
	
	private IEnumerator makeDragonDisappearCoroutine()
	{
		// Lets a spit animation already in progress play out before the dragon leaves.
		while(m_animationComponent.IsPlaying(m_spitFireAnimationName))
		{
			yield return null;
		}
		StatisticsEventHookBehaviour.Instance.dispatchEvent(
			StatisticsEventType.DRAGON_FINISHED, 
			1);
		// Mirror of the appear tween: m_padding goes from -halfWidth to +halfWidth over 1.5 s,
		// sliding the dragon back off the right edge.
		iTween.ValueTo(gameObject, iTween.Hash("from", -m_dragonHalfWidth, "to", m_dragonHalfWidth, "time", 1.5f, "easetype", 
			iTween.EaseType.easeInExpo, 
			"onStart", "startDragonDisapparition",
			"onUpdate", "updateDragonDisapparition", 
			"onComplete", "endDragonDisapparition"));
	}
	
	
	private void startDragonDisapparition()
	{
		StopAllCoroutines();
	}
	
	private void updateDragonDisapparition(float iPadding)
	{
		m_padding = iPadding;
	}
	
	public void endDragonDisapparition()
	{
		// Deactivation also stops LateUpdate, so the dragon stays idle until the next
		// makeDragonAppear.
		gameObject.SetActive(false);
		ZaltevikTextureManager.Instance.unloadTextureRessourceArray(ZaltevikTextureManager.Instance.dragonAtlasArray);
	}
	
	protected string getNextFlySoundName()
	{
		// Toggles between 1 and 0 before choosing, so after a reset to 0 the calls return WIND,
		// FIRE, WIND, and so on.
		m_currentSoundInSoundArray = (m_currentSoundInSoundArray + 1) % 2;
		switch (m_currentSoundInSoundArray)
		{
			case 0:
				return SoundName.SOUND_ELDRAGON_FIRE;
			case 1:
				return SoundName.SOUND_ELDRAGON_WIND;
		}
		return SoundName.SOUND_ELDRAGON_FIRE;
	} 
	#endregion
}
