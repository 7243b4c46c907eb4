/*
 * Chooses how an end-game consumable button looks. With items in stock it is a USE button showing
 * the count. With none in stock but the item unlocked at the player's level, it is a BUY button
 * showing the price. Otherwise it is invisible with no uses and zero. Remaining uses come from the
 * run's counter, so an item held in stock can still show as used up.
 */
using brasatia.ui.game;

public class PriceableConsumableInfoProvider : ConsumableButtonDisplayInfoProvider
{
	private ConsumableUses _consumableUses;
	private ConsumableItem _item;
	private readonly int _itemPrice;

	public PriceableConsumableInfoProvider(ConsumableUses consumableUses, ConsumableItem item, int itemPrice)
	{
		_consumableUses = consumableUses;
		_item = item;
		_itemPrice = itemPrice;
	}

	public ButtonDisplayInfo getButtonDisplayInfo()
	{
		ButtonDisplayInfo.GameEndButtonType gameEndButtonType;
		bool hasRemainingUses;
		int stock;
		if (_item.Count > 0)
		{
			gameEndButtonType = ButtonDisplayInfo.GameEndButtonType.USE;
			hasRemainingUses = _consumableUses.HasRemainingUses();
			stock = _item.Count;
		}
		else if (_item.IsUnlockedAt(GameManager.localPlayer.playerStat.Level))
		{
			gameEndButtonType = ButtonDisplayInfo.GameEndButtonType.BUY;
			hasRemainingUses = _consumableUses.HasRemainingUses();
			stock = _itemPrice;
		}
		else
		{
			gameEndButtonType = ButtonDisplayInfo.GameEndButtonType.INVISIBLE;
			hasRemainingUses = false;
			stock = 0;
		}
		return new ButtonDisplayInfo(gameEndButtonType, hasRemainingUses, stock);
	}
}
