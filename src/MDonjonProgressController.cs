/// <summary>
/// Whoever showed the progression screens hears their next buttons through this.
/// </summary>
public interface MDonjonProgressController
{
	void onProgressionScreenFinished();
	void onRewardScreenFinished();
}
