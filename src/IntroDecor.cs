using System;
using UnityEngine;

[AddComponentMenu("BrasaTia/Decors/Intro")]
public class IntroDecor : DecorSection
{
	// FIELDS =================================================================
	[SerializeField] private exBitmapFont m_occidentalBitmapFontBold30;
	[SerializeField] private exBitmapFont m_russianBitmapFontBold30;
	[SerializeField] private exBitmapFont m_occidentalBitmapFontRegular40;
	[SerializeField] private exBitmapFont m_russianBitmapFontRegular40;
    [SerializeField] private exSpriteFont m_donjonText;
	[SerializeField] private exSpriteFont m_bestScoreText;

	[SerializeField] private BlocComponent m_blocA;
	[SerializeField] private exSprite m_blocBDoor;
	[SerializeField] private BlocComponent m_blocC;
	[SerializeField] private exSpriteFont m_fontHighScore;
	[SerializeField] private GuardEntity[] m_guardArray;
	/// <summary>
	/// Filled in Awake; showGuards restores guards to these positions each time the intro is
	/// prepared.
	/// </summary>
	private Vector3[] m_guardInitialPositions;
	
	// When quick start is enabled, we need to move the camera because the intro is not displayed
	[SerializeField] private int m_quickStartCameraOffset;

	// MONOBEHAVIOURS =========================================================
	private void Awake()
	{
		// Store default position of Guards
		m_guardInitialPositions = new Vector3[m_guardArray.Length];
		for (int i = 0; i < m_guardInitialPositions.Length; i++)
		{
			m_guardInitialPositions[i] = m_guardArray[i].transform.position;
		}
	}

    void Start()
    {
        // Russian text uses its own bitmap fonts; every other language shares the occidental ones.
        m_donjonText.fontInfo = Localization.Translations.CurrentLanguage.Equals("ru_RU") ? m_russianBitmapFontBold30 : m_occidentalBitmapFontBold30;
        m_bestScoreText.fontInfo = Localization.Translations.CurrentLanguage.Equals("ru_RU") ? m_russianBitmapFontRegular40 : m_occidentalBitmapFontRegular40;
    }

	// GUARDS =================================================================
	// The guards appear in stage 1, and disappear if the player dies, but should also be hidden at the beginning of later stages.
	// This method sets their positions to their original values (i.e. placing them at the beginning of the stage) and then calls SetActive.
	private void showGuards()
	{
		for (int i = 0; i < m_guardArray.Length; i++)
		{
			m_guardArray[i].transform.position = m_guardInitialPositions[i];
			ObjectHelper.SetActive(m_guardArray[i].gameObject, true);
		}
	}

	// This method is used to remove Guard bloc from stages after first
	// It should be placed in the intro deoor rather than the game floor, because the first Bloc with Guards is 
	// shared between both the first stage and the following stages
	private void clearGuardEntities()
	{
		for (int i = 0; i < m_guardArray.Length; i++)
		{
			ObjectHelper.SetActive(m_guardArray[i].gameObject, false);
		}
	}
	
	// METHODS ================================================================
	/// <inheritdoc />
	public override void prepare( DecorSection previousSection )
	{
		setLocalizedTexts();
		ObjectHelper.SetActive(gameObject, true);

		m_blocA.init();
		m_blocC.init();

		// The layout continues after bloc C, so following floors start at its right border.
		BlocLayout.CurrentBloc = m_blocC;
		// The camera may not scroll further left than 20 units past bloc A's left edge.
		GameManager.CameraFollow.setIntroMinCameraX(m_blocA.BlocRoot.position.x - m_blocA.Width * 0.5f + 20);
		
		BlocLayout.introGateX = m_blocC.RightBorder;

		initHighScorePanel();

		// Registered at the layout X plus 500; clear unregisters at the layout X without the
		// offset, which by then may differ.
		SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.registerPassedVisiblePoint(BlocLayout.BlocX + 500, dispatchOnBecomeInvisible);

		showGuards();

	}

	private void setLocalizedTexts()
	{
		m_donjonText.text = Localizer.Get("home.donjonArrow");
		m_bestScoreText.text = Localizer.Get("ingame.bestscore.score");

		float[] lXs;
		float[] lYs;

		float lWidth;
		float lHeight;
		
		float lLineLenghtMax;
		float lLineLenghtAmount;

		m_bestScoreText.CalculateSize(out lXs, out lYs, out lLineLenghtMax, out lLineLenghtAmount, out lWidth, out lHeight);

		// Long translations are shrunk to a line length of 85; for example a length of 170 gives a
		// scale of 0.5.
		if (lLineLenghtMax > 85f)
		{
			float lScaleFactor = 85f / lLineLenghtMax;

			m_bestScoreText.transform.localScale = new Vector3(lScaleFactor, lScaleFactor, 1f);
		}
	}

	public void initHighScorePanel()
	{
		// Shown in meters with an M suffix.
		m_fontHighScore.text = GameManager.localPlayer.playerStat.Highscore + "M";
	}


	public override void clear()
	{
		SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.unregisterPassedVisiblePoint(BlocLayout.BlocX, dispatchOnBecomeInvisible);
		ObjectHelper.SetActive(gameObject, false);

		clearGuardEntities();
	}

	public override float getStartX()
	{
		// The intro always starts at the world origin.
		return 0;
	}

	public float getRightOfGatePositionX()
	{
		return m_blocC.LeftBorder;
	}

	public float getLeftOfGatePositionX()
	{
		return m_blocBDoor.transform.position.x - m_blocBDoor.width / 2;
	}

	public void adjustForQuickStart()
	{
		// Requires at least four guards; the fourth is moved to the no-intro anchor.
		m_guardArray[3].transform.position = _darkKnightAnchorNoIntro.position;
		
		GameManager.CameraFollow.setIntroMinCameraX(getLeftOfGatePositionX() + m_quickStartCameraOffset);
		// The camera is reset after the new minimum X is set so it starts from that limit.
		GameManager.CameraFollow.reset();
	}

	[SerializeField] private Transform _darkKnightAnchorNoIntro;
}
