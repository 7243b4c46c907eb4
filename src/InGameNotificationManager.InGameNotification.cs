public partial class InGameNotificationManager
{
	/// <summary>
	/// A banner waiting in the queue: a completed quest or achievement.
	/// </summary>
	public abstract class InGameNotification
	{
	}
}
