/*
 * Fills one achievement row. The name comes from the localized key achievement. plus the mission's
 * GameCenterId, and the optional points label comes from the REWARDS table indexed by the Reward
 * value.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Achievement line")]
public class MAchievementLine : MonoBehaviour
{
    public UILabel mNameLabel;
    public UILabel mPointsLabel;

    public void showMission(ProgressTrackedMission achievementMission) {
        HeroMissionDescription achievement = (HeroMissionDescription) achievementMission.Description;

        if(mPointsLabel) {
            mPointsLabel.text = AchievementManager.Instance.REWARDS[(int)achievement.Reward].ToString();
        }

        mNameLabel.text = Localizer.Get("achievement." + achievement.GameCenterId);
    }

}
