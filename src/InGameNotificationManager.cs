/*
 * Collects notifications for completed missions and achievements in a first-in first-out queue and
 * signals listeners each time one is added. Start subscribes to the success events of both
 * managers. It also queues missions that were already finished when the session began. Consumers
 * check hasPendingNotification before taking the next item, and quest entries can be purged while
 * the other kinds stay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BrasaTia/Ingame Notification Manager")]
public partial class InGameNotificationManager : SingletonMonoBehaviour<InGameNotificationManager>
{
	private Queue<InGameNotification> notifications = new Queue<InGameNotification>();
	
	/// <summary>
	/// Starts with an empty handler, so raising it needs no null check when nobody has subscribed.
	/// </summary>
	public event Action onNewNotificationAvailable = () => {};
	
	public void Start()
	{
		MissionManager instance = SingletonMonoBehaviour<MissionManager>.Instance;
		instance.onQuestSuccess += onMissionSuccess;

		// Bug fix to add handling of finished missions between two sessions
		var missionsToProcess = instance.getFinishedMissions();
		foreach (var mission in missionsToProcess)
		{
			onMissionSuccess(mission);
		}

		AchievementManager instanceAchievement = SingletonMonoBehaviour<AchievementManager>.Instance;
		instanceAchievement.onAchievementSuccess += onAchievementSuccess;
	}

	public bool hasPendingNotification()
	{
		return notifications.Count > 0;
	}

	public InGameNotification getNextNotification()
	{
		// Queue.Dequeue throws InvalidOperationException on an empty queue, so callers must check
		// hasPendingNotification first.
		return notifications.Dequeue();
	}

	private void onMissionSuccess(ActiveMission quest)
	{
		// The item is queued before the event fires, so a listener can dequeue it at once.
		notifications.Enqueue(new QuestCompletedNotification(quest));
		onNewNotificationAvailable();
	}

	private void onAchievementSuccess(ProgressTrackedMission mission)
	{
		notifications.Enqueue(new AchievementCompletedNotification(mission));
		onNewNotificationAvailable();
	}

	public void clearPendingMissionMotifications()
	{
		// Building a new queue keeps the surviving notifications in their original order.
		Queue<InGameNotification> newQueue = new Queue<InGameNotification>();

		foreach (var notification in notifications)
		{
			var convertedToQuestCompletedNotification = notification as QuestCompletedNotification;
			if (convertedToQuestCompletedNotification == null)
			{
				newQueue.Enqueue(notification);
			}
		}

		notifications = newQueue;
	}


	public class QuestCompletedNotification : InGameNotification
	{
		public readonly ActiveMission mission;

		public QuestCompletedNotification(ActiveMission mission)
		{
			this.mission = mission;
		}
	}
	
	public class AchievementCompletedNotification : InGameNotification
	{
		public readonly ProgressTrackedMission mission;
		
		public AchievementCompletedNotification(ProgressTrackedMission mission)
		{
			this.mission = mission;
		}
	}
}
