/// <summary>
/// Counts the decor sections added since the run started.
/// </summary>
public class SectionTracker
{
	private int sectionCount;

	public void reset()
	{
		sectionCount = 0;
	}

	public void onSectionAdded(DecorSection section)
	{
		sectionCount++;
	}
}
