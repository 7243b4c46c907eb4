/*
 * Pairs a fixed count with one decor kind, the same DecorCollidableObject type that decor
 * obstacles send with DECOR_COLLISION events.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: touch this decor object this many times (TOUCH_OBJECT).
/// </summary>
public class TouchObjectDescriptor : MissionDescriptor
{
	public readonly int targetValue;
	public readonly DecorCollidableObject objectToDoge;

	public TouchObjectDescriptor(int targetValue, DecorCollidableObject objectToDoge)
	{
		this.targetValue = targetValue;
		this.objectToDoge = objectToDoge;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	/// <summary>
	/// Passes arg to the visitor and returns its result; accept adds nothing of its own.
	/// </summary>
	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
