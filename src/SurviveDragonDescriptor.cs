/*
 * An immutable goal record: each accept calls the visitor's visit overload for this type, so
 * visitors need no casts.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: survive this many dragon passages (SURVIVE_DRAGON).
/// </summary>
public class SurviveDragonDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public SurviveDragonDescriptor(int targetValue)
	{
		this.targetValue = targetValue;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	/// <summary>
	/// Forwards arg and returns the visitor's value.
	/// </summary>
	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
