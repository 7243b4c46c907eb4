/*
 * Like ActiveMission, it relays the progression's success once and then unsubscribes, but it keeps
 * no completed or active flags and caches a progression snapshot instead. HasProgressed compares
 * the live value with that snapshot and RecordProgress moves the snapshot forward, so callers
 * check first and record after. Load reads only the progression bytes, and the caller supplies the
 * description.
 */
using System;
using System.IO;

using brasatia.statistics.mission.missions;

public class ProgressTrackedMission : Mission
{
	/**
	 * Current progression
	 */
	private float mRunningProgression;
	private Action<Mission> onMissionSuccessAction;
	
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

	public MissionDescription  Description  { get; private set; }

	public brasatia.statistics.mission.missions.progression.MissionProgression  Progression  { get; private set; }

	public ProgressTrackedMission(MissionDescription missionDescription, brasatia.statistics.mission.missions.progression.MissionProgression missionProgression)
	{
		this.Description = missionDescription;
		this.Progression = missionProgression;
		
		missionProgression.onMissionSuccess += onSucess;

        // Snapshot taken at construction, so progress restored by Load does not count as new.
        mRunningProgression = missionProgression.getProgression();
	}

	private void onSucess()
	{

		Logger.Log("Mission success ! : " + Description);

		onMissionSuccessAction(this);

		Progression.onMissionSuccess -= onSucess;
    }

	public void reset()
	{
		Progression.reset();
	}

	public static ProgressTrackedMission Load(BinaryReader reader, MissionDescription descriptor, MissionProgressionFactory missionProgressionFactory)
	{
		var missionProgression = missionProgressionFactory.create(descriptor);
        missionProgression.load(reader);

		return new ProgressTrackedMission(descriptor, missionProgression);
	}

    public bool HasProgressed()
	{
        var newProgression = Progression.getProgression();

        // Strictly greater: e.g. snapshot 0.4 and current 0.5 gives true until RecordProgress is
        // called, while an equal or lower value gives false.
        return newProgression > mRunningProgression;
	}
	
	public void RecordProgress()
	{
		mRunningProgression = Progression.getProgression();
 	}

    public float GetLastProgress()
    {
        return mRunningProgression;
    }
}
