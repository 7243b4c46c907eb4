// Stand-in for the game's back office and the social network's Graph API (not their code): a small
// HTTP server on this machine that answers the endpoints the game calls from what earlier requests
// stored, kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

/// <summary>
/// Back office at "/api/...", Graph API at "/graph/...". The social network's users are the accounts
/// signed in on this machine (a user is made the first time its access token is seen, its name is the
/// token: first name, then last name after a space) and the people named in RUNNER_SOCIAL_FRIENDS
/// ("First Last" names, comma-separated), who never sign in; each one is the friend of all the others.
/// App requests are listed to their recipient until the recipient deletes them; posts, pushes and error
/// reports are kept, and each is written to the log (standard error). A tournament lasts
/// RUNNER_TOURNAMENT_SECONDS (a week when unset); when it is over, each player is ranked with the friends
/// who have a server account: ranks 1 to 3 get a medal and a prize, every player's score goes back to 0
/// and the next tournament starts. Each back-office request is checked for its "key" field (error 14
/// when it does not match). What the server keeps (accounts, profiles, the tournament's end, challenges, app
/// requests, posts) is read from the file named by RUNNER_SERVER_DATA_PATH (default ~/.runner-server.json) when
/// it starts, and written there after each request that changes it.
/// </summary>
public class BackOfficeServer
{
	private class Profile
	{
		public string nid, fid, first_name, last_name, vanity = "";
		public long score, high_score, level, coins, g, s, b, rank, reward;
	}

	private class AppRequest
	{
		public string id, to, message, data;
		public Profile from;
	}

	private class Challenge
	{
		// A pair's latest challenge: wins counts the pair's challenges won before it, previous is the one it follows when that one was finished.
		public long cid, state, owner_progress, guest_progress, wins;
		public Profile owner, guest;
		public Dictionary<string, string> run;
		public DateTime updated;
		public Challenge previous;
	}

	/// <summary>What the file keeps; a profile in several lists is written once and read back as one.</summary>
	private class Saved
	{
		public Dictionary<string, Profile> users;
		public List<Profile> profiles, nonPlayers;
		public List<Challenge> challenges;
		public List<AppRequest> requests;
		public List<Dictionary<string, string>> kept;
		public DateTime tournamentEnd;
		public long nextId;
	}

	private static readonly JsonSerializerOptions SAVED_FORM = new JsonSerializerOptions { IncludeFields = true, ReferenceHandler = ReferenceHandler.Preserve };

	private static readonly int[] PRIZES = { 1000, 750, 500 };

	private readonly HttpListener m_listener = new HttpListener();
	private readonly string m_bundleId, m_versionCode;
	private readonly TimeSpan m_tournamentLength;
	// A challenge's elapsed time counts an hour every RUNNER_CHALLENGE_HOUR_SECONDS (3600 when unset).
	private readonly double m_challengeHourSeconds;
	private readonly string m_dataPath;
	private string m_written;
	private Dictionary<string, Profile> m_users = new Dictionary<string, Profile>();
	private List<Profile> m_profiles = new List<Profile>();
	private List<Challenge> m_challenges = new List<Challenge>();
	private readonly List<Profile> m_nonPlayers = new List<Profile>();
	private List<AppRequest> m_requests = new List<AppRequest>();
	private List<Dictionary<string, string>> m_kept = new List<Dictionary<string, string>>();
	private readonly Random m_random = new Random();
	private DateTime m_tournamentEnd;
	private long m_nextId = 100001;

	public int Port { get; private set; }

