/// <summary>
/// One side of a dungeon challenge as the screens show it: a name and a profile (for the avatar).
/// </summary>
public interface DonjonChallenger
{
	string getDisplayName();
	FacebookProfile facebookProfile { get; }
}
