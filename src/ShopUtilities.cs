/// <summary>
/// The player's age and gender, as the social-network profile gave them, kept for the store side.
/// No store or analytics plug-in of this build takes them, so they are only held here.
/// </summary>
public static class ShopUtilities
{
	public static int Age { get; private set; }

	public static string Gender { get; private set; }

	public static void SetAge(int age)
	{
		Age = age;
	}

	public static void SetGender(string gender)
	{
		Gender = gender;
	}
}
