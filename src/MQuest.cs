/*
 * Drives the quest screen: three quest lines show the running missions from the quest log in slots
 * 0 to 2, a bar and label count the finished quests of the whole set, and a reset panel appears
 * once that set is complete. Skipping is paid for inside MQuestLine, which then calls
 * onMissionSkipped here. The mission manager swaps the mission, the old line slides off to the
 * left while the spare m_newQuest line slides in from the right with the replacement.
 * onReplacementComplete then moves the old line back, loads the new mission into it and hides the
 * spare.
 */
using Holoville.HOTween;
using brasatia.model;
using brasatia.analytics;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.progression;
using UnityEngine;

public class MQuest : MInterface
{
    [SerializeField]
    private MQuestLine m_quest1;
    [SerializeField]
    private MQuestLine m_quest2;
    [SerializeField]
    private MQuestLine m_quest3;
    /// <summary>
    /// Spare line used only for the slide-in animation; it is hidden when the screen opens and
    /// after each replacement, since the new mission ends up on the original line.
    /// </summary>
    [SerializeField]
    private MQuestLine m_newQuest;

    [SerializeField]
    private UISlider m_globalProgressionBar;
    [SerializeField]
    private UILabel m_globalProgressionLabel;

    [SerializeField]
    private UILabel m_resetAllButtonLabel;

    [SerializeField]
    private GameObject m_resetAllPanel;


    public override void showInterface()
    {
        // Wall background textures are loaded here and released in hideInterface, so the two calls
        // stay paired.
        ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.wallBackground);
        base.showInterface();

        this.updateHomeQuests();
        MenuInterfaceManager.Instance.Doors.openDoors(0.25f, null);
        ObjectHelper.SetActive(this.m_newQuest.gameObject, false);

        ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.QUEST);
    }

    public override void hideInterface()
    {
        base.hideInterface();
        ZaltevikTextureManager.Instance.unloadTextureRessourceArray(ZaltevikTextureManager.Instance.wallBackground);
    }

    /// <summary>
    /// Reloads all three slots from the quest log, then refreshes the counter; the reset panel is
    /// shown only when the global progression reports complete.
    /// </summary>
    private void updateHomeQuests()
    {
        enableQuestLine(this.m_quest1, 0);
        enableQuestLine(this.m_quest2, 1);
        enableQuestLine(this.m_quest3, 2);

        GlobalProgression globalProgression = MissionManager.Instance.getGlobalProgression();
        this.updateGlobalProgression(globalProgression);
        ObjectHelper.SetActive(this.m_resetAllPanel, globalProgression.IsComplete());
    }

    /// <summary>
    /// Binds the line to the mission at slot index with the skip button allowed, then snaps its
    /// world x back to 0, which also undoes any sideways offset a slide left behind.
    /// </summary>
    private void enableQuestLine(MQuestLine questLine, int index)
    {
        questLine.showMissionLogQuest(index, true, this.onMissionSkipped);
        Vector3 screenAlignedQuestPosition = questLine.transform.position;
        screenAlignedQuestPosition.x = 0;
        questLine.transform.position = screenAlignedQuestPosition;
    }

    private void updateGlobalProgression(GlobalProgression progression)
    {
        // Fraction of finished quests, for example 3 of 12 gives 3/12f = 0.25; the cast to float
        // keeps the division from truncating to 0.
        this.m_globalProgressionBar.sliderValue = progression.CompletedQuestCount/(float)progression.TotalQuestCount;
        string txt = Localizer.Get("quest.globalProgression", new object[]{progression.CompletedQuestCount, progression.TotalQuestCount});
        LabelUtility.SetText(this.m_globalProgressionLabel, txt, true);
    }

    private void onMissionSkipped(MQuestLine line)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiParchment, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
        // The line still holds the skipped mission here, because it only takes newMission in
        // onReplacementComplete; so the analytics event below reports the skipped mission's
        // description.
        ActiveMission newMission = MissionManager.Instance.skipMission(line.getMission());
        this.animateQuestReplacement(line, newMission);
        GlobalProgression globalProgression = MissionManager.Instance.getGlobalProgression();
        this.updateGlobalProgression(globalProgression);

        ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.QUEST_SKIPPED, line.getMission().Description);

        // When this skip completes the whole set, all three slots are reloaded from the quest log
        // at once and the reset panel is shown.
        if (globalProgression.IsComplete())
        {
            this.updateHomeQuests();
        }
    }

    private void animateQuestReplacement(MQuestLine line, ActiveMission newMission)
    {
        // Slides the line one virtual screen width to the left over 0.5 s. When skipMission
        // returns null no spare line is used, so the line stays off screen and the skip buttons
        // stay enabled.
        Vector3 newPosition = line.transform.localPosition - new Vector3(UIManager.VirtualScreenSize.x, 0, 0);
        HOTween.To(line.transform, 0.5f, "localPosition", newPosition);
        if (newMission != null)
        {
            // The spare line starts one screen width to the right of the outgoing line and, after
            // a 0.125 s delay, tweens to the line's local position as read here.
            m_newQuest.transform.localPosition = line.transform.localPosition + new Vector3(UIManager.VirtualScreenSize.x, 0, 0);
            ObjectHelper.SetActive(m_newQuest.gameObject, true);
            m_newQuest.showSpecificMission(newMission, true, true);

            TweenParms parms = new TweenParms().Delay(0.125f).Prop("localPosition", line.transform.localPosition);
            parms.OnComplete(() => this.onReplacementComplete(line, newMission));
            HOTween.To(m_newQuest.transform, 0.5f, parms);

            // Skip buttons, the spare line's too, stay disabled until the slide finishes, so a
            // second skip cannot start while the spare line is in use.
            this.enableSkipButtons(false);
        }
    }

    private void enableSkipButtons(bool enable)
    {
        m_quest1.enableSkipButtonInteraction(enable);
        m_quest2.enableSkipButtonInteraction(enable);
        m_quest3.enableSkipButtonInteraction(enable);
        m_newQuest.enableSkipButtonInteraction(enable);
    }

    /// <summary>
    /// Runs when the spare line's tween ends: the original line returns to world x 0 and shows the
    /// new mission, and the spare is hidden, so the same line object ends up in its old slot.
    /// </summary>
    private void onReplacementComplete(MQuestLine line, ActiveMission questMission)
    {
        Vector3 badlyPositionQuest = line.transform.position;
        badlyPositionQuest.x = 0;
        line.transform.position = badlyPositionQuest;
        ObjectHelper.SetActive(line.gameObject, true);
        ObjectHelper.SetActive(m_newQuest.gameObject, false);
        line.showSpecificMission(questMission, true, true);
        this.enableSkipButtons(true);
    }

    private void onBackButtonPressed()
    {
        MenuInterfaceManager.Instance.showMenu(MenuInterfaceManager.Instance.menuInterfaceHome, true);
    }

    private void onResetAllButtonClicked()
    {
        // After the reset, updateHomeQuests re-reads the quest log and hides the reset panel
        // unless the global progression still reports complete.
        MissionManager.Instance.resetAllMissions();
        this.updateHomeQuests();
    }
}
