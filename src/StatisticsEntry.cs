/*
 * Sums the amounts of one statistics event type into a public Value and stores it in a save
 * session under a key built from the entry name.
 */
using System;
using System.Collections.Generic;

using brasatia.statistics.core;
using brasatia.utils;

public class StatisticsEntry : StatisticsEventListener
{
    public readonly String EntryName;

    private StatisticsEventType type;
    public int Value;

    public StatisticsEntry(String name, StatisticsEventType type)
    {
        this.EntryName = name;
        this.type = type;
    }

    public void Save(SaveSession saveSession)
    {
        // The key is StatsEntry_ plus the name, so two entries with the same name overwrite each
        // other.
        saveSession.setInt(saveEntryKey(), Value);
    }

    public void Load(SaveSession saveSession)
    {
        Value = saveSession.getInt(saveEntryKey());
    }

    private String saveEntryKey()
    {
        return "StatsEntry_" + EntryName;
    }

    // ---------------------------------------------------------------------- // StatisticsEventListener implementation

    public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
    {
        // The parameter is ignored; only amounts add up.
        Value += amount;
    }

    public IEnumerator<StatisticsEventType> getEventTypesToListen()
    {
        yield return type;
    }
}
