/*
 * Wraps a progression so it advances only in runs played with one hero and without coins, shields
 * or kills. It invalidates itself on a HERO_PLAYED for another hero or on any COIN,
 * SHIELD_COLLECTED or KILL_ENEMY event, and stays invalid, reporting zero progress, until reset.
 * While valid, events pass to the wrapped progression and its first success is relayed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.model;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

public class HeroOnlyMissionProgression : StatisticsEventListener, MissionProgression {
    private readonly HeroType _hero;
    private readonly MissionProgression _delegateMissionProgression;

    /// <summary>
    /// Once true, every later event is dropped until reset clears it.
    /// </summary>
    private bool _invalid;

    private Action _onMissionSuccess;

    public HeroOnlyMissionProgression(HeroType hero, MissionProgression delegateMissionProgression) {
        _hero = hero;
        _delegateMissionProgression = delegateMissionProgression;
        _delegateMissionProgression.onMissionSuccess += handleChildSuccess;
    }

    public event Action onMissionSuccess {
        add { _onMissionSuccess += value; }
        remove { _onMissionSuccess -= value; }
    }

    private void handleChildSuccess() {
        _delegateMissionProgression.onMissionSuccess -= handleChildSuccess;
        _onMissionSuccess();
    }

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount) {
        if (_invalid) {
            return;
        }

        if (type == StatisticsEventType.HERO_PLAYED) {
            // Equals compares the required hero with the event's parameter: with KNIGHT required,
            // HERO_PLAYED for ARCHER invalidates, while for KNIGHT it stays valid and the event is
            // forwarded.
            _invalid = !_hero.Equals(parameter);
        }
        else {
            if (type == StatisticsEventType.COIN || type == StatisticsEventType.SHIELD_COLLECTED || type == StatisticsEventType.KILL_ENEMY)
            {
                _invalid = true;
            }
        }

        // The three forbidden types never reach the delegate, since they invalidate before this
        // check.
        if (!_invalid) {
            _delegateMissionProgression.onStatisticsEvent(type, parameter, amount);
        }
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen() {
        yield return StatisticsEventType.HERO_PLAYED;
        yield return StatisticsEventType.COIN;
        yield return StatisticsEventType.SHIELD_COLLECTED;
        yield return StatisticsEventType.KILL_ENEMY;

        // Its own four types come first, followed by the delegate's.
        IEnumerator<StatisticsEventType> eventTypesToListen = _delegateMissionProgression.getEventTypesToListen();
        while (eventTypesToListen.MoveNext()) {
            yield return eventTypesToListen.Current;
        }
    }

    public void reset() {
        _invalid = false;
        _delegateMissionProgression.reset();
    }

    public bool hasProgression() {
        return true;
    }

    public float getProgression()
    {
        if (_invalid) {
            return 0f;
        }
        return _delegateMissionProgression.getProgression();
    }

    public void save(BinaryWriter writer) {
    }

    public void load(BinaryReader reader) {
    }
}
