/// <summary>
/// Holds a fixed minimum and maximum distance for a mission and, through the visitor pattern, hands
/// itself to the visitor's overload for this type.
/// </summary>
public class ControlledDeathDescriptor : brasatia.statistics.mission.missions.description.MissionDescriptor {
    public readonly int MinDistance;
    public readonly int MaxDistance;
    public ControlledDeathDescriptor(int minDistance, int maxDistance) {
        this.MinDistance = minDistance;
        this.MaxDistance = maxDistance;
    }
    public void accept(brasatia.statistics.mission.missions.description.MissionDescriptorVisitor visitor) {
        visitor.visit(this);
    }
    /// <summary>
    /// Passes the caller's argument through unchanged and returns whatever the visitor computes.
    /// </summary>
    public R accept<R, A>(brasatia.statistics.mission.missions.description.MissionDescriptorVisitor<R, A> visitor, A arg) {
        return visitor.visit(this, arg);
    }
}
