/*
 * Runs the regular quest missions. Start builds a MissionLogManager over the catalog with a hero
 * availability provider, tracks missions as they are added or removed, loads the log and hooks
 * runner state changes. Leaving the intro announces the played hero, updates missions and
 * dispatches GAME_STARTED; entering init resets and saves, and finishing saves. Succeeded missions
 * collect in _finishedMissions until replaceFinishedMissions pays coin rewards, swaps them in the
 * log and saves. The manager also answers progress, price and target-object queries from the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brasatia.analytics;
using brasatia.model;
using brasatia.runner;
using brasatia.runner.states;
using brasatia.statistics.common;
using brasatia.statistics.core;
using brasatia.statistics.mission;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.description.predicate;
using brasatia.statistics.mission.missions.progression;
using brasatia.utils;
using UnityEngine;
using Object = System.Object;

[AddComponentMenu("BrasaTia/Missions/Mission Manager")]
public partial class MissionManager : SingletonMonoBehaviour<MissionManager> {
    private const int MISSION_NUMBER = 3;

    public MissionRepositoryBehaviour missionRepository;

    public MissionLogManager questLog;

    /// <summary>
    /// Completed missions waiting for their reward. onMissionSuccess and completed missions the log
    /// adds fill it; replaceFinishedMissions empties it.
    /// </summary>
    private readonly List<ActiveMission> _finishedMissions = new List<ActiveMission>();

    private MissionStateTracker _lastPlayedMission;

    /// <summary>
    /// Both arrays are indexed by the integer value of RewardLevel, so levels 0 to 2 map to
    /// 200/400/600 coins and 2000/3000/5000 unlock prices; a larger value throws
    /// IndexOutOfRangeException.
    /// </summary>
    private int[] rewards = new int[] { 200, 400, 600 };
    private int[] unlockPrices = new int[] { 2000, 3000, 5000 };

    private StatisticsEventDispatcher _missionEventDispatcher;

    private Action<ActiveMission> _onMissionSuccess = x => { };
    public event Action<ActiveMission> onQuestSuccess
    {
        add { _onMissionSuccess += value; }
        remove { _onMissionSuccess -= value; }
    }


    /// <summary>
    /// Lazily creates the dispatcher; OnEnable runs before Start in Unity, so either may build it
    /// first.
    /// </summary>
    public void init()
    {
        if (_missionEventDispatcher == null)
        {
            _missionEventDispatcher = new StatisticsEventDispatcher(SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance);
        }
    }


    public void Start()
    {
        init();
        _lastPlayedMission = new MissionStateTracker(_missionEventDispatcher);
        GlobalGameInfoProvider gameInfoProvider = new HeroAvailabilityProvider();
        questLog = new MissionLogManager(MISSION_NUMBER, missionRepository.missionRepository, gameInfoProvider);
        // Add and remove handlers go on before Load, so missions restored from the save are sorted
        // into _finishedMissions or the tracker. The success handler is attached after Load, so
        // completed saved missions reach _finishedMissions only through the IsCompleted branch of
        // onNewActiveMission.
        questLog.RunningMissions.onMissionAdded += onNewActiveMission;
        questLog.RunningMissions.onMissionRemoved += onMissionNoMoreActive;

        questLog.Load(new MissionSaveSlot());

        questLog.RunningMissions.onMissionSuccess += onMissionSuccess;

        RunnerStateManager.onStateEnter += onGameStateEnter;
        RunnerStateManager.onStateExit += onGameStateExit;

        _missionEventDispatcher.addStatisticsEventListener(new HeroChangedListener(this));
    }

    private void onGameStateEnter(RunnerState iRunnerState, Object iParameter)
    {
        if (iRunnerState == RunnerStates.Init)
        {
            resetMissions();
            save();
        }
        else if (iRunnerState == RunnerStates.Finish)
        {
            save();
        }
    }

    public void save()
    {
        questLog.save(new MissionSaveSlot());
    }

    private void onGameStateExit(RunnerState iRunnerState, Object iParameter)
    {
        if (iRunnerState == RunnerStates.Intro)
        {
            onGameStarted();
        }
    }

    public void OnEnable()
    {
        init();
        _missionEventDispatcher.addStatisticsEventListeners();
    }
    public void OnDisable()
    {
        _missionEventDispatcher.removeStatisticsEventListeners();
    }

    private void onNewActiveMission(ActiveMission mission) {
        if (mission.IsCompleted) {
            _finishedMissions.Add(mission);
        } else {
            _lastPlayedMission.Add(mission);
        }
    }

    private void onMissionNoMoreActive(Mission mission)
    {
        _lastPlayedMission.Remove(mission);
    }

    private void updateQuests() {
        questLog.FillActiveMissions();
    } 

    private void onMissionSuccess(ActiveMission mission) {
        _finishedMissions.Add(mission);
        // The QUEST statistics event lets statistics listeners count completed quests.
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.QUEST, 1);
        _onMissionSuccess(mission);
    }

    public void onGameStarted() {
        // HERO_PLAYED goes out before GAME_STARTED, so hero-only progressions learn the hero
        // before the run's other events.
        dispatchHeroPlayedEvent();
        questLog.UpdateMissions();
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.GAME_STARTED, 1);
    }
    
    private static void dispatchHeroPlayedEvent() {
        BaseRunnerManager iRunnerManager = SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner;
        HeroType heroType = iRunnerManager.getHeroType();
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.HERO_PLAYED, heroType, 1);
    }

    public void replaceFinishedMissions() {      
        // Each mission is rewarded and replaced in the log before the list is cleared and the new
        // state saved.
        foreach (Mission mission in _finishedMissions) {
            giveReward(mission);
            questLog.ReplaceCompletedMission(mission);
        }
        Debug.Log("Clearing missions");
        _finishedMissions.Clear();
        save();
        
    }

    private void giveReward(Mission mission)
    {
        RewardLevel difficulty = mission.Description.Reward;
        // Example: a mission whose RewardLevel has value 1 pays rewards[1] = 400 coins, which is
        // also reported to analytics as a mission coin gain.
        int reward = rewards[(int)difficulty];
        GameManager.localPlayer.wallet.AddCoins(reward);
        ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.MISSION, reward));
    }

    public bool hasFinishedMissions() {
        return _finishedMissions.Count > 0;
    }

    public IEnumerable<ActiveMission> getFinishedMissions() {
        return _finishedMissions;
    }

    public int getReward(RewardLevel rewardLevel) {
        return rewards[(int) rewardLevel];
    }    
    public int getUnlockPrice(RewardLevel rewardLevel)
    {
        return unlockPrices[(int)rewardLevel];
    }

    public GlobalProgression getGlobalProgression() 
    {
        IEnumerable<MissionDescription> allMissions = missionRepository.missionRepository.getMissionDescriptions();
        int totalMissionCount = allMissions.Count();
        IEnumerable<MissionDescription> availableMissions = questLog.ExcludeAccomplished(allMissions);
        int completedActiveMissionCount = questLog.RunningMissions.Count(x => x.IsCompleted);
        // Finished count = all missions - those not yet accomplished + active missions already
        // completed. Example: 30 in the catalog, 22 still available and 1 completed active mission
        // give 30 - 22 + 1 = 9.
        int finishedMissionCount = totalMissionCount - availableMissions.Count() + completedActiveMissionCount;
        
        return new GlobalProgression(totalMissionCount, finishedMissionCount);
    }

    public bool hasMissionOfType(MissionType missionType) {
        return questLog.HasMissionOfType(missionType);
    }

    public ActiveMission skipMission(ActiveMission mission)
    {
        ActiveMission missionReplacement = questLog.ReplaceMission(mission);
        // Persists the swap right away.
        SingletonMonoBehaviour<MissionManager>.Instance.save();
        return missionReplacement;
    }

    public IEnumerable<EnemyObject> getEnemyObjectToBrushPast()
    {
        // Returns nothing while the component is disabled or while questLog is unset.
        if (!enabled || questLog == null)
            return Enumerable.Empty<EnemyObject>();

        // The query is lazy, so it reflects the running missions at the time the caller enumerates
        // it; completed brush-past missions are left out.
        IEnumerable<EnemyObject> objectList = questLog.RunningMissions.getMissionsOfType(MissionType.BRUSH_PAST_OBSTACLE).Where(x => !x.IsCompleted).Select(x => x.Description.Enemy);
        return objectList;
    }

    public IEnumerable<DecorCollidableObject> getDecorObjectToTouch(){
        if (!enabled || questLog == null)
            return Enumerable.Empty<DecorCollidableObject>();

        IEnumerable<DecorCollidableObject> objectList = questLog.RunningMissions.getMissionsOfType(MissionType.TOUCH_OBJECT).Where(x => !x.IsCompleted).Select(x => x.Description.Decor);
        return objectList;
    }

    public void resetAllMissions()
    {
        // The record is cleared and the active missions topped up from the whole pool again.
        questLog.ClearAccomplished();
        questLog.FillActiveMissions();
        save();
        // RESET_QUESTS is dispatched only after the reset state is saved.
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.RESET_QUESTS, 1);
    }

    public bool isBuyHeroMissionDone(HeroToBuy heroToBuy) {
        // First throws InvalidOperationException if no mission description targets heroToBuy.
        MissionDescription mission = missionRepository.missionRepository.missionDescriptions.Where(x => x.HeroTarget == heroToBuy).First();
        return questLog.IsAccomplished(mission);
    }

    /// <summary>
    /// Refills the active missions whenever the hero changes, ignoring the event's parameter and
    /// amount; registered once in Start.
    /// </summary>
    private class HeroChangedListener : StatisticsEventListener {
        private MissionManager _missionManager;

        public HeroChangedListener(MissionManager missionManager)
        {
            _missionManager = missionManager;
        }
        
        public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
        {
            _missionManager.updateQuests();
        }

        public IEnumerator<StatisticsEventType> getEventTypesToListen()
        {
            yield return StatisticsEventType.HERO_CHANGED;
        }
    }
}
