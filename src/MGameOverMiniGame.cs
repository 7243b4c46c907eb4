/*
 * Runs the end-of-run prize wheel as a small state machine that Update drives. The wheel spins
 * freely in ROTATING. Pressing Stop draws a weighted random sector, aims an interpolator at that
 * sector's middle plus some extra turns, and switches to SLOWING. When the interpolator finishes,
 * the state becomes STOPPED and displayGain shows the prize, raises onPrizeWon and may post a
 * share. A 2-second coroutine then hides the result, restores the buttons and raises
 * onPrizeDisplayDone, after which restartWheel can spin again. Cashing tokens in takes the same
 * popup-and-coroutine path without stopping the wheel. Entry and exit use a position tween, and
 * the actual hide waits for the reverse tween to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brasatia.statistics.core;
using System.Globalization;

public partial class MGameOverMiniGame : MInterface
{
    #region Constants

    private const float WOODEN_ARROW_PROBABILITY = 100.0f / 12.0f;

    #endregion

    #region Editor parameters

	/// <summary>
	/// Added only to the wheel's own rotation in Update and not to the supports or the sector
	/// angles, so it shifts the drawing without changing which gain is picked.
	/// </summary>
	[SerializeField] private float			m_wheelOffsetAngle = -3.0f;
    [SerializeField] private Transform m_transformWheel = null;
    [SerializeField] private UISprite m_spriteButtonStop = null;
    [SerializeField] private BoxCollider m_buttonStopCollider = null;
    [SerializeField] private BoxCollider m_buttonCashCollider = null;
    [SerializeField] private BoxCollider m_buttonHelpCollider = null;
    [SerializeField] private Transform m_stopLabelContainer = null;
    [SerializeField] private UISprite m_spriteWheelSupportSmall = null;
    [SerializeField] private UISprite m_spriteWheelSupportBig = null;
    /// <summary>
    /// Degrees per second while ROTATING; also handed to the stopping interpolator as its starting
    /// speed.
    /// </summary>
    public float m_wheelSpeed = 360.0f;
    /// <summary>
    /// Minimum travel in full turns before stopping; onStopButtonClicked adds this many turns to
    /// the target until the distance ahead reaches it.
    /// </summary>
    public float m_nbTurnBeforeStopping = 1.0f;
    public float m_timeForStopping = 2.0f;
    [SerializeField] private UILabel m_labelJetonCount = null;


    [SerializeField]
    private WinPanel m_winPanel = null;

    [SerializeField]
    private BoxCollider m_dummyCollider = null;

	[SerializeField]
	private TweenPosition m_tweenPosition = null;

	[SerializeField]
	private TweenPosition m_tweenPositionPriceList = null;

    #endregion

    #region External events

    public event System.Action<WheelGainId> onPrizeWon;
    public event System.Action onPrizeDisplayDone;
    public event System.Action onCashTokens;

    #endregion

    #region Local logic

    private enum WheelState
    {
        ROTATING,
        SLOWING,
        STOPPED
    }

    private List<SectorRange> m_sectorList = new List<SectorRange>();
    /// <summary>
    /// Chosen when Stop is pressed and read by displayGain once the wheel has stopped.
    /// </summary>
    private WheelGainEntry m_gain;
    private Transform m_transformSupportSmall;
    private Transform m_transformSupportBig;
    private WheelState m_wheelState;
    /// <summary>
    /// Degrees; stays below 360 while ROTATING but can exceed 360 after SLOWING until restartWheel
    /// folds it back.
    /// </summary>
    private float m_wheelAngle;
    /// <summary>
    /// Exists only during SLOWING; created in onStopButtonClicked and set to null by Update when it
    /// finishes.
    /// </summary>
    private CubicAngleInterpolator m_integrator;
    private int m_tokenCount;
    /// <summary>
    /// Rest position of the Stop label, saved in Awake; Stop shifts the label down 10 units and
    /// restartWheel puts it back.
    /// </summary>
    private Vector3 m_stopLabelPreviousPosition;

    #endregion

    #region Statics

    private static readonly Vector3 AXIS_Z = -Vector3.forward;
    /// <summary>
    /// The order of entries fixes the order of sectors around the wheel. Probability values are
    /// percentages that checkProbabilitySum requires to total 100: here 75 plus three NOTHING
    /// entries of 100/12 each.
    /// </summary>
    private static WheelGainEntry[] m_gainList = new[]
    {
        new WheelGainEntry(WheelGainId.COINS_1000, SoundEventNames.MinigameWinCoins, "icon_inventory_crown_big", 8.0f),
        new WheelGainEntry(WheelGainId.NOTHING, SoundEventNames.MinigameLoseNothing, "icon_inventory_nothing_big", 100.0f/12.0f),
        new WheelGainEntry(WheelGainId.MALUS, SoundEventNames.MinigameLoseMalus, "icon_inventory_malus_big", 2.0f),
        new WheelGainEntry(WheelGainId.RESURRECT, SoundEventNames.MinigameWinItems, "icon_inventory_resurrect_big", 8.0f),
        new WheelGainEntry(WheelGainId.COINS_500, SoundEventNames.MinigameWinCoins, "icon_inventory_crown_big", 15.0f),
        new WheelGainEntry(WheelGainId.NOTHING, SoundEventNames.MinigameLoseNothing, "icon_inventory_nothing_big", 100.0f/12.0f),
        new WheelGainEntry(WheelGainId.HEADSTART, SoundEventNames.MinigameWinItems, "icon_inventory_headstart_big", 8.0f),
        new WheelGainEntry(WheelGainId.COINS_100, SoundEventNames.MinigameWinCoins, "icon_inventory_crown_big", 25.0f),
        new WheelGainEntry(WheelGainId.NOTHING, SoundEventNames.MinigameLoseNothing, "icon_inventory_nothing_big", 100.0f/12.0f),
        new WheelGainEntry(WheelGainId.CANONBLAST, SoundEventNames.MinigameWinItems, "icon_inventory_canonblast_big", 9.0f)
    };

    /// <summary>
    /// 360 / 10 entries = 36 degrees per sector. Every sector spans the same angle whatever its
    /// probability, so the odds come from chooseRandomSectorIndex and not from sector size.
    /// </summary>
    private static float m_sectorAngle = 360.0f / m_gainList.Length;

    #endregion

    #region Unity API

    public void Awake()
    {
        // Sectors start at -7 degrees and are laid end to end: index 0 spans -7..29, index 1 spans
        // 29..65, and so on up to 317..353. Index i pairs with m_gainList[i].
        float angle = -7.0f;
        for (int i = 0; i < m_gainList.Length; ++i)
        {
            m_sectorList.Add(new SectorRange(angle, angle + m_sectorAngle, m_gainList[i]));
            angle += m_sectorAngle;
        }

        // Subscribed once here so that the reverse tween started by hideInterface can finish the
        // hide through onTransitionFinished.
        m_tweenPosition.onFinished += onTransitionFinished;
        m_stopLabelPreviousPosition = m_stopLabelContainer.localPosition;
    }

    private void onTransitionFinished(UITweener tween)
    {
        // Only the outgoing (reverse) tween completes the hide; the forward tween started by
        // showInterface ends with no action.
        if (tween.direction == AnimationOrTween.Direction.Reverse)
            base.hideInterface();
    }

    public override void showInterface()
    {
        // Load texture
        SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameBackground.loadTexture();
        SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameWheel.loadTexture();

        base.showInterface(); 

        m_tweenPosition.Play(true);
		m_tweenPosition.Reset();

        m_winPanel.hideResultPanel();

		m_tweenPositionPriceList.Play(false);

        // Input starts with the dummy collider off and the three buttons on, which is the same
        // state waitAndHideGainPopupCoroutine restores.
        m_dummyCollider.enabled = false;
        m_buttonStopCollider.enabled = true;
        m_buttonCashCollider.enabled = true;
        m_buttonHelpCollider.enabled = true;

        // Play sound FX
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScreenTransitionShow, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
        SingletonMonoBehaviour<AudioManager>.Instance.FadeToMusic(SoundEventNames.MusicMinigame, AudioManager.AudioClipMode.LOOP, 0.7f, 1);
    }

    public override void hideInterface()
    {
		//  Tween out trigger
		m_tweenPosition.Play(false);
		m_tweenPosition.Reset();

        SingletonMonoBehaviour<AudioManager>.Instance.FadeOut(SoundEventNames.MusicMinigame, 0.5f);

        if (SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.MinigameSpinLoop))
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.MinigameSpinLoop);
        }
    }

    private void Start()
    {
        m_transformSupportSmall = m_spriteWheelSupportSmall.transform;
        m_transformSupportBig = m_spriteWheelSupportBig.transform;
        // The wheel begins spinning as soon as the object starts, and the spin loop sound is
        // started to match.
        m_wheelState = WheelState.ROTATING;

        // Throws during Start if the gain table does not add up; the test is exact float equality
        // with 100.
        checkProbabilitySum();

        if (!SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.MinigameSpinLoop)) 
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameSpinLoop, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1);
        }
    }

    // Check probability sum
    private void checkProbabilitySum()
    {
        float sum = 0.0f;
        foreach (var gain in m_gainList)
        {
            sum += gain.Probability;
        }
        if (sum != 100.0f)
        {
            throw new System.Exception("Wheel gain probability sum != 100");
        }
    }

    private void Update()
    {
        switch (m_wheelState)
        {
            case WheelState.SLOWING:
                // The interpolator supplies the angle each frame. When it reports finished, the
                // state moves to STOPPED and displayGain runs once, because STOPPED does nothing
                // further.
                m_wheelAngle = m_integrator.Advance();
                if (m_integrator.IsFinished())
                {
                    m_integrator = null;
                    m_wheelState = WheelState.STOPPED;
                    displayGain();
                }
                break;

            case WheelState.ROTATING:
                // Scaled by frame time. A single subtraction keeps the angle below 360 as long as
                // one frame adds less than 360 degrees.
                m_wheelAngle += m_wheelSpeed * Time.deltaTime;
                if (m_wheelAngle > 360.0f)
                {
                    m_wheelAngle -= 360.0f;
                }
                break;

            case WheelState.STOPPED:
                break;
        }

        // Runs in every state, so a STOPPED wheel holds its last angle. The wheel gets its offset,
        // the small support turns with it, and the big support turns the opposite way.
        m_transformWheel.rotation = Quaternion.AngleAxis(m_wheelAngle + m_wheelOffsetAngle, AXIS_Z);

        m_transformSupportSmall.rotation = Quaternion.AngleAxis(m_wheelAngle, AXIS_Z);
        m_transformSupportBig.rotation = Quaternion.AngleAxis(-m_wheelAngle, AXIS_Z);
    }

    #endregion

    #region Callback events

    private void displayGain()
    {
        // Play gain sound
        SingletonMonoBehaviour<AudioManager>.Instance.Play(m_gain.SoundName, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);

        // The message key is "minigame.rewards." plus the registry label for the gain id.
        string gainMessage = Localizer.Get("minigame.rewards." + RewardLabelRegistry.WheelGainLabels[m_gain.GainId]);
        m_winPanel.displayResultPanel(true, gainMessage, m_gain.SpriteName);
        onPrizeWon.Invoke(m_gain.GainId);

        // The result stays up for 2 seconds; the coroutine then hides it and re-enables the
        // buttons that Stop disabled.
        StartCoroutine(waitAndHideGainPopupCoroutine());
		
		m_tweenPositionPriceList.Play(false);

        // Only real prizes are shared; INVALID, NOTHING and MALUS post nothing.
        if (m_gain.GainId != WheelGainId.INVALID
            && m_gain.GainId != WheelGainId.NOTHING
            && m_gain.GainId != WheelGainId.MALUS)
        {
            string sharedName = string.Empty;
            string sharedDesc = string.Empty;
            if (m_gain.GainId == WheelGainId.COINS_100 || m_gain.GainId == WheelGainId.COINS_500 || m_gain.GainId == WheelGainId.COINS_1000)
            {
                sharedName = gainMessage.ToLower();

                string itemId = m_gain.GainId.ToString().ToLowerInvariant();
                // E.g. COINS_500 becomes "coins_500", and the text after the last underscore,
                // "500", is passed into the coins gift message.
                sharedDesc = Localizer.Get("leaderboard.message.gift.coins", new object[] { itemId.Substring(itemId.LastIndexOf("_")+1, itemId.Length - (itemId.LastIndexOf("_")+1)) });
            }
            else
            {
                // Non-coin prizes use a title-cased name and take their description from the
                // "consumables.<label>.description" key.
                sharedName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(gainMessage.ToLower());
                sharedDesc = Localizer.Get("consumables." +  RewardLabelRegistry.WheelGainLabels[m_gain.GainId] + ".description");
            }

            FacebookShare.PostOpenGraphItem(this, FacebookShare.Win, FacebookShare.MedievalWheelItem, m_gain.GainId.ToString().ToLowerInvariant(), sharedName, sharedDesc);
        }
    }

    private IEnumerator waitAndHideGainPopupCoroutine()
    {
        yield return new WaitForSeconds(2);
        m_winPanel.hideResultPanel();

        m_dummyCollider.enabled = false;
        m_buttonStopCollider.enabled = true;
        m_buttonCashCollider.enabled = true;
        m_buttonHelpCollider.enabled = true;

        // Raised only after the buttons are live again, so listeners see the wheel ready for
        // input.
        onPrizeDisplayDone();
    }

    // Pick up gain sector index
    private int chooseRandomSectorIndex()
    {
        // Weighted pick: subtract each probability until the remainder falls below one. E.g. 12:
        // index 0 has 8, so 12 becomes 4; index 1 has 8.33, and 4 < 8.33, so index 1 (NOTHING) is
        // returned.
        float indexRandom = Random.value * 100;

        for (int i = 0; i < m_sectorList.Count; ++i)
        {
            float probability = m_sectorList[i].Gain.Probability;
            if (indexRandom < probability)
            {
                return i;
            }

            indexRandom -= probability;
        }

        // Should never get here
        return m_sectorList.Count-1;
    }

    // Action when click restart button
    public void restartWheel()
    {
        // Folds an angle left above 360 by SLOWING back into range, e.g. 767 becomes 47, before
        // the free spin resumes.
        m_wheelAngle = m_wheelAngle % 360;
        m_dummyCollider.enabled = false;
        m_spriteButtonStop.spriteName = "pizza_btn_stop";
        m_spriteButtonStop.MakePixelPerfect();
        m_spriteButtonStop.alpha = 1.0f;
        m_stopLabelContainer.localPosition = m_stopLabelPreviousPosition;
        m_wheelState = WheelState.ROTATING;

        if (!SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.MinigameSpinLoop)) 
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameSpinLoop, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1);
        }
    }

    // Action when click stop button
    private void onStopButtonClicked()
    {
        // Ignored unless the wheel is spinning freely, so a second press during SLOWING or STOPPED
        // cannot redraw the prize.
        if (m_wheelState != WheelState.ROTATING)
        {
            return;
        }

        int index = chooseRandomSectorIndex();
        SectorRange sector = m_sectorList[index];
        m_gain = sector.Gain;

        // Aim at the sector's middle and then add whole turns until the distance ahead is at least
        // m_nbTurnBeforeStopping turns. E.g. sector 1's middle is 47 and the angle is 200: 47
        // becomes 407, then 767, where 767 - 200 = 567 ≥ 360.
        float targetAngle = (sector.StartAngle + sector.EndAngle) / 2;
        while (targetAngle - m_wheelAngle < 360.0f * m_nbTurnBeforeStopping)
        {
            targetAngle += 360.0f * m_nbTurnBeforeStopping;
        }
        // A jitter of at most ±0.4 × 36 = ±14.4 degrees, which stays inside the sector's
        // half-width of 18, so the pointer still lands on the chosen gain.
        targetAngle += m_sectorAngle * (Random.value - 0.5f) * 0.8f;
        m_integrator = new CubicAngleInterpolator(m_timeForStopping, m_wheelSpeed, m_wheelAngle, targetAngle);

        m_spriteButtonStop.spriteName = "pizza_btn_stop_pressed";
        m_spriteButtonStop.MakePixelPerfect();
        m_spriteButtonStop.alpha = 0.75f;
        m_stopLabelContainer.localPosition = m_stopLabelPreviousPosition + new Vector3(0, -10, 0);

        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameSpinStopButton, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);

        m_wheelState = WheelState.SLOWING;
        SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.MinigameSpinLoop);
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameSpinStop, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.PLAY_LOTTERY, 1);

        FacebookShare.PostOpenGraphItem(this, FacebookShare.Play, FacebookShare.MedievalWheel, string.Empty, Localizer.Get("opengraph.play_wheel.title"), Localizer.Get("opengraph.play_wheel.description"));

        // Buttons stay off until waitAndHideGainPopupCoroutine turns them back on after the result
        // display.
        m_buttonStopCollider.enabled = false;
        m_buttonCashCollider.enabled = false;
        m_buttonHelpCollider.enabled = false;
    }

    // Action when click cash button
    private void onCashButtonClicked()
    {
        // Works only while the wheel spins freely; the wheel is not stopped, and the popup follows
        // the same 2-second hide path as a prize.
        if (m_wheelState == WheelState.ROTATING)
        {
            
            m_dummyCollider.enabled = true;
            // Each token is shown as worth 50, e.g. 3 tokens display 150.
            string tokenValueMessage = Localizer.Get("minigame.cashReward", new object[] { m_tokenCount * 50 });
            m_winPanel.displayResultPanel(true, tokenValueMessage, "icon_inventory_crown_big");
            onCashTokens();
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameCashIn, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);

            StartCoroutine(waitAndHideGainPopupCoroutine());
        }
    }

    public void setTokenCount(int tokenCount)
    {
        m_tokenCount = tokenCount;
        // At least two digits: 7 shows "07", while 123 shows "123".
        m_labelJetonCount.text = string.Format("{0:00}", m_tokenCount);
    }

    #endregion

    #region Nested classes

    [System.Serializable]
    public partial class WinPanel
    {
        public Transform blackBackground;
        public TweenScale elementsTweenScale;
        public UISprite spriteHalo;
        public UILabel labelTitle;
        public UISprite spriteIcon;

        public void hideResultPanel()
        {
            // Hides the black backdrop and plays the element scale tween in reverse.
            ObjectHelper.SetActive(blackBackground.gameObject, false);
            elementsTweenScale.Play(false);
        }
    }

    #endregion
}
