/*
 * Shows one Facebook friend who can be invited, with name and avatar, and opens a Facebook
 * app-request dialog on click. MLeaderboardRanking's dialog handler calls onInvitationSent on the
 * row stored in MLeaderboardInviteFriends.CurrentFriendInvitationSent.
 */
using UnityEngine;


public class MLeaderboardInviteFriendRow : MonoBehaviour
{
	// Interface
	[SerializeField] private UILabel	m_labelName;
	[SerializeField] private UISprite	m_spriteCartouchePair;
	[SerializeField] private UISprite	m_spriteCartoucheImpair;
	[SerializeField] private UITexture	m_textureProfile;


	private FacebookProfile m_facebookProfile;

	public FacebookProfile FacebookProfile
	{
		get { return m_facebookProfile; }
	}


	public void initRow(FacebookProfile iFacebookProfile)
	{
		m_facebookProfile = iFacebookProfile;
		LabelUtility.SetText(m_labelName, m_facebookProfile.GetDisplayName(), true);
		MenuInterfaceManager.avatarCache.LoadIntoTexture(m_facebookProfile.PictureUrl, m_textureProfile);
	}

	public void initRowCartouche(bool iIsPair)
	{
		// Destroys the sprite matching iIsPair, so a pair row keeps the impair sprite and an
		// impair row keeps the pair sprite.
		GameObject.Destroy(iIsPair ? m_spriteCartouchePair.gameObject : m_spriteCartoucheImpair.gameObject);
	}

	private void onInviteFriendClicked()
	{
		// Stored before the dialog opens so the completed dialog's url can be matched against this
		// profile's Facebook id.
		MLeaderboardInviteFriends.CurrentFriendInvitationSent = this;
		FacebookShare.DialogSendAppRequestToFriend(m_facebookProfile.FacebookId, Localizer.Get("leaderboard.invite.inviteMessage"), FacebookShare.RequestInviteFriendLeaderboard);
	}

	public void onInvitationSent()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.invitationSent"));
		MLeaderboardInviteFriends.CurrentFriendInvitationSent = null;
	}
}
