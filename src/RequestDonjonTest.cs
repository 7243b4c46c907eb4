/*
 * Unity test component that sends one chosen "donjon" server request or Facebook request when it
 * starts, then logs the parsed reply. The inspector fields supply the request parameters. Start
 * dispatches on the request field to a call method, which builds a Hashtable and hands it to
 * ServerRequest together with a matching finished handler. Each handler stops at an error check
 * before it parses. Profile creation is a chain: Facebook login, then account creation, then the
 * lobby handler reused on the account reply.
 */
using UnityEngine;
using System;
using System.Collections;

public class RequestDonjonTest : MonoBehaviour , FBLoggerListener, AccountCreator.GameServerAccountCreatorListener
{
	/// <summary>
	/// NONE has no case in Start, so choosing it sends nothing.
	/// </summary>
	public enum Request{ NONE, CREATE_PROFILE, GET_LOBBY, RANDOM_CHALLENGE, GET_PLAYERS, GET_FRIENDS, CREATE_CHALLENGE, UPDATE_PROGRESS, NUDGE_CHALLENGE, REMOVE_CHALLENGE}

	/// <summary>
	/// Defaults for the request parameters; the ID fields are strings and are concatenated as text
	/// into the key values below.
	/// </summary>
	public Request 	request;	public string	userID 				= "167109";	public string 	challengeID 		= "260658";
	public int		progress			= 60;
	public string	guestID				= "163167";

	public int		gain				= 300;
	public int		goal				= 100;
	public int		speed				= 200;
	public int		runner				= 1;
	public int		decor				= 2;
	public int		run					= 1;
	public int		mission				= 1;	
	public string   deviceToken         = string.Empty;
	public string country = "France";
	public string language = "English";
	public int score = 500;
	public int highscore = 30;
	public int level = 3;
	#region Monobehaviour
	
	/// <summary>
	/// Runs once per enabled instance, so each run of the scene sends exactly one request.
	/// </summary>
	private void Start()
	{
		switch(request)
		{
			case Request.CREATE_PROFILE:		callCreateProfile();		break;
			case Request.GET_LOBBY:				callGetLobby();				break;
			case Request.RANDOM_CHALLENGE: 		callGetRandomChallenge();	break;
			case Request.GET_PLAYERS:			callGetPlayers();			break;
			case Request.GET_FRIENDS:			callGetFriends();			break;
			case Request.CREATE_CHALLENGE:		callCreateChallenge();		break;
			case Request.UPDATE_PROGRESS:		callUpdateProgress();		break;
			case Request.NUDGE_CHALLENGE:		callNudgeChallenge();		break;
			case Request.REMOVE_CHALLENGE:		callRemoveChallenge();		break;
		}
	}
	
	#endregion
	
	
	#region Server_Call	
	private void callCreateProfile()
	{
		// This object is passed as both constructor arguments; it implements FBLoggerListener,
		// whose callbacks below log the login outcome.
		FacebookLoginFlow createOperation = new FacebookLoginFlow(this, this	);
		createOperation.Login(); 
	}
	
	public void showLoading()
	{
	}
	
	public void onFBLoginError(string errorMessage)
	{
		// Dispay error
		string message = ErrorMessageManager.getDisplayableErrorMessage(errorMessage, -1);
		Debug.LogError(message);
	}
	
	public void onFBLoginCancelled()
	{
		// Display error
		Debug.LogError(Localizer.Get("facebook.canceled"));
	}
	
	public void onLoggedInFB()
	{
		// Second step of the chain: this object is also the GameServerAccountCreatorListener, so
		// the account result comes back to the two methods below.
		AccountCreator request = new AccountCreator(this, "api/create/profile/donjon", this);
		request.CreateAccount();
	}	
	public void onServerAccountCreationFailed(string message, int errorCode)
	{
		// Display error
		string errorMessage = ErrorMessageManager.getDisplayableErrorMessage(message, errorCode);
		Debug.LogError(errorMessage);
	}
	
