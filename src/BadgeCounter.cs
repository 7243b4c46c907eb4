/*
 * Holds two static badge counts: pending Facebook mystery-gift requests and dungeon challenges
 * waiting on the local player. Both are written only through properties that store the value and
 * then call RefreshBadges, which is empty here, so setting them just stores the numbers. Init
 * starts two independent asynchronous requests, and their callbacks fill the counts. A missing
 * account, an error response or a null list sets the matching count to 0. The two callbacks may
 * complete in either order, since each touches only its own count.
 */
using System.Collections;
using System.Collections.Generic;
using brasatia;
using UnityEngine;

public class BadgeCounter
{
	private static int _giftCount;

	private static int _challengeCount;

	public static int GiftBadgeCount
	{
		get
		{
			return _giftCount;
		}
		set
		{
			_giftCount = value;
			RefreshBadges();
		}
	}

	/// <summary>
	/// Setter only; the challenge count is read back only through TotalMenuCount.
	/// </summary>
	public static int ChallengeBadgeCount
	{
		set
		{
			_challengeCount = value;
			RefreshBadges();
		}
	}

	private static int TotalMenuCount
	{
		get
		{
            return _giftCount + _challengeCount;
		}
	}

	public static void Init(MonoBehaviour iRequestExecutor)
	{
		if (!GameManager.localPlayer.hasFacebookAccount())
		{
			GiftBadgeCount = 0;
		}
		else
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("access_token", Facebook.instance.accessToken);
			ServerRequest.DoFacebookRequest(iRequestExecutor, GameManager.localPlayer.playerStatic.Facebook.FacebookId + "/apprequests", hashtable, RequestAppRequestsCallback);
		}
		if (!GameManager.localPlayer.hasServerAccount())
		{
			ChallengeBadgeCount = 0;
		}
		else
		{
			Hashtable hashtable2 = new Hashtable();
			hashtable2.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
			// The key sent to the server is built from the server id followed by the build's
			// version code.
			hashtable2.Add("key", GameManager.localPlayer.playerStatic.ServerId + BuildInfo.Current.versionCode);
			ServerRequest.DoServerRequest(iRequestExecutor, "api/get/donjon/lobby", hashtable2, GetChallengeCallback);
		}
	}

	private static void RequestAppRequestsCallback(ServerResponse iServerResult)
	{
		if (iServerResult.IsError)
		{
			GiftBadgeCount = 0;
			return;
		}
		// Only requests parsed as the mystery-gift type are counted; other app requests are
		// ignored.
		List<FacebookAppRequest> iGiftAppRequestList = FacebookAppRequest.ParseRequests(iServerResult.DecodedJson, FacebookShare.RequestMisteryGift);
		UpdateCountWaitingGifts(iGiftAppRequestList);
	}

	private static void GetChallengeCallback(JsonServerResult iServerResult)
	{
		if (iServerResult.HasError)
		{
			ChallengeBadgeCount = 0;
			return;
		}
		List<DonjonChallenge> iChallengeList = LobbyResponse.Parse(iServerResult.RawJson).Challenges;
		UpdateCountWaitingChallenges(iChallengeList);
	}

	public static void UpdateCountWaitingGifts(List<FacebookAppRequest> iGiftAppRequestList)
	{
		if (iGiftAppRequestList == null)
		{
			GiftBadgeCount = 0;
			return;
        }

		GiftBadgeCount = iGiftAppRequestList.Count;
	}

	public static void UpdateCountWaitingChallenges(List<DonjonChallenge> iChallengeList)
	{
		if (iChallengeList == null)
		{
			ChallengeBadgeCount = 0;
			return;
		}
		// Example: an owned challenge in STATUS_WAITING_OWNER_PLAYER and a guest challenge in
		// STATUS_WAITING_GUEST_PLAYER give 2. An owned challenge in STATUS_WAITING_GUEST_PLAYER
		// adds nothing.
		int waitingCount = 0;
		foreach (DonjonChallenge iChallenge in iChallengeList)
		{
			// Which state counts depends on isOwner: new challenges on one side, ones
			// waiting for the guest player on the other.
			if (iChallenge.isOwner)
			{
				if (iChallenge.state == DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER)
				{
                    waitingCount++;
				}
			}
			else if (iChallenge.state == DonjonChallenge.DonjonState.STATUS_WAITING_GUEST_PLAYER)
			{
                waitingCount++;
			}
		}
		ChallengeBadgeCount = waitingCount;
	}

	public static void RefreshBadges()
	{
	}
}
