using System.Collections.Generic;
using System.IO;
using brasatia.statistics.mission.common;

/// <summary>
/// The missions accomplished (or skipped) since the last reset, most recent last. Saved as a count
/// then the Id and SubId of each.
/// </summary>
public class AccomplishedMissions
{
	private readonly List<MissionDescription> _missions = new List<MissionDescription>();

	public void addDescription(MissionDescription mission)
	{
		_missions.Add(mission);
	}

	public bool hasAlreadyAccomplisheMission(MissionDescription mission)
	{
		return _missions.Contains(mission);
	}

	/// <summary>
	/// The i-th most recent mission (0 is the last one); a DUMMY description when the history is
	/// shorter, so callers can compare its type without a check.
	/// </summary>
	public MissionDescription getHistoryItem(int i)
	{
		return i < _missions.Count ? _missions[_missions.Count - 1 - i] : new MissionDescription(MissionType.DUMMY);
	}

	public void reset()
	{
		_missions.Clear();
	}

	public void save(BinaryWriter writer)
	{
		writer.Write(_missions.Count);
		foreach (MissionDescription mission in _missions)
		{
			writer.Write(mission.Id);
			writer.Write(mission.SubId);
		}
	}

	/// <summary>
	/// Missions the catalog no longer holds are dropped.
	/// </summary>
	public void load(BinaryReader reader, MissionCatalog catalog)
	{
		_missions.Clear();
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			MissionDescription mission = catalog.getByKey(reader.ReadInt32(), reader.ReadInt32());
			if (mission != null)
			{
				_missions.Add(mission);
			}
		}
	}
}
