namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Marks an on-screen button that reports its state from pointer events.
	/// </summary>
	public interface ITouchButton
	{
	}
}
