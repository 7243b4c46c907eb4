/*
 * Turns already decoded JSON, given as nested Dictionary<string, object> and List<object> trees,
 * into typed result objects: lobby challenges, player and friend lists, a single player,
 * tournament standings and scores from the game server, plus app requests, errors and the user's
 * own profile from Facebook. Each class pairs a static parse method with plain properties; the
 * parse method builds a fresh instance, walks the keys of the relevant sub-object and copies the
 * keys it knows into fields, ignoring all others. Most payloads sit under "data", while FacebookMe
 * reads its keys at the top level and FacebookError reads them under "error". Fields that never
 * arrive keep their constructor defaults, and int.MinValue marks a number that was not received.
 * No state is shared between calls, and only FacebookError.FromJson decodes text itself.
 */
using Prime31;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the id of one challenge read from a challenge response; ParseChallenge is how it is
/// normally filled.
/// </summary>
public class ChallengeInfo
{
    /// <summary>
    /// Starts as an empty string, so a response without a "cid" leaves ChallengeId empty rather
    /// than null.
    /// </summary>
    private string challengeId;

    public ChallengeInfo()
    {
        this.challengeId = string.Empty;
    }

    /// <summary>
    /// Returns null only for a null dictionary or one without "data"; otherwise it returns an
    /// instance, whose id stays empty when "challenge" or "cid" is absent.
    /// </summary>
    public static ChallengeInfo ParseChallenge(Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
        {
            return null;
        }
        if (!iDictionary.ContainsKey("data"))
        {
            return null;
        }
        ChallengeInfo info = new ChallengeInfo();
        // The cast lets a JSON null under "data" through as null, which is handled next, but any
        // other non-object value throws InvalidCastException.
        Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
        if (payload != null)
        {
            foreach (KeyValuePair<string, object> pair in payload)
            {
                // Keys are scanned instead of indexed, so a missing "challenge" simply leaves the
                // id unset and unrelated keys are skipped.
                if (pair.Key.Equals("challenge"))
                {
                    Dictionary<string, object> challengeData = (Dictionary<string, object>) pair.Value;
                    foreach (KeyValuePair<string, object> field in challengeData)
                    {
                        if (field.Key.Equals("cid"))
                        {
                            // ToString accepts the id whether it arrived as a string or as a
                            // number; a boxed long 42 becomes "42".
                            info.ChallengeId = field.Value.ToString();
                        }
                    }
                }
            }
        }
        return info;
    }

    public string ChallengeId
    {
        get
        {
            return this.challengeId;
        }
        set
        {
            this.challengeId = value;
        }
    }
}

/// <summary>
/// Result of a lobby request: the challenges still visible to the player, plus the player's own
/// server id.
/// </summary>
public class LobbyResponse
{
    private List<DonjonChallenge> challenges;
    private LocalPlayer profile;

    /// <summary>
    /// Challenges starts as an empty list and Profile as null, so a response without "lobby" or
    /// "profile" yields these defaults instead of failing.
    /// </summary>
    public LobbyResponse()
    {
        this.Challenges = new List<DonjonChallenge>();
        this.Profile = null;
    }

