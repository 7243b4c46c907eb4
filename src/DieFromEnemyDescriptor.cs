/*
 * Holds the enemy type and how many deaths to it are required, both taken from the description's
 * Enemy and Count. Both accept overloads dispatch to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class DieFromEnemyDescriptor : MissionDescriptor
{
	public readonly EnemyObject Enemy;
	public readonly int Count;

	public DieFromEnemyDescriptor(EnemyObject enemyObject, int count)
	{
		this.Enemy = enemyObject;
		this.Count = count;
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
