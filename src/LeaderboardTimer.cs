/*
 * Shows a tournament countdown as pairs of digit labels for days, hours, minutes and seconds. Each
 * frame while active, Update compares the cached seconds with LeaderboardManager.timeLeft. When
 * they differ, it rebuilds a static end date from the current time, and the labels are then drawn
 * from that end date minus now. The timer starts inactive on enable and runs only after
 * activeTimer. It stops itself while a leaderboard request runs, or once the end date passes after
 * asking the ranking view to reload.
 */
using System;
using UnityEngine;

public class LeaderboardTimer : MonoBehaviour
{
	public UILabel labelDays1;
	public UILabel labelDays2;
	public UILabel labelHours1;
	public UILabel labelHours2;
	public UILabel labelMinutes1;
	public UILabel labelMinutes2;
	public UILabel labelSeconds1;
	public UILabel labelSeconds2;
	/// <summary>
	/// Static, so GetTournamentSecondsLeft reads the end date from the latest recomputation by any
	/// instance.
	/// </summary>
	private static DateTime finalTournamentDate;
	private double tournamentSecondsLeft;
	private bool timerActive = true;

	public LeaderboardTimer()
	{
	}

	public void activeTimer()
	{
		this.timerActive = true;
		// Sentinel value that makes the next active Update see a mismatch with timeLeft and
		// recompute the end date.
		this.tournamentSecondsLeft = -2147483648.0;
	}

	public void stopTimer()
	{
		this.timerActive = false;
		this.tournamentSecondsLeft = -2147483648.0;
	}

	private void OnEnable()
	{
		this.tournamentSecondsLeft = SingletonMonoBehaviour<LeaderboardManager>.Instance.timeLeft;
		stopTimer();
	}

	private void updateFinalTournamentDate()
	{
		LeaderboardTimer.finalTournamentDate = DateTime.Now;
		LeaderboardTimer.finalTournamentDate = LeaderboardTimer.finalTournamentDate.AddSeconds(this.tournamentSecondsLeft);
	}

	private void Update()
	{
		if (!this.timerActive)
		{
			return;
		}
		if (this.tournamentSecondsLeft != SingletonMonoBehaviour<LeaderboardManager>.Instance.timeLeft)
		{
			this.tournamentSecondsLeft = SingletonMonoBehaviour<LeaderboardManager>.Instance.timeLeft;
			this.updateFinalTournamentDate();
		}
		if (LeaderboardManager.IsDoingLeaderboardRequest)
		{
			this.stopTimer();
			return;
		}
		TimeSpan timeSpan = LeaderboardTimer.finalTournamentDate - DateTime.Now;
		if (timeSpan.TotalSeconds < 0.0)
		{
			// Once the end is past, the ranking is reloaded and the timer stops; activeTimer must
			// be called again to resume.
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.getLeaderboard();
			this.stopTimer();
			return;
		}
		int days = timeSpan.Days;
		int hours = timeSpan.Hours;
		int minutes = timeSpan.Minutes;
		int seconds = timeSpan.Seconds;
		this.setTimerLabel(this.labelDays1, this.labelDays2, days);
		this.setTimerLabel(this.labelHours1, this.labelHours2, hours);
		this.setTimerLabel(this.labelMinutes1, this.labelMinutes2, minutes);
		this.setTimerLabel(this.labelSeconds1, this.labelSeconds2, seconds);
	}

	public static int GetTournamentSecondsLeft()
	{
		TimeSpan timeSpan = LeaderboardTimer.finalTournamentDate - DateTime.Now;
		// The cast truncates toward zero, so 12.9 seconds left returns 12; the result turns
		// negative once the end date has passed.
		return (int)timeSpan.TotalSeconds;
	}

	private void setTimerLabel(UILabel iLabel1, UILabel iLabel2, int iValue)
	{
		// Splits a value across two labels: 42 gives "4" and "2", 7 gives "0" and "7".
		if (iValue >= 10)
		{
			iLabel1.text = (iValue / 10).ToString();
			iLabel2.text = (iValue % 10).ToString();
		}
		else
		{
			iLabel1.text = "0";
			iLabel2.text = iValue.ToString();
		}
	}
}
