/*
 * Builds and sends Facebook dialogs and Graph API posts for the game. The constants are names that
 * callers pass in, and PostOpenGraph joins them into image file names and the posted action path.
 * Dialog methods only fill a parameter dictionary for FacebookDialogs.ShowDialog. PostScore and
 * the PostOpenGraph pair first check the publish_actions permission, then post through
 * ServerRequest and report failures to ErrorMessageManager.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;


/// <summary>
/// Cette classe gère la gestion des requêtes faites à Facebook.
/// </summary>
public static class FacebookShare
{
	public static readonly string RequestInviteFriendLeaderboard = "request_invite_friend_leaderboard";
	public static readonly string RequestInviteFriendDonjon = "request_invite_friend_donjon";
	public static readonly string RequestDonjonNudge = "request_donjon_nudge";
    public static readonly string RequestDonjonSendChallenge = "request_donjon_send_challenge";
	public static readonly string RequestMisteryGift = "request_mistery_gift";
	
	public static readonly string BeatFriend = "beat_friend";

    public static readonly string PostScoreAction = "post_score";

	public static readonly string TournamentEnd = "tournament_end";
	
	/// <summary>
	/// The action and object names below become the action path suffix, parts of the image file
	/// name and the parameter key holding the object URL in PostOpenGraph.
	/// </summary>
	public static readonly string Beat = "beat";
	
	public static readonly string Reach = "reach";
	
	public static readonly string Unlock = "unlock";
	
	public static readonly string Buy = "buy";
	
	public static readonly string Complete = "complete";
	
	public static readonly string Run = "run";
	
	public static readonly string Win = "win";
	
	public static readonly string Play = "play";
	
	public static readonly string Profile = "profile";
	
	public static readonly string Hero = "hero";
	
	public static readonly string Vanity = "vanity";
	
	public static readonly string Consumable = "consumable";
	
	public static readonly string Achievement = "achievement";
	
	public static readonly string Quest = "quest";
	
	public static readonly string Distance = "distance";
	
	public static readonly string MedievalWheelItem = "medieval_wheel_item";
	
	public static readonly string MedievalWheel = "medieval_wheel";
	
	public static readonly string Level = "level";
	
	/// <summary>
	/// Relative to BuildInfo.Current.backOfficePrefix; every image URL here starts with both.
	/// </summary>
	private static readonly string imageOpenGraphPrefix = "images/opengraph/";
	
		/// <summary>
		/// Displays the Facebook App Request dialog
		/// </summary>
	public static void DialogSendAppRequestToFriend(string iFBFriendID, string iMessage, string iData)
	{
		// 'frictionless' set to 1 and the caller's data string are passed unchanged to the
		// apprequests dialog.
		Dictionary<string, string> wData = new Dictionary<string, string>()
		{
			{"title", BuildInfo.Current.appName},
			{"to", iFBFriendID},
			{"message", iMessage},
			{"frictionless", "1"},
			{"data", iData}
		};
		
        FacebookDialogs.ShowDialog("apprequests", wData);
	}
	
	/// <summary>
	/// The picture URL is built from iImageName under the back office image path, and the
	/// description is the localized common.game.description text.
	/// </summary>
	public static void DialogPublishOnWall(string iName, string iCaption, string iImageName, string iRef)
	{
		Dictionary<string, string> params_ = new Dictionary<string, string> () {
			{"link", "https://www.facebook.com/appcenter/brasatia"},
			{"picture", BuildInfo.Current.backOfficePrefix + imageOpenGraphPrefix + iImageName},
			{"name", iName},
			{"caption", iCaption},
			{"description", Localizer.Get ("common.game.description", new object[0])},
			{"ref", iRef}
		};
		
		FacebookDialogs.ShowDialog("feed", params_);
	}
	
	/// <summary>
	/// Same feed dialog as DialogPublishOnWall with a 'to' entry for the friend's wall.
	/// </summary>
	public static void DialogPublishOnFriendWall(string iFriendFacebookID, string iName, string iCaption, string iImageName, string iRef)
	{
		Dictionary<string, string> params_ = new Dictionary<string, string> () {
			{"to", iFriendFacebookID},
			{"link", "https://www.facebook.com/appcenter/brasatia"},
			{"picture", BuildInfo.Current.backOfficePrefix + imageOpenGraphPrefix + iImageName},
			{"name", iName},
			{"caption", iCaption},
			{"description", Localizer.Get ("common.game.description", new object[0])},
			{"ref", iRef}
		};

        FacebookDialogs.ShowDialog("feed", params_);
	}
	
	/// <summary>
	/// Posts the score to the player's scores endpoint. The callback treats three outcomes as
	/// errors: a failed request (logged only), a response parsed as a Facebook error, and any other
	/// body that does not parse as true; the last two are also reported.
	/// </summary>
	public static void PostScore (MonoBehaviour iExecutor, int iScore)
	{
        if (!FacebookDialogs.HasUserAllowedPermission("publish_actions"))
			return ;

		Hashtable wParameters = new Hashtable();
		wParameters.Add("access_token", Facebook.instance.accessToken);
        wParameters.Add("score", iScore);

        ServerRequest.DoRequest(iExecutor, "POST", BuildInfo.Current.graphApiPrefix + GameManager.localPlayer.playerStatic.Facebook.FacebookId + "/scores/", wParameters, (string originalUrl, string result, bool success) =>
		{
			if (!success) {
				Debug.Log("Error publishing score to facebook: " + result);
			} else {
				FacebookError facebookError = FacebookError.FromJson (result);
				if (facebookError != null) {
					Debug.Log("Error publishing score to facebook: " + facebookError.ToString());
					SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice ("Error publishing score to facebook", facebookError);
				} else {
					bool success_publish = false;
					if (!bool.TryParse(result, out success_publish) || success_publish == false) {
						Debug.Log("Error publishing score to facebook: " + result);
						string message = "Error publishing score to facebook: " + result + " - url: " + originalUrl;
                        SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice(message);
					}
				}
			}
		});
	}

	/// <summary>
	/// The three overloads pass empty strings for whichever of image suffix and custom pair they do
	/// not take.
	/// </summary>
	public static void PostOpenGraphItem(MonoBehaviour iExecutor, string iAction, string iObject, string iRef, string iTitle, string iDescription)
	{
		PostOpenGraph (iExecutor, iAction, iObject, iRef, iTitle, iDescription, string.Empty, string.Empty);
	}
	
	public static void PostOpenGraphItem(MonoBehaviour iExecutor, string iAction, string iObject, string iRef, string iTitle, string iDescription, string iImageSuffix)
	{
		PostOpenGraph (iExecutor, iAction, iObject, iRef, iTitle, iDescription, iImageSuffix, string.Empty);
	}
	
	public static void PostOpenGraphItemAmount(MonoBehaviour iExecutor, string iAction, string iObject, string iRef, string iTitle, string iDescription, string iCustom)
	{
		PostOpenGraph (iExecutor, iAction, iObject, iRef, iTitle, iDescription, string.Empty, iCustom);
	}
	
	private static void PostOpenGraph(MonoBehaviour iExecutor, string iAction, string iObject, string iRef, string iTitle, string iDescription, string iImageSuffix, string iCustom)
	{
		// Only posted for a player linked to a Facebook account.
		if (!GameManager.localPlayer.hasFacebookAccount())
			return ;

        if (!FacebookDialogs.HasUserAllowedPermission("publish_actions"))
			return ;
		
		// Formatting tags are stripped and the two-character sequence backslash-n (the string is
		// verbatim) becomes a space before the text goes into the object URL.
		iDescription = StringHelpers.RemoveNGUIFormattingBalises (iDescription);
		iDescription = iDescription.Replace (@"\n", " ");
		iTitle = StringHelpers.RemoveNGUIFormattingBalises (iTitle);
		iTitle = StringHelpers.FirstCharToUpper (iTitle);
		
		// Example: a consumable ref 'shield.pack' becomes 'shield', and a wheel item ref 'gold_3'
		// becomes 'gold', so variants map to one image.
		if (iObject.Equals (Consumable)) {
			iRef = iRef.Replace (".pack", string.Empty);
		} else if (iObject.Equals (MedievalWheelItem) && iRef.Contains ("_")) {
			iRef = iRef.Substring (0, iRef.IndexOf ("_"));
		}
		
		//ici image des objects
		string imageName = BuildInfo.Current.backOfficePrefix + imageOpenGraphPrefix + iAction +"_" + iObject;
		if (!string.IsNullOrEmpty (iRef)) {
			imageName += "_" + iRef;
		}
		imageName += ".jpg";
		
		// Title and description are URL encoded, as they may hold spaces, '&', '#' or '='.
		string url = BuildInfo.Current.backOfficePrefix + "facebook/object?title=" + Uri.EscapeDataString(iTitle) + "&description=" + Uri.EscapeDataString(iDescription) + "&image=" + imageName + "&type=" + iObject;
		
		Hashtable hash = new Hashtable ();
		hash.Add (iObject, url);
		
		// iCustom is read as 'key|value' and added only when it splits into exactly two parts;
		// 'a|b|c' is ignored. Hashtable.Add throws if the key equals iObject.
		if (!string.IsNullOrEmpty (iCustom) && iCustom.Contains ("|")) {
			string[] customs = iCustom.Split (new char [] {'|'});
			if (customs.Length == 2) {
				hash.Add (customs [0], customs [1]);
			}
		}

		PostOpenGraph (iExecutor, hash, iAction, iRef);
	}

	/// <summary>
	/// Repeats the account and permission checks because it is public, and posts only in RELEASE
	/// builds. The caller's table is changed in place and must not already hold access_token or
	/// ref, since Hashtable.Add throws on a duplicate key.
	/// </summary>
	public static void PostOpenGraph(MonoBehaviour iExecutor, Hashtable iParameters, string iAction, string iRef)
	{
		if (!GameManager.localPlayer.hasFacebookAccount())
			return ;

        if (!FacebookDialogs.HasUserAllowedPermission("publish_actions"))
			return ;
		
		if (BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE)
			return ;
		
		iParameters.Add("access_token", Facebook.instance.accessToken);
		iParameters.Add("ref", iRef);
        // The path is the player's Facebook id followed by the namespaced action; errors are
        // logged and reported, and success needs no handling.
        ServerRequest.DoFacebookRequest(iExecutor, "POST", GameManager.localPlayer.playerStatic.Facebook.FacebookId + "/brasatia:" + iAction , iParameters, (result) =>
		{
			if (result.IsError)
			{
				Debug.LogError("Error: " + result.ErrorCode + " - " + result.ErrorMessage);
                SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("Error posting open graph", result);
			}
		});
	}
}
