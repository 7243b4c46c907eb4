// Stand-in for Prime31's Utils (not Prime31's code): logObject writes an object (dictionaries, lists) to the log.
namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(Json.jsonEncode(obj));
		}
	}
}
