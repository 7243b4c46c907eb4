using UnityEngine;

#if UNITY_ANDROID
internal class TwitterShare
{
	// Sharing is not available on this platform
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
#endif
