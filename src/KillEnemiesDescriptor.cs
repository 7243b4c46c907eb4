/*
 * Kill-count goal: holds how many guards must be killed and hands itself to a descriptor visitor,
 * which turns it into the matching progression.
 */
using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: kill this many guards (KILL_ENEMIES).
/// </summary>
public class KillEnemiesDescriptor : MissionDescriptor
{
	public readonly int targetValue;

	public KillEnemiesDescriptor(int targetValue)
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
