using brasatia.statistics.mission.missions.description;

/// <summary>
/// Goal: brush past this enemy this many times without dying (BRUSH_PAST_OBSTACLE).
/// </summary>
public class BrushPastObstacleDescriptor : MissionDescriptor
{
	public readonly int targetValue;
	public readonly EnemyObject objectToDodge;

	public BrushPastObstacleDescriptor(int targetValue, EnemyObject objectToDodge)
	{
		this.targetValue = targetValue;
		this.objectToDodge = objectToDodge;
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