    /// <summary>
    /// Unlike ChallengeInfo.ParseChallenge, a null dictionary or a missing "data" returns an empty
    /// response, never null. Each entry under "lobby" becomes one DonjonChallenge filled field by
    /// field, and entries the player has deleted are removed before the list is stored.
    /// </summary>
    public static LobbyResponse Parse(Dictionary<string, object> iDictionary)
    {
        LobbyResponse response = new LobbyResponse();
        if (iDictionary == null)
        {
            return response;
        }
        if (!iDictionary.ContainsKey("data"))
        {
            return response;
        }
        Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
        if (payload != null)
        {
            foreach (KeyValuePair<string, object> pair in payload)
            {
                if (pair.Key.Equals("lobby"))
                {
                    List<DonjonChallenge> lobbyChallenges = new List<DonjonChallenge>();
                    // Every element of the lobby array must be an object; any other element throws
                    // InvalidCastException at the cast below.
                    List<object> challengeEntries = (List<object>) pair.Value;
                    if (challengeEntries != null)
                    {
                        foreach (object entry in challengeEntries)
                        {
                            // A fresh DonjonChallenge is built per entry, and its opponentInfo,
                            // runInfo and previousChallengeSummary members are written directly
                            // below.
                            DonjonChallenge challenge = new DonjonChallenge();
                            Dictionary<string, object> challengeData = (Dictionary<string, object>) entry;
                            foreach (KeyValuePair<string, object> field in challengeData)
                            {
                                // "cid" is tested in its own if, ahead of the else-if chain; each
                                // key matches at most one branch, so the outcome is the same as
                                // one chain.
                                if (field.Key.Equals("cid"))
                                {
                                    challenge.challengeId = field.Value.ToString();
                                }
                                if (field.Key.Equals("opponent_nid"))
                                {
                                    challenge.opponentInfo.ServerId = field.Value.ToString();
                                }
                                else if (field.Key.Equals("first_name"))
                                {
                                    challenge.opponentInfo.Facebook.FirstName = (string) field.Value;
                                }
                                else if (field.Key.Equals("last_name"))
                                {
                                    challenge.opponentInfo.Facebook.LastName = (string) field.Value;
                                }
                                else if (field.Key.Equals("owner"))
                                {
                                    // The value must be a boxed bool. The owner flag decides in
                                    // IsDeletedForPlayer which delete state hides this challenge.
                                    challenge.isOwner = (bool) field.Value;
                                }
                                else if (field.Key.Equals("victories"))
                                {
                                    // Numbers are unboxed as long before narrowing to int;
                                    // unboxing needs the exact boxed type, so a number stored as
                                    // any other type throws InvalidCastException, and in the
                                    // default unchecked context a value outside the int range
                                    // wraps.
                                    challenge.victories = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("state"))
                                {
                                    // The integer goes through int into DonjonState; an integer
                                    // with no named member is still stored as that raw enum value.
                                    challenge.state = (DonjonChallenge.DonjonState) ((int) ((long) field.Value));
                                }
                                else if (field.Key.Equals("gain"))
                                {
                                    challenge.runInfo.gain = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("decor"))
                                {
                                    challenge.runInfo.decorID = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("mission"))
                                {
                                    // Same long to int to enum path as "state", here into
                                    // DonjonRun.MissionType.
                                    challenge.runInfo.missionType = (DonjonRun.MissionType) ((int) ((long) field.Value));
                                }
                                else if (field.Key.Equals("run"))
                                {
                                    challenge.runInfo.runID = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("goal"))
                                {
                                    challenge.runInfo.goal = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("owner_progress"))
                                {
                                    // Progress is kept per side, owner and guest, independent of
                                    // isOwner; the pair is stored as received.
                                    challenge.ownerScore = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("guest_progress"))
                                {
                                    challenge.guestScore = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("speed"))
                                {
                                    challenge.runInfo.runnerSpeed = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("runner"))
                                {
                                    challenge.runInfo.runnerType = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("fid"))
                                {
                                    challenge.opponentInfo.Facebook.FacebookId = (string) field.Value;
                                }
                                else if (field.Key.Equals("elapsed_time"))
                                {
                                    // The server sends whole seconds; for example 90 becomes a
                                    // TimeSpan of one minute thirty seconds.
                                    challenge.elapsedTime = TimeSpan.FromSeconds((double) ((int) ((long) field.Value)));
                                }
                                else if (field.Key.Equals("last_cid"))
                                {
                                    // Keys prefixed "last_" describe the challenge before this one
                                    // and go into previousChallengeSummary, leaving the current
                                    // runInfo untouched.
                                    challenge.previousChallengeSummary.challengeID = field.Value.ToString();
                                }
                                else if (field.Key.Equals("last_gain"))
                                {
                                    challenge.previousChallengeSummary.gain = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("last_owner_progress"))
                                {
                                    challenge.previousChallengeSummary.ownerProgression = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("last_guest_progress"))
                                {
                                    challenge.previousChallengeSummary.guestProgression = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("last_goal"))
                                {
                                    challenge.previousChallengeSummary.goal = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("last_mission"))
                                {
                                    challenge.previousChallengeSummary.missionType = (DonjonRun.MissionType) ((int) ((long) field.Value));
                                }
                            }
                            // Every entry is added, deleted ones included, so the filter below
                            // runs once all fields are known; "owner" and "state" can arrive in
                            // either order.
                            lobbyChallenges.Add(challenge);
                        }
                    }
                    // Drops the challenges deleted by the player's own side. An entry with owner
                    // true and STATUS_DELETE_BY_OWNER is removed, while owner true with
                    // STATUS_DELETE_BY_GUEST stays, since only the guest removed it.
                    lobbyChallenges.RemoveAll(new Predicate<DonjonChallenge>(LobbyResponse.IsDeletedForPlayer));
                    // Replaces the constructor's empty list with the parsed and filtered one.
                    response.Challenges = lobbyChallenges;
                }
                else if (pair.Key.Equals("profile"))
                {
                    // Profile is created only when "profile" is present, and only its server id is
                    // filled; other profile keys are ignored here.
                    response.Profile = new LocalPlayer(true);
                    Dictionary<string, object> profileData = (Dictionary<string, object>) pair.Value;
                    // A null or id-less profile still leaves a non-null Profile whose ServerId
                    // keeps LocalPlayer's own default.
                    if ((profileData != null) && profileData.ContainsKey("nid"))
                    {
                        response.Profile.Player.ServerId = profileData["nid"].ToString();
                    }
                }
            }
        }
        return response;
    }

