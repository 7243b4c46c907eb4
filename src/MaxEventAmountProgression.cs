/*
 * Tracks the largest amount reported for one event type, not a sum, and raises success when that
 * maximum reaches the required amount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

public class MaxEventAmountProgression : StatisticsEventListener, MissionProgression {
    private readonly int _requiredAmount;
    private readonly StatisticsEventType _eventType;

    private int _progression;

    private Action _onMissionSuccess;

    public MaxEventAmountProgression(int requiredAmount, StatisticsEventType eventType) {
        _requiredAmount = requiredAmount;
        _eventType = eventType;
    }

    public event Action onMissionSuccess {
        add { _onMissionSuccess += value; }
        remove { _onMissionSuccess -= value; }
    }

    public void reset() {
        _progression = 0;
    }

    public bool hasProgression() {
        return true;
    }

    public float getProgression() {
        return _progression / (float) _requiredAmount;
    }

    public void save(BinaryWriter writer) {
        writer.Write(_progression);
    }

    public void load(BinaryReader reader) {
        _progression = reader.ReadInt32();
    }

    // ---------------------------------------------------------------------- // StatisticsEventListener implementation

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount) {
        // Example with 500 required: amounts 120, 480, 300 leave 480 (progress 0.96); an amount of
        // 510 stores 510 and raises success.
        if (amount > _progression) {
            _progression = amount;
        }

        // The type is not checked here, as getEventTypesToListen names only _eventType; success is
        // raised on each event while the stored maximum stays at or above the target.
        if (_progression >= _requiredAmount) {
            _onMissionSuccess();
        }
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen() {
        yield return _eventType;
    }
}
