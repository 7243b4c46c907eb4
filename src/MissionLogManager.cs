/*
 * Keeps the running missions topped up to a target count, replaces missions that finish, remembers
 * accomplished ones and persists all of it in a save session. Load must run first: it creates the
 * pool picker that generateMission needs, restores saved missions, then fills the remaining slots.
 * New missions come from the picker, get a progression from the factory and are added to
 * RunningMissions. save writes a base64 string that LoadSavedMissions reads back in the same
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using brasatia.statistics.mission;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.utils;

public class MissionLogManager
{ 
	private const string PREFS_SCORE = "MissionLog";

	private const int MAX_MISSION_GENERATED = 6;
	
	private const int EARLY_START_POSSIBILITY = 15;
	private const int MIN_MISSION_EARLY_START = 2;

	private readonly int missionCount;  
	private readonly MissionCatalog missionRepository;
	private readonly GlobalGameInfoProvider gameInfoProvider;

	private MissionPoolPicker mMissionLoader;
	private readonly AccomplishedMissions mAccomplishedMissions = new AccomplishedMissions();
	
	public readonly ActiveMissions<ActiveMission> RunningMissions = new ActiveMissions<ActiveMission>();
	private MissionProgressionFactory mMissionProgressionFactory = new MissionProgressionFactory();

    public MissionLogManager(int missionCount, MissionCatalog missionRepository, GlobalGameInfoProvider gameInfoProvider)
    {
        this.missionCount = missionCount;
		this.missionRepository = missionRepository;
		this.gameInfoProvider = gameInfoProvider;
    }

    public void Load(SaveSession saveSession)
	{

		// generateMission dereferences this picker, so FillActiveMissions and
		// ReplaceCompletedMission only work after Load.
		mMissionLoader = new MissionPoolPicker(mAccomplishedMissions, RunningMissions.getMissionDescriptionEnumerable());

		try
		{
			LoadSavedMissions(saveSession);
		}
		catch (Exception e)
        {
            // A load failure is only logged, so filling still runs and keeps any missions added
            // before the failure.
            Logger.LogError("Unable to load mission log from preferences. setting. " + e);
        } 
        
		FillActiveMissions();
	 
    }

	public void FillActiveMissions()
	{
		// Stops at missionCount or when the picker has nothing left; e.g. with missionCount 3 and
		// one restored mission, up to two are generated.
		while ( RunningMissions.Count < missionCount )
        {
		    var mission = generateMission();
		    if ( mission == null )
		    {
		        Logger.Log("No new mission available");
		        break;
		    }
        }
	}

    private ActiveMission generateMission()
    {
		var missionDescription = mMissionLoader.pickMission(missionRepository, gameInfoProvider);

		if ( missionDescription == null ) { return null; }


		Logger.Log("Adding mission : " + missionDescription);

		var missionProgression = mMissionProgressionFactory.create(missionDescription);
		var mission = new ActiveMission(missionDescription, missionProgression); 

        // The fill loop depends on this add to raise RunningMissions.Count.
        RunningMissions.addMission(mission);


		return mission;

    }

	public IEnumerable<ActiveMission> GetActiveMissions()
	{
		return RunningMissions;
	}

	public ActiveMission ReplaceCompletedMission(Mission mission)
	{
		RunningMissions.removeMission(mission);
		mAccomplishedMissions.addDescription(mission.Description);
		// May return null when the picker finds no candidate, which leaves one fewer running
		// mission.
		return generateMission();
	}

	/// <summary>
	/// Writes what LoadSavedMissions reads: base64 of the mission count, each mission as a
	/// size-prefixed block, then the accomplished history; then closes the session.
	/// </summary>
	public void save(SaveSession saveSession)
	{
		using (var mStream = new MemoryStream())
		using (var writer = new BinaryWriter(mStream))
		{
			writer.Write(RunningMissions.Count);
			foreach (var mission in RunningMissions)
			{
				// Each mission is written to its own buffer so that its byte length can be written
				// first, letting the loader skip a block it cannot read.
				using (var block = new MemoryStream())
				using (var blockWriter = new BinaryWriter(block))
				{
					mission.Save(blockWriter);
					// Flushed so the length taken on the next line covers every byte written.
					blockWriter.Flush();
					writer.Write((int) block.Length);
					writer.Write(block.ToArray());
				}
			}
			mAccomplishedMissions.save(writer);
			writer.Flush();
			saveSession.setString(PREFS_SCORE, Convert.ToBase64String(mStream.ToArray()));
		}
		saveSession.close();
	}

    public void LoadSavedMissions(SaveSession saveSession)
    {
		var str = saveSession.getString(PREFS_SCORE);

		if (string.IsNullOrEmpty(str)) { return; }

		 
		var data = Convert.FromBase64String(str);
		using (var mStream = new MemoryStream(data))
		using (var reader = new BinaryReader(mStream))
		{
			var count = reader.ReadInt32();

			for (var i = 0; i < count; i++)
			{
				var mission = loadMissionLogItem(reader);
				if ( mission == null ) { continue; }

				RunningMissions.addMission(mission);

				if ( mission.IsCompleted )
				{
					// Replays the success path for missions that were saved as completed.
					mission.ForceComplete();
                }
			}

			// Read after the last block, so every block must be either fully consumed or skipped.
			mAccomplishedMissions.load(reader, missionRepository);
		}
    }

    private ActiveMission loadMissionLogItem(BinaryReader reader)
    {
        var size = reader.ReadInt32();
		var position = reader.BaseStream.Position; 
        try
		{

			return ActiveMission.Load(reader, missionRepository, mMissionProgressionFactory);

        }
		catch (Exception e)
		{
			
			Logger.LogError("Unable to load mission : " + e);
        }

       	// Only reached after a failure: the stream is moved past the block. E.g. size 14 read with
       	// the position then at 4 resumes at 18. A successful Load returns without this seek, so it
       	// must read exactly size bytes.
       	reader.BaseStream.Position = position + size;

		return null;
    }

	public IEnumerable<MissionDescription> ExcludeAccomplished(IEnumerable<MissionDescription> missions)
	{
		// Deferred, so accomplishment is checked when the result is enumerated, not when this is
		// called.
		return missions.Where(x => !mAccomplishedMissions.hasAlreadyAccomplisheMission(x));
	}

	public void UpdateMissions()
	{

		foreach (var missionLogItem in RunningMissions)
		{
 
            // Only construction or ActiveMission.Load set IsActive again.
            missionLogItem.Deactivate();
 
		}
 
	}
	 

    public bool HasMissionOfType(MissionType missionType)
    {
        return RunningMissions.hasMissionOfType(missionType);
    }

	public ActiveMission ReplaceMission(ActiveMission mission)
    {
        return ReplaceCompletedMission(mission);
    }


    public void ClearAccomplished()
    {
        mAccomplishedMissions.reset();
    }


    public bool IsAccomplished(MissionDescription missionDescriptor)
    {
        return mAccomplishedMissions.hasAlreadyAccomplisheMission(missionDescriptor);
    }
}
