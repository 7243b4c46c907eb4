/*
 * Holds a fixed target and dispatches itself to the visitor's visit overload for this type.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: run this distance (RUN_DISTANCE).
/// </summary>
public class RunDistanceDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public RunDistanceDescriptor(int targetValue)
	{
		this.targetValue = targetValue;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	/// <summary>
	/// Passes arg through and returns the visitor's result.
	/// </summary>
	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
