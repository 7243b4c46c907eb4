/// <summary>
/// The filter used when no restriction applies: every group may be picked.
/// </summary>
public class DefaultEntityFilter : EntityFilter
{
    public bool accept(EntityGroupParameters entityGroup)
    {
        return true;
    }
}
