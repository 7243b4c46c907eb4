/*
 * Manages the level's decor sections and the run lifecycle. Sections sit in a first-in, first-out
 * queue. Each one made by the factory is subscribed so that nearing its end adds the next section,
 * and becoming invisible dequeues and clears the oldest, so sections chain as the runner advances.
 * Normal runs start from the intro section. Donjon runs use setupDonjonRun and then
 * startDonjonRun, and both kinds go through startRun. onGameFinished raises onRunEnded for
 * listeners.
 */
using System.Collections;
using System.Collections.Generic;
using brasatia.runner.states;
using UnityEngine;

[AddComponentMenu("BrasaTia/Level manager")]
internal class LevelManager : SingletonMonoBehaviour<LevelManager> {
    [SerializeField]
    private IntroDecor introSection;
    public DecorSectionFactory decorSectionFactory;
    private SectionTracker sectionTracker = new SectionTracker();
    /// <summary>
    /// The most recently enqueued section, passed to prepare so a new section can follow the
    /// previous one.
    /// </summary>
    private DecorSection lastestSection;
    /// <summary>
    /// Sections must become invisible in the order they were added; onBecomeInvisible throws
    /// otherwise.
    /// </summary>
    private Queue<DecorSection> decorQueue = new Queue<DecorSection>();
    /// <summary>
    /// Keeps the game interface and music fade to the first Play state of each run.
    /// </summary>
    private bool bIsStartingIntroPlaying;

    public event System.Action onRunEnded;
    public bool IsDecorationScrolling { get; private set; }
    public bool IsDonjonRun { get; private set; }
    public DonjonRun.MissionType LastDonjonRunMissionType { get; private set; }
    public int LastDonjonRunDistance { get; private set; }
    public IntroDecor IntroSection {
        get {
            return introSection;
        }
    }

    public void initWithIntro() {
        // clear empties the queue first, so the intro becomes both the first and the latest
        // section.
        clear();
        introSection.clear();
        enqueueSection(introSection);
        introSection.prepare(null);
        // Removing before adding keeps repeated calls from subscribing the same handler twice,
        // since delegates to the same method and target compare equal.
        introSection.onBecomeInvisible -= new System.Action<DecorSection>(onBecomeInvisible);
        introSection.onBecomeInvisible += new System.Action<DecorSection>(onBecomeInvisible);
        resetDecor();
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.intervalSystem.resetEntityIntervalSystem();
        GameManager.CameraFollow.reset();
    }

    private void enqueueSection(DecorSection lastestSection) {
        decorQueue.Enqueue(lastestSection);
        this.lastestSection = lastestSection;
    }

    public void startRunWithIntro() {
        IsDonjonRun = false;
        startRun(false);
        // Normal runs have no distance limit, so the largest int is stored.
        LastDonjonRunDistance = int.MaxValue;
        RunnerStateManager.SetState(RunnerStates.Intro);
        // sectionTracker.onSectionAdded is called on each later section added.
        sectionTracker.reset();
    }

    public void startRunWithOutIntro() {
        startRunWithIntro();
        // Runs the full intro start, then moves the runner to the left of the intro gate, keeping
        // its y and z.
        IntroSection.adjustForQuickStart();
        GameManager.Runner.position = new Vector3(introSection.getLeftOfGatePositionX(), GameManager.Runner.position.y, GameManager.Runner.position.z);
    }

    public void setupDonjonRun(int startOffset, DonjonRun.MissionType missionType, int runDistance) {
        this.IsDonjonRun = true;
        this.LastDonjonRunMissionType = missionType;
        resetDecor();
        GameManager.CameraFollow.reset();
        // clear re-enables the mission and achievement managers, so they are disabled only after
        // it.
        clear();
        SingletonMonoBehaviour<MissionManager>.Instance.enabled = false;
        SingletonMonoBehaviour<AchievementManager>.Instance.enabled = false;
        startRun(true);
        RunnerStateManager.SetState(RunnerStates.Init);
        // The runner starts at x = startOffset, the same offset the donjon factory gives its
        // section.
        GameManager.Runner.position = new Vector3(startOffset, GameManager.Runner.position.y, GameManager.Runner.position.z);
        this.LastDonjonRunDistance = runDistance;
    }

