/// <summary>
/// How an end-of-run or start-of-run consumable button is drawn: use, buy or hidden, whether it
/// can be pressed, and the number on it.
/// </summary>
public class ButtonDisplayInfo
{
	public enum GameEndButtonType
	{
		USE,
		BUY,
		INVISIBLE
	}

	public readonly GameEndButtonType type;
	public readonly bool activated;
	public readonly int price;

	public ButtonDisplayInfo(GameEndButtonType type, bool activated, int price)
	{
		this.type = type;
		this.activated = activated;
		this.price = price;
	}
}
