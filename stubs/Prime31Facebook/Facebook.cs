// Stand-in for Prime31's Facebook (not Prime31's code): holds the session's user and app access tokens.
public class Facebook
{
	private static Facebook s_instance;

	public static Facebook instance
	{
		get { return s_instance ?? (s_instance = new Facebook()); }
	}

	public string accessToken { get; set; }

	public string appAccessToken { get; set; }
}
