/*
 * Shows queued mission notifications one at a time. displayNextNotification takes the next one
 * from InGameNotificationManager and, one frame later, fills the quest or achievement line and
 * slides the panel in. The tween's finish message calls onNotificationVisible, which schedules
 * hideNotification 3.5 seconds later, and the reverse tween's finish calls onNotificationHidden,
 * which clears the lines and takes the next one. The state field keeps new-notification events
 * from starting a second display while one runs, and it returns to IDLE once the queue is empty.
 */
using System;
using System.Collections;
using brasatia.statistics.mission.missions;
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/InGame Notifications")]
public class MInGameNotifications : MonoBehaviour
{
	private enum MissionNotificationState
	{
		IDLE,
		DISPLAYING_NOTIFICATION
	}

	public MQuestLine m_quest;

	public MAchievementLine m_achievementLine;

	public TweenPosition m_tween;

	private MissionNotificationState m_missionNotificationState;

	private Delayer m_lifeSpanDelay;

	public void OnEnable()
	{
		SingletonMonoBehaviour<InGameNotificationManager>.Instance.onNewNotificationAvailable += onNewNotificationAvailable;
		ObjectHelper.SetActive(m_quest.gameObject, false);
		ObjectHelper.SetActive(m_achievementLine.gameObject, false);
		m_missionNotificationState = MissionNotificationState.IDLE;
		// A hide timer left from before the disable is cancelled and dropped, and the panel snaps
		// to its hidden start position, before any pending notification is shown.
		if (m_lifeSpanDelay != null)
		{
			m_lifeSpanDelay.cancel();
			m_lifeSpanDelay = null;
		}
		base.transform.localPosition = m_tween.from;
		displayNextNotification();
	}

	public void OnDisable()
	{
		SingletonMonoBehaviour<InGameNotificationManager>.Instance.onNewNotificationAvailable -= onNewNotificationAvailable;
	}

	private void onNewNotificationAvailable()
	{
		if (m_missionNotificationState == MissionNotificationState.IDLE)
		{
			displayNextNotification();
		}
	}

	private void displayNextNotification()
	{
		InGameNotificationManager instance = SingletonMonoBehaviour<InGameNotificationManager>.Instance;
		if (!instance.hasPendingNotification())
		{
			m_missionNotificationState = MissionNotificationState.IDLE;
			return;
		}
		m_missionNotificationState = MissionNotificationState.DISPLAYING_NOTIFICATION;
		InGameNotificationManager.InGameNotification nextNotification = instance.getNextNotification();
		if (nextNotification is InGameNotificationManager.QuestCompletedNotification)
		{
			// Anything that is not a quest notification is cast to an achievement notification.
			StartCoroutine(displayMission(((InGameNotificationManager.QuestCompletedNotification)nextNotification).mission, setupQuestDisplay));
		}
		else
		{
			StartCoroutine(displayMission(((InGameNotificationManager.AchievementCompletedNotification)nextNotification).mission, setupAchievementDisplay));
		}
	}

	private IEnumerator displayMission<T>(T questMission, Action<T> setupAction) where T : Mission
	{
		yield return new WaitForEndOfFrame();
		setupAction(questMission);
		// callWhenFinished names a method called by message, so these strings must match the
		// public method names below.
		m_tween.callWhenFinished = "onNotificationVisible";
		m_tween.Play(forward: true);
	}

	private void setupQuestDisplay(ActiveMission questMission)
	{
		ObjectHelper.SetActive(m_achievementLine.gameObject, false);
		ObjectHelper.SetActive(m_quest.gameObject, true);
		m_quest.showSpecificMission(questMission, useSkipButton: false, showNewBorder: false);
	}

	private void setupAchievementDisplay(ProgressTrackedMission achievementMission)
	{
		ObjectHelper.SetActive(m_quest.gameObject, false);
		ObjectHelper.SetActive(m_achievementLine.gameObject, true);
		m_achievementLine.showMission(achievementMission);
	}

	private void hideNotification()
	{
		m_tween.callWhenFinished = "onNotificationHidden";
		m_tween.Play(forward: false);
	}

	public void onNotificationVisible()
	{
		m_lifeSpanDelay = Delayer.create(base.gameObject, hideNotification, 3.5f);
	}

	public void onNotificationHidden()
	{
		ObjectHelper.SetActive(m_quest.gameObject, false);
		ObjectHelper.SetActive(m_achievementLine.gameObject, false);
		displayNextNotification();
	}
}
