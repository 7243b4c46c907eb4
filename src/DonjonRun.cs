/*
 * Holds the design data for one donjon run: length, runner, speeds, mission type and weighted
 * mission tables. In the editor it draws guide lines one screen width apart.
 * getSpeedForCurrentScreen picks the normal speed or a separate value for narrower screens.
 */
using System.Collections.Generic;
using UnityEngine;

public class DonjonRun : MonoBehaviour {
    public enum Decor {
        CORRIDOR,
        TREASURE,
        JAIL,
        LIVING_ROOM
    }
    public enum MissionType {
        COLLECT_COINS,
        KILL_GUARDS,
        RUN_DISTANCE,
        RESIST_DRAGON_DISTANCE,
        RESIST_WITCHES_DISTANCE,
        CATCH_SHIELDS,
        RESIST_TIME,
        RESIST_DRAGON_TIME,
        RESIST_WITCHES_TIME
    }
    public enum Runner {
        KNIGHT,
        WIZARD,
        ARCHER
    }
    [System.Serializable]
    public class MissionDifficulty {
        public int probability;
        public List<DonjonRun.Mission> missionList;
    }
    [System.Serializable]
    public class Mission {
        public int goal;
        public int gain;
        public int probability;
    }
    public int difficulty;
    /// <summary>
    /// Read by DonjonRunSection as a distance in meters, converted to pixels to find where the run
    /// ends.
    /// </summary>
    public int width;
    public DonjonRun.Runner runner;
    public int speed;
    public int speed4_3;
    public DonjonRun.MissionType missionType;
    public List<DonjonRun.MissionDifficulty> missionDifficultyList;

    public void OnDrawGizmos() {
        Gizmos.color = new Color(1f, 0f, 0f, 1f);
        // 100 red lines at x = 0, 1024, ..., 101376, each spanning y from -400 to 400.
        for (int i = 0; i < 100; i++) {
            Gizmos.DrawLine(new Vector3(1024 * i, -400f, 0f), new Vector3(1024 * i, 400f, 0f));
        }
        Gizmos.color = Color.white;
    }

    public int getSpeedForCurrentScreen() {
        // Zero means no narrow-screen speed is set, so the normal speed is used on every screen.
        if (this.speed4_3 == 0) {
            return this.speed;
        }
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        // Below a 1.4 aspect ratio the narrow speed is used: 1024x768 gives 1.33, so speed4_3;
        // 1920x1080 gives 1.78, so speed.
        return (!(aspectRatio < 1.4f)) ? this.speed : this.speed4_3;
    }
}
