/*
 * Wraps another progression, forwarding events, listened types, reset and progress queries, and
 * relays only the wrapped progression's first success. Its save and load write and read nothing,
 * so the wrapped progression's state is not stored through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.common;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

public class PassThroughMissionProgression : StatisticsEventListener, MissionProgression {
    private readonly MissionProgression _delegateProgression;

    public PassThroughMissionProgression(MissionProgression missionDescriptor) {
        _delegateProgression = missionDescriptor;
        // Unsubscribed in handleDelegateSuccess, so later successes of the delegate are not
        // relayed.
        _delegateProgression.onMissionSuccess += handleDelegateSuccess;
    }

    public event Action onMissionSuccess;

    private void handleDelegateSuccess() {
        _delegateProgression.onMissionSuccess -= handleDelegateSuccess;
        onMissionSuccess();
    }

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount) {
        _delegateProgression.onStatisticsEvent(type, parameter, amount);
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen() {
        // Yields the delegate's types one by one, lazily.
        IEnumerator<StatisticsEventType> eventTypesToListen = _delegateProgression.getEventTypesToListen();
        while (eventTypesToListen.MoveNext()) {
            yield return eventTypesToListen.Current;
        }
    }

    public void reset() {
        _delegateProgression.reset();
    }

    public bool hasProgression() {
        return _delegateProgression.hasProgression();
    }

    public float getProgression() {
        return _delegateProgression.getProgression();
    }

    public void save(BinaryWriter writer) {
    }

    public void load(BinaryReader reader) {
    }
}
