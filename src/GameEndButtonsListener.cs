/// <summary>
/// Told which end-of-run button was pressed.
/// </summary>
public interface GameEndButtonsListener
{
	void onCanonUseRequested();
	void onResurrectUseRequested();
	void onBuyCanonRequested();
	void onBuyResurrectRequested();
}
