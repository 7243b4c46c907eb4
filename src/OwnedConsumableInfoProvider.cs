/*
 * Describes an end-game button for an owned item. It is a USE button showing the count when at
 * least one is held, otherwise invisible, and is always marked as having uses.
 */
using brasatia.ui.game;

public class OwnedConsumableInfoProvider : ConsumableButtonDisplayInfoProvider
{
	private ConsumableItem _item;

	public OwnedConsumableInfoProvider(ConsumableItem item)
	{
		_item = item;
	}

	public ButtonDisplayInfo getButtonDisplayInfo()
	{
		ButtonDisplayInfo.GameEndButtonType gameEndButtonType = _item.Count > 0 ? ButtonDisplayInfo.GameEndButtonType.USE : ButtonDisplayInfo.GameEndButtonType.INVISIBLE;
		return new ButtonDisplayInfo(gameEndButtonType, true, _item.Count);
	}
}
