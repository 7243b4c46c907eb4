/*
 * Runs the quest part of the game over screen. Finished missions are copied into a queue and shown
 * one at a time with a reward animation, whose completion callback takes the next mission after a
 * 0.5 s pause. Once the queue is empty, the missions are replaced, the three summary lines animate
 * in, and the next button slides in last. showInterfaceQuestOver must run first because it fills
 * the queue that the other methods drain.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brasatia.analytics;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween;

public class MGameOverQuestOver : MGameOverInterface
{
	///Attributes
	[SerializeField]
	private MQuestLine	m_questLine;
	[SerializeField]
	private QuestCompletedAnim	m_questCompletedAnim;
	[SerializeField]
	private MQuestLine	m_quest1;
	[SerializeField]
	private MQuestLine	m_quest2;
	[SerializeField]
	private MQuestLine	m_quest3;
	[SerializeField]
	private TweenPosition	m_tweenPositionButtonNext;
	
	// nexts missoin to finish.
	private Queue<ActiveMission> m_nextsFinishedMissionsResult;
	
	//////////////////////////////////////////////////////////

	private void onNextButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
	}
	
	public void showInterfaceQuestOver(bool iUseAnimation)
	{
		// Mother
		this.showInterface(iUseAnimation);
		
		// Dequeuing from this copy leaves the collection the manager returned unchanged.
		this.m_nextsFinishedMissionsResult = new Queue<ActiveMission>(SingletonMonoBehaviour<MissionManager>.Instance.getFinishedMissions());
				
		foreach (ActiveMission mr in this.m_nextsFinishedMissionsResult)
		{
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.QUEST_COMPLETE, mr.Description);
		}
		
		ObjectHelper.SetActive(this.m_quest1.gameObject, false);
		ObjectHelper.SetActive(this.m_quest2.gameObject, false);
		ObjectHelper.SetActive(this.m_quest3.gameObject, false);
		
		// Puts the next button back at its tween start, so it only reaches its end position when
		// waitBeforeDisplayNextButton plays the tween.
		this.m_tweenPositionButtonNext.cachedTransform.localPosition = this.m_tweenPositionButtonNext.from;
		this.m_tweenPositionButtonNext.Reset();
		
		this.m_questCompletedAnim.reset();
		// Called directly to start the loop; with no finished missions it goes straight to the
		// summary.
		this.onQuestAnimFinished();
	}
	
	IEnumerator waitBeforeUpdateQuest()
	{
		yield return new WaitForSeconds(0.5f);
		this.updateQuest();
	}
	
	/// <summary>
	/// Each call consumes one mission and passes onQuestAnimFinished as the callback, which is what
	/// advances the loop.
	/// </summary>
	private void updateQuest()
	{
		ActiveMission mr = this.m_nextsFinishedMissionsResult.Dequeue();
	
		this.m_questLine.showSpecificMission(mr, false, true);	// display new mission (for animation)
		
		this.m_questCompletedAnim.startAnimation(SingletonMonoBehaviour<MissionManager>.Instance.getReward(mr.Description.Reward), this.onQuestAnimFinished);
	}
	
	/// <summary>
	/// Runs after each reward animation; replaceFinishedMissions runs only when no mission is left
	/// in the queue.
	/// </summary>
	private void onQuestAnimFinished()
	{
		// ça laisse le temps de slide jusqu?a l'ecran de droite
		if (this.m_nextsFinishedMissionsResult.Count >0)
		{
			StartCoroutine(this.waitBeforeUpdateQuest());
		}
		else
		{
			SingletonMonoBehaviour<MissionManager>.Instance.replaceFinishedMissions();
			
			StartCoroutine(this.showQuestSummary());
		}
	}

	/// <summary>
	/// Ends the reward animation, then after 0.5 s animates the lines for indices 0 to 2 together
	/// and starts the 1.5 s timer for the next button.
	/// </summary>
	IEnumerator showQuestSummary()
	{		
		this.m_questCompletedAnim.finishAnimation();
		
		yield return new WaitForSeconds(0.5f);
		
		this.playMissionApparitionAnimation(0, this.m_quest1);
		this.playMissionApparitionAnimation(1, this.m_quest2);
		this.playMissionApparitionAnimation(2, this.m_quest3);
		
		StartCoroutine(this.waitBeforeDisplayNextButton(1.5f));
	}
		
	/// <summary>
	/// Fills the line for this index before reading its mission. An empty slot gets no animation,
	/// an active mission slides in, and any other mission pops in by scale.
	/// </summary>
	private void playMissionApparitionAnimation(int iIndex, MQuestLine iQuestLine)
	{
		iQuestLine.showMissionLogQuest(iIndex, false, null);
		
		ActiveMission mr = iQuestLine.Mission;
		if (mr == null)
		{
			return;
		}
		
		if (mr.IsActive) 
		{
			this.playNewMissionAnimation(iQuestLine);
		}
		else 
		{
			this.playDefaultMissionAnimation(iQuestLine);
		}
	}
	
	private void playNewMissionAnimation(MQuestLine iQuestLine)
	{
		// Starts one virtual screen width to the left. After a 1 s pause it slides to x 60, then
		// settles back to x 40, each leg taking 0.5 s.
		iQuestLine.transform.localPosition = new Vector3(-UIManager.VirtualScreenSize.x, iQuestLine.transform.localPosition.y, iQuestLine.transform.localPosition.z);

		Sequence newMissionAppearing = new Sequence(new SequenceParms());
		newMissionAppearing.AppendInterval(1.0f);
		
		newMissionAppearing.AppendCallback(this.playQuestSlideSound);
		
		newMissionAppearing.Append(HOTween.To(iQuestLine.transform, 0.50f,
									  new TweenParms().Prop("localPosition", new Vector3(60.0f, iQuestLine.transform.localPosition.y, iQuestLine.transform.localPosition.z))
									  .Ease(EaseType.EaseOutQuart)));
		newMissionAppearing.Append(HOTween.To(iQuestLine.transform, 0.50f,
									  new TweenParms().Prop("localPosition", new Vector3(40.0f, iQuestLine.transform.localPosition.y, iQuestLine.transform.localPosition.z))
									  .Ease(EaseType.EaseOutQuart)));

		newMissionAppearing.Play();
	}
	
	private void playQuestSlideSound()
	{
		// Checked so that several lines sliding at once start the sound only once.
		if (!SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.RequestSender))
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.RequestSender, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
	}

	private void playDefaultMissionAnimation(MQuestLine iQuestLine)
	{
		// Starts at near-zero scale, then grows to 1.1 and back to 1 in two 0.5 s steps.
		iQuestLine.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		
		if (!SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.UiQuestFrontHit))
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiQuestFrontHit, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		
		Sequence newMissionAppearing = new Sequence(new SequenceParms());
		newMissionAppearing.Append(HOTween.To(iQuestLine.transform, 0.50f,
									  new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1.0f))
									  .Ease(EaseType.EaseOutQuart)));
		newMissionAppearing.Append(HOTween.To(iQuestLine.transform, 0.50f,
									  new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
									  .Ease(EaseType.EaseOutQuart)));

		newMissionAppearing.Play();
	}
	
	IEnumerator waitBeforeDisplayNextButton(float iDelay)
	{
		yield return new WaitForSeconds(iDelay);
		this.m_tweenPositionButtonNext.Play(true);
	}
}