    /// <summary>
    /// True when the challenge was deleted by the side the player holds in it: by the owner when
    /// isOwner is set, by the guest otherwise.
    /// </summary>
    private static bool IsDeletedForPlayer(DonjonChallenge challenge)
    {
        return ((challenge.isOwner && (challenge.state == DonjonChallenge.DonjonState.STATUS_DELETE_BY_OWNER)) || (!challenge.isOwner && (challenge.state == DonjonChallenge.DonjonState.STATUS_DELETE_BY_GUEST)));
    }

    public List<DonjonChallenge> Challenges
    {
        get
        {
            return this.challenges;
        }
        set
        {
            this.challenges = value;
        }
    }

    public LocalPlayer Profile
    {
        get
        {
            return this.profile;
        }
        set
        {
            this.profile = value;
        }
    }
}

/// <summary>
/// A list of players, read either from a server "players" array or from a Facebook friends array.
/// </summary>
public class PlayerListResponse
{
    private List<BrasaTiaPlayer> players;

    public PlayerListResponse()
    {
        // Players starts empty, so every failed or empty parse still returns a usable list.
        this.Players = new List<BrasaTiaPlayer>();
    }

    /// <summary>
    /// A null dictionary, a missing "data" or a missing "players" all yield an empty list, never
    /// null.
    /// </summary>
    public static PlayerListResponse ParsePlayers(Dictionary<string, object> iDictionary)
    {
        PlayerListResponse response = new PlayerListResponse();
        if (iDictionary == null)
        {
            return response;
        }
        if (!iDictionary.ContainsKey("data"))
        {
            return response;
        }
        Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
        if (payload != null)
        {
            foreach (KeyValuePair<string, object> pair in payload)
            {
                if (pair.Key.Equals("players"))
                {
                    List<object> playerEntries = (List<object>) pair.Value;
                    if (playerEntries != null)
                    {
                        // Explicit enumerators walk the array and each entry's fields, with the
                        // same effect as the foreach loops used elsewhere.
                        IEnumerator<object> entryEnumerator = playerEntries.GetEnumerator();
                        while (entryEnumerator.MoveNext())
                        {
                            object entry = entryEnumerator.Current;
                            BrasaTiaPlayer player = new BrasaTiaPlayer();
                            Dictionary<string, object> playerData = (Dictionary<string, object>) entry;
                            IEnumerator<KeyValuePair<string, object>> fieldEnumerator = playerData.GetEnumerator();
                            while (fieldEnumerator.MoveNext())
                            {
                                KeyValuePair<string, object> field = fieldEnumerator.Current;
                                if (field.Key.Equals("nid"))
                                {
                                    // The server id goes through ToString, so it is accepted as a
                                    // string or a number.
                                    player.ServerId = field.Value.ToString();
                                }
                                else if (field.Key.Equals("first_name"))
                                {
                                    // Name fields must be boxed strings; a JSON null becomes a
                                    // null name.
                                    player.Facebook.FirstName = (string) field.Value;
                                }
                                else if (field.Key.Equals("last_name"))
                                {
                                    player.Facebook.LastName = (string) field.Value;
                                }
                                else if (field.Key.Equals("fid"))
                                {
                                    player.Facebook.FacebookId = (string) field.Value;
                                }
                            }
                            // Every entry is added, even one with none of the known keys, so the
                            // list length matches the server array.
                            response.Players.Add(player);
                        }
                    }
                }
            }
        }
        return response;
    }

