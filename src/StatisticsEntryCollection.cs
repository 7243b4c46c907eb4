/*
 * Groups statistics entries so they can be registered with or removed from one dispatcher and
 * saved or loaded together.
 */
using System.Collections.Generic;
using brasatia.utils;

public class StatisticsEntryCollection
{
    private readonly StatisticsEventDispatcher statisticsEventDispatcher;

    private readonly List<StatisticsEntry> statsEntries;

    public StatisticsEntryCollection(StatisticsEventDispatcher statisticsEventDispatcher)
    {
        this.statisticsEventDispatcher = statisticsEventDispatcher;
        statsEntries = new List<StatisticsEntry>();
    }

    public void Add(StatisticsEntry entry)
    {
        statsEntries.Add(entry);
    }

    /// <summary>
    /// Only entries added so far are registered; later Add calls need another Register.
    /// </summary>
    public void Register()
    {
        foreach (StatisticsEntry entry in statsEntries)
        {
            statisticsEventDispatcher.addStatisticsEventListener(entry);
        }
    }

    public void Unregister()
    {
        foreach (StatisticsEntry entry in statsEntries)
        {
            statisticsEventDispatcher.removeStatisticsEventListener(entry);
        }
    }

    public void SaveAll(SaveSession saveSession)
    {
        foreach (StatisticsEntry entry in statsEntries)
        {
            entry.Save(saveSession);
        }

        // SaveAll closes the session after writing every entry; LoadAll leaves its session open.
        saveSession.close();
    }

    public void LoadAll(SaveSession saveSession)
    {
        foreach (StatisticsEntry entry in statsEntries)
        {
            entry.Load(saveSession);
        }
    }
}