	private BackOfficeServer(int port, string bundleId, int versionCode)
	{
		Port = port;
		m_bundleId = bundleId;
		m_versionCode = versionCode.ToString();
		string hour = Environment.GetEnvironmentVariable("RUNNER_CHALLENGE_HOUR_SECONDS");
		m_challengeHourSeconds = string.IsNullOrEmpty(hour) ? 3600 : double.Parse(hour);
		string seconds = Environment.GetEnvironmentVariable("RUNNER_TOURNAMENT_SECONDS");
		m_tournamentLength = TimeSpan.FromSeconds(string.IsNullOrEmpty(seconds) ? 7 * 24 * 3600 : double.Parse(seconds));
		m_tournamentEnd = DateTime.UtcNow + m_tournamentLength;
		string path = Environment.GetEnvironmentVariable("RUNNER_SERVER_DATA_PATH");
		m_dataPath = string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runner-server.json") : path;
		m_written = File.Exists(m_dataPath) ? File.ReadAllText(m_dataPath) : null;
		Saved saved = m_written == null ? null : JsonSerializer.Deserialize<Saved>(m_written, SAVED_FORM);
		if (saved != null)
		{
			m_users = saved.users;
			m_profiles = saved.profiles;
			m_challenges = saved.challenges;
			m_requests = saved.requests;
			m_kept = saved.kept;
			m_tournamentEnd = saved.tournamentEnd;
			m_nextId = saved.nextId;
		}
		// The friends who don't play are this start's setting; one kept under the same name keeps their id.
		foreach (string name in (Environment.GetEnvironmentVariable("RUNNER_SOCIAL_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			m_nonPlayers.Add(saved?.nonPlayers.FirstOrDefault(p => (p.first_name + " " + p.last_name).Trim() == name.Trim()) ?? person(name.Trim()));
		}
	}

	private string content()
	{
		return JsonSerializer.Serialize(new Saved { users = m_users, profiles = m_profiles, nonPlayers = m_nonPlayers, challenges = m_challenges,
			requests = m_requests, kept = m_kept, tournamentEnd = m_tournamentEnd, nextId = m_nextId }, SAVED_FORM);
	}

	/// <summary>Writes what the server keeps to its file, when it changed since it was read or last written.</summary>
	private void write()
	{
		string json = content();
		if (json != m_written)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_dataPath)));
			File.WriteAllText(m_dataPath + ".tmp", json);
			File.Move(m_dataPath + ".tmp", m_dataPath, true);
			m_written = json;
		}
	}

	/// <summary>Listens on 127.0.0.1:port; null when the port is taken (a server already answers there).</summary>
	public static BackOfficeServer Start(int port, string bundleId, int versionCode)
	{
		BackOfficeServer server = new BackOfficeServer(port, bundleId, versionCode);
		server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		try
		{
			server.m_listener.Start();
		}
		catch (HttpListenerException)
		{
			return null;
		}
		Task.Run(server.serve);
		return server;
	}

	/// <summary>A port no one listens on, for a test's own server.</summary>
	public static int FreePort()
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public void Stop()
	{
		m_listener.Close();
	}

	private async Task serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await m_listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			HttpListenerRequest request = context.Request;
			Dictionary<string, string> fields = parse(request.Url.Query.TrimStart('?'));
			if (request.HasEntityBody)
			{
				foreach (KeyValuePair<string, string> field in parse(new StreamReader(request.InputStream).ReadToEnd()))
				{
					fields[field.Key] = field.Value;
				}
			}
			string path = request.Url.AbsolutePath.Trim('/');
			object reply;
			int status = 200;
			lock (m_profiles)
			{
				if (path.StartsWith("graph/"))
				{
					reply = graph(request.HttpMethod, path.Substring(6), fields, ref status);
				}
				else
				{
					endTournamentIfOver();
					string error = checkKey(path, fields);
					reply = error != null ? fail(14, error) : backOffice(path, fields);
				}
				write();
			}
			byte[] body = Encoding.UTF8.GetBytes(reply as string ?? JsonSerializer.Serialize(reply));
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	private static Dictionary<string, string> parse(string form)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (string pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			string key = equals < 0 ? pair : pair.Substring(0, equals);
			fields[WebUtility.UrlDecode(key)] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
		}
		return fields;
	}

	private static string get(Dictionary<string, string> fields, string key)
	{
		string value;
		return fields.TryGetValue(key, out value) ? value : "";
	}

	/// <summary>The key each endpoint's request must carry, built from its fields and the build's ids.</summary>
	private string checkKey(string path, Dictionary<string, string> f)
	{
		string expected;
		switch (path)
		{
		case "api/get/application":
		case "api/report/error":
			expected = m_versionCode + m_bundleId.Substring(5);
			break;
		case "api/update/profile":
			expected = get(f, "nid") + m_bundleId + get(f, "nid");
			break;
		case "api/update/leaderboard/score":
			expected = get(f, "nid") + m_bundleId + get(f, "score");
			break;
		case "api/get/donjon/lobby":
			expected = get(f, "nid") + m_versionCode;
			break;
		case "api/get/donjon/randomplayer":
			expected = m_bundleId + get(f, "nid");
			break;
		case "api/create/donjon/challenge":
			expected = get(f, "decor") + m_bundleId + get(f, "goal");
			break;
		case "api/update/donjon/progress":
			expected = get(f, "progress") + m_bundleId + get(f, "cid");
			break;
		case "api/update/donjon/challenge/nudge":
		case "api/remove/donjon/challenge":
			expected = get(f, "nid") + m_bundleId + get(f, "cid");
			break;
		case "api/push/profile":
			expected = get(f, "rid") + get(f, "message");
			break;
		default:
			expected = m_bundleId.ToUpper() + m_versionCode;
			break;
		}
		return get(f, "key") == expected ? null : "invalid key";
	}

	private static Dictionary<string, object> fail(int code, string message)
	{
		return new Dictionary<string, object> { { "errors", new[] { new Dictionary<string, object> { { "msg", message }, { "code", code } } } } };
	}

	private static Dictionary<string, object> data(params object[] pairs)
	{
		Dictionary<string, object> content = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			content[(string)pairs[i]] = pairs[i + 1];
		}
		return new Dictionary<string, object> { { "data", content } };
	}

	private object backOffice(string path, Dictionary<string, string> f)
	{
		if (path == "api/get/application")
		{
			return data();
		}
		if (path == "api/report/error" || path == "api/push/profile")
		{
			keep(path, f);
			return data();
		}
		if (path.StartsWith("api/create/profile/"))
		{
			Profile created = m_profiles.FirstOrDefault(p => p.fid == get(f, "fid"));
			if (created == null)
			{
				created = new Profile { nid = (m_nextId++).ToString(), fid = get(f, "fid") };
				m_profiles.Add(created);
			}
			created.first_name = get(f, "first_name");
			created.last_name = get(f, "last_name");
			long.TryParse(get(f, "level"), out created.level);
			long score;
			long.TryParse(get(f, "score"), out score);
			created.score = Math.Max(created.score, score);
			created.high_score = Math.Max(created.high_score, created.score);
			f["nid"] = created.nid;
			return path.EndsWith("donjon") ? lobby(created) : leaderboard(created);
		}
		Profile me = m_profiles.FirstOrDefault(p => p.nid == get(f, "nid") || p.nid == get(f, "owner"));
		if (me == null)
		{
			return fail(10, "unknown player");
		}
		Challenge challenge = m_challenges.FirstOrDefault(c => c.cid.ToString() == get(f, "cid") && (c.owner == me || c.guest == me));
		switch (path)
		{
		case "api/get/leaderboard/front":
		case "api/get/leaderboard/back":
			return leaderboard(me);
		case "api/update/profile":
			long.TryParse(get(f, "level"), out me.level);
			long.TryParse(get(f, "coins"), out me.coins);
			return data();
		case "api/update/leaderboard/score":
			long score;
			long.TryParse(get(f, "score"), out score);
			me.score = Math.Max(me.score, score);
			me.high_score = Math.Max(me.high_score, me.score);
			me.vanity = get(f, "vanity");
			return data("score", me.score);
		case "api/get/donjon/lobby":
			return lobby(me);
		case "api/get/donjon/randomplayer":
			List<Profile> others = m_profiles.Where(p => p != me && !m_challenges.Any(c => c.state < 2 && paired(c, me, p))).ToList();
			return others.Count == 0 ? fail(-4, "no player found") : data("player", player(others[m_random.Next(others.Count)]));
		case "api/get/donjon/players":
			return data("players", m_profiles.Where(p => p != me).Select(player).ToList());
		case "api/create/donjon/challenge":
			return createChallenge(me, f);
		case "api/update/donjon/progress":
			if (challenge == null || challenge.state != (challenge.owner == me ? 0 : 1))
			{
				return fail(-5, "no challenge to play");
			}
			long progress;
			long.TryParse(get(f, "progress"), out progress);
			if (challenge.owner == me)
			{
				challenge.owner_progress = progress;
			}
			else
			{
				challenge.guest_progress = progress;
			}
			challenge.state = challenge.state + (challenge.state == 0 ? 1 : 3);
			challenge.updated = DateTime.UtcNow;
			return data();
		case "api/update/donjon/challenge/nudge":
			// The elapsed time the lobby shows restarts from the nudge.
			if (challenge != null)
			{
				challenge.updated = DateTime.UtcNow;
			}
			return lobby(me);
		case "api/remove/donjon/challenge":
			// Deleted by one side, the other sees it deleted; deleted by both, it is gone.
			if (challenge != null && (challenge.state == 2 || challenge.state == 3))
			{
				m_challenges.Remove(challenge);
			}
			else if (challenge != null)
			{
				challenge.state = challenge.owner == me ? 3 : 2;
			}
			return data();
		}
		return fail(-5, "unknown request " + path);
	}

	/// <summary>The guest is a server id, or a social id (an account is made for a friend who has none).</summary>
	private object createChallenge(Profile me, Dictionary<string, string> f)
	{
		string guestId = get(f, "guest");
		Profile guest = m_profiles.FirstOrDefault(p => p.nid == guestId) ?? m_profiles.FirstOrDefault(p => p.fid == guestId);
		if (guest == null)
		{
			guest = new Profile { nid = (m_nextId++).ToString(), fid = guestId, first_name = get(f, "guest_first_name"), last_name = get(f, "guest_last_name") };
			m_profiles.Add(guest);
		}
		Challenge last = m_challenges.FirstOrDefault(c => paired(c, me, guest));
		if (last != null && last.state < 2)
		{
			return fail(16, "challenge already exists");
		}
		// The new challenge takes the pair's last one's place in the lobby.
		m_challenges.Remove(last);
		Challenge challenge = new Challenge { cid = m_nextId++, owner = me, guest = guest, run = f, updated = DateTime.UtcNow,
			previous = last != null && last.state == 4 ? last : null, wins = last == null ? 0 : victories(last) };
		m_challenges.Add(challenge);
		return data("challenge", new Dictionary<string, object> { { "cid", challenge.cid } });
	}

	private static bool paired(Challenge c, Profile a, Profile b)
	{
		return (c.owner == a && c.guest == b) || (c.owner == b && c.guest == a);
	}

	private static long number(Dictionary<string, string> f, string key)
	{
		long value;
		long.TryParse(get(f, key), out value);
		return value;
	}

	/// <summary>The pair's won challenges up to this one: finished, the two progresses reaching the goal.</summary>
	private static long victories(Challenge c)
	{
		return c.wins + (c.state == 4 && c.owner_progress + c.guest_progress >= number(c.run, "goal") ? 1 : 0);
	}

	private static Dictionary<string, object> player(Profile p)
	{
		return new Dictionary<string, object> { { "nid", p.nid }, { "first_name", p.first_name }, { "last_name", p.last_name }, { "fid", p.fid } };
	}

	private object lobby(Profile me)
	{
		List<object> rows = new List<object>();
		foreach (Challenge c in m_challenges.Where(c => c.owner == me || c.guest == me))
		{
			Profile opponent = c.owner == me ? c.guest : c.owner;
			Dictionary<string, object> row = player(opponent);
			row.Remove("nid");
			row["cid"] = c.cid;
			row["opponent_nid"] = opponent.nid;
			row["owner"] = c.owner == me;
			row["state"] = c.state;
			row["victories"] = victories(c);
			foreach (string key in new[] { "gain", "decor", "mission", "run", "goal", "speed", "runner" })
			{
				row[key] = number(c.run, key);
			}
			row["owner_progress"] = c.owner_progress;
			row["guest_progress"] = c.guest_progress;
			row["elapsed_time"] = (long)((DateTime.UtcNow - c.updated).TotalSeconds * 3600 / m_challengeHourSeconds);
			// The finished challenge this one follows, its progresses on the sides of this one's owner and guest.
			Challenge last = c.previous;
			if (last != null)
			{
				row["last_cid"] = last.cid;
				row["last_gain"] = number(last.run, "gain");
				row["last_goal"] = number(last.run, "goal");
				row["last_mission"] = number(last.run, "mission");
				row["last_owner_progress"] = last.owner == c.owner ? last.owner_progress : last.guest_progress;
				row["last_guest_progress"] = last.owner == c.owner ? last.guest_progress : last.owner_progress;
			}
			rows.Add(row);
		}
		return data("lobby", rows, "profile", new Dictionary<string, object> { { "nid", me.nid } });
	}

	private object leaderboard(Profile me)
	{
		Dictionary<string, object> profile = ranked(me);
		profile["previous_tournament_result"] = new Dictionary<string, object> { { "rank", me.rank } };
		profile["reward"] = new Dictionary<string, object> { { "coins", me.reward } };
		me.rank = 0;
		me.reward = 0;
		return data("players", friends(me).Select(ranked).ToList(),
			"refresh_times", new Dictionary<string, object> { { "back", 300 }, { "front", 10 } },
			"tournament", new Dictionary<string, object> { { "time_left", (long)Math.Max(0, (m_tournamentEnd - DateTime.UtcNow).TotalSeconds) } },
			"profile", profile);
	}

	private static Dictionary<string, object> ranked(Profile p)
	{
		Dictionary<string, object> row = player(p);
		row["g"] = p.g;
		row["s"] = p.s;
		row["b"] = p.b;
		row["level"] = p.level;
		row["score"] = p.score;
		row["high_score"] = p.high_score;
		row["vanity"] = p.vanity;
		return row;
	}

	/// <summary>Everyone is everyone's friend on this machine's social network.</summary>
	private IEnumerable<Profile> friends(Profile me)
	{
		return m_profiles.Where(p => p != me && m_users.Values.Any(u => u.fid == p.fid));
	}

	private void endTournamentIfOver()
	{
		if (DateTime.UtcNow < m_tournamentEnd)
		{
			return;
		}
		foreach (Profile p in m_profiles.Where(p => p.score > 0))
		{
			p.rank = 1 + friends(p).Count(o => o.score > p.score);
			p.reward = p.rank <= PRIZES.Length ? PRIZES[p.rank - 1] : 0;
			p.g += p.rank == 1 ? 1 : 0;
			p.s += p.rank == 2 ? 1 : 0;
			p.b += p.rank == 3 ? 1 : 0;
		}
		foreach (Profile p in m_profiles)
		{
			p.score = 0;
		}
		m_tournamentEnd = DateTime.UtcNow + m_tournamentLength;
	}

	/// <summary>Kept, and written to the log without its key and stack trace.</summary>
	private void keep(string what, Dictionary<string, string> f)
	{
		m_kept.Add(f);
		Console.Error.WriteLine("Back office: " + what + string.Concat(f.Where(p => p.Key != "key" && p.Key != "stackTrace" && p.Key != "access_token").Select(p => " " + p.Key + "=" + p.Value)));
	}

	/// <summary>A user of the social network, named "First Last".</summary>
	private Profile person(string name)
	{
		int space = name.IndexOf(' ');
		return new Profile { fid = (m_nextId++).ToString(), first_name = space < 0 ? name : name.Substring(0, space), last_name = space < 0 ? "" : name.Substring(space + 1) };
	}

	private object graph(string method, string path, Dictionary<string, string> f, ref int status)
	{
		if (path == "oauth/access_token")
		{
			return "access_token=app|" + get(f, "client_id");
		}
		if (path.EndsWith("/picture"))
		{
			// Profile pictures are missing art: a blank one.
			return "";
		}
		Profile user;
		string token = get(f, "access_token");
		if (!m_users.TryGetValue(token, out user))
		{
			if (token == "" || token.StartsWith("app|"))
			{
				status = 400;
				return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", "invalid access token" }, { "type", "OAuthException" }, { "code", 190 } } } };
			}
			user = person(token);
			m_users[token] = user;
		}
		string[] parts = path.Split('/');
		string edge = parts.Length > 1 ? parts[1] : "";
		if (method == "POST")
		{
			string id = (m_nextId++).ToString();
			keep("graph " + user.first_name + " POST " + path, f);
			if (edge == "apprequests")
			{
				// One request to each recipient, known to them as "<request>_<recipient>".
				List<string> to = get(f, "to").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
				m_requests.AddRange(to.Select(fid => new AppRequest { id = id + "_" + fid, to = fid, from = user, message = get(f, "message"), data = get(f, "data") }));
				return new Dictionary<string, object> { { "request", id }, { "to", to } };
			}
			// A post is known as "<wall owner>_<post>"; a score or an action is answered true.
			return edge == "feed" ? new Dictionary<string, object> { { "id", (parts[0] == "me" ? user.fid : parts[0]) + "_" + id } } : (object)"true";
		}
		if (method == "DELETE")
		{
			return m_requests.Remove(m_requests.FirstOrDefault(r => r.id == path && r.to == user.fid)) ? "true" : "false";
		}
		switch (edge)
		{
		case "friends":
			return new Dictionary<string, object> { { "data", m_users.Values.Concat(m_nonPlayers).Where(u => u != user).Select(u => new Dictionary<string, object> { { "id", u.fid }, { "first_name", u.first_name }, { "last_name", u.last_name } }).ToList() }, { "paging", new Dictionary<string, object>() } };
		case "apprequests":
			return new Dictionary<string, object> { { "data", m_requests.Where(r => r.to == user.fid).Select(r => new Dictionary<string, object> { { "id", r.id }, { "from", new Dictionary<string, object> { { "id", r.from.fid }, { "name", r.from.first_name } } }, { "message", r.message }, { "data", r.data } }).ToList() } };
		}
		return new Dictionary<string, object> { { "id", user.fid }, { "first_name", user.first_name }, { "last_name", user.last_name } };
	}
}