    public void startDonjonRun() {
        RunnerStateManager.SetState(RunnerStates.Intro);
    }

    private void startRun(bool isDonjon) {
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.resetRunnerManager();
        this.bIsStartingIntroPlaying = false;
        SingletonMonoBehaviour<RunnerSingleton>.Instance.enable();
        // Donjon runs do not scroll the decor, do not use the entity interval system, and guards
        // give no coins on death.
        this.IsDecorationScrolling = !isDonjon;
        enableEntitySystem(!isDonjon);
        GuardEntity.GiveCoinsOnDeath = !isDonjon;
        // The factory is reset before the first section is requested; the donjon factory removes
        // its old section component here.
        decorSectionFactory.reset();
        addSection();
        GameManager.CameraFollow.reset();
        ObjectHelper.SetActive(GameManager.CameraFollow.gameObject, true);
        RunnerStateManager.onStateEnter += new RunnerStateManager.OnStateAction(OnStateEnter);
        introSection.initHighScorePanel();
    }

    private void enableEntitySystem(bool useEntitySystem) {
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.intervalSystem.enabled = useEntitySystem;
    }

    private void OnStateEnter(RunnerState iRunnerState, object iParameter) {
        // Acts only on the first Play state since startRun cleared the flag.
        if (iRunnerState == RunnerStates.Play && !this.bIsStartingIntroPlaying) {
            this.bIsStartingIntroPlaying = true;
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceIntro.hideInterface();
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGame, false);
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGame.showStartConsumable();
            SingletonMonoBehaviour<AudioManager>.Instance.FadeVolume(SoundEventNames.MusicGameplay, 0.7f, 1f);
        }
    }

    private void addSection() {
        DecorSection @as = this.decorSectionFactory.getNextSection();
        // The handlers are attached before prepare and enqueue; the section is then recorded as
        // the latest.
        @as.onEndComing += new System.Action<DecorSection>(onNextSectionEndComing);
        @as.onBecomeInvisible += new System.Action<DecorSection>(onBecomeInvisible);
        @as.prepare(this.lastestSection);
        enqueueSection(@as);
        sectionTracker.onSectionAdded(@as);
    }

    private void onBecomeInvisible(DecorSection section) {
        // The oldest queued section must be the one reported; any other order throws.
        DecorSection @as = this.decorQueue.Dequeue();
        if (@as != section) {
            throw new System.Exception();
        }
        removeListeners(@as);
        @as.clear();
    }

    private void removeListeners(DecorSection section) {
        section.onEndComing -= new System.Action<DecorSection>(onNextSectionEndComing);
        section.onBecomeInvisible -= new System.Action<DecorSection>(onBecomeInvisible);
    }

    private void onNextSectionEndComing(DecorSection section) {
        // Unsubscribed at once, so each section adds at most one successor.
        section.onEndComing -= new System.Action<DecorSection>(onNextSectionEndComing);
        this.addSection();
    }

    public void clear() {
        Rng.Reseed();
        // Each section is unsubscribed and cleared before the queue is emptied; clearing a section
        // does not touch the queue.
        foreach (DecorSection @as in this.decorQueue) {
            this.removeListeners(@as);
            @as.clear();
        }
        this.decorQueue.Clear();
        BlocLayout.ResetLayout();
        SingletonMonoBehaviour<PoolManager>.Instance.desactivateEveryPoolObjects();
        SingletonMonoBehaviour<MissionManager>.Instance.enabled = true;
        SingletonMonoBehaviour<AchievementManager>.Instance.enabled = true;
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGame.hideInterface();
        SingletonMonoBehaviour<RunnerSingleton>.Instance.disable();
        SingletonMonoBehaviour<CameraPassedPointsDetector>.Instance.clear();
    }

    public void clearWithDelay(float delay) {
        // Runs clear after the given number of seconds via a coroutine on this object.
        StartCoroutine(waitEndClear(delay));
    }

    private IEnumerator waitEndClear(float delay) {
        yield return new WaitForSeconds(delay);
        clear();
    }

    private void resetDecor() {
        RunnerStateManager.SetState(RunnerStates.Init);
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.resetRunnerManager();
    }

    public void onGameFinished() {
        // Checked for null because the event has no subscribers until someone attaches one.
        if (this.onRunEnded != null) {
            this.onRunEnded();
        }
    }
}
