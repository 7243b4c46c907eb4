/*
 * Counts near misses of one enemy object within runs where the hero is still alive. A near miss
 * counts on NEAR_MISS_EXIT after a NEAR_MISS_ENTER for that object. GAME_STARTED clears the run
 * flags, and HERO_DYING stops counting until the next start. Success is raised when the count
 * reaches or passes the required amount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.progression;

public class NearMissEnemyProgression : StatisticsEventListener, MissionProgression
{
    private readonly int _requieredAmount;
    private readonly EnemyObject _enemyObject;

    private int _progression;
    private bool _nearMissDetected;
    private bool _heroHasBeenHitOrDied;

    private Action _onMissionSuccess;

    public NearMissEnemyProgression(int requiredAmount, EnemyObject enemyObject)
    {
        _requieredAmount = requiredAmount;
        _enemyObject = enemyObject;
    }

    public event Action onMissionSuccess
    {
        add { _onMissionSuccess += value; }
        remove { _onMissionSuccess -= value; }
    }

    public void reset()
    {
        _progression = 0;
        _heroHasBeenHitOrDied = false;
    }

    public bool hasProgression()
    {
        return true;
    }

    public float getProgression()
    {
        return _progression/(float)_requieredAmount;
    }

    public void save(BinaryWriter writer)
    {
        writer.Write(_progression);
    }

    public void load(BinaryReader reader)
    {
        _progression = reader.ReadInt32();
    }

    // ---------------------------------------------------------------------- // StatisticsEventListener implementation

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
    {
        // A new run clears both flags but keeps the stored count.
        if (type == StatisticsEventType.GAME_STARTED)
        {
            _nearMissDetected = false;
            _heroHasBeenHitOrDied = false;
            return;
        }

        // After a death every event except GAME_STARTED is ignored.
        if (_heroHasBeenHitOrDied)
        {
            return;
        }

        if (type == StatisticsEventType.HERO_DYING)
        {
            _nearMissDetected = false;
            _heroHasBeenHitOrDied = true;
            return;
        }

        // Only NEAR_MISS_ENTER and NEAR_MISS_EXIT of the listened types get here, and the cast
        // expects them to carry the enemy object; events for other objects are skipped.
        if ((EnemyObject) parameter != _enemyObject)
        {
            return;
        }

        if (type == StatisticsEventType.NEAR_MISS_ENTER && !_nearMissDetected)
        {
            _nearMissDetected = true;
        }
        else if (type == StatisticsEventType.NEAR_MISS_EXIT && _nearMissDetected)
        {
            // Example with 3 required: three enter and exit pairs on the object in living runs
            // give progress 1/3, 2/3, then 1 with success.
            missionSucceeded();
        }
    }

    private void missionSucceeded()
    {
        _progression++;
        if (_progression >= _requieredAmount)
        {
            _onMissionSuccess();
        }
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen()
    {
        yield return StatisticsEventType.NEAR_MISS_ENTER;
        yield return StatisticsEventType.NEAR_MISS_EXIT;
        yield return StatisticsEventType.HERO_DYING;
        yield return StatisticsEventType.GAME_STARTED;
    }
}
