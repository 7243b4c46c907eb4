using System;
using System.Collections.Generic;
using System.IO;
using brasatia.utils;

/// <summary>
/// The achievements: those still to unlock, with their progress, and those unlocked. Saved under
/// the achievement manager's key as base64 of: the unlocked count and their Id and SubId, then the
/// count of those in progress and, for each, Id, SubId and the progression's own data.
/// </summary>
public class AchievementLog
{
	private const string KEY_ACHIEVEMENTS = "achievementMissions";

	public readonly ActiveMissions<ProgressTrackedMission> achievements = new ActiveMissions<ProgressTrackedMission>();

	private readonly List<MissionDescription> _finishedAchievements = new List<MissionDescription>();
	private readonly MissionProgressionFactory _missionProgressionFactory = new MissionProgressionFactory();

	/// <summary>
	/// Restores the saved state; every achievement of the catalog not unlocked yet is added, with
	/// its saved progress if any.
	/// </summary>
	public void init(SaveSession saveSession, AchievementCatalog catalog)
	{
		Dictionary<MissionDescription, ProgressTrackedMission> inProgress = new Dictionary<MissionDescription, ProgressTrackedMission>();
		string saved = saveSession.getString(KEY_ACHIEVEMENTS);
		if (!string.IsNullOrEmpty(saved))
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(saved))))
			{
				int finishedCount = reader.ReadInt32();
				for (int i = 0; i < finishedCount; i++)
				{
					_finishedAchievements.Add(catalog.getByKey(reader.ReadInt32(), reader.ReadInt32()));
				}
				int inProgressCount = reader.ReadInt32();
				for (int i = 0; i < inProgressCount; i++)
				{
					MissionDescription description = catalog.getByKey(reader.ReadInt32(), reader.ReadInt32());
					inProgress[description] = ProgressTrackedMission.Load(reader, description, _missionProgressionFactory);
				}
			}
		}

		foreach (HeroMissionDescription description in catalog.achievementDescriptions)
		{
			if (_finishedAchievements.Contains(description))
			{
				continue;
			}
			ProgressTrackedMission mission;
			if (!inProgress.TryGetValue(description, out mission))
			{
				mission = new ProgressTrackedMission(description, _missionProgressionFactory.create(description));
			}
			achievements.addMission(mission);
		}
	}

	public IEnumerable<MissionDescription> getFinishedAchievementSets()
	{
		return _finishedAchievements;
	}

	public void addFinishedAchievement(ProgressTrackedMission achievement)
	{
		_finishedAchievements.Add(achievement.Description);
		achievements.removeMission(achievement);
	}

	public void save(SaveSession saveSession, AchievementCatalog catalog)
	{
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(_finishedAchievements.Count);
			foreach (MissionDescription description in _finishedAchievements)
			{
				writer.Write(description.Id);
				writer.Write(description.SubId);
			}
			writer.Write(achievements.Count);
			foreach (ProgressTrackedMission mission in achievements)
			{
				writer.Write(mission.Description.Id);
				writer.Write(mission.Description.SubId);
				mission.Progression.save(writer);
			}
			writer.Flush();
			saveSession.setString(KEY_ACHIEVEMENTS, Convert.ToBase64String(stream.ToArray()));
		}
		saveSession.close();
	}
}
