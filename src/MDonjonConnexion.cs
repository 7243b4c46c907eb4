/*
 * Drives the connection panel, which shows one of three states (normal, loading or error) and runs
 * a Facebook login when its button is pressed. Login results come back through the
 * FBLoggerListener callbacks. A player who is already linked goes straight to the lobby. Otherwise
 * the server is asked to create an account and fetch the challenge list; success marks the account
 * as linked and opens game creation. Every failure ends in showError, whose retry button starts
 * the same login flow again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MDonjonConnexion : MInterface, GetChallengeListListener, FBLoggerListener
{
	[SerializeField]
	private Transform m_connexionNormal;
	[SerializeField]
	private Transform m_connexionLoading;
	[SerializeField]
	private Transform m_connexionError;
	[SerializeField]
	private UILabel m_labelErrorMessage;

	/// <summary>
	/// Each of the three panels is set explicitly, so no earlier error or loading view stays
	/// visible.
	/// </summary>
	public override void showInterface()
	{
		base.showInterface();
		ObjectHelper.SetActive(m_connexionNormal.gameObject, true);
		ObjectHelper.SetActive(m_connexionError.gameObject, false);
		ObjectHelper.SetActive(m_connexionLoading.gameObject, false);
	}

	public void showError(string iMessage)
	{
		ObjectHelper.SetActive(m_connexionNormal.gameObject, false);
		ObjectHelper.SetActive(m_connexionLoading.gameObject, false);
		ObjectHelper.SetActive(m_connexionError.gameObject, true);
		m_labelErrorMessage.text = iMessage;
	}

	public void showLoading()
	{
		ObjectHelper.SetActive(m_connexionLoading.gameObject, true);
		ObjectHelper.SetActive(m_connexionNormal.gameObject, false);
		ObjectHelper.SetActive(m_connexionError.gameObject, false);
	}

	private void onFacebookLoginClicked()
	{
		// The panel passes itself as both listeners, so the login callbacks and the later
		// challenge-list callbacks both return here.
		FacebookLoginFlow loginFlow = new FacebookLoginFlow(this, this);
		loginFlow.Login();
	}

	private void onButtonRetryClicked()
	{
		onFacebookLoginClicked();
	}

#region facebook listener
	public void onFBLoginError(string errorMessage)
	{
		showError(errorMessage);
	}

	public void onFBLoginCancelled()
	{
		// A cancel on the native iOS 6 dialog gets its own localized text; every other cancel gets
		// the generic one.
		if (FacebookDialogs.IsUsingNativeFacebookiOS6())
		{
			showError(Localizer.Get("facebook.canceled.native.ios", new object[0]));
		}
		else
		{
			showError(Localizer.Get("facebook.canceled", new object[0]));
		}
	}

	public void onLoggedInFB()
	{
		if (GameManager.localPlayer.hasFacebookLinkedAccount())
		{
			//the player has already logged in via facebook
			MenuInterfaceManager.Instance.menuInterfaceDonjon.showLobby();
		}
		else
		{
			DonjonGameServerProxy.Instance.createServerAccountAndGetChallengeList(this);
		}
	}

	public void onChallengeListError(string message, int errorCode)
	{
		showError(ErrorMessageManager.getDisplayableErrorMessage(message, errorCode));
	}

	public void onChallengeListSuccess(List<DonjonChallenge> challenges)
	{
		// The linked flag is set only after the server call succeeds, so a failed account creation
		// sends the next login down the create path again.
		GameManager.localPlayer.setFacebookLinkedAccount();
		hideInterface();
		MenuInterfaceManager.Instance.menuInterfaceDonjon.showCreateGame();
	}
#endregion facebook listener
}