    /// <summary>
    /// Social network format: "data" is the array itself, not an object, and the network id is
    /// under "id". Only the network fields are filled, so ServerId stays as BrasaTiaPlayer sets
    /// it.
    /// </summary>
    public static PlayerListResponse ParseFriends(Dictionary<string, object> iDictionary)
    {
        PlayerListResponse response = new PlayerListResponse();
        if (iDictionary == null)
        {
            return response;
        }
        if (iDictionary.ContainsKey("data"))
        {
            List<BrasaTiaPlayer> friends = new List<BrasaTiaPlayer>();
            // Here the "data" value itself is the array of friends, with no nested "players" key.
            List<object> friendEntries = (List<object>) iDictionary["data"];
            foreach (object entry in friendEntries)
            {
                BrasaTiaPlayer player = new BrasaTiaPlayer();
                Dictionary<string, object> playerData = (Dictionary<string, object>) entry;
                foreach (KeyValuePair<string, object> pair in playerData)
                {
                    if (pair.Key.Equals("id"))
                    {
                        // The network id goes through ToString, so a numeric id is accepted, while
                        // names must be strings.
                        player.Facebook.FacebookId = pair.Value.ToString();
                    }
                    else if (pair.Key.Equals("first_name"))
                    {
                        player.Facebook.FirstName = (string) pair.Value;
                    }
                    else if (pair.Key.Equals("last_name"))
                    {
                        player.Facebook.LastName = (string) pair.Value;
                    }
                }
                friends.Add(player);
            }
            // The built list replaces the default only when "data" exists; otherwise Players stays
            // empty.
            response.Players = friends;
        }
        return response;
    }

    public List<BrasaTiaPlayer> Players
    {
        get
        {
            return this.players;
        }
        set
        {
            this.players = value;
        }
    }
}

/// <summary>
/// Wraps a single player read from the "player" object of a server response.
/// </summary>
public class PlayerResponse
{
    private BrasaTiaPlayer player;

    public PlayerResponse()
    {
        // Player stays null until a "player" key is found.
        this.Player = null;
    }

    /// <summary>
    /// Returns null for a null dictionary or a missing "data"; otherwise the response is non-null,
    /// but its Player is null when "player" is absent.
    /// </summary>
    public static PlayerResponse Parse(Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
        {
            return null;
        }
        if (!iDictionary.ContainsKey("data"))
        {
            return null;
        }
        PlayerResponse response = new PlayerResponse();
        Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
        if (payload != null)
        {
            foreach (KeyValuePair<string, object> pair in payload)
            {
                if (pair.Key.Equals("player"))
                {
                    response.Player = new BrasaTiaPlayer();
                    // "player" must be an object; its unknown keys are skipped.
                    Dictionary<string, object> playerData = (Dictionary<string, object>) pair.Value;
                    foreach (KeyValuePair<string, object> field in playerData)
                    {
                        if (field.Key.Equals("nid"))
                        {
                            response.Player.ServerId = field.Value.ToString();
                        }
                        else if (field.Key.Equals("first_name"))
                        {
                            response.Player.Facebook.FirstName = (string) field.Value;
                        }
                        else if (field.Key.Equals("last_name"))
                        {
                            response.Player.Facebook.LastName = (string) field.Value;
                        }
                        else if (field.Key.Equals("fid"))
                        {
                            // The Facebook id here goes through ToString, so a numeric fid is
                            // accepted, whereas the list parsers require a string.
                            response.Player.Facebook.FacebookId = field.Value.ToString();
                        }
                    }
                }
            }
        }
        return response;
    }

    public BrasaTiaPlayer Player
    {
        get
        {
            return this.player;
        }
        set
        {
            this.player = value;
        }
    }
}

/// <summary>
/// One Facebook app request; every field starts as an empty string, so an absent key never leaves a
/// null.
/// </summary>
public class FacebookAppRequest
{
    private string requestId;
    private string fromFacebookId;
    private string data;
    private string message;
    private string createdTime;

    public FacebookAppRequest()
    {
        this.requestId = string.Empty;
        this.fromFacebookId = string.Empty;
        this.data = string.Empty;
        this.message = string.Empty;
        this.createdTime = string.Empty;
    }

