/*
 * Counts dragon phases the hero survives, driven by statistics events. A phase opens on
 * DRAGON_ARRIVING, is spoiled by HERO_DYING and closes on DRAGON_FINISHED; success is raised when
 * the count reaches the required amount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

public class DragonArrivalProgression : StatisticsEventListener, MissionProgression {
    private readonly int _requieredAmount;

    private int _progression;
    private bool _heroDied;
    private bool _dragonActive;

    private Action _onMissionSuccess;

    public DragonArrivalProgression(int requieredAmount) {
        _requieredAmount = requieredAmount;
    }

    public event Action onMissionSuccess {
        add { _onMissionSuccess += value; }
        remove { _onMissionSuccess -= value; }
    }

    // ---------------------------------------------------------------------- // StatisticsEventListener implementation

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount) {
        // A new arrival starts a fresh phase, clearing any death from an earlier one.
        if (type == StatisticsEventType.DRAGON_ARRIVING) {
            _dragonActive = true;
            _heroDied = false;
        }
        else if (_dragonActive) {
            if (type == StatisticsEventType.HERO_DYING) {
                _heroDied = true;
            }
            else if (type == StatisticsEventType.DRAGON_FINISHED) {
                if (!_heroDied) {
                    missionSucceeded();
                }
                _dragonActive = false;
            }
        }
    }

    private void missionSucceeded() {
        _progression++;
        // Equality, not >=, so success is raised at the moment the count hits the target. Example
        // with 2 required: a clean phase gives 1 (progress 0.5), a phase with HERO_DYING leaves 1,
        // and the next clean phase gives 2 and raises success.
        if (_progression == _requieredAmount) {
            _onMissionSuccess();
        }
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen() {
        yield return StatisticsEventType.DRAGON_ARRIVING;
        yield return StatisticsEventType.DRAGON_FINISHED;
        yield return StatisticsEventType.HERO_DYING;
    }

    public void reset() {
        _heroDied = false;
        _progression = 0;
    }

    public bool hasProgression() {
        return true;
    }

    public float getProgression() {
        return _progression / (float) _requieredAmount;
    }

    /// <summary>
    /// Only the count is stored; the phase flags are not.
    /// </summary>
    public void save(BinaryWriter writer) {
        writer.Write(_progression);
    }

    public void load(BinaryReader reader) {
        _progression = reader.ReadInt32();
    }
}
