/*
 * Input source that keeps every default value inherited from BaseInput.
 */
namespace ZendaRa.StrategyGameKit
{
	public class AIBasicInput : BaseInput
	{
	}
}
