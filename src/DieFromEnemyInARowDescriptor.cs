/*
 * Holds the enemy and the minimum number of deaths in a row, taken from the description's Enemy
 * and Count. Both accept overloads dispatch this instance to the visitor.
 */
using brasatia.statistics.mission.missions.description;

public class DieFromEnemyInARowDescriptor : MissionDescriptor
{
	public readonly EnemyObject Enemy;
	public readonly int MinAmount;

	public DieFromEnemyInARowDescriptor(EnemyObject enemyObject, int amountMin)
	{
		this.Enemy = enemyObject;
		this.MinAmount = amountMin;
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
