using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Wrapper: the inner goal within one run or over several runs, as the scope says; limitation is
/// the same choice read from the scope.
/// </summary>
public class MissionScopeDescriptor : MissionDescriptor
{
	public enum Limitation { ONLY_ONE_RUN, SEVERAL_RUNS }

	public readonly MissionDescriptor missionDescriptor;
	public readonly MissionScope scope;
	public readonly Limitation limitation;

	public MissionScopeDescriptor(MissionDescriptor missionDescriptor, MissionScope scope)
	{
		this.missionDescriptor = missionDescriptor;
		this.scope = scope;
		this.limitation = scope == MissionScope.SINGLE_RUN ? Limitation.ONLY_ONE_RUN : Limitation.SEVERAL_RUNS;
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
