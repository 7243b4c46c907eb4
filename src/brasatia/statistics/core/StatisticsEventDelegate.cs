namespace brasatia.statistics.core
{
	/// <summary>
	/// Handler of one statistics event: its type, its parameter (a boxed -1 when the sender gives
	/// none) and its amount.
	/// </summary>
	public delegate void StatisticsEventDelegate(StatisticsEventType type, object parameter, int amount);
}
