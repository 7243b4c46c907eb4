/// <summary>
/// Decides whether an entity group may be picked for spawning (EntityGap asks it for each draw).
/// </summary>
public interface EntityFilter
{
    bool accept(EntityGroupParameters entityGroup);
}
