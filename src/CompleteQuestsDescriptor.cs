/*
 * Holds how many quests must be completed, taken from Count. Both accept overloads pass this
 * instance to the visitor's matching overload.
 */
using brasatia.statistics.mission.missions.description;

public class CompleteQuestsDescriptor : MissionDescriptor
{
	public readonly int Count;
	
	public CompleteQuestsDescriptor(int count)
	{
		Count = count;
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
