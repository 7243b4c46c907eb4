/*
 * Holds how many dungeon challenges a COMPLETE_DUNGEON_GAME mission needs; accept routes this
 * descriptor to the visitor's matching visit, and the generic overload returns the visitor's
 * result.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: complete this many dungeon challenges (COMPLETE_DUNGEON_GAME).
/// </summary>
public class CompleteDungeonGameDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public CompleteDungeonGameDescriptor(int targetValue)
	{
		this.targetValue = targetValue;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}
}
