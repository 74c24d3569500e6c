namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// What an enemy's AI is doing: walking its beat, fighting the spotted hero, or standing a
	/// moment after losing him.
	/// </summary>
	public enum AIState
	{
		moving,
		attacking,
		thinging
	}
}
