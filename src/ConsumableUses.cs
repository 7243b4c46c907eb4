/// <summary>
/// Counts down from the constructor's count, and HasRemainingUses is true only while the count
/// stays above zero.
/// </summary>
public class ConsumableUses
{
    private int _uses;
    public ConsumableUses(int maxUseCount)
    {
        _uses = maxUseCount;
    }

    public bool HasRemainingUses()
    {
        return _uses > 0;
    }

    public void ConsumeUse()
    {
        _uses--;
    }
}
