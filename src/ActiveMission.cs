/*
 * Ties a mission description to its progression and turns the progression's success signal into
 * this mission's own event. The constructor subscribes to the progression. On success the mission
 * marks itself completed, logs, notifies its listeners and then unsubscribes, so each instance
 * reports success once. Save and Load share one binary layout: the two ids, the two flags, then
 * the progression's own bytes.
 */
using System;
using System.IO;

using brasatia.statistics.mission.missions;


public class ActiveMission : Mission
{
	private Action<Mission> onMissionSuccessAction;

	public MissionDescription  Description  { get; private set; }

	public brasatia.statistics.mission.missions.progression.MissionProgression  Progression  { get; private set; }

	public bool  IsCompleted  { get; private set; }
	public bool  IsActive  { get; private set; }

	public ActiveMission(MissionDescription missionDescription, brasatia.statistics.mission.missions.progression.MissionProgression missionProgression)
	{
		this.Description = missionDescription;
		this.Progression = missionProgression;
		
		missionProgression.onMissionSuccess += onSucess;

		IsActive = true;
	}
	
	public event Action<Mission> onMissionSuccess
	{
		add
		{
			onMissionSuccessAction += value;
		}
		remove
		{
			onMissionSuccessAction -= value;
		}
	}

	private void onSucess()
	{
		IsCompleted = true;
		Logger.Log("Mission success ! : " + Description);

		// Listeners must be attached before success can fire, because the stored delegate is
		// invoked directly.
		onMissionSuccessAction(this);

		Progression.onMissionSuccess -= onSucess;
    }

	public void reset()
	{
		Progression.reset();
	}

	public void Save(BinaryWriter writer)
	{ 
        writer.Write(Description.Id);
        writer.Write(Description.SubId);
		
		writer.Write(IsCompleted);
		writer.Write(IsActive);

		Progression.save(writer);
    }

	public static ActiveMission Load(BinaryReader reader, MissionCatalog missionRepository, MissionProgressionFactory missionProgressionFactory)
	{
		var type = reader.ReadInt32();
		var bundle = reader.ReadInt32();
		
		var descriptor = missionRepository.getByKey(type, bundle);

		var completed = reader.ReadBoolean();
		var active = reader.ReadBoolean();
		// The constructor sets IsActive to true, so the saved flags are applied after construction
		// to restore them.
		var mission = LoadProgression(reader, descriptor, missionProgressionFactory);
		mission.IsCompleted = completed;
		mission.IsActive = active;

		return mission;
    }

	public static ActiveMission LoadProgression(BinaryReader reader, MissionDescription descriptor, MissionProgressionFactory missionProgressionFactory)
	{
		var missionProgression = missionProgressionFactory.create(descriptor);
        missionProgression.load(reader);

        return new ActiveMission(descriptor, missionProgression);
	}

	/// <summary>
	/// Runs the same path as a real success, including notifying listeners and unsubscribing from
	/// the progression.
	/// </summary>
	public void ForceComplete()
	{
		onSucess();
	}

	public void Deactivate()
	{
		IsActive = false;
	}
}
