/// <summary>
/// Reports sharing as unavailable and unsupported; sharing with an image does nothing.
/// </summary>
public class SharingStub
{
	public static bool IsSharingAvailable()
	{
		return false;
	}

	public static bool IsShareSupported()
	{
		return false;
	}

	public static void ShareWithImage(string status, string pathToImage, string link)
	{
	}
}
