/*
 * Sets the single letter shown by an alphabetical header row.
 */
using UnityEngine;


public class MLeaderboardInviteFriendAlphabeticalRow : MonoBehaviour
{
	// Interface
	[SerializeField] private UILabel	m_labelLetter;

	public void initRow(string iLetter)
	{
		m_labelLetter.text = iLetter;
	}
}
