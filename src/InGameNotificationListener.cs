/*
 * Collects achievements and quests completed during play from manager events. When the application
 * enters the game-over state, it posts one Facebook Open Graph completion item for each. The
 * subscriptions are added in OnEnable and removed in OnDisable. Both lists are cleared only when
 * the application leaves game over, so entries keep collecting until then.
 */
using System;
using brasatia.statistics.mission;
using brasatia.statistics.mission.common;
using sd = brasatia.statistics.mission.missions.description;
using System.Collections.Generic;

using UnityEngine;
using brasatia.statistics.mission.missions.description;
using brasatia.utils;
public class InGameNotificationListener : MonoBehaviour {
	
	private List<ProgressTrackedMission> listCompleteAchievements = new List<ProgressTrackedMission>(); 
	private List<ActiveMission> listCompleteQuests = new List<ActiveMission>(); 
	
	
	void OnEnable()
    {
		// Each OnEnable adds a subscription, and OnDisable must remove it to avoid duplicate
		// handler calls.
		AchievementManager.Instance.onAchievementSuccess += onAchievementSuccess;
		MissionManager.Instance.onQuestSuccess += onQuestSuccess;
		ApplicationManager.Instance.onStateChanged += onApplicationStateChanged;
    }
    

    void OnDisable()
    {  
		// ignore exceptions
		try{
		AchievementManager.Instance.onAchievementSuccess -= onAchievementSuccess;
		MissionManager.Instance.onQuestSuccess -= onQuestSuccess;
		ApplicationManager.Instance.onStateChanged -= onApplicationStateChanged;
		}catch(Exception){
		}
    }
	
	
	void onAchievementSuccess(ProgressTrackedMission achievement){
        listCompleteAchievements.Add(achievement);
    }
	
	void onQuestSuccess(ActiveMission quest){
		listCompleteQuests.Add(quest);
	}
	
	void onApplicationStateChanged (ApplicationState oldState, ApplicationState newState){	
		if (newState.getId() == ApplicationStateId.GAME_OVER)
		{
			foreach(ProgressTrackedMission lAchievementInstance in listCompleteAchievements)
			{
				// The summary text comes from MissionTextVisitor, and the Open Graph object name
				// is the mission type in lower case.
				string lSummaryString = MissionTextVisitor.DescribeMission(lAchievementInstance.Description, null);
				FacebookShare.PostOpenGraphItem(
					this, 
					FacebookShare.Complete, 
					FacebookShare.Achievement, 
					lAchievementInstance.Description.Type.ToString().ToLowerInvariant(), 
					lSummaryString,
					Localizer.Get("opengraph.complete.achievement.description"));
			}
			foreach(ActiveMission lQuest in listCompleteQuests)
			{
				// Only brush-past quests against a witch or a fireball get a second description,
				// such as "_witch". All other quests pass an empty string.
				String lSecondDescriptionString = String.Empty;
				if (lQuest.Description.Type == MissionType.BRUSH_PAST_OBSTACLE)
				{
					// Add wich monster to brush as optional description
					if (lQuest.Description.Enemy == sd.EnemyObject.WITCH ||
					    lQuest.Description.Enemy == sd.EnemyObject.FIREBALL)
					{
						lSecondDescriptionString = "_" + lQuest.Description.Enemy.ToString().ToLower();
					}
						
				}
				string lSummaryString = MissionTextVisitor.DescribeMission(lQuest.Description, null);
				FacebookShare.PostOpenGraphItem(
					this,
					FacebookShare.Complete, 
					FacebookShare.Quest, 
					lQuest.Description.Type.ToString().ToLowerInvariant(),
					lSummaryString,
					Localizer.Get("opengraph.complete.quest.description"),
					lSecondDescriptionString);
			}
		}
		
		// Clearing is tied to leaving game over rather than to posting, so the posted entries stay
		// in the lists until the next state change.
		if(oldState.getId() == ApplicationStateId.GAME_OVER){
			listCompleteAchievements.Clear();
			listCompleteQuests.Clear();
		}
	}
}