	public void onServerAccountCreated(JsonServerResult iServerResult)
	{
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		// The reply is parsed here and again inside onRequestGetLobbyFinished, so creating a
		// profile also logs the lobby's challenges and paging.
		LobbyResponse userData = LobbyResponse.Parse(iServerResult.RawJson);
		
		Debug.Log("Local Player: "+ userData.Profile);
		
		onRequestGetLobbyFinished(iServerResult);
		
	}	
	
	private void callGetLobby()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("nid", userID);
		// With the default userID the key is "167109" followed by the build's versionCode, joined
		// as text.
		hashTable.Add ("key", userID.ToString() + BuildInfo.Current.versionCode);
		ServerRequest.DoServerRequest(this, "api/get/donjon/lobby", hashTable, onRequestGetLobbyFinished);
	}
	
	private void onRequestGetLobbyFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		// Get challenges
		LobbyResponse challenges = LobbyResponse.Parse(iServerResult.RawJson);
		
		// Update UI
		if(null != challenges.Challenges)
		{
			for(int i = 0; i < challenges.Challenges.Count; i++)
			{
				Debug.Log(challenges.Challenges[i]);
			}  
		}
		
		Debug.Log("Page (current / total) : " + iServerResult.CurrentPage + " / " + iServerResult.TotalPages);
	}
	
	private void callGetRandomChallenge()
	{
		// Send request
		Hashtable hashtable = new Hashtable();
		hashtable.Add ("nid", userID);
		// The key puts the bundle identifier first and the user ID second, the reverse of the
		// lobby key's order.
		hashtable.Add("key", BuildInfo.Current.bundleIdentifier + userID);
		ServerRequest.DoServerRequest(this, "api/get/donjon/randomplayer", hashtable, onRequestGetRandomChallengeFinished);
	}
	
	private void onRequestGetRandomChallengeFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		// Get challenge
		PlayerResponse challenge = PlayerResponse.Parse(iServerResult.RawJson);
		Debug.Log(challenge.Player.ToString());
		Debug.Log("Page (current / total) : " + iServerResult.CurrentPage + " / " + iServerResult.TotalPages);
	}
	
	private void callGetPlayers()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("nid", userID);
		// Reads the token from Facebook.instance, so this request depends on a Facebook session
		// being present.
		hashTable.Add ("f_accesstoken", Facebook.instance.accessToken);
		// The key is the bundle identifier in upper case followed by versionCode.
		hashTable.Add("key", BuildInfo.Current.bundleIdentifier.ToUpper() + BuildInfo.Current.versionCode);
		ServerRequest.DoServerRequest(this, "api/get/donjon/players", hashTable, onRequestGetPlayersFinished);
	}
	
	private void onRequestGetPlayersFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		// Get players
		PlayerListResponse players = PlayerListResponse.ParsePlayers(iServerResult.RawJson);
		
		// Update UI
		Debug.Log("Found " + players.Players.Count + " players");
		for(int i = 0; i < players.Players.Count; i++)
		{
			Debug.Log(players.Players[i].ToString());
		}
		
		Debug.Log("Page (current / total) : " + iServerResult.CurrentPage + " / " + iServerResult.TotalPages);
	}
	
	private void callGetFriends()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("access_token", Facebook.instance.accessToken);
		hashTable.Add ("fields", "id,first_name,last_name");
		// This goes through DoFacebookRequest rather than the game server, and the fields
		// parameter limits each friend to id and name.
		ServerRequest.DoFacebookRequest(this, "me/friends", hashTable, onRequestGetFriendsFinished);
	}
	
	/// <summary>
	/// Unlike the game-server handlers, this receives a ServerResponse, checks IsError and parses
	/// DecodedJson; no paging is logged.
	/// </summary>
	private void onRequestGetFriendsFinished(ServerResponse iServerResult)
	{
		// Check
		if(iServerResult.IsError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		// Get players
		PlayerListResponse players = PlayerListResponse.ParseFriends(iServerResult.DecodedJson);
		
		// Update UI
		Debug.Log("Found " + players.Players.Count + " players");
		for(int i = 0; i < players.Players.Count; i++)
		{
			Debug.Log(players.Players[i].ToString());
		}
	}
	
	private void callCreateChallenge()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("owner", userID);
		hashTable.Add ("gain", gain);
		hashTable.Add("goal", goal);
		hashTable.Add("speed", speed);
		hashTable.Add("runner", runner);
		hashTable.Add("decor", decor);
		hashTable.Add("run", run);
		hashTable.Add("mission", mission);
		// decor is an int, but the string in the middle turns the whole expression into
		// concatenation: with decor 2 and goal 100 the key is "2" + bundleIdentifier + "100", not
		// an arithmetic sum.
		hashTable.Add("key", decor + BuildInfo.Current.bundleIdentifier + goal);
		// With an empty or null guestID the "guest" entry is left out entirely instead of being
		// sent empty.
		if(!string.IsNullOrEmpty(guestID))
			hashTable.Add("guest", guestID);
		ServerRequest.DoServerRequest(this, "api/create/donjon/challenge", hashTable, onRequestCreateChallengeFinished);
	}
	
	private void onRequestCreateChallengeFinished(JsonServerResult iServerResult)
	{
		if(iServerResult.HasError)
		{
			// Error code 16 gets its own message; any other code is logged together with its
			// number and the server message.
			if(iServerResult.ErrorCode == 16)
			{
				Debug.LogError("Error, challenge must end!");
			}
			else
			{
				Debug.LogError("Error on the request (" + iServerResult.ErrorCode + ") : " + iServerResult.ErrorMessage);
			}
			return;
		}

		// A warning does not stop processing: the challenge is still parsed, and only codes other
		// than 1004 are logged.
		if(iServerResult.HasWarning)
		{			
			if(iServerResult.WarningCode != 1004)
				Debug.LogWarning("Warning with code: " + iServerResult.WarningCode);	
		}
		
		// Get challenge
		ChallengeInfo challenge = ChallengeInfo.ParseChallenge(iServerResult.RawJson);
		
		Debug.Log(challenge.ChallengeId.ToString());
		Debug.Log("Page (current / total) : " + iServerResult.CurrentPage + " / " + iServerResult.TotalPages);
	}
	
	private void callUpdateProgress()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("nid", userID);
		hashTable.Add ("cid", challengeID);
		hashTable.Add ("progress", progress);
		// As in the challenge key, the int comes first and its digits are concatenated: progress
		// 60 and challenge "260658" give "60" + bundleIdentifier + "260658".
		hashTable.Add("key", progress + BuildInfo.Current.bundleIdentifier + challengeID);
		ServerRequest.DoServerRequest(this, "api/update/donjon/progress", hashTable, onRequestUpdateProgressFinished);
	}
	
	private void onRequestUpdateProgressFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		Debug.Log("Request is a success");
	}
	
	private void callNudgeChallenge()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("nid", userID);
		hashTable.Add ("cid", challengeID);
		// Nudge and remove send the same nid, cid and key fields, built the same way, and differ
		// only in endpoint.
		hashTable.Add("key", userID + BuildInfo.Current.bundleIdentifier + challengeID);
		ServerRequest.DoServerRequest(this, "api/update/donjon/challenge/nudge", hashTable, onRequestNudgeChallengeFinished);
	}
	
	/// <summary>
	/// A success reply is not parsed; only the error flag is checked.
	/// </summary>
	private void onRequestNudgeChallengeFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		Debug.Log("Request is a success");
	}
	
	private void callRemoveChallenge()
	{
		// Send request
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("nid", userID);
		hashTable.Add ("cid", challengeID);
		hashTable.Add("key", userID + BuildInfo.Current.bundleIdentifier + challengeID);
		ServerRequest.DoServerRequest(this, "api/remove/donjon/challenge", hashTable, onRequestRemoveChallengeFinished);
	}
	
	private void onRequestRemoveChallengeFinished(JsonServerResult iServerResult)
	{
		// Check
		if(iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			return;
		}
		
		Debug.Log("Request is a success");
	}
	
	#endregion
}
