/*
 * Tracks achievement missions across a play session. Start builds an AchievementLog, hooks its add
 * and success events, initialises it from a save slot against the catalog, then raises
 * onValidateFinshedAchievement once per finished set it reports. OnEnable connects the statistics
 * dispatcher and the application state event. When the state becomes GAME_OVER, progressed
 * achievements are recorded and announced, then missions are reset and the log saved. A succeeding
 * achievement is stored as finished, saved at once and announced.
 */
using System;
using System.Collections.Generic;
using brasatia.model;
using brasatia.statistics.mission;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.description.predicate;
using brasatia.statistics.mission.missions.progression;
using brasatia.utils;
using UnityEngine;
using Object = System.Object;

[AddComponentMenu("BrasaTia/Missions/Achievement Manager")]
public partial class AchievementManager : SingletonMonoBehaviour<AchievementManager> {
    private const String KEY_LAST_PLAYED = "achievementMissions";

    public AchievementRepositoryBehaviour missionRepository;

    private AchievementLog _achievementAndQuestsSet;

    private MissionStateTracker _lastPlayedMission;

    public int[] REWARDS = new int[] { 10, 20, 30 };

    private StatisticsEventDispatcher _missionEventDispatcher;

    /// <summary>
    /// Each backing delegate starts as an empty lambda, so it can be invoked with no subscribers;
    /// the event accessors add and remove real handlers on top of it.
    /// </summary>
    private Action<ProgressTrackedMission> _onAchievementProgress = x => { };
    private Action<ProgressTrackedMission> _onAchievementSuccess = x => { };
    private Action<MissionDescription> _onValidateFinshedAchievement = x => { };
    public event Action<ProgressTrackedMission> onAchievementProgress
    {
        add { _onAchievementProgress += value; }
        remove { _onAchievementProgress -= value; }
    }
    public event Action<ProgressTrackedMission> onAchievementSuccess
    {
        add { _onAchievementSuccess += value; }
        remove { _onAchievementSuccess -= value; }
    }
    public event Action<MissionDescription> onValidateFinshedAchievement
    {
        add { _onValidateFinshedAchievement += value; }
        remove { _onValidateFinshedAchievement -= value; }
    }

    /// <summary>
    /// Creates the dispatcher only once. Unity calls OnEnable before Start, so whichever runs first
    /// builds it and the other reuses it.
    /// </summary>
    public void init()
    {
        if (_missionEventDispatcher == null) {
            _missionEventDispatcher = new StatisticsEventDispatcher(SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance);
        }
    }

    public void Start()
    {        
        init();
        _lastPlayedMission = new MissionStateTracker(_missionEventDispatcher);
        _achievementAndQuestsSet = new AchievementLog();
        // Handlers are attached before the log is initialised from the save slot, so missions
        // added during that step already reach the tracker.
        _achievementAndQuestsSet.achievements.onMissionAdded += onNewActiveMission;
        _achievementAndQuestsSet.achievements.onMissionSuccess += onMissionSuccess;

        _achievementAndQuestsSet.init(new MissionSaveSlot(),
            missionRepository.achievementRepository);   

        IEnumerable<MissionDescription> missions = _achievementAndQuestsSet.getFinishedAchievementSets();
        foreach (MissionDescription mission in missions) {
            _onValidateFinshedAchievement(mission);
        }
    }    

    public void OnEnable()
    {
        // A debug flag can switch achievements off; then no statistics listeners are added and
        // game over is never handled here.
        if (!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.areAchievementsEnabled) {
            return;
        }
        init();
        _missionEventDispatcher.addStatisticsEventListeners();
        // Removing before adding keeps a single subscription when the component is enabled
        // repeatedly.
        SingletonMonoBehaviour<ApplicationManager>.Instance.onStateChanged -= onApplicationStateChanged;
        SingletonMonoBehaviour<ApplicationManager>.Instance.onStateChanged += onApplicationStateChanged;
    }

    private void onApplicationStateChanged(ApplicationState oldState, ApplicationState newState)
    {
        if (newState.getId() == ApplicationStateId.GAME_OVER) {
            // Progress is read and announced before resetMissions and save run.
            updateAchievements();

            resetMissions();
            save();
        }
    }
    
    public void OnDisable()
    {
        // The dispatcher is still null if OnEnable returned early and Start has not yet run.
        if (_missionEventDispatcher != null) {
            _missionEventDispatcher.removeStatisticsEventListeners();
        }
        SingletonMonoBehaviour<ApplicationManager>.Instance.onStateChanged -= onApplicationStateChanged;
    }

    private void save()
    {
        _achievementAndQuestsSet.save(new MissionSaveSlot(), missionRepository.achievementRepository);
    }

    private void updateAchievements() {
        ActiveMissions<ProgressTrackedMission> missions = _achievementAndQuestsSet.achievements;
        foreach (ProgressTrackedMission mission in missions) {
            // Only achievements whose HasProgressed is true are recorded and announced; the others
            // are left untouched.
            if (mission.HasProgressed()) {
                mission.RecordProgress();
                _onAchievementProgress(mission);
            }
        }
    }
    
    private void onNewActiveMission(ProgressTrackedMission mission) {
        _lastPlayedMission.Add(mission);
    }

    private void onMissionSuccess(ProgressTrackedMission mission) {
        Debug.Log("ACHIEVEMENT SUCCES : " + mission);
        // Saving right after recording keeps the success even if the run never reaches game over.
        _achievementAndQuestsSet.addFinishedAchievement(mission);
        save();
        _onAchievementSuccess(mission);
    }
}