    /// <summary>
    /// Returns every request when iDataMask is null, and otherwise only those whose "data" string
    /// equals the mask exactly (case-sensitive, ordinal). A null dictionary or a "data" value that
    /// is not an array gives an empty list.
    /// </summary>
    public static List<FacebookAppRequest> ParseRequests(Dictionary<string, object> iDictionary, string iDataMask)
    {
        List<FacebookAppRequest> requests = new List<FacebookAppRequest>();
        if (iDictionary == null)
        {
            return requests;
        }
        // GetType is compared for the exact type, so a "data" value that is an object or any other
        // type skips parsing and the list stays empty.
        if (iDictionary.ContainsKey("data") && (iDictionary["data"].GetType() == typeof(List<object>)))
        {
            // The variable is declared outside the loop but reassigned to a new instance on every
            // pass, so each list entry is a distinct object.
            FacebookAppRequest request;
            List<object> requestEntries = (List<object>) iDictionary["data"];
            foreach (object entry in requestEntries)
            {
                request = new FacebookAppRequest();
                Dictionary<string, object> requestData = (Dictionary<string, object>) entry;
                foreach (KeyValuePair<string, object> pair in requestData)
                {
                    if (pair.Key.Equals("id"))
                    {
                        request.RequestId = (string) pair.Value;
                    }
                    else if (pair.Key.Equals("from"))
                    {
                        // "from" is a nested sender object, and only its "id" is kept.
                        Dictionary<string, object> senderData = (Dictionary<string, object>) pair.Value;
                        foreach (KeyValuePair<string, object> field in senderData)
                        {
                            if (field.Key.Equals("id"))
                            {
                                request.FromFacebookId = (string) field.Value;
                            }
                        }
                    }
                    else if (pair.Key.Equals("data"))
                    {
                        // Each request's own "data" value must be a string; it is what the mask
                        // below is compared against.
                        request.Data = (string) pair.Value;
                    }
                    else if (pair.Key.Equals("message"))
                    {
                        request.Message = (string) pair.Value;
                    }
                    else if (pair.Key.Equals("created_time"))
                    {
                        request.CreatedTime = (string) pair.Value;
                    }
                }
                // The filter runs after all fields are read, because "data" may come after any
                // other key.
                if ((iDataMask == null) || request.Data.Equals(iDataMask))
                {
                    requests.Add(request);
                }
            }
        }
        return requests;
    }

    public override string ToString()
    {
        // Builds a one-line text of all five fields for logging.
        return string.Format("[FacebookAppRequest: requestID={0}, fromFacebookID={1}, data={2}, message={3}, createdTime={4}]", new object[] { this.RequestId, this.FromFacebookId, this.Data, this.Message, this.CreatedTime });
    }

    public string RequestId
    {
        get
        {
            return this.requestId;
        }
        set
        {
            this.requestId = value;
        }
    }

    public string FromFacebookId
    {
        get
        {
            return this.fromFacebookId;
        }
        set
        {
            this.fromFacebookId = value;
        }
    }

    public string Data
    {
        get
        {
            return this.data;
        }
        set
        {
            this.data = value;
        }
    }

    public string Message
    {
        get
        {
            return this.message;
        }
        set
        {
            this.message = value;
        }
    }

    public string CreatedTime
    {
        get
        {
            return this.createdTime;
        }
        set
        {
            this.createdTime = value;
        }
    }
}

/// <summary>
/// Facebook error details read from an "error" object.
/// </summary>
public class FacebookError
{
    private string message;
    private string errorType;
    private int code;

    public FacebookError()
    {
        this.message = string.Empty;
        this.errorType = string.Empty;
        // int.MinValue marks that no code was received, since zero could be a real code.
        this.code = int.MinValue;
    }

    /// <summary>
    /// Returns null when there is no "error" key, so a non-null result means the response reported
    /// an error.
    /// </summary>
    public static FacebookError ParseError(Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
        {
            return null;
        }
        if (!iDictionary.ContainsKey("error"))
        {
            return null;
        }
        FacebookError error = new FacebookError();
        // "error" must be an object; any other value throws InvalidCastException.
        Dictionary<string, object> errorData = (Dictionary<string, object>) iDictionary["error"];
        foreach (KeyValuePair<string, object> pair in errorData)
        {
            if (pair.Key.Equals("message"))
            {
                error.Message = (string) pair.Value;
            }
            else if (pair.Key.Equals("type"))
            {
                error.ErrorType = (string) pair.Value;
            }
            else if (pair.Key.Equals("code"))
            {
                // The code is unboxed as long and narrowed to int, like the other numeric fields.
                error.Code = (int) ((long) pair.Value);
            }
        }
        return error;
    }

