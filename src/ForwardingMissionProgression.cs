/*
 * Wraps another progression and relays its events, listened types, progress queries, save and load
 * to it, while relaying its success only once. Its reset leaves the wrapped progression unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

public class ForwardingMissionProgression : StatisticsEventListener, MissionProgression {
    private readonly MissionProgression _delegateProgression;

    public ForwardingMissionProgression(MissionProgression missionDescriptor) {
        _delegateProgression = missionDescriptor;
        // Subscribed here and removed in handleDelegateSuccess, so a delegate that raises success
        // repeatedly is relayed just the first time.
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
        IEnumerator<StatisticsEventType> eventTypesToListen = _delegateProgression.getEventTypesToListen();
        // Yields the delegate's types lazily, one by one, as the caller enumerates them.
        while (eventTypesToListen.MoveNext()) {
            yield return eventTypesToListen.Current;
        }
    }

    public void reset() {
    }

    public bool hasProgression() {
        return _delegateProgression.hasProgression();
    }

    public float getProgression() {
        return _delegateProgression.getProgression();
    }

    public void save(BinaryWriter writer) {
        _delegateProgression.save(writer);
    }

    public void load(BinaryReader reader) {
        _delegateProgression.load(reader);
    }
}
