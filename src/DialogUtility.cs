using System;
using System.Globalization;

/// <summary>
/// Device dialogs and locale details the engine does not give.
/// </summary>
public static class DialogUtility
{
	/// <summary>
	/// The device locale as language_COUNTRY (e.g. "pt_BR"), for languages Unity reports without their variant.
	/// </summary>
	public static string e()
	{
		return CultureInfo.CurrentCulture.Name.Replace('-', '_');
	}
	/// <summary>
	/// The device's country as a two-letter ISO code (e.g. "BR").
	/// </summary>
	public static string GetCurrentCountryIsoCode()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	/// <summary>
	/// A native two-button alert; the pressed button's text picks the action to run.
	/// </summary>
	public static void l(string title, string message, string okButton, string cancelButton, Action onOk, Action onCancel)
	{
		Action<string> onClicked = null;
		onClicked = (string button) =>
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= onClicked;
			if (button == okButton)
			{
				onOk();
			}
			else
			{
				onCancel();
			}
		};
		EtceteraAndroidManager.alertButtonClickedEvent += onClicked;
		EtceteraAndroid.showAlert(title, message, okButton, cancelButton);
	}

	/// <summary>
	/// Asks the plug-in to prompt for a store review after that many launches and hours. The yes,
	/// no and review texts are the plug-in's own on Android.
	/// </summary>
	public static void ShowFromStoreReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, string title, string message, string yesButton, string noButton, string reviewButton)
	{
		EtceteraAndroid.askForReview(launchesUntilPrompt, (int)hoursUntilFirstPrompt, title, message, BuildInfo.Current.storeTarget == BuildInfo.AndroidStoreTarget.AMAZON_APP_STORE);
	}

	public static bool canSendMailShare()
	{
		return true;
	}

	public static void sendMailShare(string toAddress, string subject, string body, bool isHTML)
	{
		EtceteraAndroid.showEmailComposer(toAddress, subject, body, isHTML);
	}

	public static bool canSendSMSShare()
	{
		return true;
	}

	public static void sendSMSShare(string body)
	{
		EtceteraAndroid.showSMSComposer(body);
	}

	/// <summary>
	/// Opens the page in the plug-in's web view; the flag does not change that on Android.
	/// </summary>
	public static void openURL(string url, bool iExternal)
	{
		EtceteraAndroid.showWebView(url);
	}
}