    /// <summary>
    /// Decodes raw JSON text first, then parses it as an error; text that does not decode to an
    /// object gives null.
    /// </summary>
    public static FacebookError FromJson(string iResult)
    {
        object decoded = Json.jsonDecode(iResult);
        if (decoded == null)
        {
            return null;
        }
        // The exact-type check rejects arrays and scalars, so only a top-level JSON object reaches
        // ParseError.
        if (decoded.GetType() != typeof(Dictionary<string, object>))
        {
            return null;
        }
        return ParseError((Dictionary<string, object>) decoded);
    }

    public override string ToString()
    {
        return string.Format("[FacebookError: message={0}, type={1}, code={2}]", this.Message, this.ErrorType, this.Code);
    }

    public string Message
    {
        get
        {
            return this.message;
        }
        set
        {
            this.message = value;
        }
    }

    public string ErrorType
    {
        get
        {
            return this.errorType;
        }
        set
        {
            this.errorType = value;
        }
    }

    public int Code
    {
        get
        {
            return this.code;
        }
        set
        {
            this.code = value;
        }
    }
}

/// <summary>
/// The current user's Facebook profile. Setters are private, so Parse is the only way to fill an
/// instance from outside.
/// </summary>
public class FacebookMe
{
    private string id;
    private string firstName;
    private string lastName;
    private int age;
    private string gender;

    public FacebookMe()
    {
        this.Id = string.Empty;
        this.FirstName = string.Empty;
        this.LastName = string.Empty;
        // Age stays int.MinValue when the birthday is missing or cannot be parsed.
        this.Age = int.MinValue;
        this.Gender = string.Empty;
    }

    /// <summary>
    /// Reads keys from the top level of the dictionary, with no "data" wrapper. Returns null only
    /// for a null dictionary; absent keys keep their defaults.
    /// </summary>
    public static FacebookMe Parse(Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
        {
            return null;
        }
        FacebookMe me = new FacebookMe();
        if (iDictionary.ContainsKey("id"))
        {
            // ToString accepts each value whether it arrived as a string or as a number.
            me.Id = iDictionary["id"].ToString();
        }
        if (iDictionary.ContainsKey("first_name"))
        {
            me.FirstName = iDictionary["first_name"].ToString();
        }
        if (iDictionary.ContainsKey("last_name"))
        {
            me.LastName = iDictionary["last_name"].ToString();
        }
        if (iDictionary.ContainsKey("birthday"))
        {
            string birthdayText = iDictionary["birthday"].ToString();
            DateTime birthDate;
            // The exact "MM/dd/yyyy" format with the invariant culture means a birthday without a
            // year, or in any other layout, fails to parse and leaves Age unset.
            if (DateTime.TryParseExact(birthdayText, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate))
            {
                DateTime today = DateTime.Today;
                // Starts from the difference of calendar years, which overcounts by one if this
                // year's birthday is still ahead.
                int ageInYears = today.Year - birthDate.Year;
                // If the birthday is later in the year than today, the birth date is after today
                // minus the year difference; for a difference of 20 that date is later, so the age
                // becomes 19.
                if (birthDate > today.AddYears(-ageInYears))
                {
                    ageInYears--;
                }
                me.Age = ageInYears;
            }
        }
        if (iDictionary.ContainsKey("gender"))
        {
            string genderText = iDictionary["gender"].ToString();
            // Only the exact values "male" and "female" map to "m" and "f"; any other value leaves
            // Gender empty.
            if (genderText.Equals("male"))
            {
                me.Gender = "m";
            }
            else if (genderText.Equals("female"))
            {
                me.Gender = "f";
            }
        }
        return me;
    }

    public override string ToString()
    {
        return string.Format("[FacebookMe: id={0}, firstName={1}, lastName={2}, age={3}, gender={4}]", new object[] { this.Id, this.FirstName, this.LastName, this.Age, this.Gender });
    }

    public string Id
    {
        get
        {
            return this.id;
        }
        private set
        {
            this.id = value;
        }
    }

    public string FirstName
    {
        get
        {
            return this.firstName;
        }
        private set
        {
            this.firstName = value;
        }
    }

    public string LastName
    {
        get
        {
            return this.lastName;
        }
        private set
        {
            this.lastName = value;
        }
    }

    public int Age
    {
        get
        {
            return this.age;
        }
        private set
        {
            this.age = value;
        }
    }

