/// <summary>
/// Pairs a server id with a social profile. The default constructor sets the id to empty and
/// creates a blank profile; the other constructor calls it, then fills both from its arguments.
/// </summary>
public class BrasaTiaPlayer
{
	public FacebookProfile Facebook;

	private string mBrasaTiaID;

	public string ServerId
	{
		get
		{
			return mBrasaTiaID;
		}
		set
		{
			mBrasaTiaID = value;
		}
	}

	public BrasaTiaPlayer()
	{
		ServerId = string.Empty;
		Facebook = new FacebookProfile();
	}

	public BrasaTiaPlayer(string iFirstName, string iLastName, string iFacebookID, string iServerID)
		: this()
	{
		ServerId = iServerID;
		Facebook.FirstName = iFirstName;
		Facebook.LastName = iLastName;
		Facebook.FacebookId = iFacebookID;
	}

	public override string ToString()
	{
		return string.Format("[BrasaTiaPlayer: serverID={0}]\n{1}", ServerId, Facebook);
	}
}
