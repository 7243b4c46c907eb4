namespace brasatia.managers.inApp
{
	/// <summary>
	/// How a granted product came: bought now, restored on the player's request, or restored by the
	/// store on its own.
	/// </summary>
	public enum PurchaseType
	{
		PURCHASE,
		ON_DEMAND_RESTORE,
		AUTOMATIC_RESTORE
	}
}