    public string Gender
    {
        get
        {
            return this.gender;
        }
        private set
        {
            this.gender = value;
        }
    }
}

/// <summary>
/// Tournament standings: the ranked competitors, the player's own profile, refresh and remaining
/// times, and the previous result with its reward.
/// </summary>
public class TournamentData
{
    private int refreshBack;
    private int refreshFront;
    private int timeLeft;
    private int previousRank;
    private int rewardCoins;
    private LocalPlayer profile;
    private List<LocalPlayer> players;

    public TournamentData()
    {
        // int.MinValue marks each number as not received, while RewardCoins defaults to 0, so a
        // missing reward reads as no coins.
        this.RefreshBack = int.MinValue;
        this.RefreshFront = int.MinValue;
        this.TimeLeft = int.MinValue;
        this.PreviousRank = int.MinValue;
        this.RewardCoins = 0;
        this.Profile = null;
        this.Players = new List<LocalPlayer>();
    }

    /// <summary>
    /// A null dictionary returns a default instance, but a missing "data" returns null, so callers
    /// have to handle both outcomes. Each known top-level key fills its own part.
    /// </summary>
    public static TournamentData Parse(Dictionary<string, object> iDictionary)
    {
        TournamentData data = new TournamentData();
        if (iDictionary == null)
        {
            return data;
        }
        if (!iDictionary.ContainsKey("data"))
        {
            return null;
        }
        Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
        if (payload != null)
        {
            foreach (KeyValuePair<string, object> pair in payload)
            {
                if (pair.Key.Equals("players"))
                {
                    List<object> playerEntries = (List<object>) pair.Value;
                    if (playerEntries != null)
                    {
                        foreach (object entry in playerEntries)
                        {
                            // Each competitor is a new LocalPlayer built with false, while the
                            // profile below uses true.
                            LocalPlayer competitor = new LocalPlayer(false);
                            Dictionary<string, object> playerData = (Dictionary<string, object>) entry;
                            foreach (KeyValuePair<string, object> field in playerData)
                            {
                                // The single-letter keys "g", "s" and "b" fill the gold, silver
                                // and bronze medal counts.
                                if (field.Key.Equals("g"))
                                {
                                    competitor.Stats.MedalGoldCount = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("s"))
                                {
                                    competitor.Stats.MedalSilverCount = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("b"))
                                {
                                    competitor.Stats.MedalBronzeCount = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("level"))
                                {
                                    competitor.Stats.Level = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("first_name"))
                                {
                                    competitor.Player.Facebook.FirstName = (string) field.Value;
                                }
                                else if (field.Key.Equals("last_name"))
                                {
                                    competitor.Player.Facebook.LastName = (string) field.Value;
                                }
                                else if (field.Key.Equals("score"))
                                {
                                    competitor.Stats.Score = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("high_score"))
                                {
                                    competitor.Stats.Highscore = (int) ((long) field.Value);
                                }
                                else if (field.Key.Equals("vanity"))
                                {
                                    // Vanity goes through ToString, so it is accepted as a string
                                    // or a number.
                                    competitor.Stats.Vanity = field.Value.ToString();
                                }
                                else if (field.Key.Equals("nid"))
                                {
                                    competitor.Player.ServerId = field.Value.ToString();
                                }
                                else if (field.Key.Equals("fid"))
                                {
                                    competitor.Player.Facebook.FacebookId = (string) field.Value;
                                }
                            }
                            // Competitors are appended in array order, so the list keeps the
                            // server's ordering.
                            data.Players.Add(competitor);
                        }
                    }
                }
                else if (pair.Key.Equals("refresh_times"))
                {
                    // "refresh_times" must be an object; only its "back" and "front" numbers are
                    // read.
                    Dictionary<string, object> refreshTimes = (Dictionary<string, object>) pair.Value;
                    foreach (KeyValuePair<string, object> field in refreshTimes)
                    {
                        if (field.Key.Equals("back"))
                        {
                            data.RefreshBack = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("front"))
                        {
                            data.RefreshFront = (int) ((long) field.Value);
                        }
                    }
                }
                else if (pair.Key.Equals("tournament"))
                {
                    // From the "tournament" object only "time_left" is kept; other keys are
                    // skipped.
                    Dictionary<string, object> tournamentInfo = (Dictionary<string, object>) pair.Value;
                    foreach (KeyValuePair<string, object> field in tournamentInfo)
                    {
                        if (field.Key.Equals("time_left"))
                        {
                            data.TimeLeft = (int) ((long) field.Value);
                        }
                    }
                }
                else if (pair.Key.Equals("profile"))
                {
                    // Profile is created only when "profile" is present; it reads medals, score,
                    // level and vanity, but no names or Facebook id.
                    data.Profile = new LocalPlayer(true);
                    Dictionary<string, object> profileData = (Dictionary<string, object>) pair.Value;
                    foreach (KeyValuePair<string, object> field in profileData)
                    {
                        if (field.Key.Equals("nid"))
                        {
                            data.Profile.Player.ServerId = field.Value.ToString();
                        }
                        else if (field.Key.Equals("g"))
                        {
                            data.Profile.Stats.MedalGoldCount = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("score"))
                        {
                            data.Profile.Stats.Score = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("high_score"))
                        {
                            data.Profile.Stats.Highscore = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("level"))
                        {
                            data.Profile.Stats.Level = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("b"))
                        {
                            data.Profile.Stats.MedalBronzeCount = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("s"))
                        {
                            data.Profile.Stats.MedalSilverCount = (int) ((long) field.Value);
                        }
                        else if (field.Key.Equals("vanity"))
                        {
                            data.Profile.Stats.Vanity = field.Value.ToString();
                        }
                        else if (field.Key.Equals("previous_tournament_result"))
                        {
                            // The previous result is nested in the profile, but its "rank" is
                            // stored on TournamentData itself, not on Profile.
                            Dictionary<string, object> previousResult = (Dictionary<string, object>) field.Value;
                            foreach (KeyValuePair<string, object> resultField in previousResult)
                            {
                                if (resultField.Key.Equals("rank"))
                                {
                                    data.PreviousRank = (int) ((long) resultField.Value);
                                }
                            }
                        }
                        else if (field.Key.Equals("reward"))
                        {
                            // Likewise, the reward's "coins" go to TournamentData.RewardCoins;
                            // other reward keys are ignored.
                            Dictionary<string, object> reward = (Dictionary<string, object>) field.Value;
                            foreach (KeyValuePair<string, object> rewardField in reward)
                            {
                                if (rewardField.Key.Equals("coins"))
                                {
                                    data.RewardCoins = (int) ((long) rewardField.Value);
                                }
                            }
                        }
                    }
                }
            }
        }
        return data;
    }

