/*
 * Exposes one getter that returns the ButtonDisplayInfo for a consumable button.
 */
namespace brasatia.ui.game
{
	public interface ConsumableButtonDisplayInfoProvider
	{
		ButtonDisplayInfo getButtonDisplayInfo();
	}
}
