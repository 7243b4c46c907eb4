/*
 * Runs a boss dragon as a small state machine: init starts it in the hidden state, and each
 * LateUpdate hands control to the current state object. That state object can replace itself
 * through changeState or the disappear helpers. The states share the flags AppearanceAllowed,
 * DisappearRequested and EntryDistance with this class, which also alternates the fly sounds and
 * sends arrival and finish statistics events. init must run before LateUpdate, because state stays
 * null until then.
 */
using UnityEngine;

namespace brasatia.boss.dragon
{
	public class BossDragon : BossEntity	
	{
		// Animation consts
		internal const string DragonFlyAnimationName = "dragon_fly_animation";
		internal const string DragonFireAnimationName = "dragon_fire_animation";

		// state machine
		private DragonState state;
		
		[SerializeField]
		internal float firingProbability;
		[SerializeField]
		internal float attackThresholdDistance = 1;
		
		// fly sound alternation
		private int dragonSoundFlambe = 0;
		
		internal exSpriteAnimation FlyingAnimation;
		
		internal bool AppearanceAllowed = false;
		internal bool DisappearRequested = false;
		internal float EntryDistance;
		
		private bool isAppearenceEventSent = false;

		public void Awake()
		{
			// The object starts inactive, and canAppear(true) is the only shown call that
			// activates it again.
			gameObject.SetActive(false);
		}
		
		public override void init()
		{
			this.state = new DragonHiddenState(this);
			this.isAppearenceEventSent = false;
			this.FlyingAnimation = base.GetComponent<exSpriteAnimation>();
			// The entry distance is half the sprite width plus a margin of 20, so a width of 100
			// gives 70.
			this.EntryDistance = base.GetComponent<exSprite>().width * 0.5f + 20;
		}
		
		public override void reset()
		{
			endDragonDisapparition();
		}
		
		public override void canAppear(bool allowed)
		{
			this.AppearanceAllowed = allowed;
			// Refusing appearance only clears the flag and does not deactivate the object.
			if (allowed)
			{
				this.DisappearRequested = false;
				gameObject.SetActive(true);
			}
		}
		
		public override void requestDisappear()
		{
			this.DisappearRequested = true;
		}
		
		public override void loadResources()
		{
			SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.loadTextureRessourceArray(SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.dragonAtlasArray);
		}
	
		private void LateUpdate()
		{
			// A zero time scale freezes the current state instead of advancing it.
			if (Time.timeScale == 0)
			{
				return;
			}
			this.state.update();
		}
		
		internal void updateFlyingSound()
		{			
			// A fly sound starts only on frame 0 of the fly animation while neither fly sound is
			// playing, so the two fly sounds never overlap.
			if (this.FlyingAnimation.IsPlaying(DragonFlyAnimationName) && this.FlyingAnimation.GetCurFrameIndex() == 0 
			    && !SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.FxDragonFly1)			    
			    && !SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.FxDragonFly2))
                SingletonMonoBehaviour<AudioManager>.Instance.Play(getNextFlySoundName(), AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		
		// Boss specific methods
		internal void makeDragonDisappear()
		{
			// The pending request is consumed once the fly-out state takes over.
			this.state = new DragonFlyOutState(this);
			this.DisappearRequested = false;
		}
		
		internal void dispatchDragonAppearence()
		{
			
			// Only init clears this flag, so arrival is reported once per init however often this
			// is called.
			if (!this.isAppearenceEventSent)
			{
				SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.DRAGON_ARRIVING, 1);
				this.isAppearenceEventSent = true;
			}
		}

        internal void dispatchDragonDisappearence()
        {
            SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.DRAGON_FINISHED, 1);
        }
		
		private void endDragonDisapparition()
		{
			this.state = new DragonHiddenState(this);
			this.DisappearRequested = false;
		}
                
		private string getNextFlySoundName()
		{
			// The counter toggles between 0 and 1. The first call moves it from 0 to 1 and returns
			// FxDragonFly2, and the next moves it back to 0 and returns FxDragonFly1.
			this.dragonSoundFlambe = ( this.dragonSoundFlambe + 1 ) % 2;
			switch(this.dragonSoundFlambe) {
				case 1:
				return SoundEventNames.FxDragonFly2;
				default:
				return SoundEventNames.FxDragonFly1;
			}
		}
		
		internal void changeState(DragonState state)
		{
			this.state = state;
		}
	}
}