    public int RefreshBack
    {
        get
        {
            return this.refreshBack;
        }
        set
        {
            this.refreshBack = value;
        }
    }

    public int RefreshFront
    {
        get
        {
            return this.refreshFront;
        }
        set
        {
            this.refreshFront = value;
        }
    }

    public int TimeLeft
    {
        get
        {
            return this.timeLeft;
        }
        set
        {
            this.timeLeft = value;
        }
    }

    public int PreviousRank
    {
        get
        {
            return this.previousRank;
        }
        set
        {
            this.previousRank = value;
        }
    }

    public int RewardCoins
    {
        get
        {
            return this.rewardCoins;
        }
        set
        {
            this.rewardCoins = value;
        }
    }

    public LocalPlayer Profile
    {
        get
        {
            return this.profile;
        }
        set
        {
            this.profile = value;
        }
    }

    public List<LocalPlayer> Players
    {
        get
        {
            return this.players;
        }
        set
        {
            this.players = value;
        }
    }
}

/// <summary>
/// Holds one score read from a server response.
/// </summary>
public class ScoreData
{
    private int score;

    public ScoreData()
    {
        // int.MinValue marks that no score was received.
        this.Score = int.MinValue;
    }

    /// <summary>
    /// Returns null only for a null dictionary; a missing "data" or "score" yields an instance
    /// whose Score is still int.MinValue.
    /// </summary>
    public static ScoreData Parse(Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
        {
            return null;
        }
        ScoreData data = new ScoreData();
        if (iDictionary.ContainsKey("data"))
        {
            Dictionary<string, object> payload = (Dictionary<string, object>) iDictionary["data"];
            if (payload != null)
            {
                foreach (KeyValuePair<string, object> pair in payload)
                {
                    if (pair.Key.Equals("score"))
                    {
                        // The score is unboxed as long and narrowed to int, so it must arrive as a
                        // boxed long.
                        data.Score = (int) ((long) pair.Value);
                    }
                }
            }
        }
        return data;
    }

    public int Score
    {
        get
        {
            return this.score;
        }
        set
        {
            this.score = value;
        }
    }
}
