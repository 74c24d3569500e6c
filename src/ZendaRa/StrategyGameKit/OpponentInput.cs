namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// An enemy's input: its AI writes the walking direction, the movements read it.
	/// </summary>
	public class OpponentInput : BaseInput
	{
		/// <summary> -1 walks left, 1 right, 0 stands. </summary>
		public int horizontalAxisDigital;

		public override int HorizontalAxisDigital
		{
			get
			{
				return horizontalAxisDigital;
			}
		}
	}
}
